namespace Calnoren.Controls
{
    partial class ConfigGeneral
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigGeneral));
            this.comboBoxSignalEdge = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxExternTrig = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxFixedDeviceInstance = new System.Windows.Forms.CheckBox();
            this.checkBoxUseCard = new System.Windows.Forms.CheckBox();
            this.textBoxType = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSN = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxDifferentialMode = new System.Windows.Forms.CheckBox();
            this.checkBoxStreamingode = new System.Windows.Forms.CheckBox();
            this.comboBoxRunningmode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxPrePostTriggerConfig = new System.Windows.Forms.GroupBox();
            this.checkBoxReTrigger = new System.Windows.Forms.CheckBox();
            this.textBoxPostTrigger = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxPreTrigger = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBoxADGeneral = new System.Windows.Forms.GroupBox();
            this.groupBoxPrePostTriggerConfig.SuspendLayout();
            this.groupBoxADGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxSignalEdge
            // 
            this.comboBoxSignalEdge.AccessibleDescription = null;
            this.comboBoxSignalEdge.AccessibleName = null;
            resources.ApplyResources(this.comboBoxSignalEdge, "comboBoxSignalEdge");
            this.comboBoxSignalEdge.BackgroundImage = null;
            this.comboBoxSignalEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSignalEdge.Font = null;
            this.comboBoxSignalEdge.FormattingEnabled = true;
            this.comboBoxSignalEdge.Items.AddRange(new object[] {
            resources.GetString("comboBoxSignalEdge.Items"),
            resources.GetString("comboBoxSignalEdge.Items1")});
            this.comboBoxSignalEdge.Name = "comboBoxSignalEdge";
            this.comboBoxSignalEdge.SelectedIndexChanged += new System.EventHandler(this.comboBoxSignalEdge_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // comboBoxExternTrig
            // 
            this.comboBoxExternTrig.AccessibleDescription = null;
            this.comboBoxExternTrig.AccessibleName = null;
            resources.ApplyResources(this.comboBoxExternTrig, "comboBoxExternTrig");
            this.comboBoxExternTrig.BackgroundImage = null;
            this.comboBoxExternTrig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExternTrig.Font = null;
            this.comboBoxExternTrig.FormattingEnabled = true;
            this.comboBoxExternTrig.Items.AddRange(new object[] {
            resources.GetString("comboBoxExternTrig.Items"),
            resources.GetString("comboBoxExternTrig.Items1"),
            resources.GetString("comboBoxExternTrig.Items2")});
            this.comboBoxExternTrig.Name = "comboBoxExternTrig";
            this.comboBoxExternTrig.SelectedIndexChanged += new System.EventHandler(this.comboBoxExternTrig_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // checkBoxFixedDeviceInstance
            // 
            this.checkBoxFixedDeviceInstance.AccessibleDescription = null;
            this.checkBoxFixedDeviceInstance.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFixedDeviceInstance, "checkBoxFixedDeviceInstance");
            this.checkBoxFixedDeviceInstance.BackgroundImage = null;
            this.checkBoxFixedDeviceInstance.Checked = true;
            this.checkBoxFixedDeviceInstance.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFixedDeviceInstance.Font = null;
            this.checkBoxFixedDeviceInstance.Name = "checkBoxFixedDeviceInstance";
            this.checkBoxFixedDeviceInstance.UseVisualStyleBackColor = true;
            this.checkBoxFixedDeviceInstance.CheckedChanged += new System.EventHandler(this.checkBoxFixedDeviceInstance_CheckedChanged);
            // 
            // checkBoxUseCard
            // 
            this.checkBoxUseCard.AccessibleDescription = null;
            this.checkBoxUseCard.AccessibleName = null;
            resources.ApplyResources(this.checkBoxUseCard, "checkBoxUseCard");
            this.checkBoxUseCard.BackgroundImage = null;
            this.checkBoxUseCard.Checked = true;
            this.checkBoxUseCard.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseCard.Font = null;
            this.checkBoxUseCard.Name = "checkBoxUseCard";
            this.checkBoxUseCard.UseVisualStyleBackColor = true;
            this.checkBoxUseCard.CheckedChanged += new System.EventHandler(this.checkBoxUseCard_CheckedChanged);
            // 
            // textBoxType
            // 
            this.textBoxType.AccessibleDescription = null;
            this.textBoxType.AccessibleName = null;
            resources.ApplyResources(this.textBoxType, "textBoxType");
            this.textBoxType.BackgroundImage = null;
            this.textBoxType.Font = null;
            this.textBoxType.Name = "textBoxType";
            this.textBoxType.ReadOnly = true;
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // textBoxSN
            // 
            this.textBoxSN.AccessibleDescription = null;
            this.textBoxSN.AccessibleName = null;
            resources.ApplyResources(this.textBoxSN, "textBoxSN");
            this.textBoxSN.BackgroundImage = null;
            this.textBoxSN.Font = null;
            this.textBoxSN.Name = "textBoxSN";
            this.textBoxSN.ReadOnly = true;
            this.textBoxSN.TextChanged += new System.EventHandler(this.textBoxSN_TextChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // checkBoxDifferentialMode
            // 
            this.checkBoxDifferentialMode.AccessibleDescription = null;
            this.checkBoxDifferentialMode.AccessibleName = null;
            resources.ApplyResources(this.checkBoxDifferentialMode, "checkBoxDifferentialMode");
            this.checkBoxDifferentialMode.BackgroundImage = null;
            this.checkBoxDifferentialMode.Font = null;
            this.checkBoxDifferentialMode.Name = "checkBoxDifferentialMode";
            this.checkBoxDifferentialMode.UseVisualStyleBackColor = true;
            this.checkBoxDifferentialMode.CheckedChanged += new System.EventHandler(this.checkBoxDifferentialMode_CheckedChanged);
            // 
            // checkBoxStreamingode
            // 
            this.checkBoxStreamingode.AccessibleDescription = null;
            this.checkBoxStreamingode.AccessibleName = null;
            resources.ApplyResources(this.checkBoxStreamingode, "checkBoxStreamingode");
            this.checkBoxStreamingode.BackgroundImage = null;
            this.checkBoxStreamingode.Font = null;
            this.checkBoxStreamingode.Name = "checkBoxStreamingode";
            this.checkBoxStreamingode.UseVisualStyleBackColor = true;
            this.checkBoxStreamingode.CheckedChanged += new System.EventHandler(this.checkBoxStreamingode_CheckedChanged);
            // 
            // comboBoxRunningmode
            // 
            this.comboBoxRunningmode.AccessibleDescription = null;
            this.comboBoxRunningmode.AccessibleName = null;
            resources.ApplyResources(this.comboBoxRunningmode, "comboBoxRunningmode");
            this.comboBoxRunningmode.BackgroundImage = null;
            this.comboBoxRunningmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRunningmode.Font = null;
            this.comboBoxRunningmode.FormattingEnabled = true;
            this.comboBoxRunningmode.Items.AddRange(new object[] {
            resources.GetString("comboBoxRunningmode.Items"),
            resources.GetString("comboBoxRunningmode.Items1"),
            resources.GetString("comboBoxRunningmode.Items2")});
            this.comboBoxRunningmode.Name = "comboBoxRunningmode";
            this.comboBoxRunningmode.SelectedIndexChanged += new System.EventHandler(this.comboBoxRunningmode_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // groupBoxPrePostTriggerConfig
            // 
            this.groupBoxPrePostTriggerConfig.AccessibleDescription = null;
            this.groupBoxPrePostTriggerConfig.AccessibleName = null;
            resources.ApplyResources(this.groupBoxPrePostTriggerConfig, "groupBoxPrePostTriggerConfig");
            this.groupBoxPrePostTriggerConfig.BackgroundImage = null;
            this.groupBoxPrePostTriggerConfig.Controls.Add(this.checkBoxReTrigger);
            this.groupBoxPrePostTriggerConfig.Controls.Add(this.textBoxPostTrigger);
            this.groupBoxPrePostTriggerConfig.Controls.Add(this.label6);
            this.groupBoxPrePostTriggerConfig.Controls.Add(this.textBoxPreTrigger);
            this.groupBoxPrePostTriggerConfig.Controls.Add(this.label7);
            this.groupBoxPrePostTriggerConfig.Font = null;
            this.groupBoxPrePostTriggerConfig.Name = "groupBoxPrePostTriggerConfig";
            this.groupBoxPrePostTriggerConfig.TabStop = false;
            // 
            // checkBoxReTrigger
            // 
            this.checkBoxReTrigger.AccessibleDescription = null;
            this.checkBoxReTrigger.AccessibleName = null;
            resources.ApplyResources(this.checkBoxReTrigger, "checkBoxReTrigger");
            this.checkBoxReTrigger.BackgroundImage = null;
            this.checkBoxReTrigger.Font = null;
            this.checkBoxReTrigger.Name = "checkBoxReTrigger";
            this.checkBoxReTrigger.UseVisualStyleBackColor = true;
            this.checkBoxReTrigger.CheckedChanged += new System.EventHandler(this.checkBoxReTrigger_CheckedChanged);
            // 
            // textBoxPostTrigger
            // 
            this.textBoxPostTrigger.AccessibleDescription = null;
            this.textBoxPostTrigger.AccessibleName = null;
            resources.ApplyResources(this.textBoxPostTrigger, "textBoxPostTrigger");
            this.textBoxPostTrigger.BackgroundImage = null;
            this.textBoxPostTrigger.Font = null;
            this.textBoxPostTrigger.Name = "textBoxPostTrigger";
            this.textBoxPostTrigger.TextChanged += new System.EventHandler(this.textBoxPostTrigger_TextChanged);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // textBoxPreTrigger
            // 
            this.textBoxPreTrigger.AccessibleDescription = null;
            this.textBoxPreTrigger.AccessibleName = null;
            resources.ApplyResources(this.textBoxPreTrigger, "textBoxPreTrigger");
            this.textBoxPreTrigger.BackgroundImage = null;
            this.textBoxPreTrigger.Font = null;
            this.textBoxPreTrigger.Name = "textBoxPreTrigger";
            this.textBoxPreTrigger.TextChanged += new System.EventHandler(this.textBoxPreTrigger_TextChanged);
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // groupBoxADGeneral
            // 
            this.groupBoxADGeneral.AccessibleDescription = null;
            this.groupBoxADGeneral.AccessibleName = null;
            resources.ApplyResources(this.groupBoxADGeneral, "groupBoxADGeneral");
            this.groupBoxADGeneral.BackgroundImage = null;
            this.groupBoxADGeneral.Controls.Add(this.groupBoxPrePostTriggerConfig);
            this.groupBoxADGeneral.Controls.Add(this.checkBoxStreamingode);
            this.groupBoxADGeneral.Font = null;
            this.groupBoxADGeneral.Name = "groupBoxADGeneral";
            this.groupBoxADGeneral.TabStop = false;
            // 
            // ConfigGeneral
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBoxADGeneral);
            this.Controls.Add(this.comboBoxSignalEdge);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxExternTrig);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxFixedDeviceInstance);
            this.Controls.Add(this.checkBoxUseCard);
            this.Controls.Add(this.textBoxType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxSN);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxDifferentialMode);
            this.Controls.Add(this.comboBoxRunningmode);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "ConfigGeneral";
            this.groupBoxPrePostTriggerConfig.ResumeLayout(false);
            this.groupBoxPrePostTriggerConfig.PerformLayout();
            this.groupBoxADGeneral.ResumeLayout(false);
            this.groupBoxADGeneral.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxSignalEdge;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxExternTrig;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxFixedDeviceInstance;
        private System.Windows.Forms.CheckBox checkBoxUseCard;
        private System.Windows.Forms.TextBox textBoxType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSN;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxDifferentialMode;
        private System.Windows.Forms.CheckBox checkBoxStreamingode;
        private System.Windows.Forms.ComboBox comboBoxRunningmode;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.GroupBox groupBoxPrePostTriggerConfig;
        internal System.Windows.Forms.CheckBox checkBoxReTrigger;
        internal System.Windows.Forms.TextBox textBoxPostTrigger;
        internal System.Windows.Forms.Label label6;
        internal System.Windows.Forms.TextBox textBoxPreTrigger;
        internal System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBoxADGeneral;
    }
}
