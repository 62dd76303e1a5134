/*
 * Shows and edits the bipolar range, gain, oversampling, user scaling and realtime functions of
 * the channels selected in the MasterControl channel list, and writes changes back into its device
 * settings. SetStateFromPropertiesAndConfigs fills the controls from the channel properties and
 * settings while m_bInternalUpdate is set, so the change handlers' calls to WriteToDevConfigs
 * return without writing. WriteToDevConfigs copies each control that holds a definite value into
 * every channel of m_LastSelectedIndices. An indeterminate checkbox or a combo index of -1 means
 * the channels differ and are left unchanged. MasterControl must be set before any refresh,
 * because its setter passes it on to the four sub-panels.
 */
using System;
using Calnoren.MAITransportClasses;
using System.Windows.Forms;

namespace Calnoren.Controls
{
	/// <summary>
	/// Zusammenfassung für ConfigADChannel.
	/// </summary>
	/// 
	internal partial class ConfigADChannel : UserControl
	{
        /// <summary>
        /// Stays true while the controls are being filled from settings, so the change events this
        /// raises do not write the half-filled state back into the channels.
        /// </summary>
        private bool m_bInternalUpdate = false;
        /// <summary>
        /// Created once and reused; its list is reloaded for the single selected channel on every
        /// refresh, and HasTrigger reads from it.
        /// </summary>
        private FormConfigRealtimeList m_foco = new FormConfigRealtimeList();
        private FormADUserScaling m_foUsca = new FormADUserScaling();
        /// <summary>
        /// These four panels are added to flPanel in the constructor, and all but the captions
        /// panel are shown or hidden by the first selected channel's IEPE mode.
        /// </summary>
        private AudioIEPE m_IEPEAudio = new AudioIEPE();
        private DSP_IEPE m_IEPE_DSP = new DSP_IEPE();
        private ChannelCaptions m_channelCaptions = new ChannelCaptions();
        private Audio_ADC_DAC m_ADC_DAC = new Audio_ADC_DAC();

        private DeviceConfiguration m_MasterControl;

        internal ConfigADChannel()
		{
            InitializeComponent();

            // Setting these raises SelectedIndexChanged, but WriteToDevConfigs returns early
            // because MasterControl is still null here.
            comboBoxGain.SelectedIndex = 0;
            comboBoxOversampling.SelectedIndex = 0;

            // The order added sets the flow order in flPanel; only m_channelCaptions stays visible
            // from the start.
            this.flPanel.Controls.Add(this.m_IEPEAudio);
            this.flPanel.Controls.Add(this.m_ADC_DAC);
            this.flPanel.Controls.Add(this.m_IEPE_DSP);
            this.flPanel.Controls.Add(this.m_channelCaptions);

            this.m_IEPEAudio.Visible = false;
            this.m_IEPE_DSP.Visible = false;
            this.m_ADC_DAC.Visible = false;
		}

        private void ConfigADChannel_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The sub-panels are refreshed first, outside the guard; the early return inside the try
        /// still runs the finally block, so the guard flag is always cleared.
        /// </summary>
        internal void SetStateFromPropertiesAndConfigs()
        {  
            m_IEPEAudio.SetStateFromPropertiesAndConfigs();
            m_ADC_DAC.SetStateFromPropertiesAndConfigs();
            m_IEPE_DSP.SetStateFromPropertiesAndConfigs();
            m_channelCaptions.SetStateFromPropertiesAndConfigs();

            
            this.m_bInternalUpdate = true;
            try
            {

                // With no selection the whole panel is disabled, which also makes
                // WriteToDevConfigs do nothing.
                this.Enabled = MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0;

                if (!this.Enabled)
                {
                    return;
                } 

                // Every control is first reset to its "no common value" state;
                // SetMultiselectedStates then sets only the values on which all selected channels
                // agree. The "..." text is also what buttonUserScaling_Click checks.
                this.checkBoxBipolar.CheckState = System.Windows.Forms.CheckState.Indeterminate;
                this.textBoxUserScaling.Text  = "...";
                this.textBoxRealtime.Text     = "...";


                this.comboBoxGain.SelectedIndex = -1;
                this.comboBoxOversampling.SelectedIndex = -1;

                MAIPropertiesChannelAD m_PropAD;
                // Only the first selected channel's properties decide panel visibility and the
                // bipolar-only lock, even when several channels are selected.
                m_PropAD = MasterControl.m_DeviceProperties.ADChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];

                // Audio mode shows both the audio panel and the ADC/DAC panel; DspIEPE shows only
                // the DSP panel.
                m_IEPEAudio.Visible = m_PropAD.IEPEMode == (int)MAIChannelMode.IEPEMode.Audio;
                m_ADC_DAC.Visible = m_PropAD.IEPEMode == (int)MAIChannelMode.IEPEMode.Audio;
                m_IEPE_DSP.Visible = m_PropAD.IEPEMode == (int)MAIChannelMode.IEPEMode.DspIEPE;

                // A bipolar-only channel forces the box checked and disabled, and
                // SetMultiselectedStates then leaves the box alone because it is disabled.
                this.checkBoxBipolar.Enabled = !(m_PropAD.BipolarOnly);
                if (m_PropAD.BipolarOnly)
                {
                    this.checkBoxBipolar.CheckState = CheckState.Checked;
                    this.checkBoxBipolar.Checked = true;
                }


                // Realtime functions can be edited only when exactly one channel is selected.
                this.buttonSetRealtimeFN.Enabled = false;
                if (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count == 1)
                {
                    // With one selection the comparison loop runs zero times, so no setting counts
                    // as different and all of that channel's values are shown.
                    SetMultiselectedStates(false);

                    MAISettingsChannelAD m_Sett;
                    m_Sett = MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];

                    this.buttonSetRealtimeFN.Enabled = (MasterControl.m_DeviceProperties.ADChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].OnlineFunctionsPossible);
                    if (this.buttonSetRealtimeFN.Enabled)
                    {
                        this.textBoxRealtime.Text = m_foco.GetRTFunctionsNames(m_Sett);
                    }
                    this.textBoxUserScaling.Text = textBoxUserScaling.Text = m_foUsca.GetFunctionText(m_Sett.UserScalingMode, m_Sett.UserScalingFactorA, m_Sett.UserScalingFactorB);

