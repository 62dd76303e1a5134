using System.Runtime.InteropServices;
using System.IO.MemoryMappedFiles;
using System.Timers;



using System.Resources;


using Mono.Posix;

namespace Calnoren
{
    /// <summary>
    /// Trigger mode of external trigger signal applied to the trigger port.
    /// </summary>
    public enum ExternTriggerMode
    {
        Disabled            =  0, //!< Disabled 
        Start               =  1, //!< Start only mode 
        Clock               =  2, //!< Clock mode 
        SuspendResume       =  3, //!< Pause and resume 
        StartAndClock       =  4  //!< Start and clock mode 
    }

	/// <summary>
	/// IEPE mode and coupling of an analog input channel.
	/// </summary>
	public enum IEPEMode
    {
	 /// <summary>
     /// DC mode in differential configuration.
     /// </summary>
     DC_Diff_IEPE_off		= 1							,       
	 
     /// <summary>
     /// DC in single ended configuration
     /// </summary>
     DC_SE_IEPE_off		= 0								,
     
     /// <summary>
     /// For IEPE sensors (AC mode). In this configuration
     /// the measurement channel negative port is connected
     /// to the device earth.
     /// </summary>
     AC_SE_IEPE_on			= 3 	,                      
         
     /// <summary>
     /// This mode enables AC coupled inputs.
     /// </summary>
     AC_SE_IEPE_off=2
    }

	/// <summary>
	/// Gain factor of amplifier. The MAI device family provides amplifiers 
	/// to increase small signals. The following factors are possible.
	/// </summary>
	public enum GainFactor
    {
        at=-1,      //!< also at-mux 
        Disabled=0, //!<  amplifriers are disabled 
        x2=1,       //!< amplifier factor 2 
        x4=2,       //!< amplifier factor 4 
        x8=3,       //!< amplifier factor 8 
        x16=4,      //!< amplifier factor 16 
        x32=5
    }; // amplifier factor 32

	/// <summary>
	/// This enum provides four different resolutions in case the counter mode is 
	/// set to be of type MAI.FrequencyCounter
	/// </summary>
	public enum FrequencyCounterResolution
	{
       _1Hz  = 0,
       _10Hz = 1,
       _100Hz = 2,
       _1000Hz = 3
	};
	/// <summary>
	/// This enum is a list of all available FFT points.
	/// </summary>
	public enum FFTPoints
	{
        _512 = 0,
        _1024 = 1,
        _2048 = 2,
        _4096 = 3
    }; 

	/// <summary>
	/// This enum provides a list of different spektrum analysis settings in case the FFT output
	/// is used.
	/// </summary>
	public enum FFTSpektrum 
    { 
        Betrag = 0,
        RMS = 1,
        Power = 2,
        Phase = 3
    };

	
	/// <summary>
	/// This enum defines the differnt user scaling modes to 
	/// set to convert the raw signal values to the corresponding 
	/// physical values. Natively measured values are voltage or units.
	/// </summary> 
	public enum AD_UserScalingMode 
    { None=0, Linear=1, Thermistor=3 }; 

	/// <summary>
	/// This enum defines the output range of the DA converter.
	/// </summary>
	public enum DARange		{ Unipolar= 0, Bipolar = 1 };

	
	
	
	
	
	
	/// <summary>
	/// This enum defines the special modes MAI devices are able to use for a 
	/// counter hardware reset.
	/// </summary>
	public enum HardwareResetMode
    {
       
    Disabled=0,
    Level=1, //erweitert
    LevelExtended =2, //erweitert
    Edge= 3 //erweitert
    };

    /// <summary>
    /// Bounce suppression of the counter inputs.
    /// </summary>
    public enum CounterBounceSuppression
    {
        cbs500kHz=1,
        cbs10MHz=0
    };


    /// <summary>
    /// Additional Hardware modules.
    /// </summary>
    public enum HWExtension : int
    {
        Zaehlerupgrade                  = 0,  // counter upgrade
        UpDown_Counter                  = 1,  // Up/Down counter
        PWM_Ausgabe                     = 2,  // PWM outputs
        PWM_Karte                       = 3,  // PWM outputs and counter
        DA_Wandler                      = 4, //Digital to Analog converter
        MultiplexerUeberspannungsschutz = 5, // multiplexer surge protection
        DualWandler                     = 8, //High speed dual attachment
        Zeitstempel                     = 9, // time stamp
        TTL_Bitweise                    = 10, // TTL bitwise output
        Coprozessor_56307               = 11, // Coprozessor DSP56307
        Coprozessor_56311               = 12, // Coprozessor DSP56311
        Inkrementalzaehler              = 13, // incremental extension
        RegeneratorAutomotiv            = 14, // Regenerator (automotive)
        MH_Zaehlererweiterung            = 15, // 4 channel count. extension used in autofasern
        SSI_Schnittstelle               = 16, // SSI interface
        Thermoelementanschluss_8Kanal   = 17, // Termocouple extension for 8 channels 
        _32Bit_Zaehler                  = 18, // 32 bit counter
        IEPE_Einspeisung                = 19 // IEPE module for 8 diff. channels 
    };



}
