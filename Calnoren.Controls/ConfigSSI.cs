/*
 * Shows and edits the device-wide SSI settings held in MasterControl.DeviceSettings.
 * SetStateFromPropertiesAndConfigs fills the controls from those settings with m_bInternalUpdate
 * set. After that, each change to a control that has a handler, and the Load event, runs
 * WriteToDeviceConfig to copy the whole panel back. GetConfig copies the same values into a
 * caller-supplied settings object instead. When the enable checkbox is off, both writers only
 * clear SSI_Configure and leave the other SSI fields as they were.
 */
using System;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;
using System.Globalization;

namespace Calnoren.Controls
{
    internal partial class ConfigSSI : UserControl
    {
        /// <summary>
        /// Set while SetStateFromPropertiesAndConfigs fills the controls. Otherwise the first
        /// filled field would trigger a write that still uses the other controls' old contents.
        /// </summary>
        private bool m_bInternalUpdate;
        /// <summary>
        /// Passed to each ConversionHelper call together with the section and field name. It keeps
        /// its initial text until ApplyProperties supplies the device's serial number.
        /// </summary>
        internal string m_DeviceSerial = "???";

        public ConfigSSI()
            : base()
        {
            InitializeComponent();
            // Gives every drop-down a valid selection, so the writers never store -1 when no
            // config has been applied. The change events raised here reach WriteToDeviceConfig
            // before MasterControl is set, and it returns at its null check.
            this.comboBoxResetEdge.SelectedIndex = 0;
            this.comboBoxSignlEdge.SelectedIndex = 0;
            this.comboBoxSSIMode.SelectedIndex = 0;
        }

        internal void ApplyProperties(MAIPropertiesDevice AIDeviceToShow)
        {
            if (AIDeviceToShow == null) return;
            this.m_DeviceSerial = AIDeviceToShow.SerialNumber;
        }

        internal void GetConfig(ref MAISettingsDevice ARConfig)
        {
            if (this.checkBoxENableSSI.Checked)
            {
                ARConfig.SSI_Configure = true;
                ARConfig.SSI_ConfigReset = this.checkBoxReset.Checked;
                ARConfig.SSI_ConfigResetEdge = comboBoxResetEdge.SelectedIndex;
                ARConfig.SSI_ConfigSSIMode = comboBoxSSIMode.SelectedIndex;
                ARConfig.SSI_ConfigFrequency = ConversionHelper.ToUInt32(textBoxClkFreq.Text, m_DeviceSerial, "SSI", "Clock Frequency");
                ARConfig.SSI_ConfigSignalEdge = comboBoxSignlEdge.SelectedIndex;
                ARConfig.SSI_ConfigBitWidth = ConversionHelper.ToUInt32(textBoxBitWidth.Text, m_DeviceSerial, "SSI", "Bit Width");
            }
            else
            {
                ARConfig.SSI_Configure = false;
            }
        }

        internal void ApplyConfig(MAISettingsDevice AIConfig)
        {
            // No suppression flag is set here, so each assignment below that raises a handled
            // change event also runs WriteToDeviceConfig.
            if (AIConfig == null) return;

            this.textBoxBitWidth.Text = AIConfig.SSI_ConfigBitWidth.ToString();
            // Formatted with the en-US culture regardless of the user's regional settings,
            // matching the formatting used in SetStateFromPropertiesAndConfigs.
            this.textBoxClkFreq.Text = AIConfig.SSI_ConfigFrequency.ToString(new CultureInfo("en-US"));
            this.checkBoxReset.Checked = AIConfig.SSI_ConfigReset;
            this.comboBoxResetEdge.SelectedIndex = AIConfig.SSI_ConfigResetEdge;
            this.comboBoxSSIMode.SelectedIndex = AIConfig.SSI_ConfigSSIMode;
            this.comboBoxSignlEdge.SelectedIndex = AIConfig.SSI_ConfigSignalEdge;

        }

        internal DeviceConfiguration MasterControl { get; set; }

        internal void SetStateFromPropertiesAndConfigs()
        {
            // Without settings there is nothing to show, and the controls keep their current
            // contents.
            if (MasterControl.DeviceSettings == null) return;

            m_bInternalUpdate = true;
            try
            {
                this.checkBoxENableSSI.Checked = MasterControl.DeviceSettings.SSI_Configure;
                this.textBoxBitWidth.Text = MasterControl.DeviceSettings.SSI_ConfigBitWidth.ToString();
                this.textBoxClkFreq.Text = MasterControl.DeviceSettings.SSI_ConfigFrequency.ToString(new CultureInfo("en-US"));
                this.checkBoxReset.Checked = MasterControl.DeviceSettings.SSI_ConfigReset;
                this.comboBoxResetEdge.SelectedIndex = MasterControl.DeviceSettings.SSI_ConfigResetEdge;
                this.comboBoxSSIMode.SelectedIndex = MasterControl.DeviceSettings.SSI_ConfigSSIMode;
                this.comboBoxSignlEdge.SelectedIndex = MasterControl.DeviceSettings.SSI_ConfigSignalEdge;
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        internal void WriteToDeviceConfig()
        {
            // These checks cover events raised before the panel is attached to a MasterControl
            // with settings, such as those from the constructor and from designer setup.
            if (MasterControl == null) return;
            if (MasterControl.DeviceSettings == null) return;
            if (m_bInternalUpdate) return;

            if (this.checkBoxENableSSI.Checked)
            {
                MasterControl.DeviceSettings.SSI_Configure = true;
                MasterControl.DeviceSettings.SSI_ConfigReset = this.checkBoxReset.Checked;
                MasterControl.DeviceSettings.SSI_ConfigResetEdge = comboBoxResetEdge.SelectedIndex;
                MasterControl.DeviceSettings.SSI_ConfigSSIMode = comboBoxSSIMode.SelectedIndex;
                MasterControl.DeviceSettings.SSI_ConfigFrequency = ConversionHelper.ToUInt32(textBoxClkFreq.Text, m_DeviceSerial, "SSI", "Clock Frequency");
                MasterControl.DeviceSettings.SSI_ConfigSignalEdge = comboBoxSignlEdge.SelectedIndex;
                MasterControl.DeviceSettings.SSI_ConfigBitWidth = ConversionHelper.ToUInt32(textBoxBitWidth.Text, m_DeviceSerial, "SSI", "Bit Width");
            }
            else
            {
                MasterControl.DeviceSettings.SSI_Configure = false;
            }
        }

        private void checkBoxENableSSI_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void textBoxBitWidth_TextChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void checkBoxReset_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void comboBoxResetEdge_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void comboBoxSSIMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        private void textBoxClkFreq_TextChanged(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }

        /// <summary>
        /// Pushes the panel's current state into the settings when the control first loads, so
        /// SSI_Configure matches the enable checkbox even if the user changes nothing.
        /// </summary>
        private void ConfigSSI_Load(object sender, EventArgs e)
        {
            WriteToDeviceConfig();
        }




    }
}
