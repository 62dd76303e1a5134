using System;
using System.IO;
using System.Threading;


namespace Calnoren
{
    /// <summary>
    /// Managed Measurement Channel Definition for Measurechannels capable of AD conversion (Input measure channels).
    /// </summary>
    public partial class MAIMeasurementChannelAD : MAIMeasurementChannelBase
    {
        internal OversamplingMode m_Oversampling;
        internal GainFactor m_Gain;
        internal bool m_Bipolar;
        internal MAIRealtimeFunctionsList m_RealtimeFunctions;

        internal MAIMeasurementChannelAD(int AIChannelListNumber, uint AIHWChannelNumber, MAIDevice AIDevice, OversamplingMode AIOversampling, GainFactor AIGain, bool AIBipolar)
            : base(AIChannelListNumber, AIHWChannelNumber, AIDevice)
        {
            m_Oversampling = AIOversampling;
            m_Gain = AIGain;
            m_Bipolar = AIBipolar;

            m_RealtimeFunctions = new MAIRealtimeFunctionsList(m_Device, this);
            m_LastValueLock = new Object();
        }

        internal ulong m_LastValueBurstNumber;
        internal Object m_LastValueLock;
        internal uint m_LastRawValue;

        /// <summary>
        /// Stores the last raw value captured by this channel together with its burst number.
        /// </summary>
        /// <param name="AIRaw">Raw value captured.</param>
        /// <param name="AITimeStamp">Burst number of the captured value.</param>
        internal void SetLastValue(Int32 AIRaw, UInt64 AITimeStamp)
        {
            Monitor.Enter(m_LastValueLock);
            try
            {
                m_LastValueBurstNumber = AITimeStamp;
                m_LastRawValue = (UInt32)AIRaw;
            }
            finally
            {
                Monitor.Exit(m_LastValueLock);
            }
        }

