/*
 * Hosts the channel list that the channel detail panels share, and reacts to its two events. A
 * selection change tells the detail panel for MasterControl.GetDetailViewType() to refresh, then
 * snapshots the selected indices into m_LastSelectedIndices, which the detail panels read when
 * writing edits back. Checking or unchecking a row copies every row's checkbox into the Active
 * flag of the same-index entry in the matching channel list of MasterControl.m_DeviceSettings,
 * then calls MasterControl.ButtonTexts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calnoren.Controls
{
    internal partial class ConfigMultiChannels : UserControl
    {
        /// <summary>
        /// Copy of the selection as of the last SelectedIndexChanged. It starts empty, so a
        /// write-back loop over it does nothing before anything is selected.
        /// </summary>
        internal int[] m_LastSelectedIndices;

        public ConfigMultiChannels()
            : base()
        {
            InitializeComponent();
            m_LastSelectedIndices = new int[0];
        }

        internal DeviceConfiguration MasterControl { get; set; }

        #region GUI events
        private void lvChannelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.labelSelected.Text = this.lvChannelList.SelectedIndices.Count.ToString();

            // A view type with no case here only gets the count label and the snapshot.
            switch (MasterControl.GetDetailViewType())
            {
                case DetailViewType.ADChannel:
                    MasterControl.m_ADChannelPanel.SetStateFromPropertiesAndConfigs(); break;

                case DetailViewType.CTChannel:
                    MasterControl.m_CTChannelPanel.SetStateFromPropertiesAndConfigs(); break;

                case DetailViewType.DAChannel:
                    MasterControl.m_DAChannelPanel.SetStateFromPropertiesAndConfigs(); break;

                case DetailViewType.TTLChannel:
                    MasterControl.m_TTLChannelPanel.SetStateFromPropertiesAndConfigs(); break;

                case DetailViewType.PWMChannel:
                    MasterControl.m_PWMChannelPanel.SetStateFromPropertiesAndConfigs(); break;

            }

            // The snapshot is taken after the detail panel refresh, so during that refresh it
            // still holds the previous selection. The PWM panel suppresses writes while it
            // refreshes, so those old indices receive nothing.
            m_LastSelectedIndices = new int[lvChannelList.SelectedIndices.Count];
            lvChannelList.SelectedIndices.CopyTo(m_LastSelectedIndices, 0);
        }

        private void lvChannelList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The count is updated before the guard, so it stays correct even while the list is
            // being built.
            this.labelActiveChannels.Text = this.lvChannelList.CheckedIndices.Count.ToString();

            // Check changes made while MasterControl builds the list are not copied into the
            // device settings.
            if (MasterControl.m_bBuildingList) return;

            switch (MasterControl.GetDetailViewType())
            {
                case DetailViewType.ADChannel:
                    // Every channel is rewritten, not just the toggled one. Row i must correspond
                    // to entry i of the channel list, so the list needs at least as many entries
                    // as there are rows.
                    for (int iChan = 0; iChan < lvChannelList.Items.Count; iChan++)
                    {
                        MasterControl.m_DeviceSettings.AD_ChannelList[iChan].Active = lvChannelList.Items[iChan].Checked;
                    }
                    break;

                case DetailViewType.CTChannel:
                    for (int iChan = 0; iChan < lvChannelList.Items.Count; iChan++)
                    {
                        MasterControl.m_DeviceSettings.CT_ChannelList[iChan].Active = lvChannelList.Items[iChan].Checked;
                    }
                    break;

                case DetailViewType.DAChannel:
                    for (int iChan = 0; iChan < lvChannelList.Items.Count; iChan++)
                    {
                        MasterControl.m_DeviceSettings.DA_ChannelList[iChan].Active = lvChannelList.Items[iChan].Checked;
                    }
                    break;

                case DetailViewType.TTLChannel:
                    for (int iChan = 0; iChan < lvChannelList.Items.Count; iChan++)
                    {
                        MasterControl.m_DeviceSettings.TTL_ChannelList[iChan].Active = lvChannelList.Items[iChan].Checked;
                    }
                    break;

                case DetailViewType.PWMChannel:
                    for (int iChan = 0; iChan < lvChannelList.Items.Count; iChan++)
                    {
                        MasterControl.m_DeviceSettings.PWM_ChannelList[iChan].Active = lvChannelList.Items[iChan].Checked;
                    }
                    break;
            }
            MasterControl.ButtonTexts();
        }
        #endregion GUI events
    }
}
