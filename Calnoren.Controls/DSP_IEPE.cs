/*
 * Edits the IEPE mode (coupling, wiring and supply, as IEPEMode) and the gain of the AD channels
 * selected in the MasterControl channel list, for channels whose IEPE mode is DspIEPE. The combo
 * item index is the IEPEMode value; a stored -1 (not set) shows no selection.
 */
using System;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal class DSP_IEPE : UserControl
    {
        /// <summary>
        /// While true, IEPE_Changed returns, so filling the controls does not write the first
        /// channel's values into the whole selection.
        /// </summary>
        private bool m_bInternalUpdate;
        internal ComboBox comboBoxIEPEMode;
        internal CheckBox checkBoxGain;

        public DSP_IEPE()
        {
            this.comboBoxIEPEMode = new ComboBox() { Name = "comboBoxIEPEMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(80, 3), Size = new System.Drawing.Size(180, 21) };
            // Item order follows IEPEMode: DC_SE_IEPE_off, DC_Diff_IEPE_off, AC_SE_IEPE_off, AC_SE_IEPE_on.
            this.comboBoxIEPEMode.Items.AddRange(new object[] { "DC, single ended", "DC, differential", "AC, single ended", "AC, single ended, IEPE on" });
            this.checkBoxGain = new CheckBox() { Name = "checkBoxGain", Text = "Gain", Location = new System.Drawing.Point(80, 30), AutoSize = true };
            // Both controls share IEPE_Changed, which writes the mode and the gain together.
            this.comboBoxIEPEMode.SelectedIndexChanged += new EventHandler(this.IEPE_Changed);
            this.checkBoxGain.CheckedChanged += new EventHandler(this.IEPE_Changed);
            this.Controls.AddRange(new Control[] { new Label() { Text = "IEPE mode", Location = new System.Drawing.Point(3, 6), AutoSize = true }, this.comboBoxIEPEMode, this.checkBoxGain });
            this.Name = "DSP_IEPE";
            this.Size = new System.Drawing.Size(324, 54);
        }

        internal DeviceConfiguration MasterControl { get; set; }

        internal void SetStateFromPropertiesAndConfigs()
        {
            if (MasterControl == null) return;
            // With nothing selected the controls keep their previous values.
            if (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count == 0) return;

            m_bInternalUpdate = true;
            try
            {
                MAISettingsChannelAD ch = MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                // With four items, a stored value of 4 or more also shows an empty combo rather
                // than an out-of-range index.
                this.comboBoxIEPEMode.SelectedIndex = ch.DSP_IEPEMode < this.comboBoxIEPEMode.Items.Count ? ch.DSP_IEPEMode : -1;
                this.checkBoxGain.Checked = ch.IEPE_Gain;
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        private void IEPE_Changed(object sender, EventArgs e)
        {
            if (m_bInternalUpdate) return;
            if (MasterControl == null) return;

            // Each change writes into all channels in m_LastSelectedIndices. Toggling Gain while
            // the combo shows item 2 also sets DSP_IEPEMode to 2 on every selected channel.
            foreach (int iIdx in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelAD ch = MasterControl.m_DeviceSettings.AD_ChannelList[iIdx];
                // When the first channel's mode left the combo empty, a gain change keeps every
                // channel's stored mode.
                if (this.comboBoxIEPEMode.SelectedIndex > -1)
                {
                    ch.DSP_IEPEMode = this.comboBoxIEPEMode.SelectedIndex;
                }
                ch.IEPE_Gain = this.checkBoxGain.Checked;
            }
        }
    }
}