        #region prototypes

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number) from beginning of the respective timeframe.
        /// </summary>
        /// <param name="AILength">Desired number of data samples to read (valueCount)</param>
        /// <returns>array of scaled (voltage) data values.</returns>
        /// <exception cref="Calnoren.Exceptions.MAIGeneralOperationFailedExceptions">
        /// if no data was captured yet (i.e. if the device is not measuring due to a previous invokement of 
        /// <see cref="Calnoren.MAIDevice.StopMeasurement()"/> or if this function is invoked immediately after invoking
        /// <see cref="Calnoren.MAIDevice.StartMeasurement()"/>).
        /// </exception>
        public double[] ReadData(UInt32 AILength)
        {
            double[] doData;
            Int32[] nRaw = null;

            nRaw = null;
            doData = new double[AILength];
            ReadData(ref nRaw, ref doData, ref AILength, false);

            if (AILength != doData.Length) Array.Resize(ref doData, (Int32)AILength);

            return doData;
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number) from beginning of the respective timeframe.
        /// </summary>
        /// <param name="ARRawData">Raw data array as .NET Stream. The Stream will be extended to contain the data object.</param>
        /// <param name="ARValue">Voltage values data array. The Stream will be extended to contain the data object.</param>
        /// <param name="AILength">Desired data amount. This really is desired values for channel not number of values read for the all (all 4 AD maybe) channels.</param>
        public void ReadData(ref Stream ARRawData, ref Stream ARValue, uint AILength)
        {
            Int32[] nRaw = null;
            Double[] dblScaledData = null;

            byte[] arbRawOut;
            byte[] arbVoltOut;
            Int32 i;


            nRaw = null;
            dblScaledData = null;

            nRaw = new int[AILength];
            dblScaledData = new double[AILength];
            ReadData(ref nRaw, ref dblScaledData, ref AILength, false);

            if (ARRawData != null)
            {
                for (i = 0; i < AILength; ++i)
                {
                    arbRawOut = BitConverter.GetBytes(nRaw[i]);
                    ARRawData.Write(arbRawOut, 0, arbRawOut.Length);
                }
            }
            if (ARValue != null)
            {
                for (i = 0; i < AILength; ++i)
                {
                    arbVoltOut = BitConverter.GetBytes(dblScaledData[i]);
                    ARValue.Write(arbVoltOut, 0, arbVoltOut.Length);
                }
            }
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number) from beginning of the respective timeframe.
        /// </summary>
        /// <param name="ARRawData">Raw data array.</param>
        /// <param name="ARValue">Voltage values data array.</param>
        /// <param name="AILength">Desired number of values read from given channel.</param>
        /// <param name="AOTimeStampT0">Timestamp of the first sample.</param>
        /// <param name="AOTimeStampDeltaT">offset of timestamp in seconds.</param>
        /// <remarks>
        /// This method will ensure it has read the full size of the desired length, as it 
        /// blocks till it is fulfilled or an exception occured.
        /// </remarks>
        public void ReadData(out Int32[] ARRawData, out Double[] ARValue, uint AILength, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
        {
            ARRawData = new Int32[AILength];
            ARValue = new Double[AILength];

            uint AILengthNotBoundToChannel = AILength;
            ReadData(ref ARRawData, ref ARValue, ref AILengthNotBoundToChannel, false, out AOTimeStampT0, out AOTimeStampDeltaT);

            if (AILengthNotBoundToChannel < AILength)
            {
                Array.Resize(ref ARRawData, (int)AILengthNotBoundToChannel);
                Array.Resize(ref ARValue, (Int32)AILengthNotBoundToChannel);
            }
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number).
        /// </summary>
        /// <param name="ARRawData">Raw data array.</param>
        /// <param name="ARValue">Voltage values data array.</param>
        /// <param name="AILength">Desired number of values read from given channel.</param>
        /// <param name="AOTimeStampT0">Timestamp of the first sample.</param>
        /// <param name="AOTimeStampDeltaT">offset of timestamp in seconds.</param>
        public void ReadData(out Int32[] ARRawData, out Double[] ARValue, uint AILength, out Int64 AOTimeStampT0, out Double AOTimeStampDeltaT)
        {
            ARRawData = new Int32[AILength];
            ARValue = new Double[AILength];

            ReadData(ref ARRawData, ref ARValue, ref AILength, false, out AOTimeStampT0, out AOTimeStampDeltaT);
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number).
        /// </summary>
        /// <param name="ARRawData">Raw data array.</param>
        /// <param name="ARValue">Voltage values data array.</param>
        /// <param name="ARValuesPerChannel">Desired data amount. This really is desired values for channel not number of values read for the all (all four AD) channels. The array have to be initiated before.</param>
        /// <param name="AIReadPartial">Set to true to allow for reading less samples then desired if the buffer contains less values then desired.</param>
        /// <remarks>
        /// The function blocks for AIReadPartial <> true until the desired number of values is returned.
        /// ARValuesPerChannel is set to the number of read values upon return.
        /// </remarks>
        public void ReadData(ref Int32[] ARRawData, ref Double[] ARValue, ref uint ARValuesPerChannel, bool AIReadPartial)
        {
            Int64 nOTimestamp = 0;
            Double dOdElta = 0;

            ReadData(ref ARRawData, ref ARValue, ref ARValuesPerChannel, AIReadPartial, out nOTimestamp, out dOdElta);
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number).
        /// </summary>
        /// <param name="ARRawData">Raw data array.</param>
        /// <param name="ARValue">Voltage values data array.</param>
        /// <param name="ARValuesPerChannel">Desired and actually read number of values. Will be set to the actual number of values read upon return.</param>
        /// <param name="AIReadPartial">Set to true to allow for reading less samples then desired if the buffer contains less values then desired.</param>
        /// <param name="AOTimeStampT0">Timestamp of the first sample.</param>
        /// <param name="AOTimeStampDeltaT">Offset of timestamp in seconds.</param>
        /// <remarks>
        /// The function blocks for AIReadPartial <> true until the desired number of values is returned.
        /// ARValuesPerChannel is set to the number of read values upon return.
        /// </remarks>
        public void ReadData(ref Int32[] ARRawData, ref Double[] ARValue, ref uint ARValuesPerChannel, bool AIReadPartial, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
        {
            Int64 nOTimestamp = 0;

            ReadData(ref ARRawData, ref ARValue, ref ARValuesPerChannel, AIReadPartial, out nOTimestamp, out AOTimeStampDeltaT);

            DateTime dtOTimestamp = m_Device.ADChannels.m_dtMeasureStart.AddTicks(nOTimestamp);
            AOTimeStampT0 = dtOTimestamp;
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number).
        /// </summary>
        /// <param name="ARRawData">Raw data array.</param>
        /// <param name="ARValue">Voltage values data array.</param>
        /// <param name="ARValuesPerChannel">Desired data amount. This really is desired values for channel not number of values read for the all (all four AD) channels.</param>
        /// <param name="AIReadPartial">Set to true to allow for reading less samples then desired if the buffer contains less values then desired.</param>
        /// <param name="AOTimeStampT0">Timestamp of the first sample.</param>
        /// <param name="AOTimeStampDeltaT">Offset of timestamp in seconds.</param>
        /// <remarks>
        /// The function blocks for AIReadPartial <> true until the desired number of values is returned.
        /// ARValuesPerChannel is set to the number of read values upon return.
        /// </remarks>
        public unsafe void ReadData(Int32* ARRawData, Double* ARValue, uint* ARValuesPerChannel, bool AIReadPartial, Int64* AOTimeStampT0, Double* AOTimeStampDeltaT)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.AD_GetData((uint)m_ChannelListNumber, ARRawData, ARValue, AIReadPartial, ARValuesPerChannel, AOTimeStampT0, AOTimeStampDeltaT));
        }
        
