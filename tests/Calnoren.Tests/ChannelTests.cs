/*
 * Exercises the counter, DA, TTL, PWM/FM and SSI controllers of MAI devices directly, then checks
 * that settings applied through MAI.ApplySetting or MAIDevice.ApplySetting create the expected
 * measurement channels and audio switches. The tests belong to the xUnit collection "Device", so
 * they do not run in parallel with other tests of that collection, which use the same cards. Most
 * of them undo their channels, directions and audio switches in a finally block so the next test
 * finds the cards reset. Counts over Sleep-bounded runs are checked against ranges that allow for
 * timing jitter.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Calnoren.MAIExtensions.DAQ;
using Calnoren.MAITransportClasses;
using Xunit;

namespace Calnoren.Tests
{
    // Counters, DA, TTL, PWM/FM and SSI, settings applied to the cards and audio settings on the device stand-in (stubs/device: counters count a 1 kHz pulse)
    [Collection("Device")]
    public class ChannelTests
    {
        /// <summary>
        /// Reads 50 scaled values; length goes in as the requested count and comes back as the
        /// number read, asserted to be 50 so indices 0..49 are valid.
        /// </summary>
        static double[] Scaled(MAIMeasurementChannelCT channel)
        {
            uint length = 50;
            channel.ReadData(out double[] values, ref length);
            Assert.Equal(50u, length);
            return values;
        }

        // Every counter type, created with its parameters, measures the stand-in's 1 kHz pulse;
        // a parameter value outside the boundaries the channel reports is refused
        [Fact]
        public void CounterTypesMeasureThePulseAndRefuseOutOfRangeParameters()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            MAIChannelControllerCT ct = device.CTChannels;
            // The CSV recording goes to a temporary file that the finally block deletes.
            string file = Path.GetTempFileName();
            try
            {
                // Counter channels 0 to 5 get one counter type each; 487 counts all six, and the
                // impulse counter starts from preset 100.
                var impulse = ct.get_Item(0).CreateImpulseCounter(100, ImpulseDirection.Up, SignalEdge.Rising, false);
                var updown = ct.get_Item(1).CreateUpDownCounter(60000, ImpulseDirection.Down, SignalEdge.Rising, false, false);
                var period = ct.get_Item(2).CreatePeriodCounter(SignalEdge.Rising, CounterResolution.Default100ns, false);
                var width = ct.get_Item(3).CreatePulswidthCounter(SignalEdge.Rising, CounterResolution.LessOrEqual20ns, false);
                var frequency = ct.get_Item(4).CreateFrequencyCounter(SignalEdge.Rising, FrequencyCounterResolution._1Hz, false);
                var incremental = ct.get_Item(5).CreateIncrementalCounter(SignalEdge.Rising, false, HardwareResetMode.Disabled,
                    IncrementalCounterHardwareResetEdge.EdgeLevel, IncrementalCounterInterpolationMode.Single, false);
                Assert.Equal(6u, device.NumberOfCreatedCTMeasurementChannels);
                Assert.Equal(CounterMode.PULSEWIDTHCOUNTER, ct.get_Item(3).Mode);
                Assert.Equal(100u, impulse.GetCounterProperty(CounterParameter.PRESETVALUE));

                // At 1000 samples a second the 150 ms run gives about 150 samples, enough for the
                // 50 Scaled reads.
                ct.SetSampleRate(1000);
                IDataSinkTarget csv = MAIDataSinkTarget.CreateTargetCSV(file, false, ';', CultureInfo.InvariantCulture);
                // The null first argument leaves only the CSV target, which StartRecording writes
                // the stream to.
                device.ConfigMeasure(null, csv);
                device.StartRecording();
                Thread.Sleep(150);
                device.StopMeasure();
                csv.Dispose();

                double[] counts = Scaled(impulse), down = Scaled(updown), incs = Scaled(incremental);
                // Preset 100 puts the first count at 100 or a few above it.
                Assert.InRange(counts[0], 100, 110);
                // 50 samples at 1 ms span 49 intervals, so about 49 counts; 45..53 allows for
                // jitter, and the down counter falls by the same amount.
                Assert.InRange(counts[49] - counts[0], 45, 53);           // one count a millisecond
                Assert.InRange(down[0] - down[49], 45, 53);
                Assert.True(incs[49] > incs[0]);
                // A 1 kHz pulse has a period of 1e-3 s; the width of 0.5e-3 s is half of it,
                // compared to 9 decimal places, and the frequency to 6.
                Assert.All(Scaled(period), v => Assert.Equal(1e-3, v, 9));
                Assert.All(Scaled(width), v => Assert.Equal(0.5e-3, v, 9));
                Assert.All(Scaled(frequency), v => Assert.Equal(1000, v, 6));
                // the recording scales the counter stream the same way
                double[] burst = File.ReadLines(file).Last().Split(';').Take(6).Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
                // Columns 2 to 4 of the last line hold the period, width and frequency values.
                Assert.Equal(new[] { 1e-3, 0.5e-3, 1000 }, burst.Skip(2).Take(3));

                // The boundaries come from the properties of the same card, matched by its serial
                // number.
                var bounds = MAI.Properties.AvailableDevices.Single(p => p.SerialNumber == device.Info.SerialNumber)
                    .CTChannels[0].CTParameterBoundaries.First(b => b.TypeID == (uint)CounterParameter.PRESETVALUE);
                Assert.True(impulse.TrySetCounterProperty(CounterParameter.PRESETVALUE, bounds.MaxValue));
                // One past MaxValue is refused and leaves the MaxValue set at 513, as 515 reads
                // back.
                Assert.False(impulse.TrySetCounterProperty(CounterParameter.PRESETVALUE, bounds.MaxValue + 1));
                Assert.Equal(bounds.MaxValue, impulse.GetCounterProperty(CounterParameter.PRESETVALUE));
            }
            finally
            {
                // Runs even when an assertion fails, so 523 can confirm that no counter channel
                // remains.
                ct.DataSink.Target = null;
                ct.DeleteMeasurementChannels();
                File.Delete(file);
            }
            Assert.Equal(0u, device.NumberOfCreatedCTMeasurementChannels);
        }

        // A voltage and scaled data reach the output (the AD channels read it back in loopback mode);
        // an automatic output channel keeps its FIFO filled while the output runs
        [Fact]
        public void DAVoltagesScaledDataAndAutomaticOutput()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            MAIChannelControllerDA da = device.DAChannels;
            MAIChannelAD loopback = device.ADChannels.get_Item(0);
            try
            {
                // The periodic data 0, 1, 2, 1 are repeated while the output runs.
                MAIMeasurementChannelDA automatic = da.get_Item(1).CreateAutomaticOutputChannel(new[] { 0.0, 1.0, 2.0, 1.0 });
                MAIMeasurementChannelDA output = da.get_Item(0).CreateOutputChannel();
                // Loopback lets AD channel 0 read the DA output; the 2.5 V written reads back to 3
                // decimal places.
                da.SetADLoopBackMode(true);
                da.get_Item(0).WriteChannelVoltage(2.5);
                Assert.Equal(2.5, loopback.ReadSingleVoltage(OversamplingMode.Disabled, GainFactor.Disabled, true), 3);

                uint size = output.GetFifoSpace();
                // Columns 2 up to 10 are written, skipping the two 9s: 8 values per row, so each
                // FIFO loses 8 entries (544-545).
                Assert.Equal(8u, da.WriteScaledData(new double[,] { { 9, 9, 0, 1, 2, 1, 0, 1, 2, 1 }, { 9, 9, 3, 4, 5, 6, 7, 8, 9, -1.25 } }, 2, 10));
                Assert.Equal(size - 8, output.GetFifoSpace());
                Assert.Equal(size - 8, automatic.GetFifoSpace());

                // The notification thread refills the automatic channel from its periodic data
                // while the output runs, so its FIFO ends at most half empty (554).
                da.SetMeasurementBufferNotificationLevel(100);
                da.StartNotificationThread();
                da.StartOutput();
                Thread.Sleep(100);
                da.StopOutput();
                // The last value of the second row, -1.25, is what the output holds after it
                // stops, and the output channel's FIFO is drained back to full space.
                Assert.Equal(-1.25, loopback.ReadSingleVoltage(OversamplingMode.Disabled, GainFactor.Disabled, true), 3);
                Assert.Equal(size, output.GetFifoSpace());
                Assert.InRange(automatic.GetFifoSpace(), 0u, size / 2);      // refilled from the periodic data
            }
            finally
            {
                // Teardown stops the thread before lowering the notification level and switching
                // loopback off, then deletes the channels; 563 confirms none remain.
                da.StopNotificationThread();
                da.SetMeasurementBufferNotificationLevel(0);
                da.SetADLoopBackMode(false);
                da.DeleteMeasurementChannels();
            }
            Assert.Equal(0u, device.NumberOfCreatedDAOutputChannels);
        }

        // Bits and ports follow their direction: outputs show what was written, inputs the stand-in's count
        [Fact]
        public void TTLBitsAndPortsFollowTheirDirection()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            MAIChannelControllerTTL ttl = device.TTLChannels;
            try
            {
                // Bits 8..15 are set to outputs so WritePort(1, ...) drives them; bit 8 reads high
                // and bit 9 low, the two lowest bits of the written byte.
                for (int bit = 8; bit < 16; bit++)
                {
                    ttl.get_Item(bit).SetChannelDirection(IODirection.Output);
                }
                ttl.get_Item(3).SetChannelDirection(IODirection.Output);
                Assert.Equal(IODirection.Output, ttl.get_Item(3).GetChannelDirection());
                Assert.Equal(IODirection.Input, ttl.get_Item(4).GetChannelDirection());

                ttl.WritePort(1, 0xA5);
                ttl.get_Item(3).WriteBit(IOBitState.High);
                Assert.Equal(0xA5u, ttl.ReadPort(1));
                Assert.Equal(IOBitState.High, ttl.get_Item(3).ReadBit());
                Assert.Equal(IOBitState.High, ttl.get_Item(8).ReadBit());
                Assert.Equal(IOBitState.Low, ttl.get_Item(9).ReadBit());

                // A word-type channel samples the lines as one value: bits 8..15 of each word hold
                // port 1 and the low bits the input lines.
                ttl.get_Item(0).CreateMeasurementChannel(MeasurementChannelSyncMode.PerChannelType, TTLDigitalType.Word);
                ttl.SetSampleRate(1000);
                device.ConfigMeasure();
                device.StartMeasure();
                // 250 ms at 1000 Hz gives about 250 words, enough for the 200 read.
                Thread.Sleep(250);
                device.StopMeasure();
                uint[] words = ttl.ReadData<uint>(200);
                Assert.Equal(200, words.Length);
                Assert.All(words, w => Assert.Equal(0xA5u, (w >> 8) & 0xFF));
                // Only the three lowest input bits are compared, first word against last.
                Assert.True((words[199] & 0x7) > (words[0] & 0x7));          // the input bits count up
            }
            finally
            {
                // Port 1 is cleared and all 16 bits set back to input.
                ttl.WritePort(1, 0);
                for (int bit = 0; bit < 16; bit++)
                {
                    ttl.get_Item(bit).SetChannelDirection(IODirection.Input);
                }
                ttl.DeleteMeasurementChannels();
            }
        }

        // PWM and FM outputs are prepared, run and retuned, SSI configured; values the card cannot put out are refused
        [Fact]
        public void PWMAndFMOutputAndSSIAreConfigured()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            MAIChannelControllerPWM pwm = device.PWMChannels;
            // The controller has one entry per PWM channel the device reports.
            Assert.Equal(device.NumberOfPWMChannels, pwm.Count);
            pwm[0].PreparePWM(1000, 25);
            pwm[1].PrepareFM(500, 50);
            pwm.StartOutput();
            pwm[0].SetNewPWMRatio(75);
            pwm[1].SetNewFMFrequency(2000);
            // Out-of-range values are tried only after the valid retunes at 621-622 and throw
            // MAIDeviceOperationFailedException.
            Assert.Throws<MAIDeviceOperationFailedException>(() => pwm[0].SetNewPWMRatio(101));
            Assert.Throws<MAIDeviceOperationFailedException>(() => pwm[1].SetNewFMFrequency(0));
            pwm.StopOutput();

            device.SSIControl.SetBitWidth(13);
            device.SSIControl.Configure(true, SignalEdge.Rising, SSIMode.Active, 100000, SignalEdge.Falling);
            // Bit width 13 is accepted, 32 is refused.
            Assert.Throws<MAIDeviceOperationFailedException>(() => device.SSIControl.SetBitWidth(32));
        }

        // Settings made from the properties, with some channels set active, configure the cards' channels
        [Fact]
        public void AppliedSettingsConfigureTheChannels()
        {
            // Settings for every card reported by MAI.Properties; only SIM0002 is edited.
            MAISettings settings = MAISettings.Create(MAI.Properties);
            MAISettingsDevice card = settings.Devices.Single(d => d.SerialNumber == "SIM0002");
            card.AD_SetSampleRate = true;
            card.AD_SampleRate = 2000;
            card.AD_ChannelList[3].Active = true;
            card.AD_ChannelList[3].Name = "pressure";
            card.CT_ChannelList[1].Active = true;
            card.CT_ChannelList[1].Countermode = Calnoren.MAITransportClasses.CounterMode.Period;
            card.DA_ChannelList[2].Active = true;
            // SetDirection together with Direction makes TTL bit 5 an output (662).
            card.TTL_ChannelList[5].SetDirection = true;
            card.TTL_ChannelList[5].Direction = (int)IODirection.Output;
            card.TTL_ChannelList[6].Active = true;

            MAIDevice device = MAI.GetDeviceBySerialNumber("SIM0002");
            try
            {
                // Applies all the cards' settings; 663 shows SIM0001, left unedited, gets no AD
                // channel.
                MAI.ApplySetting(settings);

                // Single: only the active channel 3 yields a measurement channel, with its name.
                MAIMeasurementChannelAD ad = device.ADChannels.GetMeasurementChannels().Single();
                Assert.Equal(3u, ad.HardwareChannelNumber);
                Assert.Equal("pressure", ad.Name);
                Assert.Equal(2000, device.ADChannels.GetSampleRate());
                Assert.Equal(1u, device.CTChannels.GetMeasurementChannels().Single().HardwareChannelNumber);
                Assert.Equal(CounterMode.PERIODCOUNTER, device.CTChannels.get_Item(1).Mode);
                Assert.Equal(2u, device.DAChannels.GetOutputChannels().Single().HardwareChannelNumber);
                Assert.Equal(6u, device.TTLChannels.GetMeasurementChannels().Single().HardwareChannelNumber);
                Assert.Equal(IODirection.Output, device.TTLChannels.get_Item(5).GetChannelDirection());
                Assert.Equal(0u, MAI.GetDeviceBySerialNumber("SIM0001").NumberOfCreatedADMeasurementChannels);
            }
            finally
            {
                // The direction is restored before the channel lists are cleared.
                device.TTLChannels.get_Item(5).SetChannelDirection(IODirection.Input);
                device.ClearAllChannelLists();
            }
        }

        // On the audio card (SIM0002, StandInCards) the audio settings applied from a settings object and the
        // card's other audio switches come back in the ADC and DAC status words and decode per side; its AD
        // channels are read through the data sink in the audio card's stream (AD, then counters, no TTL), a channel
        // with IEPE gain on at its input's level
        [Fact]
        public void AudioCardSettingsReachTheCardItsStatusWordsDecodeAndItsSineIsRead()
        {
            MAIDevice device = MAI.GetDeviceBySerialNumber("SIM0002");
            MAIChannelControllerAD ad = device.ADChannels;
            MAIChannelControllerDA da = device.DAChannels;
            MAISettingsDevice card = MAISettings.Create(MAI.Properties).Devices.Single(d => d.SerialNumber == "SIM0002");
            card.AD_ChannelList[2].Audio_IEPEOn = true;                   // ADC 1, left side
            card.AD_ChannelList[2].Audio_SingleEnded = true;
            card.AD_ChannelList[2].IEPE_Gain = true;
            card.AD_ChannelList[3].Audio_DCOn = true;                     // ADC 1, right side
            card.AD_SetSampleRate = true;
            card.AD_SampleRate = 2000;
            // Besides AD 2 and 9, counter 0 synced to the AD channels and TTL 0 are set active.
            card.AD_ChannelList[2].Active = true;
            card.AD_ChannelList[9].Active = true;
            card.CT_ChannelList[0].Active = true;
            card.CT_ChannelList[0].SyncToADChannels = true;
            card.TTL_ChannelList[0].Active = true;
            try
            {
                device.ApplySetting(card);
                // These switches are set on the card directly, outside the settings object.
                ad.get_Item(3).SetAudioHighPassFilter(true);
                ad.SetDFFilterResponse(1, DFFilterResponse.LowGroupDelay);
                ad.SetDiffAmpBit(1, true);
                da.SetMonauralAudio(true);

                Assert.True(device.IsAudioDevice);
                AudioADCStatus adc = ad.GetAudioADCStatus(1);
                // Traced: channel 2's settings give IEPE, single-ended and gain on, while DC and
                // high-pass stay off.
                Assert.Equal(new[] { true, true, false, true, false }, new[] { adc.LeftChannel_IEPE, adc.LeftChannel_SingleEnded,
                    adc.LeftChannel_DC, adc.LeftChannel_GainEnabled, adc.LeftChannel_Highpass });
                // Channel 3 gives DC from its settings and high-pass from the switch at 697; IEPE,
                // single-ended and gain stay off.
                Assert.Equal(new[] { false, false, true, false, true }, new[] { adc.RightChannel_IEPE, adc.RightChannel_SingleEnded,
                    adc.RightChannel_DC, adc.RightChannel_GainEnabled, adc.RightChannel_Highpass });
                Assert.Equal(DFFilterResponse.LowGroupDelay, adc.DigFilterResponseType);
                Assert.True(adc.DiffAmpEnabled);

                // ADC 0 is untouched, so it keeps the Classic response and every switch off, which
                // shows the ADC 1 settings did not spread.
                AudioADCStatus other = ad.GetAudioADCStatus(0);
                Assert.Equal(DFFilterResponse.Classic, other.DigFilterResponseType);
                Assert.False(other.DiffAmpEnabled || other.LeftChannel_IEPE || other.RightChannel_Highpass);

                AudioDACStatus dac = da.GetAudioDACStatus();
                Assert.True(dac.Monaural);
                Assert.False(dac.LoopBack);
                da.SetADLoopBackMode(true);
                Assert.True(da.GetAudioDACStatus().LoopBack);
                da.SetADLoopBackMode(false);

                // Records through a preview sink with the helper from MeasurementTests.
                MAIDataSinkPreview preview = MeasurementTests.RecordPreview(device);
                // A sine of amplitude 1 has an RMS of sqrt(0.5), about 0.707, checked to 2 places,
                // with peaks at ±1 checked to 3.
                Assert.Equal(Math.Sqrt(0.5), preview.GetRootMeanSquare("AD_9"), 2);
                preview.GetBufferMaxMin("AD_9", out double max, out double min);
                Assert.Equal(1, max, 3);
                Assert.Equal(-1, min, 3);
                preview.GetBufferMaxMin("AD_2", out max, out min);           // IEPE gain on: the 3 Hz sine still reads 1 V
                Assert.Equal(1, Math.Max(max, -min), 2);
                preview.GetBufferMaxMin("CT_0", out double highestCount, out double lowestCount);
                Assert.InRange(highestCount - lowestCount, 150, 250);         // one count a millisecond
            }
            finally
            {
                // Stops and clears first, then returns each switch to its default as read at
                // 711-713: Classic response and all switches off.
                device.StopMeasure();
                device.ClearAllChannelLists();
                ad.ResetIEPE();
                ad.get_Item(3).SetAudioHighPassFilter(false);
                ad.SetDFFilterResponse(1, DFFilterResponse.Classic);
                ad.SetDiffAmpBit(1, false);
                da.SetMonauralAudio(false);
                da.SetADLoopBackMode(false);
            }
        }
    }
}
