/*
 * Edits the audio input settings (IEPE supply, DC coupling, single-ended wiring, high-pass filter,
 * gain) of the AD channels selected in the MasterControl channel list, for channels whose IEPE
 * mode is Audio. SetStateFromPropertiesAndConfigs shows the first selected channel under
 * m_bInternalUpdate; each change is then written into every channel of m_LastSelectedIndices.
 */
using System;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    /// <summary>
    /// Each box stands for one property of MAISettingsChannelAD. Both methods below read or write
    /// the same five properties, so a new setting needs a NewBox call and one line in each method.
    /// </summary>
    internal class AudioIEPE : UserControl
    {
        /// <summary>
        /// While true, checkBox_CheckedChanged returns at once, so filling the boxes from one
        /// channel does not copy its values into the rest of the selection.
        /// </summary>
        private bool m_bInternalUpdate;
        internal CheckBox checkBoxIEPE;
        internal CheckBox checkBoxDC;
        internal CheckBox checkBoxSingleEnded;
        internal CheckBox checkBoxHighpass;
        internal CheckBox checkBoxGain;

        public AudioIEPE()
        {
            this.checkBoxIEPE = NewBox("checkBoxIEPE", "IEPE supply", 3, 3);
            this.checkBoxDC = NewBox("checkBoxDC", "DC coupling", 3, 26);
            this.checkBoxSingleEnded = NewBox("checkBoxSingleEnded", "Single ended", 3, 49);
            this.checkBoxHighpass = NewBox("checkBoxHighpass", "High-pass filter", 150, 3);
            this.checkBoxGain = NewBox("checkBoxGain", "Gain", 150, 26);
            this.Name = "AudioIEPE";
            this.Size = new System.Drawing.Size(324, 72);
        }

        /// <summary>
        /// Creates an auto-sized box at (AIX, AIY), adds it to this control and hooks it to
        /// checkBox_CheckedChanged, so all boxes share one handler.
        /// </summary>
        private CheckBox NewBox(string AIName, string AIText, int AIX, int AIY)
        {
            CheckBox box = new CheckBox() { Name = AIName, Text = AIText, Location = new System.Drawing.Point(AIX, AIY), AutoSize = true };
            box.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
            this.Controls.Add(box);
            return box;
        }

        internal DeviceConfiguration MasterControl { get; set; }

        internal void SetStateFromPropertiesAndConfigs()
        {
            if (MasterControl == null) return;
            // With nothing selected the boxes keep whatever they showed last.
            if (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count == 0) return;

            m_bInternalUpdate = true;
            try
            {
                // Only the first selected channel is read. With channels 2 and 5 selected, the
                // boxes show channel 2.
                MAISettingsChannelAD ch = MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                this.checkBoxIEPE.Checked = ch.Audio_IEPEOn;
                this.checkBoxDC.Checked = ch.Audio_DCOn;
                this.checkBoxSingleEnded.Checked = ch.Audio_SingleEnded;
                this.checkBoxHighpass.Checked = ch.Audio_HighpassFilterEnabled;
                this.checkBoxGain.Checked = ch.IEPE_Gain;
            }
            finally
            {
                // The finally block clears the flag even when reading the channel throws, so later
                // user clicks still reach the handler.
                m_bInternalUpdate = false;
            }
        }

        /// <summary>
        /// Writes all five boxes, not only the one that changed, into each channel. Say two
        /// selected channels differ in High-pass and the first has it off. Ticking Gain then also
        /// turns High-pass off in the second.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bInternalUpdate) return;
            if (MasterControl == null) return;

            // The targets come from m_LastSelectedIndices, while SetStateFromPropertiesAndConfigs
            // reads lvChannelList.SelectedIndices.
            foreach (int iIdx in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelAD ch = MasterControl.m_DeviceSettings.AD_ChannelList[iIdx];
                ch.Audio_IEPEOn = this.checkBoxIEPE.Checked;
                ch.Audio_DCOn = this.checkBoxDC.Checked;
                ch.Audio_SingleEnded = this.checkBoxSingleEnded.Checked;
                ch.Audio_HighpassFilterEnabled = this.checkBoxHighpass.Checked;
                ch.IEPE_Gain = this.checkBoxGain.Checked;
            }
        }
    }
}
