/*
 * Declares the digital I/O of a card. Single bits and whole ports are read and written directly. A
 * streamed measurement is built from a channel list, and its data comes back in bursts of raw
 * bytes. Channel direction, sample rate and port layout are queried or set per card.
 */
namespace WRAP_MAI_Plugin
{
    public interface ITTL
    {
        void AddChannelToList(uint CardID, uint Channel, uint SyncMode, uint TTLWortbreite, out object MeasurementChannelReference);
        void ClearChannelList(uint CardID);
        void GetChannelDirection(uint CardID, uint Channel, out uint Direction);
        void GetChannelListSize(uint CardID, out uint ChannelListSize);
        void GetNumberOfValues(uint CardID, out uint NumberOfValues);
        void SetFrequency(uint CardID, double SampleRate);
        void GetFrequency(uint CardID, out double SampleRate);
        void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel);
        void ReadBit(uint CardID, uint Channel, out uint BitState);
        void GetBurstSizeInBytes(uint CardID, out uint BurstSizeInBytes);
        /// <summary>
        /// NumberOfBursts counts bursts, not bytes; GetBurstSizeInBytes gives the size of one
        /// burst.
        /// </summary>
        void ReadData(uint CardID, uint NumberOfBursts, out byte[] Data);
        void ReadPort(uint CardID, uint Port, out uint PortState);
        void SetChannelDirection(uint CardID, uint Channel, uint Direction);
        void WriteBit(uint CardID, uint Channel, uint BitState);
        void WritePort(uint CardID, uint Port, uint PortState);
        void GetInfos(uint CardID, out uint PortCount, out uint PortWidth, out uint DigitalInCount, out uint DigitalOutCount);
    }
}
