/*
 * Implements ITTL by forwarding each call to the device found through CommonFunctions.GetDevice.
 * Per-channel calls go through GetTTLChannel(Channel), while list, rate, burst and port calls go
 * to the device's TTLChannels group. Numeric mode, direction and bit-state arguments are cast to
 * the library enums, and enum results are cast back to uint. The class holds no state, so the
 * channel list lives on the device between AddChannelToList and ClearChannelList.
 */
using System.ServiceModel;

using Calnoren;

namespace WRAP_MAI_Plugin
{
    public class TTL : ITTL
    {
        #region ITTL Members

        /// <summary>
        /// TTLWortbreite is cast to TTLDigitalType and SyncMode to MeasurementChannelSyncMode; the
        /// created channel object goes back untyped as the caller's reference.
        /// </summary>
        public void AddChannelToList(uint CardID, uint Channel, uint SyncMode, uint TTLWortbreite, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = CommonFunctions.GetDevice(CardID).GetTTLChannel(Channel).CreateMeasurementChannel((MeasurementChannelSyncMode)SyncMode, (TTLDigitalType)TTLWortbreite);
        }

        public void ClearChannelList(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).TTLChannels.DeleteMeasurementChannels();
        }

        public void GetChannelDirection(uint CardID, uint Channel, out uint Direction)
        {
            Direction = (uint)CommonFunctions.GetDevice(CardID).GetTTLChannel(Channel).GetChannelDirection();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            // The count comes from the device's NumberOfCreatedTTLMeasurementChannels, not from
            // the TTLChannels group.
            ChannelListSize = CommonFunctions.GetDevice(CardID).NumberOfCreatedTTLMeasurementChannels;
        }

        public void GetNumberOfValues(uint CardID, out uint NumberOfValues)
        {
            // Reports bursts from GetNumberOfBursts, the same unit as ReadData's NumberOfBursts
            // argument.
            NumberOfValues = CommonFunctions.GetDevice(CardID).TTLChannels.GetNumberOfBursts();
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            CommonFunctions.GetDevice(CardID).TTLChannels.SetSampleRate(SampleRate);
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            SampleRate = CommonFunctions.GetDevice(CardID).TTLChannels.GetSampleRate();
        }

        public void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel)
        {
            StreamPipeLevel = CommonFunctions.GetDevice(CardID).TTLChannels.GetStreamPipeLevel();
        }

        public void ReadBit(uint CardID, uint Channel, out uint BitState)
        {
            // The bit-state result reaches the caller as its numeric enum value.
            BitState = (uint)CommonFunctions.GetDevice(CardID).GetTTLChannel(Channel).ReadBit();
        }

        public void GetBurstSizeInBytes(uint CardID, out uint BurstSizeInBytes)
        {
            BurstSizeInBytes = CommonFunctions.GetDevice(CardID).TTLChannels.GetBurstSize();
        }

        public void ReadData(uint CardID, uint NumberOfBursts, out byte[] Data)
        {
            // Returns the raw bytes without splitting them; dividing them into bursts of
            // GetBurstSizeInBytes is left to the caller.
            Data = CommonFunctions.GetDevice(CardID).TTLChannels.ReadBinaryData(NumberOfBursts);
        }

        public void ReadPort(uint CardID, uint Port, out uint PortState)
        {
            PortState = CommonFunctions.GetDevice(CardID).TTLChannels.ReadPort(Port);
        }

        public void SetChannelDirection(uint CardID, uint Channel, uint Direction)
        {
            CommonFunctions.GetDevice(CardID).GetTTLChannel(Channel).SetChannelDirection((IODirection)Direction);
        }

        public void WriteBit(uint CardID, uint Channel, uint BitState)
        {
            CommonFunctions.GetDevice(CardID).GetTTLChannel(Channel).WriteBit((IOBitState)BitState);
        }

        public void WritePort(uint CardID, uint Port, uint PortState)
        {
            CommonFunctions.GetDevice(CardID).TTLChannels.WritePort(Port, PortState);
        }

        public void GetInfos(uint CardID, out uint PortCount, out uint PortWidth, out uint DigitalInCount, out uint DigitalOutCount)
        {
            // Looks the device up once and reads all four counts from the same PortInfo.
            MAIDevice CurrentDevice = CommonFunctions.GetDevice(CardID);

            PortCount = CurrentDevice.TTLChannels.PortInfo.NumberOfPorts;
            PortWidth = CurrentDevice.TTLChannels.PortInfo.PortWidth;
            DigitalInCount = CurrentDevice.TTLChannels.PortInfo.NumberOfDigitalInputs;
            DigitalOutCount = CurrentDevice.TTLChannels.PortInfo.NumberOfDigitalOutputs;
        }

        #endregion
    }
}