        public unsafe void ReadData(ref Int32[] ARRawData, ref Double[] ARValue, ref uint ARValuesPerChannel, bool AIReadPartial, out Int64 AOTimeStampT0, out Double AOTimeStampDeltaT)
        {
            Int64 nTimestamp = 0;
            Double dDelta = 0;

            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");

            fixed (Int32* pRaw = ARRawData)
            fixed (Double* pValue = ARValue)
            fixed (uint* pLength = &ARValuesPerChannel)
            {
                ReadData(pRaw, pValue, pLength, AIReadPartial, &nTimestamp, &dDelta);
            }
            AOTimeStampT0 = nTimestamp;
            AOTimeStampDeltaT = dDelta;
        }

        /// <summary>
        /// Reads AIlength number of data from given Hardware channel (channel number) from beginning of the respective timeframe.
        /// </summary>
        /// <param name="AILength">Desired number of data samples to read (valueCount)</param>
        /// <returns>array of raw data values.</returns>
        /// <exception cref="Calnoren.Exceptions.MAIGeneralOperationFailedExceptions">
        /// if no data was captured yet (i.e. if the device is not measuring due to a previous invokement of 
        /// <see cref="Calnoren.MAIDevice.StopMeasurement()"/> or if this function is invoked immediately after invoking
        /// <see cref="Calnoren.MAIDevice.StartMeasurement()"/>).
        /// </exception>
        public Int32[] ReadRawData(UInt32 AILength)
        {
            Int32[] nRaw = null;
            Double[] doData;

            nRaw = null;
            doData = null;
            nRaw = new Int32[AILength];
            ReadData(ref nRaw, ref doData, ref AILength, false);

            if (AILength != nRaw.Length) Array.Resize(ref nRaw, (Int32)AILength);

            return nRaw;
        }

        /// <summary>
        /// Scales the given Raw data to volt (SI: [ V ]).
        /// </summary>
        /// <param name="AIRaw">raw sample read from amplifier</param>
        /// <returns>scales value in [ V ]</returns>
        public double ScaleRawData(Double AIRaw)
        {
            double dblResult;

            if (m_Bipolar == false)
            {
                dblResult = (AIRaw / 2 + 5) / (1 << (int)m_Gain);
            }
            else
            {
                dblResult = (AIRaw) / (1 << (int)m_Gain);
            }

            return dblResult;
        }

        /// <summary>
        /// Convert a raw value returned from the device to an Voltage result.
        /// </summary>
        /// <param name="AIRawValue">Raw value read from channel. Use sizeof(AD_GetWordSize()) bytes.</param>
        /// <param name="AIOffsetInArray">offset in byte array to given raw value.</param>
        /// <returns>Scaled value in Volt.</returns>
        public double RawToDouble(byte[] AIRawValue, Int32 AIOffsetInArray)
        {
            UInt32 rawValue;
            Exception exOccured = null;

            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            if (AIRawValue == null) throw new ArgumentNullException("AIRawValue");
            try
            {
                rawValue = BitConverter.ToUInt16(AIRawValue, AIOffsetInArray);
                if (m_Device.m_UnmanagedDevice.AD_GetWordsize() == 4) rawValue = BitConverter.ToUInt32(AIRawValue, AIOffsetInArray);

                double doReturn = m_Device.m_UnmanagedDevice.AD_RawToDouble((UInt32)m_ChannelListNumber, rawValue);

                return doReturn;
            }
            catch (Exception ex)
            {
                exOccured = ex;
                throw new MAIDeviceNotFoundException(exOccured);
            }
        }

