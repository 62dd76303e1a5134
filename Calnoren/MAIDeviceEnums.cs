using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// Hardware extensions for MC hardware
    /// </summary>
    public enum HWExtension
    {
        Zaehlerupgrade = 0,
        UpDown_Counter = 1,
        PWM_Ausgabe = 2,
        PWM_Karte = 3,
        DA_Wandler = 4,
        MultiplexerUeberspannungsschutz = 5,
        DualWandler = 8,
        Zeitstempel = 9,
        TTL_Bitweise = 10,
        Coprozessor_56307 = 11,
        Coprozessor_56311 = 12,
        Inkrementalzaehler = 13,
        RegeneratorAutomotiv = 14,
        MH_Zaehlererweiterung = 15,
        SSI_Schnittstelle = 16,
        Thermoelementanschluss_8Kanal = 17,
        _32Bit_Zaehler = 18,
        IEPE_Einspeisung = 19
    }

    /// <summary>
    /// Determines the PGA gain value to be used on an analog channel
    /// </summary>
    public enum GainFactor 
    {
        ps = -1,
        x32 = 5,
        x16 = 4,
        x8 = 3,
        x4 = 2,
        x2 = 1,
        Disabled = 0
    }

    /// <summary>
    /// Should be thought of more like a set of flags rather than an enumeration to be used in a exclusive or.
    /// For example you may set "CounterModeUpDownCounter" and "CounterModeIncremental" in your "MeasurementChannelList" or "MAIChassis".
    /// 
    /// You should at least set one of the following "CounterModeImpulseCounter", "CounterModeFrequencyCounter", "CounterModePeriodCounter", "CounterModePulseWidthCounter"
    /// Only use one of the following "CounterModeUpDownCounter", "CounterModeIncremental" or explicitly use "CounterModeUpDownCounter" instead of "CounterModeUpDownOrIncremental"
    /// 
    /// Every hardware implementation is different from each other, you can therefore simulate counter mode behaviour via software through different counter modes.
    /// </summary>
    [Flags]
    public enum CounterMode : uint
    {
        /// <summary>
        /// Plain counter mode, unspecified.
        /// </summary>
        UNDEFINED = 0b000000000,

        /// <summary>
        /// generates reset pulses for a synchronous serial interface (13 Bit/per/ch)
        /// </summary>
        AUDIO_CARD_TTL = 0b100000000,

        /// <summary>
        /// special counter mode
        /// </summary>
        INCEEXTFLOWRATE = 0b010000000,

        /// <summary>
        /// special counter mode
        /// </summary>
        INCEEXTTIMESTAMP = 0b001000000,

        UPDOWNCOUNTER = 0b000100000,

        /// <summary>
        /// typical quadrature counter mode, the direction of the counter depends on the order
        /// of the incoming impulses of each channel, the counting direction depends on the encoder state
        /// at the time of a zero cross event
        /// </summary>
        INCREMENTALCOUNTER = 0b000010000,

        /// <summary>
        /// Pulsewidth counter mode returns the pulse duration within the counting gate.
        /// Maximum measurable time is 42 seconds with a resolution of 10 ns.
        /// </summary>
        PULSEWIDTHCOUNTER = 0b000001000,

        /// <summary>
        /// Counter mode in which the amount of time passed between two valid edges is returned.
        /// Maximum measurable time is 42 seconds with real time clock.
        /// </summary>
        PERIODCOUNTER = 0b000000100,

        /// <summary>
        /// Counter mode resulting in the frequency of the input signal whenever the gate signal is true.
        /// </summary>
        FREQUENCYCOUNTER = 0b000000010,

        /// <summary>
        /// Counter mode is basically counting the given impulses within a given time frame or trigger.
        /// Maximum pulses per seconds is 30MHz (with MAI hardware)
        /// </summary>
        IMPULSECOUNTER = 0b000000001
    }

    /// <summary>
    /// determines the resolution and the maximum number of impulses to be print in the stream.
    /// Default is 100ns, the enumeration has impact typically only on the impulse counter.
    /// </summary>
    public enum CounterResolution : int
    {
        LessOrEqual20ns = 1,
        Default100ns = 0,
        UNDEFINED = -1
    }

    /// <summary>
    /// Counter bounce suppression value
    /// </summary>
    public enum CounterBounceSuppression : int
    {
        cbs500kHz = 1,
        cbs10MHz = 0
    }

    /// <summary>
    /// Whenever a channel is in a counter mode that does require a reset process (thus is a mode containing a counter)
    /// this enumeration decides when and how a reset has to performed.
    /// </summary>
    public enum HardwareResetMode : int
    {
        Edge = 3,
        LevelExtended = 2,
        Level = 1,
        Disabled = 0
    }

    /// <summary>
    /// External TriggerModes for e.g. board particular hardware extensions (this does not work per channel but per Device).
    /// or in combination the particular counter modes. No trigger should be specified whenever no hardware specials or
    /// counter modes tht do depend on any trigger.
    /// </summary>
    public enum ExternTriggerMode : int
    {
        StartAndClock = 4,
        SuspendResume = 3,
        Clock = 2,
        Start = 1,
        Disabled = 0
    }

    /// <summary>
    /// meta data update rate for counter mode and measurement value related data representation.
    /// Each .NET event raised will contain a call to OnDataReceived.
    /// </summary>
    public enum MetaDataUpdateRate : uint
    {
        /// <summary>
        /// In meta data mode "Ultra Slow" the event and thus the method to access the meta data will only be call twice
        /// after creation of the channel and once whenever a clear counter method has been called.
        /// This mode can be used if you need a static fast software triggered one time refreshed value of no particular interest in its behaviour over time.
        /// </summary>
        UltraSlow,

        /// <summary>
        /// In meta data mode "Slow" the event will be called repetitive but normally 10 times per second,
        /// The repetition rate is determined by the undelying information (in this case, SetConfigurationNumeric with the configuration index "sdrAfrequency"
        /// and a value of 10 times per second to be dispatched to the related scan/buffer thread, or similar).
        /// This mode can be used if you need a static fast software triggered one time refreshed value of no particular interest in its behaviour over time.
        /// </summary>
        Slow,

        /// <summary>
        /// In meta data mode "Fast", the meta data will be refreshed whenever an impulse, period, pulse width or else has been captured in hardware and transferred from 
        /// hardware to software. The refresh rate is normally the same that is applied to the hardware buffer in use (when application specific meta data is required a particular 
        /// portion of the code or driver interface has been adjusted to apply an artificial adjustment of the configuration value).
        ///
        /// </summary>
        Fast,

        /// <summary>
        /// In meta data mode, the meta data is refreshed as in mode "Fast", but cut down to a particular "ticks in time" rate.
        /// This mode is designed in particular to serve needs of standard audio cards with relative low impulse rates.
        /// </summary>
        OnceAfter20Ticks,

        /// <summary>
        /// In meta data mode, the meta data is refreshed as in mode "Fast", but cut down to a particular "ticks in time" rate.
        /// This mode is designed in particular to serve needs of standard audio cards with relative low impulse rates.
        /// </summary>
        OnceAfter40Ticks
    }

    /// <summary>
    /// Decides when the counter impulses have to be read or counted in the impulse counter (and potentially other counter)
    /// </summary>
    public enum SignalConditioning
    {
        Level,
        Edges
    }

    /// <summary>
    /// Determines how a resetting of all counters upon e.g. "SampleAndClearAll" (depends on meta data update rate) will be performed.
    /// </summary>
    public enum SoftwareResetMode : uint
    {
        ClearCounter = 1,
        OctetOfCounterState = 0
    }

    /// <summary>
    /// Resolution of the frequency and or period/pulsewidth counter mode
    /// </summary>
    public enum FrequencyCounterResolution : int
    {
        _1000Hz = 3,
        _100Hz = 2,
        _10Hz = 1,
        _1Hz = 0,
    }

    /// <summary>
    /// Result scaling mode
    /// </summary>
    public enum AD_UserScalingMode : int
    {
        Thermistor = 3,
        Linear = 1,
        None = 0,
        APPLY_PEAKFLOW_SCALING = Thermistor,
        APPLY_LINEAR_DATA_SCALING = Linear
    }

    /// <summary>
    /// Polarity of an AD channel's input connection
    /// </summary>
    public enum AD_Polarity : uint
    {
        BIPOLAR = 1,
        UNIPOLAR = 0
    }

    /// <summary>
    /// IEPE hardware support for AD channel configuration
    /// </summary>
    public enum IEPEMode : int
    {
        AC_SE_IEPE_on = 3,
        AC_SE_IEPE_off = 2,
        DC_Diff_IEPE_off = 1,
        DC_SE_IEPE_off = 0
    }

    /// <summary>
    /// Analog channel input range control (where supported)
    /// </summary>
    public enum DARange: int
    {
        Bipolar = 1,
        Unipolar = 0
    }

    /// <summary>
    /// Define the digital filter type in respect to FIR or IIR
    /// </summary>
    public enum FilterMode
    {
        IIR = 1,
        FIR = 0
    }

    /// <summary>
    /// Define the IIR frequency response fo the filter
    /// </summary>
    public enum IIRFilterDesign
    {
        BESSEL = 4,
        ELLIPTIC = 3,
        CHEBYSHEV_T2 = 2,
        CHEBYSHEV_T1 = 1,
        BUTTERWORTH = 0
    }

    /// <summary>
    /// Define the FIR signal processing design method. Requested frequency response versus equiripple.
    /// Hint: Design Method Window improved with implementation of hardware filters.
    /// </summary>
    public enum FIRFilterDesign
    {
        EQUIRIPPLE = 1,
        WINDOW = 0
    }

    /// <summary>
    /// Define the FIR frequency response window function type.
    /// </summary>
    public enum FIRWindow
    {
        Flat_Top = 10,
        Blackman_Nuttall = 9,
        Blackman_Harris = 8,
        Triangular = 7,
        Dolph_Tschebytschow = 6,
        Bartlett = 5,
        Kaiser = 4,
        Blackman = 3,
        Hamming = 2,
        Hanning = 1,
        Rectangular = 0
    }

    /// <summary>
    /// Define the digital filter type
    /// Please refer to the signal extension models for any particular implementation details
    /// </summary>
    public enum FilterType
    {
        LOWPASS = 0,
        HIGHPASS = 1,
        BANDPASS = 2,
        BANDSTOP = 3,
    }

    /// <summary>
    /// Define the digital filter mode behaviour
    /// Please refer to the signal extension models for any particular implementation details
    /// </summary>
    public enum DFFilterResponse
    {
        Classic = 0,
        LowGroupDelay = 1
    }

    /// <summary>
    /// Define the resolution of the FFT process
    /// </summary>
    public enum FFTPoints
    {
        _512 = 0,
        _1024 = 1,
        _2048 = 2,
        _4096 = 3
    }

    /// <summary>
    /// Define the FFT mode
    /// </summary>
    public enum FFTSpektrum
    {
        Betrag = 0,
        RMS = 1,
        Power = 2,
        Phase = 3
    }

    /// <summary>
    /// List of parameters subject to the GetParameter or SetParameter methods of counter mode channel implementations.
    /// </summary>
    /// <remarks>Please refer to the signal extension or counter mode channel specific documentation for any particular implementation limitation/done at time of beta software version</remarks>
    public enum CounterParameter
    {
        /// <summary>
        /// Counter mode resolution parameter (this is a unit-less parameter)
        /// </summary>
        RESOLUTION = 0,
        /// <summary>
        /// Counter mode compare bit width parameter
        /// </summary>
        COMPAREBITWIDTH = 1,
        /// <summary>
        /// Counter preset value (not to be mixed up with the counter reset values at startup)
        /// </summary>
        PRESETVALUE = 2,
        /// <summary>
        /// Impulse direction setting for incremental and up down counter mode
        /// </summary>
        IMPULSEDIRECTION = 3,
        /// <summary>
        /// Incoming signal edge configuration (specially for incremental counter)
        /// <remarks>
        /// can be set to:
        /// 0 = 4X
        /// 1 = 2X (only rising edges)
        /// 2 = 2X (only falling edges)
        /// 3 = X
        /// 4 = 4X (Type2)
        /// </remarks>
        /// </summary>
        SIGNALEDGE = 4,
        /// <summary>
        /// True on injection of impulses for each edge for pulse width and period measurements
        /// </summary>
        EACHPERIOD = 5,
        /// <summary>
        /// Software reset setting (see SoftwareResetMode for parameter description)
        /// </summary>
        SOFTWARERESET = 6,
        HARDWARERESETMODE = 7,
        
        HARDWARERESETEDGE = 8, 
        INCREMENTINTERPOLATION = 9, 
        RESOLUTIONFREQUENCY = 10,
        RESOLUTIONINCTIMESTAMP = 11
    }

    /// <summary>
    /// Stream segment types and sizes the fifo parser reports for its channels
    /// </summary>
    internal static class MAIGlobalConstants
    {
        internal const uint STREAM_SEGMENT_TYPE_TTL = 1;
        internal const uint STREAM_SEGMENT_TYPE_CT = 2;
        internal const uint STREAM_SEGMENT_TYPE_AD = 3;
        internal const uint STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER = 5;
        internal const uint MEASUREMENT_SEGMENT_SIZE_CT = 4;
        internal const int MEASUREMENT_SEGMENT_SIZE_TTL = 4;
    }

    /// <summary>
    /// IEPE hardware type of a device's AD channels, as the device reports it
    /// </summary>
    public class MAIChannelMode
    {
        public enum IEPEMode : int
        {
            None = 0,
            DspIEPE = 1,
            Audio = 2
        }
    }
}
