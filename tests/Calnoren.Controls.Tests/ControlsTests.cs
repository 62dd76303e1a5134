/*
 * Drives the Calnoren.Controls configuration dialogs through FormDriver, whose timer answers each
 * modal form from inside its modal loop. Most tests build settings from card properties and open a
 * dialog with a lambda that edits it and clicks OK or Cancel. After the using block they check
 * what the dialog wrote back into the same settings object. Page and SelectRow switch the page or
 * the channel row, then pump Application.DoEvents so the dialog reloads its controls before the
 * next Find. Tests that apply settings to the cards reported by MAI reset those cards in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using Calnoren.MAITransportClasses;

namespace Calnoren.Controls.Tests
{
    using CounterMode = Calnoren.MAITransportClasses.CounterMode;

    public class ControlsTests
    {
        /// <summary>
        /// Properties of a card as a device reports them: 4 AD, 2 DA, 2 CT (impulse, frequency,
        /// period; each mode with every parameter row), 2 TTL ports of 8 bits, 2 PWM channels and an
        /// SSI controller.
        /// </summary>
        private static MAIPropertiesDevice Card(string serial)
        {
            // Four AD, two DA, two TTL and two CT channels, with only two counter parameter
            // boundaries (RESOLUTION 0..1, COMPAREBITWIDTH 8..32); the serial is what the settings
            // are later matched by, so two calls with different serials give two distinct cards.
            return new MAIPropertiesDevice
            {
                SerialNumber = serial, DeviceType = "USB", HasSSIController = true, HasCTScanlist = true, NumberOfPWMChannels = 2,
                ADChannels = Enumerable.Range(0, 4).Select(i => new MAIPropertiesChannelAD { ChannelNumber = i, OnlineFunctionsPossible = true }).ToList(),
                DAChannels = Enumerable.Range(0, 2).Select(i => new MAIPropertiesChannelDA { ChannelNumber = i }).ToList(),
                TTLChannels = Enumerable.Range(0, 2).Select(i => new MAIPropertiesChannelTTL { ChannelNumber = i, BitWidth = 8 }).ToList(),
                CTChannels = Enumerable.Range(0, 2).Select(i => new MAIPropertiesChannelCT
                {
                    ChannelNumber = i,
                    CounterType = (uint)(CounterMode.Impulse | CounterMode.Frequency | CounterMode.Period),
                    CTTypesParameters = Enumerable.Repeat(0xFFFu, 32).ToArray(),
                    CTParameterBoundaries = new List<MAIPropertiesChannelCTParameter>
                    {
                        new MAIPropertiesChannelCTParameter { TypeID = (uint)CounterParameter.RESOLUTION, MinValue = 0, MaxValue = 1 },
                        new MAIPropertiesChannelCTParameter { TypeID = (uint)CounterParameter.COMPAREBITWIDTH, MinValue = 8, MaxValue = 32 },
                    },
                }).ToList(),
            };
        }

        private static void Page(Control root, string radioButton)
        {
            // Checking the radio button switches the page; DoEvents lets the queued handlers and
            // layout run before the caller looks up controls on the new page.
            FormDriver.Find<RadioButton>(root, radioButton).Checked = true;
            Application.DoEvents();
        }

        /// <summary>The pages, the rates and OK/Cancel lie inside the dialog's client area.</summary>
        private static void AssertInside(Form f)
        {
            foreach (string name in new[] { "deviceConfiguration", "m_ConfSampleRates", "buttonOK", "buttonCancel" })
            {
                Control c = FormDriver.Find<Control>(f, name);
                // The control's client rectangle goes to screen and back into form client
                // coordinates, so nesting depth does not matter; a control clipped by the form
                // edge fails with its name as the message.
                Assert.True(f.ClientRectangle.Contains(f.RectangleToClient(c.RectangleToScreen(c.ClientRectangle))), name);
            }
        }

        [Fact]
        public void ConfigureDevice_EditsEveryPage_OkReturnsEdits_CancelKeepsSettings()
        {
            MAIPropertiesDevice card = Card("SIM0001");
            MAISettingsDevice settings = MAISettingsDevice.Create(card);
            // The SSI values are preset so the SSI page must show them (112-113), and Anonymous is
            // set to check that OK leaves it as it was (125).
            settings.SSI_Configure = true;
            settings.SSI_ConfigBitWidth = 13;
            settings.Anonymous = true;

            // The lambda runs once the dialog is modal, posted from FormDriver's timer, while
            // FormConfigureDevice.Show at 119 blocks until buttonOK closes the dialog.
            using (new FormDriver("FormConfigureDevice", f =>
            {
                AssertInside(f);
                FormDriver.Find<ComboBox>(f, "comboBoxRunningmode").SelectedIndex = 1;
                FormDriver.Find<CheckBox>(f, "checkBoxStreamingode").Checked = true;
                FormDriver.Find<ComboBox>(f, "comboBoxExternTrig").SelectedIndex = 1;

                Page(f, "radioButtonAD");
                // Checking item 2 activates AD channel 2; SelectRow then loads that channel into
                // the detail controls, so the gain index 3 lands on channel 2 (127).
                FormDriver.Find<ListView>(f, "lvChannelList").Items[2].Checked = true;
                FormDriver.SelectRow(f, 2);
                FormDriver.Find<ComboBox>(f, "comboBoxGain").SelectedIndex = 3;
                TextBox rate = FormDriver.Find<TextBox>(f, "textBoxADSampleRate");
                // Text alone is not taken: the rate is committed on Leave, which FormDriver.Leave
                // raises directly, and "2.5 kHz" must come back as 2500.0 with AD_SetSampleRate
                // set.
                rate.Text = "2.5 kHz";
                FormDriver.Leave(rate);

                Page(f, "radioButtonDA");
                FormDriver.SelectRow(f, 1);
                FormDriver.Find<TextBox>(f, "textBoxChannelName").Text = "Valve";

                Page(f, "radioButtonCT");
                FormDriver.Find<ListView>(f, "lvChannelList").Items[1].Checked = true;
                FormDriver.SelectRow(f, 1);
                ComboBox mode = FormDriver.Find<ComboBox>(f, "comboBoxCounterMode");
                mode.SelectedIndex = mode.Items.IndexOf("Impulse counter");                  // the mode with the most rows
                ScrollableControl ctPage = (ScrollableControl)mode.Parent;
                Control factor = FormDriver.Find<Control>(ctPage, "textBoxFactorB");         // the user scaling row
                // The factor row's Y in page client coordinates becomes the scroll offset, which
                // brings that row to the top of the scrolled page.
                ctPage.AutoScrollPosition = new Point(0, ctPage.PointToClient(factor.PointToScreen(Point.Empty)).Y);
                // Walks each container from the field's parent up to the form and asserts the
                // scrolled-to field lies wholly inside each one's client area on screen; a
                // clipping container fails with its name.
                for (Control c = factor.Parent; c != f; c = c.Parent)
                    Assert.True(c.RectangleToScreen(c.ClientRectangle).Contains(factor.RectangleToScreen(factor.ClientRectangle)), c.Name);
                // The name typed under the impulse counter mode must survive the switch to Period
                // below (134).
                FormDriver.Find<TextBox>(ctPage, "textBoxChannelName").Text = "Flow";
                mode.SelectedIndex = mode.Items.IndexOf("Period");
                FormDriver.Find<CheckBox>(f, "checkBoxSyncToAD").Checked = false;

                Page(f, "radioButtonTTL");
                FormDriver.SelectRow(f, 0);
                FormDriver.Find<CheckBox>(f, "checkBoxSetDirection").Checked = true;
                FormDriver.Find<ComboBox>(f, "comboBoxDirection").SelectedIndex = 1;

                Page(f, "radioButtonPWM");
                FormDriver.SelectRow(f, 1);
                FormDriver.Find<TextBox>(f, "textBoxStartFrequency").Text = "1000";

                Page(f, "radioButtonSSI");
                // These values come from the settings preset at 65-66, not from the card.
                Assert.True(FormDriver.Find<CheckBox>(f, "checkBoxENableSSI").Checked);
                Assert.Equal("13", FormDriver.Find<TextBox>(f, "textBoxBitWidth").Text);
                FormDriver.Find<TextBox>(f, "textBoxClkFreq").Text = "250000";

                FormDriver.Find<Button>(f, "buttonOK").PerformClick();
            }))
            {
                Assert.Equal(DialogResult.OK, FormConfigureDevice.Show("Card", card, settings, true));
            }

            // The dialog writes its edits into the settings object it was given, so the asserts
            // read that same object.
            Assert.Equal(1, settings.RunningMode);
            Assert.True(settings.StreamingMode);
            Assert.Equal(1, settings.ExternTrigger);
            Assert.True(settings.Anonymous);
            Assert.True(settings.AD_ChannelList[2].Active);
            Assert.Equal(3, settings.AD_ChannelList[2].GainFactor);
            Assert.Equal(2500.0, settings.AD_SampleRate);
            Assert.True(settings.AD_SetSampleRate);
            Assert.Equal("Valve", settings.DA_ChannelList[1].Name);
            Assert.True(settings.CT_ChannelList[1].Active);
            Assert.Equal(CounterMode.Period, settings.CT_ChannelList[1].Countermode);
            Assert.False(settings.CT_ChannelList[1].SyncToADChannels);
            Assert.Equal("Flow", settings.CT_ChannelList[1].Name);
            Assert.True(settings.CT_SetSampleRate);
            Assert.True(settings.TTL_ChannelList[0].SetDirection);
            Assert.Equal(1, settings.TTL_ChannelList[0].Direction);
            Assert.Equal(1000u, settings.PWM_ChannelList[1].StartFrequency);
            Assert.True(settings.SSI_Configure);
            Assert.Equal(250000.0, settings.SSI_ConfigFrequency);

            // A second session sets the running mode to 2 and cancels; 150 still finds the 1
            // stored by the first OK, so Cancel discards edits.
            using (new FormDriver("FormConfigureDevice", f =>
            {
                FormDriver.Find<ComboBox>(f, "comboBoxRunningmode").SelectedIndex = 2;
                FormDriver.Find<Button>(f, "buttonCancel").PerformClick();
            }))
            {
                Assert.Equal(DialogResult.Cancel, FormConfigureDevice.Show("Card", card, settings, false));
            }
            Assert.Equal(1, settings.RunningMode);
        }

        [Fact]
        public void ConfigureAllDevices_EditsTheChosenCard_AndAddsMissingSettings()
        {
            // Only the first card has settings, so the dialog must add settings for the second
            // card once it is chosen, giving the two entries checked at 173.
            MAIProperties properties = new MAIProperties { AvailableDevices = new List<MAIPropertiesDevice> { Card("SIM0001"), Card("SIM0002") } };
            MAISettings settings = new MAISettings { Devices = new List<MAISettingsDevice> { MAISettingsDevice.Create(properties.AvailableDevices[0]) } };

            using (new FormDriver("FormConfigureAllDevices", f =>
            {
                AssertInside(f);
                FormDriver.Find<ComboBox>(f, "comboBoxDevice").SelectedIndex = 1;
                // Lets the serial box update for the newly chosen card before it is read.
                Application.DoEvents();
                Assert.Equal("SIM0002", FormDriver.Find<TextBox>(f, "textBoxSN").Text);
                FormDriver.Find<ComboBox>(f, "comboBoxExternTrig").SelectedIndex = 1;
                FormDriver.Find<ComboBox>(f, "comboBoxSignalEdge").SelectedIndex = 1;
                FormDriver.Find<Button>(f, "buttonOK").PerformClick();
            }))
            {
                Assert.Equal(DialogResult.OK, FormConfigureAllDevices.Show("Cards", properties, settings));
            }

            Assert.Equal(2, settings.Devices.Count);
            MAISettingsDevice second = settings.Devices.Single(d => d.SerialNumber == "SIM0002");
            Assert.Equal(1, second.ExternTrigger);
            Assert.Equal(1, second.ExtTrigSigEdge);
            // The first card's settings keep trigger 0, so the edit went to the chosen card only.
            Assert.Equal(0, settings.Devices[0].ExternTrigger);
        }

        // the AD page shows the IEPE panels of the card's IEPE type (StandInCards: SIM0001 DSP-IEPE, SIM0002
        // audio); a choice made there for channel 2 survives OK, and the applied settings set it on the card,
        // whose status word of that channel (ADC 1, left side) gives it back
        [Fact]
        public void ConfigureDevice_ShowsTheCardsIEPEPanels_AndTheChoiceReachesTheCard()
        {
            // Opens the dialog for the card with this serial from MAI.Properties, checks which
            // IEPE panels row 2 shows, lets choose edit the visible panel, confirms with OK and
            // then applies the settings to the device with the same serial.
            MAISettingsDevice EditAndApply(string serial, bool audio, Action<Control> choose)
            {
                MAIPropertiesDevice card = MAI.Properties.AvailableDevices.Single(p => p.SerialNumber == serial);
                MAISettingsDevice settings = MAISettingsDevice.Create(card);
                using (new FormDriver("FormConfigureDevice", f =>
                {
                    Page(f, "radioButtonAD");
                    FormDriver.SelectRow(f, 2);
                    // Both the shown and the hidden panels are asserted, so a panel left visible
                    // for the wrong card type fails too.
                    Assert.Equal(audio, FormDriver.Find<Control>(f, "AudioIEPE").Visible);
                    Assert.Equal(audio, FormDriver.Find<Control>(f, "Audio_ADC_DAC").Visible);
                    Assert.Equal(!audio, FormDriver.Find<Control>(f, "DSP_IEPE").Visible);
                    choose(FormDriver.Find<Control>(f, audio ? "AudioIEPE" : "DSP_IEPE"));
                    FormDriver.Find<Button>(f, "buttonOK").PerformClick();
                }))
                {
                    Assert.Equal(DialogResult.OK, FormConfigureDevice.Show(serial, card, settings, false));
                }
                MAI.GetDeviceBySerialNumber(serial).ApplySetting(settings);
                return settings;
            }

            // Looked up before the try, so the finally block can reset both cards even when an
            // edit fails.
            MAIDevice dspCard = MAI.GetDeviceBySerialNumber("SIM0001"), audioCard = MAI.GetDeviceBySerialNumber("SIM0002");
            try
            {
                MAISettingsDevice audio = EditAndApply("SIM0002", true, panel =>
                {
                    FormDriver.Find<CheckBox>(panel, "checkBoxIEPE").Checked = true;
                    FormDriver.Find<CheckBox>(panel, "checkBoxGain").Checked = true;
                });
                Assert.True(audio.AD_ChannelList[2].Audio_IEPEOn && audio.AD_ChannelList[2].IEPE_Gain);
                AudioADCStatus status = audioCard.ADChannels.GetAudioADCStatus(1);
                // Only the left side of the status word carries channel 2's choice; the right side
                // stays off.
                Assert.True(status.LeftChannel_IEPE && status.LeftChannel_GainEnabled && !status.RightChannel_IEPE);

                MAISettingsDevice dsp = EditAndApply("SIM0001", false, panel =>
                {
                    // The combo index is cast from IEPEMode, so its items are expected in enum
                    // order.
                    FormDriver.Find<ComboBox>(panel, "comboBoxIEPEMode").SelectedIndex = (int)IEPEMode.DC_Diff_IEPE_off;
                    FormDriver.Find<CheckBox>(panel, "checkBoxGain").Checked = true;
                });
                Assert.Equal((int)IEPEMode.DC_Diff_IEPE_off, dsp.AD_ChannelList[2].DSP_IEPEMode);
                status = dspCard.ADChannels.GetAudioADCStatus(1);
                // Traced: DC_Diff_IEPE_off with the gain box checked reads back as IEPE off, DC
                // on, not single-ended and gain on.
                Assert.Equal(new[] { false, true, false, true }, new[] { status.LeftChannel_IEPE, status.LeftChannel_DC,
                    status.LeftChannel_SingleEnded, status.LeftChannel_GainEnabled });
            }
            finally
            {
                foreach (MAIDevice device in new[] { dspCard, audioCard })
                {
                    // Undoes what ApplySetting set, so tests sharing these cards start from the
                    // reset state.
                    device.ADChannels.ResetIEPE();
                    device.ClearAllChannelLists();
                }
            }
        }

        /// <summary>
        /// A DeviceConfiguration hosted in a form shown non-modally, on the AD page with channel 0
        /// selected.
        /// </summary>
        private static Form HostOnAdPage(MAIPropertiesDevice card, MAISettingsDevice settings)
        {
            Form host = new Form();
            DeviceConfiguration config = new DeviceConfiguration { DeviceProperties = card, DeviceSettings = settings };
            host.Controls.Add(config);
            // Show and DoEvents create the handles and run the control's load handling, so the
            // radio buttons and the channel list respond; the caller disposes the form.
            host.Show();
            Application.DoEvents();
            Page(host, "radioButtonAD");
            FormDriver.SelectRow(host, 0);
            return host;
        }

        [Fact]
        public void UserScaling_RealtimeList_AndTriggerDialog_ChangeTheChannel()
        {
            MAIPropertiesDevice card = MAI.Properties.AvailableDevices[0];   // the device stand-in's first card, 16 TTL lines
            MAISettingsDevice settings = MAISettingsDevice.Create(card);
            using (Form host = HostOnAdPage(card, settings))
            {
                // buttonUserScaling opens FormADUserScaling modally; the driver fills it in while
                // PerformClick at 270 blocks.
                using (new FormDriver("FormADUserScaling", f =>
                {
                    // Index 1 comes back as AD_UserScalingMode.Linear (272).
                    FormDriver.Find<ComboBox>(f, "comboBoxMode").SelectedIndex = 1;
                    FormDriver.Find<TextBox>(f, "textBoxFactorA").Text = "0.5";
                    FormDriver.Find<TextBox>(f, "textBoxFactorB").Text = "2";
                    FormDriver.Find<Button>(f, "buttonOK").PerformClick();
                }))
                {
                    FormDriver.Find<Button>(host, "buttonUserScaling").PerformClick();
                }
                Assert.Equal((int)AD_UserScalingMode.Linear, settings.AD_ChannelList[0].UserScalingMode);
                Assert.Equal(0.5, settings.AD_ChannelList[0].UserScalingFactorA);
                Assert.Equal(2.0, settings.AD_ChannelList[0].UserScalingFactorB);
                // With A = 0.5 and B = 2 the host's summary reads y = A + B * x.
                Assert.Equal("y = 0.5 + 2 * x", FormDriver.Find<TextBox>(host, "textBoxUserScaling").Text);

                // Two answers: the realtime list's add button opens FormConfigTrigger as a nested
                // modal dialog, which the driver finds on a later tick because the list's answer
                // was posted.
                using (new FormDriver(
                    "FormConfigRealtimeList", f => FormDriver.Find<Button>(f, "buttonAddTrigger").PerformClick(),
                    "FormConfigTrigger", f =>
                    {
                        // The list is fetched here so this answer can close it too; it was
                        // answered once and nothing else would close it, so the click at 298 would
                        // not return.
                        Form list = Application.OpenForms.OfType<Form>().Single(o => o.Name == "FormConfigRealtimeList");
                        try
                        {
                            FormDriver.Find<CheckBox>(f, "checkBoxActive1").Checked = true;
                            FormDriver.Find<ComboBox>(f, "comboBoxType1").SelectedIndex = 3;
                            FormDriver.Find<TextBox>(f, "textBoxTrig1Thresh1").Text = "1.5";
                            // The card has 16 TTL lines, one pin entry each.
                            Assert.Equal(16, FormDriver.Find<ComboBox>(f, "comboBoxTTLPin1").Items.Count);
                            FormDriver.Find<ComboBox>(f, "comboBoxTTLPin1").SelectedIndex = 9;
                            FormDriver.Find<Button>(f, "buttonOK").PerformClick();
                        }
                        finally
                        {
                            // Runs even when an assertion fails, so both dialogs unwind;
                            // FormDriver records the failure and rethrows it on Dispose.
                            f.Close();
                            FormDriver.Find<Button>(list, "buttonClose").PerformClick();
                        }
                    }))
                {
                    FormDriver.Find<Button>(host, "buttonSetRealtimeFN").PerformClick();
                }
                // Single: exactly one realtime function was added, with the start trigger's values
                // as entered.
                MAISettingsChannelADRealtimeFunction trigger = settings.AD_ChannelList[0].RealtimeFunctions.Single();
                Assert.Equal(RTFunctionType.Trigger, trigger.Type);
                Assert.True(trigger.StartTrigger.Aktiv);
                Assert.Equal(3, trigger.StartTrigger.Typ);
                Assert.Equal(1.5, trigger.StartTrigger.Schwellwert1);
                Assert.Equal(9u, trigger.StartTrigger.TTLKlemme);
                Assert.Equal("Trigger", FormDriver.Find<TextBox>(host, "textBoxRealtime").Text);
            }
        }

        [Fact]
        public void TriggerDialog_RefusesAThresholdThatIsNotANumber_AndKeepsTheFunction()
        {
            // Looked up by name; Activator.CreateInstance with true also accepts a nonpublic
            // parameterless constructor.
            Type dialog = typeof(DeviceConfiguration).Assembly.GetType("Calnoren.Controls.FormConfigTrigger");
            // Shown non-modally, so the driver answers only the modal message boxes the dialog
            // raises and keeps their texts.
            using (Form dlg = (Form)Activator.CreateInstance(dialog, true))
            using (FormDriver driver = new FormDriver())
            {
                dlg.Show();
                FormDriver.Find<CheckBox>(dlg, "checkBoxActive1").Checked = true;
                FormDriver.Find<TextBox>(dlg, "textBoxTrig1Thresh1").Text = "1,5";
                FormDriver.Find<Button>(dlg, "buttonOK").PerformClick();
                // "1,5" is refused with this message and the dialog stays open.
                Assert.Equal(new[] { "Threshold 1 of the start trigger is not a number." }, driver.Messages);
                Assert.True(dlg.Visible);

                // With no trigger active, OK is refused with a different message, the last one
                // recorded.
                FormDriver.Find<CheckBox>(dlg, "checkBoxActive1").Checked = false;
                FormDriver.Find<Button>(dlg, "buttonOK").PerformClick();
                Assert.Equal("At least one trigger must be active.", driver.Messages.Last());
            }
        }

        [Fact]
        public void GeneralPage_RefusesATriggerCountThatIsNotANumber_WithItsMessage()
        {
            MAIPropertiesDevice card = Card("SIM0001");
            MAISettingsDevice settings = MAISettingsDevice.Create(card);
            settings.AD_ChannelList[0].RealtimeFunctions = new List<MAISettingsChannelADRealtimeFunction> { new MAISettingsChannelADRealtimeFunction() };
            settings.AD_PreTriggerValues = 100;
            using (Form host = HostOnAdPage(card, settings))
            {
                Page(host, "radioButtonDevice");
                TextBox pre = FormDriver.Find<TextBox>(host, "textBoxPreTrigger");
                Assert.Equal("100", pre.Text);
                // Setting Text runs the page's handler at once, so the exception comes out of the
                // setter, names PreTriggerValues and leaves the stored 100.
                MisconfigException e = Assert.Throws<MisconfigException>(() => pre.Text = "12x");
                Assert.Equal("PreTriggerValues", e.Parameter);
                Assert.Equal(100u, settings.AD_PreTriggerValues);
                // A valid number is stored immediately and marks AD_SetTriggerValues.
                pre.Text = "250";
                Assert.Equal(250u, settings.AD_PreTriggerValues);
                Assert.True(settings.AD_SetTriggerValues);
            }
        }

        [Fact]
        public void DeviceImage_BySerialNumber()
        {
            CYLETIXDeviceImage image = CYLETIXDeviceImage.GetCYLETIXDeviceImagesBySerial("RT-G0B-1034-i");
            Assert.Equal(16, image.Large.Width);
            Assert.NotNull(image.Small);
            Assert.Contains("G0A-1024-i", CYLETIXDeviceImage.GetKnownSerialnumbers());
            // A known serial may still have no large image: Large is null.
            Assert.Null(CYLETIXDeviceImage.GetCYLETIXDeviceImagesBySerial("RT-G0A-1024-i").Large);
            // An unknown serial throws a plain Exception with the message "Unknown Device".
            Assert.Equal("Unknown Device", Assert.Throws<Exception>(() => CYLETIXDeviceImage.GetCYLETIXDeviceImagesBySerial("SIM0001")).Message);
        }
    }
}
