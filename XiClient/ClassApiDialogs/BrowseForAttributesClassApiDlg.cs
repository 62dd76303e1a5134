/*
 * Shows a browse dialog whose form only hosts the controls and forwards their events. A
 * PanelsForFindObjectsClassApi object does the browsing and filtering. It is built once in the
 * constructor from the server and the form's tree views, attribute list, image list, filter
 * checkbox, context menu and expression box. Each handler calls one Panels method, so every
 * handler depends on the constructor having created Panels first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;



using Xi.Common.Support.Extensions;
using Xi.Contract.Constants.ClassGUIDs;
using Xi.Client.Base;
using Xi.Contracts.Constant;

using Xi.Client.ApiClasses;

namespace Xi.Client.ClassApiDialogs
{
    public partial class BrowseForAttributesClassApiDlg : Form
    {
        private XiServer Server = null;
        private PanelsForFindObjectsClassApi Panels = null;

        #region *** Constructor and Entry Point ***
        public BrowseForAttributesClassApiDlg(XiServer server)
        {
            // InitializeComponent must run before EnterPanels, because the controls handed to
            // Panels are created here and would otherwise be null.
            InitializeComponent();

            this.Server = server;
            //Note: We often need to postpone the launching of the panels object until after our
            //form has been constructed and the controls are actually initialized.
            this.EnterPanels();
        }
        #endregion

        #region *** Panels and related functions ***
        /// <summary>
        /// Creates an object of type PanelsForFindObjectsClassApi. Please see this class for the purpose of
        /// this object.
        /// </summary>
        private void EnterPanels()
        {
            // The null check means EnterPanels creates at most one Panels object, so a second call
            // keeps the existing one and its state.
            if (null == this.Panels)
            {
                this.Panels = new PanelsForFindObjectsClassApi(Server, tvObjects, lvObjectAttributes, tvObjectTreeFilters, ilObjectTree,
                                                      null, cbUseFilters, cmsFilterTree, tbFilterExpression);
            }
        }
        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void tvObjects_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the object tree runs a search through Panels.
            this.Panels.FindObjects();
        }

        private void tvObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.Panels.ObjectTree_Select();
        }

        private void cbUseFilters_CheckedChanged(object sender, EventArgs e)
        {
            this.Panels.UseFilters_CheckedChanged();
        }

        private void tvObjects_MouseDown(object sender, MouseEventArgs e)
        {
            this.Panels.ObjectTreeFilters_MouseDown(e);
        }

        private void tsmiObjTreeFilterAdd_Click(object sender, EventArgs e)
        {
            this.Panels.ObjTreeFilterAdd_Click();
        }

        private void tsmiObjTreeFilterRemove_Click(object sender, EventArgs e)
        {
            this.Panels.ObjTreeFilterRemove_Click();
        }
    }
}
