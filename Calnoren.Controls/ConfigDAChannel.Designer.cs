namespace Calnoren.Controls
{
    partial class ConfigDAChannel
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
            this.m_channelCaptions = new Calnoren.Controls.ChannelCaptions();
            this.SuspendLayout();
            // 
            // m_channelCaptions
            // 
            this.m_channelCaptions.Location = new System.Drawing.Point(3, 29);
            this.m_channelCaptions.Name = "m_channelCaptions";
            this.m_channelCaptions.Size = new System.Drawing.Size(324, 30);
            this.m_channelCaptions.TabIndex = 2;
            // 
            // ConfigDAChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_channelCaptions);
            this.Name = "ConfigDAChannel";
            this.Size = new System.Drawing.Size(325, 76);
            this.ResumeLayout(false);

        }

        #endregion

        private ChannelCaptions m_channelCaptions;
    }
}
