namespace Calnoren.Controls
{
    internal class ConfigCTChannel : System.Windows.Forms.UserControl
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
     
        #region Von Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxCounterMode = new System.Windows.Forms.ComboBox();
            this.flpSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // comboBoxCounterMode
            // 
            this.comboBoxCounterMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCounterMode.FormattingEnabled = true;
            this.comboBoxCounterMode.Location = new System.Drawing.Point(24, 13);
            this.comboBoxCounterMode.Name = "comboBoxCounterMode";
            this.comboBoxCounterMode.Size = new System.Drawing.Size(219, 21);
            this.comboBoxCounterMode.TabIndex = 4;
            this.comboBoxCounterMode.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // flpSettings
            // 
            this.flpSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpSettings.Location = new System.Drawing.Point(24, 50);
            this.flpSettings.Name = "flpSettings";
            this.flpSettings.Size = new System.Drawing.Size(364, 313);
            this.flpSettings.TabIndex = 5;
            this.flpSettings.WrapContents = false;
            // 
            // ConfigCTChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpSettings);
            this.Controls.Add(this.comboBoxCounterMode);
            this.Name = "ConfigCTChannel";
            this.Size = new System.Drawing.Size(414, 386);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ComboBox comboBoxCounterMode;
        private System.Windows.Forms.FlowLayoutPanel flpSettings;
       
        #endregion
        #region Declarations

        internal Calnoren.MAITransportClasses.MAIPropertiesChannelCT m_Channel;
        private DeviceConfiguration m_MasterControl;
        private bool m_bInternalUpdate;

        CTTypeUpDown m_PanelUpDown = new CTTypeUpDown();
        CTTypePulsewidth m_PanelPulsewidth = new CTTypePulsewidth();
        CTTypePeriod m_PanelPeriod = new CTTypePeriod();
        CTTypeFrequency m_PanelFreqnency = new CTTypeFrequency();
        CTTypeImpulse m_PanelImpulse = new CTTypeImpulse();
        CTTypeIncremental m_PanelIncremantal = new CTTypeIncremental();
        CTTypeIncExtTime m_PanelIncExtTime = new CTTypeIncExtTime();
        CTTypeIncExtFlow m_PanelIncExtFlow = new CTTypeIncExtFlow();

        ChannelCaptions m_ChannelCaptions = new ChannelCaptions();
       
        bool m_bShowUnversalCT = true;
        bool m_bShowIncrementalCT = true;
        bool m_bShowIncrementalExtension = true;

        internal bool m_DeviceHasCTEndpoint = true;

        internal System.Collections.Generic.Dictionary<Calnoren.MAITransportClasses.CounterMode, string> m_dictCounterModeNames = new System.Collections.Generic.Dictionary<Calnoren.MAITransportClasses.CounterMode, string>();

