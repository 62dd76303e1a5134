/*
 * Example: drives the Xi client dialogs against the Xi stand-in (stubs/Xi), whose server list comes
 * from XiServerUrls.config next to the program. It plays the user's part from code and ends by
 * itself: opens the connect dialog, adds a server by URL, edits the context options, connects,
 * browses attributes with a filter, opens and closes endpoints (polling between), disconnects.
 * Start: MONO_IOMAP=all xvfb-run -a mono examples/XiDialogs/bin/Debug/net48/XiDialogs.exe
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Xi.Client.ApiClasses;
using Xi.Client.ClassApiDialogs;
using Xi.Client.CommonDialogs;

namespace XiDialogs
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms controls and dialogs need a single-threaded apartment, and every step here
        /// runs on that one thread.
        /// </summary>
        [STAThread]
        private static int Main()
        {
            // Answers the modal dialogs: ticks Allow Different Client Ip Address in the context
            // options, and prints and closes any message box.
            Timer answer = new Timer { Interval = 50 };
            // A Windows Forms timer ticks only while messages are pumped. A modal dialog's own
            // message loop keeps pumping, so this handler can answer a dialog while the
            // PerformClick that opened it is still blocked.
            answer.Tick += (s, e) =>
            {
                // ToArray takes a copy of the modal forms before any is closed, because closing
                // one changes Application.OpenForms while it is being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    if (f is ContextOptionsDlg)
                    {
                        Find<CheckBox>(f, "cbAllowDifferentClientIpAddress").Checked = true;
                        Find<Button>(f, "btnOK").PerformClick();
                    }
                    else
                    {
                        // The non-public field is read by reflection. When the form's type has no
                        // such field, text is null and the caption is printed instead.
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Console.WriteLine("Message: " + (text != null ? text.GetValue(f) : f.Text));
                        f.Close();
                    }
                }
            };
            answer.Start();

            ConnectToServerClassApiDlg connectDlg = new ConnectToServerClassApiDlg("Xi Server List", null, false);
            // Show, not ShowDialog, returns at once, so Main keeps control and drives the dialog
            // from code.
            connectDlg.Show();
            ListView lvServers = Find<ListView>(connectDlg, "lvServers");
            Console.WriteLine("Servers from the setting: " + string.Join(", ", lvServers.Items.Cast<ListViewItem>().Select(i => i.Text)));

            Find<Button>(connectDlg, "btnNewServer").PerformClick();
            Find<ComboBox>(connectDlg, "cbServerUrl").Text = "http://localhost:58090/XiServices/serverDiscovery";
            Find<Button>(connectDlg, "btnAdd").PerformClick();
            // The server just added is taken to be the last row of the list.
            ListViewItem row = lvServers.Items[lvServers.Items.Count - 1];
            Console.WriteLine("Added by URL: " + row.Text);

            row.Selected = true;
            Find<Button>(connectDlg, "btnContextOptions").PerformClick();
            Find<Button>(connectDlg, "btnConnectDisconnect").PerformClick();
            // The cast throws if the row's Tag holds anything but an XiServer.
            XiServer server = (XiServer)row.Tag;
            Console.WriteLine("Connected: " + server.Active + ", context options 0x" + server.Context.ContextOptions.ToString("X"));

            BrowseForAttributesClassApiDlg browseDlg = new BrowseForAttributesClassApiDlg(server);
            browseDlg.Show();
            TreeView tv = Find<TreeView>(browseDlg, "tvObjects");
            // The calls nest: the inner one expands the top and finds Plant, then the outer
            // expands Plant and finds Line1.
            TreeNode line1 = Expand(tv, Expand(tv, null, "Plant"), "Line1");
            // A null child only expands Line1 and returns null; its nodes are read from line1
            // below.
            Expand(tv, line1, null);
            Console.WriteLine("Plant/Line1 holds: " + string.Join(", ", line1.Nodes.Cast<TreeNode>().Select(n => n.Text)));
            tv.SelectedNode = line1.Nodes[0];
            ListView attributes = Find<ListView>(browseDlg, "lvObjectAttributes");
            Console.WriteLine("Attributes of Temperature: " + string.Join("; ", attributes.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text)));
            // Single throws unless exactly one attribute row reads DataType.
            attributes.Items.Cast<ListViewItem>().Single(i => i.Text == "DataType").Selected = true;
            Find<TreeView>(browseDlg, "tvObjectTreeFilters").ContextMenuStrip.Items["tsmiObjTreeFilterAdd"].PerformClick();
            Find<CheckBox>(browseDlg, "cbUseFilters").Checked = true;
            // With filters on, the tree is browsed again the same way, and line1 is rebound to the
            // node this second expansion finds.
            line1 = Expand(tv, Expand(tv, null, "Plant"), "Line1");
            Expand(tv, line1, null);
            Console.WriteLine("Filter " + Find<TextBox>(browseDlg, "tbFilterExpression").Text + " leaves: " + string.Join(", ", line1.Nodes.Cast<TreeNode>().Select(n => n.Text)));
            browseDlg.Close();

            Form endpointsForm = new Form { Text = "Comms Endpoints" };
            TabControl tc = new TabControl { Dock = DockStyle.Fill };
            CommsEndpointsTabPage tp = new CommsEndpointsTabPage(server.Context, server.EndpointDiscovery);
            // A General page comes first, so the endpoint page is not the current tab until it is
            // selected below; that selection is what enters it.
            tc.TabPages.Add(new TabPage("General"));
            tc.TabPages.Add(tp);
            endpointsForm.Controls.Add(tc);
            endpointsForm.Show();
            tc.SelectedTab = tp;
            ListView lv = Find<ListView>(tp, "lvEndpointList");
            // SubItems[3] is the fourth column, Address, in the page's column order.
            Console.WriteLine("Endpoints: " + string.Join(", ", lv.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[3].Text)));
            // Group.Name is the contract's type name, as the page names its groups. First throws
            // if no endpoint sits in that group.
            ListViewItem read = lv.Items.Cast<ListViewItem>().First(i => i.Group.Name == "IRead");
            ListViewItem poll = lv.Items.Cast<ListViewItem>().First(i => i.Group.Name == "IPoll");
            // Setting Checked raises ItemCheck and ItemChecked, which the page hands to the
            // panel's handlers.
            read.Checked = true;
            poll.Checked = true;
            Console.WriteLine("Open: read " + server.Context.ReadEndpoint.Name + ", poll " + server.Context.PollEndpoint.Name);
            // Keeps messages flowing for 2.5 s so that work driven by the message loop, such as
            // the answering timer, can run.
            Pump(2500);
            Console.WriteLine("Polls in 2.5 s: " + server.Context.PollCount);
            poll.Checked = false;
            read.Checked = false;
            Console.WriteLine("Closed: read " + (server.Context.ReadEndpoint == null) + ", poll " + (server.Context.PollEndpoint == null));
            endpointsForm.Close();

            Find<Button>(connectDlg, "btnConnectDisconnect").PerformClick();
            Console.WriteLine("Disconnected: " + !server.Active + " (list shows Active " + row.SubItems[3].Text + ")");
            connectDlg.Close();
            answer.Dispose();
            // Exit code 0 when the server is no longer active after the disconnect, 1 otherwise.
            return server.Active ? 1 : 0;
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Controls.Find with true searches all descendants. Single throws when the name
            // matches no control or more than one, and the cast throws when that control is not a
            // T.
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Double-clicks the node (the top when null), as the user does to find what is under it.</summary>
        private static TreeNode Expand(TreeView tv, TreeNode node, string child)
        {
            tv.SelectedNode = node;
            // Calls the protected Control.OnDoubleClick by reflection. It raises DoubleClick with
            // the node just selected, as a real double-click would.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tv, new object[] { EventArgs.Empty });
            // With a null node, the children are the tree's top nodes.
            TreeNodeCollection nodes = (node == null) ? tv.Nodes : node.Nodes;
            return child == null ? null : nodes.Cast<TreeNode>().Single(n => n.Text == child);
        }

        private static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                // DoEvents handles the pending messages, and the 20 ms sleep keeps the loop from
                // spinning. For 2500 ms that is at most about 125 rounds, fewer when DoEvents
                // itself takes time.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
