/*
 * Drives a tab page that lists the server's discovered endpoints in four list-view groups (read,
 * write, callback, poll) and lets the user open or close each one by checking it. Entering the tab
 * fills the list and pre-checks items whose name matches the endpoint the context already has
 * open; leaving the tab empties it. The ItemCheck handler opens or disposes the endpoint and
 * records success in the item's Tag. The ItemChecked handler then forces the visible check state
 * to match that Tag. A shared subscription mode keeps callback and poll endpoints from both being
 * opened.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

// references
using Xi.Client.Base.API;
using Xi.Contracts;

namespace Xi.Client.CommonDialogs
{
    public class PanelsForCommsEndpoints
    {
        IXiContext _iContext;
        IXiEndpointDiscovery _iEndpointDiscovery;
        ComboBox _cbCallbackRate;
        ComboBox _cbKeepAliveSkipCount;
        ListView _lvEndpointList;

        /// <summary>
        /// Subscription mode set by the first callback or poll endpoint that opens successfully.
        /// While it is notSet either kind may open; afterwards only endpoints of the same kind pass
        /// the test in lvEndpoint_Check. No code here sets it back to notSet.
        /// </summary>
        SubscribeType _subscribeType = SubscribeType.notSet;
        /// <summary>
        /// doesNotApply marks the read and write groups, which take no part in the poll/callback
        /// choice.
        /// </summary>
        enum SubscribeType { doesNotApply, notSet, usingPoll, usingCallback }

        public PanelsForCommsEndpoints(IXiContext iContext, IXiEndpointDiscovery iEndpointDiscovery,
            ComboBox cbCallBackRate, ComboBox cbKeepAliveSkipCount,
            ListView lvEndpointList)
        {
            _iContext = iContext;
            _iEndpointDiscovery = iEndpointDiscovery;
            _cbCallbackRate = cbCallBackRate;
            _cbKeepAliveSkipCount = cbKeepAliveSkipCount;
            _lvEndpointList = lvEndpointList;
            _cbCallbackRate.SelectedIndex = 0;      // defaults
            _cbKeepAliveSkipCount.SelectedIndex = 0;
            _lvEndpointList.Items.Clear();
        }

        public void tpCommsEndpoints_Enter(object sender, EventArgs e)
        {
            string name;
            ListViewItem lvi;

            // When no read endpoint is open, the placeholder name means no item in this group
            // starts checked, unless an endpoint happens to carry that exact name.
            name = (_iContext.ReadEndpoint == null) ? "?-?-?" : _iContext.ReadEndpoint.Name;
            foreach (ServiceEndpoint sep in _iEndpointDiscovery.ReadServiceEndpoints)
            {
                lvi = MakeLVI(sep, name);
                lvi.Group = _lvEndpointList.Groups[0];
                // The group Tag carries the SubscribeType that lvEndpoint_Check reads. It is only
                // set inside the loop, so a group with no endpoints keeps a null Tag.
                _lvEndpointList.Groups[0].Tag = SubscribeType.doesNotApply;
                _lvEndpointList.Items.Add(lvi);
            }

            name = (_iContext.WriteEndpoint == null) ? "?-?-?" : _iContext.WriteEndpoint.Name;
            foreach (ServiceEndpoint sep in _iEndpointDiscovery.WriteServiceEndpoints)
            {
                lvi = MakeLVI(sep, name);
                lvi.Group = _lvEndpointList.Groups[1];
                _lvEndpointList.Groups[1].Tag = SubscribeType.doesNotApply;
                _lvEndpointList.Items.Add(lvi);
            }

            name = (_iContext.CallbackEndpoint == null) ? "?-?-?" : _iContext.CallbackEndpoint.Name;
            foreach (ServiceEndpoint sep in _iEndpointDiscovery.RegisterForCallbackServiceEndpoints)
            {
                lvi = MakeLVI(sep, name);
                lvi.Group = _lvEndpointList.Groups[2];
                _lvEndpointList.Groups[2].Tag = SubscribeType.usingCallback;
                _lvEndpointList.Items.Add(lvi);
            }

            name = (_iContext.PollEndpoint == null) ? "?-?-?" : _iContext.PollEndpoint.Name;
            foreach (ServiceEndpoint sep in _iEndpointDiscovery.PollServiceEndpoints)
            {
                lvi = MakeLVI(sep, name);
                lvi.Group = _lvEndpointList.Groups[3];
                _lvEndpointList.Groups[3].Tag = SubscribeType.usingPoll;
                _lvEndpointList.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Runs when the tab is left. Items are rebuilt from discovery on the next Enter, so the
        /// checked state shown always reflects the context at that moment.
        /// </summary>
        public void tpCommsEndpoints_Leave(object sender, EventArgs e)
        {
            // detach any resources attached (TAG)

            foreach (ListViewItem lvi in _lvEndpointList.Items)
                lvi.Tag = null;
            _lvEndpointList.Items.Clear();
        }

        bool OpenEndpoint(ServiceEndpoint endpointDef)
        {
            int iRate = -1;
            try
            {
                // The combo text is taken as seconds and converted to milliseconds, so "5" gives
                // 5000. Non-numeric text, or a value whose product overflows Int32, lands in the
                // catch and aborts the open.
                iRate = checked(Convert.ToInt32(_cbCallbackRate.Text) * 1000);
            }
            catch
            {
                MessageBox.Show("Please enter a valid Callback Rate");
                return false;
            }
            TimeSpan tsCallbackRate = new TimeSpan(0, 0, 0, 0, iRate);
            uint iKeepAliveSkipCount = 0;
            try
            {
                // Negative or non-numeric text fails the unsigned conversion and aborts the open.
                iKeepAliveSkipCount = Convert.ToUInt32(_cbKeepAliveSkipCount.Text);
            }
            catch
            {
                MessageBox.Show("Please enter a valid Keep Alive Skip Count");
                return false;
            }

            IXiEndpointBase obj = null;
            try
            {
                // Both a thrown exception and a null result count as failure. The caller stores
                // the returned bool in the item's Tag.
                obj = _iContext.OpenEndpoint(endpointDef, iKeepAliveSkipCount, tsCallbackRate);
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show(ex.Message);
            }
            if (obj == null)
                return false;

            return true;
        }

        /// <summary>
        /// ItemChecked fires after the state change, so it overrides the user's click with the Tag
        /// set by lvEndpoint_Check. If an open failed, the item reverts to unchecked. That raises
        /// ItemCheck again, but the close branch does nothing because the Tag is already false.
        /// </summary>
        public void lvEndpoint_Checked(object sender, ItemCheckedEventArgs e)
        {
            ListViewItem lvi = e.Item;
            e.Item.Checked = (lvi.Tag as bool?).HasValue ? (bool)(lvi.Tag as bool?) : false;
        }

        public void lvEndpoint_Check(object sender, ItemCheckEventArgs e)
        {
            ListViewItem lvi = _lvEndpointList.Items[e.Index];

            // The Tag is true only for an item whose endpoint was opened through this list, or
            // that matched the context's open endpoint when the list was built.
            bool WasItemChecked = (bool?)(lvi.Tag as bool?) ?? false;

            // The group's Name is passed as the contract and the item's Name, which holds the
            // original URI string, as the URL.
            ServiceEndpoint endpointdef = _iEndpointDiscovery.GetServiceEndpointByContractAndUrl(lvi.Group.Name, lvi.Name);
            // A null result is treated as no endpoint of this contract being open.
            IXiEndpointBase iXiEndpointBase = _iContext.GetEndpointByContract(endpointdef.Contract.Name);
            SubscribeType st = (SubscribeType?)(lvi.Group.Tag as SubscribeType?) ?? SubscribeType.doesNotApply;

            try
            {
                if (e.NewValue == CheckState.Checked)       // open, enable, active
                {
                    if (iXiEndpointBase == null)    // not already open
                    {
                        // For example, after a callback endpoint has opened, _subscribeType is
                        // usingCallback. A poll item then has st usingPoll, fails all three tests
                        // and falls through to the message below. Read and write items always
                        // pass.
                        if (st == SubscribeType.doesNotApply || _subscribeType == SubscribeType.notSet || st == _subscribeType)
                        {
                            // Refreshes the timeout column (sub-item 4) with the context's current
                            // send timeout before opening.
                            lvi.SubItems[4].Text = ((int)_iContext.SendTimeout.TotalMilliseconds).ToString();
                            lvi.Tag = OpenEndpoint(endpointdef);
                            if ((bool)lvi.Tag && st != SubscribeType.doesNotApply)
                                _subscribeType = st;
                            // Polling is started only after a poll endpoint has actually opened.
                            if ((bool)lvi.Tag && _subscribeType == SubscribeType.usingPoll)
                                _iContext.StartPolling(1000, true);
                            return;
                        }
                    }

                    // Reached when an endpoint for this contract is already open or the
                    // subscription mode forbids this kind. The Tag is set to false so ItemChecked
                    // unchecks the item.
                    if (endpointdef.Contract.Name == typeof(IRead).Name) MessageBox.Show("Read Endpoint already open.\nAlthough the server supports multiple read endpoint this client does not.");
                    else if (endpointdef.Contract.Name == typeof(IWrite).Name) MessageBox.Show("Write Endpoint already open.\nAlthough the server supports multiple write endpoint this client does not.");
                    else if (endpointdef.Contract.Name == typeof(IPoll).Name) MessageBox.Show("Poll Endpoint already defined or using Callback Endpoint");
                    else if (endpointdef.Contract.Name == typeof(IRegisterForCallback).Name) MessageBox.Show("Callback Endpoint already defined or using Poll Endpoint");
                    else MessageBox.Show("Unknown Contract Name!");
                    lvi.Tag = false;
                }
                else       // close, disable, inactive
                {
                    // Closes only an endpoint that this item shows as open and that the context
                    // still holds. Other unchecks leave the context untouched.
                    if (WasItemChecked && (iXiEndpointBase != null))            // already open
                    {
                        // Polling is stopped before the poll endpoint is disposed.
                        if (st == SubscribeType.usingPoll)
                            _iContext.StopPolling();
                        iXiEndpointBase.Dispose();
                        lvi.Tag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds one row: text is the endpoint name, then binding name, security mode, absolute
        /// URI and send timeout in milliseconds. The Tag starts equal to the initial check state.
        /// </summary>
        ListViewItem MakeLVI(ServiceEndpoint sep, string name)
        {
            ListViewItem lvi = new ListViewItem();
            lvi.Name = sep.Address.Uri.OriginalString;
            lvi.Text = sep.Name;
            // Ordinal-culture string.Compare is case-sensitive, so only an exact name match
            // pre-checks the item.
            lvi.Checked = (0 == string.Compare(sep.Name, name));
            lvi.Tag = lvi.Checked;

            lvi.SubItems.Add(sep.Binding.Name);
            // Security mode is read for the four binding types handled below; any other binding
            // shows "Unknown".
            string Security = "Unknown";
            if (sep.Binding is System.ServiceModel.NetNamedPipeBinding)
            {
                NetNamedPipeBinding netbind = sep.Binding as NetNamedPipeBinding;
                Security = netbind.Security.Mode.ToString();
            }
            else if (sep.Binding is System.ServiceModel.NetTcpBinding)
            {
                NetTcpBinding nethtcp = sep.Binding as NetTcpBinding;
                Security = nethtcp.Security.Mode.ToString();
            }
            else if (sep.Binding is System.ServiceModel.BasicHttpBinding)
            {
                BasicHttpBinding nethtp = sep.Binding as BasicHttpBinding;
                Security = nethtp.Security.Mode.ToString();
            }
            else if (sep.Binding is System.ServiceModel.WSHttpBinding)
            {
                WSHttpBinding nethtpd = sep.Binding as WSHttpBinding;
                Security = nethtpd.Security.Mode.ToString();
            }
            lvi.SubItems.Add(Security);
            lvi.SubItems.Add(sep.Address.Uri.AbsoluteUri);
            lvi.SubItems.Add(((int)_iContext.SendTimeout.TotalMilliseconds).ToString());
            return lvi;
        }
    }
}
