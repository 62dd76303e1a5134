/*
 * Edits the device-wide audio settings that belong to the first selected AD channel: the digital
 * filter response of its converter (channels 0 and 1 on ADC 0, 2 and 3 on ADC 1, and so on) and
 * the monaural output of the DA converter with the same number. The combo item index is the
 * DFFilterResponse value.
 */
using System;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    /// <summary>
    /// One combo and one box edit a pair of device-level fields of MAISettingsDevice, chosen by
    /// converter number, rather than fields of the channels themselves.
    /// </summary>
    internal class Audio_ADC_DAC : UserControl
    {
        /// <summary>
        /// Blocks Audio_Changed while SetStateFromPropertiesAndConfigs fills the controls, since
        /// both controls raise that handler.
        /// </summary>
        private bool m_bInternalUpdate;
        internal ComboBox comboBoxDFResponse;
        internal CheckBox checkBoxMonaural;

        public Audio_ADC_DAC()
        {
            this.comboBoxDFResponse = new ComboBox() { Name = "comboBoxDFResponse", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 3), Size = new System.Drawing.Size(150, 21) };
            this.comboBoxDFResponse.Items.AddRange(new object[] { "Classic", "Low group delay" });
            this.checkBoxMonaural = new CheckBox() { Name = "checkBoxMonaural", Text = "Monaural output", Location = new System.Drawing.Point(110, 30), AutoSize = true };
            // Both controls raise the same handler, which stores the combo and the box together.
            this.comboBoxDFResponse.SelectedIndexChanged += new EventHandler(this.Audio_Changed);
            this.checkBoxMonaural.CheckedChanged += new EventHandler(this.Audio_Changed);
            this.Controls.AddRange(new Control[] { new Label() { Text = "Filter response", Location = new System.Drawing.Point(3, 6), AutoSize = true }, this.comboBoxDFResponse, this.checkBoxMonaural });
            this.Name = "Audio_ADC_DAC";
            this.Size = new System.Drawing.Size(324, 54);
        }

        internal DeviceConfiguration MasterControl { get; set; }

        /// <summary>
        /// Number of the converter of the first selected channel, or -1 without a selection.
        /// </summary>
        private int ConverterNumber()
        {
            // MasterControl is read here without a test, so callers check it for null first.
            if (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count == 0) return -1;
            // Integer division maps a hardware channel to its converter. Hardware channel 5 gives
            // 5 / 2 = 2, so the ADC 2 and DAC 2 fields are used. Only the first selected channel
            // counts, even if others sit on another converter.
            return MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].HardwareChannelNumber / 2;
        }

        internal void SetStateFromPropertiesAndConfigs()
        {
            if (MasterControl == null) return;
            MAISettingsDevice s = MasterControl.m_DeviceSettings;

            m_bInternalUpdate = true;
            try
            {
                // A converter number of -1, or one above 3, matches no case, so the controls keep
                // their previous state.
                switch (ConverterNumber())
                {
                    case 0: this.comboBoxDFResponse.SelectedIndex = s.Audio_ADC0_DFResponse; this.checkBoxMonaural.Checked = s.Audio_DAC0_Monaural; break;
                    case 1: this.comboBoxDFResponse.SelectedIndex = s.Audio_ADC1_DFResponse; this.checkBoxMonaural.Checked = s.Audio_DAC1_Monaural; break;
                    case 2: this.comboBoxDFResponse.SelectedIndex = s.Audio_ADC2_DFResponse; this.checkBoxMonaural.Checked = s.Audio_DAC2_Monaural; break;
                    case 3: this.comboBoxDFResponse.SelectedIndex = s.Audio_ADC3_DFResponse; this.checkBoxMonaural.Checked = s.Audio_DAC3_Monaural; break;
                }
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        private void Audio_Changed(object sender, EventArgs e)
        {
            if (m_bInternalUpdate) return;
            if (MasterControl == null) return;
            MAISettingsDevice s = MasterControl.m_DeviceSettings;
            // With no combo selection the index is -1, and Math.Max stores 0 instead, the Classic
            // response.
            int response = Math.Max(0, this.comboBoxDFResponse.SelectedIndex);
            bool monaural = this.checkBoxMonaural.Checked;

            // Both values are written on every change, so toggling Monaural also stores the
            // response currently shown for that converter.
            switch (ConverterNumber())
            {
                case 0: s.Audio_ADC0_DFResponse = response; s.Audio_DAC0_Monaural = monaural; break;
                case 1: s.Audio_ADC1_DFResponse = response; s.Audio_DAC1_Monaural = monaural; break;
                case 2: s.Audio_ADC2_DFResponse = response; s.Audio_DAC2_Monaural = monaural; break;
                case 3: s.Audio_ADC3_DFResponse = response; s.Audio_DAC3_Monaural = monaural; break;
            }
        }
    }
}
