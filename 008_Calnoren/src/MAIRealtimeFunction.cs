/*
 * Holds the settings of real-time processing functions attached to one measurement channel of a
 * device. A common base keeps the device, the channel and the entry id used to address the
 * function later, and each derived class stores its own setup. Filter objects are built either
 * from design parameters through DesignIIR or DesignFIR, or from ready coefficients. Trigger, FFT
 * and PID objects copy their arguments into setup fields, then call Apply. ChangeNominalValue
 * addresses an entry afterwards by the channel's list number plus m_UnmanagedRealtimeListEntry.
 */
using System;

namespace Calnoren
{
    public class MAIRealtimeFunctionBase
    {
        internal MAIDevice m_Device;
        internal MAIMeasurementChannelAD m_Channel;
        /// <summary>
        /// Starts at 0. ChangeNominalValue passes it, together with the channel's list number, to
        /// address this function's entry.
        /// </summary>
        internal UInt32 m_UnmanagedRealtimeListEntry = 0;

        internal MAIRealtimeFunctionBase(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel)
        {
            m_Device = AIDevice;
            m_Channel = AIChannel;
        }
    }

    public partial class MAIRealtimeFunctionFilter : MAIRealtimeFunctionBase
    {
        /// <summary>
        /// Records whether the filter is IIR or FIR. The design constructors each fix it, while the
        /// coefficient constructor takes it from the caller.
        /// </summary>
        internal FilterMode m_FilterType;
        internal UInt32 m_uiOrder;
        /// <summary>
        /// Public and holding the caller's array reference, so later changes to that array are seen
        /// through this field.
        /// </summary>
        public double[] m_a_dCoefficents;
        public double m_dOutputGainFactor;

        /// <summary>
        /// Designs an IIR filter from band edges, passband and stopband figures, design method and
        /// order. Unlike the coefficient constructor, it checks no arguments itself.
        /// </summary>
        public MAIRealtimeFunctionFilter(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel,
                                            FilterType AIFilterTyp, double AISampleRate,
                                            double AICutoffFreqLow, double AICutoffFreqHigh,
                                            bool AINormalizedFrequencies, double AIPassabsorbtion,
                                            double AIStopbandattenuation, IIRFilterDesign AIDesignMethod, UInt32 AIOrder)
            : base(AIDevice, AIChannel)
        {
            // The mode is recorded before the design call runs.
            m_FilterType = FilterMode.IIR;
            DesignIIR(AIFilterTyp, AISampleRate, AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies,
                    AIPassabsorbtion, AIStopbandattenuation, AIDesignMethod, AIOrder);
        }

        public MAIRealtimeFunctionFilter(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel,
                                            FilterType AIFilterTyp, double AISampleRate,
                                            double AICutoffFreqLow, double AICutoffFreqHigh,
                                            bool AINormalizedFrequencies, UInt32 AIOrder,
                                            FIRWindow AIFilterWindow, double AIWindowParameter,
                                            bool AIScalePassband)
            : base(AIDevice, AIChannel)
        {
            m_FilterType = FilterMode.FIR;
            DesignFIR(AIFilterTyp, AISampleRate, AICutoffFreqLow, AICutoffFreqHigh,
                        AINormalizedFrequencies, AIOrder, AIFilterWindow, AIWindowParameter, AIScalePassband);
        }

        /// <summary>
        /// Takes precomputed coefficients instead of designing them. The checks run after the base
        /// constructor has stored device and channel, but before any filter field is set.
        /// </summary>
        public MAIRealtimeFunctionFilter(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel, FilterMode AIFilterMode,
                                        double[] AICoefficents, double AIOutputGainFactor, UInt32 AIOrder)
            : base(AIDevice, AIChannel)
        {
            if (AIDevice == null)
                throw new ArgumentNullException("AIDevice");
            if (AIChannel == null)
                throw new ArgumentNullException("AIChannel");
            // An invalid channel raises a device-operation exception through the static Throw
            // helper, not an argument exception.
            if (!AIChannel.IsValid)
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");
            if (AICoefficents == null)
                throw new ArgumentNullException("AICoefficients");
            m_a_dCoefficents = AICoefficents;
            m_uiOrder = AIOrder;
            m_FilterType = AIFilterMode;
            m_dOutputGainFactor = AIOutputGainFactor;
        }
    }

