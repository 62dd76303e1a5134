/*
 * Dialog that edits one device's settings in a DeviceConfiguration control. Show hands the
 * control the device's properties and a copy of the settings; OK copies the edited values back
 * into the caller's settings object, Cancel leaves it as it was. The File menu, shown on request,
 * opens and saves settings files (XML for *.xml, binary otherwise).
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    /// <summary>
    /// Show here and FormConfigureAllDevices both rely on the static DeepCopy and CopyFields for
    /// the same pattern: edit a copy, then commit it on OK.
    /// </summary>
    public class FormConfigureDevice : Form
    {
        internal DeviceConfiguration deviceConfiguration;
        private MenuStrip menuStrip;
        private Button buttonOK;
        private Button buttonCancel;

        internal FormConfigureDevice()
        {
            this.deviceConfiguration = new DeviceConfiguration() { Name = "deviceConfiguration", Location = new System.Drawing.Point(0, 27) };
            this.deviceConfiguration.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Built in code; Show hides the whole strip when the caller asks for no file access,
            // which also removes Open and Save as.
            this.menuStrip = new MenuStrip() { Name = "menuStrip" };
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Open...", null, new EventHandler(this.open_Click));
            file.DropDownItems.Add("Save as...", null, new EventHandler(this.save_Click));
            this.menuStrip.Items.Add(file);
            this.buttonOK = new Button() { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(486, 422) };
            this.buttonCancel = new Button() { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(567, 422) };
            this.buttonOK.Anchor = this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(654, 457);
            this.Controls.AddRange(new Control[] { this.deviceConfiguration, this.buttonOK, this.buttonCancel, this.menuStrip });
            this.MainMenuStrip = this.menuStrip;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FormConfigureDevice";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Edits ARSettings for the device AIProperties describes.
        /// </summary>
        public static DialogResult Show(string AITitle, MAIPropertiesDevice AIProperties, MAISettingsDevice ARSettings, bool AIFileMenuVisible)
        {
            using (FormConfigureDevice dlg = new FormConfigureDevice())
            {
                dlg.Text = AITitle;
                dlg.menuStrip.Visible = AIFileMenuVisible;
                dlg.deviceConfiguration.DeviceProperties = AIProperties;
                // The control works on a deep copy, so edits made before Cancel never reach
                // ARSettings.
                dlg.deviceConfiguration.DeviceSettings = DeepCopy(ARSettings);

                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Reads the control's current settings object; after File > Open this is the
                    // loaded object rather than the copy, so OK commits the file's values.
                    CopyFields(dlg.deviceConfiguration.DeviceSettings, ARSettings);
                }
                return result;
            }
        }

        /// <summary>
        /// Copies by a BinaryFormatter round trip: the whole object graph reachable from AIObject
        /// is serialized and rebuilt, so every type in it must be serializable or Serialize throws,
        /// and the result shares no references with the input.
        /// </summary>
        internal static T DeepCopy<T>(T AIObject)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, AIObject);
                // Rewinds so that Deserialize reads from the start of what Serialize just wrote;
                // left at the end, the stream would have no data to read.
                ms.Position = 0;
                return (T)bf.Deserialize(ms);
            }
        }

        /// <summary>
        /// Copies every public field of AISource into ARTarget, so the caller's object holds the
        /// edited values.
        /// </summary>
        internal static void CopyFields<T>(T AISource, T ARTarget)
        {
            // Copies only the public instance fields of the static type T; properties, non-public
            // fields and fields that only a more derived runtime type has are left alone. The copy
            // is shallow: a list field in ARTarget ends up referring to the same list as the one
            // in AISource.
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(ARTarget, field.GetValue(AISource));
            }
        }

        private void open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog() { Filter = "Settings (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                // Cancel in the file dialog leaves the current settings untouched.
                if (ofd.ShowDialog(this) != DialogResult.OK) return;
                // The extension test ignores case, so "Setup.XML" goes to LoadFromXML, while
                // "setup.dat" or a name without an extension goes to the binary Load; the loaded
                // object replaces the control's settings until OK or Cancel decides.
                this.deviceConfiguration.DeviceSettings = ofd.FileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)
                    ? MAISettingsDevice.LoadFromXML(ofd.FileName) : MAISettingsDevice.Load(ofd.FileName);
            }
        }

        private void save_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog() { Filter = "Settings (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (sfd.ShowDialog(this) != DialogResult.OK) return;
                // Uses the same case-insensitive rule as Open, so a file saved under a name is
                // read back by the matching loader.
                if (sfd.FileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    MAISettingsDevice.SaveAsXML(sfd.FileName, this.deviceConfiguration.DeviceSettings);
                else
                    MAISettingsDevice.Save(sfd.FileName, this.deviceConfiguration.DeviceSettings);
            }
        }
    }
}