        #endregion
        internal ConfigCTChannel()
        {
            InitializeComponent();

            this.flpSettings.Controls.Add(m_PanelUpDown);

            this.flpSettings.Controls.Add(m_PanelPulsewidth);

            this.flpSettings.Controls.Add(m_PanelPeriod);
       
            this.flpSettings.Controls.Add(m_PanelFreqnency);

            this.flpSettings.Controls.Add(m_PanelImpulse);

            this.flpSettings.Controls.Add(m_PanelIncremantal);

            this.flpSettings.Controls.Add(m_PanelIncExtTime);

            this.flpSettings.Controls.Add(m_PanelIncExtFlow);

            this.flpSettings.Controls.Add(m_ChannelCaptions);

            m_PanelUpDown.Visible = false;
            m_PanelPulsewidth.Visible = false;
            m_PanelPeriod.Visible = false;
            m_PanelFreqnency.Visible = false;
            m_PanelImpulse.Visible = false;
            m_PanelIncremantal.Visible = false;
            m_PanelIncExtTime.Visible = false;
            m_PanelIncExtFlow.Visible = false;

            FillCombobox();
            GetCounterModeNames();
        }
        private void FillCombobox()
        {
            this.comboBoxCounterMode.Items.Clear();

            if (m_bShowUnversalCT)
            {
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Updown);
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Pulswidth);
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Period);
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Frequency);
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Impulse);
            }
            if (m_bShowIncrementalCT)
            {
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Incremental);
            }
            if (m_bShowIncrementalExtension)
            {
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_IncExtTimestamp);
                this.comboBoxCounterMode.Items.Add(Calnoren.Controls.Resources.ResourceStrings.CTTypes_IncExtFlowrate);
            }
        }
        private void GetCounterModeNames()
        {
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.UpDown, Calnoren.Controls.Resources.ResourceStrings.CTTypes_Updown);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.PulseWidth, Calnoren.Controls.Resources.ResourceStrings.CTTypes_Pulswidth);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.Period, Calnoren.Controls.Resources.ResourceStrings.CTTypes_Period);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.IncrementalEncoder, Calnoren.Controls.Resources.ResourceStrings.CTTypes_Incremental);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.ExtendedIncremental, Calnoren.Controls.Resources.ResourceStrings.CTTypes_IncExtTimestamp);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.FlowMeter, Calnoren.Controls.Resources.ResourceStrings.CTTypes_IncExtFlowrate);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.Impulse, Calnoren.Controls.Resources.ResourceStrings.CTTypes_Impulse);
            this.m_dictCounterModeNames.Add(MAITransportClasses.CounterMode.Frequency, Calnoren.Controls.Resources.ResourceStrings.CTTypes_Frequency);
        }
        #region Events
        internal void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_PanelUpDown.Visible = false;
            m_PanelPulsewidth.Visible = false;
            m_PanelPeriod.Visible = false;
            m_PanelFreqnency.Visible = false;
            m_PanelImpulse.Visible = false;
            m_PanelIncremantal.Visible = false;
            m_PanelIncExtTime.Visible = false;
            m_PanelIncExtFlow.Visible = false;

            if (this.comboBoxCounterMode.SelectedIndex < 0) return;


            if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Updown))
            {
                m_PanelUpDown.Visible = true;
                //Write the updown changes directly to the configs
                WriteToDevConfigs(MAITransportClasses.CounterMode.UpDown);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Pulswidth))
            {
                this.m_PanelPulsewidth.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.PulseWidth);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Period))
            {
                this.m_PanelPeriod.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.Period);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Frequency))
            {
                this.m_PanelFreqnency.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.Frequency);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Impulse))
            {
                this.m_PanelImpulse.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.Impulse);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_Incremental))
            {
                this.m_PanelIncremantal.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.IncrementalEncoder);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_IncExtTimestamp))
            {
                this.m_PanelIncExtTime.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.ExtendedIncremental);
            }
            else if (this.comboBoxCounterMode.SelectedItem.ToString().Equals(Calnoren.Controls.Resources.ResourceStrings.CTTypes_IncExtFlowrate))
            {
                this.m_PanelIncExtFlow.Visible = true;
                WriteToDevConfigs(MAITransportClasses.CounterMode.FlowMeter);
            } 
        }

        private int GetSelectedChannelsMode()
        {
            if (m_bInternalUpdate) return -1;

            if (!this.Enabled) return -1;

            if (MasterControl == null) return -1;

            if (MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices.Length < 1) return -1;


            Calnoren.MAITransportClasses.MAISettingsChannelCT refSettings = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices[0]];

            foreach (int iIndex in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                if (MasterControl.m_DeviceSettings.CT_ChannelList[iIndex].Countermode != refSettings.Countermode)
                    return -1;
            }

            return (int)refSettings.Countermode;
        }


        #endregion
        #region Properties

        internal DeviceConfiguration MasterControl
        {
            get { return m_MasterControl; }
            set
            {
                m_MasterControl = value;
                m_PanelUpDown.MasterControl = value;
                m_PanelPulsewidth.MasterControl = value;
                m_PanelPeriod.MasterControl = value;
                m_PanelFreqnency.MasterControl = value;
                m_PanelImpulse.MasterControl = value;
                m_PanelIncremantal.MasterControl = value;
                m_PanelIncExtTime.MasterControl = value;
                m_PanelIncExtFlow.MasterControl = value;
                m_ChannelCaptions.MasterControl = value;
            }
        }

        #endregion
        #region Methods

        internal void WriteToDevConfigs(Calnoren.MAITransportClasses.CounterMode AICountermode)
        {
            if (m_bInternalUpdate) return;

            if (!this.Enabled) return;

            if (MasterControl == null) return;


            foreach (int iSelIndex in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                Calnoren.MAITransportClasses.MAISettingsChannelCT cfg = MasterControl.m_DeviceSettings.CT_ChannelList[iSelIndex];

                if (this.comboBoxCounterMode.SelectedIndex >= 0)
                    MasterControl.m_DeviceSettings.CT_ChannelList[iSelIndex].Countermode = AICountermode;
            }
        }

        internal void SetStateFromPropertiesAndConfigs()
        {
            this.Enabled = (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0);
            if (!this.Enabled) return;

            m_PanelUpDown.SetStateFromPropertiesAndConfigs();
            m_PanelPulsewidth.SetStateFromPropertiesAndConfigs();
            m_PanelPeriod.SetStateFromPropertiesAndConfigs();
            m_PanelFreqnency.SetStateFromPropertiesAndConfigs();
            m_PanelImpulse.SetStateFromPropertiesAndConfigs();
            m_PanelIncremantal.SetStateFromPropertiesAndConfigs();
            m_PanelIncExtTime.SetStateFromPropertiesAndConfigs();
            m_PanelIncExtFlow.SetStateFromPropertiesAndConfigs();
            m_ChannelCaptions.SetStateFromPropertiesAndConfigs();

            m_bInternalUpdate = true;
            try
            {
                Calnoren.MAITransportClasses.MAISettingsChannelCT settings = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                Calnoren.MAITransportClasses.MAIPropertiesChannelCT prop = MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];

                m_bShowUnversalCT = prop.IsUniversal;
                m_bShowIncrementalCT = prop.IsIncremental;
                m_bShowIncrementalExtension = prop.IsIncrementalExtension;

                bool bSettingDiffer = false;

                for (int i = 1; i < MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count; i++)
                {
                    Calnoren.MAITransportClasses.MAISettingsChannelCT settings2 = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i]];
                    Calnoren.MAITransportClasses.MAIPropertiesChannelCT prop2 = MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i]];

                    m_bShowUnversalCT &= prop2.IsUniversal;
                    m_bShowIncrementalCT &= prop2.IsIncremental;
                    m_bShowIncrementalExtension &= prop2.IsIncrementalExtension;

                    bSettingDiffer |= (settings.Countermode != settings2.Countermode); ;
                }

                m_PanelUpDown.Visible = false;
                m_PanelPulsewidth.Visible = false;
                m_PanelPeriod.Visible = false;
                m_PanelFreqnency.Visible = false;
                m_PanelImpulse.Visible = false;
                m_PanelIncremantal.Visible = false;
                m_PanelIncExtTime.Visible = false;
                m_PanelIncExtFlow.Visible = false;

                FillCombobox();
                this.comboBoxCounterMode.SelectedIndex = -1;

                if (!bSettingDiffer)
                {
                    for (int i = 0; i < this.comboBoxCounterMode.Items.Count; i++)
                    {
                        if (    this.comboBoxCounterMode.Items[i].ToString().Equals(m_dictCounterModeNames[settings.Countermode]))
                        {
                            this.comboBoxCounterMode.SelectedIndex = i;
                        }
                    }
                    if ((this.comboBoxCounterMode.SelectedIndex == -1) && (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count == 1))
                    {
                        m_bInternalUpdate = false;
                        this.comboBoxCounterMode.SelectedIndex = 0;
                    }
                }
            }
            finally
            {
                m_bInternalUpdate = false;
            }
        }
        #endregion
    }
}
