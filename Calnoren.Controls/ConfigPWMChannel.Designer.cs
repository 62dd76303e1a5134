namespace Calnoren.Controls
{
    partial class ConfigPWMChannel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigPWMChannel));
            this.checkBoxPWM = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxStartFrequency = new System.Windows.Forms.TextBox();
            this.textBoxStartRatio = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // checkBoxPWM
            // 
            resources.ApplyResources(this.checkBoxPWM, "checkBoxPWM");
            this.checkBoxPWM.Name = "checkBoxPWM";
            this.checkBoxPWM.UseVisualStyleBackColor = true;
            this.checkBoxPWM.CheckedChanged += new System.EventHandler(this.checkBoxPWM_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxStartFrequency
            // 
            resources.ApplyResources(this.textBoxStartFrequency, "textBoxStartFrequency");
            this.textBoxStartFrequency.Name = "textBoxStartFrequency";
            this.textBoxStartFrequency.TextChanged += new System.EventHandler(this.textBoxStartFrequency_TextChanged);
            // 
            // textBoxStartRatio
            // 
            resources.ApplyResources(this.textBoxStartRatio, "textBoxStartRatio");
            this.textBoxStartRatio.Name = "textBoxStartRatio";
            this.textBoxStartRatio.TextChanged += new System.EventHandler(this.textBoxStartRatio_TextChanged);
            // 
            // ConfigPWMChannel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxStartRatio);
            this.Controls.Add(this.textBoxStartFrequency);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxPWM);
            this.Name = "ConfigPWMChannel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxPWM;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxStartFrequency;
        private System.Windows.Forms.TextBox textBoxStartRatio;
    }
}
