/*
 * Dialog for the user scaling of an analog channel: the mode (none, linear, thermistor) and the
 * factors A and B. SetControls fills it, OK checks that both factors are numbers (en-US) and keeps
 * them, and GetConfig writes the values confirmed with OK into a channel; after Cancel it writes
 * nothing. GetFunctionText gives the short description shown beside the button.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal class FormADUserScaling : Form
    {
        /// <summary>
        /// Mode stored for each item of comboBoxMode, in item order.
        /// </summary>
        private static readonly int[] s_Modes = { (int)AD_UserScalingMode.None, (int)AD_UserScalingMode.Linear, (int)AD_UserScalingMode.Thermistor };

        private ComboBox comboBoxMode;
        private TextBox textBoxFactorA;
        private TextBox textBoxFactorB;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// These hold the values confirmed with OK, or the ones passed to SetControls until then.
        /// GetFunctionText() and GetConfig read these fields, never the text boxes.
        /// </summary>
        private int m_Mode;
        private double m_FactorA;
        private double m_FactorB;

        internal FormADUserScaling()
        {
            this.comboBoxMode = new ComboBox() { Name = "comboBoxMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(90, 12), Size = new System.Drawing.Size(150, 21) };
            this.comboBoxMode.Items.AddRange(new object[] { "None", "Linear: y = A + B * x", "Thermistor" });
            this.textBoxFactorA = new TextBox() { Name = "textBoxFactorA", Location = new System.Drawing.Point(90, 39), Size = new System.Drawing.Size(150, 20) };
            this.textBoxFactorB = new TextBox() { Name = "textBoxFactorB", Location = new System.Drawing.Point(90, 65), Size = new System.Drawing.Size(150, 20) };
            this.buttonOK = new Button() { Name = "buttonOK", Text = "OK", Location = new System.Drawing.Point(84, 97) };
            // Cancel closes through its DialogResult alone. OK has none and closes only from
            // buttonOK_Click, so a rejected entry keeps the dialog open.
            this.buttonCancel = new Button() { Name = "buttonCancel", Text = "Cancel", Location = new System.Drawing.Point(165, 97), DialogResult = DialogResult.Cancel };
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.Controls.AddRange(new Control[] {
                new Label() { Text = "Mode", Location = new System.Drawing.Point(12, 15), AutoSize = true }, this.comboBoxMode,
                new Label() { Text = "Factor A", Location = new System.Drawing.Point(12, 42), AutoSize = true }, this.textBoxFactorA,
                new Label() { Text = "Factor B", Location = new System.Drawing.Point(12, 68), AutoSize = true }, this.textBoxFactorB,
                this.buttonOK, this.buttonCancel });
            // Enter runs buttonOK_Click and Escape acts as Cancel.
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(254, 132);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FormADUserScaling";
            this.Text = "User scaling";
        }

        /// <summary>
        /// Factors are always printed with en-US formatting, so the decimal mark is a dot whatever
        /// the user's culture. Linear with A = 1.5 and B = 0.25 gives "y = 1.5 + 0.25 * x". Every
        /// mode other than Linear and Thermistor, None included, gives "None".
        /// </summary>
        internal static string FunctionText(int AIMode, double AIFactorA, double AIFactorB)
        {
            CultureInfo enUS = CultureInfo.CreateSpecificCulture("en-US");
            switch (AIMode)
            {
                case (int)AD_UserScalingMode.Linear:
                    return "y = " + AIFactorA.ToString(enUS) + " + " + AIFactorB.ToString(enUS) + " * x";
                case (int)AD_UserScalingMode.Thermistor:
                    return "Thermistor (A = " + AIFactorA.ToString(enUS) + ", B = " + AIFactorB.ToString(enUS) + ")";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Formats the given values and ignores the values stored in the dialog.
        /// </summary>
        internal string GetFunctionText(int AIMode, double AIFactorA, double AIFactorB)
        {
            return FunctionText(AIMode, AIFactorA, AIFactorB);
        }

        /// <summary>
        /// Before OK this describes the values given to SetControls, and after OK the parsed ones.
        /// </summary>
        internal string GetFunctionText()
        {
            return FunctionText(m_Mode, m_FactorA, m_FactorB);
        }

        internal void SetControls(int AIMode, double AIFactorA, double AIFactorB)
        {
            m_Mode = AIMode;
            m_FactorA = AIFactorA;
            m_FactorB = AIFactorB;
            // Clears a result left by an earlier showing, so GetConfig writes nothing unless OK is
            // pressed again.
            this.DialogResult = DialogResult.None;
            // A mode not found in s_Modes makes IndexOf return -1, which Math.Max turns into item
            // 0, None. m_Mode still keeps the unknown value until OK replaces it.
            this.comboBoxMode.SelectedIndex = Math.Max(0, Array.IndexOf(s_Modes, AIMode));
            // Written with en-US, the same culture buttonOK_Click parses with, so an unedited
            // value reads back without error.
            this.textBoxFactorA.Text = AIFactorA.ToString(CultureInfo.CreateSpecificCulture("en-US"));
            this.textBoxFactorB.Text = AIFactorB.ToString(CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Writes mode and factors only when the dialog was closed with OK.
        /// </summary>
        internal void GetConfig(MAISettingsChannelAD ARChannel)
        {
            if (this.DialogResult != DialogResult.OK) return;
            ARChannel.UserScalingMode = m_Mode;
            ARChannel.UserScalingFactorA = m_FactorA;
            ARChannel.UserScalingFactorB = m_FactorB;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            double a, b;
            CultureInfo enUS = CultureInfo.CreateSpecificCulture("en-US");
            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // spaces, but no thousands separator. So "2.5e-3" parses and "1,5" is rejected.
            if (!double.TryParse(this.textBoxFactorA.Text, NumberStyles.Float, enUS, out a))
            {
                MessageBox.Show("Factor A is not a number.");
                return;
            }
            if (!double.TryParse(this.textBoxFactorB.Text, NumberStyles.Float, enUS, out b))
            {
                MessageBox.Show("Factor B is not a number.");
                return;
            }
            // Nothing is stored until both factors parse, so a rejected OK keeps the previous mode
            // and factors. The combo index maps back through s_Modes, and an empty combo counts as
            // None.
            m_Mode = s_Modes[Math.Max(0, this.comboBoxMode.SelectedIndex)];
            m_FactorA = a;
            m_FactorB = b;
            // GetConfig checks this result before it writes anything into a channel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
