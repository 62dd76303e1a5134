using System;
using System.IO;
using System.Linq;
using System.Threading;
using Calnoren.MAIExtensions.DAQ;
using NI_DDC_NET20_DLL;
using Xunit;

namespace Calnoren.Tests
{
    // J17: the TDMS target records an AD channel, a counter and the TTL word of the stand-in device
    // (AD 0: 1 Hz sine of 1 V, counter: 1 kHz pulse) into a file read back through the wrapper
    [Collection("Device")]
    public class TdmsTargetTests
    {
        const int Rate = 20000;

        [Fact]
        public void TdmsTargetWritesOneGroupPerChannelKindWithWaveformProperties()
        {
            string name = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            MAIDevice device = MAI.GetDeviceByIndex(0);
            long written;
            try
            {
                device.ADChannels.get_Item(0).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
                device.CTChannels.get_Item(0).CreateImpulseCounter(0, ImpulseDirection.Up, SignalEdge.Rising, true);
                device.TTLChannels.get_Item(0).CreateMeasurementChannel(MeasurementChannelSyncMode.OnADChannels, TTLDigitalType.Word);
                device.ADChannels.SetSampleRate(Rate);
                device.ConfigMeasure(MAIDataSinkTarget.CreateTargetTDMS(name, "Run", "Test run", "Title", "Author"), null);
                device.StartRecording();
                Thread.Sleep(1500);
                written = new FileInfo(name + ".tdms").Length;
                device.StopMeasure();
            }
            finally
            {
                device.ADChannels.DataSink.Target = null;
                device.ADChannels.DeleteMeasurementChannels();
                device.CTChannels.DeleteMeasurementChannels();
                device.TTLChannels.DeleteMeasurementChannels();
            }
            ulong bursts = device.ADChannels.DataSink.BurstCount;
            Assert.True(bursts > 20000);
            Assert.True(written > 50000 * 4);   // more than 50000 buffered values reach the file while recording

            NI_DDCFile file = NI_DDC.OpenNIDDCFile(name + ".tdms", true);
            try
            {
                Assert.Equal("Author", file.GetPropertyValue("author"));
                Assert.IsType<DateTime>(file.GetPropertyValue("Starttime"));
                Assert.Equal(new[] { "AD Channels", "CT Channels", "TTL" }, file.ChannelGroups.Select(g => g.GetPropertyValue("name")));
                Assert.All(file.ChannelGroups.Take(2), g => Assert.Equal("None", g.GetPropertyValue("wf_xcolumns")));
                NI_DDCChannel ad = Assert.Single(file.ChannelGroups[0].Channels);
                NI_DDCChannel ct = Assert.Single(file.ChannelGroups[1].Channels);
                NI_DDCChannel ttl = Assert.Single(file.ChannelGroups[2].Channels);
                Assert.Equal("AD0", ad.GetPropertyValue("name"));
                Assert.Equal(1.0 / Rate, ad.GetPropertyValue("wf_increment"));
                Assert.Equal("relative", ct.GetPropertyValue("wf_time_pref"));
                Assert.IsType<DateTime>(ttl.GetPropertyValue("wf_start_time"));

                Assert.All(new[] { ad, ct, ttl }, c => Assert.Equal(bursts, c.GetNumberOfValues()));
                double[] volts = (double[])ad.GetValues(0, (uint)bursts);
                for (int i = 0; i < volts.Length; i++)
                {
                    Assert.Equal(Math.Sin(2 * Math.PI * i / Rate), volts[i], 1e-3);
                }
                int[] counts = (int[])ct.GetValues(0, (uint)bursts);
                Assert.InRange(counts.Last() - counts.First(), (int)bursts * 1000 / Rate - 5, (int)bursts * 1000 / Rate + 5);   // the 1 kHz pulse
                int[] words = (int[])ttl.GetValues(0, (uint)bursts);
                Assert.True(words.Last() > words.First());
            }
            finally
            {
                file.Close();
                File.Delete(name + ".tdms");
            }
        }
    }
}
