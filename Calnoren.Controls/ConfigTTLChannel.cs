/*
 * Edits the TTL channels selected in the shared channel list: the data width read per channel
 * (bit, byte, word, as TTLDigitalType), whether a direction is set at start and which one, and the
 * channel captions. SetStateFromPropertiesAndConfigs shows the first selected channel under
 * m_bInternalUpdate; each change is then written into every channel of m_LastSelectedIndices.
 */
using System;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal class ConfigTTLChannel : UserControl
    {
        private bool m_bInternalUpdate;
        /// <summary>
        /// Backing field for MasterControl, so its setter can pass the same configuration on to the
        /// embedded caption editor.
        /// </summary>
        private DeviceConfiguration m_MasterControl;
        internal ComboBox comboBoxWidth;
        internal CheckBox checkBoxSetDirection;
        internal ComboBox comboBoxDirection;
        /// <summary>
        /// Caption editor placed below the TTL controls. It keeps its own update flag and writes
        /// the captions itself, not through TTL_Changed.
        /// </summary>
        private ChannelCaptions m_channelCaptions;

        internal ConfigTTLChannel()
        {
            this.comboBoxWidth = new ComboBox() { Name = "comboBoxWidth", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 6), Size = new System.Drawing.Size(120, 21) };
            this.comboBoxWidth.Items.AddRange(new object[] { "Bit", "Byte", "Word" });
            this.checkBoxSetDirection = new CheckBox() { Name = "checkBoxSetDirection", Text = "Set direction", Location = new System.Drawing.Point(6, 35), AutoSize = true };
            this.comboBoxDirection = new ComboBox() { Name = "comboBoxDirection", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 33), Size = new System.Drawing.Size(120, 21) };
            this.comboBoxDirection.Items.AddRange(new object[] { "Input", "Output" });
            this.m_channelCaptions = new ChannelCaptions() { Location = new System.Drawing.Point(3, 62) };
            this.comboBoxWidth.SelectedIndexChanged += new EventHandler(this.TTL_Changed);
            this.checkBoxSetDirection.CheckedChanged += new EventHandler(this.TTL_Changed);
            this.comboBoxDirection.SelectedIndexChanged += new EventHandler(this.TTL_Changed);
            this.Controls.AddRange(new Control[] { new Label() { Text = "Width", Location = new System.Drawing.Point(6, 9), AutoSize = true }, this.comboBoxWidth, this.checkBoxSetDirection, this.comboBoxDirection, this.m_channelCaptions });
            this.Name = "ConfigTTLChannel";
            this.Size = new System.Drawing.Size(366, 279);
        }

        /// <summary>
        /// Must be assigned before SetStateFromPropertiesAndConfigs is called, as that method reads
        /// it directly.
        /// </summary>
        internal DeviceConfiguration MasterControl
        {
            get { return m_MasterControl; }
            set
            {
                m_MasterControl = value;
                m_channelCaptions.MasterControl = value;
            }
        }

        internal void SetStateFromPropertiesAndConfigs()
        {
            // Disabling this control also disables its children, the caption editor included,
            // whenever nothing is selected.
            this.Enabled = MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0;
            if (!this.Enabled) return;
            // The captions are refreshed before m_bInternalUpdate is set, because ChannelCaptions
            // guards its own handler with its own flag.
            m_channelCaptions.SetStateFromPropertiesAndConfigs();

            m_bInternalUpdate = true;
            try
            {
                MAISettingsChannelTTL ch = MasterControl.m_DeviceSettings.TTL_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                // A stored value at or above the item count shows an empty combo rather than an
                // out-of-range index. With three items, a Width of 3 leaves the combo empty.
                this.comboBoxWidth.SelectedIndex = ch.Width < this.comboBoxWidth.Items.Count ? ch.Width : -1;
                this.checkBoxSetDirection.Checked = ch.SetDirection;
                this.comboBoxDirection.SelectedIndex = ch.Direction < this.comboBoxDirection.Items.Count ? ch.Direction : -1;
                // The direction combo can be used only while the channel sets a direction at
                // start.
                this.comboBoxDirection.Enabled = ch.SetDirection;
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        private void TTL_Changed(object sender, EventArgs e)
        {
            // This runs before the flag check, so the direction combo follows the checkbox during
            // internal fills as well as user clicks.
            this.comboBoxDirection.Enabled = this.checkBoxSetDirection.Checked;
            if (m_bInternalUpdate) return;
            if (MasterControl == null) return;

            // Every change writes all three values into each selected channel. Ticking Set
            // direction while the width combo shows Byte (index 1) also sets Width 1 on every
            // other selected channel.
            foreach (int iIdx in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelTTL ch = MasterControl.m_DeviceSettings.TTL_ChannelList[iIdx];
                // An empty combo (-1) leaves each channel's stored width unchanged, and the same
                // holds for direction below. SetDirection has no empty state and is always
                // written.
                if (this.comboBoxWidth.SelectedIndex > -1) ch.Width = this.comboBoxWidth.SelectedIndex;
                ch.SetDirection = this.checkBoxSetDirection.Checked;
                if (this.comboBoxDirection.SelectedIndex > -1) ch.Direction = this.comboBoxDirection.SelectedIndex;
            }
        }
    }
}
