/*
 * Declares the value types that describe a measurement card's settings and states, and the
 * internal IMeasurementDevice interface, which lists every card operation a device class must
 * supply. Most enums are small integer codes whose numbers matter. The interface takes modes,
 * edges and types as plain uint or int arguments, and a cast passes the number unchanged.
 * Interface methods mostly return an int status and hand back results through pointer parameters,
 * so callers work in an unsafe context with stack locals or pinned buffers. Each subsystem (AD,
 * TTL, CT, DA, PWM, vUART) follows a similar shape: build a channel list, set a sample rate,
 * start, ask how many values wait, then read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Calnoren
{
    #region Enumerationen
    /// <summary>
    /// The concrete card kinds take the contiguous values 0 to 3, and MULTICHOICE_ANY is the only
    /// negative member, so a test such as value &gt;= 0 separates a concrete kind from it. The enum
    /// is int-based, so casting an arbitrary integer type code compiles for any number;
    /// Enum.IsDefined is what rejects values outside -1 to 3.
    /// </summary>
    public enum MeasurementDeviceType
    {                                                   // Description  //
        MULTICHOICE_ANY = -1,
        MULTICHOICE_USB_BASIC = 0,          // Used  //     MCX-USB, MCX-USB-205  
        MULTICHOICE_PCI = 1,                // Used  //     MCX-PCI
        MULTICHOICE_USB = 2,                // Used  //     MCX-USB-400
        MULTICHOICE_ETH = 3,                // Used  //     MCX-ETH
    }

    //------ Structures, Unions and Enums del Measurement lib ------

    public enum OversamplingMode
    {						
        /// <summary>
        /// Each value is the base-2 exponent of the factor in the member name: x8 = 3 and 2 to the
        /// power 3 is 8, x16 = 4 gives 16, and Disabled = 0 fits the same rule as a factor of 1. A
        /// new mode keeps this relation only if it continues the exponent sequence.
        /// </summary>
        Disabled            = 0,    
        x2                  = 1,    
        x4                  = 2,    
        x8                  = 3,    
        x16                 = 4 
    };	// 8 Channels
    
	/// <summary>
	/// Standalone is 0, so a default-initialised RunningMode field reads as Standalone rather than
	/// as an unset state. Master and Slave follow as 1 and 2.
	/// </summary>
	public enum RunningMode
	{
		Standalone      = 0,    //! Independent Operation Mode => New Master Cluster
		Master          = 1,	//! An independent group => A Sync Task will be started
		Slave           = 2		//! A Sync Task will be waited for, before this card is started 
	};

	/// <summary>
	/// The two configured modes are 0 and 1, matching the Boolean IsPWM of PWM_PrepareOutput and
	/// PWM_GetOutputType when converted as IsPWM ? 1 : 0, so PulseWidthModulation corresponds to
	/// true. NotConfigured (-1) has no Boolean counterpart, so converting it to that flag loses the
	/// state.
	/// </summary>
	public enum PWMChannelMode
	{
        NotConfigured           = -1,
        FreqencyModulation      =  0,       
        PulseWidthModulation    =  1            
	};

	/// <summary>
	/// The values 0 to 7 are contiguous. RealtimeSetupTrigger stores a TriggerType, while
	/// TriggerSettings in the transport classes stores the same choice as an int, so converting
	/// between them is a cast in either direction. A cast from int accepts numbers outside 0 to 7
	/// without error.
	/// </summary>
	public enum TriggerType
	{
		Max = 0,
		Min = 1,
		UnterSchwelle = 2,
		UeberSchwelle = 3,
		Fenster = 4,
		UnterGradientensteigung = 5,
		UeberGradientensteigung = 6,
		Gradientenfenster = 7
	};

	/// <summary>
	/// The numbers are not contiguous (0 to 4, then 9, 14, 15, 16). Casting an arbitrary uint can
	/// therefore yield an unnamed value such as 5, which ToString prints as a number and
	/// Enum.IsDefined reports as false.
	/// </summary>
	public enum SWExtension
	{
		Online_FFT				= 0,
		Online_Filter			= 1,
		Online_PID				= 2,
		Online_Linearisierung	= 3,
		OnboardFunktionsgenerator=4,
		Mirabex_Projekt = 9,
		Airbag_Pruefstand = 14,
		UpDown_Card = 15,
		Extended_Stoptrigger = 16
	};

    /// <summary>
    /// parameters for IncExt time counters
    /// </summary>
    public enum IncrementalCounterTimestampResolution
    {
        /// <summary>
        /// The explicit values make TenMHz zero, so a default-initialised field or a zeroed
        /// structure selects TenMHz, not OneMHz. Enum.GetValues orders members by value, so it
        /// lists TenMHz before OneMHz even though the declaration order is the reverse.
        /// </summary>
        OneMHz = 1,
        TenMHz = 0
    }

    /// <summary>
    /// parameters for IncExt flow counters
    /// </summary>
    public enum IncrementalCounterExtensionType
    {
        /// <summary>
        /// TIME is 0, so a default-initialised IncrementalCounterExtensionType selects TIME, and
        /// Enum.GetValues lists TIME before FLOW.
        /// </summary>
        FLOW = 1,
        TIME = 0
    }


    /// <summary>
    /// defines the hardware reset edge for incremental counter
    /// </summary>
    public enum IncrementalCounterHardwareResetEdge
    {
        /// <summary>
        /// EdgeLevel is 0, so a zeroed or default value selects EdgeLevel, not Level.
        /// </summary>
        Level = 1,

        EdgeLevel = 0
    }

    /// <summary>
    /// defines incrementatl counter mode
    /// </summary>
    public enum IncrementalCounterInterpolationMode
    {
        /// <summary>
        /// The values are implicit: Single 0, Double 1, Quad 2. Inserting a member before Quad
        /// renumbers every member after it, which changes the number any cast to uint produces.
        /// </summary>
        Single,

        Double,

        Quad
    }

    /// <summary>
    /// defines impulse counter mode
    /// </summary>
    public enum ImpulseDirection
    {
        /// <summary>
        /// The values are implicit, Up 0 and Down 1, so a default ImpulseDirection is Up.
        /// </summary>
        Up,

        Down
    }

    /// <summary>
    /// defines the edge of a signal
    /// </summary>
    public enum SignalEdge
    {
        /// <summary>
        /// Rising = 1 and Falling = 0 match the edge convention documented for the TTL edge
        /// parameters of the realtime trigger entry. So (uint)SignalEdge.Rising yields the 1
        /// expected there.
        /// </summary>
        Falling = 0,

        Rising = 1
    }



    /// <summary>
    /// define digital type
    /// </summary>
    public enum TTLDigitalType
    {
        /// <summary>
        /// The values are explicit, Bit 0, Byte 1, Word 2. TTL_AddChannelToList takes its
        /// nDigitalType as a plain uint, so a cast there passes exactly these numbers.
        /// </summary>
        Bit = 0,

        Byte = 1,

        Word = 2,

    }

    /// <summary>
    /// describes the layout of the TTL ports
    /// </summary>
    public struct TTLPortInfo
    {
        /// <summary>
        /// The four fields are uint and appear in the same order as the four outputs of
        /// TTL_GetPortInfos. For a TTLPortInfo held in a local variable, each field's address can
        /// be passed straight to that method; a field inside a class needs a fixed block first.
        /// </summary>
        public uint NumberOfPorts;

        public uint PortWidth;

        public uint NumberOfDigitalInputs;

        public uint NumberOfDigitalOutputs;
    }

    /// <summary>
    /// describes the state of a TTL port
    /// </summary>
    public enum TTLPortState
    {
        /// <summary>
        /// The values are implicit, 0 to 4, so a default TTLPortState is NOTAVAILABLE.
        /// TTL_GetPortState reports its state as a raw uint, which reaches this type only through a
        /// cast that does not check the range.
        /// </summary>
        NOTAVAILABLE,
        CHANGEABLE,
        CONFIGURED,
        NOTCHANGEABLE,
        UNDEFINED
    }


    /// <summary>
    /// OnADChannels is 0 and is therefore the default value.
    /// </summary>
    public enum MeasurementChannelSyncMode
    {
        OnADChannels = 0,
        PerChannelType = 1
    }

    /// <summary>
    /// defines the operating mode of the SSI port
    /// </summary>
    public enum SSIMode
    {
        /// <summary>
        /// The values are implicit, Passive 0 and Active 1. For SSI_ConfigSSI, the passive case
        /// documents the clock as 10.0 divided by nClockFrequency: an input of 4 gives 2.5 and an
        /// input of 20 gives 0.5.
        /// </summary>
        Passive,
        Active
    }

    /// <summary>
    /// defines direction of I/O-Bits
    /// </summary>
    public enum IODirection
    {
        /// <summary>
        /// Input is 0, so a default IODirection is Input. TTL_SetChannelDirection and
        /// TTL_GetChannelDirection move directions as raw uint values.
        /// </summary>
        Input = 0,
        Output = 1
    }

    /// <summary>
    /// defines state of I/O-Bits
    /// </summary>
    public enum IOBitState
    {
        /// <summary>
        /// TriggerSettings stores TTL states as bool while RealtimeSetupTrigger stores this enum.
        /// Mapping false to Low (0) and true to High (1) keeps the numeric meaning the same in
        /// both.
        /// </summary>
        Low = 0,
        High = 1
    }

    /// <summary>
    /// specifies real time function for internal PID controller
    /// </summary>
    public enum PIDControllerType
    {
        /// <summary>
        /// The numbering is zero-based while the names count from 1: PID1 is 0 and
        /// (uint)PIDControllerType.PID3 is 2, not 3.
        /// </summary>
        PID1 = 0,
        PID2 = 1,
        PID3 = 2
    }


    /// <summary>
    /// parameter set for RT trigger
    /// </summary>
    public struct RealtimeSetupTrigger
    {
        /// <summary>
        /// flag whether trigger is active
        /// </summary>
        public bool Aktiv;

        /// <summary>
        /// trigger threshold 1
        /// </summary>
        public double Schwellwert1;

        /// <summary>
        /// trigger threshold 2
        /// </summary>
        public double Schwellwert2;

        /// <summary>
        /// trigger mode
        /// </summary>
        public TriggerType Typ;

        /// <summary>
        /// flag whether trigger is enabled at start
        /// </summary>
        public bool EnabledAtStart;

        /// <summary>
        /// flag whether trigger starts measurement automatically
        /// </summary>
        public bool TriggerStartetMessung;

        /// <summary>
        /// flag whether trigger changes state of a TTL
        /// </summary>
        public bool TriggerSetztTTL;

        /// <summary>
        /// which TTL-Terminal should change state on trigger event ?
        /// </summary>
        public uint TTLKlemme;

        /// <summary>
        /// state of digital TTL bit before trigger event occurs
        /// </summary>
        public IOBitState TTLStartZustand;

        /// <summary>
        /// state of digital TTL bit after trigger event occured
        /// </summary>
        public IOBitState TTLTriggeredZustand;
    }

    /// <summary>
    /// parameter set for RT PID controller
    /// </summary>
    public struct RealtimeSetupPID
    {
        /// <summary>
        /// Proportional arm
        /// </summary>
        public double PAnteil;

        /// <summary>
        /// Integral arm
        /// </summary>
        public double IAnteil;

        /// <summary>
        /// Differential arm
        /// </summary>
        public double DAnteil;

        /// <summary>
        /// PID controller mode
        /// </summary>
        public PIDControllerType ReglerArt;

        /// <summary>
        /// x-Factor of regulator output value
        /// </summary>
        public double Gain;

        /// <summary>
        /// target value for controller
        /// </summary>
        public double Sollwert;

        /// <summary>
        /// minimum allowed output value of regulator
        /// </summary>
        public double MinValue;

        /// <summary>
        /// maximum allowed output value of regulator
        /// </summary>
        public double MaxValue;

        /// <summary>
        /// Sample frequency for regulator
        /// </summary>
        public double SampleFrequenz;
    }

    /// <summary>
    /// parameter set for RT FFT
    /// </summary>
    public struct RealtimeSetupFFT
    {
        /// <summary>
        /// number of FFT points
        /// </summary>
        public FFTPoints AnzahlPunkte;

        /// <summary>
        /// spectum of FFT
        /// </summary>
        public FFTSpektrum Spektrum;

        /// <summary>
        /// gain of FFT output signal
        /// </summary>
        public double Gain;

        /// <summary>
        /// window function
        /// </summary>
        public FIRWindow FensterFunktion;

        /// <summary>
        /// only used if kaiser window function has been selected. 
        /// has same meaning as beta parameter for matlab's kaiser func
        /// </summary>
        public double KaiserWindowParameterBeta;
    }

    /// <summary>
    /// part of flags for measurement state
    /// </summary>
    [Flags()]
    public enum MAIDeviceMeasurementState : uint
    {
        /// <summary>
        /// The running flags occupy bits 0 to 3 and each configured flag is its running flag
        /// shifted left by 4: ADConfigured 16 is ADRunning 1 shifted by 4. A state word of 17
        /// therefore means ADRunning | ADConfigured, and 0xF0 means all four configured and none
        /// running. The enum is uint-based, so a uint state word casts to it directly.
        /// </summary>
        ADRunning = 1,
        DARunning = 2,
        CTRunning = 4,
        TTLRunning = 8,
        ADConfigured = 16,
        DAConfigured = 32,
        CTConfigured = 64,
        TTLConfigured = 128,
        /// <summary>
        /// Because this member is 0, state.HasFlag(NoInMeasurementState) is always true; an idle
        /// state has to be tested with == NoInMeasurementState instead.
        /// </summary>
        NoInMeasurementState = 0
    }


    /// <summary>
    /// The signature matches System.EventHandler, so any method written for EventHandler can be
    /// bound to this delegate type.
    /// </summary>
    public delegate void MAIMeasurementBufferEvent(object obj, System.EventArgs args);

    /// <summary>
    /// No member has the value 0, so default(MAIDigitalChannelType) is an unnamed value that
    /// matches neither TTL nor CT.
    /// </summary>
    public enum MAIDigitalChannelType
    {
        TTL = 1,
        CT = 2

    }

    #endregion

    #region intern

    /// <summary>
    /// The interface is internal, so only classes inside this assembly can implement or call it.
    /// Many members are declared unsafe because they exchange raw pointers, and callers need an
    /// unsafe context to use them.
    /// </summary>
    internal interface IMeasurementDevice
    {
        #region Device Information

        //basic functions
        eMEASUREMENT_DEVICE_TYPE GetDeviceType();
        /// <summary>
        /// The pool number is stored and read back as a plain int.
        /// </summary>
        void SetDevicePoolNumber(int AIDevicePoolNumber);
        int GetDevicePoolNumber();
        /// <summary>
        /// SetConnectedState takes a Boolean, but IsConnected returns an int, so reading the state
        /// back means interpreting a number.
        /// </summary>
        void SetConnectedState(Boolean AIIsConnected);
        int IsConnected();
        /// <summary>
        /// The parser callbacks cross as untyped void pointers. If they come from managed delegates
        /// through Marshal.GetFunctionPointerForDelegate, those delegate objects must stay
        /// referenced for as long as the pointers are in use, or the garbage collector may reclaim
        /// them.
        /// </summary>
        unsafe int SetEP6FifoParserFunctionpointers(void* AIpFAppendData, void* AIpFAppendPreview, uint AIInitialPreviewGap);
        /// <summary>
        /// The preview gap can be changed on its own after the function pointers and the initial
        /// gap have been set.
        /// </summary>
        int SetEP6FifoParserPreviewGap(uint AINewPreviewGap);
        unsafe int SetEP4FifoParserFunctionpointers(void* AIpFAppendData, void* AIpFAppendPreview, uint AIInitialPreviewGap);
        int SetEP4FifoParserPreviewGap(uint AINewPreviewGap);
        /// <summary>
        /// The EP6 and EP4 query methods come in mirrored pairs, except for the TTL-word count,
        /// which exists only for EP6.
        /// </summary>
        uint GetEP6FifoParserChannelCount();
        uint GetEP4FifoParserChannelCount();
        uint GetEP6NumberOfTTLWordsToMerge();
        uint GetEP6FifoParserBufferSizeInBytes();
        uint GetEP4FifoParserBufferSizeInBytes();
        uint GetEP6FifoParserBurstSizeInBytes();
        uint GetEP4FifoParserBurstSizeInBytes();
        int GetADCScalingType();
        /// <summary>
        /// The four results come back through separate pointers, so a caller supplies four writable
        /// uint locations, for example stack locals whose addresses are taken directly.
        /// </summary>
        unsafe int GetEP6FifoParserChannelInfo(uint AIChannel, uint* AOOffset, uint* AOSize, uint* AOType, uint* AOSkipData);
        unsafe int GetEP4FifoParserChannelInfo(uint AIChannel, uint* AOOffset, uint* AOSize, uint* AOType, uint* AOSkipData);
        /// <summary>
        /// Both gains are returned directly as double, with no int status, so these two methods
        /// cannot report failure through a return code.
        /// </summary>
        double GetICP_Gain(uint AIADChannelNumber);
        double GetRealtime_Gain(uint AIADChannelNumber);
        int IsFPGAAudioDevice();
        //low level register io
        unsafe int RegisterRead(int AIAddress, uint* ARValue);
        /// <summary>
        /// RegisterRead returns its value through a pointer, while RegisterWrite takes the value
        /// itself.
        /// </summary>
        int RegisterWrite(int AIAddress, uint ARValue);
        /// <summary>
        /// The read methods fill AILength consecutive uints starting at the given register ID, so
        /// ARValues must hold at least AILength elements. The write methods take one value per
        /// call, so writing a range means one call per register.
        /// </summary>
        unsafe int ReadXMemory(int AIStartRegisterID, uint* ARValues, uint AILength);
        int WriteXMemory(int AIRegisterID, uint AIValue);
        unsafe int ReadYMemory(int AIStartRegisterID, uint* ARValues, uint AILength);
        int WriteYMemory(int AIRegisterID, uint AIValue);
        unsafe int ReadPMemory(int AIStartRegisterID, uint* ARValues, uint AILength);
        int WritePMemory(int AIRegisterID, uint AIValue);

        int Close();
        int IsOpen();
        int Reopen();
        int GetDeviceNumber();
        int DetectCard();
        int PreSettings();
        /// <summary>
        /// The high-speed answer comes back through the pointer, separate from the int status.
        /// </summary>
        unsafe int IsHighSpeed(uint* IsHighSpeedUSB);
        int GetIEPEDevType();
        int ResetDevice();
        int LoadDeviceFirmware();
        int ClearAllChannelLists();
        /// <summary>
        /// The master/slave mode crosses as a plain uint. Casting RunningMode gives 0, 1 or 2.
        /// </summary>
        int SetMasterSlaveInfo(uint AIMasterSlaveMode, Boolean AIAllowMultipleMasters);
        int GetMasterSlaveInfo();
        //Measurement modes:
        //0: streaming mode, but with leakage
        //1: streaming mode with fifo protection (OVERFLOW_PROTECTION_SOURCE_TO_DRIVER || OVERFLOW_PROTECTION_RETURNING)           
        int SetStreamingMode(UInt32 nStreamingMode);
        /// <summary>
        /// The setter accepts any UInt32 but the getter returns a Boolean, so the getter can
        /// distinguish only two states.
        /// </summary>
        Boolean GetStreamingMode();
        //Data Buffer modes:
        //0: in user mode control
        //1: in stream buffer control
        int SetDataBufferModes(uint bGetADDataInStreamBuffer, uint bGetCTDataInStreamBuffer, uint bGetTTLDataInStreamBuffer);
        /// <summary>
        /// The three pointers follow the same AD, CT, TTL order as the arguments of
        /// SetDataBufferModes.
        /// </summary>
        unsafe int GetDataBufferModes(uint* bGetADDataInStreamBuffer, uint* bGetCTDataInStreamBuffer, uint* bGetTTLDataInStreamBuffer);
        int EnableSoftwareClock(uint AIFetchADDataInUserMode, uint AISoftwareADBufferSizeInBursts);

        #endregion

        #region Measurement
        int ConfigCard(uint TriggerExtern, uint ExternEdge, eMeasureMode mode, uint p4);
        int SetGlobalTriggerValues(uint nPreTrigger, uint nPostTrigger, uint nWaitForStartTrigger);
        int ConfigMeasure();
        int StartMeasure();
        int StartMeasureWithT0(Int64 AIInitialT0Offset);
        int StopMeasure();
        /// <summary>
        /// The four outputs follow the order AD, DA, CT, TTL, which is also the order of the
        /// running bits 1, 2, 4 and 8 in MAIDeviceMeasurementState.
        /// </summary>
        unsafe int GetMeasureState_Bool(Boolean* AO_ADIsRunning, Boolean* AO_DAIsRunning, Boolean* AO_CTIsRunning, Boolean* AO_TTLIsRunning);
        /// <summary>
        /// Since MAIDeviceMeasurementState is uint-based, the uint written here can be cast to it
        /// without conversion.
        /// </summary>
        unsafe int GetMeasureState(uint* AOMeasureState);
        /// <summary>
        /// The configured outputs keep the AD, DA, CT, TTL order, matching bits 16, 32, 64 and 128
        /// of MAIDeviceMeasurementState.
        /// </summary>
        unsafe int GetConfigurationState(Boolean* AO_ADIsConfigured, Boolean* AO_DAIsConfigured, Boolean* AO_CTIsConfigured, Boolean* AO_TTLIsConfigured);
        unsafe int GetKernelFifoLevel(uint* FIFOLevel);
        //REMOTE Functions:
        unsafe int ConnectOrReconnectRemoteDevice(sbyte* AIIPAdress, uint AIIPPort, int AIUseUDPForDataTransmission);
        int DisconnectRemoteDevice();
        /// <summary>
        /// nBuffersize gives the capacity of the sIPv4Address buffer, so the caller allocates that
        /// many sbytes before the call. Port and transport flag come back through their own
        /// pointers.
        /// </summary>
        unsafe int GetRemoteDeviceConnectionProperties(sbyte* sIPv4Address, int nBuffersize, uint* AIIPPort, int* AIUseUDPForDataTransmission);
        #endregion

        #region Datasink
        int SetHasDatasinkLicense(Boolean AIHasLicense);
        unsafe int GetHasDatasinkLicense(Boolean* AOHasLicense);
        #endregion

        #region Version and Card Information
        /// <summary>
        /// Each LED is switched by its own Boolean, so all three are set in every call.
        /// </summary>
        int SetLEDs(Boolean AIRedOrFirstLEDOn, Boolean AIGreenOrSecondLEDOn, Boolean AIThirdLEDOn);
        int GetControllerFirmwareVersion();
        int GetFrontendID();
        int GetDigitalExtensionID();
        int GetMeasurementProcessorVersion();

        /// <summary>
        /// The version comes in two forms: written as text into a caller buffer, or returned as a
        /// number by GetSystemDriverVersionUINT.
        /// </summary>
        unsafe int GetSystemDriverVersion(sbyte* DLLVersion);
        int GetSystemDriverVersionUINT();

        /// <summary>
        /// These return raw sbyte pointers instead of strings. new string(sbyte*) reads up to the
        /// first zero byte, so that constructor is suitable only for zero-terminated text.
        /// </summary>
        unsafe sbyte* GetCardName();
        unsafe sbyte* GetCardProducer();
        unsafe sbyte* GetCardSeller();

        /// <summary>
        /// This group also returns sbyte pointers, with no length and no status code.
        /// </summary>
        unsafe sbyte* GetManufacture_Name();
        unsafe sbyte* GetManufacture_Number();
        unsafe sbyte* GetCustomer_Name();
        unsafe sbyte* GetCustomer_Number();
        unsafe sbyte* GetCustomer_DateOfPurchase();
        #endregion

        #region  Properties and Settings

        /// <summary>
        /// Counts, bit widths and speeds are returned directly as int, with no separate status
        /// value.
        /// </summary>
        int GetADChannels();
        int GetADBits();
        int GetADSpeed();
        int GetDAChannels();
        int GetDABits();
        int GetDASpeed();
        int GetTTLChannels();
        int GetTTLBits();
        int GetTTLSpeed();
        int GetCTChannels();
        int GetCTBits();
        int GetCTSpeed();
        int GetPWMChannels();
        int GetPWMBits();
        int GetPWMSpeed();

        /// <summary>
        /// GetSWExtention and GetHWExtention fill a single uint, while HasSWExtention and
        /// HasHWExtention answer one uint query with a Boolean. A SWExtension member can be passed
        /// as that query only through a cast.
        /// </summary>
        unsafe int GetSWExtention(uint* pSoftwareExtension);
        unsafe int GetHWExtention(uint* pHardwareExtension);
        Boolean HasSWExtention(uint AIQuery);
        Boolean HasHWExtention(uint AIQuery);
        #endregion

        #region Online Functions
        Boolean OnlineFunctionsPossible();
        /// <summary>
        /// The same duration is returned twice, once in PC ticks and once in DateTime ticks, so
        /// each output needs its own Int64 location.
        /// </summary>
        unsafe int GetDurationOfLastADMeasure(Int64* AR_in_PC_Ticks, Int64* AR_in_DateTime_Ticks);
        #endregion

        #region private Eeprom-Functions and internal Flash

        /// <summary>
        /// The private flash methods take a buffer pointer plus nLength. The internal ones add a
        /// start offset, and clearing takes either no argument or only that offset.
        /// </summary>
        unsafe int PrivateFlashDataRead(byte* PrivateData, uint nLength);
        unsafe int PrivateFlashDataWrite(byte* PrivateData, uint nLength);
        int PrivateFlashDataClear();
        unsafe int InternalFlashDataRead(uint EEPromOffsetStart, byte* PrivateData, uint nLength);
        unsafe int InternalFlashDataWrite(uint EEPromOffsetStart, byte* PrivateData, uint nLength);
        int InternalFlashDataClear(uint EEPromOffsetStart);
        #endregion

        #region AD Connections
        /// <summary>
        /// The single-value readers take the same channel, oversampling, gain and bipolar arguments
        /// as AD_AddChannelToList, but read immediately instead of adding a list entry.
        /// </summary>
        unsafe int AD_GetSingleValue(uint nChannel, uint nOversampling, uint nGain, uint nBipolar, int* nRawValue);
        /// <summary>
        /// The voltage and the raw value come back together through two pointers.
        /// </summary>
        unsafe int AD_GetSingleVoltage(uint nChannel, uint nOversampling, uint nGain, uint nBipolar, double* bVoltage, int* nRawValue);
        int AD_ClearChannelList();
        /// <summary>
        /// The arguments mirror those of AD_GetSingleValue. The user-scaling variant adds the same
        /// mode, A and B triple that AD_SetUserScalingFactors takes.
        /// </summary>
        int AD_AddChannelToList(uint nChannel, uint nOversampling, uint nGain, uint nBipolar);
        int AD_AddChannelToListWithUserScaling(uint nChannel, uint nOversampling, uint nGain, uint nBipolar, uint AIUserScalingMode, double AIUserScalingFactorA, double AIUserScalingFactorB);
        //not for external user purpose: (should not delivered in the final driver package)
        int AD_GetSingleValueCh0Perf(uint Iterations);
        /// <summary>
        /// The channel-list size is returned through a pointer, beside the int status.
        /// </summary>
        unsafe int AD_GetChannelListSize(uint* nCLSize);
        int AD_SetSampleRate(double fFrequency);
        unsafe int AD_GetSampleRate(double* pdFrequency);
        /// <summary>
        /// Both conversions address a channel-list entry, not a hardware channel, and return the
        /// double directly with no status. AD_RawToDoubleInternal reads its raw value from a byte
        /// pointer instead of a uint.
        /// </summary>
        double AD_RawToDouble(uint AIChannelListEntry, uint AIRawData);
        unsafe double AD_RawToDoubleInternal(uint AIChannelListEntry, byte* ARRawData);
        /// <summary>
        /// AD_GetData8, AD_GetData16 and AD_GetData32 differ only in the buffer element type (1, 2
        /// and 4 bytes); AD_GetWordsize reports a word size as uint.
        /// </summary>
        uint AD_GetWordsize();
        unsafe int AD_GetData8(byte* pBuffer, uint* nLen, uint AIPartBlock);
        //internal use only
        unsafe int AD_ConvertBinaryBurstToDoublePerChannel(byte* pRawData, uint AIOffset, double* pOuputData);

        /// <summary>
        /// The length is passed by pointer, so the method can report a count back to the caller.
        /// </summary>
        unsafe int AD_GetData16(ushort* pBuffer, uint* nLen, uint AIPartBlock);
        unsafe int AD_GetData32(uint* pBuffer, uint* nLen, uint AIPartBlock);

        /// <summary>
        /// The three per-entry readers differ in their output: double values, float values, or both
        /// at once for AD_GetDataExt. Each also returns raw ints and the timing pair through
        /// pointers.
        /// </summary>
        unsafe int AD_GetData(uint nChannelListEntry, int* RawData, double* Value, Boolean AIReadPartial, uint* nLength, Int64* AODateTimeT0, double* AODateTimeDeltaT);
        unsafe int AD_GetDataFloat(uint nChannelListEntry, int* RawData, float* Value, Boolean AIReadPartial, uint* nLength, Int64* AODateTimeT0, double* AODateTimeDeltaT);
        unsafe int AD_GetDataExt(uint nChannelListEntry, int* RawData, double* pDoubleValues, float* pFloatValues, Boolean AIReadPartial, uint* nLength, Int64* AODateTimeT0, double* AODateTimeDeltaT);
        /// <summary>
        /// The last burst is read into the raw and value buffers, and its length comes back through
        /// the count pointer.
        /// </summary>
        unsafe int AD_GetLastBurst(int* RawData, double* Value, uint* nNumberOfValues);
        /// <summary>
        /// The pipe level comes back as a double.
        /// </summary>
        unsafe int AD_GetStreamPipeLevel(double* fStreamPipeLevel);
        /// <summary>
        /// The count methods return their numbers only through pointers. The per-channel variant
        /// takes a channel-list entry, while AD_GetBufferSize takes a measurement channel number.
        /// </summary>
        unsafe int AD_GetNumberOfValues(uint* nNumberOfValues);
        unsafe int AD_GetNumberOfValuesForController(uint* nNumberOfValues);
        unsafe int AD_GetNumberOfValuesForChannel(uint AIChannelListEntry, uint* nNumberOfValues);
        unsafe int AD_GetStreamBufferSizeInBytes(uint* NumberOfValues);
        unsafe int AD_GetBufferSize(uint AIMeasurementChannelNumber, uint* AONumberOfValues);
        /// <summary>
        /// Starting and stopping the AD side has its own pair, next to the device-wide StartMeasure
        /// and StopMeasure.
        /// </summary>
        int AD_StartMeasure();
        int AD_StopMeasure();

        /// <summary>
        /// The scaled-data size comes back through the pointer.
        /// </summary>
        unsafe int AD_GetScaledDataSize(uint* nLen);

        //Register for an Event, that is going to be set after a given number of bursts are in the buffer:
        unsafe int AD_SetEventToBeRaisedWhenNumberOfBurstsAvailable(void* hEventHandle, uint nNumberOfBursts);
        //Configure userscaling factors and mode, that are used during AD_AddChannelToListWithUserScaling(...)
        //setting
        int AD_SetUserScalingFactors(uint AIChannelListEntry, uint AIMode, double AI_A, double AI_B);
        //getting
        unsafe void AD_GetUserScalingFactors(uint AIChannelListEntry, uint* AOMode, double* AO_A, double* AO_B);

        /// <summary>
        /// The T0 offset is an Int64 tied to one measurement channel. TTL_IncreaseT0 has no channel
        /// argument, while CT_IncreaseT0 does.
        /// </summary>
        int AD_IncreaseT0(uint AIMeasurementChannelNumber, Int64 AIT0Offset);

        /// <summary>
        /// Corrections are floats per channel. Writing them to flash is its own member,
        /// AD_WriteCorrectionValuesToFlash, separate from AD_SetCorrectionValue.
        /// </summary>
        unsafe int AD_GetCorrectionValue(uint nChannel, float* AOCorrectionValue);
        int AD_SetCorrectionValue(uint nChannel, float AICorrectionValue);
        int AD_WriteCorrectionValuesToFlash();
        #endregion

        #region ICP Settings
        //Funktionen für ICP-Config!
        int ICP_ResetAll();
        /// <summary>
        /// ICP_Set takes a type code plus a gain flag, while ICP_Set_Bool sets four switches
        /// individually.
        /// </summary>
        int ICP_Set(uint AIChannel, tICP_TYPE AIICPType, Boolean AIGain);
        int ICP_Set_Bool(uint AIChannel, Boolean AIICPOn, Boolean AIDCOn, Boolean AICurrentSourceOn, Boolean AIGainOn);
        #endregion

        #region Audio Settings
        //Funktionen für Audio-Settings!
        int Audio_SetHPFilter(uint AIChannel, Boolean AIFilterOn);
        /// <summary>
        /// Each audio setting is one Boolean switch, either per ADC number or device-wide.
        /// </summary>
        int Audio_SetDACMonauralMode(Boolean AIEnabled);
        int Audio_SetFilterResponseForADC(uint ADCNumber, Boolean LowGroupDelay);
        int Audio_SetDiffAmpForADC(uint ADCNumber, Boolean DiffAmpBit);
        #endregion

        #region TTL Interface description
        //Funktionen für digitale Eingänge!
        int TTL_ClearChannelList();
        /// <summary>
        /// Target settings are initialised by a separate member from clearing the channel list.
        /// </summary>
        int TTL_InitializeTargetSettings();
        /// <summary>
        /// bAddToADChannellist is a Boolean per entry, and nDigitalType crosses as a raw uint.
        /// </summary>
        int TTL_AddChannelToList(uint nChannel, Boolean bAddToADChannellist, uint nDigitalType);
        /// <summary>
        /// The list size and the sample rate come back through pointers.
        /// </summary>
        unsafe int TTL_GetChannelListSize(uint* nCLSize);
        int TTL_SetSampleRate(double fFrequency);
        unsafe int TTL_GetSampleRate(double* pdFrequency);

        /// <summary>
        /// Ports and single bits are read through pointers and written by value.
        /// </summary>
        unsafe int TTL_GetPort(uint Port, uint* nPortValue);
        int TTL_SetPort(uint nPort, uint nPortValue);
        unsafe int TTL_GetBit(uint nChannel, uint* nBit);
        int TTL_SetBit(uint nChannel, uint nBit);
        /// <summary>
        /// The direction crosses as a raw uint in both directions.
        /// </summary>
        int TTL_SetChannelDirection(uint nChannel, uint nDirectionValue);
        unsafe int TTL_GetChannelDirection(uint nChannel, uint* nDirection);
        /// <summary>
        /// Whether a direction is fixed comes back through a uint pointer named like the direction
        /// itself.
        /// </summary>
        unsafe int TTL_IsChannelDirectionFixed(uint nChannel, uint* nDirection);
        /// <summary>
        /// TTL_GetDataWordSize reports a word size in bytes, and TTL_GetData takes such a size as
        /// input together with a byte buffer. The burst count is passed by pointer, so the method
        /// can update it.
        /// </summary>
        unsafe int TTL_GetData(Byte* AODataBuffer, uint* ARNumberOfBurstsToGet, uint AIOutputBufferWordSizeInBytes, Int64* AODateTimeT0, double* AODateTimeDeltaT);
        unsafe int TTL_GetDataWordSize(uint* AOOutputBufferWordSizeInBytes);
        /// <summary>
        /// The pipe level, the value count and the buffer size each come back through a pointer.
        /// </summary>
        unsafe int TTL_GetStreamPipeLevel(double* fStreamPipeLevel);
        unsafe int TTL_GetNumberOfValues(uint* nNumberOfValues);
        unsafe int TTL_GetBufferSize(uint* AONumberOfValues);
        /// <summary>
        /// The four outputs match the field order of TTLPortInfo.
        /// </summary>
        unsafe int TTL_GetPortInfos(uint* NumberOfPorts, uint* PortWidth, uint* NumberOfDigIn, uint* NumberOfDigOut);
        /// <summary>
        /// Width, state and direction of one port come back as three raw uints; the state number
        /// corresponds to TTLPortState only after a cast.
        /// </summary>
        unsafe int TTL_GetPortState(uint PortNumber, uint* AOPortWidth, uint* AOPortState, uint* AOPortDirection);

        /// <summary>
        /// The per-entry reader returns raw ints plus the timing pair, and nLength is passed by
        /// pointer.
        /// </summary>
        unsafe int TTL_GetNumberOfValuesForChannel(uint nChannelListEntry, uint* nNumberOfValues);
        unsafe int TTL_GetDataForChannel(uint nChannelListEntry, int* RawData, Boolean bReadPartial, uint* nLength, Int64* DateTimeT0, double* DateTimeDeltaT);
        int TTL_StartMeasure();
        int TTL_StopMeasure();
        /// <summary>
        /// TTL uses one T0 offset for all channels, since the method takes no channel argument.
        /// </summary>
        int TTL_IncreaseT0(Int64 AIT0Offset);
        #endregion

        #region Counter Interface description

        //Funktionen für Counter!
        int CT_ClearChannelList();
        /// <summary>
        /// Each counter entry carries its own Boolean for joining the AD channel list.
        /// </summary>
        int CT_AddChannelToList(uint nChannel, Boolean bAddToADChannellist);
        /// <summary>
        /// The size and the rate are returned through pointers.
        /// </summary>
        unsafe int CT_GetChannelListSize(uint* nCLSize);
        int CT_SetSampleRate(double fFrequency);
        unsafe int CT_GetSampleRate(double* pdFrequency);
        //Types:0: Unknown
        // 1: Impulse,
        // 2: UpDown,
        // 3: Increment,
        // 4: Frequenz,
        // 5: Periodendauer,
        // 6: Signalbreite,
        // 7: IncrementExt,
        // 8: FluxExt
        unsafe int CT_GetType(uint nChannel, uint* AOCounterType);
        /// <summary>
        /// The available parameters for a mode come back as a single uint.
        /// </summary>
        unsafe int CT_GetCounterParameters(uint AIMode, uint* AOAvailableCounterParameters);
        /// <summary>
        /// These address a channel-list entry. The _SingleValue variants below take a channel
        /// number instead.
        /// </summary>
        int CT_SetCounterParameter(uint AICLEntry, uint AIParameter, int AIValue);
        unsafe int CT_GetCounterParameter(uint AICLEntry, uint AIParameter, int* AOValue);
        int CT_SetCounterMode(uint AICLEntry, uint AICounterMode);
        unsafe int CT_GetCounterMode(uint AICLEntry, uint* AICounterMode);
        //Singe Value Funktionen:
        int CT_SetCounterParameter_SingleValue(uint AIChannelNumber, uint AIParameter, int AIValue);
        /// <summary>
        /// The _SingleValue variants mirror the list-entry getters and setters, keyed by channel
        /// number.
        /// </summary>
        unsafe int CT_GetCounterParameter_SingleValue(uint AIChannelNumber, uint AIParameter, int* AOValue);
        int CT_SetCounterMode_SingleValue(uint AIChannelNumber, uint AICounterMode);
        unsafe int CT_GetCounterMode_SingleValue(uint AIChannelNumber, uint* AICounterMode);
        /// <summary>
        /// Bounce suppression is selected by index, not by a time value.
        /// </summary>
        int CT_SetCounterBounceSuppression(uint BounceSuppressionIndex);
        unsafe int CT_GetCounterBounceSuppression(uint* BounceSuppressionIndex);

        /// <summary>
        /// Direction and edge cross as raw uints; casting ImpulseDirection and SignalEdge gives 0
        /// or 1.
        /// </summary>
        int CT_ImpulseCounter(uint nChannel, uint nPresetValue, uint nUpDown, uint nEdge);

        /// <summary>
        /// The frequency, period and pulse-width counters share one signature, so an argument meant
        /// for one fits the others without a compile error.
        /// </summary>
        int CT_FrequencyCounter(uint nChannel, uint nResolution, uint nEdge, uint nEachPeriod);
        int CT_PeriodCounter(uint nChannel, uint nResolution, uint nEdge, uint nEachPeriod);
        int CT_PulswidthCounter(uint nChannel, uint nResolution, uint nEdge, uint nEachPeriod);

        /// <summary>
        /// The reset, hardware-reset-edge and interpolation options each cross as a raw uint;
        /// IncrementalCounterInterpolationMode casts to 0, 1 or 2.
        /// </summary>
        int CT_IncrementalCounter(uint nChannel, uint nResolution, uint nEdge, uint nSoftwareReset, uint nHardwareReset, uint nHWResetEdge, uint nInterpolation);
        /// <summary>
        /// The extension mode is a raw uint; IncrementalCounterExtensionType casts to 0 for TIME
        /// and 1 for FLOW.
        /// </summary>
        int CT_IncrementalCounterExtension(uint nChannel, uint nResolution, uint AIExtensionMode);

        /// <summary>
        /// This takes the impulse counter's preset, direction and edge arguments plus a
        /// software-reset flag.
        /// </summary>
        int CT_UpDownCounter(uint nChannel, uint nPresetValue, uint nUpDown, uint nEdge, uint nSoftwareReset);
        //Factors and Modes are used for ALL counters
        //setting
        int CT_SetUserScalingFactors(uint AIChannelListEntry, uint AIMode, double AI_A, double AI_B);
        //getting
        unsafe int CT_GetUserScalingFactors(uint AIChannelListEntry, uint* AIMode, double* AI_A, double* AI_B);

        /// <summary>
        /// The single triggered value comes back through pSingleValue.
        /// </summary>
        unsafe int CT_TriggerOneChannel(uint nChannel, uint* pSingleValue);
        /// <summary>
        /// The minimum and maximum for a parameter come back through two int pointers.
        /// </summary>
        unsafe int CT_GetCounterParameterValueRange(uint AIParameter, int* AOMinValue, int* AOMaxValue);
        /// <summary>
        /// nLen is passed by pointer alongside the buffer, and the timing pair comes back through
        /// two more pointers.
        /// </summary>
        unsafe int CT_GetData(uint* pBuffer, uint* nLen, uint bPartBlock, Int64* AODateTimeT0, double* AODateTimeDeltaT);
        unsafe int CT_SkipData(uint* nLen);
        unsafe int CT_SkipDataForChannel(uint nChannel, uint* nLen);
        /// <summary>
        /// The per-channel reader uses a channel number, not a list entry.
        /// </summary>
        unsafe int CT_GetDataForChannel(uint nChannel, uint* pBuffer, uint* nLen, Int64* AODateTimeT0, double* AODateTimeDeltaT);

        //available in MCX-Driver 708 and newer
        unsafe int CT_ScaleData(uint AIChannel, int* pAInBuffer, double* pAOutBuffer, uint AILen, int* ARFirstRawValue);
        /// <summary>
        /// This is the float counterpart of CT_ScaleData; ARFirstRawValue is passed by pointer in
        /// both.
        /// </summary>
        unsafe int CT_ScaleDataFloat(uint AIChannel, int* pAInBuffer, float* pAOutBuffer, uint AILen, int* ARFirstRawValue);

        /// <summary>
        /// The reset addresses a hardware channel number.
        /// </summary>
        int CT_Reset(uint AIHardwareChannelNumber);
        unsafe int CT_GetStreamPipeLevel(double* fStreamPipeLevel);

        //To get the free size in the driver buffer:
        unsafe int CT_GetBufferSize(uint AIMeasurementChannelNumber, uint* AONumberOfValues);

        /// <summary>
        /// The counter counts come back through pointers; the per-channel form takes a channel-list
        /// entry.
        /// </summary>
        unsafe int CT_GetNumberOfValues(uint* nNumberOfValues);
        unsafe int CT_GetNumberOfValuesForController(uint* nNumberOfValues);
        unsafe int CT_GetNumberOfValuesForChannel(uint AIChannelListEntry, uint* NumberOfValues);
        /// <summary>
        /// The 32-bit capability is returned as an int, not as a Boolean.
        /// </summary>
        int CT_Has32BitCounters();
        int CT_StartMeasure();
        int CT_StopMeasure();
        int CT_IncreaseT0(uint AIMeasurementChannelNumber, Int64 AIT0Offset);
        /// <summary>
        /// All incremental directions come back packed into a single uint.
        /// </summary>
        unsafe int CT_GetIncrementalCounterDirections(uint* nDirectionValue);
        #endregion


        //Funktionen für D/A-Karten!
        #region DA-Interface description

        int DA_SetRange(uint nRange);
        /// <summary>
        /// Each DA channel can be written either as a raw int or as a voltage double.
        /// </summary>
        int DA_WriteChannelRaw(uint nChannel, int RawValue);
        int DA_WriteChannelVoltage(uint nChannel, double VoltageValue);
        /// <summary>
        /// Loopback is one device-wide Boolean.
        /// </summary>
        int DA_SetADLoopBackMode(Boolean AILoopbackEnabled);
        int DA_ClearChannelList();
        int DA_AddChannelToList(uint nChannel);
        /// <summary>
        /// The DA list size and rate come back through pointers.
        /// </summary>
        unsafe int DA_GetChannelListSize(uint* nCLSize);
        int DA_SetSampleRate(double fFrequency);
        unsafe int DA_GetSampleRate(double* pdFrequency);
        /// <summary>
        /// Scaled values go out as doubles and raw values as ints; in both, the length is passed by
        /// pointer.
        /// </summary>
        unsafe int DA_WriteData(uint nChannel, double* fScaledValues, uint* nLength, uint bPartBlock);
        unsafe int DA_WriteRawData(uint nChannelListEntry, int* pBuffer, uint* nLength, uint bPartBlock);
        /// <summary>
        /// The FIFO state and FIFO size each come back as a count through a pointer.
        /// </summary>
        unsafe int DA_GetFifoState(uint nChannel, uint* nNumberOfValues);
        unsafe int DA_GetFifoSize(uint nChannel, uint* nNumberOfValues);
        /// <summary>
        /// DA output has its own start and stop pair.
        /// </summary>
        int DA_StartOutput();
        int DA_StopOutput();

        /// <summary>
        /// The cyclic mode takes a rate correction and returns the DA buffer size through the
        /// pointer.
        /// </summary>
        unsafe int DA_SetDSPCyclicBufferMode(Boolean AIIsactive, double AISampleRateCorrection, uint* AODABufferSize);
        #endregion

        #region PWM Interface description
        //Funktionen für PWM - Ausgänge!
        int PWM_Enable();
        /// <summary>
        /// PWM is disabled for the whole device, with no channel argument.
        /// </summary>
        int PWM_Disable();
        /// <summary>
        /// BaseFrequency and nStartRatio are uints, and IsPWM picks the mode as a Boolean.
        /// </summary>
        int PWM_PrepareOutput(uint nChannel, uint BaseFrequency, uint nStartRatio, Boolean IsPWM);
        /// <summary>
        /// The ratio is written and read as a uint per channel.
        /// </summary>
        int PWM_WriteNewPWMRatio(uint nChannel, uint nRatio);
        unsafe int PWM_GetPWMRatio(uint nChannel, uint* nRatio);
        /// <summary>
        /// The frequency is written by value and read back through a pointer.
        /// </summary>
        int PWM_WriteNewFrequency(uint nChannel, uint Frequency);
        unsafe int PWM_GetFrequency(uint nChannel, uint* Frequency);	//Returns only acceptable values
        unsafe int PWM_GetOutputType(uint nChannel, Boolean* IsPWM);    //ReadOnly; Use PWM_WirteNewFrequency to swtich from PWM to FMOD
        #endregion

        #region SSI/RT Interface description

        //! @brief Set the bitwidth for the protocoll.
        //!
        //! Defines the bitwidth for SSI-Protokoll.
        //!
        //! @param[in]	nBitWidth		sets the bit width of the SSI-protocoll; range from 5 to 13
        //!
        //! @return		should return 0 when everything is right.
        int SSI_SetBitWidth(uint nBitWidth);

        //! @brief Configure the access on the SSI-Port.
        //!
        //! @param[in]	nReset		        Enable/Disable SSI Reset
        //! @param[in]	ResetEdge		    Specifies the edge to reset the SSI-timer..
        //! @param[in]	ActivePassiveMode	Specifies whether the SSI should work in active or passive mode.	
        //! @param[in]	ClockFrequency		Specifies the clock frequency, as UINT it will be translated to double fSSIFrequency.
        //! @param[in]	nEdge				Trigger event will be generated at which time.
        //!
        //! @return		should return 0 when everything is right.
        //!
        //! if passive mode: fSSIFrequency = 10.0/(double)nClockFrequency;
        //! in all other cases fSSIFrequency = Bedienung.GetSSIClockFrequency(ClockFrequency);
        //! in this described cases SSIClockfrequencie = 5MHz when nClockFrequency == 0
        //BYTE --> uint, WORD --> SWORD
        int SSI_ConfigSSI(uint nReset, uint nResetEdge, uint nActivePassiveMode, uint nClockFrequency, uint nEdge);

        //! @brief Uses passed struct to setup realtime trigger for given ChannelListIndex
        //!
        //! The Driver will write the new Starttrigger arguments in global stucture pSTBMT 
        //! of Bedienung class for the start trigger and on Stoptrigger case in the variable 
        //! pSTBT there, with respect to the nStartStopT flag whether it belongs to a start trigger (0) 
        //! or stoptrigger (1) and the passed ChannelListEntry. Setting the RT trigger for a ALL 
        //! ChannelListEntries no IndexInChannelsRTList is needed anymore.
        //! The index entry in the Channel-List, the passed Index refers to, has to be configured as system RT function.		 
        //! the passed IndexINChannelsRTList will be incremented and gives the calling application 
        //! the possibility to use it in the further process.
        //!
        //! @param[in]	nChannelListEntry			Channel-List Entry where the change will be done (typically the Last of the Channellist)
        //! @param[in]	nStartTriggerAktiv			defines wether the upper start-trigger will be used or not
        //! @param[in]	dStartSchwellwert1			defines the First threshold of the Start trigger
        //! @param[in]	dStartSchwellwert2			defines the Second threshold of the Start trigger
        //! @param[in]	nStartTriggerTyp			defines the type of the Start trigger
        //! @param[in]	nStartEnableAtStart
        //! @param[in]	nStartTriggerMessung
        //! @param[in]  nStartTriggerSetTTL
        //! @param[in]	nStartTriggerTTLKlemme
        //! @param[in]	nStartTriggerTTLZustand
        //! @param[in]	nStartTriggerTTLFlanke
        //! @param]in]	nStopTriggerAktiv			defines whether the lower stop-trigger will be used or not
        //! @param]in]	dStopSchwellwert1			defines the first threshold of the stop trigger
        //! @param]in]	dStopSchwellwert2			defines the second threshold of the stop trigger
        //! @param]in]	nStopTriggerTyp				defines the type of the stop trigger
        //! @param]in]	nStopEnableAtStart
        //! @param]in]	nStopTriggerMessung
        //! @param]in]	nStopTriggerSetTTL
        //! @param]in]	nStopTriggerTTLKlemme
        //! @param]in]	nStopTriggerTTLZustand
        //! @param]in]	nStopTriggerTTLFlanke		defines which edge of a passed TTL terminal will generate a trigger event (1=rising; 0=falling)
        //! @param]in]	nRetriggerbar				defines whether the trigger will be reset when generated or not
        //! @param[out]	AOIndexInChannelsRTList		receives the index within the realtime list
        //!
        //! @return		    int		; Error-Code: 0 = No Error; -1 = Windws-Error; other = Driver-Error
        unsafe int Realtime_PrepareTriggerEntry(uint nChannelListEntry, uint nStartTriggerAktiv, double dStartSchwellwert1, double dStartSchwellwert2, uint nStartTriggerTyp, uint nStartEnableAtStart, uint nStartTriggerMessung, uint nStartTriggerSetTTL, uint nStartTriggerTTLKlemme, uint nStartTriggerTTLZustand, uint nStartTriggerTTLFlanke, uint nStopTriggerAktiv, double dStopSchwellwert1, double dStopSchwellwert2, uint nStopTriggerTyp, uint nStopEnableAtStart, uint nStopTriggerMessung, uint nStopTriggerSetTTL, uint nStopTriggerTTLKlemme, uint nStopTriggerTTLZustand, uint nStopTriggerTTLFlanke, uint nRetriggerbar, uint* AOIndexInChannelsRTList);

        //! @brief Uses passed struct to setup realtime filter for given ChannelListIndex
        //!
        //! The Driver will write the new filter arguments in global stucture pF of Bedienung class 
        //! with respect to the passed ChannelListEntry. Setting the RT filter for a ALL ChannelListEntries no IndexInChannelsRTList is needed anymore.
        //! The index entry in the Channel-List, the passed Index refers to, has to be configured as system RT function.		 
        //! the passed IndexINChannelsRTList will be incremented and gives the calling application 
        //! the possibility to use it in the further process..
        //! 
        //! @param[in]	AIChannelListEntry			ChannelList Index where the change will be done
        //! @param[out]	AOIndexIndChannelsRTList	receives the index within the realtime list
        //!
        //! @return		int		; 0 = No Error; -1 = Windws-Error; other = Driver-Error
        unsafe int Realtime_PrepareFilterEntry(uint AIChannelListEntry, uint AIFilterMode, uint AIFilterOrder, double* AICoefficients, double AIOutputGain, uint* AOIndexIndChannelsRTList);

        //! @brief Uses passed struct to setup realtime PID for given ChannelListIndex
        //!
        //! The Driver will write the new PID arguments in global stucture pP of Bedienung class 
        //! with respect to the passed ChannelListEntry. Setting the RT PID for a ALL ChannelListEntries no IndexInChannelsRTList is needed anymore.
        //! The index entry in the Channel-List, the passed Index refers to, has to be configured as system RT function.		 
        //! the passed IndexINChannelsRTList will be incremented and gives the calling application 
        //! the possibility to use it in the further process..
        //! 
        //! @param[in]	nChannelListEntry		ChannelList Index where the change will be done
        //! @param[out]	AOIndexInChannelsRTList	receives the index within the realtime list
        //!
        //! @return		int		; 0 = No Error; -1 = Windws-Error; other = Driver-Error
        unsafe int Realtime_PreparePIDEntry(uint nChannelListEntry, double dPAnteil, double dIAnteil, double dDAnteil, uint nReglerArt, double Gain, double dSollwert, double dMinValue, double dMaxValue, uint nDAKanal, double nSampleFreq, uint* AOIndexInChannelsRTList);

        //! @brief Modifies PID parameters for running measurement
        //!
        //! Only for an Channel, that is configured as RT PID can a new PID parameterset be transmitted to the FPGA
        //! The PID parameters were accepted and the ringbuffer was emptied. Warning: A way to transmit more than one
        //! parameters set at the same time is not intended and causes an error (used to calibrate settling behavior).
        //! THE RIGHT WAY TO PROCEED: AFTER THE FIRST SET WAS CALLED, WAIT FOR "real" DATA IN THE BUFFER!
        //! The index entry in the Channel-List, the passed Index refers to, has to be configured as system RT function.	
        //! 
        //! @param[in]	nChannelListEntry		ChannelList Index where the change will be done. An RT Trigger Must be Configured
        //! @param[in]	AIRealtimelistindex		Index within RT Parameterlist has to be known and has to be stored in RT Trigger Configuration
        //! @param[in]	AIPAnteil               PID's P-arm paramter, when <= 1 unused
        //! @param[in]	AIIAnteil				PID's I-arm paramter, when <= 1 unused
        //! @param[in]	AIDAnteil				PID's D-arm paramter, when <= 1 unused
        //!
        //! @return		int		; 0 = No Error; -1 = Windws-Error; other = Driver-Error
        int Realtime_ChangePIDEntry_PID(uint nChannelListEntry, uint AIRealtimelistindex, double AIPAnteil, double AIIAnteil, double AIDAnteil);

        //! @brief Modifies Nominal Value of PID's set point for running measurement
        //!
        //! Only for an Channel, that is configured as RT PID can a new PID parameterset be transmitted to the FPGA
        //! The Nominal value parameter was accepted and the ringbuffer was emptied. 
        //! THE RIGHT WAY TO PROCEED: AFTER THE FIRST SET WAS CALLED, WAIT FOR "real" DATA IN THE BUFFER!
        //! The index entry in the Channel-List, the passed Index refers to, has to be configured as system RT function.	
        //! 
        //! @param[in]	nChannelListEntry		ChannelList Index where the change will be done. An RT Trigger Must be Configured
        //! @param[in]	AIRealtimelistindex		Index within RT Parameterlist has to be known and has to be stored in RT Trigger Configuration
        //! @param[in]	AINominalValue          PID's Set-Point parameter, electrical Value as Double
        //!
        //! @return		int		; 0 = No Error; -1 = Windws-Error; other = Driver-Error
        int Realtime_ChangePIDEntry_NominalValue(uint nChannelListEntry, uint AIRealtimelistindex, double AINominalValue);

        //! @brief Uses passed struct to setup realtime FFT for given ChannelListIndex
        //!
        //! The Driver will write the new filter arguments in global stucture pFFT of Bedienung class 
        //! with respect to the passed ChannelListEntry. Setting the RT FFT for a ALL ChannelListEntries no IndexInChannelsRTList is needed anymore.
        //! The index entry in the Channel-List, the passed Index refers to, has to be configured as system RT function.		 
        //! the passed IndexINChannelsRTList will be incremented and gives the calling application 
        //! the possibility to use it in the further process..
        //! 
        //! @param[in]	nChannelListEntry		ChannelList Index where the change will be done
        //! @param[out]	AOIndexInChannelsRTList	receives the index within the realtime list
        //!
        //! @return		int		; 0 = No Error; -1 = Windws-Error; other = Driver-Error
        unsafe int Realtime_PrepareFFTEntry(uint nChannelListEntry, uint nAnzahlPunkte, uint nSpektrum, double dGain, uint nFensterFunktion, double dParameter, uint* AOIndexInChannelsRTList);

        //! @brief Reads out FFT values
        //!
        //! Reads actual FFT calculated Values out of the driver.
        //! 
        //! @param[in]		nChannelListEntry       channelList Index where the change will be done
        //! @param[in]		nNumberOfValues			number of values availible in the buffer can be known by calling CT_GetNumberOfValues
        //! @param[in,out]	FFTData					Pointer to a Array of nNumberOfValues uint32 size; Arry where the values will be copied to
        //! @param[in,out]	nNumberOfValues			Length of FFTData in Byte (multiple of 4); no other use are suppported!
        //!
        //! @return		int		; Error-Code: 0 = No Error; -1 = Windws-Error; other = Driver-Error
        unsafe int Realtime_FFT_ReadData(uint nChannelListEntry, double* FFTData, uint* nNumberOfValues);
        #endregion

        #region vUART
        /// <summary>
        /// The baud rate is read through a pointer and written by value, per channel.
        /// </summary>
        unsafe int vUART_GetBaudRate(uint nChannel, uint* nBaudRate);
        int vUART_SetBaudRate(uint nChannel, uint nBaudRate);
        /// <summary>
        /// Flush takes a timeout as a uint.
        /// </summary>
        int vUART_Flush(uint nChannel, uint nTimeout);
        /// <summary>
        /// The enabled state crosses as a uint, not as a Boolean.
        /// </summary>
        unsafe int vUART_GetState(uint nChannel, uint* bIsEnabled);
        int vUART_SetState(uint nChannel, uint bIsEnabled);
        /// <summary>
        /// vUART_Read takes a pointer to a pointer, so the callee can set the caller's buffer
        /// pointer itself rather than only filling memory. nLength is passed by pointer in both
        /// read and write.
        /// </summary>
        unsafe int vUART_Read(uint nChannel, sbyte** bInStringBuffer, uint* nLength, uint nTimeout);
        unsafe int vUART_Write(uint nChannel, sbyte* bOutStringBuffer, uint* nLength, uint nTimeout);
        /// <summary>
        /// The RX and TX availability checks each answer through a Boolean pointer.
        /// </summary>
        unsafe int vUART_RX_Avail(uint nChannel, Boolean* bRXAvail);
        unsafe int vUART_TX_Avail(uint nChannel, Boolean* bTXAvail);
        /// <summary>
        /// Single characters move as sbyte, read through a pointer and written by value.
        /// </summary>
        unsafe int vUART_ReadChar(uint nChannel, sbyte* cRX);
        int vUART_WriteChar(uint nChannel, sbyte cTX);
        #endregion

        #region ADProperties

        /// <summary>
        /// The properties pass as raw pointers to an unmanaged structure, read by GetProperties and
        /// replaced by SetProperties.
        /// </summary>
        unsafe measurement.MeasurementDeviceProperties* GetProperties();
        unsafe void SetProperties(measurement.MeasurementDeviceProperties* AIProperties);
        /// <summary>
        /// The settings are returned as a raw pointer, not as a copy.
        /// </summary>
        unsafe settings.cSettings* GetSettings();
        /// <summary>
        /// Both rates are returned directly as double, with no status.
        /// </summary>
        double GetRecTCPRate();
        double GetRecRTFRate();
        #endregion

        
    }

    #endregion
}
