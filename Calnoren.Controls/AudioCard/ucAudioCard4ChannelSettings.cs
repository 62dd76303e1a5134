/*
 * Hosts four channel panels in two converter groups and keeps the device and the panels in step.
 * Each user change goes straight to MyDevice: a panel's SettingsChanged writes that channel's
 * coupling, wiring, supply, gain and high-pass, while the filter combos and the mono box write
 * their group-level setting. After every write the whole view is reloaded from the device status,
 * so the controls show what the device reports. Nothing is sent while MyDevice is null, and device
 * errors appear in a message box.
 */
using System;
using System.Windows.Forms;

namespace Calnoren.Controls.AudioCard
{
    public partial class ucAudioCard4ChannelSettings : UserControl
    {
        public ucAudioCard4ChannelSettings()
        {
            InitializeComponent();

            // Panels 0 and 1 sit in the ADC 0 group and panels 2 and 3 in ADC 1, matching the
            // left/right status fields read for them in RefreshUsercontrolsWithDeviceSettings.
            ucAudioChannelSetting0.groupBoxChannelName.Text = "linker Kanal (0)";
            ucAudioChannelSetting1.groupBoxChannelName.Text = "rechter Kanal (1)";
            ucAudioChannelSetting2.groupBoxChannelName.Text = "linker Kanal (2)";
            ucAudioChannelSetting3.groupBoxChannelName.Text = "rechter Kanal (3)";

        }

        private void ucAudioCard4ChannelSettings_Load(object sender, EventArgs e)
        {
            // The combos start with no selection, so this change fires their handlers, which
            // return without writing while MyDevice is null.
            comboBoxDFResponse0.SelectedIndex = 0;
            comboBoxDFResponse1.SelectedIndex = 0;
        }

        public MAIDevice MyDevice { get; set; }

