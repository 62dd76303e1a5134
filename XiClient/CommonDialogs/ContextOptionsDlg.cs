/*
 * Lets an operator build a bit mask of context options from ten checkboxes, plus a flag that
 * records whether the defaults are still in force. The constructor fills the boxes from a mask.
 * The caller may then call EnableContextOptions with the server's supported mask to grey out the
 * rest, and it reads ContextOptions afterwards. ContextOptions is 0 while defaults stand;
 * otherwise it is the OR of the bits of boxes that are both enabled and checked. Every checkbox
 * change clears the defaults flag, so code that sets Checked itself must restore the flag
 * afterwards. WaitCursor swaps the current cursor to the wait cursor for the lifetime of an
 * instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;


namespace Xi.Client.CommonDialogs
{
    /// <summary>
    /// Holds no server connection. All state lives in the checkboxes and the defaults flag, and the
    /// constants below tie each box to one bit.
    /// </summary>
    public class ContextOptionsDlg : Form
    {
        /// <summary>
        /// The six diagnostic options use bits 0 to 5 (1 through 32), one bit each, so any set of
        /// them combines with OR without overlap.
        /// </summary>
        private const uint EnhancedErrorInfoOption = 1u;
        private const uint MethodTraceOption = 2u;
        private const uint DetailTraceOption = 4u;
        private const uint ErrorLoggingOption = 8u;
        private const uint PerfCountersOption = 16u;
        private const uint AllowDifferentClientIpAddressOption = 32u;
        /// <summary>
        /// The four channel options use bits 20 to 23 (1048576 through 8388608), apart from the
        /// diagnostic bits. For example, data access plus method trace gives 1048576 | 2 = 1048578.
        /// </summary>
        private const uint DataAccessChannelOption = 1048576u;
        private const uint AlarmsAndEventsChannelOption = 2097152u;
        private const uint JournalDataAccessChannelOption = 4194304u;
        private const uint JournalAlarmsAndEventsChannelOption = 8388608u;

        private IContainer components = null;
        private CheckBox cbEnableDataAccess;
        private CheckBox cbEnableAlarmsAndEventsAccess;
        private CheckBox cbEnableJournalDataAccess;
        private CheckBox cbEnableJournalAlarmsAndEventsAccess;
        private CheckBox cbEnableEnhancedErrorInfo;
        private CheckBox cbEnableMethodTrace;
        private CheckBox cbEnableDetailTrace;
        private CheckBox cbEnableErrorLogging;
        private CheckBox cbEnablePerfCounters;
        private CheckBox cbAllowDifferentClientIpAddress;
        private Button btnOK;
        private Button btnCancel;
        private Button btnDefaults;
        private uint _savedContextOptions;
        /// <summary>
        /// While true, ContextOptions returns 0 whatever the boxes show. It starts true, and the
        /// constructor recomputes it after the boxes are filled.
        /// </summary>
        private bool _defaultContextOptions = true;

        #region Cleanup

        //----------------------------------------------------------------
        // Dispose
        //----------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Releases the container only on an explicit Dispose, not from a finalizer.
            // base.Dispose then disposes the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        //----------------------------------------------------------------
        // InitializeComponent
        //----------------------------------------------------------------
        private void InitializeComponent()
        {
            cbEnableDataAccess = new CheckBox();
            cbEnableAlarmsAndEventsAccess = new CheckBox();
            cbEnableJournalDataAccess = new CheckBox();
            cbEnableJournalAlarmsAndEventsAccess = new CheckBox();
            cbEnableEnhancedErrorInfo = new CheckBox();
            cbEnableMethodTrace = new CheckBox();
            cbEnableDetailTrace = new CheckBox();
            cbEnableErrorLogging = new CheckBox();
            cbEnablePerfCounters = new CheckBox();
            cbAllowDifferentClientIpAddress = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            btnDefaults = new Button();
            SuspendLayout();
            // 
            // cbEnableDataAccess
            // 
            cbEnableDataAccess.AutoSize = true;
            cbEnableDataAccess.Location = new Point(13, 13);
            cbEnableDataAccess.Name = "cbEnableDataAccess";
            cbEnableDataAccess.Size = new Size(172, 17);
            cbEnableDataAccess.TabIndex = 0;
            cbEnableDataAccess.Text = "Enable Data Access (OPC DA)";
            cbEnableDataAccess.UseVisualStyleBackColor = true;
            cbEnableDataAccess.CheckedChanged += cbEnableDataAccess_CheckedChanged;
            // 
            // cbEnableAlarmsAndEventsAccess
            // 
            cbEnableAlarmsAndEventsAccess.AutoSize = true;
            cbEnableAlarmsAndEventsAccess.Location = new Point(13, 57);
            cbEnableAlarmsAndEventsAccess.Name = "cbEnableAlarmsAndEventsAccess";
            cbEnableAlarmsAndEventsAccess.Size = new Size(243, 17);
            cbEnableAlarmsAndEventsAccess.TabIndex = 1;
            cbEnableAlarmsAndEventsAccess.Text = "Enable Alarms And Events Access (OPC A+E)";
            cbEnableAlarmsAndEventsAccess.UseVisualStyleBackColor = true;
            cbEnableAlarmsAndEventsAccess.CheckedChanged += cbEnableAlarmsAndEventsAccess_CheckedChanged;
            // 
            // cbEnableJournalDataAccess
            // 
            cbEnableJournalDataAccess.AutoSize = true;
            cbEnableJournalDataAccess.Location = new Point(13, 34);
            cbEnableJournalDataAccess.Name = "cbEnableJournalDataAccess";
            cbEnableJournalDataAccess.Size = new Size(217, 17);
            cbEnableJournalDataAccess.TabIndex = 2;
            cbEnableJournalDataAccess.Text = "Enable Journal Data Access (OPC HDA)";
            cbEnableJournalDataAccess.UseVisualStyleBackColor = true;
            cbEnableJournalDataAccess.CheckedChanged += cbEnableJournalDataAccess_CheckedChanged;
            // 
            // cbEnableJournalAlarmsAndEventsAccess
            // 
            cbEnableJournalAlarmsAndEventsAccess.AutoSize = true;
            cbEnableJournalAlarmsAndEventsAccess.Enabled = false;
            cbEnableJournalAlarmsAndEventsAccess.Location = new Point(14, 80);
            cbEnableJournalAlarmsAndEventsAccess.Name = "cbEnableJournalAlarmsAndEventsAccess";
            cbEnableJournalAlarmsAndEventsAccess.Size = new Size(226, 17);
            cbEnableJournalAlarmsAndEventsAccess.TabIndex = 3;
            cbEnableJournalAlarmsAndEventsAccess.Text = "Enable Journal Alarms And Events Access";
            cbEnableJournalAlarmsAndEventsAccess.UseVisualStyleBackColor = true;
            cbEnableJournalAlarmsAndEventsAccess.CheckedChanged += cbEnableJournalAlarmsAndEventsAccess_CheckedChanged;
            // 
            // cbEnableEnhancedErrorInfo
            // 
            cbEnableEnhancedErrorInfo.AutoSize = true;
            cbEnableEnhancedErrorInfo.Enabled = false;
            cbEnableEnhancedErrorInfo.Location = new Point(14, 123);
            cbEnableEnhancedErrorInfo.Name = "cbEnableEnhancedErrorInfo";
            cbEnableEnhancedErrorInfo.Size = new Size(157, 17);
            cbEnableEnhancedErrorInfo.TabIndex = 4;
            cbEnableEnhancedErrorInfo.Text = "Enable Enhanced Error Info";
            cbEnableEnhancedErrorInfo.UseVisualStyleBackColor = true;
            cbEnableEnhancedErrorInfo.CheckedChanged += cbEnableEnhancedErrorInfo_CheckedChanged;
            // 
            // cbEnableMethodTrace
            // 
            cbEnableMethodTrace.AutoSize = true;
            cbEnableMethodTrace.Enabled = false;
            cbEnableMethodTrace.Location = new Point(14, 147);
            cbEnableMethodTrace.Name = "cbEnableMethodTrace";
            cbEnableMethodTrace.Size = new Size(129, 17);
            cbEnableMethodTrace.TabIndex = 5;
            cbEnableMethodTrace.Text = "Enable Method Trace";
            cbEnableMethodTrace.UseVisualStyleBackColor = true;
            cbEnableMethodTrace.CheckedChanged += cbEnableMethodTrace_CheckedChanged;
            // 
            // cbEnableDetailTrace
            // 
            cbEnableDetailTrace.AutoSize = true;
            cbEnableDetailTrace.Enabled = false;
            cbEnableDetailTrace.Location = new Point(13, 171);
            cbEnableDetailTrace.Name = "cbEnableDetailTrace";
            cbEnableDetailTrace.Size = new Size(120, 17);
            cbEnableDetailTrace.TabIndex = 6;
            cbEnableDetailTrace.Text = "Enable Detail Trace";
            cbEnableDetailTrace.UseVisualStyleBackColor = true;
            cbEnableDetailTrace.CheckedChanged += cbEnableDetailTrace_CheckedChanged;
            // 
            // cbEnableErrorLogging
            // 
            cbEnableErrorLogging.AutoSize = true;
            cbEnableErrorLogging.Enabled = false;
            cbEnableErrorLogging.Location = new Point(13, 195);
            cbEnableErrorLogging.Name = "cbEnableErrorLogging";
            cbEnableErrorLogging.Size = new Size(125, 17);
            cbEnableErrorLogging.TabIndex = 7;
            cbEnableErrorLogging.Text = "Enable Error Logging";
            cbEnableErrorLogging.UseVisualStyleBackColor = true;
            cbEnableErrorLogging.CheckedChanged += cbEnableErrorLogging_CheckedChanged;
            // 
            // cbEnablePerfCounters
            // 
            cbEnablePerfCounters.AutoSize = true;
            cbEnablePerfCounters.Enabled = false;
            cbEnablePerfCounters.Location = new Point(13, 219);
            cbEnablePerfCounters.Name = "cbEnablePerfCounters";
            cbEnablePerfCounters.Size = new Size(126, 17);
            cbEnablePerfCounters.TabIndex = 8;
            cbEnablePerfCounters.Text = "Enable Perf Counters";
            cbEnablePerfCounters.UseVisualStyleBackColor = true;
            cbEnablePerfCounters.CheckedChanged += cbEnablePerfCounters_CheckedChanged;
            // 
            // cbAllowDifferentClientIpAddress
            // 
            cbAllowDifferentClientIpAddress.AutoSize = true;
            cbAllowDifferentClientIpAddress.Location = new Point(14, 243);
            cbAllowDifferentClientIpAddress.Name = "cbAllowDifferentClientIpAddress";
            cbAllowDifferentClientIpAddress.Size = new Size(176, 17);
            cbAllowDifferentClientIpAddress.TabIndex = 9;
            cbAllowDifferentClientIpAddress.Text = "Allow Different Client Ip Address";
            cbAllowDifferentClientIpAddress.UseVisualStyleBackColor = true;
            cbAllowDifferentClientIpAddress.CheckedChanged += cbAllowDifferentClientIpAddress_CheckedChanged;
            // 
            // btnOK
            // 
            btnOK.Location = new Point(115, 285);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 10;
            btnOK.Text = "Okay";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(205, 285);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 11;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnDefaults
            // 
            btnDefaults.Location = new Point(12, 285);
            btnDefaults.Name = "btnDefaults";
            btnDefaults.Size = new Size(75, 23);
            btnDefaults.TabIndex = 12;
            btnDefaults.Text = "Default";
            btnDefaults.UseVisualStyleBackColor = true;
            btnDefaults.Click += btnDefaults_Click;
            // 
            // ContextOptionsDlg
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(292, 320);
            Controls.Add(btnDefaults);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(cbAllowDifferentClientIpAddress);
            Controls.Add(cbEnablePerfCounters);
            Controls.Add(cbEnableErrorLogging);
            Controls.Add(cbEnableDetailTrace);
            Controls.Add(cbEnableMethodTrace);
            Controls.Add(cbEnableEnhancedErrorInfo);
            Controls.Add(cbEnableJournalAlarmsAndEventsAccess);
            Controls.Add(cbEnableJournalDataAccess);
            Controls.Add(cbEnableAlarmsAndEventsAccess);
            Controls.Add(cbEnableDataAccess);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ContextOptionsDlg";
            ShowIcon = false;
            Text = "ContextOptionsDlg";
            Load += ContextOptionsDlg_Load;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Construction and Destruction

        //----------------------------------------------------------------
        // ContextOptionsDlg - CONSTRUCTOR
        //----------------------------------------------------------------
        public ContextOptionsDlg(uint contextOptions)
        {
            // Must run first, because SetCheckBoxes writes to the checkbox fields this creates.
            InitializeComponent();
            SetCheckBoxes(contextOptions);
            // This must come after SetCheckBoxes, because ticking boxes raises CheckedChanged and
            // those handlers clear the flag. With contextOptions 0, the four channel boxes flip
            // from unchecked to checked and the flag goes false four times. This line then puts it
            // back to true, so ContextOptions still returns 0.
            _defaultContextOptions = (contextOptions == 0);
            _savedContextOptions = contextOptions;
        }
        
        //----------------------------------------------------------------
        // EnableContextOptions
        //----------------------------------------------------------------
        public void EnableContextOptions(uint contextOptions)
        {
            // enable / disable context options based on the supported options
            cbEnableEnhancedErrorInfo.Enabled = (contextOptions & EnhancedErrorInfoOption) != 0;
            cbEnableMethodTrace.Enabled = (contextOptions & MethodTraceOption) != 0;
            cbEnableDetailTrace.Enabled = (contextOptions & DetailTraceOption) != 0;
            cbEnableErrorLogging.Enabled = (contextOptions & ErrorLoggingOption) != 0;
            cbEnablePerfCounters.Enabled = (contextOptions & PerfCountersOption) != 0;
            cbAllowDifferentClientIpAddress.Enabled = (contextOptions & AllowDifferentClientIpAddressOption) != 0;
            // The channel boxes follow the mask too. A server mask without bits 20 to 23 greys out
            // all four, and ContextOptions then carries none of those bits even if the boxes are
            // ticked. Disabled boxes keep their Checked state, so re-enabling them brings the old
            // ticks back.
            cbEnableDataAccess.Enabled = (contextOptions & DataAccessChannelOption) !=0;
            cbEnableAlarmsAndEventsAccess.Enabled = (contextOptions & AlarmsAndEventsChannelOption) !=0;
            cbEnableJournalDataAccess.Enabled = (contextOptions & JournalDataAccessChannelOption) != 0;
            cbEnableJournalAlarmsAndEventsAccess.Enabled = (contextOptions & JournalAlarmsAndEventsChannelOption) != 0;
        }
        #endregion

        #region The Default Knobs

        //----------------------------------------------------------------
        // ContextOptionsDlg_Load
        //----------------------------------------------------------------
        private void ContextOptionsDlg_Load(object sender, EventArgs e)
        {
        }

        //----------------------------------------------------------------
        // btnDefaults_Click 
        //----------------------------------------------------------------
        private void btnDefaults_Click(object sender, EventArgs e)
        {
            // SetCheckBoxes(0) only sets the four channel boxes to checked. The diagnostic boxes
            // keep their current state. The flag is set afterwards, because ticking a box clears
            // it.
            SetCheckBoxes(0);
            _defaultContextOptions = true;
        }
        #endregion

        #region OnClick Events
        //----------------------------------------------------------------
        // btnOK_Click 
        //----------------------------------------------------------------
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult tells ShowDialog which result to return; Close then ends the
            // dialog.
            DialogResult = DialogResult.OK;
            Close();
        }

        //----------------------------------------------------------------
        // btnCancel_Click 
        //----------------------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves the boxes as they are. Whether the selection is kept or discarded
            // depends only on the DialogResult the caller gets back.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //----------------------------------------------------------------
        // cbEnableDataAccess_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableDataAccess_CheckedChanged(object sender, EventArgs e)
        {
            // Any real change of a box, by the user or by SetCheckBoxes, marks the options as
            // customised. CheckedChanged does not fire when Checked is set to the value it already
            // has.
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableJournalDataAccess_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableJournalDataAccess_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableAlarmsAndEventsAccess_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableAlarmsAndEventsAccess_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableJournalAlarmsAndEventsAccess_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableJournalAlarmsAndEventsAccess_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as the other handlers. This box starts disabled in the designer, but
            // setting Checked in code still raises the event.
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableEnhancedErrorInfo_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableEnhancedErrorInfo_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableMethodTrace_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableMethodTrace_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableDetailTrace_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableDetailTrace_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnableErrorLogging_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnableErrorLogging_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbEnablePerfCounters_CheckedChanged 
        //----------------------------------------------------------------
        private void cbEnablePerfCounters_CheckedChanged(object sender, EventArgs e)
        {
            _defaultContextOptions = false;
        }

        //----------------------------------------------------------------
        // cbAllowDifferentClientIpAddress_CheckedChanged 
        //----------------------------------------------------------------
        private void cbAllowDifferentClientIpAddress_CheckedChanged(object sender, EventArgs e)
        {
            // The handlers never restore the flag, so once any box has changed, only a code path
            // that sets the flag to true again brings back the all-zero result.
            _defaultContextOptions = false;
        }
        #endregion

        #region Properties
        
        //----------------------------------------------------------------
        // ContextOptions
        //----------------------------------------------------------------
        public uint ContextOptions
        {
            get
            {
                // Returning 0 here matches what the constructor treats as defaults. Passing this
                // value to a new dialog reproduces the default state.
                if (_defaultContextOptions)
                    return 0;

                // A bit is added only if its box is both enabled and checked, so a ticked box the
                // server does not support contributes nothing. Example: with data access and error
                // logging enabled and ticked, the result is 1048576 | 8 = 1048584.
                uint contextOptions = 0;

                if (cbEnableEnhancedErrorInfo.Enabled && cbEnableEnhancedErrorInfo.Checked)
                {
                    contextOptions |= EnhancedErrorInfoOption;
                }

                if (cbEnableMethodTrace.Enabled && cbEnableMethodTrace.Checked)
                {
                    contextOptions |= MethodTraceOption;
                }

                if (cbEnableDetailTrace.Enabled && cbEnableDetailTrace.Checked)
                {
                    contextOptions |= DetailTraceOption;
                }

                if (cbEnableErrorLogging.Enabled && cbEnableErrorLogging.Checked)
                {
                    contextOptions |= ErrorLoggingOption;
                }

                if (cbEnablePerfCounters.Enabled && cbEnablePerfCounters.Checked)
                {
                    contextOptions |= PerfCountersOption;
                }

                if (cbAllowDifferentClientIpAddress.Enabled && cbAllowDifferentClientIpAddress.Checked)
                {
                    contextOptions |= AllowDifferentClientIpAddressOption;
                }

                if (cbEnableDataAccess.Enabled && cbEnableDataAccess.Checked)
                {
                    contextOptions |= DataAccessChannelOption;
                }

                if (cbEnableAlarmsAndEventsAccess.Enabled && cbEnableAlarmsAndEventsAccess.Checked)
                {
                    contextOptions |= AlarmsAndEventsChannelOption;
                }

                if (cbEnableJournalDataAccess.Enabled && cbEnableJournalDataAccess.Checked)
                {
                    contextOptions |= JournalDataAccessChannelOption;
                }

                if (cbEnableJournalAlarmsAndEventsAccess.Enabled && cbEnableJournalAlarmsAndEventsAccess.Checked)
                {
                    contextOptions |= JournalAlarmsAndEventsChannelOption;
                }

                // A customised selection with no box both enabled and ticked also yields 0, the
                // same value the constructor reads as defaults.
                return contextOptions;
            }
        }
        #endregion

        #region Internal Functions

        //----------------------------------------------------------------
        // SetCheckBoxes
        //----------------------------------------------------------------
        private void SetCheckBoxes(uint contextOptions)
        {
            // 0 means defaults. Only the four channel boxes are ticked and the method returns
            // early, so the diagnostic boxes keep their state (unchecked on a fresh form).
            if (contextOptions == 0)
            {
                cbEnableDataAccess.Checked = true;
                cbEnableAlarmsAndEventsAccess.Checked = true;
                cbEnableJournalDataAccess.Checked = true;
                cbEnableJournalAlarmsAndEventsAccess.Checked = true;
                return;
            }

            // Otherwise every box mirrors its bit, being ticked or cleared. For 4194312 (4194304 |
            // 8), only journal data access and error logging end up checked. Bits outside the ten
            // constants are ignored.
            cbEnableEnhancedErrorInfo.Checked = ((contextOptions & EnhancedErrorInfoOption) != 0);
            cbEnableMethodTrace.Checked = ((contextOptions & MethodTraceOption) != 0);
            cbEnableDetailTrace.Checked = ((contextOptions & DetailTraceOption) != 0);
            cbEnableErrorLogging.Checked = ((contextOptions & ErrorLoggingOption) != 0);
            cbEnablePerfCounters.Checked = ((contextOptions & PerfCountersOption) != 0);
            cbAllowDifferentClientIpAddress.Checked = ((contextOptions & AllowDifferentClientIpAddressOption) != 0);
            cbEnableDataAccess.Checked = ((contextOptions & DataAccessChannelOption) != 0);
            cbEnableAlarmsAndEventsAccess.Checked = ((contextOptions & AlarmsAndEventsChannelOption) != 0);
            cbEnableJournalDataAccess.Checked = ((contextOptions & JournalDataAccessChannelOption) != 0);
            cbEnableJournalAlarmsAndEventsAccess.Checked = ((contextOptions & JournalAlarmsAndEventsChannelOption) != 0);
        }
        #endregion
    }

    //------------------------------------------------------------------------
    // Utility class for showing a wait cursor while work is in progress.
    //------------------------------------------------------------------------
    public class WaitCursor : IDisposable
    {
        #region Delegate Methods

        //----------------------------------------------------------------
        // WaitCursor - main class construction.
        //----------------------------------------------------------------
        public WaitCursor()
        {
            // The previous cursor is saved so Dispose can put it back. Instances can nest only if
            // they are disposed in reverse order of creation, since each restores whatever it saw.
            _oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Meant for a using block, so the cursor is restored even when the work throws. A second
        /// Dispose just writes the saved cursor again.
        /// </summary>
        public void Dispose()
        {
            Cursor.Current = _oldCursor;
        }
        #endregion

        /// <summary>
        /// Captured once in the constructor; readonly ensures Dispose always restores exactly that
        /// value.
        /// </summary>
        private readonly Cursor _oldCursor;
    }

}
