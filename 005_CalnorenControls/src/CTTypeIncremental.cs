/*
 * Shows the incremental-counter settings of the selected CT channels and writes edits back to
 * them. SetStateFromPropertiesAndConfigs reads the channels picked in lvChannelList into the
 * controls, comparing each one with the first selected channel so that values which differ stay
 * blank. Each control's change handler copies its value into every channel listed in
 * m_LastSelectedIndices. The shared flag m_bInternalUpdate is set while the controls are being
 * filled, so the handlers ignore those programmatic changes. Each combo box's item position is the
 * integer stored in the channel field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Calnoren.Controls
{
  internal class CTTypeIncremental : CTTypeBase
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.CheckBox checkBoxSyncToAD;
    private System.Windows.Forms.ComboBox comboBoxSignalEdge;
    private System.Windows.Forms.Label label4;
    internal System.Windows.Forms.ComboBox comboBoxInterpol;
    private System.Windows.Forms.Label label3;
    internal System.Windows.Forms.ComboBox comboBoxHWRE;
    private System.Windows.Forms.Label label1;
    internal System.Windows.Forms.ComboBox comboBoxHWR;
    private System.Windows.Forms.Label label2;
    internal System.Windows.Forms.CheckBox checkBoxSoftReset;

    /// <summary>
    /// Disposes the designer container when disposing managed resources, then lets the base class
    /// release the rest.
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
    /// The order of each combo box's items fixes the stored values: for example, interpolation
    /// index 2 shows "x4" and HW reset index 0 shows "Kein".
    /// </summary>
    private void InitializeComponent()
    {
      this.checkBoxSyncToAD = new System.Windows.Forms.CheckBox();
      this.comboBoxSignalEdge = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.comboBoxInterpol = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.comboBoxHWRE = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBoxHWR = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.checkBoxSoftReset = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // checkBoxSyncToAD
      // 
      this.checkBoxSyncToAD.AutoSize = true;
      this.checkBoxSyncToAD.Location = new System.Drawing.Point(46, 145);
      this.checkBoxSyncToAD.Name = "checkBoxSyncToAD";
      this.checkBoxSyncToAD.Size = new System.Drawing.Size(80, 17);
      this.checkBoxSyncToAD.TabIndex = 27;
      this.checkBoxSyncToAD.TabStop = false;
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
      this.comboBoxSignalEdge.Location = new System.Drawing.Point(103, 8);
      this.comboBoxSignalEdge.Name = "comboBoxSignalEdge";
      this.comboBoxSignalEdge.Size = new System.Drawing.Size(81, 21);
      this.comboBoxSignalEdge.TabIndex = 26;
      this.comboBoxSignalEdge.SelectedIndexChanged += new System.EventHandler(this.comboBoxSignalEdge_SelectedIndexChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(3, 11);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(65, 13);
      this.label4.TabIndex = 25;
      this.label4.Text = "Signalflanke";
      // 
      // comboBoxInterpol
      // 
      this.comboBoxInterpol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxInterpol.FormattingEnabled = true;
      this.comboBoxInterpol.Items.AddRange(new object[] {
            "Keine",
            "x2",
            "x4",
            "x16"});
      this.comboBoxInterpol.Location = new System.Drawing.Point(103, 95);
      this.comboBoxInterpol.Name = "comboBoxInterpol";
      this.comboBoxInterpol.Size = new System.Drawing.Size(81, 21);
      this.comboBoxInterpol.TabIndex = 24;
      this.comboBoxInterpol.SelectedIndexChanged += new System.EventHandler(this.comboBoxInterpol_SelectedIndexChanged);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 98);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(65, 13);
      this.label3.TabIndex = 23;
      this.label3.Text = "Interpolation";
      // 
      // comboBoxHWRE
      // 
      this.comboBoxHWRE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxHWRE.FormattingEnabled = true;
      this.comboBoxHWRE.Items.AddRange(new object[] {
            "steigend",
            "fallend"});
      this.comboBoxHWRE.Location = new System.Drawing.Point(103, 66);
      this.comboBoxHWRE.Name = "comboBoxHWRE";
      this.comboBoxHWRE.Size = new System.Drawing.Size(81, 21);
      this.comboBoxHWRE.TabIndex = 22;
      this.comboBoxHWRE.SelectedIndexChanged += new System.EventHandler(this.comboBoxHWRE_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 69);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(92, 13);
      this.label1.TabIndex = 21;
      this.label1.Text = "HW Reset Flanke";
      // 
      // comboBoxHWR
      // 
      this.comboBoxHWR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxHWR.FormattingEnabled = true;
      this.comboBoxHWR.Items.AddRange(new object[] {
            "Kein",
            "Level        ",
            "LevelExtended",
            "Edge   \t     "});
      this.comboBoxHWR.Location = new System.Drawing.Point(103, 37);
      this.comboBoxHWR.Name = "comboBoxHWR";
      this.comboBoxHWR.Size = new System.Drawing.Size(81, 21);
      this.comboBoxHWR.TabIndex = 20;
      this.comboBoxHWR.SelectedIndexChanged += new System.EventHandler(this.comboBoxHWR_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(3, 40);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(57, 13);
      this.label2.TabIndex = 19;
      this.label2.Text = "HW Reset";
      // 
      // checkBoxSoftReset
      // 
      this.checkBoxSoftReset.AutoSize = true;
      this.checkBoxSoftReset.Location = new System.Drawing.Point(46, 122);
      this.checkBoxSoftReset.Name = "checkBoxSoftReset";
      this.checkBoxSoftReset.Size = new System.Drawing.Size(99, 17);
      this.checkBoxSoftReset.TabIndex = 18;
      this.checkBoxSoftReset.Text = "Software Reset";
      this.checkBoxSoftReset.UseVisualStyleBackColor = true;
      this.checkBoxSoftReset.CheckedChanged += new System.EventHandler(this.checkBoxSoftReset_CheckedChanged);
      // 
      // CTTypeIncremental
      // 
      this.Controls.Add(this.checkBoxSyncToAD);
      this.Controls.Add(this.comboBoxSignalEdge);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.comboBoxInterpol);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.comboBoxHWRE);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.comboBoxHWR);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.checkBoxSoftReset);
      this.Name = "CTTypeIncremental";
      this.Size = new System.Drawing.Size(190, 172);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    internal CTTypeIncremental()
      : base()
    {
      InitializeComponent();
      // These selections make every combo box start on its first item instead of blank. They fire
      // the change handlers, which return early if no MasterControl is set yet.
      comboBoxHWR.SelectedIndex = 0;
      comboBoxSignalEdge.SelectedIndex = 0;
      comboBoxHWRE.SelectedIndex = 0;
      comboBoxInterpol.SelectedIndex = 0;
    }

    /// <summary>
    /// Fills the controls from the selected channels. A field is shown only when all selected
    /// channels agree on it; otherwise the control stays at -1 or Indeterminate.
    /// </summary>
    internal void SetStateFromPropertiesAndConfigs()
    {
      // Achtung Fehlerbehandlung mind. 1 Kanal muss vorhanden sein
      if (!Enabled)
        return;

      // Suppresses the change handlers while the controls are reset and refilled, so blank
      // placeholders are not written back to the channels.
      m_bInternalUpdate = true;
      try
      {
        // The first selected channel is the reference that every other selection is compared
        // against.
        Calnoren.MAITransportClasses.MAISettingsChannelCT CrtCh = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[0]];
        // On BASIC devices sync to AD is forced on: the reference channel is changed here and the
        // checkbox is locked.
        if (MasterControl.m_DeviceProperties.DeviceType.ToUpper().Contains("BASIC"))
        {
          this.checkBoxSyncToAD.CheckState = CheckState.Checked;
          CrtCh.SyncToADChannels = true;
          this.checkBoxSyncToAD.Enabled = false;
        }
        else
        {
          this.checkBoxSyncToAD.Enabled = true;
          // Indeterminate is the blank state; it is replaced below only if all selected channels
          // share one sync value.
          this.checkBoxSyncToAD.CheckState = CheckState.Indeterminate;
        }
        this.checkBoxSoftReset.CheckState = CheckState.Indeterminate;
        // Index -1 shows an empty combo box until the loop proves the selected values agree.
        this.comboBoxSignalEdge.SelectedIndex = -1;
        this.comboBoxInterpol.SelectedIndex = -1;
        this.comboBoxHWR.SelectedIndex = -1;
        this.comboBoxHWRE.SelectedIndex = -1;

        bool bDiff_SignalEdge = false;
        bool bDiff_HardwareResetEdge = false;
        bool bDiff_HardwareResetMode = false;
        bool bDiff_SyncToADChannels = false;
        bool bDiff_SoftwareReset = false;
        bool bDiff_ICInterpolationMode = false;
        // Starts at 1 because index 0 is the reference. The flags are OR-accumulated, so one
        // mismatch keeps them set: for edges 0, 0, 1 the third channel sets bDiff_SignalEdge.
        for (int ChNr = 1; ChNr < MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices.Count; ChNr++)
        {
          Calnoren.MAITransportClasses.MAISettingsChannelCT NextCh = MasterControl.m_DeviceSettings.CT_ChannelList[MasterControl.m_ListviewChannelPanel.lvChannelList.SelectedIndices[ChNr]];
          bDiff_SignalEdge |= (CrtCh.SignalEdge != NextCh.SignalEdge);
          bDiff_ICInterpolationMode |= (CrtCh.IncrementalCounterInterpolationMode != NextCh.IncrementalCounterInterpolationMode);
          bDiff_SyncToADChannels |= (CrtCh.SyncToADChannels != NextCh.SyncToADChannels);
          bDiff_HardwareResetEdge |= (CrtCh.IncrementalCounterHardwareResetEdge != NextCh.IncrementalCounterHardwareResetEdge);
          bDiff_HardwareResetMode |= (CrtCh.HardwareResetMode != NextCh.HardwareResetMode);
          bDiff_SoftwareReset |= (CrtCh.SoftwareReset != NextCh.SoftwareReset);
          // When the checkbox is locked, the other selected channels are forced to sync as well,
          // matching the reference channel.
          if (!this.checkBoxSyncToAD.Enabled)
            NextCh.SyncToADChannels = true;
        }
        if (this.checkBoxSyncToAD.Enabled && !bDiff_SyncToADChannels)
        {
          // Setting Checked = true on an Indeterminate box leaves it Indeterminate, because
          // Checked already reads true. Resetting to Unchecked first makes the next line show the
          // real value.
          this.checkBoxSyncToAD.CheckState = CheckState.Unchecked;
          this.checkBoxSyncToAD.Checked = CrtCh.SyncToADChannels;
        }
        // The stored mode is used directly as the item index.
        if (!bDiff_ICInterpolationMode)
          this.comboBoxInterpol.SelectedIndex = CrtCh.IncrementalCounterInterpolationMode;
        if (!bDiff_SignalEdge)
          this.comboBoxSignalEdge.SelectedIndex = CrtCh.SignalEdge;
        if (!bDiff_HardwareResetMode)
          this.comboBoxHWR.SelectedIndex = CrtCh.HardwareResetMode;
        if (!bDiff_HardwareResetEdge)
          this.comboBoxHWRE.SelectedIndex = CrtCh.IncrementalCounterHardwareResetEdge;
        if (!bDiff_SoftwareReset)
        {
          this.checkBoxSoftReset.CheckState = CheckState.Unchecked;
          this.checkBoxSoftReset.Checked = CrtCh.SoftwareReset;
          
        }
      }
      finally
      {
        // Clears the flag even if an index lookup throws, so later user edits are not ignored.
        m_bInternalUpdate = false;
      }
    }

    /// <summary>
    /// Writes the chosen edge to every channel last selected. The &gt; -1 check stops a blank combo
    /// box from overwriting channels whose edges differ.
    /// </summary>
    private void comboBoxSignalEdge_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_bInternalUpdate)
        return;
      if (!Enabled)
        return;
      if (this.MasterControl == null) return;

      foreach (int Ind in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
      {
        Calnoren.MAITransportClasses.MAISettingsChannelCT Ch = MasterControl.m_DeviceSettings.CT_ChannelList[Ind];
        if (this.comboBoxSignalEdge.SelectedIndex > -1)
          Ch.SignalEdge = this.comboBoxSignalEdge.SelectedIndex;
      }
    }

    private void checkBoxSyncToAD_CheckedChanged(object sender, EventArgs e)
    {
      if (m_bInternalUpdate)
        return;
      if (!Enabled)
        return;
      if (this.MasterControl == null) return;

      foreach (int Ind in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
      {
        Calnoren.MAITransportClasses.MAISettingsChannelCT Ch = MasterControl.m_DeviceSettings.CT_ChannelList[Ind];
        // An Indeterminate box means mixed values, so the channels keep their own settings.
        if (this.checkBoxSyncToAD.CheckState != CheckState.Indeterminate)
          Ch.SyncToADChannels = this.checkBoxSyncToAD.Checked;
      }
      // Called after the channel loop, so EnableBySelectedChannels sees the updated sync flags.
      MasterControl.m_ConfSampleRates.EnableBySelectedChannels();
    }

    private void checkBoxSoftReset_CheckedChanged(object sender, EventArgs e)
    {
      if (m_bInternalUpdate)
        return;
      if (!Enabled)
        return;
      if (this.MasterControl == null) return;

      foreach (int Ind in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
      {
        Calnoren.MAITransportClasses.MAISettingsChannelCT Ch = MasterControl.m_DeviceSettings.CT_ChannelList[Ind];
        Ch.SoftwareReset = this.checkBoxSoftReset.Checked;
      }
    }

    /// <summary>
    /// Copies the selected reset-mode index to every channel in m_LastSelectedIndices.
    /// </summary>
    private void comboBoxHWR_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_bInternalUpdate)
        return;
      if (!Enabled)
        return;
      if (this.MasterControl == null) return;

      foreach (int Ind in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
      {
        Calnoren.MAITransportClasses.MAISettingsChannelCT Ch = MasterControl.m_DeviceSettings.CT_ChannelList[Ind];
        Ch.HardwareResetMode = this.comboBoxHWR.SelectedIndex;
      }
    }

    /// <summary>
    /// Copies the selected reset-edge index to every channel in m_LastSelectedIndices.
    /// </summary>
    private void comboBoxHWRE_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_bInternalUpdate)
        return;
      if (!Enabled)
        return;
      if (this.MasterControl == null) return;

      foreach (int Ind in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
      {
        Calnoren.MAITransportClasses.MAISettingsChannelCT Ch = MasterControl.m_DeviceSettings.CT_ChannelList[Ind];
        Ch.IncrementalCounterHardwareResetEdge = this.comboBoxHWRE.SelectedIndex;
      }
    }

    /// <summary>
    /// Copies the selected interpolation index to every channel in m_LastSelectedIndices.
    /// </summary>
    private void comboBoxInterpol_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_bInternalUpdate)
        return;
      if (!Enabled)
        return;
      if (this.MasterControl == null) return;

      foreach (int Ind in MasterControl.m_ListviewChannelPanel.m_LastSelectedIndices)
      {
        Calnoren.MAITransportClasses.MAISettingsChannelCT Ch = MasterControl.m_DeviceSettings.CT_ChannelList[Ind];
        Ch.IncrementalCounterInterpolationMode = this.comboBoxInterpol.SelectedIndex;
      }
    }
  }
}
