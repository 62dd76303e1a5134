namespace Xi.Client.ClassApiDialogs
{
    partial class BrowseForAttributesClassApiDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseForAttributesClassApiDlg));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.scDataListAddObjects = new System.Windows.Forms.SplitContainer();
            this.tvObjects = new System.Windows.Forms.TreeView();
            this.scObjectTreeHorizontal = new System.Windows.Forms.SplitContainer();
            this.scObjectTreeFilterSection = new System.Windows.Forms.SplitContainer();
            this.cbUseFilters = new System.Windows.Forms.CheckBox();
            this.tvObjectTreeFilters = new System.Windows.Forms.TreeView();
            this.tbFilterExpression = new System.Windows.Forms.TextBox();
            this.lvObjectAttributes = new System.Windows.Forms.ListView();
            this.lvObjectAttributes_AttrCol = new System.Windows.Forms.ColumnHeader();
            this.lvObjectAttributes_ValCol = new System.Windows.Forms.ColumnHeader();
            this.cmsFilterTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiObjTreeFilterAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiObjTreeFilterRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.ilObjectTree = new System.Windows.Forms.ImageList(this.components);
            this.scDataListAddObjects.Panel1.SuspendLayout();
            this.scDataListAddObjects.Panel2.SuspendLayout();
            this.scDataListAddObjects.SuspendLayout();
            this.scObjectTreeHorizontal.Panel1.SuspendLayout();
            this.scObjectTreeHorizontal.Panel2.SuspendLayout();
            this.scObjectTreeHorizontal.SuspendLayout();
            this.scObjectTreeFilterSection.Panel1.SuspendLayout();
            this.scObjectTreeFilterSection.Panel2.SuspendLayout();
            this.scObjectTreeFilterSection.SuspendLayout();
            this.cmsFilterTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(440, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(530, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(82, 26);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // scDataListAddObjects
            // 
            this.scDataListAddObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.scDataListAddObjects.BackColor = System.Drawing.SystemColors.ControlLight;
            this.scDataListAddObjects.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scDataListAddObjects.Location = new System.Drawing.Point(0, 43);
            this.scDataListAddObjects.Name = "scDataListAddObjects";
            // 
            // scDataListAddObjects.Panel1
            // 
            this.scDataListAddObjects.Panel1.Controls.Add(this.tvObjects);
            // 
            // scDataListAddObjects.Panel2
            // 
            this.scDataListAddObjects.Panel2.Controls.Add(this.scObjectTreeHorizontal);
            this.scDataListAddObjects.Size = new System.Drawing.Size(622, 514);
            this.scDataListAddObjects.SplitterDistance = 314;
            this.scDataListAddObjects.TabIndex = 5;
            // 
            // tvObjects
            // 
            this.tvObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tvObjects.Location = new System.Drawing.Point(3, 3);
            this.tvObjects.Name = "tvObjects";
            this.tvObjects.Size = new System.Drawing.Size(309, 506);
            this.tvObjects.TabIndex = 2;
            this.tvObjects.DoubleClick += new System.EventHandler(this.tvObjects_DoubleClick);
            this.tvObjects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvObjects_AfterSelect);
            this.tvObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvObjects_MouseDown);
            // 
            // scObjectTreeHorizontal
            // 
            this.scObjectTreeHorizontal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scObjectTreeHorizontal.Location = new System.Drawing.Point(0, 0);
            this.scObjectTreeHorizontal.Name = "scObjectTreeHorizontal";
            this.scObjectTreeHorizontal.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scObjectTreeHorizontal.Panel1
            // 
            this.scObjectTreeHorizontal.Panel1.Controls.Add(this.scObjectTreeFilterSection);
            // 
            // scObjectTreeHorizontal.Panel2
            // 
            this.scObjectTreeHorizontal.Panel2.Controls.Add(this.lvObjectAttributes);
            this.scObjectTreeHorizontal.Size = new System.Drawing.Size(300, 510);
            this.scObjectTreeHorizontal.SplitterDistance = 196;
            this.scObjectTreeHorizontal.TabIndex = 1;
            // 
            // scObjectTreeFilterSection
            // 
            this.scObjectTreeFilterSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scObjectTreeFilterSection.Location = new System.Drawing.Point(0, 0);
            this.scObjectTreeFilterSection.Name = "scObjectTreeFilterSection";
            this.scObjectTreeFilterSection.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scObjectTreeFilterSection.Panel1
            // 
            this.scObjectTreeFilterSection.Panel1.Controls.Add(this.cbUseFilters);
            this.scObjectTreeFilterSection.Panel1.Controls.Add(this.tvObjectTreeFilters);
            // 
            // scObjectTreeFilterSection.Panel2
            // 
            this.scObjectTreeFilterSection.Panel2.Controls.Add(this.tbFilterExpression);
            this.scObjectTreeFilterSection.Size = new System.Drawing.Size(300, 196);
            this.scObjectTreeFilterSection.SplitterDistance = 150;
            this.scObjectTreeFilterSection.TabIndex = 0;
            // 
            // cbUseFilters
            // 
            this.cbUseFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseFilters.AutoSize = true;
            this.cbUseFilters.Location = new System.Drawing.Point(183, 10);
            this.cbUseFilters.Name = "cbUseFilters";
            this.cbUseFilters.Size = new System.Drawing.Size(104, 17);
            this.cbUseFilters.TabIndex = 3;
            this.cbUseFilters.Text = "Filtering Enabled";
            this.cbUseFilters.UseVisualStyleBackColor = true;
            this.cbUseFilters.CheckedChanged += new System.EventHandler(this.cbUseFilters_CheckedChanged);
            // 
            // tvObjectTreeFilters
            // 
            this.tvObjectTreeFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tvObjectTreeFilters.Location = new System.Drawing.Point(2, 3);
            this.tvObjectTreeFilters.Name = "tvObjectTreeFilters";
            this.tvObjectTreeFilters.Size = new System.Drawing.Size(292, 144);
            this.tvObjectTreeFilters.TabIndex = 0;
            // 
            // tbFilterExpression
            // 
            this.tbFilterExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFilterExpression.BackColor = System.Drawing.SystemColors.Window;
            this.tbFilterExpression.Location = new System.Drawing.Point(2, 3);
            this.tbFilterExpression.Multiline = true;
            this.tbFilterExpression.Name = "tbFilterExpression";
            this.tbFilterExpression.ReadOnly = true;
            this.tbFilterExpression.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tbFilterExpression.Size = new System.Drawing.Size(292, 42);
            this.tbFilterExpression.TabIndex = 1;
            // 
            // lvObjectAttributes
            // 
            this.lvObjectAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvObjectAttributes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvObjectAttributes_AttrCol,
            this.lvObjectAttributes_ValCol});
            this.lvObjectAttributes.HideSelection = false;
            this.lvObjectAttributes.Location = new System.Drawing.Point(2, 5);
            this.lvObjectAttributes.MultiSelect = false;
            this.lvObjectAttributes.Name = "lvObjectAttributes";
            this.lvObjectAttributes.Size = new System.Drawing.Size(292, 304);
            this.lvObjectAttributes.TabIndex = 14;
            this.lvObjectAttributes.UseCompatibleStateImageBehavior = false;
            this.lvObjectAttributes.View = System.Windows.Forms.View.Details;
            // 
            // lvObjectAttributes_AttrCol
            // 
            this.lvObjectAttributes_AttrCol.Text = "Attribute";
            this.lvObjectAttributes_AttrCol.Width = 119;
            // 
            // lvObjectAttributes_ValCol
            // 
            this.lvObjectAttributes_ValCol.Text = "Value";
            this.lvObjectAttributes_ValCol.Width = 150;
            // 
            // cmsFilterTree
            // 
            this.cmsFilterTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiObjTreeFilterAdd,
            this.tsmiObjTreeFilterRemove});
            this.cmsFilterTree.Name = "cmsFilterTree";
            this.cmsFilterTree.Size = new System.Drawing.Size(118, 48);
            // 
            // tsmiObjTreeFilterAdd
            // 
            this.tsmiObjTreeFilterAdd.Name = "tsmiObjTreeFilterAdd";
            this.tsmiObjTreeFilterAdd.Size = new System.Drawing.Size(117, 22);
            this.tsmiObjTreeFilterAdd.Text = "Add";
            this.tsmiObjTreeFilterAdd.Click += new System.EventHandler(this.tsmiObjTreeFilterAdd_Click);
            // 
            // tsmiObjTreeFilterRemove
            // 
            this.tsmiObjTreeFilterRemove.Name = "tsmiObjTreeFilterRemove";
            this.tsmiObjTreeFilterRemove.Size = new System.Drawing.Size(117, 22);
            this.tsmiObjTreeFilterRemove.Text = "Remove";
            this.tsmiObjTreeFilterRemove.Click += new System.EventHandler(this.tsmiObjTreeFilterRemove_Click);
            // 
            // ilObjectTree
            // 
            this.ilObjectTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilObjectTree.ImageSize = new System.Drawing.Size(16, 16);
            this.ilObjectTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // BrowseForAttributesClassApiDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 559);
            this.Controls.Add(this.scDataListAddObjects);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BrowseForAttributesDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Browse For Attributes";
            this.scDataListAddObjects.Panel1.ResumeLayout(false);
            this.scDataListAddObjects.Panel2.ResumeLayout(false);
            this.scDataListAddObjects.ResumeLayout(false);
            this.scObjectTreeHorizontal.Panel1.ResumeLayout(false);
            this.scObjectTreeHorizontal.Panel2.ResumeLayout(false);
            this.scObjectTreeHorizontal.ResumeLayout(false);
            this.scObjectTreeFilterSection.Panel1.ResumeLayout(false);
            this.scObjectTreeFilterSection.Panel1.PerformLayout();
            this.scObjectTreeFilterSection.Panel2.ResumeLayout(false);
            this.scObjectTreeFilterSection.Panel2.PerformLayout();
            this.scObjectTreeFilterSection.ResumeLayout(false);
            this.cmsFilterTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.SplitContainer scDataListAddObjects;
        private System.Windows.Forms.TreeView tvObjects;
        private System.Windows.Forms.SplitContainer scObjectTreeHorizontal;
        private System.Windows.Forms.SplitContainer scObjectTreeFilterSection;
        private System.Windows.Forms.CheckBox cbUseFilters;
        private System.Windows.Forms.TreeView tvObjectTreeFilters;
        private System.Windows.Forms.TextBox tbFilterExpression;
        private System.Windows.Forms.ListView lvObjectAttributes;
        private System.Windows.Forms.ColumnHeader lvObjectAttributes_AttrCol;
        private System.Windows.Forms.ColumnHeader lvObjectAttributes_ValCol;
        private System.Windows.Forms.ContextMenuStrip cmsFilterTree;
        private System.Windows.Forms.ToolStripMenuItem tsmiObjTreeFilterAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiObjTreeFilterRemove;
        private System.Windows.Forms.ImageList ilObjectTree;
    }
}
