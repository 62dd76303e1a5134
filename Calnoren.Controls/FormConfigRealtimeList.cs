/*
 * Lists the realtime functions of one analog channel. The owner clears the list, adds the
 * channel's stored functions with AddFunctionConfig and shows the dialog; "Add trigger" and "Edit"
 * open FormConfigTrigger, and an entry changes only when that dialog ends with OK. After the dialog
 * GetConfig stores the list in a channel. Only trigger entries can be edited here; the device
 * properties give the number of TTL pins the trigger dialog offers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal class FormConfigRealtimeList : Form
    {
        private readonly List<MAISettingsChannelADRealtimeFunction> m_Functions = new List<MAISettingsChannelADRealtimeFunction>();

        private ListBox listBoxFunctions;
        private Button buttonAddTrigger;
        private Button buttonEdit;
        private Button buttonClose;

        internal FormConfigRealtimeList()
        {
            this.listBoxFunctions = new ListBox() { Name = "listBoxFunctions", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(200, 121) };
            this.buttonAddTrigger = new Button() { Name = "buttonAddTrigger", Text = "Add trigger...", Location = new System.Drawing.Point(222, 12), Size = new System.Drawing.Size(95, 23) };
            this.buttonEdit = new Button() { Name = "buttonEdit", Text = "Edit...", Location = new System.Drawing.Point(222, 41), Size = new System.Drawing.Size(95, 23) };
            this.buttonClose = new Button() { Name = "buttonClose", Text = "Close", Location = new System.Drawing.Point(222, 110), Size = new System.Drawing.Size(95, 23), DialogResult = DialogResult.OK };
            this.listBoxFunctions.SelectedIndexChanged += (s, e) => EnableButtons();
            this.buttonAddTrigger.Click += new EventHandler(this.buttonAddTrigger_Click);
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            this.Controls.AddRange(new Control[] { this.listBoxFunctions, this.buttonAddTrigger, this.buttonEdit, this.buttonClose });
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(329, 145);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FormConfigRealtimeList";
            this.Text = "Realtime functions";
            EnableButtons();
        }

        internal MAIPropertiesDevice MyDeviceProperties { get; set; }

        internal void ClearRTList()
        {
            m_Functions.Clear();
            this.listBoxFunctions.Items.Clear();
        }

        internal void AddFunctionConfig(MAISettingsChannelADRealtimeFunction AIFunction)
        {
            m_Functions.Add(AIFunction);
            this.listBoxFunctions.Items.Add(AIFunction.Type.ToString());
        }

        internal void EnableButtons()
        {
            int sel = this.listBoxFunctions.SelectedIndex;
            this.buttonAddTrigger.Enabled = !ContainsTriggerEntry();
            this.buttonEdit.Enabled = sel >= 0 && m_Functions[sel].Type == RTFunctionType.Trigger;
        }

        internal bool ContainsTriggerEntry()
        {
            return m_Functions.Exists(f => f.Type == RTFunctionType.Trigger);
        }

        internal int GetCount()
        {
            return m_Functions.Count;
        }

        internal void GetConfig(MAISettingsChannelAD ARChannel)
        {
            ARChannel.RealtimeFunctions = new List<MAISettingsChannelADRealtimeFunction>(m_Functions);
        }

        /// <summary>
        /// The stored function types of a channel, separated by commas; empty without functions.
        /// </summary>
        internal string GetRTFunctionsNames(MAISettingsChannelAD AIChannel)
        {
            if (AIChannel.RealtimeFunctions == null) return "";
            return string.Join(", ", AIChannel.RealtimeFunctions.ConvertAll(f => f.Type.ToString()).ToArray());
        }

        /// <summary>
        /// TTL pins of the device: each of its TTL channels is one line.
        /// </summary>
        private uint NumberOfTTLPins()
        {
            return (MyDeviceProperties != null && MyDeviceProperties.TTLChannels != null) ? (uint)MyDeviceProperties.TTLChannels.Count : 0;
        }

        /// <summary>
        /// Shows the trigger dialog for AIFunction and returns the edited function after OK, or
        /// null after Cancel.
        /// </summary>
        private MAISettingsChannelADRealtimeFunction EditTrigger(MAISettingsChannelADRealtimeFunction AIFunction)
        {
            using (FormConfigTrigger dlg = new FormConfigTrigger())
            {
                dlg.NumberOfTTLPins = NumberOfTTLPins();
                dlg.SetData(AIFunction);
                if (dlg.ShowDialog(this) != DialogResult.OK) return null;
                return dlg.GetData();
            }
        }

        private void buttonAddTrigger_Click(object sender, EventArgs e)
        {
            MAISettingsChannelADRealtimeFunction function = EditTrigger(new MAISettingsChannelADRealtimeFunction() { Type = RTFunctionType.Trigger });
            if (function != null)
            {
                AddFunctionConfig(function);
            }
            EnableButtons();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            int sel = this.listBoxFunctions.SelectedIndex;
            if (sel < 0) return;
            // The dialog writes into the object it is given, so it edits a copy.
            MAISettingsChannelADRealtimeFunction function = EditTrigger(FormConfigureDevice.DeepCopy(m_Functions[sel]));
            if (function != null)
            {
                m_Functions[sel] = function;
            }
            EnableButtons();
        }
    }
}
