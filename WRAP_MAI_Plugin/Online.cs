/*
 * Implements IOnline by forwarding each call to the Realtime object of a channel. Every attaching
 * method first casts the untyped channel reference to MAIMeasurementChannelAD and throws a plain
 * Exception when that fails, so only AD channel references are accepted. The int arguments are
 * cast to the library's enum types; a C# enum cast does not check range, so an out-of-range number
 * is passed on unchanged. The object each Add call returns goes back as OnlineFunctionReference,
 * and the PID_Change methods require such a reference to be a MAIRealtimeFunctionPID.
 */
using System;

using System.ServiceModel;

using Calnoren;

namespace WRAP_MAI_Plugin
{
    public class Online : IOnline
    {
        #region IOnline Members

        /// <summary>
        /// FilterTyp becomes FilterType and FilterWindowType becomes FIRWindow; all other arguments
        /// pass on in the order received.
        /// </summary>
        public void DigitalFilter_FIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, int FilterWindowType, double FilterWindowParameter, bool ScalePassband, out object OnlineFunctionReference)
        {

            // The as cast yields null both for a null reference and for an object of any other
            // type, so one check rejects both.
            MAIMeasurementChannelAD MeasurementChannel = MeasurementChannelReference as MAIMeasurementChannelAD;
            if (MeasurementChannel == null)
            {
                throw new Exception("MeasurementChannelReference invalid.");
            }

            OnlineFunctionReference = MeasurementChannel.Realtime.AddFIRFilter((FilterType)FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder, (FIRWindow)FilterWindowType, FilterWindowParameter, ScalePassband);
        }

