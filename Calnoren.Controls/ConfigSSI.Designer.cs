namespace Calnoren.Controls
{
    partial class ConfigSSI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigSSI));
            this.checkBoxENableSSI = new System.Windows.Forms.CheckBox();
            this.checkBoxReset = new System.Windows.Forms.CheckBox();
            this.comboBoxSSIMode = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxResetEdge = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxClkFreq = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxSignlEdge = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxBitWidth = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBoxENableSSI
            // 
            this.checkBoxENableSSI.AccessibleDescription = null;
            this.checkBoxENableSSI.AccessibleName = null;
            resources.ApplyResources(this.checkBoxENableSSI, "checkBoxENableSSI");
            this.checkBoxENableSSI.BackgroundImage = null;
            this.checkBoxENableSSI.Font = null;
            this.checkBoxENableSSI.Name = "checkBoxENableSSI";
            this.checkBoxENableSSI.UseVisualStyleBackColor = true;
            this.checkBoxENableSSI.CheckedChanged += new System.EventHandler(this.checkBoxENableSSI_CheckedChanged);
            // 
            // checkBoxReset
            // 
            this.checkBoxReset.AccessibleDescription = null;
            this.checkBoxReset.AccessibleName = null;
            resources.ApplyResources(this.checkBoxReset, "checkBoxReset");
            this.checkBoxReset.BackgroundImage = null;
            this.checkBoxReset.Font = null;
            this.checkBoxReset.Name = "checkBoxReset";
            this.checkBoxReset.UseVisualStyleBackColor = true;
            this.checkBoxReset.CheckedChanged += new System.EventHandler(this.checkBoxReset_CheckedChanged);
            // 
            // comboBoxSSIMode
            // 
            this.comboBoxSSIMode.AccessibleDescription = null;
            this.comboBoxSSIMode.AccessibleName = null;
            resources.ApplyResources(this.comboBoxSSIMode, "comboBoxSSIMode");
            this.comboBoxSSIMode.BackgroundImage = null;
            this.comboBoxSSIMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSSIMode.Font = null;
            this.comboBoxSSIMode.FormattingEnabled = true;
            this.comboBoxSSIMode.Items.AddRange(new object[] {
            resources.GetString("comboBoxSSIMode.Items"),
            resources.GetString("comboBoxSSIMode.Items1")});
            this.comboBoxSSIMode.Name = "comboBoxSSIMode";
            this.comboBoxSSIMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxSSIMode_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // comboBoxResetEdge
            // 
            this.comboBoxResetEdge.AccessibleDescription = null;
            this.comboBoxResetEdge.AccessibleName = null;
            resources.ApplyResources(this.comboBoxResetEdge, "comboBoxResetEdge");
            this.comboBoxResetEdge.BackgroundImage = null;
            this.comboBoxResetEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResetEdge.Font = null;
            this.comboBoxResetEdge.FormattingEnabled = true;
            this.comboBoxResetEdge.Items.AddRange(new object[] {
            resources.GetString("comboBoxResetEdge.Items"),
            resources.GetString("comboBoxResetEdge.Items1")});
            this.comboBoxResetEdge.Name = "comboBoxResetEdge";
            this.comboBoxResetEdge.SelectedIndexChanged += new System.EventHandler(this.comboBoxResetEdge_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // textBoxClkFreq
            // 
            this.textBoxClkFreq.AccessibleDescription = null;
            this.textBoxClkFreq.AccessibleName = null;
            resources.ApplyResources(this.textBoxClkFreq, "textBoxClkFreq");
            this.textBoxClkFreq.BackgroundImage = null;
            this.textBoxClkFreq.Font = null;
            this.textBoxClkFreq.Name = "textBoxClkFreq";
            this.textBoxClkFreq.TextChanged += new System.EventHandler(this.textBoxClkFreq_TextChanged);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // comboBoxSignlEdge
            // 
            this.comboBoxSignlEdge.AccessibleDescription = null;
            this.comboBoxSignlEdge.AccessibleName = null;
            resources.ApplyResources(this.comboBoxSignlEdge, "comboBoxSignlEdge");
            this.comboBoxSignlEdge.BackgroundImage = null;
            this.comboBoxSignlEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSignlEdge.Font = null;
            this.comboBoxSignlEdge.FormattingEnabled = true;
            this.comboBoxSignlEdge.Items.AddRange(new object[] {
            resources.GetString("comboBoxSignlEdge.Items"),
            resources.GetString("comboBoxSignlEdge.Items1")});
            this.comboBoxSignlEdge.Name = "comboBoxSignlEdge";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // textBoxBitWidth
            // 
            this.textBoxBitWidth.AccessibleDescription = null;
            this.textBoxBitWidth.AccessibleName = null;
            resources.ApplyResources(this.textBoxBitWidth, "textBoxBitWidth");
            this.textBoxBitWidth.BackgroundImage = null;
            this.textBoxBitWidth.Font = null;
            this.textBoxBitWidth.Name = "textBoxBitWidth";
            this.textBoxBitWidth.TextChanged += new System.EventHandler(this.textBoxBitWidth_TextChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // ConfigSSI
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.checkBoxENableSSI);
            this.Controls.Add(this.checkBoxReset);
            this.Controls.Add(this.comboBoxSSIMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxBitWidth);
            this.Controls.Add(this.comboBoxResetEdge);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxSignlEdge);
            this.Controls.Add(this.textBoxClkFreq);
            this.Controls.Add(this.label3);
            this.Font = null;
            this.Name = "ConfigSSI";
            this.Load += new System.EventHandler(this.ConfigSSI_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxBitWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSignlEdge;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxSSIMode;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxResetEdge;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxClkFreq;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxReset;
        internal System.Windows.Forms.CheckBox checkBoxENableSSI;
    }
}
