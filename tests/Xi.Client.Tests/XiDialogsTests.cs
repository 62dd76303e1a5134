/*
 * Tests drive the Xi client dialogs as a user would. Each test shows a dialog or a hand-built
 * form, finds its controls by name through UiDriver, clicks buttons or ticks boxes, and then
 * checks both the controls and the XiServer objects in the shared XiClientClass.ServerList. Modal
 * forms that open during a test are answered by a UiDriver timer, which keeps message box texts
 * for the asserts and hands any other form to a callback. Tests needing a connected server get one
 * from ConnectedServer on a port of their own, so entries added to the shared list by one test do
 * not clash with another.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using Xi.Client.ApiClasses;
using Xi.Client.ClassApiDialogs;
using Xi.Client.CommonDialogs;
using Xi.Contracts;

namespace Xi.Client.Tests
{
    /// <summary>
    /// The dialogs against the Xi stand-in, whose setting (XiServerUrls.config) lists
    /// http://localhost:58080/XiServices/serverDiscovery. Each test takes servers of its own port.
    /// </summary>
    public class XiDialogsTests
    {
        private const string SettingUrl = "http://localhost:58080/XiServices/serverDiscovery";

        /// <summary>
        /// Builds the discovery URL from the port, adds or looks up that server in the shared list
        /// and connects it with Connect(0), so the test starts from a connected server.
        /// </summary>
        private static XiServer ConnectedServer(int port)
        {
            XiServer server = XiClientClass.ServerList.AddOrFindServer("http://localhost:" + port + "/XiServices/serverDiscovery");
            server.Connect(0);
            return server;
        }

        [Fact]
        public void ConnectDialog_ListsSetting_AddsByUrl_ConnectsWithOptions_Disconnects()
        {
            using (ConnectToServerClassApiDlg dlg = new ConnectToServerClassApiDlg("Xi Servers", null, false))
            {
                // Show rather than ShowDialog keeps the dialog modeless, so the test goes on
                // running and clicks its controls directly.
                dlg.Show();
                ListView lvServers = UiDriver.Find<ListView>(dlg, "lvServers");
                // Each item's Tag holds its XiServer, so the setting's URL must be found among the
                // listed servers.
                Assert.Contains(lvServers.Items.Cast<ListViewItem>(), i => ((XiServer)i.Tag).ServerEntry.Url == SettingUrl);

                UiDriver.Find<Button>(dlg, "btnNewServer").PerformClick();
                UiDriver.Find<ComboBox>(dlg, "cbServerUrl").Text = "http://localhost:58091/XiServices/serverDiscovery";
                UiDriver.Find<Button>(dlg, "btnAdd").PerformClick();
                // The new item is found by its display text, which carries the port; Single fails
                // the test if the add made no item or more than one.
                ListViewItem added = lvServers.Items.Cast<ListViewItem>().Single(i => i.Text == "Stand-in Xi Server 58091");
                XiServer server = (XiServer)added.Tag;
                // Selecting the item makes it the server the options and connect buttons below
                // work on.
                added.Selected = true;

                // The server offers data access and journal data access: untick the journal, tick
                // Allow Different Client Ip Address.
                using (new UiDriver(f =>
                {
                    UiDriver.Find<CheckBox>(f, "cbEnableJournalDataAccess").Checked = false;
                    UiDriver.Find<CheckBox>(f, "cbAllowDifferentClientIpAddress").Checked = true;
                    UiDriver.Find<Button>(f, "btnOK").PerformClick();
                }))
                {
                    // The options dialog is modal, so PerformClick returns only after the driver's
                    // timer, ticking inside that modal loop, has run the lambda and btnOK has
                    // closed the dialog; disposing the driver then stops the timer so later forms
                    // are not answered.
                    UiDriver.Find<Button>(dlg, "btnContextOptions").PerformClick();
                }

                // Defaults after an unticked channel box give the default options (0) again.
                using (ContextOptionsDlg options = new ContextOptionsDlg(0))
                {
                    options.Show();
                    UiDriver.Find<CheckBox>(options, "cbEnableDataAccess").Checked = false;
                    UiDriver.Find<Button>(options, "btnDefaults").PerformClick();
                    Assert.Equal(0u, options.ContextOptions);
                }

                Button connect = UiDriver.Find<Button>(dlg, "btnConnectDisconnect");
                connect.PerformClick();
                Assert.True(server.Active);
                // The expected value is the two flags left by the options dialog, OR'd together:
                // 0x100000 | 0x20 = 0x100020.
                Assert.Equal(0x100000u | 0x20u, server.Context.ContextOptions);
                // SubItems[3] is the column that shows the server's Active state as text.
                Assert.Equal("True", added.SubItems[3].Text);
                Assert.Equal("Disconnect", connect.Text);

                // The same button toggles, and its text names the next action.
                connect.PerformClick();
                Assert.False(server.Active);
                Assert.Equal("False", added.SubItems[3].Text);
                Assert.Equal("Connect", connect.Text);
                dlg.Close();
            }
        }

        [Fact]
        public void ConnectDialog_InvalidUrl_GivesItsMessage_AndAddsNothing()
        {
            using (ConnectToServerClassApiDlg dlg = new ConnectToServerClassApiDlg("Xi Servers", null, false))
            using (UiDriver driver = new UiDriver())
            {
                dlg.Show();
                // The count is taken first so the later check proves the rejected URL added no
                // entry to the shared list.
                int count = XiClientClass.ServerList.Count;
                UiDriver.Find<Button>(dlg, "btnNewServer").PerformClick();
                UiDriver.Find<ComboBox>(dlg, "cbServerUrl").Text = "http://localhost:port/XiServices";
                UiDriver.Find<Button>(dlg, "btnAdd").PerformClick();

                // The driver closed the message box and kept its text, which must match exactly,
                // trailing comma, space and newline included.
                Assert.Equal(new[] { "The URL that was entered is invalid, \n" }, driver.Messages);
                Assert.Equal(count, XiClientClass.ServerList.Count);
                // The entry area stays open after the rejected add.
                Assert.True(UiDriver.Find<GroupBox>(dlg, "gbNewServer").Visible);
                dlg.Close();
            }
        }

        [Fact]
        public void Browse_ShowsObjectTree_AndFiltersDataObjects()
        {
            using (BrowseForAttributesClassApiDlg dlg = new BrowseForAttributesClassApiDlg(ConnectedServer(58092)))
            {
                dlg.Show();
                TreeView tv = UiDriver.Find<TreeView>(dlg, "tvObjects");
                ListView attributes = UiDriver.Find<ListView>(dlg, "lvObjectAttributes");
                // Expand(tv, null, ...) double-clicks with no node selected to load the top nodes,
                // then Plant is expanded; the call on the next line loads Line1's children.
                TreeNode line1 = Expand(tv, Expand(tv, null, "Plant"), "Line1");
                Expand(tv, line1, null);
                Assert.Equal(new[] { "Temperature", "Pressure", "Running" }, line1.Nodes.Cast<TreeNode>().Select(n => n.Text));

                tv.SelectedNode = line1.Nodes[0];
                // Picking Temperature's DataType attribute and then the add-filter menu item
                // builds the filter expression from that attribute's value.
                attributes.Items.Cast<ListViewItem>().Single(i => i.Text == "DataType").Selected = true;
                UiDriver.Find<TreeView>(dlg, "tvObjectTreeFilters").ContextMenuStrip.Items["tsmiObjTreeFilterAdd"].PerformClick();
                Assert.Equal("(DataType = Double)", UiDriver.Find<TextBox>(dlg, "tbFilterExpression").Text);

                UiDriver.Find<CheckBox>(dlg, "cbUseFilters").Checked = true;
                // With filters on, the tree is expanded again from the top and line1 is fetched
                // anew rather than reused.
                line1 = Expand(tv, Expand(tv, null, "Plant"), "Line1");
                Expand(tv, line1, null);
                // Running no longer appears, as only objects matching (DataType = Double) are
                // kept.
                Assert.Equal(new[] { "Temperature", "Pressure" }, line1.Nodes.Cast<TreeNode>().Select(n => n.Text));
                dlg.Close();
            }
        }

        /// <summary>Double-clicks the node (the top when null) and gives its child of that name.</summary>
        private static TreeNode Expand(TreeView tv, TreeNode node, string child)
        {
            // Setting null clears the selection, so the double-click acts on the tree's top level.
            tv.SelectedNode = node;
            UiDriver.DoubleClick(tv);
            TreeNodeCollection nodes = (node == null) ? tv.Nodes : node.Nodes;
            // With a null child the node is only expanded and null is returned; otherwise Single
            // demands exactly one child of that name.
            return child == null ? null : nodes.Cast<TreeNode>().Single(n => n.Text == child);
        }

        [Fact]
        public void Endpoints_OpenPollAndClose()
        {
            XiServer server = ConnectedServer(58093);
            using (Form form = new Form())
            using (UiDriver driver = new UiDriver())
            {
                // The panel's controls: rate and skip count boxes and the endpoint list with one
                // group a contract, in the order the panel reads them.
                ComboBox rate = new ComboBox();
                // Each box holds a single item, the value the panel reads for the rate and the
                // skip count.
                rate.Items.Add("1");
                ComboBox skip = new ComboBox();
                skip.Items.Add("0");
                ListView lv = new ListView { CheckBoxes = true, View = View.Details, Dock = DockStyle.Fill };
                foreach (string contract in new[] { typeof(IRead).Name, typeof(IWrite).Name, typeof(IRegisterForCallback).Name, typeof(IPoll).Name })
                    lv.Groups.Add(new ListViewGroup(contract, contract));
                form.Controls.AddRange(new Control[] { lv, rate, skip });
                PanelsForCommsEndpoints panels = new PanelsForCommsEndpoints(server.Context, server.EndpointDiscovery, rate, skip, lv);
                // ItemCheck runs before the state changes and can refuse it; ItemChecked runs
                // after.
                lv.ItemCheck += panels.lvEndpoint_Check;
                lv.ItemChecked += panels.lvEndpoint_Checked;
                form.Show();
                // Calling the tab's Enter handler fills the list: 8 items across the four contract
                // groups.
                panels.tpCommsEndpoints_Enter(form, EventArgs.Empty);
                Assert.Equal(8, lv.Items.Count);

                ListViewItem read = lv.Items.Cast<ListViewItem>().First(i => i.Group.Name == "IRead");
                read.Checked = true;
                // Ticking an item opens that endpoint on the context under the item's name.
                Assert.Equal(read.Text, server.Context.ReadEndpoint.Name);

                ListViewItem poll = lv.Items.Cast<ListViewItem>().First(i => i.Group.Name == "IPoll");
                poll.Checked = true;
                Assert.True(poll.Checked);
                // WaitFor pumps the message loop for up to 5000 ms while the poll count rises to
                // two.
                UiDriver.WaitFor(() => server.Context.PollCount >= 2);
                Assert.True(server.Context.PollCount >= 2);

                // Poll and callback exclude each other.
                ListViewItem callback = lv.Items.Cast<ListViewItem>().First(i => i.Group.Name == "IRegisterForCallback");
                callback.Checked = true;
                // The refused tick leaves the box clear, and the message box it raised is held by
                // the driver.
                Assert.False(callback.Checked);
                Assert.Null(server.Context.CallbackEndpoint);
                Assert.Equal(new[] { "Callback Endpoint already defined or using Poll Endpoint" }, driver.Messages);

                // Closing the read endpoint leaves polling on; closing the poll endpoint ends it.
                read.Checked = false;
                Assert.Null(server.Context.ReadEndpoint);
                int polls = server.Context.PollCount;
                UiDriver.WaitFor(() => server.Context.PollCount > polls);
                Assert.True(server.Context.PollCount > polls);
                poll.Checked = false;
                Assert.Null(server.Context.PollEndpoint);
                polls = server.Context.PollCount;
                // A condition that is never true makes WaitFor pump messages for the full 1500 ms,
                // time in which any further polls would have been counted.
                UiDriver.WaitFor(() => false, 1500);
                Assert.Equal(polls, server.Context.PollCount);
                form.Close();
            }
        }
    }
}
