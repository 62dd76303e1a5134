namespace Calnoren.Controls
{
    partial class ConfigMultiChannels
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigMultiChannels));
            this.panelActiveChannels = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lvChannelList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.labelActiveChannels = new System.Windows.Forms.Label();
            this.panelDetail = new System.Windows.Forms.Panel();
            this.labelSelected = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelActiveChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelActiveChannels
            // 
            this.panelActiveChannels.AccessibleDescription = null;
            this.panelActiveChannels.AccessibleName = null;
            resources.ApplyResources(this.panelActiveChannels, "panelActiveChannels");
            this.panelActiveChannels.BackgroundImage = null;
            this.panelActiveChannels.Controls.Add(this.label1);
            this.panelActiveChannels.Controls.Add(this.lvChannelList);
            this.panelActiveChannels.Controls.Add(this.labelActiveChannels);
            this.panelActiveChannels.Font = null;
            this.panelActiveChannels.Name = "panelActiveChannels";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // lvChannelList
            // 
            this.lvChannelList.AccessibleDescription = null;
            this.lvChannelList.AccessibleName = null;
            this.lvChannelList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.lvChannelList, "lvChannelList");
            this.lvChannelList.BackgroundImage = null;
            this.lvChannelList.CheckBoxes = true;
            this.lvChannelList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvChannelList.Font = null;
            this.lvChannelList.FullRowSelect = true;
            this.lvChannelList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvChannelList.HideSelection = false;
            this.lvChannelList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvChannelList.Items")))});
            this.lvChannelList.Name = "lvChannelList";
            this.lvChannelList.ShowGroups = false;
            this.lvChannelList.UseCompatibleStateImageBehavior = false;
            this.lvChannelList.View = System.Windows.Forms.View.Details;
            this.lvChannelList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvChannelList_ItemChecked);
            this.lvChannelList.SelectedIndexChanged += new System.EventHandler(this.lvChannelList_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // labelActiveChannels
            // 
            this.labelActiveChannels.AccessibleDescription = null;
            this.labelActiveChannels.AccessibleName = null;
            resources.ApplyResources(this.labelActiveChannels, "labelActiveChannels");
            this.labelActiveChannels.Font = null;
            this.labelActiveChannels.Name = "labelActiveChannels";
            // 
            // panelDetail
            // 
            this.panelDetail.AccessibleDescription = null;
            this.panelDetail.AccessibleName = null;
            resources.ApplyResources(this.panelDetail, "panelDetail");
            this.panelDetail.BackgroundImage = null;
            this.panelDetail.Font = null;
            this.panelDetail.Name = "panelDetail";
            // 
            // labelSelected
            // 
            this.labelSelected.AccessibleDescription = null;
            this.labelSelected.AccessibleName = null;
            resources.ApplyResources(this.labelSelected, "labelSelected");
            this.labelSelected.Font = null;
            this.labelSelected.Name = "labelSelected";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // ConfigMultiChannels
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.panelDetail);
            this.Controls.Add(this.panelActiveChannels);
            this.Font = null;
            this.Name = "ConfigMultiChannels";
            this.panelActiveChannels.ResumeLayout(false);
            this.panelActiveChannels.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Panel panelActiveChannels;
        internal System.Windows.Forms.ListView lvChannelList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        internal System.Windows.Forms.Label labelActiveChannels;
        internal System.Windows.Forms.Panel panelDetail;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label labelSelected;
        internal System.Windows.Forms.Label label3;
    }
}
