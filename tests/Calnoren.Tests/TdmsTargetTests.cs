/*
 * Records one AD channel, one impulse counter and the TTL word on device 0 at 20 kHz for 1.5 s
 * into a TDMS target. The file size is taken while recording is still running. After cleanup,
 * TdmsFile parses the file and the test checks file, group and channel properties. It also checks
 * that each channel holds one value per burst and that the values match the signals named below.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Calnoren.MAIExtensions.DAQ;
using Xunit;

namespace Calnoren.Tests
{
    // The TDMS target records an AD channel, a counter and the TTL word of the stand-in device
    // (AD 0: 1 Hz sine of 1 V, counter: 1 kHz pulse) into a TDMS file read back from its bytes
    [Collection("Device")]
    public class TdmsTargetTests
    {
        /// <summary>
        /// At 20000 Hz, 1.5 s gives about 30000 bursts, so the check for more than 20000 leaves
        /// room for timing.
        /// </summary>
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
                // Measured before StopMeasure, so the size shows data written during recording
                // rather than on close.
                written = new FileInfo(name + ".tdms").Length;
                device.StopMeasure();
            }
            finally
            {
                // Runs even if recording throws, so later tests in the "Device" collection find no
                // leftover channels or target.
                device.ADChannels.DataSink.Target = null;
                device.ADChannels.DeleteMeasurementChannels();
                device.CTChannels.DeleteMeasurementChannels();
                device.TTLChannels.DeleteMeasurementChannels();
            }
            // Read after cleanup; the sink keeps the burst count of the finished run.
            ulong bursts = device.ADChannels.DataSink.BurstCount;
            Assert.True(bursts > 20000);
            // 50000 values × 4 bytes = 200000 bytes.
            Assert.True(written > 50000 * 4);   // more than 50000 buffered values reach the file while recording

            try
            {
                TdmsFile file = new TdmsFile(name + ".tdms");
                Assert.Equal("Author", file.Property("/", "author"));
                Assert.IsType<DateTime>(file.Property("/", "Starttime"));
                string[] groups = file.Groups.ToArray();
                // Groups come back in the order they first appear in the file.
                Assert.Equal(new[] { "AD Channels", "CT Channels", "TTL" }, groups.Select(g => file.Property(g, "name")));
                // Only the AD and CT groups are checked for this property.
                Assert.All(groups.Take(2), g => Assert.Equal("None", file.Property(g, "wf_xcolumns")));
                string ad = Assert.Single(file.Channels(groups[0]));
                string ct = Assert.Single(file.Channels(groups[1]));
                string ttl = Assert.Single(file.Channels(groups[2]));
                Assert.Equal("AD0", file.Property(ad, "name"));
                // 1 / 20000 = 5e-5 s between samples.
                Assert.Equal(1.0 / Rate, file.Property(ad, "wf_increment"));
                Assert.Equal("relative", file.Property(ct, "wf_time_pref"));
                Assert.IsType<DateTime>(file.Property(ttl, "wf_start_time"));

                double[] volts = file.Values<double>(ad);
                int[] counts = file.Values<int>(ct);
                int[] words = file.Values<int>(ttl);
                Assert.All(new[] { volts.Length, counts.Length, words.Length }, n => Assert.Equal(bursts, (ulong)n));
                for (int i = 0; i < volts.Length; i++)
                {
                    // Sample i lies at i / 20000 s on a 1 Hz sine of amplitude 1, and must match
                    // within 1e-3.
                    Assert.Equal(Math.Sin(2 * Math.PI * i / Rate), volts[i], 1e-3);
                }
                // Example: 30000 bursts × 1000 / 20000 = 1500 pulses, accepted within ±5.
                Assert.InRange(counts.Last() - counts.First(), (int)bursts * 1000 / Rate - 5, (int)bursts * 1000 / Rate + 5);   // the 1 kHz pulse
                Assert.True(words.Last() > words.First());
            }
            finally
            {
                File.Delete(name + ".tdms");
            }
        }
    }
}
