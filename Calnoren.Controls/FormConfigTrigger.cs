/*
 * Edits one start trigger and one stop trigger, both held in a
 * MAISettingsChannelADRealtimeFunction object. The caller sets NumberOfTTLPins and calls SetData
 * before showing the form. SetData copies the object's values into the controls. The Load handler
 * then fills the pin lists and selects the stored pins. The OK handler writes the controls back
 * into the object and checks the threshold text before closing, and GetData hands the object back
 * afterwards.
 */
using System;
using System.Windows.Forms;

using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal partial class FormConfigTrigger : Form
    {
        /// <summary>
        /// Starts as a fresh object, so GetData returns default settings if SetData is never
        /// called. SetData replaces it with the caller's object.
        /// </summary>
        private MAISettingsChannelADRealtimeFunction m_retrun = new MAISettingsChannelADRealtimeFunction();

        internal FormConfigTrigger()
        {
            InitializeComponent();
            
            // Every combo gets a valid selection here. Setting the type combos to 0 also fires
            // their SelectedIndexChanged handlers, which InitializeComponent has already wired,
            // and this disables both second-threshold boxes.
            comboBoxTTLInit1.SelectedIndex = 0;
            comboBoxTTLInit2.SelectedIndex = 0;
            comboBoxType1.SelectedIndex = 0;
            comboBoxType2.SelectedIndex = 0;
            comboBoxTTLTrigger2.SelectedIndex = 0;
            comboBoxTTLTrigger1.SelectedIndex = 0;
        }

        /// <summary>
        /// Pins from SetData wait here because the pin combos stay empty until the Load handler
        /// fills them.
        /// </summary>
        private int SelectedPin1;
        private int SelectedPin2;
        internal UInt32 NumberOfTTLPins { get; set; }

        private void FormConfigTrigger_Load(object sender, EventArgs e)
        {
            comboBoxTTLPin1.Items.Clear();
            comboBoxTTLPin2.Items.Clear();
            // Item i is the text of pin i, so a selected index equals the pin number. With 4 pins,
            // both lists hold 0 to 3.
            for (int i = 0; i < NumberOfTTLPins; i++)
            {
                comboBoxTTLPin1.Items.Add(i.ToString());
                comboBoxTTLPin2.Items.Add(i.ToString());
            }

            // With no pins, both lists stay empty and their selections stay at -1. Otherwise each
            // stored pin must be below NumberOfTTLPins, or setting SelectedIndex throws
            // ArgumentOutOfRangeException.
            if (NumberOfTTLPins > 0)
            {
                comboBoxTTLPin1.SelectedIndex = SelectedPin1;
                comboBoxTTLPin2.SelectedIndex = SelectedPin2;
            }
        }

        internal MAISettingsChannelADRealtimeFunction GetData()
        {
            return m_retrun;
        }

        internal void SetData(MAISettingsChannelADRealtimeFunction AIRealtimeEntryTrigger)
        {
            m_retrun = AIRealtimeEntryTrigger;

            SelectedPin1 = (int)m_retrun.StartTrigger.TTLKlemme;
            SelectedPin2 = (int)m_retrun.StopTrigger.TTLKlemme;

            checkBoxReTrigger.Checked = m_retrun.Retrigger;

            // Each boolean maps to index 0 for false and 1 for true, which matches the index == 1
            // tests in buttonOK_Click.
            comboBoxTTLInit1.SelectedIndex = 0;
            if (m_retrun.StartTrigger.TTLStartZustand == true)
                comboBoxTTLInit1.SelectedIndex = 1;
            comboBoxTTLInit2.SelectedIndex = 0;
            if (m_retrun.StopTrigger.TTLStartZustand == true)
                comboBoxTTLInit2.SelectedIndex = 1;

            comboBoxTTLTrigger1.SelectedIndex = 0;
            if (m_retrun.StartTrigger.TTLTriggeredZustand == true)
                comboBoxTTLTrigger1.SelectedIndex = 1;
            comboBoxTTLTrigger2.SelectedIndex = 0;
            if (m_retrun.StopTrigger.TTLTriggeredZustand == true)
                comboBoxTTLTrigger2.SelectedIndex = 1;

            // Typ is used directly as an index into the eight type entries, 0 to 7. Setting it
            // fires the handler that enables or disables the second threshold box.
            comboBoxType1.SelectedIndex = m_retrun.StartTrigger.Typ;
            comboBoxType2.SelectedIndex = m_retrun.StopTrigger.Typ;
            checkBoxEnableAtSt1.Checked = m_retrun.StartTrigger.EnabledAtStart;
            checkBoxEnableAtSt2.Checked = m_retrun.StopTrigger.EnabledAtStart;
            checkBoxActive1.Checked = m_retrun.StartTrigger.Aktiv;
            checkBoxActive2.Checked = m_retrun.StopTrigger.Aktiv;

            checkBoxStartsmeas1.Checked = m_retrun.StartTrigger.TriggerStartetMessung;
            checkBoxStartsmeas2.Checked = m_retrun.StopTrigger.TriggerStartetMessung;

            checkBoxSetsTTL1.Checked = m_retrun.StartTrigger.TriggerSetztTTL;
            checkBoxSetsTTL2.Checked = m_retrun.StopTrigger.TriggerSetztTTL;

            // en-US formatting always uses a dot as the decimal mark, so 0.5 becomes "0.5"
            // whatever the user's culture. This is the same form that buttonOK_Click parses back.
            textBoxTrig1Thresh1.Text = m_retrun.StartTrigger.Schwellwert1.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            textBoxTrig2Thresh1.Text = m_retrun.StopTrigger.Schwellwert1.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            textBoxTrig1Thresh2.Text = m_retrun.StartTrigger.Schwellwert2.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            textBoxTrig2Thresh2.Text = m_retrun.StopTrigger.Schwellwert2.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Every setting is copied from the controls before the checks below run. A failed
            // check only keeps the form open and leaves DialogResult unset.
            m_retrun.Type = RTFunctionType.Trigger;

            m_retrun.Retrigger = checkBoxReTrigger.Checked;

            m_retrun.StartTrigger.TTLKlemme = (UInt32)comboBoxTTLPin1.SelectedIndex;
            m_retrun.StopTrigger.TTLKlemme = (UInt32)comboBoxTTLPin2.SelectedIndex;

            m_retrun.StartTrigger.TTLStartZustand = comboBoxTTLInit1.SelectedIndex == 1;
            m_retrun.StopTrigger.TTLStartZustand = comboBoxTTLInit2.SelectedIndex == 1;
            m_retrun.StartTrigger.Typ = comboBoxType1.SelectedIndex;
            m_retrun.StopTrigger.Typ = comboBoxType2.SelectedIndex;
            m_retrun.StartTrigger.TTLTriggeredZustand = comboBoxTTLTrigger1.SelectedIndex == 1;
            m_retrun.StopTrigger.TTLTriggeredZustand = comboBoxTTLTrigger2.SelectedIndex == 1;
            m_retrun.StartTrigger.EnabledAtStart = checkBoxEnableAtSt1.Checked;
            m_retrun.StopTrigger.EnabledAtStart = checkBoxEnableAtSt2.Checked;
            m_retrun.StartTrigger.Aktiv = checkBoxActive1.Checked;
            m_retrun.StopTrigger.Aktiv = checkBoxActive2.Checked;
            m_retrun.StartTrigger.TriggerStartetMessung = checkBoxStartsmeas1.Checked;
            m_retrun.StopTrigger.TriggerStartetMessung = checkBoxStartsmeas2.Checked;
            m_retrun.StartTrigger.TriggerSetztTTL = checkBoxSetsTTL1.Checked;
            m_retrun.StopTrigger.TriggerSetztTTL = checkBoxSetsTTL2.Checked;
            // At least one trigger must be active; otherwise a message is shown and the form stays
            // open.
            if (!checkBoxActive1.Checked && !checkBoxActive2.Checked)
            {
                MessageBox.Show(Resources.ResourceStrings.RT_NoTriggerActive);
                return;
            }
            if (checkBoxActive1.Checked == true)
            {
                // TryParse writes straight into the threshold field. With NumberStyles.Float and
                // en-US, "1.5" and "-2e3" pass, but "1,5" fails and shows the message with 1 as
                // the threshold number. Thresholds of an inactive trigger are not parsed and keep
                // their earlier values.
                if (!double.TryParse(textBoxTrig1Thresh1.Text,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                    out m_retrun.StartTrigger.Schwellwert1))
                {
                    MessageBox.Show(string.Format(Resources.ResourceStrings.RT_StartTriggerThresholdNotANumber, 1));
                    return;
                }
                // The second threshold is read only while its box is enabled, that is, for types 4
                // and 7.
                if (textBoxTrig1Thresh2.Enabled)
                    if (!double.TryParse(textBoxTrig1Thresh2.Text,
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                        out m_retrun.StartTrigger.Schwellwert2))
                    {
                        MessageBox.Show(string.Format(Resources.ResourceStrings.RT_StartTriggerThresholdNotANumber, 2));
                        return;
                    }
            }
            if (checkBoxActive2.Checked == true)
            {
                if (!double.TryParse(textBoxTrig2Thresh1.Text,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                    out m_retrun.StopTrigger.Schwellwert1))
                {
                    MessageBox.Show(string.Format(Resources.ResourceStrings.RT_StopTriggerThresholdNotANumber, 1));
                    return;
                }
                if (textBoxTrig2Thresh2.Enabled)
                    if (!double.TryParse(textBoxTrig2Thresh2.Text,
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                        out m_retrun.StopTrigger.Schwellwert2))
                    {
                        MessageBox.Show(string.Format(Resources.ResourceStrings.RT_StopTriggerThresholdNotANumber, 2));
                        return;
                    }
            }
            // Reached only after every needed threshold has parsed. button2 closes the form with
            // DialogResult.Cancel instead.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void comboBoxType2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Types 4 and 7 are the only types that take a second threshold.
            textBoxTrig2Thresh2.Enabled = (comboBoxType2.SelectedIndex == 4) || (comboBoxType2.SelectedIndex == 7);
        }

        private void comboBoxType1_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxTrig1Thresh2.Enabled = (comboBoxType1.SelectedIndex == 4) || (comboBoxType1.SelectedIndex == 7);
        }
    }
}