    public partial class MAIRealtimeFunctionTrigger : MAIRealtimeFunctionBase
    {
        internal RealtimeSetupTrigger m_StartSetup;
        internal RealtimeSetupTrigger m_StopSetup;
        internal bool m_bReTrigger;

        internal MAIRealtimeFunctionTrigger(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel,
                                            RealtimeSetupTrigger AIStartTriggerSetup, RealtimeSetupTrigger AIStopTriggerSetup,
                                            bool AIReTrigger)
            : base(AIDevice, AIChannel)
        {
            if (AIDevice == null)
                throw new ArgumentNullException("AIDevice");
            if (AIChannel == null)
                throw new ArgumentNullException("AIChannel");
            if (!AIChannel.IsValid)
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");

            m_StartSetup = AIStartTriggerSetup;
            m_StopSetup = AIStopTriggerSetup;
            m_bReTrigger = AIReTrigger;
            // Apply is called last, once every field holds the constructor arguments.
            Apply();
        }
        
    }

    public partial class MAIRealtimeFunctionFFT : MAIRealtimeFunctionBase
    {
        internal RealtimeSetupFFT m_Setup;

        internal MAIRealtimeFunctionFFT(MAIDevice AIDevice, MAIMeasurementChannelAD AICHannel,
                                        FFTPoints AIAnzahlFFTPunkte, FFTSpektrum AIErgebnisSpektrum,
                                        double AIGain, FIRWindow AIFIRFensterFunktion,
                                        double  AIKaiserWindowParameterBeta)
            : base(AIDevice, AICHannel)
        {
            if (AIDevice == null)
                throw new ArgumentNullException("AIDevice");
            if (AICHannel == null)
                throw new ArgumentNullException("AIChannel");
            if (!AICHannel.IsValid)
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");

            // Each argument is copied into one field of m_Setup before Apply runs.
            m_Setup.AnzahlPunkte = AIAnzahlFFTPunkte;
            m_Setup.Spektrum = AIErgebnisSpektrum;
            m_Setup.Gain = AIGain;
            m_Setup.FensterFunktion = AIFIRFensterFunktion;
            m_Setup.KaiserWindowParameterBeta = AIKaiserWindowParameterBeta;

            Apply();
        }

    }

    public partial class MAIRealtimeFunctionPID : MAIRealtimeFunctionBase
    {
        internal RealtimeSetupPID m_Setup;
        internal UInt32 m_OutputchannelNumber;

        internal MAIRealtimeFunctionPID(MAIDevice AIDevice, MAIMeasurementChannelAD AICHannel,
                                        double AIPAnteil, double AIIAnteil, double AIDAnteil, PIDControllerType AIReglerArt,
                                        double AIGain, double AISollwert, double AIMinValue, double AIMaxValue,
                                        UInt32 AIDAKanalNummer, double AISampleFreq)
            : base(AIDevice, AICHannel)
        {
            if (AIDevice == null)
                throw new ArgumentNullException("AIDevice");
            if (AICHannel == null)
                throw new ArgumentNullException("AIChannel");
            if (!AICHannel.IsValid)
                MAIDeviceOperationFailedException.Throw("Managed_MeasurechannelNotAvailable");

            m_Setup.PAnteil = AIPAnteil;
            m_Setup.IAnteil = AIIAnteil;
            m_Setup.DAnteil = AIDAnteil;
            m_Setup.ReglerArt = AIReglerArt;
            m_Setup.Gain = AIGain;
            m_Setup.Sollwert = AISollwert;
            m_Setup.MinValue = AIMinValue;
            m_Setup.MaxValue = AIMaxValue;
            // The output channel number is kept beside the setup in its own field, not inside
            // m_Setup.
            m_OutputchannelNumber = AIDAKanalNummer;
            m_Setup.SampleFrequenz = AISampleFreq;

            Apply();
        }

        public void ChangeNominalValue(double AINewSollwert)
        {
            // Sends the new value straight to the unmanaged device, and CheckErrorCode turns the
            // returned code into an exception. m_Setup is not updated, so it keeps the value given
            // at construction.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.Realtime_ChangePIDEntry_NominalValue((UInt32)this.m_Channel.m_ChannelListNumber, m_UnmanagedRealtimeListEntry, AINewSollwert));
        }
    }
}
