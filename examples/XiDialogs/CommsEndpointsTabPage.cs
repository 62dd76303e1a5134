/*
 * The example's host of PanelsForCommsEndpoints: the tab page tpCommsEndpoints with the callback
 * rate and keep alive skip count boxes and the endpoint list, with one group a contract in the
 * order the panel reads them (read, write, callback, poll). Each group is named by its contract,
 * and the five columns are the ones MakeLVI fills. Entering the page lists the endpoints, leaving
 * clears them, and ticking or unticking an endpoint opens or closes it.
 */
using System.Drawing;
using System.Windows.Forms;

using Xi.Client.Base.API;
using Xi.Client.CommonDialogs;
using Xi.Contracts;

namespace XiDialogs
{
    internal class CommsEndpointsTabPage : TabPage
    {
        private PanelsForCommsEndpoints _panels;
        private ComboBox cbCallbackRate;
        private ComboBox cbKeepAliveSkipCount;
        private ListView lvEndpointList;

        public CommsEndpointsTabPage(IXiContext iContext, IXiEndpointDiscovery iEndpointDiscovery)
        {
            InitializeComponent();
            _panels = new PanelsForCommsEndpoints(iContext, iEndpointDiscovery, cbCallbackRate, cbKeepAliveSkipCount, lvEndpointList);
            this.Enter += _panels.tpCommsEndpoints_Enter;
            this.Leave += _panels.tpCommsEndpoints_Leave;
            lvEndpointList.ItemCheck += _panels.lvEndpoint_Check;
            lvEndpointList.ItemChecked += _panels.lvEndpoint_Checked;
        }

        private void InitializeComponent()
        {
            Label lblCallbackRate = new Label();
            Label lblKeepAliveSkipCount = new Label();
            cbCallbackRate = new ComboBox();
            cbKeepAliveSkipCount = new ComboBox();
            lvEndpointList = new ListView();
            SuspendLayout();

            lblCallbackRate.AutoSize = true;
            lblCallbackRate.Location = new Point(6, 9);
            lblCallbackRate.Text = "Callback Rate (s)";

            cbCallbackRate.Location = new Point(110, 6);
            cbCallbackRate.Name = "cbCallbackRate";
            cbCallbackRate.Size = new Size(60, 21);
            cbCallbackRate.Items.AddRange(new object[] { "1", "5", "10", "30", "60" });

            lblKeepAliveSkipCount.AutoSize = true;
            lblKeepAliveSkipCount.Location = new Point(190, 9);
            lblKeepAliveSkipCount.Text = "Keep Alive Skip Count";

            cbKeepAliveSkipCount.Location = new Point(320, 6);
            cbKeepAliveSkipCount.Name = "cbKeepAliveSkipCount";
            cbKeepAliveSkipCount.Size = new Size(60, 21);
            cbKeepAliveSkipCount.Items.AddRange(new object[] { "0", "1", "2", "5", "10" });

            lvEndpointList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvEndpointList.CheckBoxes = true;
            lvEndpointList.Location = new Point(6, 33);
            lvEndpointList.Name = "lvEndpointList";
            lvEndpointList.Size = new Size(600, 300);
            lvEndpointList.View = View.Details;
            lvEndpointList.Columns.Add("Endpoint", 180);
            lvEndpointList.Columns.Add("Binding", 100);
            lvEndpointList.Columns.Add("Security", 70);
            lvEndpointList.Columns.Add("Address", 180);
            lvEndpointList.Columns.Add("Send Timeout (ms)", 70);
            lvEndpointList.Groups.Add(new ListViewGroup(typeof(IRead).Name, "Read Endpoints"));
            lvEndpointList.Groups.Add(new ListViewGroup(typeof(IWrite).Name, "Write Endpoints"));
            lvEndpointList.Groups.Add(new ListViewGroup(typeof(IRegisterForCallback).Name, "Callback Endpoints"));
            lvEndpointList.Groups.Add(new ListViewGroup(typeof(IPoll).Name, "Poll Endpoints"));

            Controls.Add(lblCallbackRate);
            Controls.Add(cbCallbackRate);
            Controls.Add(lblKeepAliveSkipCount);
            Controls.Add(cbKeepAliveSkipCount);
            Controls.Add(lvEndpointList);
            Name = "tpCommsEndpoints";
            Text = "Comms Endpoints";
            Size = new Size(612, 339);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
