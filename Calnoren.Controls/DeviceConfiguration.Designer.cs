using Calnoren.MAITransportClasses;
using System;

namespace Calnoren.Controls
{
    [System.Drawing.ToolboxBitmap(typeof(global::resfinder), "Calnoren.Controls.Resources.GoldUser.bmp")]
    public class DeviceConfiguration : System.Windows.Forms.UserControl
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

        #region Vom Komponentendesigner generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButtonDevice = new System.Windows.Forms.RadioButton();
            this.radioButtonTTL = new System.Windows.Forms.RadioButton();
            this.radioButtonCT = new System.Windows.Forms.RadioButton();
            this.radioButtonSSI = new System.Windows.Forms.RadioButton();
            this.radioButtonPWM = new System.Windows.Forms.RadioButton();
            this.radioButtonDA = new System.Windows.Forms.RadioButton();
            this.radioButtonAD = new System.Windows.Forms.RadioButton();
            this.groupBoxDetailPanel = new System.Windows.Forms.GroupBox();
            this.panelDetail = new System.Windows.Forms.Panel();
            this.m_ConfSampleRates = new Calnoren.Controls.ConfSampleRateGeneral();
            this.groupBoxDetailPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonDevice
            // 
            this.radioButtonDevice.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonDevice.Location = new System.Drawing.Point(3, 3);
            this.radioButtonDevice.Name = "radioButtonDevice";
            this.radioButtonDevice.Size = new System.Drawing.Size(79, 25);
            this.radioButtonDevice.TabIndex = 16;
            this.radioButtonDevice.TabStop = true;
            this.radioButtonDevice.Text = "General";
            this.radioButtonDevice.UseVisualStyleBackColor = true;
            // 
            // radioButtonTTL
            // 
            this.radioButtonTTL.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonTTL.Location = new System.Drawing.Point(3, 96);
            this.radioButtonTTL.Name = "radioButtonTTL";
            this.radioButtonTTL.Size = new System.Drawing.Size(79, 25);
            this.radioButtonTTL.TabIndex = 15;
            this.radioButtonTTL.TabStop = true;
            this.radioButtonTTL.Text = "TTL";
            this.radioButtonTTL.UseVisualStyleBackColor = true;
            this.radioButtonTTL.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonCT
            // 
            this.radioButtonCT.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonCT.Location = new System.Drawing.Point(3, 65);
            this.radioButtonCT.Name = "radioButtonCT";
            this.radioButtonCT.Size = new System.Drawing.Size(79, 25);
            this.radioButtonCT.TabIndex = 10;
            this.radioButtonCT.TabStop = true;
            this.radioButtonCT.Text = "CT";
            this.radioButtonCT.UseVisualStyleBackColor = true;
            this.radioButtonCT.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonSSI
            // 
            this.radioButtonSSI.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonSSI.Location = new System.Drawing.Point(3, 189);
            this.radioButtonSSI.Name = "radioButtonSSI";
            this.radioButtonSSI.Size = new System.Drawing.Size(79, 25);
            this.radioButtonSSI.TabIndex = 9;
            this.radioButtonSSI.TabStop = true;
            this.radioButtonSSI.Text = "SSI";
            this.radioButtonSSI.UseVisualStyleBackColor = true;
            this.radioButtonSSI.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonPWM
            // 
            this.radioButtonPWM.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonPWM.Location = new System.Drawing.Point(3, 158);
            this.radioButtonPWM.Name = "radioButtonPWM";
            this.radioButtonPWM.Size = new System.Drawing.Size(79, 25);
            this.radioButtonPWM.TabIndex = 6;
            this.radioButtonPWM.TabStop = true;
            this.radioButtonPWM.Text = "PWM";
            this.radioButtonPWM.UseVisualStyleBackColor = true;
            this.radioButtonPWM.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonDA
            // 
            this.radioButtonDA.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonDA.Location = new System.Drawing.Point(3, 127);
            this.radioButtonDA.Name = "radioButtonDA";
            this.radioButtonDA.Size = new System.Drawing.Size(79, 25);
            this.radioButtonDA.TabIndex = 8;
            this.radioButtonDA.TabStop = true;
            this.radioButtonDA.Text = "DA";
            this.radioButtonDA.UseVisualStyleBackColor = true;
            this.radioButtonDA.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButtonAD
            // 
            this.radioButtonAD.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonAD.Location = new System.Drawing.Point(3, 34);
            this.radioButtonAD.Name = "radioButtonAD";
            this.radioButtonAD.Size = new System.Drawing.Size(79, 25);
            this.radioButtonAD.TabIndex = 7;
            this.radioButtonAD.TabStop = true;
            this.radioButtonAD.Text = "AD";
            this.radioButtonAD.UseVisualStyleBackColor = true;
            this.radioButtonAD.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // groupBoxDetailPanel
            // 
            this.groupBoxDetailPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDetailPanel.Controls.Add(this.panelDetail);
            this.groupBoxDetailPanel.Location = new System.Drawing.Point(88, 3);
            this.groupBoxDetailPanel.Name = "groupBoxDetailPanel";
            this.groupBoxDetailPanel.Size = new System.Drawing.Size(560, 312);
            this.groupBoxDetailPanel.TabIndex = 18;
            this.groupBoxDetailPanel.TabStop = false;
            this.groupBoxDetailPanel.Text = "groupBox1";
            // 
            // panelDetail
            // 
            this.panelDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDetail.AutoScroll = true;
            this.panelDetail.AutoScrollMinSize = new System.Drawing.Size(400, 200);
            this.panelDetail.Location = new System.Drawing.Point(6, 19);
            this.panelDetail.Name = "panelDetail";
            this.panelDetail.Size = new System.Drawing.Size(548, 287);
            this.panelDetail.TabIndex = 0;
            // 
            // m_ConfSampleRates
            // 
            this.m_ConfSampleRates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ConfSampleRates.Location = new System.Drawing.Point(115, 315);
            this.m_ConfSampleRates.Name = "m_ConfSampleRates";
            this.m_ConfSampleRates.Size = new System.Drawing.Size(412, 77);
            this.m_ConfSampleRates.TabIndex = 17;
            // 
            // DeviceConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxDetailPanel);
            this.Controls.Add(this.m_ConfSampleRates);
            this.Controls.Add(this.radioButtonDevice);
            this.Controls.Add(this.radioButtonTTL);
            this.Controls.Add(this.radioButtonCT);
            this.Controls.Add(this.radioButtonSSI);
            this.Controls.Add(this.radioButtonAD);
            this.Controls.Add(this.radioButtonPWM);
            this.Controls.Add(this.radioButtonDA);
            this.Name = "DeviceConfiguration";
            this.Size = new System.Drawing.Size(651, 388);
            this.Load += new System.EventHandler(this.DeviceConfigurationControl_Load);
            this.groupBoxDetailPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

     

