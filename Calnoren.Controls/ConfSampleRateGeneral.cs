/*
 * Shows and edits the analog input, counter and analog output sampling rates and the output value
 * range for the device held by MasterControl. SetStateFromPropertiesAndConfigs copies the stored
 * settings into the fields, and EnableBySelectedChannels enables only the fields the active
 * channels need, recording that choice back into the settings. Rates appear as text like "2.5
 * kHz": ConvertToHZMHZ formats them and TryConvertFormHZMHZString parses them. TextChanged
 * handlers colour a field white or red on each keystroke. Leave handlers store the parsed value in
 * Hz and rewrite the text in its normal form.
 */
namespace Calnoren.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// This control manages the sampling rate.
    /// </summary>
    [ToolboxItem(false)]
    internal class ConfSampleRateGeneral : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        #region UI-Elemente

        internal System.Windows.Forms.Label labelSampleRateAD;
        internal System.Windows.Forms.TextBox textBoxADSampleRate;
		internal System.Windows.Forms.Label labelCTSampleRate;
		internal System.Windows.Forms.TextBox textBoxCTSampleRate;
		internal System.Windows.Forms.TextBox textBoxDASamplerate;
		/// <summary>
		/// The selected index is stored directly as DA_ValueRange, so the order of the two resource
		/// items defines the meaning of each value.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxDARange;

        #endregion

        private Label label1;
        private Label label2;
        /// <summary>
        /// Mirrors AD_SoftAD; it is only enabled while the analog input rate field is enabled.
        /// </summary>
        private CheckBox checkBoxSoftAD;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfSampleRateGeneral"/> class.
		/// </summary>
		public ConfSampleRateGeneral()
		{
			// Constructor
			// Initialisierungen

			InitializeComponent();
			// Setting the index raises SelectedIndexChanged, but the handler returns at once
			// because MasterControl is still null here, so no settings are touched.
			this.comboBoxDARange.SelectedIndex = 1;
		}

		/// <summary>
		/// Gets or sets the master device configuration control.
		/// </summary>
		internal DeviceConfiguration MasterControl 
		{ 
			// The Leave and CheckedChanged handlers read m_DeviceSettings through this without
			// checking it for null, so it has to be assigned before the user edits any field.
			get; 
			set; 
		}

		/// <summary>
		/// Sets the state from properties and configuration.
		/// </summary>
		internal void SetStateFromPropertiesAndConfigs()
		{
			if (this.MasterControl == null)
				return;

			if (this.MasterControl.m_DeviceSettings == null)
				return;

			if (this.MasterControl.m_DeviceProperties == null)
				return;

			// The check is case-insensitive because of ToUpper, so any device type containing
			// "basic" hides the checkbox.
			this.checkBoxSoftAD.Visible = !this.MasterControl.m_DeviceProperties.DeviceType.ToUpper().Contains("BASIC");

			// This raises comboBoxDARange_SelectedIndexChanged, which writes the same index
			// straight back to DA_ValueRange.
			this.comboBoxDARange.SelectedIndex = this.MasterControl.m_DeviceSettings.DA_ValueRange;
			this.checkBoxSoftAD.Checked = this.MasterControl.m_DeviceSettings.AD_SoftAD;

			// Assigning Text fires the TextChanged handlers; formatted output always parses, so
			// the fields come up white.
			this.textBoxADSampleRate.Text = this.ConvertToHZMHZ(this.MasterControl.m_DeviceSettings.AD_SampleRate);
			this.textBoxCTSampleRate.Text = this.ConvertToHZMHZ(this.MasterControl.m_DeviceSettings.CT_SampleRate);
			this.textBoxDASamplerate.Text = this.ConvertToHZMHZ(this.MasterControl.m_DeviceSettings.DA_SampleRate);
		}

		/// <summary>
		/// Enables the specific user controls by the selected channels by a particular device.
		/// </summary>
		internal void EnableBySelectedChannels()
		{
			// All three fields start disabled, so each early return below leaves every rate field
			// off.
			this.textBoxADSampleRate.Enabled = false;
			this.textBoxCTSampleRate.Enabled = false;
			this.textBoxDASamplerate.Enabled = false;

			if (this.MasterControl == null)
				return;

			if (this.MasterControl.m_DeviceSettings == null)
				return;

			if (this.MasterControl.m_DeviceSettings.AD_ChannelList == null)
				return;

			// Enable controls for analog input
			for (int i = 0; i < this.MasterControl.m_DeviceSettings.AD_ChannelList.Count; i++)
			{
				if (this.MasterControl.m_DeviceSettings.AD_ChannelList[i].Active)
				{
					this.textBoxADSampleRate.Enabled = true;
					break;
				}
			}

			// Enable controls for TTL input
			for (int i = 0; i < this.MasterControl.m_DeviceSettings.TTL_ChannelList.Count; i++)
			{
				if (this.MasterControl.m_DeviceSettings.TTL_ChannelList[i].Active)
				{
					this.textBoxADSampleRate.Enabled = true;
					break;
				}
			}

			// Enable controls for count input
			for (int i = 0; i < this.MasterControl.m_DeviceSettings.CT_ChannelList.Count; i++)
			{
				if (this.MasterControl.m_DeviceSettings.CT_ChannelList[i].Active)
				{
					if (this.MasterControl.m_DeviceSettings.CT_ChannelList[i].SyncToADChannels)
					{
						// A counter synced to the analog channels uses the analog input rate, so
						// it enables that field instead of its own.
						this.textBoxADSampleRate.Enabled = true;
					}
					else
					{
						this.textBoxCTSampleRate.Enabled = true;
					}

					// The loop stops only once both fields are on, because a later counter may
					// still need the other field.
					if (this.textBoxADSampleRate.Enabled && this.textBoxCTSampleRate.Enabled)
					{
						break;
					}
				}
			}

			// Enable controls for analog output
			for (int i = 0; i < this.MasterControl.m_DeviceSettings.DA_ChannelList.Count; i++)
			{
				if (this.MasterControl.m_DeviceSettings.DA_ChannelList[i].Active)
				{
					this.textBoxDASamplerate.Enabled = true;
					break;
				}
			}

			// The enabled state is written back so the settings record which of the three rates
			// apply.
			this.MasterControl.m_DeviceSettings.AD_SetSampleRate = this.textBoxADSampleRate.Enabled;
            
			// Copy the setting AD_SetSampleRate in the setting AD_SoftAD; they are the same!
			this.checkBoxSoftAD.Enabled = this.textBoxADSampleRate.Enabled;
			// With no analog input rate in use, AD_SoftAD is forced off so it cannot stay set from
			// an earlier channel selection.
			if (!checkBoxSoftAD.Enabled)
			{
				this.checkBoxSoftAD.Checked = false;
				this.MasterControl.m_DeviceSettings.AD_SoftAD = false;
			}

			this.MasterControl.m_DeviceSettings.CT_SetSampleRate = this.textBoxCTSampleRate.Enabled;
			this.MasterControl.m_DeviceSettings.DA_SetSampleRate = this.textBoxDASamplerate.Enabled;

            // Disable controls if they are not allowed
            if (! string.IsNullOrEmpty(this.MasterControl.m_DeviceProperties.DeviceType))
            {
                // The range can only be chosen on the two MULTICHOICE device types; with an empty
                // type the combobox keeps its previous Enabled state.
                this.comboBoxDARange.Enabled = (this.MasterControl.m_DeviceProperties.DeviceType.Equals("MULTICHOICE_PCI") || this.MasterControl.m_DeviceProperties.DeviceType.Equals("MULTICHOICE_USB"));
            }
		}

		/// <summary>
		/// Converts the sample rate to string. The sample will be converted into KHz and MHz.
		/// </summary>
		/// <param name="AISRate">AI sample rate</param>
		/// <returns>converted string</returns>
		private string ConvertToHZMHZ(double AISRate)
		{
			// en-US always uses "." as the decimal separator, matching the parser, so a formatted
			// value reads back the same on any user locale.
			var enUS = new System.Globalization.CultureInfo("en-US");
            StringBuilder sbAISRate = new StringBuilder("Hz");

            // The largest unit whose threshold is reached is used: 2500000 becomes "2.5 mHz", 2500
            // becomes "2.5 kHz", and 999.5 stays "999.5 Hz".
            if (AISRate >= 1000000)
			{
				AISRate = AISRate / 1000000;
                // The parser lowercases the unit, so this "mHz" reads back as a factor of
                // 1,000,000.
                sbAISRate.Insert(0, "m");
			}
            else if (AISRate >= 1000)
            {
                AISRate /= 1000;
                sbAISRate.Insert(0, "k");
            }
            string sFloat = Convert.ToString(AISRate, enUS);

            // Number and space are inserted in front of the unit, giving "<number> <unit>".
            sbAISRate.Insert(0, " ");
            sbAISRate.Insert(0, sFloat);

			return sbAISRate.ToString();
		}

		/// <summary>
		/// Stores all values from the UI to the configuration list.
		/// </summary>
		internal void WriteToDevConfig()
		{
			// The Leave and CheckedChanged handlers already write values into the settings as the
			// user edits.
			if (this.MasterControl.m_bBuildingList)
				return;
			if (!this.Enabled)
				return;
		}

		#region EventHandlers
		private void textBoxADSampleRate_TextChanged(object sender, EventArgs e)
		{
			double sampleRate = 0.0;
            string inString = this.textBoxADSampleRate.Text;

            // Only the colour is updated here; the value is stored when focus leaves the field.
            if (this.TryConvertFormHZMHZString(ref inString, out sampleRate))
            {
                this.textBoxADSampleRate.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.textBoxADSampleRate.BackColor = System.Drawing.Color.Red;
            }
		}

        /// <summary>
        /// Try parse a string in the form xx [Hz|HZ|hz|Khz|kHz|KHZ|khz|Mhz|mHz|MHZ|mhz] into an double.
        /// </summary>
        /// <param name="AIString">The input string.</param>
        /// <param name="AOSRate">The sample rate.</param>
        /// <returns></returns>
        private bool TryConvertFormHZMHZString(ref string AIString, out double AOSRate)
        {
            var enUS = new System.Globalization.CultureInfo("en-US");
            // Empty entries are dropped, so "2.5   kHz" parses, but "2.5kHz" without a space is
            // one part and fails TryParse.
            string[] parts = AIString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank or whitespace-only text counts as invalid, which turns the field red.
            if (parts.Length == 0)
            {
                AIString = "0";
                AOSRate = 0.0;
                return false;
            }
            else if (parts.Length == 1)
            {
                // A bare number is taken as Hz: "100" gives 100.
                return Double.TryParse(parts[0], System.Globalization.NumberStyles.Float, enUS, out AOSRate);
            }
            else if (parts.Length == 2)
            {
                // Units are compared in lowercase, so "HZ", "Hz" and "hz" are all accepted.
                if (parts[1].ToLower() == "hz")
                {
                    AIString = parts[0] + " Hz";  // Change to fit the best cosmetic writing.
                    return Double.TryParse(parts[0], System.Globalization.NumberStyles.Float, enUS, out AOSRate);
                }
                else if (parts[1].ToLower() == "khz")
                {
                    if (Double.TryParse(parts[0], System.Globalization.NumberStyles.Float, enUS, out AOSRate))
                    {
                        AIString = parts[0] + " kHz";  // Change to fit the best cosmetic writing.
                        // For example, "2.5 kHz" parses to 2.5 and gives 2500.
                        AOSRate *= 1000;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (parts[1].ToLower() == "mhz")
                {
                    if (Double.TryParse(parts[0], System.Globalization.NumberStyles.Float, enUS, out AOSRate))
                    {
                        AIString = parts[0] + " mHz";  // Change to fit the best cosmetic writing.
                        AOSRate *= 1000000;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // More than two parts, or an unknown unit such as "2 GHz", ends here with 0 and false.
            AOSRate = 0.0;
            return false;
        }

		private void textBoxADSampleRate_Leave(object sender, EventArgs e)
		{
			double sampleRate = 0.0;
            string inString = this.textBoxADSampleRate.Text;
            // Because it uses the same parser as the TextChanged handler, the red colour there and
            // the rejection here always agree.
            if (this.TryConvertFormHZMHZString(ref inString, out sampleRate))
            {
                this.textBoxADSampleRate.BackColor = System.Drawing.Color.White;
                // The value is rewritten in its normal form, so "2500" becomes "2.5 kHz"; this
                // raises TextChanged again, which leaves the field white.
                this.textBoxADSampleRate.Text = this.ConvertToHZMHZ(sampleRate);
                if (MasterControl.m_DeviceSettings != null)
                {
                    // The setting always stores the rate in Hz, whatever unit the user typed.
                    MasterControl.m_DeviceSettings.AD_SampleRate = sampleRate;
                }
            }
            else
            {
                this.textBoxADSampleRate.BackColor = System.Drawing.Color.Red;
                // Taking the focus back keeps the user in the field until its text parses.
                this.textBoxADSampleRate.Focus();
            }
		}
		
		private void comboBoxDARange_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.MasterControl == null)
				return;

			if (this.MasterControl.m_DeviceSettings != null)
			{
				// The index is written without a range check, so the two combobox items and the
				// values of DA_ValueRange have to match.
				this.MasterControl.m_DeviceSettings.DA_ValueRange = comboBoxDARange.SelectedIndex;
			}
		}

		private void checkBoxSoftAD_CheckedChanged(object sender, EventArgs e)
		{
			if (this.MasterControl.m_DeviceSettings != null)
			{
				// This also runs when EnableBySelectedChannels changes the checkbox state only
				// indirectly; an unchecked box always writes false.
				this.MasterControl.m_DeviceSettings.AD_SoftAD = this.checkBoxSoftAD.Checked;
			}
		}

		private void textBoxCTSampleRate_Leave(object sender, EventArgs e)
		{
			double sampleRate = 0.0;
            string inString = this.textBoxCTSampleRate.Text;
            if (this.TryConvertFormHZMHZString(ref inString, out sampleRate))
            {
                this.textBoxCTSampleRate.BackColor = System.Drawing.Color.White;
                this.textBoxCTSampleRate.Text = this.ConvertToHZMHZ(sampleRate);
                if (MasterControl.m_DeviceSettings != null)
                {
                    // The counter rate is stored in Hz, just like the other two rates.
                    MasterControl.m_DeviceSettings.CT_SampleRate = sampleRate;
                }
            }
            else
            {
                this.textBoxCTSampleRate.BackColor = System.Drawing.Color.Red;
                this.textBoxCTSampleRate.Focus();
            }
		}

		private void textBoxCTSampleRate_TextChanged(object sender, EventArgs e)
		{
			double sampleRate = 0.0;
            string inString = this.textBoxCTSampleRate.Text;

            if (this.TryConvertFormHZMHZString(ref inString, out sampleRate))
            {
                this.textBoxCTSampleRate.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.textBoxCTSampleRate.BackColor = System.Drawing.Color.Red;
                // Unlike the analog input field, an invalid counter entry pulls the focus back on
                // every keystroke.
                this.textBoxCTSampleRate.Focus();
            }
		}

		private void textBoxDASamplerate_Leave(object sender, EventArgs e)
		{
			double sampleRate = 0.0;
            string inString = this.textBoxDASamplerate.Text;
            if (this.TryConvertFormHZMHZString(ref inString, out sampleRate))
            {
                this.textBoxDASamplerate.BackColor = System.Drawing.Color.White;
                this.textBoxDASamplerate.Text = this.ConvertToHZMHZ(sampleRate);
                if (MasterControl.m_DeviceSettings != null)
                {
                    // The analog output rate is stored in Hz.
                    MasterControl.m_DeviceSettings.DA_SampleRate = sampleRate;
                }
            }
            else
            {
                this.textBoxDASamplerate.BackColor = System.Drawing.Color.Red;
                this.textBoxDASamplerate.Focus();
            }
		}

		private void textBoxDASamplerate_TextChanged(object sender, EventArgs e)
		{
			double sampleRate = 0.0; 
			
            string inString = this.textBoxDASamplerate.Text;
            if (this.TryConvertFormHZMHZString(ref inString, out sampleRate))
            {
                this.textBoxDASamplerate.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.textBoxDASamplerate.BackColor = System.Drawing.Color.Red;
                // Invalid text keeps the focus here as well, on every keystroke.
                this.textBoxDASamplerate.Focus();
            }
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The container only exists when the designer added components to it, so it may be
				// null.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfSampleRateGeneral));
            this.labelSampleRateAD = new System.Windows.Forms.Label();
            this.textBoxADSampleRate = new System.Windows.Forms.TextBox();
            this.labelCTSampleRate = new System.Windows.Forms.Label();
            this.textBoxCTSampleRate = new System.Windows.Forms.TextBox();
            this.textBoxDASamplerate = new System.Windows.Forms.TextBox();
            this.comboBoxDARange = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxSoftAD = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelSampleRateAD
            // 
            this.labelSampleRateAD.AccessibleDescription = null;
            this.labelSampleRateAD.AccessibleName = null;
            resources.ApplyResources(this.labelSampleRateAD, "labelSampleRateAD");
            this.labelSampleRateAD.Font = null;
            this.labelSampleRateAD.Name = "labelSampleRateAD";
            // 
            // textBoxADSampleRate
            // 
            this.textBoxADSampleRate.AccessibleDescription = null;
            this.textBoxADSampleRate.AccessibleName = null;
            resources.ApplyResources(this.textBoxADSampleRate, "textBoxADSampleRate");
            this.textBoxADSampleRate.BackgroundImage = null;
            this.textBoxADSampleRate.Font = null;
            this.textBoxADSampleRate.Name = "textBoxADSampleRate";
            this.textBoxADSampleRate.TextChanged += new System.EventHandler(this.textBoxADSampleRate_TextChanged);
            this.textBoxADSampleRate.Leave += new System.EventHandler(this.textBoxADSampleRate_Leave);
            // 
            // labelCTSampleRate
            // 
            this.labelCTSampleRate.AccessibleDescription = null;
            this.labelCTSampleRate.AccessibleName = null;
            resources.ApplyResources(this.labelCTSampleRate, "labelCTSampleRate");
            this.labelCTSampleRate.Font = null;
            this.labelCTSampleRate.Name = "labelCTSampleRate";
            // 
            // textBoxCTSampleRate
            // 
            this.textBoxCTSampleRate.AccessibleDescription = null;
            this.textBoxCTSampleRate.AccessibleName = null;
            resources.ApplyResources(this.textBoxCTSampleRate, "textBoxCTSampleRate");
            this.textBoxCTSampleRate.BackgroundImage = null;
            this.textBoxCTSampleRate.Font = null;
            this.textBoxCTSampleRate.Name = "textBoxCTSampleRate";
            this.textBoxCTSampleRate.TextChanged += new System.EventHandler(this.textBoxCTSampleRate_TextChanged);
            this.textBoxCTSampleRate.Leave += new System.EventHandler(this.textBoxCTSampleRate_Leave);
            // 
            // textBoxDASamplerate
            // 
            this.textBoxDASamplerate.AccessibleDescription = null;
            this.textBoxDASamplerate.AccessibleName = null;
            resources.ApplyResources(this.textBoxDASamplerate, "textBoxDASamplerate");
            this.textBoxDASamplerate.BackgroundImage = null;
            this.textBoxDASamplerate.Font = null;
            this.textBoxDASamplerate.Name = "textBoxDASamplerate";
            this.textBoxDASamplerate.TextChanged += new System.EventHandler(this.textBoxDASamplerate_TextChanged);
            this.textBoxDASamplerate.Leave += new System.EventHandler(this.textBoxDASamplerate_Leave);
            // 
            // comboBoxDARange
            // 
            this.comboBoxDARange.AccessibleDescription = null;
            this.comboBoxDARange.AccessibleName = null;
            resources.ApplyResources(this.comboBoxDARange, "comboBoxDARange");
            this.comboBoxDARange.BackgroundImage = null;
            this.comboBoxDARange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDARange.Font = null;
            this.comboBoxDARange.FormattingEnabled = true;
            this.comboBoxDARange.Items.AddRange(new object[] {
            resources.GetString("comboBoxDARange.Items"),
            resources.GetString("comboBoxDARange.Items1")});
            this.comboBoxDARange.Name = "comboBoxDARange";
            this.comboBoxDARange.SelectedIndexChanged += new System.EventHandler(this.comboBoxDARange_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // checkBoxSoftAD
            // 
            this.checkBoxSoftAD.AccessibleDescription = null;
            this.checkBoxSoftAD.AccessibleName = null;
            resources.ApplyResources(this.checkBoxSoftAD, "checkBoxSoftAD");
            this.checkBoxSoftAD.BackgroundImage = null;
            this.checkBoxSoftAD.Font = null;
            this.checkBoxSoftAD.Name = "checkBoxSoftAD";
            this.checkBoxSoftAD.UseVisualStyleBackColor = true;
            this.checkBoxSoftAD.CheckedChanged += new System.EventHandler(this.checkBoxSoftAD_CheckedChanged);
            // 
            // ConfSampleRateGeneral
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.checkBoxSoftAD);
            this.Controls.Add(this.textBoxDASamplerate);
            this.Controls.Add(this.comboBoxDARange);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelCTSampleRate);
            this.Controls.Add(this.textBoxCTSampleRate);
            this.Controls.Add(this.labelSampleRateAD);
            this.Controls.Add(this.textBoxADSampleRate);
            this.Font = null;
            this.Name = "ConfADSampleRate";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}
