/*
 * Lets the user pick, add, inspect and connect or disconnect servers held in the shared
 * XiClientClass.ServerList. The constructor fills the list view from that list and subscribes to
 * its change events, and FormIsClosing removes those subscriptions. Each row's Tag holds its
 * XiServer, and an added server's Tag holds its row, so the notification handlers can find the
 * matching row. Selecting a single row sets _server and resets _contextOptions from that server's
 * types. ConnectServer and DisconnectServer then act on _server with the chosen options and
 * binding, and they pass the outcome to an optional caller delegate.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.ServiceModel;

using Xi.Contracts;
using Xi.Client.ApiClasses;
using Xi.Client.Base.API;

using Xi.Client.CommonDialogs;
using Xi.Common.Support;

namespace Xi.Client.ClassApiDialogs
{
    public class ConnectToServerClassApiDlg : Form
    {
        /// <summary>
        /// Optional callback run after a connect attempt and on every disconnect; when it is set,
        /// it handles disconnecting in place of this dialog.
        /// </summary>
        private ServerConnectionDelegate _serverConnectionDelegate = null;
        /// <summary>
        /// Context option bits passed to Connect. They are reset from the selected server's types
        /// on every selection change and can be replaced through the Context Options dialog.
        /// </summary>
        private uint _contextOptions;
        /// <summary>
        /// Server behind the single selected row; it is null until a row has been selected.
        /// </summary>
        private XiServer _server = null;
        /// <summary>
        /// When true, the dialog closes after a connect unless the connect was cancelled or the
        /// delegate returned false.
        /// </summary>
        private bool _closeOnConnect = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PropertyGrid pgServerEntry;
        private System.Windows.Forms.ContextMenuStrip cmsServers;
        private System.Windows.Forms.ToolStripMenuItem tsmiConnect;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblServerURL;
        private System.Windows.Forms.Button btnNewServer;
        private System.Windows.Forms.GroupBox gbNewServer;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListView lvServers;
        private System.Windows.Forms.ColumnHeader serverName;
        private System.Windows.Forms.ColumnHeader hostName;
        private System.Windows.Forms.ColumnHeader vendorName;
        private System.Windows.Forms.ColumnHeader active;
        private System.Windows.Forms.ColumnHeader subscriptionCount;
        private System.Windows.Forms.ColumnHeader contractsVersion;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.ComboBox cbBindingType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbServerUrl;
        private System.Windows.Forms.GroupBox gbServerList;
        private System.Windows.Forms.GroupBox gbServerProperties;
        private System.Windows.Forms.Button btnContextOptions;
        private System.Windows.Forms.Button btnConnectDisconnect;

        /// <summary>
        /// Called with connect true after a connect attempt and false for a disconnect. On connect,
        /// its return value decides whether a close-on-connect dialog actually closes.
        /// </summary>
        public delegate bool ServerConnectionDelegate(XiServer server, bool connect);


        /// <summary>
        /// Builds the rows in the same column order as the designer: name, host, vendor, Active,
        /// Count, contracts version. Row sub-item indexes 3 and 4 are later rewritten by the change
        /// handlers.
        /// </summary>
        public ConnectToServerClassApiDlg(string title, ServerConnectionDelegate serverConnectionDelegate, bool closeOnConnect)
        {
            _serverConnectionDelegate = serverConnectionDelegate;

            InitializeComponent();

            // Index 0 is "Default Binding", which ConnectServer maps to no explicit binding type.
            cbBindingType.SelectedIndex = 0;
            this.Text = title;
            _closeOnConnect = closeOnConnect;

            if (0 < XiClientClass.ServerList.Count)
            {
                foreach (XiServer item in XiClientClass.ServerList)
                {
                    Xi.Contracts.Data.ServerDescription sd = item.ServerEntry.ServerDescription;
                    ListViewItem lvi = new ListViewItem(sd.ServerName);
                    lvi.SubItems.Add(sd.HostName);
                    lvi.SubItems.Add(sd.VendorName);
                    lvi.SubItems.Add(item.Active.ToString());
                    lvi.SubItems.Add(item.Count.ToString());
                    if (!string.IsNullOrEmpty(sd.XiContractsVersionNumber))
                    {
                        lvi.SubItems.Add(sd.XiContractsVersionNumber);
                    }
                    else
                    {
                        // A server description with no contracts version number is shown as
                        // version 1.0.0.0.
                        lvi.SubItems.Add("1.0.0.0");
                    }
                    lvi.Tag = item;
                    item.Tag = lvi;
                    lvServers.Items.Add(lvi);
                }
            }
            // Routes Active and Count changes reported through the list's PropertyChanged
            // event to ServerPropertyChangeNotification.
            XiClientClass.ServerList.PropertyChanged += ServerPropertyChangeNotification;
            // Additions and removals from later refreshes or Add clicks reach the view only
            // through this handler.
            XiClientClass.ServerList.CollectionChanged += ServerCollectionChangedNotification;

            {
                // Configured URLs fill the New Server combo box, and the first one is preselected
                // when any exist.
                IEnumerable<string> urlList = ServerUrlConfigFile.GetServerUrls();
                foreach (string url in urlList)
                {
                    cbServerUrl.Items.Add(url);
                }

                if (0 < cbServerUrl.Items.Count)
                {
                    cbServerUrl.SelectedIndex = 0;
                }
            }

        }

        /// <summary>
        /// Reports errors that XiClientClass recorded while initializing its data and discovery
        /// servers. Each error gets its own message box once the form is visible.
        /// </summary>
        private void ConnectToServerClassApiDlg_Shown(object sender, EventArgs e)
        {
            if (XiClientClass.DataServerException != null)
            {
                MessageBox.Show(XiClientClass.DataServerException.Message, "Xi Client Class - Initialization.");
            }
            if (XiClientClass.DiscoveryServerException != null)
            {
                MessageBox.Show(XiClientClass.DiscoveryServerException.Message, "Xi Client Class - Initialization.");
            }
        }

        /// <summary>
        /// Removes the handlers from the static server list so that a closed form no longer
        /// receives its events. Clearing each row's Tag drops the row's reference to its server.
        /// </summary>
        private void FormIsClosing(object sender, FormClosingEventArgs e)
        {
            XiClientClass.ServerList.CollectionChanged -= ServerCollectionChangedNotification;
            XiClientClass.ServerList.PropertyChanged -= ServerPropertyChangeNotification;

            foreach (ListViewItem lvItem in this.lvServers.Items)
            {
                lvItem.Tag = null;
            }
        }

        /// <summary>
        /// Failures are shown in a message box. Any servers the refresh adds or removes reach the
        /// view through ServerCollectionChangedNotification.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                XiClientClass.ServerList.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failure to refresh the list of servers.\nError: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the New Server group with a default URL and disables this button until Add
        /// succeeds or Cancel is pressed.
        /// </summary>
        private void btnNewServer_Click(object sender, EventArgs e)
        {
            this.gbNewServer.Visible = true;
            cbServerUrl.Text = "http://localhost:58080/XiServices/serverDiscovery";
            this.btnAdd.Enabled = (cbServerUrl.Text.Length > 0);
            btnNewServer.Enabled = false;
        }

        /// <summary>
        /// Building a UriBuilder serves only as a format check, and the outer catch reports a
        /// malformed URL. The server is not added to the view here; AddOrFindServer changes the
        /// shared list, and the Add notification creates the row. The group stays open if adding
        /// fails.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (cbServerUrl.Text.Length > 0)
            {

                try
                {
                    UriBuilder uriBuilder = new UriBuilder(cbServerUrl.Text);
                    try
                    {
                        XiServer xiServerFromUrl = XiClientClass.ServerList.AddOrFindServer(cbServerUrl.Text);

                        btnNewServer.Enabled = true;
                        this.gbNewServer.Visible = false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error Adding Server to List of Servers");
                    }
                }
                catch
                {
                    MessageBox.Show("The URL that was entered is invalid, \n");
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            btnNewServer.Enabled = true;
            this.gbNewServer.Visible = false;
        }

        /// <summary>
        /// Acts only when exactly one row is selected; otherwise both server buttons are disabled.
        /// Any context options picked earlier are overwritten with the options converted from the
        /// new server's ServerTypes.
        /// </summary>
        private void lvServer_SelectionChange(object sender, EventArgs e)
        {
            if (null != lvServers.SelectedItems && 1 == lvServers.SelectedItems.Count)
            {
                _server = lvServers.SelectedItems[0].Tag as XiServer;

                ServerEntryProperties sep = new ServerEntryProperties(_server.ServerEntry);
                pgServerEntry.SelectedObject = sep;
                btnConnectDisconnect.Text = _server.Active ? "Disconnect" : "Connect";
                _contextOptions = (uint)Xi.Contracts.Constants.ServerType.ConvertToContextOptions(_server.ServerEntry.ServerDescription.ServerTypes);
                btnConnectDisconnect.Enabled = true;
                btnContextOptions.Enabled = true;
            }
            else
            {
                btnConnectDisconnect.Enabled = false;
                btnContextOptions.Enabled = false;
            }
        }

        private void serverEntryProperties_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
        }


        /// <summary>
        /// Context menu item; it connects the server from the last single-row selection, not
        /// necessarily the row that was right-clicked.
        /// </summary>
        private void tsmiConnect_Click(object sender, EventArgs e)
        {
            ConnectServer();
        }

        private void tsmiDisconnect_Click(object sender, EventArgs e)
        {
            DisconnectServer();
        }

        /// <summary>
        /// Rewrites the Active and Count cells (sub-items 3 and 4) of every row whose Tag is an
        /// XiServer.
        /// </summary>
        private void Update_lvServers()
        {

            foreach (ListViewItem lvItem in this.lvServers.Items)
            {
                XiServer xi_server = lvItem.Tag as XiServer;
                if (null != xi_server)
                {
                    lvItem.SubItems[3].Text = xi_server.Active.ToString();
                    lvItem.SubItems[4].Text = xi_server.Count.ToString();
                }
            }
        }

        /// <summary>
        /// NewItems and OldItems are read as integer indexes into the XiServerList that sent the
        /// event. On Add, the new row and the server point at each other through their Tag
        /// properties, so Remove can find the row from the server. Replace, Move and Reset leave
        /// the view unchanged.
        /// </summary>
        private void ServerCollectionChangedNotification(object sender, NotifyCollectionChangedEventArgs nccea)
        {

            XiServerList l = sender as XiServerList;
            switch (nccea.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (int i in nccea.NewItems)
                        {
                            XiServer xi_server = l[i];
                            Xi.Contracts.Data.ServerDescription sd = xi_server.ServerEntry.ServerDescription;
                            ListViewItem lvItem = new ListViewItem(sd.ServerName);
                            lvItem.SubItems.Add(sd.HostName);
                            lvItem.SubItems.Add(sd.VendorName);
                            lvItem.SubItems.Add(xi_server.Active.ToString());
                            lvItem.SubItems.Add(xi_server.Count.ToString());
                            lvItem.SubItems.Add(string.IsNullOrEmpty(sd.XiContractsVersionNumber) ? "1.0.0.0" : sd.XiContractsVersionNumber);
                            lvItem.Tag = xi_server;
                            this.lvServers.Items.Add(lvItem);
                            xi_server.Tag = lvItem;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (int i in nccea.OldItems)
                        {
                            XiServer xi_server = l[i];
                            ListViewItem lvItem = xi_server.Tag as ListViewItem;
                            this.lvServers.Items.Remove(lvItem);
                            lvItem.Tag = null;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                default:
                    break;
            }
        }

        /// <summary>
        /// Finds the row by reference equality with its Tag and updates only the cell for the
        /// property named. Property names other than Active and Count are ignored, as are servers
        /// with no row.
        /// </summary>
        private void ServerPropertyChangeNotification(object sender, System.ComponentModel.PropertyChangedEventArgs pcea)
        {
            XiServer xiServer = sender as XiServer;
            ListViewItem lviItem = null;

            foreach (ListViewItem lvItem in this.lvServers.Items)
            {
                if (object.ReferenceEquals(xiServer, lvItem.Tag))
                {
                    lviItem = lvItem;
                    break;
                }
            }

            if (lviItem != null)
            {
                switch (pcea.PropertyName)
                {
                    case "Active":
                        lviItem.SubItems[3].Text = xiServer.Active.ToString();
                        break;
                    case "Count":
                        lviItem.SubItems[4].Text = xiServer.Count.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Add is enabled only when the URL box has text, and this is checked again when focus
        /// leaves the box.
        /// </summary>
        private void cbServerUrl_Leave(object sender, EventArgs e)
        {
            this.btnAdd.Enabled = (cbServerUrl.Text.Length > 0);
        }

        /// <summary>
        /// The current options seed the dialog, and they are replaced only when it returns OK.
        /// </summary>
        private void btnContextOptions_Click(object sender, EventArgs e)
        {
            using (ContextOptionsDlg contextOptionsDlg = new ContextOptionsDlg(_contextOptions))
            {
                contextOptionsDlg.ShowDialog();
                if (contextOptionsDlg.DialogResult == DialogResult.OK)
                {
                    _contextOptions = contextOptionsDlg.ContextOptions;
                }
            }
        }

        /// <summary>
        /// Toggles on the server's current Active state. After a pause, the button caption is read
        /// again from Active so that it shows the state after the call.
        /// </summary>
        private void btnConnectDisconnect_Click(object sender, EventArgs e)
        {
            if (null != _server)
            {
                if (_server.Active)
                {
                    DisconnectServer();
                }
                else
                {
                    ConnectServer();
                }
                System.Threading.Thread.Sleep(1111);
                btnConnectDisconnect.Text = _server.Active ? "Disconnect" : "Connect";

            }
            else
            {
                ConnectServer();
            }
        }
        
        /// <summary>
        /// Maps the binding combo text to a WCF binding type without regard to case; for example,
        /// "NetTcpBinding" becomes "NETTCPBINDING" and selects NetTcpBinding. "Default Binding" or
        /// any text that doesn't match leaves bindingType null, and then the one-argument Connect
        /// is used. Connect is called only if the server is inactive, but the delegate is called
        /// with true either way. boo starts true, so without a delegate a successful connect closes
        /// a close-on-connect dialog.
        /// </summary>
        private void ConnectServer()
        {
            if (null == _server)
            {
                return;
            }
            bool boo = true;
            using (WaitCursor c = new WaitCursor())
            {
                try
                {
                    Type bindingType = null;
                    string selectedBindingType = cbBindingType.Text;
                    // Select the binding type to connect with.
                    if (!String.IsNullOrEmpty(selectedBindingType))
                    {
                        switch (selectedBindingType.ToUpper())
                        {
                            case "NETNAMEDPIPEBINDING":
                                bindingType = typeof(NetNamedPipeBinding);
                                break;
                            case "NETTCPBINDING":
                                bindingType = typeof(NetTcpBinding);
                                break;
                            case "WSHTTPBINDING":
                                bindingType = typeof(WSHttpBinding);
                                break;
                            case "BASICHTTPBINDING":
                                bindingType = typeof(BasicHttpBinding);
                                break;
                        }
                    }
                    if (!_server.Active)
                    {
                        if (null == bindingType)
                        {
                            _server.Connect(_contextOptions);
                        }
                        else
                        {
                            _server.Connect(_contextOptions, bindingType);
                        }
                    }
                    if (_serverConnectionDelegate != null)
                    {
                        boo = _serverConnectionDelegate(_server, true);
                    }
                }
                catch (XiClientBaseCancelException)
                {
                    // A cancelled login sets boo to false, so the dialog stays open even with
                    // close-on-connect.
                    MessageBox.Show("Server connection login canceled by user.");
                    boo = false;
                }
                catch (Exception ex)
                {
                    // Appends every nested inner exception message. For example, A wrapping B
                    // wrapping C shows A, then "Inner Exception = B", then "Next Inner Exception
                    // =" followed by C on its own line.
                    string errMsg = ex.Message;
                    Exception iex = ex.InnerException;
                    if(iex != null)
                    {
                        errMsg = errMsg + "\n***Inner Exception = " + iex.Message;
                        if(iex.InnerException != null)
                        {
                            errMsg += "\n***Next Inner Exception = ";
                            while (iex.InnerException != null)
                            {
                                iex = iex.InnerException;
                                errMsg = errMsg + "\n  " + iex.Message;
                            }
                        }
                    }
                    MessageBox.Show(errMsg, "Connect");
                }
            } // using (new WaitCursor())
            if (_closeOnConnect)
            {
                if (boo)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// When a delegate is set, only the delegate is called and its return value is ignored.
        /// Without one, the server is disconnected directly if it is active.
        /// </summary>
        private void DisconnectServer()
        {
            if (_serverConnectionDelegate != null)
            {
                _serverConnectionDelegate(_server, false);
            }
            else
            {
                if (null != _server && _server.Active)
                {
                    _server.Disconnect();
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu strip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The New Server group and both server buttons start hidden or disabled.
        /// The list view's context menu offers Connect and Disconnect, and the binding combo lists
        /// the names that ConnectServer matches.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectToServerClassApiDlg));
            this.pgServerEntry = new System.Windows.Forms.PropertyGrid();
            this.cmsServers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblServerURL = new System.Windows.Forms.Label();
            this.btnNewServer = new System.Windows.Forms.Button();
            this.gbNewServer = new System.Windows.Forms.GroupBox();
            this.cbServerUrl = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbBindingType = new System.Windows.Forms.ComboBox();
            this.lvServers = new System.Windows.Forms.ListView();
            this.serverName = new System.Windows.Forms.ColumnHeader();
            this.hostName = new System.Windows.Forms.ColumnHeader();
            this.vendorName = new System.Windows.Forms.ColumnHeader();
            this.active = new System.Windows.Forms.ColumnHeader();
            this.subscriptionCount = new System.Windows.Forms.ColumnHeader();
            this.contractsVersion = new System.Windows.Forms.ColumnHeader();
            this.label5 = new System.Windows.Forms.Label();
            this.gbServerList = new System.Windows.Forms.GroupBox();
            this.btnConnectDisconnect = new System.Windows.Forms.Button();
            this.btnContextOptions = new System.Windows.Forms.Button();
            this.gbServerProperties = new System.Windows.Forms.GroupBox();
            this.cmsServers.SuspendLayout();
            this.gbNewServer.SuspendLayout();
            this.gbServerList.SuspendLayout();
            this.gbServerProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // pgServerEntry
            // 
            this.pgServerEntry.Location = new System.Drawing.Point(10, 22);
            this.pgServerEntry.Name = "pgServerEntry";
            this.pgServerEntry.Size = new System.Drawing.Size(606, 254);
            this.pgServerEntry.TabIndex = 2;
            this.pgServerEntry.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.serverEntryProperties_SelectedGridItemChanged);
            // 
            // cmsServers
            // 
            this.cmsServers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiConnect,
            this.disconnectToolStripMenuItem});
            this.cmsServers.Name = "cmsServers";
            this.cmsServers.Size = new System.Drawing.Size(134, 48);
            // 
            // tsmiConnect
            // 
            this.tsmiConnect.Name = "tsmiConnect";
            this.tsmiConnect.Size = new System.Drawing.Size(133, 22);
            this.tsmiConnect.Text = "Connect";
            this.tsmiConnect.Click += new System.EventHandler(this.tsmiConnect_Click);
            // 
            // disconnectToolStripMenuItem
            // 
            this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
            this.disconnectToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.disconnectToolStripMenuItem.Text = "Disconnect";
            this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.tsmiDisconnect_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(15, 17);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(86, 25);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh List";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Right-click to Connect";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Left-click to view properties";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(445, 13);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(58, 25);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblServerURL
            // 
            this.lblServerURL.AutoSize = true;
            this.lblServerURL.Location = new System.Drawing.Point(9, 25);
            this.lblServerURL.Name = "lblServerURL";
            this.lblServerURL.Size = new System.Drawing.Size(376, 13);
            this.lblServerURL.TabIndex = 11;
            this.lblServerURL.Text = "Server URL (select from list or type a new URL, and then click the Add button)";
            // 
            // btnNewServer
            // 
            this.btnNewServer.Location = new System.Drawing.Point(15, 54);
            this.btnNewServer.Name = "btnNewServer";
            this.btnNewServer.Size = new System.Drawing.Size(86, 25);
            this.btnNewServer.TabIndex = 9;
            this.btnNewServer.Text = "New Server";
            this.btnNewServer.UseVisualStyleBackColor = true;
            this.btnNewServer.Click += new System.EventHandler(this.btnNewServer_Click);
            // 
            // gbNewServer
            // 
            this.gbNewServer.Controls.Add(this.cbServerUrl);
            this.gbNewServer.Controls.Add(this.btnCancel);
            this.gbNewServer.Controls.Add(this.lblServerURL);
            this.gbNewServer.Controls.Add(this.btnAdd);
            this.gbNewServer.Location = new System.Drawing.Point(118, 8);
            this.gbNewServer.Name = "gbNewServer";
            this.gbNewServer.Size = new System.Drawing.Size(513, 82);
            this.gbNewServer.TabIndex = 12;
            this.gbNewServer.TabStop = false;
            this.gbNewServer.Text = "New or Configured Server URLs";
            this.gbNewServer.Visible = false;
            // 
            // cbServerUrl
            // 
            this.cbServerUrl.FormattingEnabled = true;
            this.cbServerUrl.Location = new System.Drawing.Point(6, 48);
            this.cbServerUrl.Name = "cbServerUrl";
            this.cbServerUrl.Size = new System.Drawing.Size(433, 21);
            this.cbServerUrl.TabIndex = 13;
            this.cbServerUrl.Leave += new System.EventHandler(this.cbServerUrl_Leave);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(445, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(58, 25);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbBindingType
            // 
            this.cbBindingType.FormattingEnabled = true;
            this.cbBindingType.Items.AddRange(new object[] {
            "Default Binding",
            "NetNamedPipeBinding",
            "NetTcpBinding",
            "WSHttpBinding",
            "BasicHttpBinding"});
            this.cbBindingType.Location = new System.Drawing.Point(309, 33);
            this.cbBindingType.Name = "cbBindingType";
            this.cbBindingType.Size = new System.Drawing.Size(197, 21);
            this.cbBindingType.TabIndex = 13;
            // 
            // lvServers
            // 
            this.lvServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.serverName,
            this.hostName,
            this.vendorName,
            this.active,
            this.subscriptionCount,
            this.contractsVersion});
            this.lvServers.ContextMenuStrip = this.cmsServers;
            this.lvServers.Location = new System.Drawing.Point(8, 63);
            this.lvServers.Name = "lvServers";
            this.lvServers.Size = new System.Drawing.Size(609, 129);
            this.lvServers.TabIndex = 13;
            this.lvServers.UseCompatibleStateImageBehavior = false;
            this.lvServers.View = System.Windows.Forms.View.Details;
            this.lvServers.SelectedIndexChanged += new System.EventHandler(this.lvServer_SelectionChange);
            // 
            // serverName
            // 
            this.serverName.Text = "Server Name";
            this.serverName.Width = 168;
            // 
            // hostName
            // 
            this.hostName.Text = "Host Name";
            this.hostName.Width = 85;
            // 
            // vendorName
            // 
            this.vendorName.Text = "Vendor Name";
            this.vendorName.Width = 82;
            // 
            // active
            // 
            this.active.Text = "Active";
            // 
            // subscriptionCount
            // 
            this.subscriptionCount.Text = "Subscription Count";
            this.subscriptionCount.Width = 105;
            // 
            // contractsVersion
            // 
            this.contractsVersion.Text = "Contracts Version";
            this.contractsVersion.Width = 96;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(386, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Connect Using Binding";
            // 
            // gbServerList
            // 
            this.gbServerList.Controls.Add(this.btnConnectDisconnect);
            this.gbServerList.Controls.Add(this.btnContextOptions);
            this.gbServerList.Controls.Add(this.lvServers);
            this.gbServerList.Controls.Add(this.label5);
            this.gbServerList.Controls.Add(this.cbBindingType);
            this.gbServerList.Controls.Add(this.label3);
            this.gbServerList.Controls.Add(this.label2);
            this.gbServerList.Location = new System.Drawing.Point(5, 99);
            this.gbServerList.Name = "gbServerList";
            this.gbServerList.Size = new System.Drawing.Size(626, 200);
            this.gbServerList.TabIndex = 15;
            this.gbServerList.TabStop = false;
            this.gbServerList.Text = "List of Servers";
            // 
            // btnConnectDisconnect
            // 
            this.btnConnectDisconnect.Enabled = false;
            this.btnConnectDisconnect.Location = new System.Drawing.Point(523, 33);
            this.btnConnectDisconnect.Name = "btnConnectDisconnect";
            this.btnConnectDisconnect.Size = new System.Drawing.Size(93, 23);
            this.btnConnectDisconnect.TabIndex = 16;
            this.btnConnectDisconnect.Text = "Connect";
            this.btnConnectDisconnect.UseVisualStyleBackColor = true;
            this.btnConnectDisconnect.Click += new System.EventHandler(this.btnConnectDisconnect_Click);
            // 
            // btnContextOptions
            // 
            this.btnContextOptions.Enabled = false;
            this.btnContextOptions.Location = new System.Drawing.Point(175, 33);
            this.btnContextOptions.Name = "btnContextOptions";
            this.btnContextOptions.Size = new System.Drawing.Size(109, 23);
            this.btnContextOptions.TabIndex = 15;
            this.btnContextOptions.Text = "Context Options";
            this.btnContextOptions.UseVisualStyleBackColor = true;
            this.btnContextOptions.Click += new System.EventHandler(this.btnContextOptions_Click);
            // 
            // gbServerProperties
            // 
            this.gbServerProperties.Controls.Add(this.pgServerEntry);
            this.gbServerProperties.Location = new System.Drawing.Point(5, 306);
            this.gbServerProperties.Name = "gbServerProperties";
            this.gbServerProperties.Size = new System.Drawing.Size(626, 290);
            this.gbServerProperties.TabIndex = 16;
            this.gbServerProperties.TabStop = false;
            this.gbServerProperties.Text = "Selected Server Properties";
            // 
            // ConnectToServerClassApiDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 602);
            this.Controls.Add(this.gbServerProperties);
            this.Controls.Add(this.gbServerList);
            this.Controls.Add(this.gbNewServer);
            this.Controls.Add(this.btnNewServer);
            this.Controls.Add(this.btnRefresh);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConnectToServerClassApiDlg";
            this.Text = "Xi Server List";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormIsClosing);
            this.Shown += new System.EventHandler(this.ConnectToServerClassApiDlg_Shown);
            this.cmsServers.ResumeLayout(false);
            this.gbNewServer.ResumeLayout(false);
            this.gbNewServer.PerformLayout();
            this.gbServerList.ResumeLayout(false);
            this.gbServerList.PerformLayout();
            this.gbServerProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
