/*
 * Managed channel objects and a controller base for a measurement device.
 * MAIMeasurementChannelBase carries a channel's list position, hardware number and user labels,
 * and it becomes invalid once its list position is set to -1. MAIChannelControllerBase owns the
 * channel lists and a polling thread. That thread raises ProcessDataBuffers whenever a derived
 * controller reports that the notification level is reached. MAIMeasurementChannelCT forwards
 * counter reads, scaling and parameters to the device's unmanaged object, and most of these calls
 * check validity first and pass the result code through the device's CheckErrorCode. Its many
 * ReadData overloads all funnel into one core read, adding buffer sizing, signed copies, scaling,
 * stream output or DateTime timestamps on top.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Calnoren
{
    /// <summary>
    /// Identity of one entry in a controller's measurement channel list. The CT calls below address
    /// the device by m_ChannelListNumber, not by hardware number.
    /// </summary>
    public class MAIMeasurementChannelBase
    {
        /// <summary>
        /// Position in the active channel list, or -1 once Invalidate has run. IsValid and Value
        /// both derive from it.
        /// </summary>
        internal int m_ChannelListNumber;
        internal uint m_HWChannelNumber;
        internal string m_MeasurementchannelCaption;
        internal string m_MeasurementchannelUnit;
        internal object m_TaggedObject;
        internal MAIDevice m_Device;
        internal MAIMeasurementChannelBase(int AIChannelListNumber, uint AIHWChannelNumber, MAIDevice AIDevice)
        {
            m_ChannelListNumber = AIChannelListNumber;
            m_HWChannelNumber = AIHWChannelNumber;
            m_Device = AIDevice;
        }
        /// <summary>
        /// Called when the controller clears its list. Objects a caller still holds then report
        /// IsValid false, and the CT calls that check validity throw.
        /// </summary>
        internal void Invalidate()
        {
            m_ChannelListNumber = -1;
        }
        public int Value
        {
            get
            {
                return m_ChannelListNumber;
            }
        }
        public bool IsValid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (m_ChannelListNumber >= 0) ? (true) : (false);
            }
        }
        public MAIDevice Device
        {
            get
            {
                return m_Device;
            }
        }
        public uint HardwareChannelNumber
        {
            get
            {
                return m_HWChannelNumber;
            }
        }
        public int MeasurementChannelListNumber
        {
            get
            {
                return m_ChannelListNumber;
            }
        }
        public string Name
        {
            get
            {
                return m_MeasurementchannelCaption;
            }
            set
            {
                m_MeasurementchannelCaption = value;
            }
        }
        public string Unit
        {
            get
            {
                return m_MeasurementchannelUnit;
            }
            set
            {
                m_MeasurementchannelUnit = value;
            }
        }
        public object Tag
        {
            get
            {
                return m_TaggedObject;
            }
            set
            {
                m_TaggedObject = value;
            }
        }
    }
    /// <summary>
    /// Base for a device's channel controllers. It holds the hardware channel list, the active
    /// measurement channel list and the notification thread state.
    /// </summary>
    public abstract class MAIChannelControllerBase
    {
        /// <summary>
        /// Guards the stop flag, the running flag and the notification level, which are shared
        /// between the caller's thread and the notification thread.
        /// </summary>
        private object LockObject;
        private bool m_bThreadStopPending = false;
        private bool m_bThreadRunning = false;
        protected System.Threading.Thread m_NotificationThread = null;
        internal MAIDevice m_Device;
        internal List<MAIChannelBase> m_ExistingChannels;
        internal List<MAIMeasurementChannelBase> m_MeasurementChannels;
        internal uint m_NotificationLevel;
        /// <summary>
        /// Start time to which timestamp conversions add their offsets. CT channels read it from
        /// either the AD or the CT controller of their device.
        /// </summary>
        internal DateTime m_dtMeasureStart;
        internal ulong m_LastProcessedBurst;
        internal MAIMeasurementBufferEvent eProcessDataBuffers;
        /// <summary>
        /// Polled by the notification thread with the current level. It returns true when data is
        /// ready and supplies the object that is passed to the event handlers as sender.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected abstract bool IsNotficationLevelReached(uint AINotificationLevel, out object ARThisObjectNeedsAttention);
        protected abstract void CreateChannelList();
        public abstract void DeleteMeasurementChannels();
        public abstract uint GetActiveChannelListSize();
        /// <summary>
        /// Marks itself running under the lock, then loops. On each pass it takes the level and the
        /// stop flag as one locked snapshot and asks the derived controller whether the level is
        /// reached. It clears the running flag on exit, which lets StopNotificationThread's wait
        /// end early.
        /// </summary>
        private void NotificationThreadMethod()
        {
            bool _StopPending;
            uint _NotificationAmount;
            Object _ThisObjectNeedsAttention = null;
            _StopPending = false;
            Monitor.Enter(LockObject);
            m_bThreadRunning = true;
            Monitor.Exit(LockObject);
            _ThisObjectNeedsAttention = this;
            while (_StopPending == false)
            {
                _NotificationAmount = 0;
                Monitor.Enter(LockObject);
                _NotificationAmount = m_NotificationLevel;
                _StopPending = m_bThreadStopPending;
                Monitor.Exit(LockObject);
                // A stop request in the same snapshot suppresses the event even when the level is
                // reached. Otherwise the loop waits 1 ms before polling again.
                if ((IsNotficationLevelReached(_NotificationAmount, out _ThisObjectNeedsAttention) == true) && _StopPending == false)
                {
                    raise_ProcessDataBuffers(_ThisObjectNeedsAttention, EventArgs.Empty);
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
            Monitor.Enter(LockObject);
            m_bThreadRunning = false;
            Monitor.Exit(LockObject);
        }
        /// <summary>
        /// Invalidates every channel before clearing the list, so references held elsewhere report
        /// IsValid false afterwards.
        /// </summary>
        internal void InvalidateAndClearMeasurementChannels()
        {
            MAIMeasurementChannelBase _channel = null;
            foreach (MAIMeasurementChannelBase tempLoopVar__channel in m_MeasurementChannels)
            {
                _channel = tempLoopVar__channel;
                _channel.Invalidate();
            }
            m_MeasurementChannels.Clear();
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool IsNotificationThreadRunning()
        {
            bool _retValue = false;
            Monitor.Enter(LockObject);
            _retValue = m_bThreadRunning;
            Monitor.Exit(LockObject);
            return _retValue;
        }
        /// <summary>
        /// Linear search of the active list by hardware number. It returns true at the first match.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool ActiveListContainsChannel(uint AIChannelnumber)
        {
            MAIMeasurementChannelBase _channel = null;
            foreach (MAIMeasurementChannelBase tempLoopVar__channel in m_MeasurementChannels)
            {
                _channel = tempLoopVar__channel;
                if (_channel.m_HWChannelNumber == AIChannelnumber)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The lists are created before CreateChannelList runs, because this call reaches the
        /// derived override from inside the base constructor, before the derived constructor body
        /// has run. An override therefore must not rely on fields that the derived body sets.
        /// </summary>
        internal MAIChannelControllerBase(MAIDevice AIDevice)
        {
            m_Device = AIDevice;
            m_NotificationThread = null;
            m_NotificationLevel = 0;
            m_bThreadStopPending = false;
            m_bThreadRunning = false;
            LockObject = new object();
            m_ExistingChannels = new List<MAIChannelBase>();
            m_MeasurementChannels = new List<MAIMeasurementChannelBase>();
            CreateChannelList();
        }
        /// <summary>
        /// Stops any thread this controller already started before replacing it. The stop flag is
        /// cleared before the new thread starts, so the new thread does not exit at once.
        /// </summary>
        public void StartNotificationThread()
        {
            if (m_NotificationThread != null)
            {
                StopNotificationThread();
            }
            m_bThreadStopPending = false;
            m_NotificationThread = new Thread(NotificationThreadMethod);
            m_NotificationThread.Start();
        }
        /// <summary>
        /// Sets the stop flag under the lock, then polls the running flag every 500 ms until it
        /// clears or 5 seconds have passed since the request, and then aborts the thread and drops
        /// the reference. Example: a thread that clears its flag after 1.2 s lets the loop exit on
        /// the check after the third sleep.
        /// </summary>
        public void StopNotificationThread()
        {
            if (m_NotificationThread == null)
            {
                return;
            }
            Monitor.Enter(LockObject);
            m_bThreadStopPending = true;
            Monitor.Exit(LockObject);
            DateTime _now;
            DateTime _MaxTime;
            _now = DateTime.Now;
            while (IsNotificationThreadRunning() == true)
            {
                // _now is fixed before the loop, so the limit stays 5 seconds after the request
                // rather than moving with each pass.
                _MaxTime = _now.AddSeconds(5);
                if (DateTime.Now < _MaxTime)
                {
                    Thread.Sleep(500);
                }
                else
                {
                    break;
                }
            }
            m_NotificationThread.Abort();
            m_NotificationThread = null;
        }
        /// <summary>
        /// The custom accessors keep handlers in eProcessDataBuffers, which
        /// raise_ProcessDataBuffers and ClearProcessDataBufferEventHandlers also use.
        /// </summary>
        public event MAIMeasurementBufferEvent ProcessDataBuffers
        {
            add
            {
                eProcessDataBuffers = (MAIMeasurementBufferEvent)System.Delegate.Combine(eProcessDataBuffers, value);
            }
            remove
            {
                eProcessDataBuffers = (MAIMeasurementBufferEvent)System.Delegate.Remove(eProcessDataBuffers, value);
            }
        }
        public void raise_ProcessDataBuffers(object obj, EventArgs args)
        {
            // Copying to a local first means that a handler removed between the null check and the
            // call cannot make the invocation hit null.
            MAIMeasurementBufferEvent _handlers = eProcessDataBuffers;
            if (_handlers != null)
            {
                _handlers(obj, args);
            }
        }
        /// <summary>
        /// Written under the lock. The notification thread picks up the new level on its next poll.
        /// </summary>
        public void SetMeasurementBufferNotificationLevel(uint AINumberOfBursts)
        {
            Monitor.Enter(LockObject);
            m_NotificationLevel = AINumberOfBursts;
            Monitor.Exit(LockObject);
        }

        /// <summary>
        /// Removes each delegate of a snapshot of the invocation list one at a time, so
        /// eProcessDataBuffers ends up null.
        /// </summary>
        public void ClearProcessDataBufferEventHandlers()
        {
            int i;
            Delegate[] _EventHandlerList = null;
            MAIMeasurementBufferEvent _Delegate = null;
            if (eProcessDataBuffers != null)
            {
                _EventHandlerList = eProcessDataBuffers.GetInvocationList();
                for (i = 0; i < _EventHandlerList.Length; i++)
                {
                    _Delegate = ((MAIMeasurementBufferEvent) _EventHandlerList[i]);
                    eProcessDataBuffers = (MAIMeasurementBufferEvent)System.Delegate.Remove(eProcessDataBuffers, _Delegate);
                }
            }
        }
        public int HardwareChannelCount
        {
            get
            {
                // A null list reads as zero channels.
                if (m_ExistingChannels == null)
                {
                    return 0;
                }
                return m_ExistingChannels.Count;
            }
        }
        public uint MeasurementChannelsCount
        {
            get
            {
                // Comes from the derived controller's active list size, not from
                // m_MeasurementChannels.Count.
                return GetActiveChannelListSize();
            }
        }
    }
    public partial class MAIMeasurementChannelCT : MAIMeasurementChannelBase
    {
        /// <summary>
        /// Chooses whose start time this counter's timestamps are added to: the AD controller's
        /// when true, the CT controller's otherwise. See the DateTime ReadData overload.
        /// </summary>
        internal bool m_bIsADSync;
        /// <summary>
        /// The burst number and raw value of the last sample stored by SetLastValue. Both are
        /// guarded by m_LastValueLock, so GetLastValue reads a matching pair.
        /// </summary>
        internal ulong m_LastValueBurstNumber;
        internal object m_LastValueLock;
        internal int m_LastRawValue;
        internal MAIMeasurementChannelCT(int AIChannelListNumber, uint AIHWChannelNumber, MAIDevice AIDevice) : base (AIChannelListNumber, AIHWChannelNumber, AIDevice)
        {
            m_LastValueLock = new object();
        }
        /// <summary>
        /// Scales a single raw value through the native CT_ScaleData, passing it the address that
        /// holds the last raw value.
        /// </summary>
        internal unsafe void ScaleDataInternal(Int32* AIRawDataPtr, double* AOScaledDate, Int32* ARLastRawValue)
        {
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ScaleData((uint) m_ChannelListNumber, AIRawDataPtr, AOScaledDate, 1, ARLastRawValue));
        }
        /// <summary>
        /// Same as the Int32 overload, reading the byte pointer as Int32 words.
        /// </summary>
        internal unsafe void ScaleDataInternal(byte* AIRawDataPtr, double* AOScaledDate, Int32* ARLastRawValue)
        {
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ScaleData((uint) m_ChannelListNumber, (Int32 *)AIRawDataPtr, AOScaledDate, 1, ARLastRawValue));
        }
        /// <summary>
        /// Scales one counter word of the stream without a device call: counting modes give the
        /// count, frequency/period/pulse width modes a period in ticks of the counter resolution
        /// (100 ns, or 20 ns for the fine resolution), given in Hz or seconds; then the user scaling.
        /// </summary>
        internal static unsafe double ScaleDataInternal(Int32 AICounterMode, Int32 AICounterResolution, bool AIIsDSPCard, byte* AIRawDataPtr,
            uint AIUserScalingMode, double AIUserScalingFactorA, double AIUserScalingFactorB)
        {
            return ScaleCounterValue(AICounterMode, AICounterResolution, *(Int32*)AIRawDataPtr, AIUserScalingMode, AIUserScalingFactorA, AIUserScalingFactorB);
        }
        /// <summary>
        /// Copies 8 bytes, which is two words, from the raw stream and lets
        /// MAIDataSink.Merge32BitCounterWord combine them. The first four bytes of the result are
        /// then read as the raw count for the shared scaling.
        /// </summary>
        internal static unsafe double ScaleDataInternal32BitCounter(Int32 AICounterMode, Int32 AICounterResolution, bool AIIsDSPCard, byte* AIRawDataPtr,
            uint AIUserScalingMode, double AIUserScalingFactorA, double AIUserScalingFactorB)
        {
            byte[] _TwoWords = new byte[8];
            Marshal.Copy((IntPtr)AIRawDataPtr, _TwoWords, 0, 8);
            int _Raw = BitConverter.ToInt32(MAIDataSink.Merge32BitCounterWord(_TwoWords), 0);
            return ScaleCounterValue(AICounterMode, AICounterResolution, _Raw, AIUserScalingMode, AIUserScalingFactorA, AIUserScalingFactorB);
        }
        /// <summary>
        /// Modes other than 1, 2 and 3 keep the raw count. Example at 100 ns ticks: frequency raw
        /// 1000 gives 1 / (1000 * 100e-9) = 10000. Example at 20 ns ticks: period raw 500 gives
        /// 1e-5. A frequency raw of zero or less gives 0 instead of dividing by zero.
        /// </summary>
        private static double ScaleCounterValue(Int32 AICounterMode, Int32 AICounterResolution, Int32 AIRaw,
            uint AIUserScalingMode, double AIUserScalingFactorA, double AIUserScalingFactorB)
        {
            double _Tick = (AICounterResolution == (int)CounterResolution.LessOrEqual20ns) ? 20e-9 : 100e-9;
            double _Value = AIRaw;
            switch (AICounterMode)
            {
                case 1: // frequency
                    _Value = (AIRaw > 0) ? 1.0 / (AIRaw * _Tick) : 0.0;
                    break;
                case 2: // period
                case 3: // pulse width
                    // The cast to uint reads the word as unsigned, so a raw -1 becomes 4294967295
                    // ticks rather than a negative time.
                    _Value = (uint)AIRaw * _Tick;
                    break;
            }
            // Linear user scaling computes A + B * value. For example, A 1 and B 2 turn 10000 into
            // 20001.
            if (AIUserScalingMode == (uint)AD_UserScalingMode.APPLY_LINEAR_DATA_SCALING)
            {
                _Value = AIUserScalingFactorA + AIUserScalingFactorB * _Value;
            }
            return _Value;
        }
        /// <summary>
        /// Empty input yields an empty output array without a native call. Otherwise the whole
        /// buffer is scaled in one CT_ScaleData call with the caller's last raw value pinned
        /// alongside it.
        /// </summary>
        internal unsafe void ScaleData(ref uint[] AIRawData, out double[] AOScaledData, ref int ARLastRawValue)
        {
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            AOScaledData = new double[AIRawData.Length];
            if (AIRawData.Length == 0)
            {
                return;
            }
            fixed (uint* _Raw = AIRawData)
            fixed (double* _Scaled = AOScaledData)
            fixed (int* _LastRaw = &ARLastRawValue)
            {
                m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ScaleData((uint) m_ChannelListNumber, (int*)_Raw, _Scaled, (uint)AIRawData.Length, _LastRaw));
            }
        }
        /// <summary>
        /// Core read that every other ReadData overload ends in. Callers size the buffer to
        /// AILength and treat the AILength that comes back as the number of values filled. T0 is
        /// returned as a raw tick count.
        /// </summary>
        public unsafe void ReadData(ref uint[] AIData, ref uint AILength, out long AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            long _T0 = 0;
            double _DeltaT = 0;
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            fixed (uint* _Buffer = AIData)
            fixed (uint* _Length = &AILength)
            {
                m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetDataForChannel((uint) m_ChannelListNumber, _Buffer, _Length, &_T0, &_DeltaT));
            }
            AOTimeStampT0 = _T0;
            AOTimeStampDeltaT = _DeltaT;
        }
        public unsafe void ReadData(ref int[] AIData, ref int AILength, out long AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            // Reads into a uint buffer of the same capacity and block-copies only the returned
            // count of 4-byte values, so values above int.MaxValue appear negative. Example: a
            // 10-element array with 4 values returned copies 16 bytes and sets AILength to 4.
            uint _Length = (uint)AILength;
            uint[] _Values = new uint[AIData.Length];
            this.ReadData(ref _Values, ref _Length, out AOTimeStampT0, out AOTimeStampDeltaT);
            Buffer.BlockCopy(_Values, 0, AIData, 0, (int)_Length * sizeof(int));
            AILength = (int)_Length;
        }
        /// <summary>
        /// Reads the mode and both factors in one native call and casts the mode number to the
        /// enum.
        /// </summary>
        public unsafe void GetUserScaling(out AD_UserScalingMode AOMode, out double AOFactorA, out double AOFactorB)
        {
            uint _Mode = 0;
            double _FactorA = 0, _FactorB = 0;
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetUserScalingFactors((uint) m_ChannelListNumber, &_Mode, &_FactorA, &_FactorB));
            AOMode = (AD_UserScalingMode)_Mode;
            AOFactorA = _FactorA;
            AOFactorB = _FactorB;
        }
        /// <summary>
        /// Addresses the device by Value, the list number, and returns the signed native result as
        /// uint.
        /// </summary>
        internal unsafe uint GetCounterParameter(uint AIProperty)
        {
            int _Value = 0;
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetCounterParameter((uint) this.Value, AIProperty, &_Value));
            return unchecked((uint)_Value);
        }
        internal unsafe uint GetNumberOfQueuedValues()
        {
            uint _NumberOfValues = 0;
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetNumberOfValuesForChannel((uint) m_ChannelListNumber, &_NumberOfValues));
            return _NumberOfValues;
        }
        /// <summary>
        /// Returns the native result code without CheckErrorCode. TrySetCounterProperty turns it
        /// into a bool.
        /// </summary>
        internal int SetCounterParameter(uint AIProperty, uint AIValue)
        {
            int _retValue = m_Device.m_UnmanagedDevice.CT_SetCounterParameter((uint) this.Value, AIProperty, unchecked((int) AIValue));
            return _retValue;
        }
        /// <summary>
        /// Stores the value and burst number together under the lock. The raw value is kept as its
        /// signed bit pattern.
        /// </summary>
        internal void SetLastValue(uint AIRaw, ulong AITimeStamp)
        {
            Monitor.Enter(m_LastValueLock);
            try
            {
                m_LastValueBurstNumber = AITimeStamp;
                m_LastRawValue = (int) AIRaw;
            }
            finally
            {
                Monitor.Exit(m_LastValueLock);
            }
        }
        /// <summary>
        /// Sizes a raw buffer to AILength (the - 1 + 1 leaves the size unchanged), reads into it
        /// and trims it to the count returned. It then scales the buffer through the device,
        /// handing the native scaler the channel's m_LastRawValue by reference.
        /// </summary>
        public void ReadData(out double[] AIData, ref uint AILength, out DateTime AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            uint[] _Values = null;
                    _Values = new uint[unchecked((int)AILength) - 1 + 1];
                    this.ReadData(ref _Values, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);
                    Array.Resize<uint>(ref _Values, unchecked((int)AILength));
                    this.ScaleData(ref _Values, out AIData, ref m_LastRawValue);
        }
        /// <summary>
        /// Same read, trim and scale sequence as above, with T0 kept as raw ticks.
        /// </summary>
        public void ReadData(out double[] AIData, ref uint AILength, out long AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            uint[] _Values = null;
                    _Values = new uint[unchecked((int)AILength) - 1 + 1];
                    this.ReadData(ref _Values, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);
                    Array.Resize<uint>(ref _Values, unchecked((int)AILength));
                    this.ScaleData(ref _Values, out AIData, ref m_LastRawValue);
        }
        /// <summary>
        /// Same sequence as above without timestamps.
        /// </summary>
        public void ReadData(out double[] AIData, ref uint AILength)
        {
            uint[] _Values = null;
                    _Values = new uint[unchecked((int)AILength) - 1 + 1];
                    this.ReadData(ref _Values, ref AILength);
                    Array.Resize<uint>(ref _Values, unchecked((int)AILength));
                    this.ScaleData(ref _Values, out AIData, ref m_LastRawValue);
        }
        /// <summary>
        /// Returns a new array trimmed to the number of values read. The resize is skipped when the
        /// buffer was filled.
        /// </summary>
        public int[] ReadData(int AILength)
        {
            int[] _Values = null;
            _Values = new int[AILength - 1 + 1];

                double _Timestamp;
                long _T0 = 0;
                _Timestamp = 0;
                this.ReadData(ref _Values, ref AILength, out _T0, out _Timestamp);
                if (AILength != _Values.Length)
                {
                    Array.Resize<int>(ref _Values, unchecked((int)AILength));
                }
                return _Values;
        }
        public uint[] ReadData(uint AILength)
        {
            uint[] _Values = null;
            _Values = new uint[unchecked((int)AILength) - 1 + 1];

                double _Timestamp;
                long _T0 = 0;
                _Timestamp = 0;
                this.ReadData(ref _Values, ref AILength, out _T0, out _Timestamp);
                if (unchecked((int)AILength) != _Values.Length)
                {
                    Array.Resize<uint>(ref _Values, unchecked((int)AILength));
                }
                return _Values;
        }
        /// <summary>
        /// Writes each value read as 4 bytes in the machine's byte order, as BitConverter produces
        /// them. With a null stream the values are read and dropped.
        /// </summary>
        public void ReadData(ref System.IO.Stream ARDataStream, uint AILength)
        {
            int i;
            byte[] _item = null;
            uint[] _Values = null;
            _item = null;
                _Values = new uint[unchecked((int)AILength) - 1 + 1];

                double _Timestamp;
                long _T0 = 0;
                _Timestamp = 0;
                this.ReadData(ref _Values, ref AILength, out _T0, out _Timestamp);
                if (!((ARDataStream == null)))
                {
                    for (i = 0; i < unchecked((int)AILength); i++)
                    {
                        _item = System.BitConverter.GetBytes(_Values[i]);
                        ARDataStream.Write(_item, 0, _item.Length);
                    }
                }
        }
        public void ReadData(ref int[] AIData, ref int AILength)
        {
            double _Timestamp;
            long _T0 = 0;
            _Timestamp = 0;
            ReadData(ref AIData, ref AILength, out _T0, out _Timestamp);
        }
        public void ReadData(ref uint[] AIData, ref uint AILength)
        {
            double _Timestamp;
            long _T0 = 0;
            _Timestamp = 0;
            ReadData(ref AIData, ref AILength, out _T0, out _Timestamp);
        }
        /// <summary>
        /// Adds the driver's T0 with AddTicks, in 100 ns units, to the start time of the AD
        /// controller for AD-synchronized counters, or of the CT controller otherwise. Example: T0
        /// 10,000,000 lands 1 second after that start.
        /// </summary>
        public void ReadData(ref uint[] AIData, ref uint AILength, out DateTime AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            long _Timestamp = 0;
            this.ReadData(ref AIData, ref AILength, out _Timestamp, out  AOTimeStampDeltaT);
            if (this.m_bIsADSync)
            {
                AOTimeStampT0 = m_Device.ADChannels.m_dtMeasureStart.AddTicks(_Timestamp);
            }
            else
            {
                AOTimeStampT0 = m_Device.CTChannels.m_dtMeasureStart.AddTicks(_Timestamp);
            }
        }
        /// <summary>
        /// Waits at most 200 ms for the lock, and on timeout returns 0 and default(DateTime)
        /// without an error. The timestamp is the stored burst number divided by the AD sample
        /// rate, added to the CT start time: 5000 bursts at 1000 per second give start plus 5 s.
        /// </summary>
        public void GetLastValue(out uint AORaw, out DateTime AOTimestamp)
        {
            AORaw = 0;
            AOTimestamp = default(DateTime);
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            try
            {
                if (Monitor.TryEnter(m_LastValueLock, 200) == true)
                {
                    double _time_elapsed;
                    ulong _count;
                    try
                    {
                        // Only the two fields are copied inside the lock. The sample-rate call
                        // runs after the lock is released.
                        _count = m_LastValueBurstNumber;
                        AORaw = (uint)m_LastRawValue;
                    }
                    finally
                    {
                        Monitor.Exit(m_LastValueLock);
                    }

                    _time_elapsed = _count / m_Device.ADChannels.GetSampleRate();
                    AOTimestamp = m_Device.CTChannels.m_dtMeasureStart.AddSeconds(_time_elapsed);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns false for any nonzero native result instead of throwing, unlike the calls that
        /// go through CheckErrorCode.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool TrySetCounterProperty(CounterParameter AIParameter, uint AIValue)
        {
            return ((SetCounterParameter((uint) AIParameter, AIValue) == 0) ? (true) : (false));
        }
        public uint GetCounterProperty(CounterParameter AIParameter)
        {
            return GetCounterParameter((uint) AIParameter);
        }
        /// <summary>
        /// Reads one raw value through CT_TriggerOneChannel rather than taking it from the queued
        /// data that ReadData returns.
        /// </summary>
        public unsafe uint ReadSingleValue()
        {
            uint _Value = 0;
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_TriggerOneChannel((uint) m_ChannelListNumber, &_Value));
            return _Value;
        }
        public void SetUserScaling(AD_UserScalingMode AIMode, double AIFactorA, double AIFactorB)
        {
            if (IsValid == false)
            {
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_SetUserScalingFactors((uint) m_ChannelListNumber, (uint) AIMode, AIFactorA, AIFactorB));
        }
        public bool IsADSync
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsADSync;
            }
        }
        /// <summary>
        /// Queries the device on every read through CT_GetNumberOfValuesForChannel and passes the
        /// result through CheckErrorCode.
        /// </summary>
        public uint NumberOfValues
        {
            get
            {
                return GetNumberOfQueuedValues();
            }
        }
    }
}