        /// <summary>
        /// Unlike the FIR call, FilterOrder moves to the last position in the AddIIRFilter call,
        /// after the attenuation values and the design method; keep that mapping when either
        /// signature changes.
        /// </summary>
        public void DigitalFilter_IIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, double PassAbsorbtion, double StopBandAttenuation, int DesignMethod, out object OnlineFunctionReference)
        {

            MAIMeasurementChannelAD MeasurementChannel = MeasurementChannelReference as MAIMeasurementChannelAD;
            if (MeasurementChannel == null)
            {
                throw new Exception("MeasurementChannelReference invalid.");
            }

            OnlineFunctionReference = MeasurementChannel.Realtime.AddIIRFilter((FilterType)FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, PassAbsorbtion, StopBandAttenuation, (IIRFilterDesign)DesignMethod, FilterOrder);
        }

        /// <summary>
        /// NumberOfFFTPoints and ResultingSpectrum pass as the underlying numbers of FFTPoints and
        /// FFTSpektrum. Whether a value such as 1024 is valid depends on how those enums are
        /// numbered, not on this method.
        /// </summary>
        public void FFT_Analyzer(object MeasurementChannelReference, int NumberOfFFTPoints, int ResultingSpectrum, double Gain, int FIRWindowFunction, double KaiserWindowParameterBeta, out object OnlineFunctionReference)
        {

            MAIMeasurementChannelAD MeasurementChannel = MeasurementChannelReference as MAIMeasurementChannelAD;
            if (MeasurementChannel == null)
            {
                throw new Exception("MeasurementChannelReference invalid.");
            }

            OnlineFunctionReference = MeasurementChannel.Realtime.AddFFTAnalyzer((FFTPoints)NumberOfFFTPoints, (FFTSpektrum)ResultingSpectrum, Gain, (FIRWindow)FIRWindowFunction, (double)KaiserWindowParameterBeta);
        }

        /// <summary>
        /// Forwards all 21 trigger arguments in unchanged order, converting each trigger type to
        /// TriggerType and each TTL pin state to IOBitState; a change in AddTrigger's parameter
        /// order needs the same change here.
        /// </summary>
        public void OnlineTrigger(object MeasurementChannelReference, bool StartTrigger_Aktiv, double StartTrigger_Threshold1, double StartTrigger_Threshold2, int StartTrigger_Type, bool StartTrigger_EnabledAtStart, bool StartTrigger_StartsMeasurement, bool StartTrigger_SetsTTLPin, uint StartTrigger_TTLPin, int StartTrigger_TTLPinInitialState, int StartTrigger_TTLPinTriggeredState, bool StopTrigger_Aktiv, double StopTrigger_Threshold1, double StopTrigger_Threshold2, int StopTrigger_Type, bool StopTrigger_EnabledAtStart, bool StopTrigger_StartsMeasurement, bool StopTrigger_SetsTTLPin, uint StopTrigger_TTLPin, int StopTrigger_TTLPinInitialState, int StopTrigger_TTLPinTriggeredState, bool ReTrigger, out object OnlineFunctionReference)
        {

            MAIMeasurementChannelAD MeasurementChannel = MeasurementChannelReference as MAIMeasurementChannelAD;
            if (MeasurementChannel == null)
            {
                throw new Exception("MeasurementChannelReference invalid.");
            }

            OnlineFunctionReference = MeasurementChannel.Realtime.AddTrigger(StartTrigger_Aktiv, StartTrigger_Threshold1, StartTrigger_Threshold2, (TriggerType)StartTrigger_Type, StartTrigger_EnabledAtStart, StartTrigger_StartsMeasurement, StartTrigger_SetsTTLPin, StartTrigger_TTLPin, (IOBitState)StartTrigger_TTLPinInitialState, (IOBitState)StartTrigger_TTLPinTriggeredState, StopTrigger_Aktiv, StopTrigger_Threshold1, StopTrigger_Threshold2, (TriggerType)StopTrigger_Type, StopTrigger_EnabledAtStart, StopTrigger_StartsMeasurement, StopTrigger_SetsTTLPin, StopTrigger_TTLPin, (IOBitState)StopTrigger_TTLPinInitialState, (IOBitState)StopTrigger_TTLPinTriggeredState, ReTrigger);
        }

        public void PID_ChangeNominalValue(object OnlineFunctionPIDControllerReference, double NominalValue)
        {
            // The type test uses is after the as cast; a null or foreign reference fails the test
            // and throws before Controller is used, so Controller is never null at the call below.
            MAIRealtimeFunctionPID Controller = OnlineFunctionPIDControllerReference as MAIRealtimeFunctionPID;
            if ((OnlineFunctionPIDControllerReference is MAIRealtimeFunctionPID) == false)
            {
                throw new Exception("OnlineFunctionPIDControllerReference invalid.");
            }

            Controller.ChangeNominalValue(NominalValue);
        }

        public void PID_ChangeParameter(object OnlineFunctionPIDControllerReference, double P, double I, double D)
        {
            MAIRealtimeFunctionPID Controller = OnlineFunctionPIDControllerReference as MAIRealtimeFunctionPID;
            if ((OnlineFunctionPIDControllerReference is MAIRealtimeFunctionPID) == false)
            {
                throw new Exception("OnlineFunctionPIDControllerReference invalid.");
            }

            Controller.ChangePIDParameter(P, I, D);
        }

        /// <summary>
        /// Creates the controller whose reference PID_ChangeNominalValue and PID_ChangeParameter
        /// later take. ControllerType becomes PIDControllerType; every other value, including
        /// DA_OutputChannel and SampleRate, passes unchanged.
        /// </summary>
        public void PID_Controller(object MeasurementChannelReference, double P, double I, double D, int ControllerType, double Gain, double NominalValue, double MinValue, double MaxValue, uint DA_OutputChannel, double SampleRate, out object OnlineFunctionReference)
        {

            MAIMeasurementChannelAD MeasurementChannel = MeasurementChannelReference as MAIMeasurementChannelAD;
            if (MeasurementChannel == null)
            {
                throw new Exception("MeasurementChannelReference invalid.");
            }

            OnlineFunctionReference = MeasurementChannel.Realtime.AddPIDController(P, I, D, (PIDControllerType)ControllerType, Gain, NominalValue, MinValue, MaxValue, DA_OutputChannel, SampleRate);
        }

        #endregion
    }
}
