/*
 * Edits the user scaling (mode and factors A and B) of the counter channels selected in the
 * MasterControl channel list. SetStateFromPropertiesAndConfigs shows the first selected channel
 * under m_bInternalUpdate; each edit is then written into every channel of m_LastSelectedIndices,
 * a factor through ConversionHelper, which refuses text that is not a number.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal class UserScaling : UserControl
    {
        /// <summary>
        /// Maps combo box positions to mode values: position 0 is None, 1 is Linear and 2 is
        /// Thermistor, the order of the items added in the constructor, so the two must change
        /// together.
        /// </summary>
        private static readonly int[] s_Modes = { (int)AD_UserScalingMode.None, (int)AD_UserScalingMode.Linear, (int)AD_UserScalingMode.Thermistor };

        /// <summary>
        /// True while SetStateFromPropertiesAndConfigs fills the controls, so the change events
        /// that filling raises do not write half-filled values back into the channels.
        /// </summary>
        private bool m_bInternalUpdate;
        private ComboBox comboBoxMode;
        private TextBox textBoxFactorA;
        private TextBox textBoxFactorB;

        public UserScaling()
        {
            this.comboBoxMode = new ComboBox() { Name = "comboBoxMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(80, 3), Size = new System.Drawing.Size(150, 21) };
            this.comboBoxMode.Items.AddRange(new object[] { "None", "Linear: y = A + B * x", "Thermistor" });
            this.textBoxFactorA = new TextBox() { Name = "textBoxFactorA", Location = new System.Drawing.Point(80, 30), Size = new System.Drawing.Size(70, 20) };
            this.textBoxFactorB = new TextBox() { Name = "textBoxFactorB", Location = new System.Drawing.Point(200, 30), Size = new System.Drawing.Size(70, 20) };
            this.comboBoxMode.SelectedIndexChanged += new EventHandler(this.Scaling_Changed);
            this.textBoxFactorA.TextChanged += new EventHandler(this.Scaling_Changed);
            this.textBoxFactorB.TextChanged += new EventHandler(this.Scaling_Changed);
            this.Controls.AddRange(new Control[] {
                new Label() { Text = "User scaling", Location = new System.Drawing.Point(3, 6), AutoSize = true }, this.comboBoxMode,
                new Label() { Text = "A", Location = new System.Drawing.Point(60, 33), AutoSize = true }, this.textBoxFactorA,
                new Label() { Text = "B", Location = new System.Drawing.Point(180, 33), AutoSize = true }, this.textBoxFactorB });
            this.Name = "UserScaling";
            this.Size = new System.Drawing.Size(281, 56);
            this.MinimumSize = this.Size;   // the CT page's designer sizes it 281x37: the factors' row stays inside
        }

        /// <summary>
        /// Must be set before use; both methods return at once without it. They read its channel
        /// list view and m_DeviceSettings directly.
        /// </summary>
        internal DeviceConfiguration MasterControl { get; set; }

        internal void SetStateFromPropertiesAndConfigs()
        {
            if (MasterControl == null) return;

            m_bInternalUpdate = true;
            try
            {
                // With no channel selected the whole control is disabled and the fields keep
                // whatever values they last showed.
                this.Enabled = MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0;
                if (!this.Enabled) return;

                // Only the first selected channel is shown, even when several are selected with
                // different scaling.
                MAISettingsChannelCT ch = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                // Array.IndexOf yields -1 for a stored mode that is not in s_Modes, and Math.Max
                // turns that into position 0, so such a mode is shown as None; a Thermistor
                // channel gives position 2.
                this.comboBoxMode.SelectedIndex = Math.Max(0, Array.IndexOf(s_Modes, ch.UserScalingMode));
                // The fixed en-US culture writes a point as the decimal separator whatever the
                // user's culture, so 1.5 shows as "1.5".
                this.textBoxFactorA.Text = ch.UserScalingFactorA.ToString(new CultureInfo("en-US"));
                this.textBoxFactorB.Text = ch.UserScalingFactorB.ToString(new CultureInfo("en-US"));
            }
            finally
            {
                // Cleared in finally, so an exception while filling does not leave every later
                // edit ignored.
                m_bInternalUpdate = false;
            }
        }

        private void Scaling_Changed(object sender, EventArgs e)
        {
            if (m_bInternalUpdate) return;
            if (MasterControl == null) return;

            // Walks m_LastSelectedIndices rather than the view's SelectedIndices, and every
            // channel in that list gets the same values.
            foreach (int iIdx in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelCT ch = MasterControl.m_DeviceSettings.CT_ChannelList[iIdx];
                // A SelectedIndex of -1 is treated as position 0, so the channel is set to None.
                ch.UserScalingMode = s_Modes[Math.Max(0, this.comboBoxMode.SelectedIndex)];
                // Each event rewrites mode, A and B together, so typing in one box also re-parses
                // the other; the serial number and labels such as "CT Channel 3" and "User Scaling
                // A" are passed to ConversionHelper together with the text.
                ch.UserScalingFactorA = ConversionHelper.ToDouble(this.textBoxFactorA.Text, MasterControl.m_DeviceSettings.SerialNumber, "CT Channel " + iIdx.ToString(), "User Scaling A");
                ch.UserScalingFactorB = ConversionHelper.ToDouble(this.textBoxFactorB.Text, MasterControl.m_DeviceSettings.SerialNumber, "CT Channel " + iIdx.ToString(), "User Scaling B");
            }
        }
    }
}
