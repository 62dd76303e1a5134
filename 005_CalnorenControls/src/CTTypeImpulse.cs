/*
 * Shows and edits the impulse counter settings of CT channel configs: preset value, impulse
 * direction, signal edge and sync to AD. GetConfig and ApplyConfig move values between one
 * MAISettingsChannelCT and the controls. SetStateFromPropertiesAndConfigs fills the controls from
 * every channel selected in the MasterControl list view, and leaves a control blank or
 * indeterminate where the channels disagree. Each change handler writes the edited value into
 * every channel listed in m_LastSelectedIndices. The shared m_bInternalUpdate flag stops the
 * handlers from writing back while the code itself sets the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    using CounterMode = Calnoren.MAITransportClasses.CounterMode;
    internal class CTTypeImpulse : CTTypeBase
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Its selected index, 0 or 1 over its two items, is stored directly as ImpulseDirection,
        /// and -1 shows that the selected channels differ.
        /// </summary>
        internal System.Windows.Forms.ComboBox comboBoxiDirec;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds the preset value as text, parsed as an unsigned 32-bit number with en-US rules;
        /// empty text stands for differing values across a selection.
        /// </summary>
        internal System.Windows.Forms.TextBox textBoxPresetValue;
        internal System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxSyncToAD;
        /// <summary>
        /// Its selected index is stored as SignalEdge, in the same 0-or-1 form as the direction
        /// combo.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxSignalEdge;
        private System.Windows.Forms.Label label3;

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
            this.comboBoxiDirec = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPresetValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxSyncToAD = new System.Windows.Forms.CheckBox();
            this.comboBoxSignalEdge = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxiDirec
            // 
            this.comboBoxiDirec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxiDirec.FormattingEnabled = true;
            this.comboBoxiDirec.Items.AddRange(new object[] {
            "steigend",
            "fallend"});
            this.comboBoxiDirec.Location = new System.Drawing.Point(96, 39);
            this.comboBoxiDirec.Name = "comboBoxiDirec";
            this.comboBoxiDirec.Size = new System.Drawing.Size(90, 21);
            this.comboBoxiDirec.TabIndex = 8;
            this.comboBoxiDirec.SelectedIndexChanged += new System.EventHandler(this.comboBoxiDirec_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Impulsrichtung";
            // 
            // textBoxPresetValue
            // 
            this.textBoxPresetValue.Location = new System.Drawing.Point(96, 13);
            this.textBoxPresetValue.Name = "textBoxPresetValue";
            this.textBoxPresetValue.Size = new System.Drawing.Size(90, 20);
            this.textBoxPresetValue.TabIndex = 6;
            this.textBoxPresetValue.Text = "0";
            this.textBoxPresetValue.TextChanged += new System.EventHandler(this.textBoxPresetValue_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Startwert";
            // 
            // checkBoxSyncToAD
            // 
            this.checkBoxSyncToAD.AutoSize = true;
            this.checkBoxSyncToAD.Location = new System.Drawing.Point(106, 93);
            this.checkBoxSyncToAD.Name = "checkBoxSyncToAD";
            this.checkBoxSyncToAD.Size = new System.Drawing.Size(80, 17);
            this.checkBoxSyncToAD.TabIndex = 12;
            this.checkBoxSyncToAD.Text = "sync zu AD";
            this.checkBoxSyncToAD.UseVisualStyleBackColor = true;
            this.checkBoxSyncToAD.CheckedChanged += new System.EventHandler(this.checkBoxSyncToAD_CheckedChanged);
            // 
            // comboBoxSignalEdge
            // 
            this.comboBoxSignalEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSignalEdge.FormattingEnabled = true;
            this.comboBoxSignalEdge.Items.AddRange(new object[] {
            "steigend",
            "fallend"});
            this.comboBoxSignalEdge.Location = new System.Drawing.Point(96, 66);
            this.comboBoxSignalEdge.Name = "comboBoxSignalEdge";
            this.comboBoxSignalEdge.Size = new System.Drawing.Size(90, 21);
            this.comboBoxSignalEdge.TabIndex = 11;
            this.comboBoxSignalEdge.SelectedIndexChanged += new System.EventHandler(this.comboBoxSignalEdge_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Signalflanke";
            // 
            // CTTypeImpulse
            // 
            this.Controls.Add(this.checkBoxSyncToAD);
            this.Controls.Add(this.comboBoxSignalEdge);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxiDirec);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxPresetValue);
            this.Controls.Add(this.label1);
            this.Name = "CTTypeImpulse";
            this.Size = new System.Drawing.Size(193, 131);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal  CTTypeImpulse()
        {
            InitializeComponent();

            //set defaults
            this.comboBoxiDirec.SelectedIndex = 0;
            // Both combos start at index 0, so a fresh control yields 0 for direction and edge,
            // and the designer text gives a preset of 0.
            this.comboBoxSignalEdge.SelectedIndex = 0;
        }

        internal override void GetConfig(string AIDeviceSerialNr, ref MAISettingsChannelCT ARConfig)
        {
            // Throws MisconfigException with the channel number in its location text when the box
            // holds no parseable uint, for instance when it is empty after a mixed selection. With
            // NumberStyles.Any, "1,000" gives 1000 but "-1" fails. Because this runs first, a
            // throw leaves every field of ARConfig unchanged.
            ARConfig.PresetValue = ConversionHelper.ToUInt32(this.textBoxPresetValue.Text, AIDeviceSerialNr, "CT Channel " + ARConfig.HardwareChannelNumber.ToString(), "Preset Value");                       
            ARConfig.ImpulseDirection = this.comboBoxiDirec.SelectedIndex;
            ARConfig.SignalEdge = this.comboBoxSignalEdge.SelectedIndex;
            ARConfig.SyncToADChannels = this.checkBoxSyncToAD.Checked;
            // Marks the config as impulse mode, which ApplyConfig checks before loading a config
            // back.
            ARConfig.Countermode = CounterMode.Impulse;
        }

        internal override void ApplyConfig(MAISettingsChannelCT AIConfig)
        {
            // Configs in any other counter mode are ignored, and the controls keep their current
            // values.
            if (AIConfig.Countermode != CounterMode.Impulse)
                return;
        
            // m_bInternalUpdate is not set here, so any change that fires a handler may also copy
            // the value into the channels in m_LastSelectedIndices, subject to the handlers' other
            // checks.
            this.textBoxPresetValue.Text = AIConfig.PresetValue.ToString();
            // A stored index outside -1 to 1 makes the SelectedIndex setter throw.
            this.comboBoxiDirec.SelectedIndex = AIConfig.ImpulseDirection;
            this.comboBoxSignalEdge.SelectedIndex = AIConfig.SignalEdge;
            this.checkBoxSyncToAD.Checked = AIConfig.SyncToADChannels;
        }
        

        /// <summary>
        /// Adjusts the state of the usercontrol according to the selected device and channels.
        /// </summary>
        internal void SetStateFromPropertiesAndConfigs()
        {
            // A disabled control is not refreshed at all.
            if (!this.Enabled)
                return;

            //when changing value in usercontrol, rising internal update is set.
            //to prevent changes to the config, it is set to true here
            m_bInternalUpdate = true;
            try
            {
                // The first selected channel is the reference the others are compared with; at
                // least one channel must be selected, or reading SelectedIndices[0] throws.
                MAISettingsChannelCT ctConfig = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
                // Device types containing BASIC, matched case-insensitively through ToUpper, force
                // sync to AD on: the box is checked and locked, and the configs are set to true
                // here and in the loop.
                if (MasterControl.m_DeviceProperties.DeviceType.ToUpper().Contains("BASIC"))
                {
                    checkBoxSyncToAD.CheckState = CheckState.Checked;
                    ctConfig.SyncToADChannels = true;
                    checkBoxSyncToAD.Enabled = false;
                }
                else
                {
                    checkBoxSyncToAD.Enabled = true;
                    // Indeterminate is what differing values show; it is replaced below when all
                    // channels agree.
                    checkBoxSyncToAD.CheckState = CheckState.Indeterminate;
                }
                    

                // All fields are cleared first, so any field whose channels disagree stays blank.
                comboBoxSignalEdge.SelectedIndex = -1;
                comboBoxiDirec.SelectedIndex = -1;
                textBoxPresetValue.Text = "";

                bool bDifferentSignalEdges = false;
                bool bDifferentImpulseDirection = false;
                bool bDifferentSyncToADChannels = false;
                bool bDifferentPresetValue = false;


                // Starts at 1 because index 0 is the reference, and each flag stays true once any
                // channel differs. For example, SignalEdge values 0, 0, 1 set
                // bDifferentSignalEdges at i = 2, and the edge combo stays blank.
                for (int i = 1; i < MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count; i++)
                {
                    MAISettingsChannelCT otherCtConfig = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[i]];

                    bDifferentSignalEdges = bDifferentSignalEdges || (ctConfig.SignalEdge != otherCtConfig.SignalEdge);
                    bDifferentImpulseDirection = bDifferentImpulseDirection || (ctConfig.ImpulseDirection != otherCtConfig.ImpulseDirection);
                    bDifferentSyncToADChannels = bDifferentSyncToADChannels || (ctConfig.SyncToADChannels != otherCtConfig.SyncToADChannels);
                    bDifferentPresetValue = bDifferentPresetValue || (ctConfig.PresetValue != otherCtConfig.PresetValue);
                    //if sync to ad cannot be modified, set to true
                    if (!checkBoxSyncToAD.Enabled)
                        otherCtConfig.SyncToADChannels = true;
                }

                // Setting Unchecked first leaves the indeterminate state, and Checked then shows
                // the shared value; a locked BASIC box keeps its checked state.
                if (checkBoxSyncToAD.Enabled && !bDifferentSyncToADChannels)
                {
                    checkBoxSyncToAD.CheckState = CheckState.Unchecked;
                    checkBoxSyncToAD.Checked = ctConfig.SyncToADChannels;
                }

                if (!bDifferentImpulseDirection)
                {
                    comboBoxiDirec.SelectedIndex = ctConfig.ImpulseDirection;
                }

                if (!bDifferentSignalEdges)
                {
                    comboBoxSignalEdge.SelectedIndex = ctConfig.SignalEdge;
                }

                if (!bDifferentPresetValue)
                {
                    textBoxPresetValue.Text = ctConfig.PresetValue.ToString();
                }

            }
            finally
            {
                // Reset in finally so that a thrown exception does not leave the handlers switched
                // off.
                m_bInternalUpdate = false;
            }
        }

        private void comboBoxSignalEdge_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bInternalUpdate)
                return;

            if (!this.Enabled)
                return;

            if (this.MasterControl == null)
                return;

            // An index of -1 from a blank combo is never stored, so clearing the combo changes no
            // channel.
            foreach (int index in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelCT ctConfig = (MAISettingsChannelCT)MasterControl.m_DeviceSettings.CT_ChannelList[index];
                if (comboBoxSignalEdge.SelectedIndex > -1)
                    ctConfig.SignalEdge = comboBoxSignalEdge.SelectedIndex;

            }
        }

        private void checkBoxSyncToAD_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bInternalUpdate)
                return;

            if (!this.Enabled)
                return;

            if (this.MasterControl == null)
                return;

            foreach (int index in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelCT ctConfig = (MAISettingsChannelCT)MasterControl.m_DeviceSettings.CT_ChannelList[index];
                // An indeterminate box writes nothing, but EnableBySelectedChannels below still
                // runs after every change that passes the checks above.
                if (checkBoxSyncToAD.CheckState != CheckState.Indeterminate)
                    ctConfig.SyncToADChannels = checkBoxSyncToAD.Checked;
            }

            MasterControl.m_ConfSampleRates.EnableBySelectedChannels();
        }

        private void comboBoxiDirec_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bInternalUpdate)
                return;

            if (!this.Enabled)
                return;

            if (this.MasterControl == null)
                return;

            foreach (int index in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelCT ctConfig = (MAISettingsChannelCT)MasterControl.m_DeviceSettings.CT_ChannelList[index];
                // As with the edge combo, a blank selection (-1) leaves ImpulseDirection
                // untouched.
                if (comboBoxiDirec.SelectedIndex > -1)
                    ctConfig.ImpulseDirection = comboBoxiDirec.SelectedIndex;

            }
        }

        /// <summary>
        /// Every keystroke is parsed; a non-numeric entry throws a configuration error rather than
        /// storing a partial value. An empty box, which also shows a mixed selection, changes
        /// nothing.
        /// </summary>
        private void textBoxPresetValue_TextChanged(object sender, EventArgs e)
        {
            if (m_bInternalUpdate)
                return;

            if (!this.Enabled)
                return;

            if (this.MasterControl == null)
                return;

            if (String.IsNullOrEmpty(this.textBoxPresetValue.Text))
                return;

            foreach (int index in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
            {
                MAISettingsChannelCT ctConfig = (MAISettingsChannelCT)MasterControl.m_DeviceSettings.CT_ChannelList[index];
                // The text is the same for every channel, so a bad entry throws on the first one
                // and no channel changes; a valid entry such as "250" gives each listed channel
                // 250.
                ctConfig.PresetValue = ConversionHelper.ToUInt32(this.textBoxPresetValue.Text, MasterControl.m_DeviceSettings.SerialNumber, "CT Channel " + ctConfig.HardwareChannelNumber.ToString(), "Preset Value");;
            }
        }

    }
}