        /// <summary>
        /// Retrieve the number of values in internal buffer.
        /// </summary>
        public UInt32 NumberOfValues { get { return GetNumberOfQueuedValues(); } }

        /// <summary>
        /// Retrieve the number of values in buffer queued for read.
        /// </summary>
        internal UInt32 GetNumberOfQueuedValues()
        {
            UInt32 result = GetNumberOfQueuedValues(false);

            return result;
        }

        internal unsafe UInt32 GetNumberOfQueuedValues(bool AIThrowOnError)
        {
            UInt32 uiNumberOfValues = 0;
            int iError = m_Device.m_UnmanagedDevice.AD_GetNumberOfValuesForChannel((UInt32)m_ChannelListNumber, &uiNumberOfValues);
            if (AIThrowOnError) m_Device.CheckErrorCode(iError);
            return uiNumberOfValues;
        }

        public unsafe void GetUserScaling(out AD_UserScalingMode AOMode, out Double AOFactorA, out Double AOFactorB)
        {
            UInt32 uiMode = 0;
            Double dFactorA = 0, dFactorB = 0;

            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            m_Device.m_UnmanagedDevice.AD_GetUserScalingFactors((UInt32)m_ChannelListNumber, &uiMode, &dFactorA, &dFactorB);
            AOMode = (AD_UserScalingMode)uiMode;
            AOFactorA = dFactorA;
            AOFactorB = dFactorB;
        }

