/*
 * Edits the name and unit of the channels selected in the MasterControl channel list, in the
 * channel list of the detail view shown (AD, CT, DA or TTL). SetStateFromPropertiesAndConfigs
 * shows the first selected channel's name and unit under m_bInternalUpdate; after that each edit
 * is written into every channel of m_LastSelectedIndices.
 */
using System;
using System.Windows.Forms;

namespace Calnoren.Controls
{
    /// <summary>
    /// The two text boxes serve all four channel kinds. Which list they read and write is decided
    /// on each call by MasterControl.GetDetailViewType.
    /// </summary>
    internal class ChannelCaptions : UserControl
    {
        /// <summary>
        /// While true, TextChanged writes nothing, so showing a channel's captions does not copy
        /// them into the rest of the selection.
        /// </summary>
        private bool m_bInternalUpdate;

        internal TextBox textBoxChannelName;
        internal TextBox textBoxChannelUnit;
        private Label labelName;
        private Label labelUnit;

        public ChannelCaptions()
        {
            this.labelName = new Label() { Text = "Name", Location = new System.Drawing.Point(3, 6), AutoSize = true };
            this.textBoxChannelName = new TextBox() { Name = "textBoxChannelName", Location = new System.Drawing.Point(45, 3), Size = new System.Drawing.Size(150, 20) };
            this.labelUnit = new Label() { Text = "Unit", Location = new System.Drawing.Point(205, 6), AutoSize = true };
            this.textBoxChannelUnit = new TextBox() { Name = "textBoxChannelUnit", Location = new System.Drawing.Point(240, 3), Size = new System.Drawing.Size(75, 20) };
            // Both boxes share one handler, which tells them apart by sender.
            this.textBoxChannelName.TextChanged += new EventHandler(this.textBoxChannel_TextChanged);
            this.textBoxChannelUnit.TextChanged += new EventHandler(this.textBoxChannel_TextChanged);
            this.Controls.AddRange(new Control[] { this.labelName, this.textBoxChannelName, this.labelUnit, this.textBoxChannelUnit });
            this.Name = "ChannelCaptions";
            this.Size = new System.Drawing.Size(324, 30);
        }

        internal DeviceConfiguration MasterControl { get; set; }

        /// <summary>
        /// Name and unit of channel AIIndex in the list of the detail view shown; null for a view
        /// without channels.
        /// </summary>
        private string[] GetCaptions(int AIIndex)
        {
            var s = MasterControl.m_DeviceSettings;
            // The view type is read on every call rather than stored, so the same control follows
            // whichever detail view is active.
            switch (MasterControl.GetDetailViewType())
            {
                case DetailViewType.ADChannel: return new[] { s.AD_ChannelList[AIIndex].Name, s.AD_ChannelList[AIIndex].Unit };
                case DetailViewType.CTChannel: return new[] { s.CT_ChannelList[AIIndex].Name, s.CT_ChannelList[AIIndex].Unit };
                case DetailViewType.DAChannel: return new[] { s.DA_ChannelList[AIIndex].Name, s.DA_ChannelList[AIIndex].Unit };
                case DetailViewType.TTLChannel: return new[] { s.TTL_ChannelList[AIIndex].Name, s.TTL_ChannelList[AIIndex].Unit };
            }
            // For any other view type SetStateFromPropertiesAndConfigs gets null and leaves the
            // boxes unchanged.
            return null;
        }

        /// <summary>
        /// Writes only the edited caption, so a multiselection keeps each channel's other caption.
        /// </summary>
        private void SetCaption(int AIIndex, bool AIIsName, string AIText)
        {
            var s = MasterControl.m_DeviceSettings;
            // A view type without a case makes the write do nothing.
            switch (MasterControl.GetDetailViewType())
            {
                case DetailViewType.ADChannel: if (AIIsName) s.AD_ChannelList[AIIndex].Name = AIText; else s.AD_ChannelList[AIIndex].Unit = AIText; break;
                case DetailViewType.CTChannel: if (AIIsName) s.CT_ChannelList[AIIndex].Name = AIText; else s.CT_ChannelList[AIIndex].Unit = AIText; break;
                case DetailViewType.DAChannel: if (AIIsName) s.DA_ChannelList[AIIndex].Name = AIText; else s.DA_ChannelList[AIIndex].Unit = AIText; break;
                case DetailViewType.TTLChannel: if (AIIsName) s.TTL_ChannelList[AIIndex].Name = AIText; else s.TTL_ChannelList[AIIndex].Unit = AIText; break;
            }
        }

        internal void SetStateFromPropertiesAndConfigs()
        {
            if (MasterControl == null) return;

            m_bInternalUpdate = true;
            try
            {
                // Enabled is set inside the try, so the flag is already set. With no selection the
                // whole control, both boxes included, is disabled.
                this.Enabled = MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0;
                // Returning here still runs the finally block, which clears m_bInternalUpdate.
                if (!this.Enabled) return;

                // Only the first selected channel is shown. With channels 2 and 5 selected, the
                // boxes show channel 2's name and unit.
                string[] captions = GetCaptions(MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]);
                if (captions == null) return;
                this.textBoxChannelName.Text = captions[0];
                this.textBoxChannelUnit.Text = captions[1];
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }

        /// <summary>
        /// TextChanged fires on each keystroke, so every character is written at once into all
        /// selected channels. Typing "Temp" into the name box with channels 2 and 5 selected sets
        /// both names to "T", "Te", "Tem" and then "Temp", while both units stay as they were.
        /// </summary>
        private void textBoxChannel_TextChanged(object sender, EventArgs e)
        {
            if (m_bInternalUpdate) return;
            if (MasterControl == null) return;

            foreach (int iIdx in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                // The comparison is true for the name box and false for the unit box. That choice
                // decides which caption SetCaption writes, and the text is taken from whichever
                // box raised the event.
                SetCaption(iIdx, sender == this.textBoxChannelName, ((TextBox)sender).Text);
            }
        }
    }
}
