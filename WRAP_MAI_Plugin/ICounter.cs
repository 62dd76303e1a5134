/*
 * Declares the counter operations a plugin offers: creating measurement channels in several
 * counter modes, configuring them through indexed parameters, setting the sample rate and bounce
 * suppression, starting and stopping, and reading values. Each channel creator gives out the new
 * channel as an object reference, and SetParameter and GetParameter accept either that reference
 * or a card ID with a channel-list entry. ReadData yields raw uint arrays, whereas ReadData_Wave
 * yields doubles with a start time T0 and spacing dT.
 */
using System;
namespace WRAP_MAI_Plugin
{
    public interface ICounter
    {
        void StartMeasure(uint CardID);
        void StopMeasure(uint CardID);
        void GetFrequency(uint CardID, out double SampleRate);
        void SetFrequency(uint CardID, double SampleRate);
        void ReadSingleValue(uint CardID, uint ChannelListEntry, out uint SingleValue);
        void GetMeasurementChannelMode(uint CardID, uint MeasurementChannelIndex, out int CounterType);
        void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out int CounterType, out string Name, out string Unit);
        void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint[] Data, out uint NumberOfValuesRead);
        /// <summary>
        /// Each creator from here down yields the channel through MeasurementChannelReference; they
        /// differ only in the mode-specific settings they take.
        /// </summary>
        void PlusewidthCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference);
        void PeriodCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference);
        void IncrementCounter(uint CardID, uint Channel, uint Edge, bool SoftwareReset, uint HWResetMode, uint HWResetEdge, uint InterpolationMode, bool SyncToAD, out object MeasurementChannelReference);
        void ImpulsConter(uint CardID, uint Channel, uint PresetValue, uint UpDown, uint Edge, bool SyncToAD, out object MeasurementChannelReference);
        void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel);
        void GetNumberOfValues(uint CardID, out uint NumberOfValues);
        /// <summary>
        /// Unlike GetNumberOfValues, this counts values for one measurement channel index rather
        /// than for the whole card.
        /// </summary>
        void GetNumberOfValuesForChannel(uint CardID, uint MeasurementChannelIndex, out uint NumberOfValues);
        void GetChannelListSize(uint CardID, out uint ChannelListSize);
        void FrequencyCounter(uint CardID, uint Channel, uint Edge, uint Resolution, bool SyncToAD, out object MeasurementChannelReference);
        void ClearChannelList(uint CardID);
        void ReadData_Wave(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out double[] Data, out DateTime T0, out double dT, out uint NumberOfValuesRead);
        void SetBounceSuppression(uint CardID, uint BounceSuppression);
        void GetBounceSuppression(uint CardID, out uint BounceSuppression);
        /// <summary>
        /// Success reports whether the parameter was taken; the overload below addresses the
        /// channel by its reference instead.
        /// </summary>
        void SetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, uint ParameterValue, out bool Success);
        void GetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, out uint ParameterValue);
        /// <summary>
        /// Takes the counter mode as a plain uint value instead of the mode-specific parameters of
        /// the dedicated creators.
        /// </summary>
        void CreateMaesurementChannel(uint CardID, uint Channel, uint CounterModeValue, bool SyncToAD, out object MeasurementChannelReference);
        void SetParameter(object MeasurementChannelReference, uint ParameterIndex, uint ParameterValue, out bool Success);
        void GetParameter(object MeasurementChannelReference, uint ParameterIndex, out uint ParameterValue);
        /// <summary>
        /// Reads like ReadData but returns only the last value, with NumberOfValuesRead still
        /// reporting how many were read.
        /// </summary>
        void ReadData_ReturnLastValueOnly(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint LastValue, out uint NumberOfValuesRead);
    }
}
