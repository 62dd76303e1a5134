/*
 * Panel that edits one output channel's name and unit. It holds the channel's properties object
 * and a ChannelCaptions editor, and hands its parent DeviceConfiguration on to that editor through
 * MasterControl. GetConfig builds a new channel settings entry from the editor's name and unit
 * boxes. MasterControl must be assigned before SetStateFromPropertiesAndConfigs is called, because
 * that method reads the parent's channel list through it.
 */
using System.Drawing;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    [System.Drawing.ToolboxBitmap(typeof(resfinder), "Calnoren.Controls.Resources.GoldUserConfigAD.bmp")]
    internal partial class ConfigDAChannel : System.Windows.Forms.UserControl
    {
        internal MAIPropertiesChannelDA m_Channel;

        public MAIPropertiesChannelDA MyProperties
        {
            get { return m_Channel; }
        }

        private DeviceConfiguration m_MasterControl;
        internal DeviceConfiguration MasterControl
        {
            get { return m_MasterControl; }
            set
            {
                m_MasterControl = value;
                // The captions editor gets the same parent, so both controls read the same
                // configuration.
                m_channelCaptions.MasterControl = value;
            }
        }

        internal ConfigDAChannel()
        {
            InitializeComponent();
        }

        internal ConfigDAChannel(MAIPropertiesChannelDA AIChannel)
            : this()
        {
            m_Channel = AIChannel;
        }

        internal void GetConfig(ref MAISettingsDevice ARConfig)
        {
            MAISettingsChannelDA c = new MAISettingsChannelDA();

            c.Name = m_channelCaptions.textBoxChannelName.Text;
            c.Unit = m_channelCaptions.textBoxChannelUnit.Text;

            // Every call appends a new entry, so calling it twice adds the channel twice.
            ARConfig.DA_ChannelList.Add(c);
        }

        internal void SetStateFromPropertiesAndConfigs()
        {
            // The panel is enabled only while at least one channel is selected in the parent's
            // list.
            this.Enabled = MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0;
            m_channelCaptions.SetStateFromPropertiesAndConfigs();
        }
    }

}
