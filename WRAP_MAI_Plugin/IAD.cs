/*
 * Declares the operations a plugin offers for the AD side of a card: building and clearing a
 * per-card channel list, setting and reading the sample rate, starting and stopping a measurement,
 * and reading values back in blocks, singly or through FFT. Most results come back through out
 * parameters; only the two FFT reads return a value. A member picks its target either by a uint
 * CardID, often with a channel-list entry or hardware channel index, or by an object reference.
 */
using System;
namespace WRAP_MAI_Plugin
{
    public interface IAD
    {
        /// <summary>
        /// The channel reference is given out as a plain object, the same type the ByReference
        /// reads take.
        /// </summary>
        void AddChannelToList(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out object MeasurementChannelReference);
        void ClearChannelList(uint CardID);
        double[] FFT_ReadData_ByReference(object MesskanalReferenz);
        double[] FFT_ReadData_ByChannelListEntry(uint CardID, uint ChannelListEntry);
        void GetChannelListSize(uint CardID, out uint ChannelListSize);
        void GetNumberOfValues(uint CardID, out uint NumberOfValues);
        void GetFrequency(uint CardID, out double SampleRate);
        void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel);
        void ReadData_ByChannelListIndex(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead);
        /// <summary>
        /// Has the same parameters as ReadData_ByChannelListIndex; each block read fills scaled and
        /// raw arrays together with t0, dt and ValuesRead.
        /// </summary>
        void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead);
        void ReadData_ByHWChannelNumber(uint CardID, uint HardwareChannelIndex, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead);
        void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out string Name, out string Unit, out uint UserScalingMode, out double UserScalingFactorA, out double UserScalingFactorB);
        void ReadData_ByReference(object MeasurementChannel, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead);
        void ReadSingleVoltage(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out double Voltage);
        void ReadSingleValue(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out int Value);
        void SetFrequency(uint CardID, double SampleRate);
        void StartMeasure(uint CardID);
        void StopMeasure(uint CardID);
        /// <summary>
        /// These overloads take an object reference in place of the card ID.
        /// </summary>
        void StartMeasure(object CardReference);
        void StopMeasure(object CardReference);
        void Reset_ALL_IEPE(uint CardID);
        void SetIEPE(uint CardID, uint HardwareChannelIndex, uint IEPEMode, bool Apply20dBGain);
        /// <summary>
        /// Takes the same inputs as ReadData_ByChannelListIndex but gives back a single scaled and
        /// raw value instead of arrays, while still reporting ValuesRead.
        /// </summary>
        void ReadData_ByChannelListIndex_ReturnLastValueOnly(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double ScaledValue, out int RawValue, out DateTime t0, out double dt, out uint ValuesRead);
    }
}
