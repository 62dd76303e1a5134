/*
 * Measures AD channels of device 0 and compares what is read with the expected sine recomputed by
 * Sine from each sample's timestamp. Each test creates channels with Channel and starts with
 * Start, which sets the rate, configures and starts, in that order. Dispose always stops the
 * measurement and deletes the channels, even after a failed assertion, so the next test of the
 * Device collection starts clean. The tests cover scaling and raw counts, realtime filters, the
 * FFT, the PID controller and triggers, the data sink preview and buffer notifications.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Calnoren.Tests
{
    // AD measurement, realtime functions, preview and buffer notification on the device stand-in (stubs/device: AD channel n gives a sine of (n+1) Hz, 1 V)
    [Collection("Device")]
    public class MeasurementTests : IDisposable
    {
        readonly MAIDevice m_Device = MAI.GetDeviceByIndex(0);

        public void Dispose()
        {
            // StopMeasure runs even when the test has already stopped; the channels are deleted
            // only after the stop.
            m_Device.StopMeasure();
            m_Device.ADChannels.DeleteMeasurementChannels();
        }

        MAIMeasurementChannelAD Channel(int hw, GainFactor gain = GainFactor.Disabled)
        {
            // No oversampling, and the channel is included in the measurement (last argument
            // true).
            return m_Device.ADChannels.get_Item(hw).CreateMeasurementChannel(OversamplingMode.Disabled, gain, true);
        }

        void Start(double rate)
        {
            m_Device.ADChannels.SetSampleRate(rate);
            m_Device.ConfigMeasure();
            m_Device.StartMeasure();
        }

        /// <summary>
        /// Expected volts at t seconds: amplitude 1, hw + 1 Hz, zero phase at t = 0, so the
        /// timestamps read must share that origin.
        /// </summary>
        static double Sine(int hw, double t) { return Math.Sin(2 * Math.PI * (hw + 1) * t); }

        // Scaled values follow the sine of each channel through its gain and user scaling, raw reads give the counts
        [Fact]
        public void ADMeasurementReadsScaledAndRawValues()
        {
            MAIMeasurementChannelAD plain = Channel(0), amplified = Channel(1, GainFactor.x4), scaled = Channel(2);
            // Linear scaling with 5 and 2 maps v to 5 + 2v, as the expected a + b * Sine below
            // shows; for example, 0.5 V reads as 6.
            scaled.SetUserScaling(AD_UserScalingMode.APPLY_LINEAR_DATA_SCALING, 5, 2);
            Start(2000);
            Assert.Equal(2000, m_Device.ADChannels.GetSampleRate());
            Assert.True(m_Device.MeasurementState.HasFlag(MAIDeviceMeasurementState.ADRunning));

            // Each tuple gives the raw counts per volt and the scaling a, b. The x4 channel
            // expects four times the counts but the same scaled sine, so the gain is divided out
            // of the scaled values.
            foreach (var (channel, hw, counts, a, b) in new[] { (plain, 0, 3276.8, 0.0, 1.0), (amplified, 1, 4 * 3276.8, 0.0, 1.0), (scaled, 2, 3276.8, 5.0, 2.0) })
            {
                // t0 is in 100 ns ticks (divided by 1e7 to get seconds) and dt in seconds per
                // sample, so sample i lies at t0/1e7 + i*dt.
                channel.ReadData(out int[] raw, out double[] values, 200, out long t0, out double dt);
                Assert.Equal(200, values.Length);
                for (int i = 0; i < 200; i++)
                {
                    double t = t0 / 1e7 + i * dt;
                    Assert.Equal(a + b * Sine(hw, t), values[i], 1e-3);
                    // Raw counts may differ from the exact sine by one count of rounding.
                    Assert.InRange(raw[i] - counts * Sine(hw, t), -1, 1);
                }
                int[] next = channel.ReadRawData(100);
                // ReadRawData continues right after the 200 values already read, so its samples
                // are checked at positions 200 to 299 on the same time base.
                for (int i = 0; i < 100; i++) Assert.InRange(next[i] - counts * Sine(hw, t0 / 1e7 + (200 + i) * dt), -1, 1);
            }
            m_Device.StopMeasure();
            Assert.False(m_Device.MeasurementState.HasFlag(MAIDeviceMeasurementState.ADRunning));
        }

        // A FIR lowpass passes 1 Hz (the convolution with its taps) and stops 16 Hz, an IIR highpass stops 2 Hz and
        // passes 15 Hz, the FFT finds the 4 Hz line, the PID controller gives the limited 2 * (0 - value)
        [Fact]
        public void RealtimeFiltersFftAndPidChangeWhatIsRead()
        {
            // The dictionary is keyed by hardware index: channels 0, 15, 1, 14, 3 and 2 carry 1,
            // 16, 2, 15, 4 and 3 Hz.
            var channels = new[] { 0, 15, 1, 14, 3, 2 }.ToDictionary(hw => hw, hw => Channel(hw));
            // The 501 FIR coefficients returned here are kept to recompute the filter output
            // exactly.
            double[] taps = channels[0].Realtime.AddFIRFilter(FilterType.LOWPASS, 2048, 5, 0, false, 501, FIRWindow.Hamming, 0, true).m_a_dCoefficents;
            channels[15].Realtime.AddFIRFilter(FilterType.LOWPASS, 2048, 5, 0, false, 501, FIRWindow.Hamming, 0, true);
            foreach (int hw in new[] { 1, 14 }) channels[hw].Realtime.AddIIRFilter(FilterType.HIGHPASS, 2048, 8, 0, false, 0.5, 40, IIRFilterDesign.BUTTERWORTH, 5);
            channels[3].Realtime.AddFFTAnalyzer(FFTPoints._512, FFTSpektrum.Betrag, 1, FIRWindow.Rectangular, 0);
            channels[2].Realtime.AddPIDController(2, 0, 0, PIDControllerType.PID1, 1, 0, -0.5, 0.5, 0, 2048);
            Start(2048);

            // Each of the six channels reads 800 values, about 0.39 s at 2048 Hz, together with
            // its own start time in seconds and its sample step.
            var read = channels.ToDictionary(c => c.Key, c => { c.Value.ReadData(out int[] raw, out double[] v, 800, out long t0, out double dt); return (v, t0 / 1e7, dt); });
            double[] spectrum = channels[3].ReadData_RealTime_FFT();
            m_Device.StopMeasure();

            var (lowpassed, t0, dt) = read[0];
            // From output 500 on, every tap k from 0 to 500 meets a sample, so output i equals the
            // sum of c_k times the input at t0 + (i - k) * dt. Earlier outputs still include the
            // filter's warm-up.
            for (int i = 500; i < 800; i++) Assert.Equal(taps.Select((c, k) => c * Sine(0, t0 + (i - k) * dt)).Sum(), lowpassed[i], 1e-3);
            Assert.InRange(lowpassed.Skip(500).Max(), 0.9, 1);
            // After the warm-up, 16 Hz through the lowpass stays below 0.01 and 2 Hz through the
            // highpass below 0.02, while 15 Hz passes the highpass at a peak of 0.95 to 1.02.
            Assert.InRange(read[15].v.Skip(500).Max(Math.Abs), 0, 0.01);
            Assert.InRange(read[1].v.Skip(500).Max(Math.Abs), 0, 0.02);
            Assert.InRange(read[14].v.Skip(500).Max(), 0.95, 1.02);
            Assert.Equal(256, spectrum.Length);
            // 2048 Hz over 512 points gives 4 Hz per bin, so channel 3's 4 Hz sine lands in bin 1
            // with magnitude 1. All other bins stay under 0.01.
            Assert.Equal(1, spectrum[1], 0.01);
            Assert.InRange(spectrum.Where((v, k) => k != 1).Max(), 0, 0.01);
            var (controlled, tp, dtp) = read[2];
            // The output is -2 times the 3 Hz input, clamped to ±0.5; for example, input 0.1 gives
            // -0.2 and input 0.4 gives -0.5.
            for (int i = 0; i < 800; i++) Assert.Equal(Math.Max(-0.5, Math.Min(0.5, -2 * Sine(2, tp + i * dtp))), controlled[i], 1e-3);
        }

        // A start trigger above 0.5 and a stop trigger below -0.5 on the 5 Hz sine keep one stretch of 100 ms
        [Fact]
        public void RealtimeTriggerStartsAndStopsTheMeasurement()
        {
            MAIMeasurementChannelAD channel = Channel(4);
            // The first block of arguments is the start trigger above 0.5, the second the stop
            // trigger below -0.5.
            channel.Realtime.AddTrigger(true, 0.5, 0, TriggerType.UeberSchwelle, true, true, false, 0, IOBitState.Low, IOBitState.High,
                true, -0.5, 0, TriggerType.UnterSchwelle, true, true, false, 0, IOBitState.Low, IOBitState.High, false);
            Start(2000);
            // At 5 Hz the sine rises through 0.5 at 1/60 s and falls through -0.5 at 7/60 s, which
            // is 100 ms apart, or 200 samples at 2000 Hz; 250 ms covers that.
            Thread.Sleep(250);

            double[] values = channel.ReadData(channel.NumberOfValues);
            Assert.Equal(200, values.Length);
            Assert.InRange(values[0], 0.5, 0.52);
            Assert.InRange(values.Last(), -0.5, -0.48);
            // A minimum of at least -0.5 shows that nothing was kept after the stop trigger.
            Assert.InRange(values.Min(), -0.5, 0);
        }

        /// <summary>Records 350 ms on the configured channels and gives the data sink's preview of 40 ticks at 200 Hz.</summary>
        internal static MAIDataSinkPreview RecordPreview(MAIDevice device)
        {
            device.ConfigMeasure();
            MAIDataSinkPreview preview = device.ADChannels.DataSink.Preview;
            // The preview is enabled and set up after ConfigMeasure and before StartRecording.
            preview.Enabled = true;
            preview.TickFrequency = 200;
            preview.MaxTickCount = 40;
            device.StartRecording();
            Thread.Sleep(350);
            // 40 ticks at 200 Hz span 200 ms, so 350 ms of recording fills the preview before
            // Update and the stop.
            preview.Update();
            device.StopMeasure();
            return preview;
        }

        // The preview keeps the last ticks of a 10 Hz sine (20 ticks a period, two periods)
        [Fact]
        public void DataSinkPreviewGivesAverageRmsAndMinMaxOfRecentBursts()
        {
            Channel(9);
            m_Device.ADChannels.SetSampleRate(2000);
            MAIDataSinkPreview preview = RecordPreview(m_Device);

            Assert.Equal(40, preview.Timestamps.Length);
            Assert.Equal(0, preview.GetAverage("AD_9"), 2);
            // Over whole periods of a 1 V sine the average is 0 and the RMS is 1/√2, about 0.707.
            Assert.Equal(Math.Sqrt(0.5), preview.GetRootMeanSquare("AD_9"), 2);
            preview.GetBufferMaxMin("AD_9", out double max, out double min);
            Assert.Equal(1, max, 3);
            Assert.Equal(-1, min, 3);
        }

        // ProcessDataBuffers fires each time the set number of bursts waits in the buffer
        [Fact]
        public void ProcessDataBuffersFiresAtTheNotificationLevel()
        {
            MAIMeasurementChannelAD channel = Channel(0);
            int events = 0;
            uint lowest = uint.MaxValue;
            MAIMeasurementBufferEvent handler = (sender, args) =>
            {
                // Records the fewest values ever waiting when the event fires; the handler then
                // takes 100 of them out.
                lowest = Math.Min(lowest, m_Device.ADChannels.GetNumberOfValues());
                channel.ReadData(100);
                events++;
            };
            m_Device.ADChannels.ProcessDataBuffers += handler;
            // 100 values at 1000 Hz means a notification about every 100 ms, so 350 ms gives 2 to
            // 4 events.
            m_Device.ADChannels.SetMeasurementBufferNotificationLevel(100);
            m_Device.ADChannels.StartNotificationThread();
            try
            {
                Start(1000);
                Thread.Sleep(350);
            }
            finally
            {
                m_Device.ADChannels.StopNotificationThread();
                m_Device.ADChannels.ProcessDataBuffers -= handler;
            }
            Assert.InRange(events, 2, 4);
            // Each event sees at least the 100 values of the level and fewer than 200, because
            // every handler call reads 100.
            Assert.InRange(lowest, 100u, 199u);
        }

        // a channel taken out of the measurement gives the code's own error
        [Fact]
        public void ReadingARemovedChannelGivesTheCodesError()
        {
            MAIMeasurementChannelAD channel = Channel(0);
            m_Device.ADChannels.DeleteMeasurementChannels();
            Assert.Throws<MAIDeviceOperationFailedException>(() => channel.ReadData(10));
            // GetLastError returns the code left by this failed read.
            Assert.Equal(-666, MAI.GetLastError());
        }
    }
}
