/*
 * Two-way sync between these controls and the card's DeviceProperties and DeviceSettings, both
 * reached through MasterControl. SetStateFromPropertiesAndConfigs loads properties and then
 * settings into the controls with m_bInternalUpdate raised. Otherwise every user edit calls
 * WriteToDeviceConfig, which copies all control values back into DeviceSettings at once.
 * WriteToDeviceConfig reads MasterControl without a null check, so MasterControl has to be
 * assigned before the user edits anything.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal partial class ConfigGeneral : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// For internal updates (avoid writing and receiving change events at same time)
        /// </summary>
        private bool m_bInternalUpdate;

        /// <summary>
        /// Public constructor
        /// </summary>
        public ConfigGeneral()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this method to set the state of the control from deviceproperties / deviceconfig
        /// </summary>
        internal void SetStateFromPropertiesAndConfigs()
        {
            // Nothing is loaded until both the parent and its DeviceProperties exist. These exits
            // come before the flag is raised.
            if (MasterControl == null) return;
            if (MasterControl.DeviceProperties == null) return;

            // Raised before any control is assigned, because setting Text, Checked or
            // SelectedIndex fires the change handlers. With the flag set, WriteToDeviceConfig
            // returns at once. The finally clears it on every path, including the early returns
            // inside the try.
            m_bInternalUpdate = true;
            try
            {
                //
                // Properties based
                //
                this.textBoxSN.Text = MasterControl.DeviceProperties.SerialNumber;
                // The serial box is editable only when SerialNumberIsFixed is true.
                this.textBoxSN.ReadOnly = !MasterControl.DeviceProperties.SerialNumberIsFixed;
                this.textBoxType.Text = MasterControl.DeviceProperties.DeviceType;

                //
                // Config based
                //
                if (MasterControl.DeviceSettings == null) return;
                // Throw out not matching cards
                if (!MasterControl.DeviceSettings.Anonymous)
                {
                    // For a non-anonymous card, an empty stored serial number is first filled from
                    // the displayed one. Settings are then loaded only if the two match after
                    // trimming; for example, stored "A1" against shown "A2" returns here and
                    // leaves the mode controls unchanged.
                    if (string.IsNullOrEmpty(MasterControl.DeviceSettings.SerialNumber))
                    {
                        MasterControl.DeviceSettings.SerialNumber = this.textBoxSN.Text.Trim();
                    }

                    if (!MasterControl.DeviceSettings.SerialNumber.Equals(this.textBoxSN.Text.Trim())) return;
                }
                // Normal business
                checkBoxFixedDeviceInstance.Checked = MasterControl.DeviceSettings.Anonymous;
                this.comboBoxRunningmode.SelectedIndex = MasterControl.DeviceSettings.RunningMode;
                checkBoxStreamingode.Checked = MasterControl.DeviceSettings.StreamingMode;
                // Assigning this index fires comboBoxExternTrig_SelectedIndexChanged, which
                // enables or disables the dependent controls even during the load. All three
                // SelectedIndex assignments must fall within their lists (three, three and two
                // items), or ComboBox throws ArgumentOutOfRangeException.
                comboBoxExternTrig.SelectedIndex = MasterControl.DeviceSettings.ExternTrigger;
                checkBoxDifferentialMode.Checked = MasterControl.DeviceSettings.ExtTrigDiffMode;
                this.comboBoxSignalEdge.SelectedIndex = MasterControl.DeviceSettings.ExtTrigSigEdge;
                checkBoxUseCard.Checked = MasterControl.DeviceSettings.Included;

                // Enabled is set before the counts are shown. WriteToDeviceConfig later uses this
                // same Enabled state to decide whether the counts are written.
                groupBoxPrePostTriggerConfig.Enabled = this.SettingHasRTTriggers();
                this.textBoxPreTrigger.Text = MasterControl.DeviceSettings.AD_PreTriggerValues.ToString();
                this.textBoxPostTrigger.Text = MasterControl.DeviceSettings.AD_PostTriggerValues.ToString();
                this.checkBoxReTrigger.Checked = MasterControl.DeviceSettings.AD_WaitForStartTrigger;
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        /// <summary>
        /// Returns true at the first Trigger-type realtime function in any analog channel. A null
        /// channel list or null function lists count as none, so a card with no channels gives
        /// false.
        /// </summary>
        private bool SettingHasRTTriggers()
        {
            if (this.MasterControl.DeviceSettings.AD_ChannelList == null) return false;

            foreach (MAISettingsChannelAD channel in this.MasterControl.DeviceSettings.AD_ChannelList)
            {
                if (channel.RealtimeFunctions != null)
                {
                    foreach (MAISettingsChannelADRealtimeFunction fkt in channel.RealtimeFunctions)
                    {
                        if (fkt.Type == RTFunctionType.Trigger) return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Useing this card?
        /// </summary>
        public bool UseCard
        {
            // Reads the checkbox, not DeviceSettings.
            get { return checkBoxUseCard.Checked; }
        }

        internal DeviceConfiguration MasterControl { get; set; }

        private void checkBoxUseCard_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void WriteToDeviceConfig()
        {
            if (m_bInternalUpdate) return;
            if (MasterControl.DeviceSettings == null) return;

            // Included is written even when the card is unchecked. The return after it leaves the
            // card's other stored settings untouched while it is excluded.
            MasterControl.DeviceSettings.Included = checkBoxUseCard.Checked;
            if (!checkBoxUseCard.Checked) return;

            // Every edit rewrites all of these fields together from the current controls, not just
            // the one that changed.
            MasterControl.DeviceSettings.SerialNumber = textBoxSN.Text.Trim();
            MasterControl.DeviceSettings.Anonymous = checkBoxFixedDeviceInstance.Checked;
            MasterControl.DeviceSettings.RunningMode = comboBoxRunningmode.SelectedIndex;
            MasterControl.DeviceSettings.StreamingMode = checkBoxStreamingode.Checked;
            MasterControl.DeviceSettings.ExternTrigger = comboBoxExternTrig.SelectedIndex;
            MasterControl.DeviceSettings.ExtTrigSigEdge = comboBoxSignalEdge.SelectedIndex;
            MasterControl.DeviceSettings.ExtTrigDiffMode = checkBoxDifferentialMode.Checked;
            // While the group is disabled, the stored pre/post counts and the wait flag keep their
            // previous values.
            MasterControl.DeviceSettings.AD_SetTriggerValues = this.groupBoxPrePostTriggerConfig.Enabled;
            if (this.groupBoxPrePostTriggerConfig.Enabled)
            {
                // This runs on every keystroke in either count box, passing the serial number and
                // labels to ConversionHelper along with the text.
                MasterControl.DeviceSettings.AD_PreTriggerValues
                    = ConversionHelper.ToUInt32(
                        textBoxPreTrigger.Text, MasterControl.DeviceSettings.SerialNumber, "RT Trigger", "PreTriggerValues");
                MasterControl.DeviceSettings.AD_PostTriggerValues
                    = ConversionHelper.ToUInt32(
                        textBoxPostTrigger.Text, MasterControl.DeviceSettings.SerialNumber, "RT Trigger", "PostTriggerValues");
                MasterControl.DeviceSettings.AD_WaitForStartTrigger
                    = checkBoxReTrigger.Checked;
            }
        }

        private void checkBoxFixedDeviceInstance_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void textBoxSN_TextChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void comboBoxRunningmode_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void checkBoxStreamingode_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        /// <summary>
        /// Index 0 disables differential mode and signal edge, and any higher index enables them.
        /// After toggling Enabled, this handler calls WriteToDeviceConfig.
        /// </summary>
        private void comboBoxExternTrig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxExternTrig.SelectedIndex > 0)
            {
                this.checkBoxDifferentialMode.Enabled = true;
                this.comboBoxSignalEdge.Enabled = true;
            }
            else
            {
                this.checkBoxDifferentialMode.Enabled = false;
                this.comboBoxSignalEdge.Enabled = false;
            }
            WriteToDeviceConfig();
        }

        private void comboBoxSignalEdge_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void checkBoxDifferentialMode_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void textBoxPreTrigger_TextChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void textBoxPostTrigger_TextChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void checkBoxReTrigger_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

    }
}