        #endregion

        internal System.Windows.Forms.RadioButton radioButtonTTL;
        internal System.Windows.Forms.RadioButton radioButtonCT;
        internal System.Windows.Forms.RadioButton radioButtonSSI;
        internal System.Windows.Forms.RadioButton radioButtonPWM;
        internal System.Windows.Forms.RadioButton radioButtonDA;
        internal System.Windows.Forms.RadioButton radioButtonAD;
        internal System.Windows.Forms.RadioButton radioButtonDevice;
        private System.Windows.Forms.GroupBox groupBoxDetailPanel;
        private System.Windows.Forms.Panel panelDetail;
        internal ConfSampleRateGeneral m_ConfSampleRates;

        #region ===================================== Definition F E L D E R  ===========================================
        // ======================================= Node Konfigurationen ==================================
        internal MAITransportClasses.MAISettingsDevice m_DeviceSettings = new MAITransportClasses.MAISettingsDevice();
        // ======================================= Node Properties ==================================
        internal MAITransportClasses.MAIPropertiesDevice m_DeviceProperties = null;
        // ================================ allg.interne Felder ==================================
        internal bool m_bBuildingList = false;
        #endregion

        #region ===================================== Definition Controls  ===========================================
        internal ConfigADChannel m_ADChannelPanel = new ConfigADChannel();
        internal ConfigCTChannel m_CTChannelPanel = new ConfigCTChannel();
        internal ConfigTTLChannel m_TTLChannelPanel = new ConfigTTLChannel();
        internal ConfigPWMChannel m_PWMChannelPanel = new ConfigPWMChannel();
        internal ConfigDAChannel m_DAChannelPanel = new ConfigDAChannel();
        internal ConfigMultiChannels m_ListviewChannelPanel = new ConfigMultiChannels();
        internal ConfigGeneral m_GeneralConfPanel = new ConfigGeneral();
        internal ConfigSSI m_SSIConfPanel = new ConfigSSI();
        #endregion

