/*
 * Edits start frequency, start ratio and the PWM flag for all channels selected in the shared
 * channel list at once. SetStateFromPropertiesAndConfigs fills the controls from the first
 * selected channel and blanks any field whose value differs within the selection. It does this
 * under m_bInternalUpdate, so the change events it causes write nothing. After that, every edit
 * runs WriteToDevConfigs, which copies each field that is not blank or indeterminate into every
 * channel in the list's m_LastSelectedIndices snapshot. Mixed fields are left as each channel has
 * them.
 */
using System;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal partial class ConfigPWMChannel : UserControl
    {
        /// <summary>
        /// Hardware channel number from the second constructor; stays 0 when the parameterless
        /// constructor is used.
        /// </summary>
        internal int m_iChannel;
        /// <summary>
        /// Set while the panel fills its own controls, so the change handlers do not write that
        /// filling back into the settings.
        /// </summary>
        private bool m_bInternalUpdate = false;

        internal ConfigPWMChannel()
            : base()
        {
            InitializeComponent();
        }

        internal ConfigPWMChannel(int AIChannelNumber)
            : this()
        {
            m_iChannel = AIChannelNumber;
        }

        internal DeviceConfiguration MasterControl { get; set; }

        internal void GetConfig(ref MAISettingsDevice ARConfig)
        {
            // reset the channel config
            MAISettingsChannelPWM PWMConfig = new MAISettingsChannelPWM();
            PWMConfig.HardwareChannelNumber = m_iChannel;
            PWMConfig.IsPWM = this.checkBoxPWM.Checked;
        }

        /// <summary>
        /// A null argument leaves the controls unchanged. m_bInternalUpdate is not set here, so
        /// each assignment's change event also runs WriteToDevConfigs.
        /// </summary>
        internal void ApplyConfig(MAISettingsChannelPWM AIConfig)
        {
            if (AIConfig == null) return;

            this.textBoxStartFrequency.Text = AIConfig.StartFrequency.ToString();
            this.textBoxStartRatio.Text     = AIConfig.StartRatio.ToString();
            this.checkBoxPWM.CheckState     = AIConfig.IsPWM ? CheckState.Checked : CheckState.Unchecked;
            
        }

        internal void SetStateFromPropertiesAndConfigs()
        {
            // With nothing selected the panel is disabled, and the method returns before
            // SelectedIndices[0] is read, which would fail on an empty selection.
            this.Enabled = (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0);
            if (!this.Enabled) return;

            m_bInternalUpdate = true;
            try
            {
                // Start from the mixed appearance; each field is filled below only if all selected
                // channels agree on it.
                textBoxStartRatio.Text = "";
                textBoxStartFrequency.Text = "";
                checkBoxPWM.CheckState = CheckState.Indeterminate;

                bool bMixedItemRatio = false;
                bool bMixedFrequency = false;
                bool bMixedIsPWM = false;
                MAISettingsChannelPWM ATheConfigPWM = MasterControl.m_DeviceSettings.PWM_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                // Compares each further selected channel with the first. For selection [1,3,4] it
                // compares channels 3 and 4 against channel 1, so a one-channel selection runs no
                // iterations and shows all of its values.
                for (int iIdx = 0; iIdx < MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count - 1; iIdx++)
                {
                    MAISettingsChannelPWM CurrIsPWM = MasterControl.m_DeviceSettings.PWM_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[iIdx + 1]];
                    bMixedIsPWM         |= (ATheConfigPWM.IsPWM         != CurrIsPWM.IsPWM);
                    bMixedFrequency     |= (ATheConfigPWM.StartFrequency      != CurrIsPWM.StartFrequency);
                    bMixedItemRatio     |= (ATheConfigPWM.StartRatio      != CurrIsPWM.StartRatio);
                }

                if (!bMixedIsPWM)
                {
                    // Setting Checked = true on an Indeterminate box changes nothing, because
                    // Checked already reads true there. Resetting to Unchecked first makes the
                    // next assignment take effect for both values.
                    checkBoxPWM.CheckState = CheckState.Unchecked;
                    checkBoxPWM.Checked = ATheConfigPWM.IsPWM;
                }

                if (!bMixedFrequency)
                {
                    textBoxStartFrequency.Text = ATheConfigPWM.StartFrequency.ToString();
                }

                if (!bMixedItemRatio)
                {
                    textBoxStartRatio.Text = ATheConfigPWM.StartRatio.ToString();
                }



            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        private void WriteToDevConfigs()
        {
            // Skips writes caused by SetStateFromPropertiesAndConfigs, including those from its
            // own blanking of the fields.
            if (m_bInternalUpdate) return;
            // now write the data to the device settings, which are currently selected ...
            foreach (int iIdx in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelPWM ct_chan = MasterControl.m_DeviceSettings.PWM_ChannelList[iIdx];

                // Blank text and the indeterminate checkbox mean "mixed, leave as is". Example:
                // channels 0 and 2 with frequencies 100 and 200 show an empty frequency box;
                // typing a ratio of 50 sets both ratios to 50 and keeps each frequency.
                if (checkBoxPWM.CheckState != CheckState.Indeterminate) ct_chan.IsPWM = checkBoxPWM.Checked;
                if (!String.IsNullOrEmpty(textBoxStartFrequency.Text)) ct_chan.StartFrequency = (uint)Calnoren.Controls.ConversionHelper.ToUInt32(textBoxStartFrequency.Text, MasterControl.m_DeviceSettings.SerialNumber, "PWM Channel " + iIdx.ToString(), "Start Frequency");
                if (!String.IsNullOrEmpty(textBoxStartRatio.Text)) ct_chan.StartRatio = (uint)Calnoren.Controls.ConversionHelper.ToUInt32(textBoxStartRatio.Text, MasterControl.m_DeviceSettings.SerialNumber, "PWM Channel " + iIdx.ToString(), "Start Ratio");
            }


        }

        private void checkBoxPWM_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDevConfigs();
        }

        private void textBoxStartRatio_TextChanged(object sender, EventArgs e)
        {
            WriteToDevConfigs();
        }

        private void textBoxStartFrequency_TextChanged(object sender, EventArgs e)
        {
            WriteToDevConfigs();
        }
    }
}
