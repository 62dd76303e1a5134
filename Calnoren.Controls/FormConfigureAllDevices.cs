/*
 * Dialog that edits the settings of every device in MAIProperties, one at a time in a
 * DeviceConfiguration control chosen from a device list. Each device is matched to its settings by
 * serial number; a device without settings gets new ones created from its properties. The dialog
 * works on a copy; OK copies it back into the caller's MAISettings, Cancel leaves that unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    /// <summary>
    /// Holds a single DeviceConfiguration that is reused for every device; picking another combo
    /// entry swaps the properties and settings objects it shows, so there is no per-device control
    /// to keep in step.
    /// </summary>
    public class FormConfigureAllDevices : Form
    {
        internal ComboBox comboBoxDevice;
        internal DeviceConfiguration deviceConfiguration;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// Set only by Show before the dialog opens; the selection handler indexes its
        /// AvailableDevices, so it must be the same object whose devices filled the combo box.
        /// </summary>
        private MAIProperties m_Properties;
        /// <summary>
        /// Settings of each device of m_Properties, in the same order.
        /// </summary>
        private readonly List<MAISettingsDevice> m_DeviceSettings = new List<MAISettingsDevice>();

        internal FormConfigureAllDevices()
        {
            // DropDownList restricts the user to the listed entries, so SelectedIndex is either -1
            // or a valid position in both parallel lists.
            this.comboBoxDevice = new ComboBox() { Name = "comboBoxDevice", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(60, 6), Size = new System.Drawing.Size(300, 21) };
            this.comboBoxDevice.SelectedIndexChanged += new EventHandler(this.comboBoxDevice_SelectedIndexChanged);
            this.deviceConfiguration = new DeviceConfiguration() { Name = "deviceConfiguration", Location = new System.Drawing.Point(0, 33) };
            this.deviceConfiguration.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonOK = new Button() { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(486, 428) };
            this.buttonCancel = new Button() { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(567, 428) };
            this.buttonOK.Anchor = this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(654, 463);
            this.Controls.AddRange(new Control[] { new Label() { Text = "Device", Location = new System.Drawing.Point(6, 9), AutoSize = true }, this.comboBoxDevice, this.deviceConfiguration, this.buttonOK, this.buttonCancel });
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FormConfigureAllDevices";
            this.ResumeLayout(false);
        }

        public static DialogResult Show(string AITitle, MAIProperties AIProperties, MAISettings ARSettings)
        {
            using (FormConfigureAllDevices dlg = new FormConfigureAllDevices())
            {
                dlg.Text = AITitle;
                // All edits go into this deep copy; ARSettings is touched only after OK, so Cancel
                // needs no undo step.
                MAISettings edited = FormConfigureDevice.DeepCopy(ARSettings);
                // A null list is replaced here so that Find and Add below also work for settings
                // that hold no devices yet.
                if (edited.Devices == null) edited.Devices = new List<MAISettingsDevice>();
                dlg.m_Properties = AIProperties;

                if (AIProperties != null && AIProperties.AvailableDevices != null)
                {
                    foreach (MAIPropertiesDevice device in AIProperties.AvailableDevices)
                    {
                        // Find returns the first entry with an equal serial number, so when two
                        // stored entries share one, only the first is ever shown and edited.
                        MAISettingsDevice settings = edited.Devices.Find(d => d.SerialNumber == device.SerialNumber);
                        if (settings == null)
                        {
                            // The new entry also goes into edited.Devices, so after OK the
                            // caller's settings gain it; after Cancel it is dropped along with the
                            // copy.
                            settings = MAISettingsDevice.Create(device);
                            edited.Devices.Add(settings);
                        }
                        // Added in step with the combo item, so index i of m_DeviceSettings,
                        // comboBoxDevice.Items and AvailableDevices names the same device; the
                        // third device listed, for example, is AvailableDevices[2] and
                        // m_DeviceSettings[2].
                        dlg.m_DeviceSettings.Add(settings);
                        dlg.comboBoxDevice.Items.Add(device.SerialNumber + " (" + device.DeviceType + ")");
                    }
                }
                // Setting the index raises SelectedIndexChanged, which loads the first device into
                // the control before the dialog appears; with no devices the control stays empty.
                if (dlg.comboBoxDevice.Items.Count > 0) dlg.comboBoxDevice.SelectedIndex = 0;

                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // CopyFields writes edited's public fields into the caller's existing
                    // MAISettings object, so references the caller already holds to it stay valid
                    // and now see the edited Devices list.
                    FormConfigureDevice.CopyFields(edited, ARSettings);
                }
                return result;
            }
        }

        private void comboBoxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.comboBoxDevice.SelectedIndex;
            // The combo box reports -1 when nothing is selected, which would be out of range for
            // the two lists below.
            if (index < 0) return;
            this.deviceConfiguration.DeviceProperties = m_Properties.AvailableDevices[index];
            // The control receives the very object held in edited.Devices, so whatever it changes
            // on that object is what OK copies back.
            this.deviceConfiguration.DeviceSettings = m_DeviceSettings[index];
        }
    }
}
