/*
 * A counter measurement channel that reads counter values from the device and hands them out raw,
 * scaled, as a byte stream, or with a start timestamp. The read overloads all funnel into one core
 * ReadData with an Int64 timestamp; the Double overloads then scale through ScaleData, passing
 * m_LastRawValue by reference. SetLastValue and GetLastValue share m_LastValueLock, so the stored
 * burst number and raw value are always read as a matching pair. GetLastValue turns that burst
 * number into a time using the AD sample rate and the counter list's measurement start.
 */
using System;
using System.Text;
using System.Threading;

namespace Calnoren
{
    public partial class MAIMeasurementChannelCT : MAIMeasurementChannelBase
    {
        /// <summary>
        /// Set by MAIChannelCT.AddToChannelList. It selects whose measurement start time, the AD
        /// list's or the CT list's, the DateTime overload of ReadData adds its tick offset to.
        /// </summary>
        internal Boolean m_bIsADSync;
        //Synchronizing member (acquire burst number for timestamp calculation)
        internal UInt64 m_LastValueBurstNumber;
        /// <summary>
        /// Guards m_LastValueBurstNumber and m_LastRawValue together, so a reader never pairs a
        /// burst number from one update with a raw value from another.
        /// </summary>
        internal Object m_LastValueLock;
        /// <summary>
        /// Also passed by ref to ScaleData in the Double ReadData overloads, so the scaler can
        /// carry it from one read to the next.
        /// </summary>
        internal int m_LastRawValue;

        /// <summary>
        /// The lock object is created here so SetLastValue and GetLastValue never lock on null.
        /// </summary>
        internal MAIMeasurementChannelCT(Int32 AIChannelListNumber, UInt32 AIHWChannelNumber, MAIDevice AIDevice)
            : base(AIChannelListNumber, AIHWChannelNumber, AIDevice)
        {
            m_LastValueLock = new Object();
        }
        /// <summary>
        /// Scales exactly one value (count 1) for this channel's list position. It throws before
        /// any native call if the channel is no longer valid.
        /// </summary>
        unsafe internal void ScaleDataInternal(int* AIRawDataPtr, double * AOScaledDate, int * ARLastRawValue){
            if (this.IsValid == false) { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ScaleData((UInt32)m_ChannelListNumber, AIRawDataPtr, AOScaledDate, 1, ARLastRawValue));            
        }   
        /// <summary>
        /// Reinterprets a byte buffer position as int* so callers holding raw byte blocks can scale
        /// a value without copying it first.
        /// </summary>
        unsafe internal void ScaleDataInternal(byte* AIRawDataPtr, double* AOScaledDate, int* ARLastRawValue) {
            if (this.IsValid == false) { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ScaleData((UInt32)m_ChannelListNumber, (int*)AIRawDataPtr, AOScaledDate, 1, ARLastRawValue));
        }
        /// <summary>
        /// Returns the native error code instead of throwing. The counter is addressed by Value,
        /// the same entry number MAIChannelCT passes to its Setup calls.
        /// </summary>
        internal Int32 SetCounterParameter(UInt32 AIProperty, UInt32 AIValue)
        {
            Int32 ErrorCode;

            ErrorCode = m_Device.m_UnmanagedDevice.CT_SetCounterParameter((UInt32)Value, AIProperty, (Int32)AIValue);
            return ErrorCode;
        }

        /// <summary>
        /// The raw value is stored as Int32 and cast back to uint in GetLastValue, so the bit
        /// pattern round-trips: 0xFFFFFFFF becomes -1 and then 0xFFFFFFFF again.
        /// </summary>
        internal void SetLastValue(UInt32 AIRaw, UInt64 AITimeStamp)
        {
            Monitor.Enter(m_LastValueLock);
            try
            {
                m_LastValueBurstNumber = AITimeStamp;
                m_LastRawValue = (Int32)AIRaw;
            }
            finally
            {
                Monitor.Exit(m_LastValueLock);
            }
        }


