/*
 * Represents one analog input channel of a device and forwards reads, scaling and last-value
 * queries to the device's unmanaged layer, addressing it by channel list number or, for ICP gain
 * and single-value reads, by hardware channel number. The array, stream and pointer ReadData
 * overloads all end in an AD_GetData read, either directly or through the ref overload that
 * returns a tick offset, and the wrappers trim or serialize what that read returns. SetLastValue
 * and GetLastValue share the last raw value and its sample index under m_LastValueLock. While
 * acquisition is not running, GetLastValue reads the hardware directly instead.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// Klasse welche die MAI-High-Level-Konfiguration eines Messkanals repräsentiert
    /// </summary>
    public partial class MAIMeasurementChannelAD : MAIMeasurementChannelBase
    {
        #region "Felder"

        /// <summary>
        /// Passed to ReadSingleValue when GetLastValue reads the hardware outside a running
        /// acquisition.
        /// </summary>
        internal OversamplingMode m_Oversampling;

        /// <summary>
        /// Its integer enum value is used as a shift count in ScaleRawData, so it divides by 2
        /// raised to that value.
        /// </summary>
        internal GainFactor m_Gain;

        internal bool m_Bipolar;

        internal MAIRealtimeFunctionsList m_RealtimeFunctions;

        /// <summary>
        /// Sample index of the last value, not a clock time: GetLastValue divides it by the sample
        /// rate to get seconds after measurement start.
        /// </summary>
        internal ulong m_LastValueBurstNumber;

        /// <summary>
        /// Guards m_LastValueBurstNumber and m_LastRawValue so a reader never pairs a raw value
        /// with the index of a different sample.
        /// </summary>
        internal object m_LastValueLock;

        /// <summary>
        /// Stored as UInt32 but read back with an int cast, so the bit pattern of negative raw
        /// values survives the round trip.
        /// </summary>
        internal UInt32 m_LastRawValue;

        #endregion

        #region "Standard Konstruktoren"

        internal MAIMeasurementChannelAD(int AIChannelListNumber, uint AIHWChannelNumber, MAIDevice AIDevice, OversamplingMode AIOversampling, GainFactor AIGain, [MarshalAs(UnmanagedType.U1)] bool AIBipolar)
            : base(AIChannelListNumber, AIHWChannelNumber, AIDevice)
        {
            m_Oversampling = AIOversampling;
            m_Gain = AIGain;
            m_Bipolar = AIBipolar;

            // The realtime function list gets both the device and this channel.
            m_RealtimeFunctions = new MAIRealtimeFunctionsList(m_Device, this);

            // Created here so the lock exists before any SetLastValue or GetLastValue call can use
            // it.
            m_LastValueLock = new object();
        }
        #endregion

        #region "Methoden"

        internal UInt32 GetNumberOfQueuedValues()
        {
            return GetNumberOfQueuedValues(false);
        }

        internal double GetICP_Gain()
        {
            // Uses the hardware channel number, while the realtime gain below uses the channel
            // list number.
            return m_Device.m_UnmanagedDevice.GetICP_Gain(this.m_HWChannelNumber);
        }

        internal double GetRealtime_Gain()
        {
            return m_Device.m_UnmanagedDevice.GetRealtime_Gain((uint)m_ChannelListNumber);
        }

        internal unsafe void InternalRawToDouble(byte* AIRawDataPtr, double* AOScaledData)
        {
            // Only the input pointer is checked. AOScaledData must point to writable memory for
            // one double.
            if (!IsValid)
            { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }
            if (AIRawDataPtr == null)
            { throw new ArgumentNullException("AIRawValue"); }

            *AOScaledData = m_Device.m_UnmanagedDevice.AD_RawToDoubleInternal((uint)m_ChannelListNumber, AIRawDataPtr);
        }

        internal void SetLastValue(int AIRaw, ulong AITimeStamp)
        {
            Monitor.Enter(this.m_LastValueLock);
            try
            {
                this.m_LastValueBurstNumber = AITimeStamp;
                // The int-to-UInt32 cast keeps the bits unchanged: for example, -1 is stored as
                // 0xFFFFFFFF.
                m_LastRawValue = (UInt32)AIRaw;
            }
            finally
            { Monitor.Exit(this.m_LastValueLock); }
        }

        /// <summary>
        /// Lesen von skalierten Daten mit der angegebenen Länge
        /// </summary>
        /// <returns>Skalierte Spannungswerte</returns>
        /// <remarks>
        /// Falls nicht soviele Werte zur Verfügung stehen, werden ggf. die letzten zur Verfügung stehenden Werte wiederholt.
        /// Falls das nicht gewünscht wird, bitte die überloadde Funktion "ReadData(ref double[] ARValue, ref UInt32 ARValuesPerChannel, [MarshalAs (UnmanagedType.U1)] bool AIReadPartial)" verwenden.
        /// </remarks>
        public double[] ReadData(UInt32 AILength)
        {
            double[] resultData = new double[(int)AILength];

            int[] rawData = null;
            // AILength goes in as the requested count and comes back as the count actually
            // delivered. A null raw array is passed because only scaled values are needed.
            this.ReadData(ref rawData, ref resultData, ref AILength, false);

            // Trims the array when fewer values came back than were allocated.
            if ((int)AILength != resultData.Length)
            { Array.Resize<double>(ref resultData, (int)AILength); }

            return resultData;
        }

        /// <remarks>Für Optimierung, direktes Schreiben der Rohdaten/skalierten Daten in einen Stream.</remarks>
        public void ReadData(ref System.IO.Stream ARRawData, ref System.IO.Stream ARValue, uint AILength)
        {
            int[] rawData = new int[(int)AILength];
            double[] resultData = new double[(int)AILength];

            // The arrays are not resized here. Both write loops instead stop at the count returned
            // in AILength.
            this.ReadData(ref rawData, ref resultData, ref AILength, false);

            int cnt;

            if (ARRawData != null)
            {
                for (cnt = 0; cnt < (int)AILength; cnt++)
                {
                    // Each raw value becomes 4 bytes and each scaled value 8 bytes in
                    // BitConverter's machine byte order, with no separators or length header.
                    byte[] abBuffer = BitConverter.GetBytes((int)rawData[cnt]);
                    ARRawData.Write(abBuffer, 0, abBuffer.Length);
                }
            }
            if (ARValue != null)
            {
                for (cnt = 0; cnt < (int)AILength; cnt++)
                {
                    byte[] abBuffer = BitConverter.GetBytes((double)resultData[cnt]);
                    ARValue.Write(abBuffer, 0, abBuffer.Length);
                }
            }

        }

        /// <remarks>Nicht CLS-konform, da UInt32 nicht unterstützt wird.</remarks>
        public void ReadData(out int[] ARRawData, out double[] ARValue, UInt32 AILength, out DateTime AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            ARRawData = new int[(int)AILength];
            ARValue = new double[(int)AILength];
            // A copy is passed by ref so the delivered count can be compared with the requested
            // one afterwards.
            UInt32 AILengthUIn = AILength;
            this.ReadData(ref ARRawData, ref ARValue, ref AILengthUIn, false, out AOTimeStampT0, out AOTimeStampDeltaT);
            if (AILengthUIn < AILength)
            {
                Array.Resize<int>(ref ARRawData, (int)AILengthUIn);
                Array.Resize<double>(ref ARValue, (int)AILengthUIn);
            }
        }

        /// <summary>
        /// convenience for backward-compatibility, use version with UInt32 for better performance (optimized for VHDL communication)
        /// </summary>
        public void ReadData(out int[] ARRawData, out double[] ARValue, UInt32 AILength, out long AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            // The arrays keep the requested length. The delivered count goes into a local copy of
            // AILength and is not returned to the caller.
            ARRawData = new int[(int)AILength];
            ARValue = new double[(int)AILength];
            this.ReadData(ref ARRawData, ref ARValue, ref AILength, false, out AOTimeStampT0, out AOTimeStampDeltaT);
        }

        /// <summary>
        /// convenience for backward-compatibility, use version with UInt32 for better performance (optimized for VHDL communication)
        /// </summary>
        public void ReadData(ref int[] ARRawData, ref double[] ARValue, ref UInt32 ARValuesPerChannel, [MarshalAs(UnmanagedType.U1)] bool AIReadPartial)
        {
            Int64 ticksInt64;
            double deltaTemp;
            ReadData(ref ARRawData, ref ARValue, ref ARValuesPerChannel, AIReadPartial, out ticksInt64, out deltaTemp);
        }

        /// <summary>
        /// convenience for backward-compatibility, use version with UInt32 for better performance (optimized for VHDL communication)
        /// </summary>
        public void ReadData(ref int[] ARRawData, ref double[] ARValue, ref UInt32 ARValuesPerChannel, [MarshalAs(UnmanagedType.U1)] bool AIReadPartial, out DateTime AOTimeStampT0, out double AOTimeStampDeltaT)
        {
            Int64 ticksInt64;
            this.ReadData(ref ARRawData, ref ARValue, ref ARValuesPerChannel, AIReadPartial, out ticksInt64, out AOTimeStampDeltaT);
            // The tick offset counts 100 ns units after the measurement start. For example,
            // 10,000,000 ticks gives a T0 one second after m_dtMeasureStart.
            AOTimeStampT0 = this.m_Device.ADChannels.m_dtMeasureStart.AddTicks(ticksInt64);
        }

        /// <summary>
        /// use this version for better performance (optimized for VHDL communication)
        /// </summary>
        public unsafe void ReadData(int* ARRawData, double* ARValue, uint* ARValuesPerChannel, [MarshalAs(UnmanagedType.U1)] bool AIReadPartial, long* AOTimeStampT0, double* AOTimeStampDeltaT)
        {
            // The caller's pointers go straight to the unmanaged read, which updates
            // *ARValuesPerChannel. A failing return code is handed to CheckErrorCode.
            this.m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.AD_GetData((uint)m_ChannelListNumber, ARRawData, ARValue, AIReadPartial, ARValuesPerChannel, AOTimeStampT0, AOTimeStampDeltaT));
        }

        /// <remarks>
        /// Falls nicht soviele Werte zur Verfügung stehen, werden ggf. die letzten zur Verfügung stehenden Werte wiederholt.
        /// Falls das nicht gewünscht wird, bitte die überloadde Funktion "ReadData(int[] ARRawData, double[] ARValue, ref UInt32 ARValuesPerChannel, [MarshalAs(UnmanagedType.U1)] bool AIReadPartial)" verwenden.
        /// </remarks>
        public int[] ReadRawData(uint AILength)
        {
            int[] resultData = new int[(int)AILength];

            // Null is passed for the scaled buffer because only raw values are wanted.
            double[] dummy = null;
            this.ReadData(ref resultData, ref dummy, ref AILength, false);

            if ((int)AILength != resultData.Length)
            { Array.Resize<int>(ref resultData, (int)AILength); }

            return (int[])resultData;
        }

        public double ScaleRawData(double AIRaw)
        {
            double result;
            // Unipolar: ((raw / 2) + 5) / 2^gain. Bipolar: raw / 2^gain. With a gain enum value of
            // 1 and a raw value of 4, unipolar gives (2 + 5) / 2 = 3.5 and bipolar gives 4 / 2 =
            // 2.
            if (!m_Bipolar)
            { result = (((AIRaw / 2.0) + 5.0) / (1 << (int)m_Gain)); }
            else
            { result = AIRaw / (1 << (int)m_Gain); }
            return result;
        }

        public double RawToDouble(byte[] AIRawValue, int AIOffsetInArray)
        {
            if (!IsValid)
            { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }
            if (AIRawValue == null)
            { throw new ArgumentNullException("AIRawValue"); }

            UInt32 tempvalue;
            double result;

            try
            {
                // Reads a 16-bit value first, which needs two bytes from the offset. When the
                // device word size is 4, it is replaced by a 32-bit read that needs four bytes.
                // BitConverter throws if the array is too short, and that exception reaches the
                // caller.
                tempvalue = BitConverter.ToUInt16(AIRawValue, AIOffsetInArray);

                if (m_Device.m_UnmanagedDevice.AD_GetWordsize() == 4)
                { tempvalue = (BitConverter.ToUInt32(AIRawValue, AIOffsetInArray)); }

                result = m_Device.m_UnmanagedDevice.AD_RawToDouble((uint)m_ChannelListNumber, tempvalue);

            }
            catch (Exception)
            {

                throw;
            }

            return result;

        }

        public void SetUserScaling(AD_UserScalingMode AIMode, double AIFactorA, double AIFactorB)
        {
            if (!IsValid)
            { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }

            // The mode enum is cast to its numeric value for the unmanaged call, and a failing
            // return code is handed to CheckErrorCode.
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.AD_SetUserScalingFactors((uint)m_ChannelListNumber, (uint)AIMode, AIFactorA, AIFactorB));
        }

        public void GetLastValue(out double AOScaled, out int AORaw, out DateTime AOTimestamp)
        {
            if (!IsValid)
            { MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable"); }

            Double valTime;
            UInt64 bursttmp;
            DateTime timestp;

            // Without a running AD acquisition there is no stored last value, so one sample is
            // read from the hardware with this channel's settings and stamped with the current
            // local time.
            if ((m_Device.MeasurementState & MAIDeviceMeasurementState.ADRunning) != MAIDeviceMeasurementState.ADRunning)
            {
                AORaw = m_Device.ADChannels[(int)this.m_HWChannelNumber].ReadSingleValue(this.m_Oversampling, this.m_Gain, this.m_Bipolar);
                AOScaled = m_Device.m_UnmanagedDevice.AD_RawToDouble((uint)m_ChannelListNumber, (uint)AORaw);
                DateTime now = System.DateTime.Now;
                AOTimestamp = now;
                return;
            }

            // These defaults are what the caller gets if the lock cannot be taken within 200 ms:
            // zero values and default(DateTime), with no exception.
            AOScaled = 0.0;
            AORaw = 0;
            AOTimestamp = default(DateTime);

            try
            {
                // The timeout keeps a caller from blocking indefinitely while the writer holds the
                // lock.
                if (Monitor.TryEnter(m_LastValueLock, 200))
                {
                    try
                    {
                        // Only the two fields are copied under the lock. The division and
                        // conversion below run after it is released, so the writer waits only for
                        // these reads.
                        bursttmp = m_LastValueBurstNumber;
                        AORaw = (int)m_LastRawValue;
                    }
                    finally { Monitor.Exit(m_LastValueLock); }

                    // Converts the sample index to seconds. For example, index 5000 at a rate of
                    // 1000 gives 5 s after m_dtMeasureStart.
                    valTime = bursttmp / (m_Device.ADChannels.GetSampleRate());
                    timestp = m_Device.ADChannels.m_dtMeasureStart.AddSeconds(valTime);
                    AOTimestamp = timestp;
                    AOScaled = m_Device.m_UnmanagedDevice.AD_RawToDouble((uint)m_ChannelListNumber, (uint)AORaw);
                }
            }
            catch (Exception)
            { throw; }
        }

        /// <remarks>Liest immer 4096</remarks>
        public double[] ReadData_RealTime_FFT()
        {
            double[] results;
            UInt32 valCount;

            // Allocates the full 4096 values. The count passed by ref comes back as the number
            // delivered, and the array is trimmed to it.
            double[] result = new double[4096];
            valCount = 4096;

            ReadData_RealTime_FFT(ref result, ref valCount);
            Array.Resize<double>(ref result, (int)valCount);

            results = result;

            return results;

        }
        #endregion

        #region "Properties"

        public UInt32 NumberOfValues
        {
            get
            {
                UInt32 result;

                // Passes through the parameterless GetNumberOfQueuedValues, which calls its
                // overload with false.
                result = GetNumberOfQueuedValues();

                return result;
            }
        }

        public MAIRealtimeFunctionsList Realtime
        {
            get { return m_RealtimeFunctions; }
        }

        public OversamplingMode Oversampling
        {
            get { return m_Oversampling; }
        }

        public GainFactor Gain
        {
            get { return m_Gain; }
        }

        public bool BipolarConnected
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                Boolean result;

                result = m_Bipolar;

                return result;
            }
        }

        #endregion
    }
}
