/*
 * Declares the output operations of a card, each call addressed by CardID. AddChannelToList puts a
 * channel in the card's channel list and returns an opaque reference. Block writes address a list
 * entry, single writes a channel index, and StartOutput and StopOutput bracket the output.
 */
namespace WRAP_MAI_Plugin
{
    public interface IDA
    {
        void AddChannelToList(uint CardID, uint Channel, out object MeasurementChannelReference);
        void ClearChannelList(uint CardID);
        void GetChannelListSize(uint CardID, out uint ChannelListSize);
        void GetFifoState(uint CardID, uint Channel, out uint NumberOfValues);
        void WriteScaledData(uint CardID, uint ChannelListEntry, double[] ScaledValues, uint PartBlock, out uint NumberOfValues);
        void WriteRawData(uint CardID, uint ChannelListEntry, int[] RawValues, uint PartBlock, out uint NumberOfValues);
        void WriteChannelRaw(uint CardID, int ChannelIndex, int RawValue);
        void WriteChannelVoltage(uint CardID, int ChannelIndex, double VoltValue);
        void GetFrequency(uint CardID, out double SampleRate);
        void SetFrequency(uint CardID, double SampleRate);
        void StartOutput(uint CardID);
        void StopOutput(uint CardID);
    }
}
