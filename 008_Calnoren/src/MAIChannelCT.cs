using System;
using System.Collections.Generic;

namespace Calnoren
{
    public partial class MAIChannelCT : MAIChannelBase
    {
        internal CounterMode m_CounterMode;
        internal UInt32 m_CounterResoultion;
        internal UInt32 m_CTType;

        protected void SetCounterMode(UInt32 AIChannellistEntry, CounterMode AIMode)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_SetCounterMode(AIChannellistEntry, (uint)GetNativeCounterMode(AIMode)));

            m_CounterResoultion = 0;
            m_CounterMode = AIMode;

        }
        protected void SetupIncrementalCounter(UInt32 AIChannellistEntry, SignalEdge AIEdge, Boolean AISoftwareReset, HardwareResetMode AIHardwareReset, IncrementalCounterHardwareResetEdge AIHWResetEdge, IncrementalCounterInterpolationMode AIInterpolation)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_IncrementalCounter(AIChannellistEntry, 0, (UInt32)AIEdge, (UInt32)(AISoftwareReset ? 1 : 0), (UInt32)AIHardwareReset, (UInt32)AIHWResetEdge, (UInt32)AIInterpolation));
            m_CounterResoultion = 0;
            m_CounterMode = CounterMode.INCREMENTALCOUNTER;
        }
        protected void SetupIncrementalCounterExtension(UInt32 AIChannellistEntry, IncrementalCounterExtensionType AIType, IncrementalCounterTimestampResolution AIResolution)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_IncrementalCounterExtension(AIChannellistEntry, (UInt32)AIResolution, (UInt32)AIType));
        }
        protected void SetupUpDownCounter(UInt32 AIChannellistEntry, UInt32 AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge, Boolean AISoftwareReset)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_UpDownCounter(AIChannellistEntry, AIPresetValue, (UInt32)AIUpDown, (UInt32)AIEdge, (UInt32)(AISoftwareReset ? 1 : 0)));
            m_CounterMode = CounterMode.UPDOWNCOUNTER;
            m_CounterResoultion = 0;
        }
        protected void SetupImpulseCounter(UInt32 AIChannellistEntry, UInt32 AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ImpulseCounter(AIChannellistEntry, AIPresetValue, (UInt32)AIUpDown, (UInt32)AIEdge));
            m_CounterMode = CounterMode.IMPULSECOUNTER;
            m_CounterResoultion = 0;
        }
        protected void SetupPulswidthCounter(UInt32 AIChannellistEntry, CounterResolution AIResolution, SignalEdge AIEdge, Boolean EachPeriod)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_PulswidthCounter(AIChannellistEntry, (UInt32)AIResolution, (UInt32)AIEdge, (UInt32)(EachPeriod ? 1 : 0)));
            m_CounterMode = CounterMode.PULSEWIDTHCOUNTER;
            m_CounterResoultion = (uint)AIResolution;
        }
        protected void SetupPeriodCounter(UInt32 AIChannellistEntry, CounterResolution AIResolution, SignalEdge AIEdge, Boolean EachPeriod)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_PeriodCounter(AIChannellistEntry, (UInt32)AIResolution, (UInt32)AIEdge, (UInt32)(EachPeriod ? 1 : 0)));
            m_CounterMode = CounterMode.PERIODCOUNTER;
            m_CounterResoultion = (uint)AIResolution;
        }
        protected void SetupFrequencyCounter(UInt32 AIChannellistEntry, FrequencyCounterResolution AIResolution, SignalEdge AIEdge, Boolean EachPeriod)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_FrequencyCounter(AIChannellistEntry, (UInt32)AIResolution, (UInt32)AIEdge, (UInt32)(EachPeriod ? 1 : 0)));
            m_CounterMode = CounterMode.FREQUENCYCOUNTER;
            m_CounterResoultion = (uint)AIResolution;
        }

        internal static Int32 GetNativeCounterMode(CounterMode AIMode)
        {
            UInt32 convMode;
            int convCounter = -1;
            convMode = (UInt32)AIMode;

            for (int i = 0; i < sizeof(UInt32) * 8; i++)
            {
                if (((convMode >> i) & 0x01) == 1)
                {
                    convCounter = i;
                    break;
                }
            }
            return convCounter;
        }

        internal MAIMeasurementChannelCT AddToChannelList(Boolean AISynchronizedToADChannellist)
        {
            if (m_Device.CTChannels.ActiveListContainsChannel((UInt32)m_ChannelNumber))
            {
                throw new MAIDeviceOperationFailedException("Managed_MeasurechannelAlreadyDefined");
            }

            MAIMeasurementChannelCT ret = new MAIMeasurementChannelCT((Int32)m_Device.CTChannels.GetActiveChannelListSize(), (UInt32)m_ChannelNumber, this.m_Device);

            this.m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_AddChannelToList((UInt32)m_ChannelNumber, AISynchronizedToADChannellist));

            ret.m_bIsADSync = AISynchronizedToADChannellist;

            m_Device.CTChannels.m_MeasurementChannels.Add(ret);
            return ret;
        }




        internal MAIChannelCT(MAIDevice AIDevice, Int32 AIChannelnumber, UInt32 AICounterType)
            : base(AIDevice, AIChannelnumber)
        {
            Boolean _Success = false;
            try
            {
                m_CounterMode = CounterMode.UNDEFINED;
                m_CTType = AICounterType;
                _Success = true;
            }
            finally
            {
                if(_Success == false)
                {
                    base.Dispose(true);
                }
            }

        }

        internal Calnoren.MAITransportClasses.MAIPropertiesChannelCT Properties
        {
            get
            {
                MAITransportClasses.MAIPropertiesChannelCT PropertyT;

                PropertyT = new MAITransportClasses.MAIPropertiesChannelCT();
                PropertyT.ChannelNumber = m_ChannelNumber;
                PropertyT.CounterType = m_CTType;
                PropertyT.CTParameterBoundaries = new List<MAITransportClasses.MAIPropertiesChannelCTParameter>();
                PropertyT.CTTypesParameters = new UInt32[32]; //instead of Enum-size (GetAvalableParams-Bitmask of CounterParameters)

                UInt32 ReadBits;
                UInt32 ReadBits2;
                UInt32 ReadBits3;
                UInt32 Mask;

                for (int j = 0; j < 32; j++)
                {
                    Mask = (UInt32)(((UInt32)1) << j);
                    if ((Mask & m_CTType) == 0)
                        continue;

                    ReadBits = GetAvailableParams((CounterMode)Mask);
                    PropertyT.CTTypesParameters[j] = ReadBits;

                    for (int i = 0; i < 32; i++)
                    {
                        Mask = (UInt32)(((UInt32)1) << i);
                        if ((Mask & ReadBits) == 0)
                            continue;

                        try {
                            ReadBits2 = 0;
                            ReadBits3 = 0;
                            this.GetParamBoundaries((CounterParameter)i, ref ReadBits2, ref ReadBits3);

                            MAITransportClasses.MAIPropertiesChannelCTParameter PropertyTPNEW = new MAITransportClasses.MAIPropertiesChannelCTParameter();
                            PropertyTPNEW.TypeID = (UInt32)i;
                            PropertyTPNEW.MinValue = ReadBits2;
                            PropertyTPNEW.MaxValue = ReadBits3;

                            PropertyT.CTParameterBoundaries.Add(PropertyTPNEW);

                        }
                        catch (Exception)
                        {
                        }
                    }

                }
                return PropertyT;
            }
        }

        /// <summary>
        /// Creates a incremental encoder working with up to 4 (depending on control hardware) counters. Direction and number of steps of a cyclic encoding shaft, is measured. 
        /// </summary>
        /// <param name="AIEdge">Selects the chosen edge sensitivity  (eg. rising edge (LOW -> HIGH))</param>
        /// <param name="AISoftwareReset">initial value of the counter is set to 0  (if AISoftwareReset = TRUE)</param>
        /// <param name="AIHardwareReset">configures clear of counter via additional hardware signal. Possible values are: HardwareResetMode.DISABLED for no hardware reset(see also <see cref="HardwareResetMode"/> FALSE, FORCE_HIGH, FORCE_LOW, COUNTER0_HIGH, COUNTER0_LOW, FALSE or 0 for disabled and TRUE or 1 for pin10/AND1-function)</param>
        /// <param name="AIHWResetEdge"> specifies the sensitive edge (eg. rising edge)(see also <see cref="IncrementalCounterHardwareResetEdge"/>, DEVICE_DEPENDING, RISING_EDGE, FALLING_EDGE, DONT_CARE_LEVEL)</param>
        /// <param name="AIInterpolation">specifies the used interpolation mode (see also <see cref="IncrementalCounterInterpolationMode"/> (eg. double (double = number of steps per period = multiple of 4, single = number of steps per period = 2 and single division = number of steps per period = 1).  A incremental encoder per value span has sorts of graded marks. This graded mark counted by the hardware. Interpolation doubles these numbers by using the falling edge of A_HI and for fully auto-direction evaluation also the muted edge falling edge of B_HI are counted. So, from incremental encoder-value span:0-255 interpolation becomes the counter-value-span 0-1023. Please check the resolution of your incremental encoder and set flag of AIInterpolation in a way that the maximum counter value (10 bit = 1023; 12 bit = 4096) does not exceed your resolution (number of steps for every period of encoder signal) </param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreateIncrementalCounter(SignalEdge AIEdge, Boolean AISoftwareReset, HardwareResetMode AIHardwareReset, IncrementalCounterHardwareResetEdge AIHWResetEdge, IncrementalCounterInterpolationMode AIInterpolation, Boolean AISynchronizedToADChannellist)
        {
            if (IsCounterModeAvailable(CounterMode.INCREMENTALCOUNTER) == false)
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalCounter");
            }

            if (m_bIsDSPCard)
            {
                if ((Int32)AIHardwareReset > 1)
                {
                    throw new MAIOperationNotSupportedException("CreateIncrementalCounter", "OPFailReason_DSP_HWRMode_is_BOOL");                        
                }
            }
            MAIMeasurementChannelCT tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetupIncrementalCounter((UInt32)tmpChannelCT.Value, AIEdge, AISoftwareReset, AIHardwareReset, AIHWResetEdge, AIInterpolation);

            return tmpChannelCT;
        }

        /// <summary>
        /// The timestamp to a certain point is the distance of the point to a common defined point in time. This functionand all associated functions are designed to provide a certain interval for such a distance calculation. The timestamp is given in increasing numbers.
        /// The resolution of the timestamp is dependent from the resolution feature of the hardware and the AIResautosution parameter.
        /// </summary>
        /// <param name="AIResolution">specified the  resolution of the timestamp (ms, µs, ns)</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreateIncrementalExtensionTimestamp(IncrementalCounterTimestampResolution AIResolution)
        {
            if (IsCounterModeAvailable(CounterMode.INCEEXTTIMESTAMP) == false)
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalExtensionTimestamp");
            }

            MAIMeasurementChannelCT tmpChannelCT = null;

            tmpChannelCT = AddToChannelList(m_Device.IsDSPDevice == false);

            SetupIncrementalCounterExtension((UInt32)tmpChannelCT.Value, IncrementalCounterExtensionType.TIME, AIResolution);
            return tmpChannelCT;
        }

        public MAIMeasurementChannelCT CreateIncrementalExtensionFlowRate(IncrementalCounterTimestampResolution AIResolution)
        {
            if (IsCounterModeAvailable(CounterMode.INCEEXTFLOWRATE) == false)
            {
                throw new MAIOperationNotSupportedException("CreateIncrementalExtensionFlowRate");
            }

            MAIMeasurementChannelCT tmpChannelCT = null;

            tmpChannelCT = AddToChannelList(m_Device.IsDSPDevice == false);

            SetupIncrementalCounterExtension((UInt32)tmpChannelCT.Value, IncrementalCounterExtensionType.FLOW, AIResolution);
            return tmpChannelCT;
        }

        /// <summary>
        /// Creates an up-/down-counter, for detection of the number of signal orverflows (TTL). Inputs can count up or down between 0 and 0xffffffh.  The up/down-counting can bedirectly controled by the measurementchannel. The xor-functionality normalizes theincoming signals.  
        /// </summary>
        /// <param name="AIPresetValue">specifies the preselected value, to which is to be counted in the up-/down mode (preset value may be only used in the range given in the table to the function (eg. reaching the 24bit maximum value of 0x1000000, an overflow signal is produced and the counter is set to 0)) </param>
        /// <param name="AIUpDown">specifies the behavior of the counter in the edge comparison mode (AIE=0 mode) (pulse edges eg. at mmPc-mode):toward higher or toward lower values   </param>
        /// <param name="AIEdge">specifies the chosen edge sensitivity (eg. rising edge (LOW -> HIGH)) or reaction to a high or low level</param>
        /// <param name="AISoftwareReset">if true, the programmed start value is set as start value</param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreateUpDownCounter(UInt32 AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge, Boolean AISoftwareReset, Boolean AISynchronizedToADChannellist)
        {
            
            if (IsCounterModeAvailable(CounterMode.UPDOWNCOUNTER) == false)
            {
                throw new MAIOperationNotSupportedException("CreateFrequencyCounter");
            }
        	MAIMeasurementChannelCT tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetupUpDownCounter((System.UInt32)tmpChannelCT.Value, AIPresetValue, AIUpDown, AIEdge, AISoftwareReset);
            return tmpChannelCT;
        }

        /// <summary>
        /// Pulsewidth measuring mode detects pulse width in number of units of 50 nanoseconds. This mode calculates the timespan duringa high phase or a low phase of an impulse signal , by starting and halting a counter with a selectable clock-resolution. Ifneeded, the sample clock on your device can be switched off.  
        /// The maximum counter period for µs resolution is about 16.7s or 4.25h for 16-bit or 24-bit resolution, respectively. Forms can be measured completely, or only the average can be determined. With this you can determine, for example, the energy of a transmitted block of bits or the torsion moment of a shaft.  (see also HW-User's manual) 
        /// </summary>
        /// <param name="AIEdge">selection of pulse slope for starting and halting the counter</param>
        /// <param name="AIResolution">the shortest detectable pulse width is the same as the time base of the hardware. pulse width is the same as the time base of the hardware,counter resolution in precision mode is 16-bit (mostresolution)</param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreatePulswidthCounter(SignalEdge AIEdge, CounterResolution AIResolution, Boolean AISynchronizedToADChannellist)
        {
            
            if (IsCounterModeAvailable(CounterMode.PULSEWIDTHCOUNTER) == false)
            {
                throw new MAIOperationNotSupportedException("CT_ConfigCounterViaDedicatedRegisters");
            }
        	MAIMeasurementChannelCT tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetupPulswidthCounter((System.UInt32)tmpChannelCT.Value, AIResolution, AIEdge, true);
            return tmpChannelCT;
        }

        /// <summary>
        /// Periodic mode detects period of a signal generated by an encoder in number of units of 50 nanoseconds. This mode calculates the time between two low-high or high-low transitions of a signal.  
        /// The maximum counter period for µs resolution is about 16.7s or 4.25h for 16-bit or 24-bit resolution, respectively. 
        /// </summary>
        /// <param name="AIEdge">selection of pulse slope for starting and halting the counter</param>
        /// <param name="AIResolution">the shortest detectable pulse width is the same as the time base of the hardware. pulse width is the same as the time base of the hardware, counter resolution in precision mode is 16-bit (mostresolution) </param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreatePeriodCounter(SignalEdge AIEdge, CounterResolution AIResolution, Boolean AISynchronizedToADChannellist)
        {
            
            if (IsCounterModeAvailable(CounterMode.PERIODCOUNTER) == false)
            {
                throw new MAIOperationNotSupportedException("CreateFrequencyCounter");
            }
            MAIMeasurementChannelCT tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetupPeriodCounter((System.UInt32)tmpChannelCT.Value, AIResolution, AIEdge, true);
            return tmpChannelCT;
        }

        /// <summary>
        /// The "Frequency Counter" measuring mode detects frequency of a signal generated by an encoder in units of 0.1 Hz. A frequency counter is a useful device that calculates the number of signal periods per timespan between two rising or falling edges (specified by AIEdge ) of a registered rectangular signal and converts the result in Hertz. Within one period the hardware can use either a high or a low resolution clock. A high clock pulse counts from 1 to mostresolution clock whereas a low clock pulse counts the actual signal period in percent like x*(360/mostresolution) degree. This way the Period can be converted from an input signal in degrees rather than seconds.  The maximum counter period for µs resolution is about 16.7s or 4.25h for 16-bit or 24-bit resolution, respectively.
        /// </summary>
        /// <param name="AIEdge">selection of pulse slope for starting and halting the counter</param>
        /// <param name="AIResolution">the frequency counter can use a resolution of 24-bit or 32-bit as maximum</param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreateFrequencyCounter(SignalEdge AIEdge, FrequencyCounterResolution AIResolution, Boolean AISynchronizedToADChannellist)
        {
            
            if (IsCounterModeAvailable(CounterMode.FREQUENCYCOUNTER) == false)
            {
                throw new MAIOperationNotSupportedException("CreateFrequencyCounter");
            }
            MAIMeasurementChannelCT tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetupFrequencyCounter((System.UInt32)tmpChannelCT.Value, AIResolution, AIEdge, true);
            return tmpChannelCT;
        }

        /// <summary>
        /// The impulse counter detects the number of high level time periods (high = 1) during the counting period.                                                                                                                                          
        /// </summary>
        /// <param name="AIPresetValue">specifies the preselected value, to which is to be counted in the up-/down mode (preset value may be only used in the range given in the table to the function (eg. reaching the 24bit maximum value of 0x1000000, an overflow signal is produced and the counter is set to 0)) </param>
        /// <param name="AIUpDown">specifies the behavior of the counter in the edge comparison mode (AIE=0 mode) (pulse edges eg. at mmPc-mode):toward higher or toward lower values </param>
        /// <param name="AIEdge">specifies the chosen edge sensitivity (eg. rising edge (LOW -> HIGH)) or reaction to a high or low level</param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreateImpulseCounter(UInt32 AIPresetValue, ImpulseDirection AIUpDown, SignalEdge AIEdge, Boolean AISynchronizedToADChannellist)
        {
            
            if (IsCounterModeAvailable(CounterMode.IMPULSECOUNTER) == false)
            {
                throw new MAIOperationNotSupportedException("CreateImpulseCounter");
            }
        	MAIMeasurementChannelCT tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetupImpulseCounter((System.UInt32)tmpChannelCT.Value, AIPresetValue, AIUpDown, AIEdge);
            return tmpChannelCT;
        }

        /// <summary>
        /// Creates a measurement channel for a given counter mode and transceive it to the core. 
        /// </summary>
        /// <param name="AIMode">Selects the counter mode see also <see cref="CounterMode"/> (Increment,Updowncounter,etc...)</param>
        /// <param name="AISynchronizedToADChannellist">Determine if the counter is synchronized to the AD-Clock</param>
        /// <returns>Channel instance of measuremnt channel</returns>
        public MAIMeasurementChannelCT CreateMeasurementChannel(CounterMode AIMode, Boolean AISynchronizedToADChannellist)
        {
		MAIMeasurementChannelCT tmpChannelCT;
            
            if (IsCounterModeAvailable(AIMode) == false)
            {
                throw new MAIOperationNotSupportedException("CreateMeasurementChannel");
            }

        	tmpChannelCT = null;
            //Create a new Measurement Channel
        	tmpChannelCT = AddToChannelList(AISynchronizedToADChannellist);

            SetCounterMode((UInt32)tmpChannelCT.Value, AIMode);

            return tmpChannelCT;
        }


        public void Reset()
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_Reset((UInt32)m_ChannelNumber));
        }

        public CounterMode Mode
        {
            get { return m_CounterMode; }
        }

        public UInt32 AvailableModes
        {
            get { return m_CTType; }
        }

        public Boolean IsCounterModeAvailable(CounterMode AIMode)
        {
            UInt32 lMode = (UInt32)AIMode;
            return ((m_CTType & lMode) == lMode);
        }
    }
}
