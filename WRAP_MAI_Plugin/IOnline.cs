/*
 * Declares the real-time processing that can be attached to a measurement channel: FIR and IIR
 * filters, an FFT analyzer, a start/stop trigger and a PID controller. Each attaching call takes
 * the reference returned when the channel was added to a channel list, and returns a further
 * reference for the attached function. The two PID_Change calls take that controller reference to
 * change an existing controller. Enumerated choices cross this interface as plain ints.
 */
namespace WRAP_MAI_Plugin
{
    public interface IOnline
    {
        void DigitalFilter_FIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, int FilterWindowType, double FilterWindowParameter, bool ScalePassband, out object OnlineFunctionReference);
        void DigitalFilter_IIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, double PassAbsorbtion, double StopBandAttenuation, int DesignMethod, out object OnlineFunctionReference);
        void FFT_Analyzer(object MeasurementChannelReference, int NumberOfFFTPoints, int ResultingSpectrum, double Gain, int FIRWindowFunction, double KaiserWindowParameterBeta, out object OnlineFunctionReference);
        /// <summary>
        /// The start and stop halves take the same series of ten parameters, so a change to one
        /// half's list must be mirrored in the other; ReTrigger comes last and belongs to neither.
        /// </summary>
        void OnlineTrigger(object MeasurementChannelReference, bool StartTrigger_Aktiv, double StartTrigger_Threshold1, double StartTrigger_Threshold2, int StartTrigger_Type, bool StartTrigger_EnabledAtStart, bool StartTrigger_StartsMeasurement, bool StartTrigger_SetsTTLPin, uint StartTrigger_TTLPin, int StartTrigger_TTLPinInitialState, int StartTrigger_TTLPinTriggeredState, bool StopTrigger_Aktiv, double StopTrigger_Threshold1, double StopTrigger_Threshold2, int StopTrigger_Type, bool StopTrigger_EnabledAtStart, bool StopTrigger_StartsMeasurement, bool StopTrigger_SetsTTLPin, uint StopTrigger_TTLPin, int StopTrigger_TTLPinInitialState, int StopTrigger_TTLPinTriggeredState, bool ReTrigger, out object OnlineFunctionReference);
        void PID_ChangeNominalValue(object OnlineFunctionPIDControllerReference, double NominalValue);
        void PID_ChangeParameter(object OnlineFunctionPIDControllerReference, double P, double I, double D);
        void PID_Controller(object MeasurementChannelReference, double P, double I, double D, int ControllerType, double Gain, double NominalValue, double MinValue, double MaxValue, uint DA_OutputChannel, double SampleRate, out object OnlineFunctionReference);
    }
}