        public DeviceConfiguration()
        {
            InitializeComponent();
            this.m_ConfSampleRates.MasterControl = this;
            this.InitControls();
        }

        #region =============================== Detail Panels Management ==========================================

        internal DetailViewType GetDetailViewType()
        {
            if (radioButtonDevice.Checked)
            {
                return DetailViewType.General;
            }
            else if (radioButtonAD.Checked)
            {
                return DetailViewType.ADChannel;
            }
            else if (radioButtonCT.Checked)
            {
                return DetailViewType.CTChannel;
            }
            else if (radioButtonDA.Checked)
            {
                return DetailViewType.DAChannel;
            }
            else if (radioButtonTTL.Checked)
            {
                return DetailViewType.TTLChannel;
            }
            else if (radioButtonPWM.Checked)
            {
                return DetailViewType.PWMChannel;
            }
            else if (radioButtonSSI.Checked)
            {
                return DetailViewType.SSiController;
            }
            else
                return DetailViewType.General;
        }

        private void InitControls()
        {
            m_ADChannelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ADChannelPanel.MinimumSize = new System.Drawing.Size(366, 279);
            m_ADChannelPanel.MasterControl = this;
            m_CTChannelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_CTChannelPanel.MinimumSize = new System.Drawing.Size(366, 279);
            m_CTChannelPanel.MasterControl = this;
            m_TTLChannelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_TTLChannelPanel.MinimumSize = new System.Drawing.Size(366, 279);
            m_TTLChannelPanel.MasterControl = this;
            m_PWMChannelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_PWMChannelPanel.MinimumSize = new System.Drawing.Size(366, 279);
            m_PWMChannelPanel.MasterControl = this;
            m_DAChannelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_DAChannelPanel.MasterControl = this;
            m_ListviewChannelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ListviewChannelPanel.MasterControl = this;
            m_GeneralConfPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_GeneralConfPanel.MinimumSize = new System.Drawing.Size(390, 300);
            m_GeneralConfPanel.MasterControl = this;
            m_SSIConfPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_SSIConfPanel.MinimumSize = new System.Drawing.Size(366, 279);
            m_SSIConfPanel.MasterControl = this;
        }

        private void radioButtons_CheckedChanged(object sender, EventArgs e)
        {
            this.WriteToDevConfigs();
            this.InsertListViewItems();
            this.SetControlsVisibility();
        }

        private void WriteToDevConfigs()
        {
        }