                    // The dialog's list is rebuilt from this channel's stored functions; when
                    // RealtimeFunctions is null the list stays empty and EnableButtons is not
                    // called.
                    m_foco.MyDeviceProperties = MasterControl.m_DeviceProperties;
                    m_foco.ClearRTList();
                    if (MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].RealtimeFunctions != null)
                    {
                        foreach (MAISettingsChannelADRealtimeFunction function in MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].RealtimeFunctions)
                        {
                            m_foco.AddFunctionConfig(function);
                        }

                        m_foco.EnableButtons();
                    }
                }
                else
                {
                    SetMultiselectedStates(true);
                }
            }
            finally
            { 
                m_bInternalUpdate = false;
            }
        }



        /// <summary>
        /// Compares each selected channel with the next one in selection order, so a selection of
        /// 2, 5, 7 checks the pairs (2,5) and (5,7), and any mismatch marks that setting as
        /// different. After the loop m_Sett holds the second-to-last selected channel, or the first
        /// when only one is selected. Where a setting is not different, every selected channel
        /// holds the same value, so that one channel's value stands for all.
        /// </summary>
        private void SetMultiselectedStates(bool IAIsMultiSelected)
        {
            bool  bIsBipolarDifferent = false,
                  bIsOSDifferent      = false,
                  bIsGainDifferent    = false,
                  bIsScaleDifferent   = false;

            MAISettingsChannelAD m_Sett = MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
            for (int i = 0; i < MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count - 1; i++)
            {
                m_Sett = MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i]];
                MAISettingsChannelAD m_Sett2 = MasterControl.m_DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i+1]];

                bIsBipolarDifferent |= m_Sett.Bipolar != m_Sett2.Bipolar;
                bIsOSDifferent      |= m_Sett.OversamplingMode != m_Sett2.OversamplingMode;
                bIsGainDifferent    |= m_Sett.GainFactor != m_Sett2.GainFactor;
                bIsScaleDifferent   |= m_Sett.UserScalingMode != m_Sett2.UserScalingMode ||
                                       m_Sett.UserScalingFactorA != m_Sett2.UserScalingFactorA ||
                                       m_Sett.UserScalingFactorB != m_Sett2.UserScalingFactorB;

            }
            
            if (!bIsBipolarDifferent && this.checkBoxBipolar.Enabled)
            {
                // Setting Unchecked first clears the Indeterminate state; Checked then applies the
                // shared value.
                this.checkBoxBipolar.CheckState = CheckState.Unchecked;
                this.checkBoxBipolar.Checked = m_Sett.Bipolar;
            }
            
            if (!bIsOSDifferent)
            {
                // The stored mode and factor are used directly as list positions, so they must be
                // below the item count (5 and 4), or the ComboBox throws
                // ArgumentOutOfRangeException.
                this.comboBoxOversampling.SelectedIndex = m_Sett.OversamplingMode;
            }
            
            if (!bIsGainDifferent)
            {
                this.comboBoxGain.SelectedIndex = m_Sett.GainFactor;
            }

            this.textBoxUserScaling.Text = "...";
            if (!bIsScaleDifferent)
            {
                this.textBoxUserScaling.Text = m_foUsca.GetFunctionText(m_Sett.UserScalingMode, m_Sett.UserScalingFactorA, m_Sett.UserScalingFactorB);
            }
            
        }

        /// <summary>
        /// Writes to m_LastSelectedIndices, not to the current list selection, and stops early
        /// during internal updates, while disabled, or before MasterControl is set.
        /// </summary>
        internal void WriteToDevConfigs()
		{
            if (this.m_bInternalUpdate)
            {
                return;
            }
            if (!this.Enabled)
            {
                return;
            }
            if (this.MasterControl == null)
            {
                return;
            }

            WasMultiselected();
            foreach (int SelectedIndex in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelAD m_Sett;

                m_Sett = MasterControl.m_DeviceSettings.AD_ChannelList[SelectedIndex];

                // Indeterminate and -1 mark values that differ across the channels, so each
                // channel keeps its own value.
                if (MasterControl.m_DeviceProperties.ADChannels[SelectedIndex].BipolarOnly)
                {
                    m_Sett.Bipolar = true;
                }
                else if (this.checkBoxBipolar.Enabled && this.checkBoxBipolar.CheckState != CheckState.Indeterminate)
                {
                    m_Sett.Bipolar = this.checkBoxBipolar.Checked;
                }
                if (this.comboBoxGain.SelectedIndex > -1)
                {
                    m_Sett.GainFactor = this.comboBoxGain.SelectedIndex;
                }
                if (this.comboBoxOversampling.SelectedIndex > -1)
                {
                    m_Sett.OversamplingMode = this.comboBoxOversampling.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Returns true when the last selection held more than one channel, and false when
        /// MasterControl is not set.
        /// </summary>
        private bool WasMultiselected()
        {
            if (this.MasterControl == null)
            {
                return false;
            }
            return MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices.Length > 1;
        }

        /// <summary>
        /// Reflects the list loaded for the most recently refreshed single-selection channel.
        /// </summary>
        internal bool HasTrigger()
        {
            return m_foco.ContainsTriggerEntry();
        }
        
        /// <summary>
        /// The setter passes the same configuration to all four sub-panels so they read and write
        /// the same settings.
        /// </summary>
        internal DeviceConfiguration MasterControl
        {
            get
            {
                return m_MasterControl;
            }
            set
            {
                m_MasterControl = value;
                this.m_IEPE_DSP.MasterControl = value;
                this.m_IEPEAudio.MasterControl = value;
                this.m_channelCaptions.MasterControl = value;
                this.m_ADC_DAC.MasterControl = value;
            } 
        }

        /// <summary>
        /// User changes are written right away; during a refresh the guard in WriteToDevConfigs
        /// suppresses them.
        /// </summary>
        private void checkBoxBipolar_CheckedChanged(object sender, EventArgs e)
        {
            WriteToDevConfigs();
        }

        private void comboBoxGain_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteToDevConfigs();
        }

        private void comboBoxOversampling_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteToDevConfigs();
        }

        /// <summary>
        /// "..." means the selected channels' scaling differs, so the dialog starts from zeros;
        /// otherwise it starts from the first selected channel's scaling. The dialog's
        /// configuration is then applied to every currently selected channel.
        /// </summary>
        private void buttonUserScaling_Click(object sender, EventArgs e)
        {
            if (textBoxUserScaling.Text == "...")
            {
                m_foUsca.SetControls(0, 0, 0);
            }
            else
            {
                m_foUsca.SetControls(MasterControl.DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].UserScalingMode,
                                     MasterControl.DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].UserScalingFactorA,
                                     MasterControl.DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].UserScalingFactorB);
            }

            this.m_foUsca.ShowDialog();

            if (m_foUsca.DialogResult == DialogResult.OK)
            {
                textBoxUserScaling.Text = m_foUsca.GetFunctionText();
                foreach (int SelectedIndex in MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices)
                {
                    this.m_foUsca.GetConfig(MasterControl.DeviceSettings.AD_ChannelList[SelectedIndex]);
                }
            }
        }

        /// <summary>
        /// Only the first selected channel is edited, since the button is enabled only for a single
        /// selection. An empty list sets RealtimeFunctions to null instead of storing an empty set.
        /// </summary>
        private void buttonSetRealtimeFN_Click(object sender, EventArgs e)
        {
            this.m_foco.ShowDialog();
            if (this.m_foco.GetCount() > 0)
            {
                this.m_foco.GetConfig(MasterControl.DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]]);
            }
            else
            {
                MasterControl.DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].RealtimeFunctions = null;
            }
            this.textBoxRealtime.Text = m_foco.GetRTFunctionsNames(MasterControl.DeviceSettings.AD_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]]);

            // The general configuration panel is refreshed so that it reads the updated realtime
            // settings.
            MasterControl.m_GeneralConfPanel.SetStateFromPropertiesAndConfigs();
        }
    }
}