        /// <summary>
        /// Pushes the panel state to the device. All four channels, the combos and the mono box
        /// are written before a single full refresh at the end, so each sends the state it held
        /// when this was called.
        /// </summary>
        public void InitChSettingsOnDevice()
        {
            if (MyDevice == null)
                return;

            try
            {
                WriteChannelToDevice(0, ucAudioChannelSetting0);
                WriteChannelToDevice(1, ucAudioChannelSetting1);
                WriteChannelToDevice(2, ucAudioChannelSetting2);
                WriteChannelToDevice(3, ucAudioChannelSetting3);

                // The combo index is cast directly to DFFilterResponse, so the item order Classic,
                // Low Group Delay must match the enum values.
                MyDevice.ADChannels.SetDFFilterResponse(1, (DFFilterResponse)comboBoxDFResponse1.SelectedIndex);
                MyDevice.ADChannels.SetDFFilterResponse(0, (DFFilterResponse)comboBoxDFResponse0.SelectedIndex);

                MyDevice.DAChannels.SetMonauralAudio(this.checkBoxMonaural.Checked);

                this.RefreshUsercontrolsWithDeviceSettings();
            }
            catch (Exception ex)
            {
                // Failures are shown but not rethrown, and the calls after the failing one are
                // skipped.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern for each panel handler: do nothing without a device, write that one
        /// channel, show any error.
        /// </summary>
        private void ucAudioChannelSetting1_SettingsChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;

            ucAudioChannelSetting AudioChannelSetting = ucAudioChannelSetting1;
            try
            {
                SetUsercontrolSettingsOnDevice(1, AudioChannelSetting);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// ChannelNumber selects ADChannels[ChannelNumber]. A checked DC or Single Ended button
        /// passes true, and AC or Differential passes false.
        /// </summary>
        private void SetUsercontrolSettingsOnDevice(int ChannelNumber, ucAudioChannelSetting myControl)
        {
            WriteChannelToDevice(ChannelNumber, myControl);

            //Sync Status off all 4 channels and check radio buttons & co
            this.RefreshUsercontrolsWithDeviceSettings();
        }

        private void WriteChannelToDevice(int ChannelNumber, ucAudioChannelSetting myControl)
        {
            MyDevice.ADChannels.get_Item(ChannelNumber).SetIEPEMode(
                myControl.checkBoxIEPE.Checked,
                myControl.radioButtonDC.Checked,
                myControl.radioButtonSE.Checked,
                myControl.checkBoxGain.Checked);

            MyDevice.ADChannels.get_Item(ChannelNumber).SetAudioHighPassFilter(myControl.checkBoxHighpass.Checked);
        }

        /// <summary>
        /// Copies both ADC status blocks and the DAC status into every control. Channel n comes
        /// from ADC n / 2, the left side for even n and the right for odd n; channel 3, for
        /// example, is ADC 1's right channel. Nothing here checks MyDevice, so it must already be
        /// set.
        /// </summary>
        public void RefreshUsercontrolsWithDeviceSettings()
        {
            AudioADCStatus AIStatus0 = MyDevice.ADChannels.GetAudioADCStatus(0);
            AudioADCStatus AIStatus1 = MyDevice.ADChannels.GetAudioADCStatus(1);
            AudioDACStatus DAStatus = MyDevice.DAChannels.GetAudioDACStatus();

            // UpdateWithoutDeviceCall suppresses the panels' own handlers, so these calls do not
            // write back to the device.
            ucAudioChannelSetting0.UpdateWithoutDeviceCall(
                AIStatus0.LeftChannel_IEPE, AIStatus0.LeftChannel_GainEnabled, AIStatus0.LeftChannel_DC, AIStatus0.LeftChannel_SingleEnded, AIStatus0.LeftChannel_Highpass);
            ucAudioChannelSetting1.UpdateWithoutDeviceCall(
                AIStatus0.RightChannel_IEPE, AIStatus0.RightChannel_GainEnabled, AIStatus0.RightChannel_DC, AIStatus0.RightChannel_SingleEnded, AIStatus0.RightChannel_Highpass);
            ucAudioChannelSetting2.UpdateWithoutDeviceCall(
                AIStatus1.LeftChannel_IEPE, AIStatus1.LeftChannel_GainEnabled, AIStatus1.LeftChannel_DC, AIStatus1.LeftChannel_SingleEnded, AIStatus1.LeftChannel_Highpass);
            ucAudioChannelSetting3.UpdateWithoutDeviceCall(
                AIStatus1.RightChannel_IEPE, AIStatus1.RightChannel_GainEnabled, AIStatus1.RightChannel_DC, AIStatus1.RightChannel_SingleEnded, AIStatus1.RightChannel_Highpass);

            // Assigning SelectedIndex or Checked raises the change handler only when the value
            // differs. A different value makes that handler write it to the device and refresh
            // once more.
            comboBoxDFResponse0.SelectedIndex = (int)AIStatus0.DigFilterResponseType;
            comboBoxDFResponse1.SelectedIndex = (int)AIStatus1.DigFilterResponseType;

            checkBoxMonaural.Checked = DAStatus.Monaural;
        }

        private void ucAudioChannelSetting0_SettingsChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;

            ucAudioChannelSetting AudioChannelSetting = ucAudioChannelSetting0;
            try
            {
                SetUsercontrolSettingsOnDevice(0, AudioChannelSetting);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ucAudioChannelSetting2_SettingsChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;

            ucAudioChannelSetting AudioChannelSetting = ucAudioChannelSetting2;
            try
            {
                SetUsercontrolSettingsOnDevice(2, AudioChannelSetting);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ucAudioChannelSetting3_SettingsChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;

            ucAudioChannelSetting AudioChannelSetting = ucAudioChannelSetting3;
            try
            {
                SetUsercontrolSettingsOnDevice(3, AudioChannelSetting);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void checkBoxMonaural_CheckedChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;
            try
            {
                MyDevice.DAChannels.SetMonauralAudio(this.checkBoxMonaural.Checked);
                this.RefreshUsercontrolsWithDeviceSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void comboBoxDFResponse1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;
            try
            {
                MyDevice.ADChannels.SetDFFilterResponse(1, (DFFilterResponse)comboBoxDFResponse1.SelectedIndex);
                this.RefreshUsercontrolsWithDeviceSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void comboBoxDFResponse0_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (MyDevice == null)
                return;
            try
            {
                MyDevice.ADChannels.SetDFFilterResponse(0, (DFFilterResponse)comboBoxDFResponse0.SelectedIndex);
                this.RefreshUsercontrolsWithDeviceSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
