using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
	using CounterMode = Calnoren.MAITransportClasses.CounterMode;
	internal class ConfigCTChannel : UserControl
	{
		//*******************************************************
		//Private fields
		//*******************************************************

		private bool isBasicUniversal = false;
		/// <summary>
		/// Holds a reference to Channelcardcontrol
		/// </summary>
		internal MAIPropertiesChannelCT m_Channel;
		/// <summary>
		/// Holds a reference to DevConfigs Updater
		/// </summary>
		private DeviceConfiguration m_MasterControl;
		/// <summary>
		/// Indicates if Internal Update is running and user changes should be ignored
		/// </summary>
		private bool m_bInternalUpdate = false;
		private IContainer components;
		private ComboBox comboBoxCounterMode;
		private FlowLayoutPanel flpSettings;
		private CheckBox checkBoxSyncToAD;
		private Panel pResolution;
		private Label label1;
		private Panel pResolutionFrequency;
		private Label label2;
		private Panel pResolutionIncTimeStamp;
		private Label label3;
		private Panel pSignalEdge;
		private Label label4;
		private Panel pImpulseDirection;
		private Label label5;
		private Panel pPresetValue;
		private Label label6;
		private Panel pHWResetMode;
		private Label label7;
		private ComboBox cbResolution;
		private ComboBox cbResolutionFrequency;
		private ComboBox cbResolutionIncTimeStamp;
		private ComboBox cbSignalEdge;
		internal ComboBox cbImpulseDirection;
		private NumericUpDown nudPresetValue;
		internal ComboBox cbHWRM;
		private Panel pHWResetEdge;
		private Label label8;
		internal ComboBox cbHWRE;
		private Panel pInterpolation;
		private Label label9;
		internal ComboBox cbInterpolation;
		private Panel pCompareBits;
		private NumericUpDown nudCompareBIts;
		private Label label10;
		private Panel pSoftwareReset;
		private CheckBox cbSoftreset;
		private Label label11;
		private Panel pEachPeriod;
		private CheckBox cbEachPeriod;
		private Label label12;
		private ChannelCaptions channelCaptions1;
		private UserScaling userScaling1;
		// Fuegt die moeglichen Countermodes der Combobox hinzu
		private void FillCombobox(UInt32 AIAvailableTypes)
		{
			comboBoxCounterMode.Items.Clear();
			if (MasterControl == null)
			{
				return;
			}
			isBasicUniversal = MasterControl.m_DeviceProperties.HasStandardBasicCardCounters;
			foreach (KeyValuePair<CounterMode, string> kvpItem in m_dictCounterModeNames)
			{
				uint id = (uint)kvpItem.Key;
				if ((AIAvailableTypes & id) == id)
				{
					comboBoxCounterMode.Items.Add(kvpItem.Value);
				}
			}
		}
		// Fuellt die DicionaryKeys der m_dictCounterModeNames = ModeText mit EnumCounterModes
		private void GetCounterModeNames()
		{
			m_dictCounterModeNames.Add(CounterMode.UpDown, Resources.ResourceStrings.CTTypes_Updown);
			m_dictCounterModeNames.Add(CounterMode.Pulswidth, Resources.ResourceStrings.CTTypes_Pulswidth);
			m_dictCounterModeNames.Add(CounterMode.Period, Resources.ResourceStrings.CTTypes_Period);
			m_dictCounterModeNames.Add(CounterMode.Incremental, Resources.ResourceStrings.CTTypes_Incremental);
			m_dictCounterModeNames.Add(CounterMode.IncExtTime, Resources.ResourceStrings.CTTypes_IncExtTimestamp);
			m_dictCounterModeNames.Add(CounterMode.IncExtFlow, Resources.ResourceStrings.CTTypes_IncExtFlowrate);
			m_dictCounterModeNames.Add(CounterMode.Impulse, Resources.ResourceStrings.CTTypes_Impulse);
			m_dictCounterModeNames.Add(CounterMode.Frequency, Resources.ResourceStrings.CTTypes_Frequency);
			m_dictCounterModeNames.Add(CounterMode.AudioCardTTL, Resources.ResourceStrings.CTTypes_AudioCardTTL);
		}
		// Gibt den CountermodeEnum zum selektierten Countermodestring zurueck
		private CounterMode GetSelectedCounterMode()
		{
			foreach (KeyValuePair<CounterMode, string> kvpItem in m_dictCounterModeNames)
			{
				if (kvpItem.Value.Equals(comboBoxCounterMode.SelectedItem.ToString()))
				{
					return kvpItem.Key;
				}
			}
			throw new Exception("comboboxbroken");
		}
		//Property deren Wert anzeigt ob das Device einen CounterEndpoint hat
		internal bool m_DeviceHasCTEndpoint = true;
		//Dictionary mit CounterMode - String Zuordnung
		internal Dictionary<CounterMode, string> m_dictCounterModeNames = new Dictionary<CounterMode, string>();

		// Erzeugt ein ConfigCTChannel Objekt
		internal ConfigCTChannel()
		{
			InitializeComponent();
			GetCounterModeNames();
			FillCombobox(UInt32.MaxValue);
		}

		internal void comboBox1_SelectedIndexChanged(Object sender, EventArgs e)
		{
			try
			{
				CounterMode newCM = GetSelectedCounterMode();
				int chanIndex = MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0];
				MasterControl.m_DeviceSettings.CT_ChannelList[chanIndex].Countermode = newCM;
				if (isBasicUniversal && (chanIndex == 1) && (newCM == CounterMode.Incremental))
				{
					MasterControl.m_ListviewChannelPanel.lvChannelList.Items[0].Checked = false;
				}
				if (!MasterControl.m_DeviceProperties.HasCTScanlist)
				{
					checkBoxSyncToAD.Checked = true;
				}
				checkBoxSyncToAD.Enabled = MasterControl.m_DeviceProperties.HasCTScanlist;
				EnableParameterControls(newCM);
				WriteToDevConfigs();
			}
			catch
			{
			}
		}

		private void EnableParameterControls(CounterMode newCM)
		{
			uint CMParameterCode = MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].CTTypesParameters[CounterModeToInt(newCM)];

			pResolution.Visible = (CMParameterCode & (1 << 0)) == (1 << 0);
			MAIPropertiesChannelCTParameter param1 = GetParamBounds(MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].CTParameterBoundaries, (int)CounterParameter.RESOLUTION);
			if (param1.MinValue == param1.MaxValue)
			{
				pResolution.Visible = false;
			}
			pCompareBits.Visible = (CMParameterCode & (1 << 1)) == (1 << 1);
			MAIPropertiesChannelCTParameter param2 = GetParamBounds(MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].CTParameterBoundaries, (int)CounterParameter.COMPAREBITWIDTH);
			nudCompareBIts.Minimum = (decimal)param2.MinValue;
			nudCompareBIts.Maximum = (decimal)param2.MaxValue;
			nudCompareBIts.Value = (decimal)param2.MaxValue;
			if (param2.MinValue == param2.MaxValue)
			{
				pCompareBits.Visible = false;
			}
			pPresetValue.Visible = (CMParameterCode & (1 << 2)) == (1 << 2);
			pImpulseDirection.Visible = (CMParameterCode & (1 << 3)) == (1 << 3);
			pSignalEdge.Visible = (CMParameterCode & (1 << 4)) == (1 << 4);
			pEachPeriod.Visible = (CMParameterCode & (1 << 5)) == (1 << 5);
			pSoftwareReset.Visible = (CMParameterCode & (1 << 6)) == (1 << 6);
			pHWResetMode.Visible = (CMParameterCode & (1 << 7)) == (1 << 7);
			pHWResetEdge.Visible = (CMParameterCode & (1 << 8)) == (1 << 8);
			pInterpolation.Visible = (CMParameterCode & (1 << 9)) == (1 << 9);
			pResolutionFrequency.Visible = (CMParameterCode & (1 << 10)) == (1 << 10);

			MAIPropertiesChannelCTParameter paramb10 = GetParamBounds(MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].CTParameterBoundaries, (int)CounterParameter.RESOLUTIONFREQUENCY);
			if (paramb10 == null)
			{
				pResolutionFrequency.Visible = false;
			}
			else if (paramb10.MinValue == paramb10.MaxValue)
			{
				pResolutionFrequency.Visible = false;
			}
			pResolutionIncTimeStamp.Visible = (CMParameterCode & (1 << 11)) == (1 << 11);
		}

		private MAIPropertiesChannelCTParameter GetParamBounds(List<MAIPropertiesChannelCTParameter> AIParameterList, int AITypeID)
		{
			for (int i = 0; i < AIParameterList.Count; i++)
			{
				if (AIParameterList[i].TypeID == AITypeID)
				{
					return AIParameterList[i];
				}
			}
			return null;
		}

		private int CounterModeToInt(CounterMode newCM)
		{
			int ivalue = (int)newCM;
			for (int i = 0; i < 32; i++)
			{
				int mask = 1 << i;
				if ((mask & ivalue) != 0)
				{
					return i;
				}
			}
			return -1;
		}

		private int GetSelectedChannelsMode()
		{
			if (m_bInternalUpdate) { return -1; }
			if (!this.Enabled) { return -1; }
			if (MasterControl == null)
			{
				return -1;
			}
			if (MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices.Length < 1)
			{
				return -1;
			}
			MAISettingsChannelCT firstValues = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices[0]];
			foreach (int listVItemIndex in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
			{
				if (MasterControl.m_DeviceSettings.CT_ChannelList[listVItemIndex].Countermode != firstValues.Countermode)
				{
					return -1;
				}
			}
			return (int)firstValues.Countermode;
		}

		internal DeviceConfiguration MasterControl
		{
			get
			{
				return m_MasterControl;
			}
			set
			{
				m_MasterControl = value;
				channelCaptions1.MasterControl = m_MasterControl;
				userScaling1.MasterControl = m_MasterControl;
			}
		}

		internal void WriteToDevConfigs()
		{
			if (m_bInternalUpdate) { return; }
			if (!this.Enabled) { return; }
			if (MasterControl == null)
			{
				return;
			}
			foreach (int listVIndex in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
			{
				MAISettingsChannelCT currSet = MasterControl.m_DeviceSettings.CT_ChannelList[listVIndex];
				currSet.SyncToADChannels = checkBoxSyncToAD.Checked;
				if (comboBoxCounterMode.SelectedIndex > -1)
				{
					MasterControl.m_DeviceSettings.CT_ChannelList[listVIndex].Countermode = this.GetSelectedCounterMode();
					currSet.SyncToADChannels = this.checkBoxSyncToAD.Checked;
					foreach (MAISettingsChannelCTParameter paramSet in MasterControl.m_DeviceSettings.CT_ChannelList[listVIndex].Parameters)
					{
						switch (paramSet.TypeID)
						{
							case (int)CounterParameter.RESOLUTION:
								paramSet.Value = (uint)this.cbResolution.SelectedIndex;
								break;
							case (int)CounterParameter.COMPAREBITWIDTH:
								paramSet.Value = (uint)this.nudCompareBIts.Value;
								break;
							case (int)CounterParameter.PRESETVALUE:
								paramSet.Value = (uint)this.nudPresetValue.Value;
								break;
							case (int)CounterParameter.IMPULSEDIRECTION:
								paramSet.Value = (uint)this.cbImpulseDirection.SelectedIndex;
								break;
							case (int)CounterParameter.SIGNALEDGE:
								paramSet.Value = (uint)this.cbSignalEdge.SelectedIndex;
								break;
							case (int)CounterParameter.EACHPERIOD:
								paramSet.Value = 0;
								if (this.cbEachPeriod.Checked)
								{
									paramSet.Value = 1;
								} break;
							case (int)CounterParameter.SOFTWARERESET:
								paramSet.Value = 0;
								if (this.cbSoftreset.Checked)
								{
									paramSet.Value = 1;
								} break;
							case (int)CounterParameter.HARDWARERESETMODE:
								paramSet.Value = (uint)this.cbHWRM.SelectedIndex;
								break;
							case (int)CounterParameter.HARDWARERESETEDGE:
								paramSet.Value = (uint)this.cbHWRE.SelectedIndex;
								break;
							case (int)CounterParameter.INCREMENTINTERPOLATION:
								paramSet.Value = (uint)this.cbInterpolation.SelectedIndex;
								break;
							case (int)CounterParameter.RESOLUTIONFREQUENCY:
								paramSet.Value = (uint)this.cbResolutionFrequency.SelectedIndex;
								break;
							case (int)CounterParameter.RESOLUTIONINCTIMESTAMP:
								paramSet.Value = (uint)this.cbResolutionIncTimeStamp.SelectedIndex;
								break;
							default:
								break;
						}
					}
				}
			}
		}

		internal void SetStateFromPropertiesAndConfigs()
		{
			this.Enabled = (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count > 0);
			if (!this.Enabled) { return; }
			channelCaptions1.SetStateFromPropertiesAndConfigs();
			userScaling1.SetStateFromPropertiesAndConfigs();
			m_bInternalUpdate = true;
			try
			{
				MAISettingsChannelCT chanSet1 = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
				MAIPropertiesChannelCT chanProp1 = MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
				bool differentCounterModes = false;
				UInt32 allCounterTypes = chanProp1.CounterType;
				for (int i = 1; i < MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count; i++)
				{
					MAISettingsChannelCT chanSet1Next = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i]];
					MAIPropertiesChannelCT chanProp1Next = MasterControl.m_DeviceProperties.CTChannels[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i]];
					differentCounterModes |= (chanSet1.Countermode != chanSet1Next.Countermode);
					allCounterTypes &= chanProp1Next.CounterType;
				}
				FillCombobox(allCounterTypes);
				comboBoxCounterMode.SelectedIndex = -1; //unbedingt
				if (!differentCounterModes)
				{
					for (int i = 0; i < comboBoxCounterMode.Items.Count; i++)
					{
						try
						{
							if (comboBoxCounterMode.Items[i].ToString().Equals(m_dictCounterModeNames[chanSet1.Countermode]))
							{
								comboBoxCounterMode.SelectedIndex = i;
							}
						}
						catch
						{
						}
					}
					if (comboBoxCounterMode.SelectedIndex == -1)
					{
						if (MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count == 1)
						{
							comboBoxCounterMode.SelectedIndex = 0;
						}
					}
					checkBoxSyncToAD.Checked = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]].SyncToADChannels;
					AddMissingParametersToSetting(chanSet1, chanProp1);

					foreach (MAISettingsChannelCTParameter paramSet in chanSet1.Parameters)
					{
						switch (paramSet.TypeID)
						{
							case (int)CounterParameter.RESOLUTION:
								cbResolution.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.COMPAREBITWIDTH:
								nudCompareBIts.Value = (int)paramSet.Value;
								break;
							case (int)CounterParameter.PRESETVALUE:
								nudPresetValue.Value = (int)paramSet.Value;
								break;
							case (int)CounterParameter.IMPULSEDIRECTION:
								cbImpulseDirection.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.SIGNALEDGE:
								cbSignalEdge.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.EACHPERIOD:
								cbEachPeriod.Checked = (paramSet.Value != (uint)0);
								break;
							case (int)CounterParameter.SOFTWARERESET:
								cbSoftreset.Checked = (paramSet.Value != (uint)0);
								break;
							case (int)CounterParameter.HARDWARERESETMODE:
								cbHWRM.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.HARDWARERESETEDGE:
								cbHWRE.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.INCREMENTINTERPOLATION:
								cbInterpolation.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.RESOLUTIONFREQUENCY:
								cbResolutionFrequency.SelectedIndex = (int)paramSet.Value;
								break;
							case (int)CounterParameter.RESOLUTIONINCTIMESTAMP:
								cbResolutionIncTimeStamp.SelectedIndex = (int)paramSet.Value;
								break;
							default:
								break;
						}
					}
				}
			}
			finally
			{
				m_bInternalUpdate = false;
			}
		}

		private void AddMissingParametersToSetting(MAISettingsChannelCT chanSet1, MAIPropertiesChannelCT chanProp1)
		{
			foreach (MAIPropertiesChannelCTParameter item in chanProp1.CTParameterBoundaries)
			{
				if (!ContainsSettingForParam(chanSet1, item.TypeID))
				{
					MAISettingsChannelCTParameter newParam = new MAISettingsChannelCTParameter();
					newParam.TypeID = item.TypeID;
					switch (item.TypeID)
					{
						case (int)CounterParameter.COMPAREBITWIDTH:
							newParam.Value = item.MaxValue;
							break;
						case (int)CounterParameter.PRESETVALUE:
							newParam.Value = 7;
							break;
						default:
							newParam.Value = item.MinValue;
							break;
					}
					chanSet1.Parameters.Add(newParam);
				}
			}
		}

		private bool ContainsSettingForParam(MAISettingsChannelCT chanSet1, uint AITypeID)
		{
			if (chanSet1.Parameters == null)
			{
				chanSet1.Parameters = new List<MAISettingsChannelCTParameter>();
			}
			foreach (MAISettingsChannelCTParameter item in chanSet1.Parameters)
			{
				if (item.TypeID == AITypeID)
				{
					return true;
				}
			}
			return false;
		}

		private void checkBoxSyncToAD_CheckedChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbEachPeriod_CheckedChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbSoftreset_CheckedChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void nudCompareBIts_ValueChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbInterpolation_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbHWRE_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbHWRM_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void nudPresetValue_ValueChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbImpulseDirection_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbSignalEdge_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbResolutionIncTimeStamp_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbResolutionFrequency_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
		{
			WriteToDevConfigs();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.comboBoxCounterMode = new System.Windows.Forms.ComboBox();
			this.flpSettings = new System.Windows.Forms.FlowLayoutPanel();
			this.pResolution = new System.Windows.Forms.Panel();
			this.cbResolution = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pResolutionFrequency = new System.Windows.Forms.Panel();
			this.cbResolutionFrequency = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pResolutionIncTimeStamp = new System.Windows.Forms.Panel();
			this.cbResolutionIncTimeStamp = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.pSignalEdge = new System.Windows.Forms.Panel();
			this.cbSignalEdge = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.pImpulseDirection = new System.Windows.Forms.Panel();
			this.cbImpulseDirection = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.pPresetValue = new System.Windows.Forms.Panel();
			this.nudPresetValue = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.pHWResetMode = new System.Windows.Forms.Panel();
			this.cbHWRM = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.pHWResetEdge = new System.Windows.Forms.Panel();
			this.cbHWRE = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.pInterpolation = new System.Windows.Forms.Panel();
			this.cbInterpolation = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.pCompareBits = new System.Windows.Forms.Panel();
			this.nudCompareBIts = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.pSoftwareReset = new System.Windows.Forms.Panel();
			this.cbSoftreset = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.pEachPeriod = new System.Windows.Forms.Panel();
			this.cbEachPeriod = new System.Windows.Forms.CheckBox();
			this.label12 = new System.Windows.Forms.Label();
			this.channelCaptions1 = new ChannelCaptions();
			this.userScaling1 = new UserScaling();
			this.checkBoxSyncToAD = new System.Windows.Forms.CheckBox();
			this.flpSettings.SuspendLayout();
			this.pResolution.SuspendLayout();
			this.pResolutionFrequency.SuspendLayout();
			this.pResolutionIncTimeStamp.SuspendLayout();
			this.pSignalEdge.SuspendLayout();
			this.pImpulseDirection.SuspendLayout();
			this.pPresetValue.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPresetValue)).BeginInit();
			this.pHWResetMode.SuspendLayout();
			this.pHWResetEdge.SuspendLayout();
			this.pInterpolation.SuspendLayout();
			this.pCompareBits.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCompareBIts)).BeginInit();
			this.pSoftwareReset.SuspendLayout();
			this.pEachPeriod.SuspendLayout();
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
			this.flpSettings.Controls.Add(this.pResolution);
			this.flpSettings.Controls.Add(this.pResolutionFrequency);
			this.flpSettings.Controls.Add(this.pResolutionIncTimeStamp);
			this.flpSettings.Controls.Add(this.pSignalEdge);
			this.flpSettings.Controls.Add(this.pImpulseDirection);
			this.flpSettings.Controls.Add(this.pPresetValue);
			this.flpSettings.Controls.Add(this.pHWResetMode);
			this.flpSettings.Controls.Add(this.pHWResetEdge);
			this.flpSettings.Controls.Add(this.pInterpolation);
			this.flpSettings.Controls.Add(this.pCompareBits);
			this.flpSettings.Controls.Add(this.pSoftwareReset);
			this.flpSettings.Controls.Add(this.pEachPeriod);
			this.flpSettings.Controls.Add(this.channelCaptions1);
			this.flpSettings.Controls.Add(this.userScaling1);
			this.flpSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flpSettings.Location = new System.Drawing.Point(24, 50);
			this.flpSettings.Name = "flpSettings";
			this.flpSettings.Size = new System.Drawing.Size(305, 453);
			this.flpSettings.TabIndex = 5;
			this.flpSettings.WrapContents = false;
			// 
			// pResolution
			// 
			this.pResolution.Controls.Add(this.cbResolution);
			this.pResolution.Controls.Add(this.label1);
			this.pResolution.Location = new System.Drawing.Point(3, 3);
			this.pResolution.Name = "pResolution";
			this.pResolution.Size = new System.Drawing.Size(281, 24);
			this.pResolution.TabIndex = 0;
			// 
			// cbResolution
			// 
			this.cbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolution.FormattingEnabled = true;
			this.cbResolution.Items.AddRange(new object[] {
			"100 ns",
			"<20 ns "});
			this.cbResolution.Location = new System.Drawing.Point(132, 2);
			this.cbResolution.Name = "cbResolution";
			this.cbResolution.Size = new System.Drawing.Size(133, 21);
			this.cbResolution.TabIndex = 17;
			this.cbResolution.SelectedIndexChanged += new System.EventHandler(this.cbResolution_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Resolution";
			// 
			// pResolutionFrequency
			// 
			this.pResolutionFrequency.Controls.Add(this.cbResolutionFrequency);
			this.pResolutionFrequency.Controls.Add(this.label2);
			this.pResolutionFrequency.Location = new System.Drawing.Point(3, 33);
			this.pResolutionFrequency.Name = "pResolutionFrequency";
			this.pResolutionFrequency.Size = new System.Drawing.Size(281, 24);
			this.pResolutionFrequency.TabIndex = 1;
			// 
			// cbResolutionFrequency
			// 
			this.cbResolutionFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolutionFrequency.FormattingEnabled = true;
			this.cbResolutionFrequency.Items.AddRange(new object[] {
			"   1 Hz",
			"  10 Hz",
			" 100 Hz",
			"1000 Hz"});
			this.cbResolutionFrequency.Location = new System.Drawing.Point(132, 2);
			this.cbResolutionFrequency.Name = "cbResolutionFrequency";
			this.cbResolutionFrequency.Size = new System.Drawing.Size(133, 21);
			this.cbResolutionFrequency.TabIndex = 17;
			this.cbResolutionFrequency.SelectedIndexChanged += new System.EventHandler(this.cbResolutionFrequency_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Resolution";
			// 
			// pResolutionIncTimeStamp
			// 
			this.pResolutionIncTimeStamp.Controls.Add(this.cbResolutionIncTimeStamp);
			this.pResolutionIncTimeStamp.Controls.Add(this.label3);
			this.pResolutionIncTimeStamp.Location = new System.Drawing.Point(3, 63);
			this.pResolutionIncTimeStamp.Name = "pResolutionIncTimeStamp";
			this.pResolutionIncTimeStamp.Size = new System.Drawing.Size(281, 24);
			this.pResolutionIncTimeStamp.TabIndex = 2;
			// 
			// cbResolutionIncTimeStamp
			// 
			this.cbResolutionIncTimeStamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolutionIncTimeStamp.FormattingEnabled = true;
			this.cbResolutionIncTimeStamp.Items.AddRange(new object[] {
			"1 ms",
			"100 ms"});
			this.cbResolutionIncTimeStamp.Location = new System.Drawing.Point(132, 2);
			this.cbResolutionIncTimeStamp.Name = "cbResolutionIncTimeStamp";
			this.cbResolutionIncTimeStamp.Size = new System.Drawing.Size(133, 21);
			this.cbResolutionIncTimeStamp.TabIndex = 17;
			this.cbResolutionIncTimeStamp.SelectedIndexChanged += new System.EventHandler(this.cbResolutionIncTimeStamp_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Resolution";
			// 
			// pSignalEdge
			// 
			this.pSignalEdge.Controls.Add(this.cbSignalEdge);
			this.pSignalEdge.Controls.Add(this.label4);
			this.pSignalEdge.Location = new System.Drawing.Point(3, 93);
			this.pSignalEdge.Name = "pSignalEdge";
			this.pSignalEdge.Size = new System.Drawing.Size(281, 24);
			this.pSignalEdge.TabIndex = 3;
			// 
			// cbSignalEdge
			// 
			this.cbSignalEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSignalEdge.FormattingEnabled = true;
			this.cbSignalEdge.Items.AddRange(new object[] {
			"steigend",
			"fallend"});
			this.cbSignalEdge.Location = new System.Drawing.Point(132, 2);
			this.cbSignalEdge.Name = "cbSignalEdge";
			this.cbSignalEdge.Size = new System.Drawing.Size(133, 21);
			this.cbSignalEdge.TabIndex = 29;
			this.cbSignalEdge.SelectedIndexChanged += new System.EventHandler(this.cbSignalEdge_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(7, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(61, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "SignalEdge";
			// 
			// pImpulseDirection
			// 
			this.pImpulseDirection.Controls.Add(this.cbImpulseDirection);
			this.pImpulseDirection.Controls.Add(this.label5);
			this.pImpulseDirection.Location = new System.Drawing.Point(3, 123);
			this.pImpulseDirection.Name = "pImpulseDirection";
			this.pImpulseDirection.Size = new System.Drawing.Size(281, 24);
			this.pImpulseDirection.TabIndex = 4;
			// 
			// cbImpulseDirection
			// 
			this.cbImpulseDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImpulseDirection.FormattingEnabled = true;
			this.cbImpulseDirection.Items.AddRange(new object[] {
			"steigend",
			"fallend"});
			this.cbImpulseDirection.Location = new System.Drawing.Point(132, 2);
			this.cbImpulseDirection.Name = "cbImpulseDirection";
			this.cbImpulseDirection.Size = new System.Drawing.Size(133, 21);
			this.cbImpulseDirection.TabIndex = 11;
			this.cbImpulseDirection.SelectedIndexChanged += new System.EventHandler(this.cbImpulseDirection_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(7, 6);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(85, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "ImpulseDirection";
			// 
			// pPresetValue
			// 
			this.pPresetValue.Controls.Add(this.nudPresetValue);
			this.pPresetValue.Controls.Add(this.label6);
			this.pPresetValue.Location = new System.Drawing.Point(3, 153);
			this.pPresetValue.Name = "pPresetValue";
			this.pPresetValue.Size = new System.Drawing.Size(281, 24);
			this.pPresetValue.TabIndex = 5;
			// 
			// nudPresetValue
			// 
			this.nudPresetValue.Location = new System.Drawing.Point(132, 2);
			this.nudPresetValue.Maximum = new decimal(new int[] {
			-1,
			0,
			0,
			0});
			this.nudPresetValue.Name = "nudPresetValue";
			this.nudPresetValue.Size = new System.Drawing.Size(133, 20);
			this.nudPresetValue.TabIndex = 8;
			this.nudPresetValue.ValueChanged += new System.EventHandler(this.nudPresetValue_ValueChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(7, 6);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(67, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Preset Value";
			// 
			// pHWResetMode
			// 
			this.pHWResetMode.Controls.Add(this.cbHWRM);
			this.pHWResetMode.Controls.Add(this.label7);
			this.pHWResetMode.Location = new System.Drawing.Point(3, 183);
			this.pHWResetMode.Name = "pHWResetMode";
			this.pHWResetMode.Size = new System.Drawing.Size(281, 24);
			this.pHWResetMode.TabIndex = 6;
			// 
			// cbHWRM
			// 
			this.cbHWRM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbHWRM.FormattingEnabled = true;
			this.cbHWRM.Items.AddRange(new object[] {
			"Kein",
			"Level        ",
			"LevelExtended",
			"Edge   \t     "});
			this.cbHWRM.Location = new System.Drawing.Point(132, 2);
			this.cbHWRM.Name = "cbHWRM";
			this.cbHWRM.Size = new System.Drawing.Size(133, 21);
			this.cbHWRM.TabIndex = 23;
			this.cbHWRM.SelectedIndexChanged += new System.EventHandler(this.cbHWRM_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(7, 6);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(111, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "HardwareReset Mode";
			// 
			// pHWResetEdge
			// 
			this.pHWResetEdge.Controls.Add(this.cbHWRE);
			this.pHWResetEdge.Controls.Add(this.label8);
			this.pHWResetEdge.Location = new System.Drawing.Point(3, 213);
			this.pHWResetEdge.Name = "pHWResetEdge";
			this.pHWResetEdge.Size = new System.Drawing.Size(281, 24);
			this.pHWResetEdge.TabIndex = 7;
			// 
			// cbHWRE
			// 
			this.cbHWRE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbHWRE.FormattingEnabled = true;
			this.cbHWRE.Items.AddRange(new object[] {
			"EdgeLevel",
			"Level"});
			this.cbHWRE.Location = new System.Drawing.Point(132, 2);
			this.cbHWRE.Name = "cbHWRE";
			this.cbHWRE.Size = new System.Drawing.Size(133, 21);
			this.cbHWRE.TabIndex = 25;
			this.cbHWRE.SelectedIndexChanged += new System.EventHandler(this.cbHWRE_SelectedIndexChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(7, 6);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(109, 13);
			this.label8.TabIndex = 0;
			this.label8.Text = "HardwareReset Edge";
			// 
			// pInterpolation
			// 
			this.pInterpolation.Controls.Add(this.cbInterpolation);
			this.pInterpolation.Controls.Add(this.label9);
			this.pInterpolation.Location = new System.Drawing.Point(3, 243);
			this.pInterpolation.Name = "pInterpolation";
			this.pInterpolation.Size = new System.Drawing.Size(281, 24);
			this.pInterpolation.TabIndex = 8;
			// 
			// cbInterpolation
			// 
			this.cbInterpolation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbInterpolation.FormattingEnabled = true;
			this.cbInterpolation.Items.AddRange(new object[] {
			"Keine",
			"x2",
			"x4",
			"x16"});
			this.cbInterpolation.Location = new System.Drawing.Point(132, 2);
			this.cbInterpolation.Name = "cbInterpolation";
			this.cbInterpolation.Size = new System.Drawing.Size(133, 21);
			this.cbInterpolation.TabIndex = 27;
			this.cbInterpolation.SelectedIndexChanged += new System.EventHandler(this.cbInterpolation_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(7, 6);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(65, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Interpolation";
			// 
			// pCompareBits
			// 
			this.pCompareBits.Controls.Add(this.nudCompareBIts);
			this.pCompareBits.Controls.Add(this.label10);
			this.pCompareBits.Location = new System.Drawing.Point(3, 273);
			this.pCompareBits.Name = "pCompareBits";
			this.pCompareBits.Size = new System.Drawing.Size(281, 24);
			this.pCompareBits.TabIndex = 9;
			// 
			// nudCompareBIts
			// 
			this.nudCompareBIts.Location = new System.Drawing.Point(132, 2);
			this.nudCompareBIts.Name = "nudCompareBIts";
			this.nudCompareBIts.Size = new System.Drawing.Size(133, 20);
			this.nudCompareBIts.TabIndex = 8;
			this.nudCompareBIts.ValueChanged += new System.EventHandler(this.nudCompareBIts_ValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(7, 6);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(69, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Compare Bits";
			// 
			// pSoftwareReset
			// 
			this.pSoftwareReset.Controls.Add(this.cbSoftreset);
			this.pSoftwareReset.Controls.Add(this.label11);
			this.pSoftwareReset.Location = new System.Drawing.Point(3, 303);
			this.pSoftwareReset.Name = "pSoftwareReset";
			this.pSoftwareReset.Size = new System.Drawing.Size(281, 24);
			this.pSoftwareReset.TabIndex = 10;
			// 
			// cbSoftreset
			// 
			this.cbSoftreset.AutoSize = true;
			this.cbSoftreset.Location = new System.Drawing.Point(132, 4);
			this.cbSoftreset.Name = "cbSoftreset";
			this.cbSoftreset.Size = new System.Drawing.Size(65, 17);
			this.cbSoftreset.TabIndex = 1;
			this.cbSoftreset.Text = "Enabled";
			this.cbSoftreset.UseVisualStyleBackColor = true;
			this.cbSoftreset.CheckedChanged += new System.EventHandler(this.cbSoftreset_CheckedChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(7, 6);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 13);
			this.label11.TabIndex = 0;
			this.label11.Text = "Software Reset";
			// 
			// pEachPeriod
			// 
			this.pEachPeriod.Controls.Add(this.cbEachPeriod);
			this.pEachPeriod.Controls.Add(this.label12);
			this.pEachPeriod.Location = new System.Drawing.Point(3, 333);
			this.pEachPeriod.Name = "pEachPeriod";
			this.pEachPeriod.Size = new System.Drawing.Size(281, 24);
			this.pEachPeriod.TabIndex = 11;
			// 
			// cbEachPeriod
			// 
			this.cbEachPeriod.AutoSize = true;
			this.cbEachPeriod.Location = new System.Drawing.Point(132, 4);
			this.cbEachPeriod.Name = "cbEachPeriod";
			this.cbEachPeriod.Size = new System.Drawing.Size(44, 17);
			this.cbEachPeriod.TabIndex = 1;
			this.cbEachPeriod.Text = "Yes";
			this.cbEachPeriod.UseVisualStyleBackColor = true;
			this.cbEachPeriod.CheckedChanged += new System.EventHandler(this.cbEachPeriod_CheckedChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(7, 6);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(65, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Each Period";
			// 
			// channelCaptions1
			// 
			this.channelCaptions1.Location = new System.Drawing.Point(3, 363);
			this.channelCaptions1.Name = "channelCaptions1";
			this.channelCaptions1.Size = new System.Drawing.Size(281, 37);
			this.channelCaptions1.TabIndex = 12;
			// 
			// userScaling1
			// 
			this.userScaling1.Location = new System.Drawing.Point(3, 406);
			this.userScaling1.Name = "userScaling1";
			this.userScaling1.Size = new System.Drawing.Size(281, 37);
			this.userScaling1.TabIndex = 13;
			// 
			// checkBoxSyncToAD
			// 
			this.checkBoxSyncToAD.AutoSize = true;
			this.checkBoxSyncToAD.Checked = true;
			this.checkBoxSyncToAD.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSyncToAD.Location = new System.Drawing.Point(249, 17);
			this.checkBoxSyncToAD.Name = "checkBoxSyncToAD";
			this.checkBoxSyncToAD.Size = new System.Drawing.Size(80, 17);
			this.checkBoxSyncToAD.TabIndex = 13;
			this.checkBoxSyncToAD.Text = "sync zu AD";
			this.checkBoxSyncToAD.UseVisualStyleBackColor = true;
			this.checkBoxSyncToAD.CheckedChanged += new System.EventHandler(this.checkBoxSyncToAD_CheckedChanged);
			// 
			// ConfigCTChannel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.checkBoxSyncToAD);
			this.Controls.Add(this.flpSettings);
			this.Controls.Add(this.comboBoxCounterMode);
			this.Name = "ConfigCTChannel";
			this.Size = new System.Drawing.Size(350, 520);
			this.flpSettings.ResumeLayout(false);
			this.pResolution.ResumeLayout(false);
			this.pResolution.PerformLayout();
			this.pResolutionFrequency.ResumeLayout(false);
			this.pResolutionFrequency.PerformLayout();
			this.pResolutionIncTimeStamp.ResumeLayout(false);
			this.pResolutionIncTimeStamp.PerformLayout();
			this.pSignalEdge.ResumeLayout(false);
			this.pSignalEdge.PerformLayout();
			this.pImpulseDirection.ResumeLayout(false);
			this.pImpulseDirection.PerformLayout();
			this.pPresetValue.ResumeLayout(false);
			this.pPresetValue.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPresetValue)).EndInit();
			this.pHWResetMode.ResumeLayout(false);
			this.pHWResetMode.PerformLayout();
			this.pHWResetEdge.ResumeLayout(false);
			this.pHWResetEdge.PerformLayout();
			this.pInterpolation.ResumeLayout(false);
			this.pInterpolation.PerformLayout();
			this.pCompareBits.ResumeLayout(false);
			this.pCompareBits.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCompareBIts)).EndInit();
			this.pSoftwareReset.ResumeLayout(false);
			this.pSoftwareReset.PerformLayout();
			this.pEachPeriod.ResumeLayout(false);
			this.pEachPeriod.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
