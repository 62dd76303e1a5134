namespace Calnoren.Controls.AudioCard
{
    partial class ucAudioChannelSetting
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
            this.gbCurrent = new System.Windows.Forms.GroupBox();
            this.radioButtonDC = new System.Windows.Forms.RadioButton();
            this.radioButtonAC = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonDiff = new System.Windows.Forms.RadioButton();
            this.radioButtonSE = new System.Windows.Forms.RadioButton();
            this.checkBoxIEPE = new System.Windows.Forms.CheckBox();
            this.checkBoxGain = new System.Windows.Forms.CheckBox();
            this.checkBoxHighpass = new System.Windows.Forms.CheckBox();
            this.groupBoxChannelName = new System.Windows.Forms.GroupBox();
            this.gbCurrent.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxChannelName.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCurrent
            // 
            this.gbCurrent.Controls.Add(this.radioButtonDC);
            this.gbCurrent.Controls.Add(this.radioButtonAC);
            this.gbCurrent.Location = new System.Drawing.Point(8, 18);
            this.gbCurrent.Name = "gbCurrent";
            this.gbCurrent.Size = new System.Drawing.Size(59, 68);
            this.gbCurrent.TabIndex = 0;
            this.gbCurrent.TabStop = false;
            this.gbCurrent.Text = "Current";
            // 
            // radioButtonDC
            // 
            this.radioButtonDC.AutoSize = true;
            this.radioButtonDC.Checked = true;
            this.radioButtonDC.Location = new System.Drawing.Point(13, 42);
            this.radioButtonDC.Name = "radioButtonDC";
            this.radioButtonDC.Size = new System.Drawing.Size(40, 17);
            this.radioButtonDC.TabIndex = 1;
            this.radioButtonDC.TabStop = true;
            this.radioButtonDC.Text = "DC";
            this.radioButtonDC.UseVisualStyleBackColor = true;
            this.radioButtonDC.CheckedChanged += new System.EventHandler(this.radioButtonDC_CheckedChanged);
            // 
            // radioButtonAC
            // 
            this.radioButtonAC.AutoSize = true;
            this.radioButtonAC.Location = new System.Drawing.Point(13, 19);
            this.radioButtonAC.Name = "radioButtonAC";
            this.radioButtonAC.Size = new System.Drawing.Size(39, 17);
            this.radioButtonAC.TabIndex = 0;
            this.radioButtonAC.Text = "AC";
            this.radioButtonAC.UseVisualStyleBackColor = true;
            this.radioButtonAC.CheckedChanged += new System.EventHandler(this.radioButtonAC_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonDiff);
            this.groupBox1.Controls.Add(this.radioButtonSE);
            this.groupBox1.Location = new System.Drawing.Point(73, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(105, 68);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Wiring";
            // 
            // radioButtonDiff
            // 
            this.radioButtonDiff.AutoSize = true;
            this.radioButtonDiff.Location = new System.Drawing.Point(13, 42);
            this.radioButtonDiff.Name = "radioButtonDiff";
            this.radioButtonDiff.Size = new System.Drawing.Size(75, 17);
            this.radioButtonDiff.TabIndex = 1;
            this.radioButtonDiff.Text = "Differential";
            this.radioButtonDiff.UseVisualStyleBackColor = true;
            this.radioButtonDiff.CheckedChanged += new System.EventHandler(this.radioButtonDiff_CheckedChanged);
            // 
            // radioButtonSE
            // 
            this.radioButtonSE.AutoSize = true;
            this.radioButtonSE.Checked = true;
            this.radioButtonSE.Location = new System.Drawing.Point(13, 19);
            this.radioButtonSE.Name = "radioButtonSE";
            this.radioButtonSE.Size = new System.Drawing.Size(88, 17);
            this.radioButtonSE.TabIndex = 0;
            this.radioButtonSE.TabStop = true;
            this.radioButtonSE.Text = "Single Ended";
            this.radioButtonSE.UseVisualStyleBackColor = true;
            this.radioButtonSE.CheckedChanged += new System.EventHandler(this.radioButtonSE_CheckedChanged);
            // 
            // checkBoxIEPE
            // 
            this.checkBoxIEPE.AutoSize = true;
            this.checkBoxIEPE.Location = new System.Drawing.Point(184, 23);
            this.checkBoxIEPE.Name = "checkBoxIEPE";
            this.checkBoxIEPE.Size = new System.Drawing.Size(50, 17);
            this.checkBoxIEPE.TabIndex = 3;
            this.checkBoxIEPE.Text = "IEPE";
            this.checkBoxIEPE.UseVisualStyleBackColor = true;
            this.checkBoxIEPE.CheckedChanged += new System.EventHandler(this.checkBoxIEPE_CheckedChanged);
            // 
            // checkBoxGain
            // 
            this.checkBoxGain.AutoSize = true;
            this.checkBoxGain.Location = new System.Drawing.Point(184, 46);
            this.checkBoxGain.Name = "checkBoxGain";
            this.checkBoxGain.Size = new System.Drawing.Size(82, 17);
            this.checkBoxGain.TabIndex = 4;
            this.checkBoxGain.Text = "+20dB Gain";
            this.checkBoxGain.UseVisualStyleBackColor = true;
            this.checkBoxGain.CheckedChanged += new System.EventHandler(this.checkBoxGain_CheckedChanged);
            // 
            // checkBoxHighpass
            // 
            this.checkBoxHighpass.AutoSize = true;
            this.checkBoxHighpass.Checked = true;
            this.checkBoxHighpass.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxHighpass.Location = new System.Drawing.Point(184, 69);
            this.checkBoxHighpass.Name = "checkBoxHighpass";
            this.checkBoxHighpass.Size = new System.Drawing.Size(92, 17);
            this.checkBoxHighpass.TabIndex = 5;
            this.checkBoxHighpass.Text = "HighpassFilter";
            this.checkBoxHighpass.UseVisualStyleBackColor = true;
            this.checkBoxHighpass.CheckedChanged += new System.EventHandler(this.checkBoxHighpass_CheckedChanged);
            // 
            // groupBoxChannelName
            // 
            this.groupBoxChannelName.Controls.Add(this.checkBoxHighpass);
            this.groupBoxChannelName.Controls.Add(this.checkBoxGain);
            this.groupBoxChannelName.Controls.Add(this.checkBoxIEPE);
            this.groupBoxChannelName.Controls.Add(this.groupBox1);
            this.groupBoxChannelName.Controls.Add(this.gbCurrent);
            this.groupBoxChannelName.Location = new System.Drawing.Point(3, 3);
            this.groupBoxChannelName.Name = "groupBoxChannelName";
            this.groupBoxChannelName.Size = new System.Drawing.Size(282, 96);
            this.groupBoxChannelName.TabIndex = 6;
            this.groupBoxChannelName.TabStop = false;
            this.groupBoxChannelName.Text = "Kanal";
            // 
            // ucAudioChannelSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxChannelName);
            this.Name = "ucAudioChannelSetting";
            this.Size = new System.Drawing.Size(292, 103);
            this.gbCurrent.ResumeLayout(false);
            this.gbCurrent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxChannelName.ResumeLayout(false);
            this.groupBoxChannelName.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.GroupBox gbCurrent;
        public System.Windows.Forms.RadioButton radioButtonDC;
        public System.Windows.Forms.RadioButton radioButtonAC;
        internal System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.RadioButton radioButtonDiff;
        public System.Windows.Forms.RadioButton radioButtonSE;
        public System.Windows.Forms.CheckBox checkBoxIEPE;
        public System.Windows.Forms.CheckBox checkBoxGain;
        public System.Windows.Forms.CheckBox checkBoxHighpass;
        public System.Windows.Forms.GroupBox groupBoxChannelName;
    }
}
