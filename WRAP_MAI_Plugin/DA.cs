/*
 * Exposes a card's DA output side through IDA. Each method resolves the device by CardID through
 * CommonFunctions.GetDevice and forwards to it or to its DAChannels collection, keeping no state.
 * Buffered output goes through output channels that AddChannelToList creates and that later calls
 * address by list entry, with rate, start and stop set on the whole collection. WriteChannelRaw
 * and WriteChannelVoltage instead set one hardware channel directly by its index.
 */
using Calnoren;
using Calnoren.MAITransportClasses;
using DeviceReferences;
namespace WRAP_MAI_Plugin
{
    public class DA : IDA
    {
        public void AddChannelToList(uint CardID, uint Channel, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // The hardware channel comes from the device's own GetDAChannel method. The created
            // output channel is returned as an opaque object for the caller to keep.
            MAIChannelDA dachannel = device.GetDAChannel(Channel);
            MeasurementChannelReference = dachannel.CreateOutputChannel();
        }

        public void ClearChannelList(uint CardID)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.DAChannels.DeleteMeasurementChannels();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // The size is read from the device's NumberOfCreatedDAOutputChannels, not from
            // DAChannels, the collection that ClearChannelList acts on.
            ChannelListSize = device.NumberOfCreatedDAOutputChannels;
        }

        public void GetFifoState(uint CardID, uint Channel, out uint NumberOfValues)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Channel is used here as an output-channel list index. The returned number is the
            // FIFO space that channel reports.
            MAIMeasurementChannelDA aoutput = device.DAChannels.GetOutputChannel(Channel);
            NumberOfValues = aoutput.GetFifoSpace();
        }

        public void WriteScaledData(uint CardID, uint ChannelListEntry, double[] ScaledValues, uint PartBlock, out uint NumberOfValues)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelDA aout = device.DAChannels.GetOutputChannel(ChannelListEntry);
            // Any non-zero PartBlock becomes true: 0 gives false and 2 gives true. NumberOfValues
            // is whatever count the channel's write returns.
            NumberOfValues = aout.WriteScaledData(ScaledValues, PartBlock != 0);
        }

        public void WriteRawData(uint CardID, uint ChannelListEntry, int[] RawValues, uint PartBlock, out uint NumberOfValues)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelDA aout = device.DAChannels.GetOutputChannel(ChannelListEntry);
            // Raw counterpart of WriteScaledData. It follows the same PartBlock rule but takes
            // ints instead of doubles.
            NumberOfValues = aout.WriteRawData(RawValues, PartBlock != 0);

        }

        public void WriteChannelRaw(uint CardID, int ChannelIndex, int RawValue)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Writes directly through the int indexer by ChannelIndex, bypassing the output
            // channel list that AddChannelToList fills.
            MAIChannelDA channel = device.DAChannels.get_Item(ChannelIndex);
            channel.WriteChannelRaw(RawValue);
        }

        public void WriteChannelVoltage(uint CardID, int ChannelIndex, double VoltValue)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIChannelDA channel = device.DAChannels.get_Item(ChannelIndex);
            channel.WriteChannelVoltage(VoltValue);
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Rate, start and stop all act on the DAChannels collection as a whole, not on one
            // output channel.
            SampleRate = device.DAChannels.GetSampleRate();
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.DAChannels.SetSampleRate(SampleRate);
        }

        public void StartOutput(uint CardID)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.DAChannels.StartOutput();
        }

        public void StopOutput(uint CardID)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.DAChannels.StopOutput();
        }

    }
}
