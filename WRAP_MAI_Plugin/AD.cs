/*
 * Maps the analog-input calls of IAD onto the Calnoren device objects, turning plain uint and
 * double arguments into library enum values and bools and passing results back through out
 * parameters. Every CardID-based call resolves the device through CommonFunctions.GetDevice, which
 * throws when no device exists at that index. Data is read from measurement channels that
 * AddChannelToList creates, found by their position in the channel list, by hardware channel
 * number, or by the object reference AddChannelToList returns. Sample rate, start and stop act on
 * the device's AD channel controller as a whole.
 */
using System;

namespace WRAP_MAI_Plugin
{
    public class AD : IAD
    {
        /// <summary>
        /// Oversampling and Gain are cast straight to the library enums without range checks, and
        /// any nonzero Bipolar counts as bipolar, so 2 behaves like 1. The new channel is returned
        /// as an untyped object so it can be passed later to ReadData_ByReference or
        /// FFT_ReadData_ByReference.
        /// </summary>
        public void AddChannelToList(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = CommonFunctions.GetDevice(CardID).GetADChannel(Channel).CreateMeasurementChannel((Calnoren.OversamplingMode)Oversampling, (Calnoren.GainFactor)Gain, Bipolar != 0);
        }

        public void ClearChannelList(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).ADChannels.DeleteMeasurementChannels();
        }

        public double[] FFT_ReadData_ByReference(object MesskanalReferenz)
        {
            // Null, or any object that is not an AD measurement channel, is rejected here before
            // the FFT read.
            if ((MesskanalReferenz as Calnoren.MAIMeasurementChannelAD) == null)
                throw new System.Exception("MesskanalReferenz invalid");
            return (MesskanalReferenz as Calnoren.MAIMeasurementChannelAD).ReadData_RealTime_FFT();
        }

        public double[] FFT_ReadData_ByChannelListEntry(uint CardID, uint ChannelListEntry)
        {
            Calnoren.MAIMeasurementChannelAD mc = CommonFunctions.GetDevice(CardID).ADChannels.GetMeasurementChannel(ChannelListEntry);
            // When the controller returns null for this list entry, an exception is thrown instead
            // of returning an empty array.
            if (mc == null)
                throw new System.Exception("ChannelListEntry invalid");
            return mc.ReadData_RealTime_FFT();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            ChannelListSize = CommonFunctions.GetDevice(CardID).NumberOfCreatedADMeasurementChannels;
        }

        public void GetNumberOfValues(uint CardID, out uint NumberOfValues)
        {
            NumberOfValues = CommonFunctions.GetDevice(CardID).ADChannels.GetNumberOfValues();
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            SampleRate = CommonFunctions.GetDevice(CardID).ADChannels.GetSampleRate();
        }

