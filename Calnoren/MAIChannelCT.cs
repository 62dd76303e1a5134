using System;
using System.Collections.Generic;
using System.Linq;
using Calnoren.MAITransportClasses;
using System.Runtime.InteropServices;
using Calnoren;

namespace Calnoren
{
    #region MAIChannelCT
    #region Properties

    /// <summary>
    /// Access to the Counter Settings of a channel.
    /// </summary>
    public partial class MAIChannelCT : MAIChannelBase
    {
        /// <summary>
        /// The current Counter working mode
        /// </summary>
        internal Calnoren.CounterMode m_CounterMode;
        /// <summary>
        /// The Counter Timer Resolution
        /// </summary>
        internal uint m_CounterResoultion;
        /// <summary>
        /// Available Counter Types
        /// </summary>
        internal uint m_CTType;
        #endregion
        #region Methodes

        #region CT_0) Counter Control / Setup

        /// <summary>
        /// Selects the operating mode for the specified counter channel.
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIMode">Counter mode.</param>
        /// <remarks>
        /// <p class="diaghdr">UL Parameter </p>
        /// 		<p>BYVAL uChanVU AS Long </p>
        /// <p class="diaghdr">C Parameter </p>
        /// 		<p> unsigned long uChanVU</p>
        /// <p class="diaghdr">Remarks</p>
        /// <p>To use a counter, you must select the operating mode for the counter.
        /// CT_SetCounterMode() function is provided to make setting up the counters
        /// easy.Set desired mode. Start MAIx to start Counter </p>
        /// </remarks>
        protected void SetCounterMode(uint AIChannellistEntry, CounterMode AIMode)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_SetCounterMode(AIChannellistEntry, (uint)GetNativeCounterMode(AIMode)));
            m_CounterResoultion = 0;
            m_CounterMode = AIMode;
        }
        /// <summary>
        /// In this mode, gated counters are started just as they are in Counter mode. Once a counter is started, each low-to-high transition on the
        /// counter input source increments the counter by a defined value such as 1 per transition. ReadCounterChannel() returns the current value recorded
        /// for the specified counter. All counter values are scaled according to the EngineeringUnit and encoder resolution settings, but not the scaling
        /// factor.
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AISoftwareReset">For software reset.</param>
        /// <param name="AIHardwareReset">For hardware reset</param>
        /// <param name="AIHWResetEdge">The Hardware reset edge.</param>
        /// <param name="AIInterpolation">Interpolation factor.</param>
        /// <remarks>
        /// <p class="diaghdr">DLL Function</p>
        /// <p>mxCounters.CT_IncrementalCounter </p>
        /// <p class="diaghdr">UL Parameter </p>
        /// 		<p>BYVAL uChanVU AS Long <br> 
        /// 		BYVAL iSigEdgeVI AS Long <br> 
        /// 		BYVAL iHWResetVU AS Long </p>
        /// <p class="diaghdr">C Parameter </p>
        /// 		<p> unsigned long uChanVU <br> 
        /// 		unsigned long iSigEdgeVI<br> 
        /// 		unsigned long iHWResetVU</p>
        /// <h3>Explanation of AIInterpolation Parameter</h3>
        /// <p>Use this parameter to specify how many of the transitions on the
        /// encoder's phase A signal line the software will interpret as rotation measurements. 
        /// The selected interpolation mode defines the number of counts that define a full cycle 
        /// of the encoder</p>
        /// 		<ul>
        /// 		<li class="streadcountchanvalue"><IncrementalCounterInterpolationMode 0 (X1) - 1 count per full cycle>
        /// Specifies that the multiplication factor of the encoder signal is 1.
        /// Each full phase cycle of the inputs causes the counter to increment or decrement by one value.</li>
        /// 		
        /// 		<li class="streadcountchanvalue"><IncrementalCounterInterpolationMode 1 (X2) - 2 counts per full cycle>
        /// Specifies that the multiplication factor of the encoder signal is 2.
        /// Each full phase cycle of the inputs causes the counter to increment or decrement by two values.</li>
        ///
        /// 		<li class="streadcountchanvalue"><IncrementalCounterInterpolationMode 2 (X4) - 4 counts per full cycle>
        /// Specifies that the multiplication factor of the encoder signal is 4.
        /// Each full phase cycle of the inputs causes the counter to increment or decrement by four value.</li>
        /// 		</ul>
        /// </remarks>
        protected void SetupIncrementalCounter(uint AIChannellistEntry, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool AISoftwareReset, HardwareResetMode AIHardwareReset, IncrementalCounterHardwareResetEdge AIHWResetEdge, IncrementalCounterInterpolationMode AIInterpolation)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_IncrementalCounter(AIChannellistEntry, 0, (uint)AIEdge, (uint)(AISoftwareReset ? 1 : 0), (uint)AIHardwareReset, (uint)AIHWResetEdge, (uint)AIInterpolation));
            m_CounterResoultion = 0;
            m_CounterMode = CounterMode.INCREMENTALCOUNTER;
        }
        /// <summary>
        /// Setup an extension of the incremental counter (timestamp or flow rate).
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIType">Type of the extension.</param>
        /// <param name="AIResolution">Resolution of the timestamp.</param>
        protected void SetupIncrementalCounterExtension(uint AIChannellistEntry, IncrementalCounterExtensionType AIType, IncrementalCounterTimestampResolution AIResolution)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_IncrementalCounterExtension(AIChannellistEntry, (uint)AIResolution, (uint)AIType));
        }

        /// <summary>
        /// Setup Up/Down counter.
        /// This mode counts pulses on a line. The direction of the counting can be specified to be either up
        /// or down. This is done by setting up the unused P1 and P2 lines so that they determine the
        /// counting direction. The internal counter of the PD2 is set to an initial value, and can be reset
        /// later via software. The direction of the count can also be changed on-the-fly.
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIPresetValue">Resetvalue of the counter.</param>
        /// <param name="AIUpDown">The count direction.</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AISoftwareReset">For software reset.</param>
        protected void SetupUpDownCounter(uint AIChannellistEntry, uint AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool AISoftwareReset)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_UpDownCounter(AIChannellistEntry, AIPresetValue, (uint)AIUpDown, (uint)AIEdge, (uint)(AISoftwareReset ? 1 : 0))); 
            m_CounterMode = CounterMode.UPDOWNCOUNTER;
            m_CounterResoultion = 0;
        }
        /// <summary>
        /// Setup Impuls counter.
        /// Functionaly identical to the Up/Down counter. But this counter will restart after reaching the reset value.
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIPresetValue">Resetvalue of the counter.</param>
        /// <param name="AIUpDown">The count direction.</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        protected void SetupImpulseCounter(uint AIChannellistEntry, uint AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ImpulseCounter(AIChannellistEntry, AIPresetValue, (uint)AIUpDown, (uint)AIEdge));
            m_CounterMode = CounterMode.IMPULSECOUNTER;
            m_CounterResoultion = 0;
        }
        /// <summary>
        /// Counter sets value = 0 is detects signal edge -> 0 -> until opposite signal edge. Result = Duration of Signal duty cycle
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AIResolution">Timer Tick resolution mode.</param>
        /// <param name="EachPeriod">if true, there will be sent one value per Period, else 1 value per UPdate cycle</param>
        protected void SetupPulswidthCounter(uint AIChannellistEntry, CounterResolution AIResolution, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool EachPeriod)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_PulswidthCounter(AIChannellistEntry, (uint)AIResolution, (uint)AIEdge, (uint)(EachPeriod ? 1 : 0)));
            m_CounterMode = CounterMode.PULSEWIDTHCOUNTER;
            m_CounterResoultion = (uint)AIResolution;
        }
        /// <summary>
        /// Counter sets value =0 is detects opposite signal edge -> 0 -> until next siganl edge. Result = Duration of full Signal period
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIResolution">Timer Tick resolution mode.</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="EachPeriod">if true, there will be sent one value per Period, else 1 value per UPdate cycle</param>
        protected void SetupPeriodCounter(uint AIChannellistEntry, CounterResolution AIResolution, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool EachPeriod)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_PeriodCounter(AIChannellistEntry, (uint)AIResolution, (uint)AIEdge, (uint)(EachPeriod ? 1 : 0)));
            m_CounterMode = CounterMode.PERIODCOUNTER;
            m_CounterResoultion = (uint)AIResolution;
        }
        /// <summary>
        /// Setup Frequency counter.
        /// Uses PD2 hardware to measure the frequency of the input line.
        /// </summary>
        /// <param name="AIChannellistEntry">The channel ID</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AIResolution">Timer Tick resolution mode.</param>
        /// <param name="EachPeriod">if true, there will be sent one value per Period, else 1 value per UPdate cycle</param>
        protected void SetupFrequencyCounter(uint AIChannellistEntry, FrequencyCounterResolution AIResolution, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool EachPeriod)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_FrequencyCounter(AIChannellistEntry, (uint)AIResolution, (uint)AIEdge, (uint)(EachPeriod ? 1 : 0)));
            m_CounterMode = CounterMode.FREQUENCYCOUNTER;
            m_CounterResoultion = (uint)AIResolution;
        }
        internal unsafe uint GetAvailableParams(CounterMode AIMode)
        {
            uint AvailableParams = 0;
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetCounterParameters((uint)GetNativeCounterMode(AIMode), &AvailableParams));
            return AvailableParams;
        }

        internal unsafe void GetParamBoundaries(CounterParameter AIParameter, ref uint AOMinValue, ref uint AOMaxValue)
        {
            int MinValue = 0, MaxValue = 0;
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetCounterParameterValueRange((uint)AIParameter, &MinValue, &MaxValue));
            AOMinValue = (uint)MinValue;
            AOMaxValue = (uint)MaxValue;
        }

        /// <summary>
        /// Converts the counter mode bit pattern into the native counter mode number,
        /// which is the index of the lowest bit set in the pattern.
        /// </summary>
        /// <param name="AIMode">The mode of the Counter.</param>
        /// <returns>The native counter mode, or -1 if no bit is set.</returns>
        internal static int GetNativeCounterMode(CounterMode AIMode)
        {
            int retval, counter;
            UInt32 pattern;

            pattern = (uint)AIMode;
            for (counter = 0; counter < 32; counter++)
            {
                if (((pattern >> counter) & 1) == 1)
                {
                    retval = counter;
                    return retval;
                }
            }
            retval = -1;
            return retval;


        }
        /// <summary>
        /// Adds a Counter measurement channel to the channellist.
        /// </summary>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        internal MAIMeasurementChannelCT AddToChannelList([MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;

            if (m_Device.CTChannels.ActiveListContainsChannel((uint)m_ChannelNumber))
            {
                throw new MAIDeviceOperationFailedException("Managed_MeasurechannelAlreadyDefined");
            }

            retval = new MAIMeasurementChannelCT((int)m_Device.CTChannels.GetActiveChannelListSize(), (uint)m_ChannelNumber, m_Device);
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_AddChannelToList((uint)m_ChannelNumber, AISynchronizedToADChannellist));
            retval.m_bIsADSync = AISynchronizedToADChannellist;
            m_Device.CTChannels.m_MeasurementChannels.Add(retval);

            return retval;
        }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="MAIChannelCT"/> class.
        /// </summary>
        /// <param name="AIDevice">The device.</param>
        /// <param name="AIChannelnumber">The channelnumber.</param>
        /// <param name="AICounterType">Type of the counter.</param>
        internal MAIChannelCT(Calnoren.MAIDevice AIDevice, int AIChannelnumber, uint AICounterType) : base(AIDevice, AIChannelnumber)
        {
            bool DoDispose = false;
            try
            {
                m_CounterMode = CounterMode.UNDEFINED;
                m_CTType = AICounterType;
                DoDispose = true;
            }
            finally
            {
                if (!DoDispose)
                {
                    base.Dispose(true);
                }
            }
        }
        #region properties
        /// <summary>
        /// Gets the properties in XML format.
        /// </summary>
        /// <returns></returns>
        internal Calnoren.MAITransportClasses.MAIPropertiesChannelCT Properties
        {
            get
            {
                Calnoren.MAITransportClasses.MAIPropertiesChannelCT retval = null;
                uint CounterID, SupportedParamaeters;
                int retIndex;
                Calnoren.MAITransportClasses.MAIPropertiesChannelCTParameter CTBounds = null;
                retval = new Calnoren.MAITransportClasses.MAIPropertiesChannelCT();
                retval.ChannelNumber = m_ChannelNumber;
                retval.CounterType = m_CTType;
                retval.CTParameterBoundaries = new System.Collections.Generic.List<Calnoren.MAITransportClasses.MAIPropertiesChannelCTParameter>();
                retval.CTTypesParameters = new uint[32];
                for (CounterID = 0; CounterID < 32; CounterID++)
                {
                    UInt32 modeBit = 1U << (int)CounterID;
                    if ((modeBit & m_CTType) == 0)
                    {
                        continue;
                    }
                    SupportedParamaeters = GetAvailableParams((Calnoren.CounterMode)modeBit);
                    retval.CTTypesParameters[CounterID] = SupportedParamaeters;
                    for (retIndex = 0; retIndex < 32; retIndex++)
                    {
                        UInt32 curBit = 1U << retIndex;
                        UInt32 minVal = 0;
                        UInt32 maxVal = 0;

                        if ((curBit & SupportedParamaeters) == 0)
                        {
                            continue;
                        }

                        try
                        {
                            GetParamBoundaries((Calnoren.CounterParameter)retIndex, ref minVal, ref maxVal);
                            CTBounds = new Calnoren.MAITransportClasses.MAIPropertiesChannelCTParameter();
                            CTBounds.TypeID = ((uint)retIndex);

                            CTBounds.MinValue = minVal;
                            CTBounds.MaxValue = maxVal;
                            retval.CTParameterBoundaries.Add(CTBounds);
                        }
                        catch (Exception)
                        {
                            //ignore failing boundary calls.
                        }
                    }
                }
                return retval;

            }

        }
        #endregion
        #region completed methods

        /// <summary>
        /// Creates an incremental counter.
        /// 
        /// Incremental counters are ideally suited for applications that require accurate measurements and
        /// a measurement range from millimetres minute units to several metres. For example, they can be
        /// used for detection of printing register marks, measurement of angles or positioning tasks.
        /// You can use the usingCT_GetCounterValues() to read the latest positioning values of an
        /// incremental channel.This functions takes an array of values as an argument. Depending on the
        /// current CT_Counter Mode and priority settings, each element of this array represents a set of
        /// values. For incremental counters, each array element represents a value resulting from a burst of
        /// scans.
        /// </summary>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AISoftwareReset">For software reset.</param>
        /// <param name="AIHardwareReset">For hardware reset</param>
        /// <param name="AIHWResetEdge">The Hardware reset edge.</param>
        /// <param name="AIInterpolation">Interpolation factor.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreateIncrementalCounter(SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool AISoftwareReset, HardwareResetMode AIHardwareReset, IncrementalCounterHardwareResetEdge AIHWResetEdge, IncrementalCounterInterpolationMode AIInterpolation, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;
            if (!IsCounterModeAvailable(CounterMode.INCREMENTALCOUNTER))
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalCounter");
            }
            if (m_bIsDSPCard && ((int)AIHardwareReset) > 1)
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalCounter", "OPFailReason_DSP_HWRMode_is_BOOL");

            }

            retval = AddToChannelList(AISynchronizedToADChannellist);

            SetupIncrementalCounter((uint)retval.Value, AIEdge, AISoftwareReset, AIHardwareReset, AIHWResetEdge, AIInterpolation);
                        return retval;
        }

        /// <summary>
        /// Creates an incremental extension timestamp.
        /// </summary>
        /// <param name="AIResolution">Resolution of the timestamp: 1/12000000, 1/3000000, 1/230000 seconds.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreateIncrementalExtensionTimestamp(IncrementalCounterTimestampResolution AIResolution)
        {
            MAIMeasurementChannelCT retval = null;
            if (!IsCounterModeAvailable(CounterMode.INCEEXTTIMESTAMP))
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalExtensionTimestamp");
            }
            retval = null;
            retval = AddToChannelList(!m_Device.IsDSPDevice);
            SetupIncrementalCounterExtension((uint)retval.Value, IncrementalCounterExtensionType.TIME, AIResolution);
            return retval;
        }
        #region MAIx0 only
        /// <summary>
        /// Creates an incremental extension flow rate.
        /// </summary>
        /// <param name="AIResolution">Resolution of the timestamp: 1/12000000, 1/3000000, 1/230000 seconds.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreateIncrementalExtensionFlowRate(IncrementalCounterTimestampResolution AIResolution)
        {
            MAIMeasurementChannelCT retval = null;
            if (!IsCounterModeAvailable(CounterMode.INCEEXTFLOWRATE))
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalExtensionFlowRate");
            }
            retval = null;
            retval = AddToChannelList(!m_Device.IsDSPDevice);
            SetupIncrementalCounterExtension((uint)retval.Value, IncrementalCounterExtensionType.FLOW, AIResolution);
            return retval;
        }
        #endregion
        /// <summary>
        /// Setup Up/Down counter.
        /// </summary>
        /// <param name="AIPresetValue">Resetvalue of the counter.</param>
        /// <param name="AIUpDown">The count direction.</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AISoftwareReset">For software reset.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreateUpDownCounter(uint AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool AISoftwareReset, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;
            if (!IsCounterModeAvailable(CounterMode.UPDOWNCOUNTER))
            {
                throw new MAIOperationNotSupportedException("CreateUpDownCounter");
            }
            retval = AddToChannelList(AISynchronizedToADChannellist);
            SetupUpDownCounter((uint)retval.Value, AIPresetValue, AIUpDown, AIEdge, AISoftwareReset);
            return retval;
        }

        /// <summary>
        /// Creates a pulswidth counter.
        /// Counter sets value = 0 is detects signal edge -> 0 -> until opposite signal edge. Result = Duration of Signal duty cycle
        /// </summary>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AIResolution">Timer Tick resolution mode.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreatePulswidthCounter(SignalEdge AIEdge, CounterResolution AIResolution, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;
            if (!IsCounterModeAvailable(CounterMode.PULSEWIDTHCOUNTER))
            {
                throw new MAIOperationNotSupportedException("CreatePulswidthCounter");
            }


            retval = AddToChannelList(AISynchronizedToADChannellist);
            SetupPulswidthCounter((uint)retval.Value, AIResolution, AIEdge, true);
            return retval;

        }
        /// <summary>
        /// Creates a period counter.
        /// Counter sets value =0 is detects opposite signal edge -> 0 -> until next siganl edge. Result = Duration of full Signal period
        /// </summary>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AIResolution">Timer Tick resolution mode.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreatePeriodCounter(SignalEdge AIEdge, CounterResolution AIResolution, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;        
            if (!IsCounterModeAvailable(CounterMode.PERIODCOUNTER))
            {
                throw new MAIOperationNotSupportedException("CreatePeriodCounter");
            }
            retval = AddToChannelList(AISynchronizedToADChannellist);
            SetupPeriodCounter((uint)retval.Value, AIResolution, AIEdge,true);            
            return retval;
        }
        /// <summary>
        /// Creates a frequency counter.
        /// </summary>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AIResolution">Timer Tick resolution mode.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreateFrequencyCounter(SignalEdge AIEdge, FrequencyCounterResolution AIResolution, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;        
            if (!IsCounterModeAvailable(CounterMode.FREQUENCYCOUNTER))
            {
                throw new MAIOperationNotSupportedException("CreateFrequencyCounter");
            }
            retval=AddToChannelList(AISynchronizedToADChannellist);
            SetupFrequencyCounter((uint)retval.Value, AIResolution,AIEdge,true);            
            return retval;
        }
        /// <summary>
        /// Creates an impulse counter.
        /// </summary>
        /// <param name="AIPresetValue">Resetvalue of the counter.</param>
        /// <param name="AIUpDown">The count direction.</param>
        /// <param name="AIEdge">Counter Signal Edge.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The ID of the Channel in the ActiveChaneelList.</returns>
        public MAIMeasurementChannelCT CreateImpulseCounter(uint AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;        
            if (!IsCounterModeAvailable(CounterMode.IMPULSECOUNTER))
            {
                throw new MAIOperationNotSupportedException("CreateImpulseCounter");
            }
            retval = AddToChannelList(AISynchronizedToADChannellist);
            SetupImpulseCounter((uint)retval.Value, AIPresetValue, AIUpDown, AIEdge);            
            return retval;
        }

        /// <summary>
        /// Creates an <see cref="Calnoren.MAIMeasurementChannelCT"/> based on the <see cref="Calnoren.CounterMode"/> <paramref name="AIMode"/>.
        /// </summary>
        /// <param name="AIMode">The mode of the Counter.</param>
        /// <param name="AISynchronizedToADChannellist">if true, the device will attempt to synchronize to the ADChannellist for each block of measurements.</param>
        /// <returns>The created <see cref="Calnoren.MAIMeasurementChannelCT"/> based on the counter mode</returns>
        public MAIMeasurementChannelCT CreateMeasurementChannel(CounterMode AIMode, [MarshalAs(UnmanagedType.I1)] bool AISynchronizedToADChannellist)
        {
            MAIMeasurementChannelCT retval = null;

            if (IsCounterModeAvailable(AIMode) == false)
            {
                throw new MAIOperationNotSupportedException("CreateMeasurementChannel");
            }

            retval = null;

            retval = AddToChannelList(AISynchronizedToADChannellist);
            SetCounterMode((uint)retval.Value, AIMode);
            return retval;
        }


        #endregion
        #region methodes

        #region CT_0) Counter Control / Setup

        /// <summary>
        /// Resets the counter to start value.
        /// Reset as follows:
        /// ValueOld = 0, Offset old = 0, OffsetNew = 0, ValueLatch = =0, StartValue = 0
        /// In Additon it will Reset the following properties (HW Reset):
        /// <c> 
        /// PreScale = 0
        /// IvalueType = Short
        /// InterpolationFactor = 1
        /// CTRResetValue1 = 0
        /// CTRResetValue2 = 0
        /// CTRResetValue3 = 0" +
        /// CTRResetValue4 = 0"
        /// NCI_EncoderInit = 0
        /// NCI_EncoderInitEdge = 0
        /// NCI_Encoder = 0"
        /// NCI_Direction = 0</c>
        /// </summary>
        public void Reset()
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_Reset((uint)m_ChannelNumber));
        }
        #endregion
        #endregion
        #region Properties

        /// <summary>
        /// read back the currently configured counter mode
        /// </summary>
        public Calnoren.CounterMode Mode
        {
            get
            {
                Calnoren.CounterMode retval = m_CounterMode;
                return retval;
            }
        }
        /// <summary>
        /// Gets the availiable Counter modes.
        /// Returns a bitpattern indicating the available counter modes
        /// </summary>
        public uint AvailableModes
        {
            get
            {
                uint retval = m_CTType;
                return retval;
            }
        }

        /// <summary>
        /// Determines whether [is counter mode available] [the specified mode id].
        /// </summary>
        /// <param name="AIMode">The mode id.</param>
        /// <returns>
        ///   <c>true</c> if [is counter mode available] [the specified mode id]; otherwise, <c>false</c>.
        /// </returns>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.I1)]
        public bool IsCounterModeAvailable(CounterMode AIMode)
        {

            uint counterType = (uint)AIMode;
            bool retval = ((m_CTType & counterType) == counterType);
            return retval;
        }
        #endregion
    }
    #endregion
    #endregion
}
