/*
 * Records about 400 ms of AD channels 0 and 1 at 1000 Hz into each kind of data sink target: CSV,
 * RAW with its reader and converters, WAV, TAFF/Mat, and a stream pair. Each test then checks the
 * written output against the burst count the data sink reports. Record runs Configure, records,
 * stops and disposes the target, and only then does a test read the files. Every test gets its own
 * random temp folder. Dispose detaches the target, deletes the AD measurement channels and removes
 * the folder, so the next test of the Device collection starts from a bare device 0.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Calnoren.MAIExtensions.DAQ;
using Xunit;

namespace Calnoren.Tests
{
    // CSV, RAW + reader + convert, WAV, TAFF/Mat, Stream: each target records a
    // measurement of two AD channels of the stand-in device
    [Collection("Device")]
    public class DAQTargetTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test writes into its own
        /// random folder under the temp path.
        /// </summary>
        readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly MAIDevice m_Device = MAI.GetDeviceByIndex(0);

        public DAQTargetTests() { Directory.CreateDirectory(m_Dir); }

        public void Dispose()
        {
            // Clears the target that ConfigMeasure set. The recursive delete removes every file
            // the target wrote, including all parts of a split RAW recording.
            m_Device.ADChannels.DataSink.Target = null;
            m_Device.ADChannels.DeleteMeasurementChannels();
            Directory.Delete(m_Dir, true);
        }

        string File(string name) { return Path.Combine(m_Dir, name); }

        void Configure(IDataSinkTarget target)
        {
            // Deletes any measurement channels first so that exactly two AD channels, hardware 0
            // and 1, exist; the channel-count assertions rely on that.
            m_Device.ADChannels.DeleteMeasurementChannels();
            m_Device.ADChannels.get_Item(0).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
            m_Device.ADChannels.get_Item(1).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
            m_Device.ADChannels.SetSampleRate(1000);
            m_Device.ConfigMeasure(target, null);
        }

        // returns the number of bursts recorded
        ulong Record(IDataSinkTarget target)
        {
            Configure(target);
            m_Device.StartRecording();
            // 400 ms at 1000 Hz gives roughly 400 bursts. The assertion below only asks for more
            // than 10, so timing jitter does not fail it.
            Thread.Sleep(400);
            m_Device.StopMeasure();
            // Disposed before the burst count is checked and before any test opens the target's
            // files.
            target.Dispose();
            Assert.True(m_Device.ADChannels.DataSink.BurstCount > 10);
            return m_Device.ADChannels.DataSink.BurstCount;
        }

        [Fact]
        public void CsvTargetWritesMetaDataAndOneLinePerBurst()
        {
            ulong bursts = Record(MAIDataSinkTarget.CreateTargetCSV(File("data.csv"), File("meta.csv"), false, ';', CultureInfo.InvariantCulture, false));

            string[] meta = System.IO.File.ReadAllLines(File("meta.csv"));
            Assert.Equal("Samplerate: 1000", meta[0]);
            // Entries 5 and 6 of the meta file are the two channels, each starting with its index
            // twice; entry 0 holds the sample rate.
            Assert.StartsWith("0;0;3;", meta[5]);
            Assert.StartsWith("1;1;3;", meta[6]);
            string[] data = System.IO.File.ReadAllLines(File("data.csv"));
            // With the last argument false there is no head line: one line per burst, each with
            // exactly two cells that parse as invariant-culture numbers. An empty trailing cell
            // fails TryParse and is not counted.
            Assert.Equal((int)bursts, data.Length);
            Assert.All(data, line => Assert.Equal(2, line.Split(';').Count(cell => double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out _))));
        }

        [Fact]
        public void CsvHeadHasOneColumnForEveryCellWithRawValuesAndTTL()
        {
            // A TTL word channel synced on the AD channels makes the head (last argument true)
            // cover TTL columns as well. It is deleted in finally because Configure and Dispose
            // only clear AD channels.
            m_Device.TTLChannels.get_Item(0).CreateMeasurementChannel(MeasurementChannelSyncMode.OnADChannels, TTLDigitalType.Word);
            try
            {
                Record(MAIDataSinkTarget.CreateTargetCSV(File("data.csv"), null, false, ';', CultureInfo.InvariantCulture, true));
            }
            finally
            {
                m_Device.TTLChannels.DeleteMeasurementChannels();
            }

            string[] lines = System.IO.File.ReadAllLines(File("data.csv"));
            // Every data line splits into as many cells as the head line, so no head column lacks
            // a cell.
            Assert.All(lines.Skip(1), line => Assert.Equal(lines[0].Split(';').Length, line.Split(';').Length));
        }

        [Fact]
        public void RawRecordingReadsBackAndConvertsToCsvDirectlyAndByThread()
        {
            string raw = File("run");
            ulong bursts = Record(MAIDataSinkTarget.CreateTargetRAW(raw, 512, 256));
            // The RAW recording is split across more than one file whose name is run.MAI followed
            // by one character.
            Assert.True(Directory.GetFiles(m_Dir, "run.MAI?").Length > 1);

            // The reader opens the recording by the same base path and must report the recorded
            // burst count and both AD channels.
            MAIRAWDataReader reader = new MAIRAWDataReader(raw);
            Assert.Equal(bursts, reader.BurstCount);
            Assert.Equal(2u, reader.ADChannelCount);

            // ConvertRAW writes a head line plus one line per burst, so all.csv has bursts + 1
            // lines. Each data line holds the two channel values in the invariant culture, each
            // followed by ';'.
            MAIDataSinkTarget.ConvertRAW(MAIDataSinkTarget.CreateTargetCSV(File("all.csv"), false, ';', CultureInfo.InvariantCulture), raw);
            string[] all = System.IO.File.ReadAllLines(File("all.csv"));
            Assert.Equal((int)bursts + 1, all.Length);
            // Checks the first, middle and last burst, for example 0, 200 and 399 for 400 bursts,
            // each against all[burst + 1] to step over the head.
            foreach (ulong burst in new ulong[] { 0, bursts / 2, bursts - 1 })
            {
                string expected = reader.AD[0].ReadDouble(burst).ToString(CultureInfo.InvariantCulture) + ";" + reader.AD[1].ReadDouble(burst).ToString(CultureInfo.InvariantCulture) + ";";
                Assert.Equal(expected, all[burst + 1]);
            }

            // end burst 0 stands for the last one
            MAIDataSinkTargetRAWConverterThread thread = MAIDataSinkTarget.CreateConverterThreadToRAW(MAIDataSinkTarget.CreateTargetCSV(File("tail.csv"), false, ';', CultureInfo.InvariantCulture), raw, 1);
            // Starting at burst 1 and running to the end gives bursts - 1 bursts, which the thread
            // knows before it starts.
            Assert.Equal(bursts - 1, thread.NumberOfBursts);
            thread.Start();
            while (thread.Running) Thread.Sleep(10);
            Assert.Equal(bursts - 1, thread.BurstCount);
            // Heads skipped, tail.csv must equal all.csv without burst 0, so the thread and
            // ConvertRAW write identical lines.
            Assert.Equal(all.Skip(2), System.IO.File.ReadAllLines(File("tail.csv")).Skip(1));
        }

        [Fact]
        public void WavTargetWritesOneFilePerAdChannelWithValidHeader()
        {
            // maximum size 0: one file per channel, not split
            ulong bursts = Record(MAIDataSinkTarget.CreateTargetWAV(File("w"), 0));

            // Each AD channel gets one file named from the prefix, its index and _1.
            Assert.Equal(new[] { "w0_1.WAV", "w1_1.WAV" }, Directory.GetFiles(m_Dir, "*.WAV").Select(Path.GetFileName).OrderBy(n => n));
            foreach (string wav in Directory.GetFiles(m_Dir, "*.WAV"))
            {
                byte[] bytes = System.IO.File.ReadAllBytes(wav);
                Assert.Equal("RIFF", Encoding.ASCII.GetString(bytes, 0, 4));
                Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(bytes, 8, 8));
                // The RIFF size field at offset 4 counts the whole file except the 8 bytes of the
                // RIFF tag and the size field itself.
                Assert.Equal((uint)bytes.Length - 8, BitConverter.ToUInt32(bytes, 4));
                Assert.Equal(1000u, BitConverter.ToUInt32(bytes, 24));
                Assert.Equal("data", Encoding.ASCII.GetString(bytes, 36, 4));
                // The data chunk size at offset 40 is 4 bytes per burst (for example, 400 bursts
                // give 1600 bytes). It must also equal the file length minus the 44 header bytes.
                Assert.Equal(bursts * 4, BitConverter.ToUInt32(bytes, 40));
                Assert.Equal(bytes.Length - 44, (int)BitConverter.ToUInt32(bytes, 40));
            }
        }

        [Fact]
        public void TaffMatTargetWritesHeaderAndInterlacedData()
        {
            ulong bursts = Record(MAIDataSinkTarget.CreateTargetTAFFMat(File("taff")));

            string[] header = System.IO.File.ReadAllLines(File("taff.hdr"));
            Assert.Contains("SERIES CH_0,CH_1", header);
            Assert.Contains("NUM_SAMPS " + bursts, header);
            Assert.Contains("RATE 1000", header);
            // 2 channels times 4 bytes per burst; for example, 400 bursts give a 3200-byte DAT
            // file.
            Assert.Equal((long)bursts * 2 * 4, new FileInfo(File("taff.DAT")).Length);

            // CH_1 (a 2 Hz sine of 1 V) read back through the header's offset and slope, both half-waves
            double offset = double.Parse(header.Single(l => l.StartsWith("Y_OFFSET")).Split(' ', ',').Last(), CultureInfo.InvariantCulture);
            // Offset and slope are each the last space- or comma-separated token of their single
            // header line.
            double slope = double.Parse(header.Single(l => l.StartsWith("SLOPE")).Split(' ', ',').Last(), CultureInfo.InvariantCulture);
            byte[] data = System.IO.File.ReadAllBytes(File("taff.DAT"));
            // The data is interlaced: burst i takes 8 bytes, CH_0 at i*8 and CH_1 at i*8+4. Only
            // CH_1's Int32 counts are read and scaled to volts.
            double[] volts = Enumerable.Range(0, (int)bursts).Select(i => offset + slope * BitConverter.ToInt32(data, i * 8 + 4)).ToArray();
            Assert.All(volts, v => Assert.InRange(v, -1.01, 1.01));
            // A minimum between -1.01 and -0.5 shows that the negative half-wave was recorded, not
            // only the positive one.
            Assert.InRange(volts.Min(), -1.01, -0.5);
        }

        [Fact]
        public void StreamTargetWritesBurstsAndInitAndDeinitDocuments()
        {
            MemoryStream data = new MemoryStream(), control = new MemoryStream();
            ulong bursts = Record(MAIDataSinkTarget.CreateTargetIOStream(data, control));

            // The control stream is UTF-16 text. The pattern anchors both ends, so it holds
            // exactly an init document with two channels and then a deinit document with the final
            // burst count.
            string text = Encoding.Unicode.GetString(control.ToArray());
            Assert.Matches("^<\\?xml[^>]*utf-16.*<MAIDataSinkTargetStream_InitMeasure><NumOfChannels>2</NumOfChannels>.*</MAIDataSinkTargetStream_InitMeasure>"
                + "<\\?xml[^>]*><MAIDataSinkTargetStream_DeinitMeasure><NumberOfBursts>" + bursts + "</NumberOfBursts></MAIDataSinkTargetStream_DeinitMeasure>$", text);
            long burstSize = long.Parse(Regex.Match(text, "<BurstSize>(\\d+)<").Groups[1].Value);
            // The data stream holds exactly BurstSize bytes per burst, with BurstSize taken from
            // the init document.
            Assert.Equal(burstSize * (long)bursts, data.Length);
        }

        [Fact]
        public void TargetGivenAFileInAMissingFolderFailsOnStart()
        {
            // Configure accepts a path in an absent subfolder; the DirectoryNotFoundException is
            // expected only from StartRecording.
            Configure(MAIDataSinkTarget.CreateTargetCSV(File(Path.Combine("missing", "data.csv")), false, ';', CultureInfo.InvariantCulture));
            try
            {
                Assert.Throws<DirectoryNotFoundException>(() => m_Device.StartRecording());
            }
            finally
            {
                // Stops in finally so the device does not stay in a half-started measurement for
                // the next test.
                m_Device.StopMeasure();
            }
        }
    }
}