        public void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel)
        {
            StreamPipeLevel = CommonFunctions.GetDevice(CardID).ADChannels.GetStreamPipeLevel();
        }

        /// <summary>
        /// ValuesRead is not the length of the returned arrays. It is the controller's count of
        /// available values, or 0 when fewer than NumberOfValues are available: 500 available with
        /// 1000 requested gives 0, while 1500 available with 1000 requested gives 1500. The read
        /// runs in both cases.
        /// </summary>
        public void ReadData_ByChannelListIndex(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            {
                ValuesRead = device.ADChannels.GetNumberOfValues();                
                if (ValuesRead < NumberOfValues)
                    ValuesRead = 0;
                device.ADChannels.GetMeasurementChannel(ChannelListEntry).ReadData(out RawValues, out ScaledValues, NumberOfValues, out t0, out dt);
            }
        }

        public void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            {
                device.ADChannels.GetMeasurementChannel(ChannelListEntry).ReadData(out RawValues, out ScaledValues, NumberOfValues, out t0, out dt);
                // Unlike ReadData_ByChannelListIndex, ValuesRead here is the number of scaled
                // values actually returned, taken from the array length after the read.
                ValuesRead = (uint)ScaledValues.Length;                
            }
        }

        public void ReadData_ByHWChannelNumber(uint CardID, uint HardwareChannelIndex, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            {
                // Channels are searched in controller order, and only the first whose hardware
                // channel number matches is read. ValuesRead follows the same available-count rule
                // as ReadData_ByChannelListIndex.
                foreach (Calnoren.MAIMeasurementChannelAD mc in device.ADChannels.GetMeasurementChannels())
                {
                    if (mc.HardwareChannelNumber == HardwareChannelIndex)
                    {
                        ValuesRead = device.ADChannels.GetNumberOfValues();                        
                        if (ValuesRead < NumberOfValues)
                            ValuesRead = 0;
                        mc.ReadData(out RawValues, out ScaledValues, NumberOfValues, out t0, out dt);
                        return;
                    }
                }
                // Reached only when no created measurement channel uses this hardware channel.
                throw new System.Exception("No Measurement Channel defined for this Hardware Channel.");
            }
        }

        /// <summary>
        /// Looks up a created channel by its list index and returns its name, unit and user
        /// scaling, with the library scaling-mode enum converted to uint.
        /// </summary>
        public void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out string Name, out string Unit, out uint UserScalingMode, out double UserScalingFactorA, out double UserScalingFactorB)
        {
            HardwareChannelNumber = -1;
            Name = "";
            Unit = "";
            UserScalingMode = 0;
            UserScalingFactorA = 0d;
            UserScalingFactorB = 0d;
            Calnoren.MAIMeasurementChannelAD mc = CommonFunctions.GetDevice(CardID).ADChannels.GetMeasurementChannel(MeasurementChannelIndex);
            HardwareChannelNumber = (int)mc.HardwareChannelNumber;
            Name = mc.Name;
            Unit = mc.Unit;
            Calnoren.AD_UserScalingMode userMode = default(Calnoren.AD_UserScalingMode);
            mc.GetUserScaling(out userMode, out UserScalingFactorA, out UserScalingFactorB);
            UserScalingMode = (uint)userMode;
        }

        public void ReadData_ByReference(object MeasurementChannel, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            // Accepts the reference returned by AddChannelToList. The available-value count comes
            // from that channel's own device, so no CardID is needed.
            Calnoren.MAIMeasurementChannelAD mc = MeasurementChannel as Calnoren.MAIMeasurementChannelAD;
            if (mc == null)
                throw new System.Exception("MeasurementChannel invalid");
            ValuesRead = mc.Device.ADChannels.GetNumberOfValues();
            if (ValuesRead < NumberOfValues)
                ValuesRead = 0;
            mc.ReadData(out RawValues, out ScaledValues, NumberOfValues, out t0, out dt);
        }

        public void ReadSingleVoltage(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out double Voltage)
        {
            // Takes one immediate reading from a hardware channel with its own oversampling, gain
            // and polarity, independent of the channel list. ReadSingleValue below does the same
            // but returns the raw integer.
            Voltage = CommonFunctions.GetDevice(CardID).GetADChannel(Channel).ReadSingleVoltage((Calnoren.OversamplingMode)Oversampling, (Calnoren.GainFactor)Gain, Bipolar != 0);
        }

        public void ReadSingleValue(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out int Value)        
        {
            Value = CommonFunctions.GetDevice(CardID).GetADChannel(Channel).ReadSingleValue((Calnoren.OversamplingMode)Oversampling, (Calnoren.GainFactor)Gain, Bipolar != 0);            
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            CommonFunctions.GetDevice(CardID).ADChannels.SetSampleRate(SampleRate);
        }

        public void StartMeasure(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).ADChannels.StartMeasurement();
        }

        public void StopMeasure(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).ADChannels.StopMeasurement();
        }

        public void StartMeasure(object CardReference)
        {
            // This overload takes the device object itself, so no index lookup happens. Null or
            // any other type throws.
            Calnoren.MAIDevice device = CardReference as Calnoren.MAIDevice;
            if (device == null)
                throw new System.Exception("Device Reference not valid.");            
            device.ADChannels.StartMeasurement();            
        }

        public void StopMeasure(object CardReference)
        {
            Calnoren.MAIDevice device = CardReference as Calnoren.MAIDevice;
            if (device == null)
                throw new System.Exception("Device Reference not valid.");            
            device.ADChannels.StopMeasurement();            
        }

        public void Reset_ALL_IEPE(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).ADChannels.ResetIEPE();
        }

        public void SetIEPE(uint CardID, uint HardwareChannelIndex, uint IEPEMode, bool Apply20dBGain)
        {
            // The hardware channel index addresses the controller's channels directly, not the
            // measurement channel list. IEPEMode is cast to the library enum without a check.
            CommonFunctions.GetDevice(CardID).ADChannels.get_Item((int)HardwareChannelIndex).SetIEPEMode((Calnoren.IEPEMode)IEPEMode, Apply20dBGain);
        }

        /// <summary>
        /// Reads NumberOfValues like ReadData_ByChannelListIndex but returns only the final element
        /// of each array, or 0 when an array comes back empty. For example, scaled values {0.1,
        /// 0.2, 0.3} give ScaledValue 0.3.
        /// </summary>
        public void ReadData_ByChannelListIndex_ReturnLastValueOnly(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double ScaledValue, out int RawValue, out DateTime t0, out double dt, out uint ValuesRead)
        {
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            {
                // ValuesRead follows the same available-count rule as ReadData_ByChannelListIndex.
                ValuesRead = device.ADChannels.GetNumberOfValues();                
                ScaledValue = 0d;
                RawValue = 0;
                if (ValuesRead < NumberOfValues)
                    ValuesRead = 0;
                double[] Scaled;
                int[] Raw;
                device.ADChannels.GetMeasurementChannel(ChannelListEntry).ReadData(out Raw, out Scaled, NumberOfValues, out t0, out dt);
                if (Scaled.Length > 0)
                    ScaledValue = Scaled[Scaled.Length - 1];
                if (Raw.Length > 0)
                    RawValue = Raw[Raw.Length - 1];
            }
        }
    }
}
