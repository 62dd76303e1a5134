// Example: lists the measurement devices, opens the first and runs a short AD measurement.
using System;
using System.Threading;
using Calnoren;

class Program
{
    static void Main()
    {
        // Prints every device the library lists, with serial number, card name and the channel
        // count of each kind.
        foreach (MAIDevice device in MAI.GetDeviceList())
        {
            Console.WriteLine("{0} {1}: AD {2}, CT {3}, DA {4}, TTL {5}", device.Info.SerialNumber, device.Info.CardName,
                device.NumberOfADChannels, device.NumberOfCTChannels, device.NumberOfDAChannels, device.NumberOfTTLChannels);
        }

        MAIDevice first = MAI.GetDeviceByIndex(0);
        // Puts AD channel 0 of the first device into the channel list; ReadData is called later on
        // the returned measurement channel object.
        MAIMeasurementChannelAD channel = first.ADChannels.get_Item(0).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
        first.ADChannels.SetSampleRate(1000);
        first.ConfigMeasure();
        first.StartMeasure();
        // At 1000 samples per second, 300 ms give about 300 samples, far more than the 10 read
        // below.
        Thread.Sleep(300);
        double[] values = channel.ReadData(10);
        first.StopMeasure();
        Console.WriteLine("{0}: {1} values: {2}", first.Info.SerialNumber, values.Length, string.Join(" ", Array.ConvertAll(values, v => v.ToString("F4"))));
    }
}