        //Read data - 3x overload - first CLR type, second Stream for large measurement sets (LabView)
        public void ReadData(out Double[] AIData, ref UInt32 AILength, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
        {
            UInt32[] RawData;
            // The buffer is sized to the requested count; the core ReadData may lower AILength to
            // the number actually read.
            RawData = new UInt32[AILength];

            ReadData(ref RawData, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);
            ScaleData(ref RawData, out AIData, ref m_LastRawValue);
        }
        public void ReadData(out Double[] AIData, ref UInt32 AILength, out Int64 AOTimeStampT0, out Double AOTimeStampDeltaT)
        {
            UInt32[] RawData;
            RawData = new UInt32[AILength];

            ReadData(ref RawData, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);
            ScaleData(ref RawData, out AIData, ref m_LastRawValue);
        }
        public void ReadData(out Double[] AIData, ref UInt32 AILength)
        {
            UInt32[] RawData;
            RawData = new UInt32[AILength];

            ReadData(ref RawData, ref AILength);
            ScaleData(ref RawData, out AIData, ref m_LastRawValue);
        }
        /// <summary>
        /// Read raw measure data of the fixed length from a channel in a CLR Int32-array.
        /// </summary>
        /// <param name="AILength">length in values</param>
        /// <returns>array with the measure data</returns>
        public Int32[] ReadData(Int32 AILength) {
            // The core call may return fewer values than requested and report the new count in
            // AILength.
            Int32[] AIData = new Int32[AILength];
            Int64 AOTimeStampT0 = 0;
            double AOTimeStampDeltaT = 0.0;

            ReadData(ref AIData, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);

            // Trims the array to the count actually read. For example, requesting 100 and
            // receiving 60 returns a 60-element array.
            if (AILength != AIData.Length) {
                Array.Resize<int>(ref AIData, AILength);
            }

            return AIData;
        }
        public UInt32[] ReadData(UInt32 AILength)
        {
            UInt32[] AIData = new UInt32[AILength];
            Int64 AOTimeStampT0 = 0;
            double AOTimeStampDeltaT = 0.0;

            ReadData(ref AIData, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);

            if (AILength != AIData.Length) {
                Array.Resize<UInt32>(ref AIData, (int)AILength);
            }

            return AIData;
        }

        /// <summary>
        /// Timestamps are read but discarded. When the stream is null, the data is still consumed
        /// from the device but nothing is written.
        /// </summary>
        public void ReadData(ref System.IO.Stream ARDataStream, UInt32 AILength) {
            UInt32[] RawData;
            byte[] utilBytes;
            int i;
            RawData = new UInt32[AILength];
            double timeDelta;
            Int64 timeStart = 0;
            timeDelta = 0.0;

            ReadData(ref RawData, ref AILength, out timeStart, out timeDelta);
            if (ARDataStream != null) {
                for (i = 0; i < AILength; i = i + 1) {
                    // Each UInt32 becomes 4 bytes in BitConverter's byte order, which follows
                    // BitConverter.IsLittleEndian.
                    utilBytes = BitConverter.GetBytes(RawData[i]);
                    ARDataStream.Write(utilBytes, 0, utilBytes.Length);
                }
            
            }
        }
        //Read "auto-data"
        public void ReadData(ref Int32[] AIData, ref Int32 AILength)
        {
            Int64 AOTimeStampT0 = 0;
            Double AOTimeStampDeltaT = 0.0;
            ReadData(ref AIData, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);
        }
        public void ReadData(ref UInt32[] AIData, ref UInt32 AILength)
        {
            Int64 AOTimeStampT0 = 0;
            Double AOTimeStampDeltaT = 0.0;
            ReadData(ref AIData, ref AILength, out AOTimeStampT0, out AOTimeStampDeltaT);
        }

        public void ReadData(ref UInt32[] AIData, ref UInt32 AILength, out DateTime AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            Int64 timeStamp = 0;
            // The Int64 timestamp is treated as DateTime ticks of 100 ns each, so 10,000,000 ticks
            // place T0 one second after the chosen start time.
            ReadData(ref AIData, ref AILength, out timeStamp, out AOTimeStampDeltaT);
            // AD-synchronized counters share the AD list's clock, so their offset is measured from
            // the AD start time.
            if (m_bIsADSync)
            {
                DateTime lDateTime = m_Device.ADChannels.m_dtMeasureStart.AddTicks(timeStamp);
                AOTimeStampT0 = lDateTime;
            }
            else
            {
                DateTime ldateTime = m_Device.CTChannels.m_dtMeasureStart.AddTicks(timeStamp);
                AOTimeStampT0 = ldateTime;
            }
        }
        public void GetLastValue(out UInt32 AORaw, out DateTime AOTimestamp)
        {
            if (this.IsValid == false) { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }

            try
            {

                // Waits up to 200 ms for the lock. On timeout, the method returns 0 and a default
                // DateTime (DateTime.MinValue) instead of throwing.
                if (Monitor.TryEnter(m_LastValueLock, 200))
                {
                    UInt64 lBurstNumber;
                    try
                    {
                        // Both fields are copied under the lock; the time conversion runs
                        // afterwards so the lock is held only briefly.
                        lBurstNumber = m_LastValueBurstNumber;
                        AORaw = (uint)m_LastRawValue;
                    }
                    finally
                    {
                        Monitor.Exit(m_LastValueLock);
                    }

                    // Burst number divided by the AD sample rate gives seconds. For example, 5000
                    // bursts at 1000 Hz give 5 s after the CT measurement start.
                    double lBurstTimestamp = lBurstNumber / m_Device.ADChannels.GetSampleRate();
                    AOTimestamp = m_Device.CTChannels.m_dtMeasureStart.AddSeconds(lBurstTimestamp);
                }
                else
                {
                    AORaw = 0;
                    AOTimestamp = new DateTime();
                }
            }
            catch(Exception)
            {
                // Rethrows with the original stack trace, so the catch does not change what
                // callers see.
                throw;
            }
        }

        /// <summary>
        /// Set a special parameter like upcount or period measurement to a counter
        /// </summary>
        /// <param name="AIParameter">Parameter to set</param>
        /// <param name="AIValue">Value to set</param>
        /// <returns>true if success, false if failed</returns>
        public Boolean TrySetCounterProperty(CounterParameter AIParameter, UInt32 AIValue)
        {
            // Succeeds only when the native call returns 0; any other code yields false and raises
            // no exception.
            return (SetCounterParameter((UInt32)AIParameter, AIValue) == 0);
        }

        /// <summary>
        /// Returns the value of the selected Counterparameter
        /// </summary>
        /// <param name="AIParameter">Select counterparameter</param>
        /// <returns>Value of selected parameter</returns>
        public UInt32 GetCounterProperty(CounterParameter AIParameter)
        {
            UInt32 tmpBoundary;

            tmpBoundary = GetCounterParameter((UInt32)AIParameter);

            return  tmpBoundary;
        }

        /// <summary>
        /// Scaling type 0x01 is 1/y = A + B*x and is usefull for extending the range of trimmer resolution. This 
        /// methods expects the uservalues for this scaling.
        /// </summary>
        /// <param name="AIMode">Selects the scalingmode. See also <see cref="AD_UserScalingMode"/> eg. must be AD_UserScalingMode.USERTRIMMERSTEP for this methode.</param>
        /// <param name="AIFactorA">see also application note. The scale-factor A</param>
        /// <param name="AIFactorB">see also application note. The scale-factor B</param>
        public void SetUserScaling(AD_UserScalingMode AIMode, Double AIFactorA, Double AIFactorB)
        {
            if (this.IsValid == false) { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }

            // The scaling factors are stored per channel list number, so they affect later scaling
            // of this channel only.
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_SetUserScalingFactors((UInt32)m_ChannelListNumber, (UInt32)AIMode, AIFactorA, AIFactorB));
        }

        public Boolean IsADSync
        {
            get { return m_bIsADSync; }
        }

        /// <summary>
        /// Reads the number of raw-values in the FIFO-Buffer.
        /// </summary>
        public UInt32 NumberOfValues
        {
            get
            {
                // The count is a snapshot taken at the moment of the call; values can keep queuing
                // right after it returns.
                UInt32 ret = GetNumberOfQueuedValues();

                return ret;
            }
        }



    }
}
