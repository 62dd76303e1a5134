namespace Calnoren.Controls
{
    partial class ConfigADChannel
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigADChannel));
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxOversampling = new System.Windows.Forms.ComboBox();
            this.comboBoxGain = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxBipolar = new System.Windows.Forms.CheckBox();
            this.flPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonSetRealtimeFN = new System.Windows.Forms.Button();
            this.buttonUserScaling = new System.Windows.Forms.Button();
            this.textBoxRealtime = new System.Windows.Forms.TextBox();
            this.textBoxUserScaling = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxOversampling
            // 
            this.comboBoxOversampling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOversampling.FormattingEnabled = true;
            this.comboBoxOversampling.Items.AddRange(new object[] {
            resources.GetString("comboBoxOversampling.Items"),
            resources.GetString("comboBoxOversampling.Items1"),
            resources.GetString("comboBoxOversampling.Items2"),
            resources.GetString("comboBoxOversampling.Items3"),
            resources.GetString("comboBoxOversampling.Items4")});
            resources.ApplyResources(this.comboBoxOversampling, "comboBoxOversampling");
            this.comboBoxOversampling.Name = "comboBoxOversampling";
            this.comboBoxOversampling.SelectedIndexChanged += new System.EventHandler(this.comboBoxOversampling_SelectedIndexChanged);
            // 
            // comboBoxGain
            // 
            this.comboBoxGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGain.FormattingEnabled = true;
            this.comboBoxGain.Items.AddRange(new object[] {
            resources.GetString("comboBoxGain.Items"),
            resources.GetString("comboBoxGain.Items1"),
            resources.GetString("comboBoxGain.Items2"),
            resources.GetString("comboBoxGain.Items3")});
            resources.ApplyResources(this.comboBoxGain, "comboBoxGain");
            this.comboBoxGain.Name = "comboBoxGain";
            this.comboBoxGain.SelectedIndexChanged += new System.EventHandler(this.comboBoxGain_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxBipolar
            // 
            resources.ApplyResources(this.checkBoxBipolar, "checkBoxBipolar");
            this.checkBoxBipolar.Checked = true;
            this.checkBoxBipolar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxBipolar.Name = "checkBoxBipolar";
            this.checkBoxBipolar.UseVisualStyleBackColor = true;
            this.checkBoxBipolar.CheckedChanged += new System.EventHandler(this.checkBoxBipolar_CheckedChanged);
            // 
            // flPanel
            // 
            resources.ApplyResources(this.flPanel, "flPanel");
            this.flPanel.Name = "flPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonSetRealtimeFN
            // 
            resources.ApplyResources(this.buttonSetRealtimeFN, "buttonSetRealtimeFN");
            this.buttonSetRealtimeFN.Name = "buttonSetRealtimeFN";
            this.buttonSetRealtimeFN.UseVisualStyleBackColor = true;
            this.buttonSetRealtimeFN.Click += new System.EventHandler(this.buttonSetRealtimeFN_Click);
            // 
            // buttonUserScaling
            // 
            resources.ApplyResources(this.buttonUserScaling, "buttonUserScaling");
            this.buttonUserScaling.Name = "buttonUserScaling";
            this.buttonUserScaling.UseVisualStyleBackColor = true;
            this.buttonUserScaling.Click += new System.EventHandler(this.buttonUserScaling_Click);
            // 
            // textBoxRealtime
            // 
            resources.ApplyResources(this.textBoxRealtime, "textBoxRealtime");
            this.textBoxRealtime.Name = "textBoxRealtime";
            this.textBoxRealtime.ReadOnly = true;
            // 
            // textBoxUserScaling
            // 
            resources.ApplyResources(this.textBoxUserScaling, "textBoxUserScaling");
            this.textBoxUserScaling.Name = "textBoxUserScaling";
            this.textBoxUserScaling.ReadOnly = true;
            // 
            // ConfigADChannel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxUserScaling);
            this.Controls.Add(this.textBoxRealtime);
            this.Controls.Add(this.buttonUserScaling);
            this.Controls.Add(this.buttonSetRealtimeFN);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.flPanel);
            this.Controls.Add(this.checkBoxBipolar);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxGain);
            this.Controls.Add(this.comboBoxOversampling);
            this.Controls.Add(this.label2);
            this.Name = "ConfigADChannel";
            this.Load += new System.EventHandler(this.ConfigADChannel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.ComboBox comboBoxOversampling;
        internal System.Windows.Forms.ComboBox comboBoxGain;
        internal System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxBipolar;
        private System.Windows.Forms.FlowLayoutPanel flPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonSetRealtimeFN;
        private System.Windows.Forms.Button buttonUserScaling;
        private System.Windows.Forms.TextBox textBoxRealtime;
        private System.Windows.Forms.TextBox textBoxUserScaling;
    }
}
