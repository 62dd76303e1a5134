/*
 * Does the browsing and filtering for a dialog that only hosts the controls. The object tree
 * shows the server's objects; a double-click finds the objects under the selected one (or the top
 * objects when none is selected) and hangs them below it. Selecting an object lists its attributes.
 * The filter tree holds one node per attribute name with its wanted values below it; an object
 * passes when it matches every attribute node, and one value of each suffices. The filters apply
 * to the finds only while Use Filters is checked, and the expression box shows them as text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Xi.Client.ApiClasses;
using Xi.Client.Base;
using Xi.Client.CommonDialogs;
using Xi.Common.Support.Extensions;
using Xi.Contract.Constants.ClassGUIDs;
using Xi.Contracts.Constant;
using Xi.Contracts.Data;

namespace Xi.Client.ClassApiDialogs
{
    public class PanelsForFindObjectsClassApi
    {
        XiServer _server;
        TreeView _tvObjects;
        ListView _lvObjectAttributes;
        TreeView _tvObjectTreeFilters;
        ImageList _ilObjectTree;
        ListView _lvFoundObjects;
        CheckBox _cbUseFilters;
        ContextMenuStrip _cmsFilterTree;
        TextBox _tbFilterExpression;

        /// <summary>
        /// lvFoundObjects may be null; when given, it lists the data objects of the last find.
        /// The top objects are found at once.
        /// </summary>
        public PanelsForFindObjectsClassApi(XiServer server, TreeView tvObjects, ListView lvObjectAttributes,
            TreeView tvObjectTreeFilters, ImageList ilObjectTree, ListView lvFoundObjects, CheckBox cbUseFilters,
            ContextMenuStrip cmsFilterTree, TextBox tbFilterExpression)
        {
            _server = server;
            _tvObjects = tvObjects;
            _lvObjectAttributes = lvObjectAttributes;
            _tvObjectTreeFilters = tvObjectTreeFilters;
            _ilObjectTree = ilObjectTree;
            _lvFoundObjects = lvFoundObjects;
            _cbUseFilters = cbUseFilters;
            _cmsFilterTree = cmsFilterTree;
            _tbFilterExpression = tbFilterExpression;

            // Image 0 stands for a folder and 1 for a data object, where the list holds images.
            _tvObjects.ImageList = _ilObjectTree;
            _tvObjectTreeFilters.ContextMenuStrip = _cmsFilterTree;
            ShowFilterExpression();
            FindObjects();
        }

        /// <summary>
        /// Finds the objects under the selected folder and puts them in place of its children.
        /// A selected data object has nothing under it.
        /// </summary>
        public void FindObjects()
        {
            TreeNode parent = _tvObjects.SelectedNode;
            ObjectAttributes parentAttributes = (parent == null) ? null : parent.Tag as ObjectAttributes;
            if (parentAttributes != null && parentAttributes.ObjectTypeId != XiClassGuid.Folder)
                return;

            List<ObjectAttributes> found;
            try
            {
                using (new WaitCursor())
                {
                    found = _server.FindObjects(parentAttributes == null ? null : parentAttributes.InstanceId,
                                                _cbUseFilters.Checked ? MakeFilterSet() : null);
                }
            }
            catch (XiClientBaseException ex)
            {
                MessageBox.Show(ex.Message, "Find Objects");
                return;
            }

            TreeNodeCollection nodes = (parent == null) ? _tvObjects.Nodes : parent.Nodes;
            nodes.Clear();
            if (_lvFoundObjects != null)
                _lvFoundObjects.Items.Clear();
            foreach (ObjectAttributes oa in found)
            {
                int image = (oa.ObjectTypeId == XiClassGuid.Folder) ? 0 : 1;
                TreeNode node = new TreeNode(oa.Name, image, image);
                node.Name = oa.InstanceId.FullyQualifiedId;
                node.Tag = oa;
                nodes.Add(node);
                if (_lvFoundObjects != null && image == 1)
                    _lvFoundObjects.Items.Add(oa.InstanceId.FullyQualifiedId).Tag = oa;
            }
            if (parent != null)
                parent.Expand();
        }

        /// <summary>
        /// Lists the attributes of the selected object, one row each (name, value).
        /// </summary>
        public void ObjectTree_Select()
        {
            _lvObjectAttributes.Items.Clear();
            ObjectAttributes oa = (_tvObjects.SelectedNode == null) ? null : _tvObjects.SelectedNode.Tag as ObjectAttributes;
            if (oa == null)
                return;
            foreach (KeyValuePair<string, string> attribute in oa.ToAttributeList())
            {
                ListViewItem lvi = new ListViewItem(attribute.Key);
                lvi.SubItems.Add(attribute.Value ?? "");
                _lvObjectAttributes.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Finds the top objects again, with or without the filters, in place of the whole tree.
        /// </summary>
        public void UseFilters_CheckedChanged()
        {
            _tvObjects.SelectedNode = null;
            _tvObjects.Nodes.Clear();
            _lvObjectAttributes.Items.Clear();
            FindObjects();
        }

        /// <summary>
        /// A right-click in the object tree offers the filter menu there, so that the attribute
        /// selected in the attribute list can be added as a filter.
        /// </summary>
        public void ObjectTreeFilters_MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                _cmsFilterTree.Show(_tvObjects, e.Location);
        }

        /// <summary>
        /// Adds the attribute selected in the attribute list (name = value) to the filters.
        /// </summary>
        public void ObjTreeFilterAdd_Click()
        {
            if (_lvObjectAttributes.SelectedItems.Count != 1)
                return;
            ListViewItem attribute = _lvObjectAttributes.SelectedItems[0];
            string operand = attribute.Text;
            string value = attribute.SubItems[1].Text;

            TreeNode operandNode = _tvObjectTreeFilters.Nodes[operand];
            if (operandNode == null)
            {
                operandNode = _tvObjectTreeFilters.Nodes.Add(operand, operand);
            }
            if (operandNode.Nodes[value] == null)
            {
                TreeNode valueNode = operandNode.Nodes.Add(value, "= " + value);
                valueNode.Tag = new FilterCriterion { OperandName = operand, Operator = FilterOperator.Equal, ComparisonValue = value };
            }
            operandNode.Expand();
            FiltersChanged();
        }

        /// <summary>
        /// Removes the selected filter node; an attribute node goes with all its values, and an
        /// attribute node left without values goes too.
        /// </summary>
        public void ObjTreeFilterRemove_Click()
        {
            TreeNode node = _tvObjectTreeFilters.SelectedNode;
            if (node == null)
                return;
            TreeNode operandNode = node.Parent;
            node.Remove();
            if (operandNode != null && operandNode.Nodes.Count == 0)
                operandNode.Remove();
            FiltersChanged();
        }

        void FiltersChanged()
        {
            ShowFilterExpression();
            if (_cbUseFilters.Checked)
                UseFilters_CheckedChanged();
        }

        FilterSet MakeFilterSet()
        {
            FilterSet filterSet = new FilterSet();
            foreach (TreeNode operandNode in _tvObjectTreeFilters.Nodes)
            {
                List<FilterCriterion> group = new List<FilterCriterion>();
                foreach (TreeNode valueNode in operandNode.Nodes)
                    group.Add((FilterCriterion)valueNode.Tag);
                filterSet.Groups.Add(group);
            }
            return filterSet;
        }

        /// <summary>
        /// For example "(DataType = Double OR DataType = Int32) AND (Name = Temperature)".
        /// </summary>
        void ShowFilterExpression()
        {
            List<string> groups = new List<string>();
            foreach (List<FilterCriterion> group in MakeFilterSet().Groups)
            {
                groups.Add("(" + string.Join(" OR ", group.ConvertAll(fc => fc.OperandName + " = " + fc.ComparisonValue)) + ")");
            }
            _tbFilterExpression.Text = string.Join(" AND ", groups);
        }
    }
}
