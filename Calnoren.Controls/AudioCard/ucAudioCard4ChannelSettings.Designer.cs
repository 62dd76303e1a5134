namespace Calnoren.Controls.AudioCard
{
    partial class ucAudioCard4ChannelSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxADC1 = new System.Windows.Forms.GroupBox();
            this.comboBoxDFResponse1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxMonaural = new System.Windows.Forms.CheckBox();
            this.ucAudioChannelSetting3 = new Calnoren.Controls.AudioCard.ucAudioChannelSetting();
            this.ucAudioChannelSetting2 = new Calnoren.Controls.AudioCard.ucAudioChannelSetting();
            this.groupBoxADC0 = new System.Windows.Forms.GroupBox();
            this.comboBoxDFResponse0 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ucAudioChannelSetting1 = new Calnoren.Controls.AudioCard.ucAudioChannelSetting();
            this.ucAudioChannelSetting0 = new Calnoren.Controls.AudioCard.ucAudioChannelSetting();
            this.groupBoxADC1.SuspendLayout();
            this.groupBoxADC0.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxADC1
            // 
            this.groupBoxADC1.Controls.Add(this.comboBoxDFResponse1);
            this.groupBoxADC1.Controls.Add(this.label1);
            this.groupBoxADC1.Controls.Add(this.checkBoxMonaural);
            this.groupBoxADC1.Controls.Add(this.ucAudioChannelSetting3);
            this.groupBoxADC1.Controls.Add(this.ucAudioChannelSetting2);
            this.groupBoxADC1.Location = new System.Drawing.Point(3, 130);
            this.groupBoxADC1.Name = "groupBoxADC1";
            this.groupBoxADC1.Size = new System.Drawing.Size(703, 121);
            this.groupBoxADC1.TabIndex = 3;
            this.groupBoxADC1.TabStop = false;
            this.groupBoxADC1.Text = "ADC 1 bzw DAC 0";
            // 
            // comboBoxDFResponse1
            // 
            this.comboBoxDFResponse1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDFResponse1.FormattingEnabled = true;
            this.comboBoxDFResponse1.Items.AddRange(new object[] {
            "Classic",
            "Low Group Delay"});
            this.comboBoxDFResponse1.Location = new System.Drawing.Point(6, 38);
            this.comboBoxDFResponse1.Name = "comboBoxDFResponse1";
            this.comboBoxDFResponse1.Size = new System.Drawing.Size(104, 21);
            this.comboBoxDFResponse1.TabIndex = 12;
            this.comboBoxDFResponse1.SelectedIndexChanged += new System.EventHandler(this.comboBoxDFResponse1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "DF Response";
            // 
            // checkBoxMonaural
            // 
            this.checkBoxMonaural.AutoSize = true;
            this.checkBoxMonaural.Location = new System.Drawing.Point(22, 76);
            this.checkBoxMonaural.Name = "checkBoxMonaural";
            this.checkBoxMonaural.Size = new System.Drawing.Size(88, 17);
            this.checkBoxMonaural.TabIndex = 10;
            this.checkBoxMonaural.Text = "DA Monaural";
            this.checkBoxMonaural.UseVisualStyleBackColor = true;
            this.checkBoxMonaural.CheckedChanged += new System.EventHandler(this.checkBoxMonaural_CheckedChanged);
            // 
            // ucAudioChannelSetting3
            // 
            this.ucAudioChannelSetting3.Location = new System.Drawing.Point(404, 8);
            this.ucAudioChannelSetting3.Name = "ucAudioChannelSetting3";
            this.ucAudioChannelSetting3.Size = new System.Drawing.Size(290, 104);
            this.ucAudioChannelSetting3.TabIndex = 7;
            this.ucAudioChannelSetting3.SettingsChanged += new Calnoren.Controls.AudioCard.AudioChannelSettingEvent(this.ucAudioChannelSetting3_SettingsChanged);
            // 
            // ucAudioChannelSetting2
            // 
            this.ucAudioChannelSetting2.Location = new System.Drawing.Point(116, 8);
            this.ucAudioChannelSetting2.Name = "ucAudioChannelSetting2";
            this.ucAudioChannelSetting2.Size = new System.Drawing.Size(295, 104);
            this.ucAudioChannelSetting2.TabIndex = 5;
            this.ucAudioChannelSetting2.SettingsChanged += new Calnoren.Controls.AudioCard.AudioChannelSettingEvent(this.ucAudioChannelSetting2_SettingsChanged);
            // 
            // groupBoxADC0
            // 
            this.groupBoxADC0.Controls.Add(this.comboBoxDFResponse0);
            this.groupBoxADC0.Controls.Add(this.label5);
            this.groupBoxADC0.Controls.Add(this.ucAudioChannelSetting1);
            this.groupBoxADC0.Controls.Add(this.ucAudioChannelSetting0);
            this.groupBoxADC0.Location = new System.Drawing.Point(3, 3);
            this.groupBoxADC0.Name = "groupBoxADC0";
            this.groupBoxADC0.Size = new System.Drawing.Size(703, 121);
            this.groupBoxADC0.TabIndex = 2;
            this.groupBoxADC0.TabStop = false;
            this.groupBoxADC0.Text = "ADC 0";
            // 
            // comboBoxDFResponse0
            // 
            this.comboBoxDFResponse0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDFResponse0.FormattingEnabled = true;
            this.comboBoxDFResponse0.Items.AddRange(new object[] {
            "Classic",
            "Low Group Delay"});
            this.comboBoxDFResponse0.Location = new System.Drawing.Point(6, 45);
            this.comboBoxDFResponse0.Name = "comboBoxDFResponse0";
            this.comboBoxDFResponse0.Size = new System.Drawing.Size(104, 21);
            this.comboBoxDFResponse0.TabIndex = 5;
            this.comboBoxDFResponse0.SelectedIndexChanged += new System.EventHandler(this.comboBoxDFResponse0_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 28);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "DF Response";
            // 
            // ucAudioChannelSetting1
            // 
            this.ucAudioChannelSetting1.Location = new System.Drawing.Point(404, 10);
            this.ucAudioChannelSetting1.Name = "ucAudioChannelSetting1";
            this.ucAudioChannelSetting1.Size = new System.Drawing.Size(290, 105);
            this.ucAudioChannelSetting1.TabIndex = 2;
            this.ucAudioChannelSetting1.SettingsChanged += new Calnoren.Controls.AudioCard.AudioChannelSettingEvent(this.ucAudioChannelSetting1_SettingsChanged);
            // 
            // ucAudioChannelSetting0
            // 
            this.ucAudioChannelSetting0.Location = new System.Drawing.Point(116, 10);
            this.ucAudioChannelSetting0.Name = "ucAudioChannelSetting0";
            this.ucAudioChannelSetting0.Size = new System.Drawing.Size(295, 105);
            this.ucAudioChannelSetting0.TabIndex = 0;
            this.ucAudioChannelSetting0.SettingsChanged += new Calnoren.Controls.AudioCard.AudioChannelSettingEvent(this.ucAudioChannelSetting0_SettingsChanged);
            // 
            // ucAudioCard4ChannelSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxADC1);
            this.Controls.Add(this.groupBoxADC0);
            this.Name = "ucAudioCard4ChannelSettings";
            this.Size = new System.Drawing.Size(715, 254);
            this.Load += new System.EventHandler(this.ucAudioCard4ChannelSettings_Load);
            this.groupBoxADC1.ResumeLayout(false);
            this.groupBoxADC1.PerformLayout();
            this.groupBoxADC0.ResumeLayout(false);
            this.groupBoxADC0.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxADC1;
        private System.Windows.Forms.CheckBox checkBoxMonaural;
        private System.Windows.Forms.GroupBox groupBoxADC0;
        private ucAudioChannelSetting ucAudioChannelSetting1;
        private ucAudioChannelSetting ucAudioChannelSetting0;
        private System.Windows.Forms.ComboBox comboBoxDFResponse0;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxDFResponse1;
        private System.Windows.Forms.Label label1;
        public ucAudioChannelSetting ucAudioChannelSetting3;
        public ucAudioChannelSetting ucAudioChannelSetting2;
    }
}