        private void SetControlsVisibility()
        {
            this.m_bBuildingList = true;

            try
            {
                m_GeneralConfPanel.SetStateFromPropertiesAndConfigs();
                m_ConfSampleRates.SetStateFromPropertiesAndConfigs();
                m_ConfSampleRates.EnableBySelectedChannels();

                this.panelDetail.Controls.Clear();

                if (radioButtonDevice.Checked)
                {
                    this.panelDetail.Controls.Add(m_GeneralConfPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;
                    
                    this.groupBoxDetailPanel.Text = "Device";
                }

                // ====================================================================================
                if (radioButtonAD.Checked)
                {
                    m_ListviewChannelPanel.panelDetail.Controls.Clear();
                    m_ListviewChannelPanel.panelDetail.Controls.Add(this.m_ADChannelPanel);

                    this.panelDetail.Controls.Add(this.m_ListviewChannelPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;
                    
                    this.groupBoxDetailPanel.Text = "AD";
                }
                
                if (radioButtonCT.Checked)
                {
                    this.panelDetail.Controls.Add(this.m_ListviewChannelPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;

                    m_ListviewChannelPanel.panelDetail.Controls.Clear();
                    m_ListviewChannelPanel.panelDetail.Controls.Add(this.m_CTChannelPanel);
                    
                    this.groupBoxDetailPanel.Text = "CT";
                }

                // ====================================================================================
                if (radioButtonDA.Checked)
                {
                    this.panelDetail.Controls.Add(this.m_ListviewChannelPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;

                    m_ListviewChannelPanel.panelDetail.Controls.Clear();
                    m_ListviewChannelPanel.panelDetail.Controls.Add(this.m_DAChannelPanel);

                    this.groupBoxDetailPanel.Text = "DA";
                }

                // ====================================================================================
                if (radioButtonTTL.Checked)
                {
                    this.panelDetail.Controls.Add(this.m_ListviewChannelPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;

                    m_ListviewChannelPanel.panelDetail.Controls.Clear();
                    m_ListviewChannelPanel.panelDetail.Controls.Add(this.m_TTLChannelPanel);

                    this.groupBoxDetailPanel.Text = "TTL";
                }

                // ====================================================================================
                if (radioButtonPWM.Checked)
                {
                    this.panelDetail.Controls.Add(this.m_ListviewChannelPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;

                    m_ListviewChannelPanel.panelDetail.Controls.Clear();
                    m_ListviewChannelPanel.panelDetail.Controls.Add(this.m_PWMChannelPanel);

                    this.groupBoxDetailPanel.Text = "PWM";
                }

                // ====================================================================================
                if (radioButtonSSI.Checked)
                {
                    m_SSIConfPanel.ApplyProperties(m_DeviceProperties);
                    m_SSIConfPanel.SetStateFromPropertiesAndConfigs();
                    this.panelDetail.Controls.Add(this.m_SSIConfPanel);
                    this.panelDetail.AutoScrollMinSize = this.panelDetail.Controls[0].Size;
                    this.groupBoxDetailPanel.Text = "SSI";
                }
            }
            finally
            {
                this.m_bBuildingList = false;
            }
        }

        private void InsertListViewItems()
        {
            this.m_bBuildingList = true;

            try
            {
                m_ListviewChannelPanel.lvChannelList.Items.Clear();
                int nNoCh = 0;

                if (radioButtonAD.Checked)
                {
                    nNoCh = m_DeviceSettings.AD_ChannelList.Count;
                }
                if (radioButtonDA.Checked)
                {
                    nNoCh = m_DeviceSettings.DA_ChannelList.Count;
                }
                if (radioButtonCT.Checked)
                {
                    nNoCh = m_DeviceSettings.CT_ChannelList.Count;
                }
                if (radioButtonTTL.Checked)
                {
                    nNoCh = m_DeviceSettings.TTL_ChannelList.Count;
                }
                if (radioButtonPWM.Checked)
                {
                    nNoCh = m_DeviceSettings.PWM_ChannelList.Count;
                }

                for (int i = 0; i < nNoCh; ++i)
                {
                    string strCh = "  ";
                    if (i < 10)
                        strCh = "   ";

                    System.Windows.Forms.ListViewItem item = m_ListviewChannelPanel.lvChannelList.Items.Add(strCh + i.ToString());

                    if (radioButtonAD.Checked)
                    {
                        item.Checked = this.m_DeviceSettings.AD_ChannelList[i].Active;
                    }
                    if (radioButtonDA.Checked)
                    {
                        item.Checked = this.m_DeviceSettings.DA_ChannelList[i].Active;
                    }
                    if (radioButtonCT.Checked)
                    {
                        item.Checked = this.m_DeviceSettings.CT_ChannelList[i].Active;
                    }
                    if (radioButtonTTL.Checked)
                    {
                        item.Checked = this.m_DeviceSettings.TTL_ChannelList[i].Active;
                    }
                    if (radioButtonPWM.Checked)
                    {
                        item.Checked = this.m_DeviceSettings.PWM_ChannelList[i].Active;
                    }
                }

                if (m_ListviewChannelPanel.lvChannelList.Items.Count > 0)
                {
                    m_ListviewChannelPanel.lvChannelList.Items[0].Selected = true;
                }
            }
            finally
            {
                this.m_bBuildingList = false;
            }
        }

        #endregion
    

        #region ============================================= Funktions S e t u p  =======================================
        // ================================================================================================================

        internal void PropertiesUpdated()
        {
            this.radioButtonAD.Enabled = false;
            this.radioButtonDA.Enabled = false;
            this.radioButtonCT.Enabled = false;
            this.radioButtonTTL.Enabled = false;
            this.radioButtonPWM.Enabled = false;
            this.radioButtonSSI.Enabled = false;
            this.radioButtonDevice.Checked = true;

            if (this.m_DeviceProperties == null)
                return;

            // ermittle die DeviceSettings aus der Properties
            this.m_DeviceSettings = MAISettingsDevice.Create(this.m_DeviceProperties);

            this.m_GeneralConfPanel.SetStateFromPropertiesAndConfigs();

            if (this.m_DeviceProperties.ADChannels != null && this.m_DeviceProperties.ADChannels.Count > 0)
            {
                this.radioButtonAD.Enabled = true;
            }
            if (this.m_DeviceProperties.DAChannels != null && this.m_DeviceProperties.DAChannels.Count > 0)
            {
                this.radioButtonDA.Enabled = true;
            }
            if (this.m_DeviceProperties.TTLChannels != null && this.m_DeviceProperties.TTLChannels.Count > 0)
            {
                this.radioButtonTTL.Enabled = true;
            }
            if (this.m_DeviceProperties.CTChannels != null && this.m_DeviceProperties.CTChannels.Count > 0)
            {
                this.radioButtonCT.Enabled = true;
            }
            if (this.m_DeviceProperties.NumberOfPWMChannels != 0)
            {
                this.radioButtonPWM.Enabled = true;
            }

            this.radioButtonSSI.Enabled = this.m_DeviceProperties.HasSSIController;

            return;
        }
        #endregion
        
        #region  =============================================== Public Interface ============================================================

        public MAIPropertiesDevice DeviceProperties
        {
            get
            {
                return this.m_DeviceProperties;
            }
            set
            {
                this.m_DeviceProperties = value;

                if (this.m_DeviceProperties != null)
                {
                    this.PropertiesUpdated();
                }
            }
        }

        public MAISettingsDevice DeviceSettings
        {
            get
            {
                this.UpdateSettings();
                return m_DeviceSettings;
            }
            set
            {
                m_DeviceSettings = value;
                SettingsUpdated();
            }
        }
        private void UpdateSettings()
        {
        }
        private void SettingsUpdated()
        {
            this.InsertListViewItems();
            this.SetControlsVisibility();
            ButtonTexts();
        }

        public bool EnableAD
        {
            get { return this.radioButtonAD.Enabled; }
            set { radioButtonAD.Enabled = value;
            radioButtonDevice.Checked = true;
            }
        }
        public bool EnableDA
        {
            get { return this.radioButtonDA.Enabled; }
            set
            {
                radioButtonDA.Enabled = value;
                radioButtonDevice.Checked = true;
            }
        }
        public bool EnableCT
        {
            get { return this.radioButtonCT.Enabled; }
            set { radioButtonCT.Enabled = value;
            radioButtonDevice.Checked = true;
            }
        }
        public bool EnableTTL
        {
            get { return this.radioButtonTTL.Enabled; }
            set
            {
                radioButtonTTL.Enabled = value;
                radioButtonDevice.Checked = true;
            }
        }

        public bool EnablePWM
        {
            get { return this.radioButtonPWM.Enabled; }
            set { radioButtonPWM.Enabled = value;
            radioButtonDevice.Checked = true;
            }
        }

        public bool EnableSSI
        {
            get { return this.radioButtonSSI.Enabled; }
            set
            {
                radioButtonSSI.Enabled = value;
                radioButtonDevice.Checked = true;
            }
        }


        #endregion

        private void DeviceConfigurationControl_Load(object sender, EventArgs e)
        {
            this.radioButtonDevice.Checked = true;
            // PropertiesUpdated creates new settings; the ones the caller set are kept.
            MAISettingsDevice settings = this.m_DeviceSettings;
            this.PropertiesUpdated();
            this.m_DeviceSettings = settings;
            this.SetControlsVisibility();
            this.m_ConfSampleRates.EnableBySelectedChannels();
        }

        internal void ButtonTexts()
        {
            this.radioButtonAD.Text = "AD";
            this.radioButtonCT.Text = "CT";
            this.radioButtonTTL.Text = "TTL";
            this.radioButtonDA.Text = "DA";
            this.radioButtonPWM.Text = "PWM";


            if (m_DeviceSettings == null)
            {
                return;
            }


            if (m_DeviceSettings.AD_ChannelList != null)
            {
                int NoOfActiveChannels = 0;
                foreach (MAISettingsChannelAD o_Ch in m_DeviceSettings.AD_ChannelList)
                {
                    if (o_Ch.Active == true)
                    {
                        ++NoOfActiveChannels;
                    }
                }

                if (NoOfActiveChannels > 0)
                {
                    this.radioButtonAD.Text += " (" + NoOfActiveChannels.ToString() + ")";
                }
            }

            if (m_DeviceSettings.CT_ChannelList != null)
            {
                int NoOfActiveChannels = 0;
                foreach (MAISettingsChannelCT o_Ch in m_DeviceSettings.CT_ChannelList)
                {
                    if (o_Ch.Active == true)
                    {
                        ++NoOfActiveChannels;
                    }
                }

                if (NoOfActiveChannels > 0)
                {
                    this.radioButtonCT.Text += " (" + NoOfActiveChannels.ToString() + ")";
                }
            }

            if (m_DeviceSettings.TTL_ChannelList != null)
            {
                int NoOfActiveChannels = 0;
                foreach (MAISettingsChannelTTL o_Ch in m_DeviceSettings.TTL_ChannelList)
                {
                    if (o_Ch.Active == true)
                    {
                        ++NoOfActiveChannels;
                    }
                }

                if (NoOfActiveChannels > 0)
                {
                    this.radioButtonTTL.Text += " (" + NoOfActiveChannels.ToString() + ")";
                }
            }

            if (m_DeviceSettings.DA_ChannelList != null)
            {
                int NoOfActiveChannels = 0;
                foreach (MAISettingsChannelDA o_Ch in m_DeviceSettings.DA_ChannelList)
                {
                    if (o_Ch.Active == true)
                    {
                        ++NoOfActiveChannels;
                    }
                }

                if (NoOfActiveChannels > 0)
                {
                    this.radioButtonDA.Text += " (" + NoOfActiveChannels.ToString() + ")";
                }
            }

            if (m_DeviceSettings.PWM_ChannelList != null)
            {
                int NoOfActiveChannels = 0;
                foreach (MAISettingsChannelPWM o_Ch in m_DeviceSettings.PWM_ChannelList)
                {
                    if (o_Ch.Active == true)
                    {
                        ++NoOfActiveChannels;
                    }
                }

                if (NoOfActiveChannels > 0)
                {
                    this.radioButtonPWM.Text += " (" + NoOfActiveChannels.ToString() + ")";
                }
            }
            m_ConfSampleRates.EnableBySelectedChannels();
        }
    }
}