        public unsafe void ReadData_RealTime_FFT(ref double[] ARData, ref UInt32 ARNumberOfValues)
        {
            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            fixed (double* pData = ARData)
            fixed (UInt32* pLength = &ARNumberOfValues)
            {
                m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.Realtime_FFT_ReadData((UInt32)m_ChannelListNumber, pData, pLength));
            }
        }

        /// <summary>
        /// Scales one raw AD word of the stream without a device call: the word (16 or 32 bit) spans
        /// +-10 V, divided by the gain (2 to the power of AIGain); unipolar inputs are offset to 0..10 V,
        /// then ICP and realtime gains and the user scaling are applied.
        /// </summary>
        internal static unsafe double InternalRawToDouble(UInt32 AIGain, UInt32 AIPolarity, UInt32 AIWordSizeInBytes, Double AIRealtimeGain, Double AIICPGain,
            Int32 AIUserScalingMode, Double AIUserScalingFactorA, Double AIUserScalingFactorB, byte* AIRawDataPtr, UInt32 AIADCScalingType)
        {
            double dFullScale;
            double dValue;

            if (AIWordSizeInBytes == 4)
            {
                dValue = *(Int32*)AIRawDataPtr;
                dFullScale = 2147483648.0;
            }
            else
            {
                dValue = *(Int16*)AIRawDataPtr;
                dFullScale = 32768.0;
            }
            dValue = dValue * 10.0 / dFullScale;
            if (AIPolarity == (UInt32)AD_Polarity.UNIPOLAR) dValue = dValue / 2 + 5;
            dValue = dValue / (1 << (int)AIGain);
            if (AIICPGain > 0) dValue = dValue / AIICPGain;
            if (AIRealtimeGain > 0) dValue = dValue * AIRealtimeGain;

            if (AIUserScalingMode == (Int32)AD_UserScalingMode.APPLY_LINEAR_DATA_SCALING)
            {
                dValue = AIUserScalingFactorA + AIUserScalingFactorB * dValue;
            }
            else if (AIUserScalingMode == (Int32)AD_UserScalingMode.APPLY_PEAKFLOW_SCALING)
            {
                dValue = AIUserScalingFactorB / Math.Log(dValue / AIUserScalingFactorA);
            }
            return dValue;
        }

        /// <summary>
        /// Retrieve real-time functions list
        /// </summary>
        public MAIRealtimeFunctionsList Realtime { get { return m_RealtimeFunctions; } }

        /// <summary>
        /// Retrieve oversampling mode for this channel
        /// </summary>
        public OversamplingMode Oversampling { get { return m_Oversampling; } }

        /// <summary>
        /// Retrieve gain factor for this channel
        /// </summary>
        public GainFactor Gain { get { return m_Gain; } }

        /// <summary>
        /// Is bipolar connected mode for this channel (is member of a bipolar connected input)
        /// </summary>
        public bool BipolarConnected { get { return m_Bipolar; } }
        #endregion

        #region device specific, does not affect channel functions
        /// <summary>
        /// Retrieve the ICP-Gainfactor of this measure channel.
        /// </summary>
        internal double GetICP_Gain()
        {
            double doResult = m_Device.m_UnmanagedDevice.GetICP_Gain(m_HWChannelNumber);

            return doResult;
        }

        /// <summary>
        /// Retrieve the realtime-gain of this measure channel.
        /// </summary>
        internal double GetRealtime_Gain()
        {
            double doResult = m_Device.m_UnmanagedDevice.GetRealtime_Gain((UInt32)m_ChannelListNumber);

            return doResult;
        }

        internal unsafe void InternalRawToDouble(byte* AIRawDataPtr, double* AOScaledData)
        {
            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            if (AIRawDataPtr == null) throw new ArgumentNullException("AIRawValue");


            *AOScaledData = m_Device.m_UnmanagedDevice.AD_RawToDoubleInternal((UInt32)m_ChannelListNumber, AIRawDataPtr);
        }

        /// <summary>
        /// See also AD_UserScalingMode.
        /// </summary>
        /// <param name="AIMode">Select user scaling mode to set.</param>
        /// <param name="AIFactorA">A-Factor for user scaling</param>
        /// <param name="AIFactorB">B-Factor for user scaling</param>
        public void SetUserScaling(AD_UserScalingMode AIMode, Double AIFactorA, Double AIFactorB)
        {
            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.AD_SetUserScalingFactors((uint)m_ChannelListNumber, (UInt32)AIMode, AIFactorA, AIFactorB));
        }

        /// <summary>
        /// Retrieves the last value available casted by the last input series of the given channel.
        /// </summary>
        /// <param name="AOScaled">Latest scaled value captured by the channel.</param>
        /// <param name="AORaw">Latest raw value catured by the channel.</param>
        /// <param name="AOTimestamp">Result is the timestamp of the sample collected.</param>
        /// <remarks>
        /// If the device is not measuring when this function is called, the device data will be read directly. <br />
        /// This may take some time and should therefor not be used during AD measuring of the device.
        /// </remarks>
        public void GetLastValue(out Double AOScaled, out Int32 AORaw, out DateTime AOTimestamp)
        {
            if (!IsValid) MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            if ((m_Device.MeasurementState & MAIDeviceMeasurementState.ADRunning) != MAIDeviceMeasurementState.ADRunning)
            {
                AORaw = (Int32)m_Device.ADChannels.get_Item((int)m_HWChannelNumber).ReadSingleValue(m_Oversampling, m_Gain, m_Bipolar);
                AOScaled = m_Device.m_UnmanagedDevice.AD_RawToDouble((UInt32)m_ChannelListNumber, (UInt32)AORaw);
                AOTimestamp = DateTime.Now;
            }
            else
            {
                UInt64 lastValueBurstNumber;

                if (Monitor.TryEnter(m_LastValueLock, 200))
                {
                    try
                    {
                        lastValueBurstNumber = m_LastValueBurstNumber;
                        AORaw = (Int32)m_LastRawValue;
                    }
                    finally
                    {
                        Monitor.Exit(m_LastValueLock);
                    }

                    Double timeInSeconds = lastValueBurstNumber / (Double)m_Device.ADChannels.GetSampleRate();
                    DateTime retTime = m_Device.ADChannels.m_dtMeasureStart.AddSeconds(timeInSeconds);
                    AOTimestamp = retTime;

                    AOScaled = m_Device.m_UnmanagedDevice.AD_RawToDouble((UInt32)m_ChannelListNumber, (UInt32)AORaw);
                }
                else
                {
                    throw new Exception("Acquire AD-Last-Value request timed out. Lock not available in 200 ms. If you experience these problems often each it to me i know how to reduce memory contention.");
                }
            }
        }

        /// <summary>
        /// Retrieve Data array of last calculated FFT from algo
        /// </summary>
        public double[] ReadData_RealTime_FFT()
        {
            UInt32 retTotalLength = 4096;
            double[] retData = new double[retTotalLength];

            ReadData_RealTime_FFT(ref retData, ref retTotalLength);

            Array.Resize(ref retData, (Int32)retTotalLength);

            return retData;
        }
        #endregion
    }
}
