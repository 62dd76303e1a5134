/*
 * Handles configuration for the plugin. Settings and properties cross this interface as plain
 * objects and are cast back to the library's MAI types for XML conversion, file loading and
 * saving, dialog editing and application to devices. The Device variants concern one card, while
 * MAISettings and MAIProperties hold lists of devices. Card IDs are not stored: a card's ID is its
 * position in the serial-number list from MAI.GetSerialNumbersOfAllInstalledDevices, so
 * ApplySettings and GetIncludedCardIDs match entries by serial number. A text summary of a device
 * setting lists active channels per type, with sample rates, followed by the running mode.
 */
using System;
using System.Collections.Generic;
using Calnoren;
using Calnoren.Controls;
using Calnoren.MAITransportClasses;
using DeviceReferences;
using System.Windows.Forms;

namespace WRAP_MAI_Plugin
{
    public class MeasurementConfiguration : IMeasurementConfiguration
    {
        public void GetDeviceProperties(uint CardID, out object PropertiesDevice)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Hands back the device's Properties as is, ready for SerializeDeviceProperties,
            // GetIncludedCardIDs or EditOrCreateDeviceSettings.
            PropertiesDevice = device.Properties;
        }

        public void SerializeDeviceProperties(object PropertiesDevice, out string PropertiesAsText)
        {
            // Each Serialize method casts the opaque object back to its expected type and calls
            // that type's ToXML. The DeSerialize methods further down reverse this through
            // FromXML.
            MAIPropertiesDevice properties = PropertiesDevice as MAIPropertiesDevice;
            PropertiesAsText = properties.ToXML();
        }


        public void SerializeDeviceSettings(object SettingsDevice, out string SettingsAsText)
        {
            MAISettingsDevice settings = SettingsDevice as MAISettingsDevice;
            SettingsAsText = settings.ToXML();
        }

        public void SerializeMAIProperties(object Properties, out string PropertiesAsText)
        {
            MAIProperties properties= Properties as MAIProperties;
            PropertiesAsText = properties.ToXML();
        }

        public void SerializeMAISettings(object Settings, out string SettingsAsText)
        {
            MAISettings settings= Settings as MAISettings;
            SettingsAsText = settings.ToXML();

        }


        public void GetHumanReadableDeviceSettingsDescription(object SettingsDevice, out string SettingsDescription)
        {
            // Starts as an empty string, so a null argument returns "" and the first header below
            // can use plain assignment.
            SettingsDescription = "";
            if (SettingsDevice == null)
            {
                return;
            }

            // The text is built in two passes. First the labels of active channels are collected
            // into per-type lists; then each non-empty list becomes one line, and the running-mode
            // text comes last.
            MAISettingsDevice settings = SettingsDevice as MAISettingsDevice;
            List<string> AD_channels = new List<string>();
            List<string> CT_channels = new List<string>();
            List<string> DA_channels = new List<string>();
            List<string> PWM_channels = new List<string>();
            List<string> TTL_channels = new List<string>();

            foreach (MAISettingsChannelAD ad in settings.AD_ChannelList)
            {
                if (ad.Active)
                {
                    AD_channels.Add("AD" + ad.HardwareChannelNumber.ToString());
                }
            }
            // Active TTL entries get a TTL prefix and go into the first list, so they print on the
            // same line as the AD entries, under the AD sample rate.
            foreach (MAISettingsChannelTTL ttl in settings.TTL_ChannelList)
            {
                if (ttl.Active)
                {
                    AD_channels.Add("TTL" + ttl.HardwareChannelNumber.ToString());
                }
            }
            foreach (MAISettingsChannelCT ct in settings.CT_ChannelList)
            {
                if (ct.Active)
                {
                    // Counters with SyncToADChannels set join the first list with a CT prefix and
                    // their mode, as in "CT2(" + mode + ")". Other active counters go to the
                    // counter list with only the number and mode.
                    if (ct.SyncToADChannels == true)
                    {
                        AD_channels.Add("CT" + ct.HardwareChannelNumber.ToString() + "(" + ct.Countermode.ToString() + ")");
                    }
                    else
                    {
                        CT_channels.Add(ct.HardwareChannelNumber.ToString() + "(" + ct.Countermode.ToString() + ")");
                    }
                }
            }
            foreach (MAISettingsChannelDA da in settings.DA_ChannelList)
            {
                if (da.Active)
                {
                    DA_channels.Add(da.HardwareChannelNumber.ToString());
                }
            }
            foreach (MAISettingsChannelPWM pwm in settings.PWM_ChannelList)
            {
                if (pwm.Active)
                {
                    PWM_channels.Add(pwm.HardwareChannelNumber.ToString());
                }
            }
            if (AD_channels.Count > 0)
            {
                SettingsDescription = "AD Kanalliste (" + SamplerateToString(settings.AD_SampleRate) + ") : ";
                // i counts from 1 so that the last entry gets a line break instead of a comma. For
                // entries AD0, AD1, AD2 the line reads "AD0, AD1, AD2" followed by
                // Environment.NewLine.
                int i = 1;
                foreach (string s in AD_channels)
                {
                    SettingsDescription += s;
                    if (i < AD_channels.Count)
                    {
                        SettingsDescription += ", ";
                    }
                    else
                    {
                        SettingsDescription += Environment.NewLine;
                    }
                    i++;
                }
            }

            // The DA, CT and PWM lines repeat the same joining pattern. The DA and CT headers show
            // their own sample rates; the PWM header shows none.
            if (DA_channels.Count > 0)
            {
                SettingsDescription += "DA Kanalliste (" + SamplerateToString(settings.DA_SampleRate) + ") : ";
                int i = 1;
                foreach (string s in DA_channels)
                {
                    SettingsDescription += s;
                    if (i < DA_channels.Count)
                    {
                        SettingsDescription += ", ";
                    }
                    else
                    {
                        SettingsDescription += Environment.NewLine;
                    }
                    i++;
                }
            }


            if (CT_channels.Count > 0)
            {
                SettingsDescription += "CT Kanalliste (" + SamplerateToString(settings.CT_SampleRate) + ") : ";
                int i = 1;
                foreach (string s in CT_channels)
                {
                    SettingsDescription += s;
                    if (i < CT_channels.Count)
                    {
                        SettingsDescription += ", ";
                    }
                    else
                    {
                        SettingsDescription += Environment.NewLine;
                    }
                    i++;
                }
            }
            if (PWM_channels.Count > 0)
            {
                SettingsDescription += "PWM Kanalliste : ";
                int i = 1;
                foreach (string s in PWM_channels)
                {
                    SettingsDescription += s;
                    if (i < PWM_channels.Count)
                    {
                        SettingsDescription += ", ";
                    }
                    else
                    {
                        SettingsDescription += Environment.NewLine;
                    }
                    i++;
                }
            }

            // The SSI line appears only when SSI_Configure is true. The running-mode text is
            // always appended last and has no trailing newline.
            if (settings.SSI_Configure == true)
            {
                SettingsDescription += "SSI konfiruriert." + Environment.NewLine;
            }
            SettingsDescription += RunningModetoString(settings.RunningMode, settings.ExternTrigger);
        }
        /// <summary>
        /// The external trigger decides first. An ext value matching START_TRIGGER or CLOCK fixes
        /// the text; any other value reaches the default branch, where MS picks master or slave and
        /// every other value gives standalone. Case order in a C# switch does not change this.
        /// </summary>
        private static string RunningModetoString(int MS, int ext)
        {

            switch (ext)
            {
                default:
                    {
                        switch (MS)
                        {
                            case (int)MAINetWorkMode.MASTER:
                                return "Running Mode : Master Device";
                            case (int)MAINetWorkMode.SLAVE:
                                return "Running Mode : Slave Device";
                            default:
                                return "Running Mode : Standalone";
                        }
                    }
                case (int)MAIExternTrigger.START_TRIGGER:
                    return "Running Mode : Extenal Start Trigger";
                case (int)MAIExternTrigger.CLOCK:
                    return "Running Mode : Extenal Clock";
            }
        }

        /// <summary>
        /// The unit is chosen by magnitude, with up to four decimals in the current culture's
        /// format. For example, 500 gives "500 Hz", 2500 gives "2.5 kHz" and 1234567.89 gives
        /// "1.2346 MHz". Each later threshold overwrites the earlier string.
        /// </summary>
        private static string SamplerateToString(double p)
        {
            string s = String.Format("{0:0.#### Hz}", p);
            if (p >= 1000)
            {
                s = String.Format("{0:0.#### kHz}", p / 1000.0);
            }
            if (p >= 1000000)
            {
                s = String.Format("{0:0.#### MHz}", p / 1000000.0);
            }
            return s;
        }


        /****************** Laden, Speichern********************/


        public void DeSerializeDeviceProperties(string PropertiesAsText, out object PropertiesDevice)
        {
            // FromXML results are returned untyped. Each one pairs with the Serialize method of
            // the same type above.
            PropertiesDevice = MAIPropertiesDevice.FromXML(PropertiesAsText);
        }

        public void DeSerializeDeviceSettings(string SettingsAsText, out object SettingsDevice)
        {
            SettingsDevice = MAISettingsDevice.FromXML(SettingsAsText);
        }

        public void DeSerializeMAIProperties(string PropertiesAsText, out object Properties)
        {
            Properties = MAIProperties.FromXML(PropertiesAsText);
        }

        public void DeSerializeMAISettings(string SettingsAsText, out object Settings)
        {
            Settings = MAISettings.FromXML(SettingsAsText);
        }

        public void GetMAIProperties(out object Properties)
        {
            // The result covers the whole system, not one card, unlike GetDeviceProperties.
            MAI.GetDeviceList();
            Properties = MAI.Properties;
        }

        public void ApplyDeviceSettings(uint CardID, object SettingsDevice)
        {
            MAISettingsDevice settings = SettingsDevice as MAISettingsDevice;
            // Sets Anonymous on the caller's own settings object before applying it. If that
            // object later appears in a list passed to ApplySettings or GetIncludedCardIDs, it
            // contributes no card ID.
            settings.Anonymous = true;
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.ApplySetting(settings);
        }

        public void ApplySettings(object Settings, out uint[] CardIDs)
        {
            MAISettings settings = Settings as MAISettings;
            // After applying the whole setting, each non-anonymous device entry is looked up by
            // SerialNumber among the installed devices, and its position becomes the card ID. With
            // installed serials [A, B, C] and entries for B and D, CardIDs is [1]. IndexOf returns
            // the first match, so two entries with the same serial yield the same ID twice.
            MAI.ApplySetting(settings);
            List<uint> ibooL_IDs = new List<uint>();
            List<string> cardSNs = MAI.GetSerialNumbersOfAllInstalledDevices();
            foreach (MAISettingsDevice deviceSettings in settings.Devices)
            {
                if (!deviceSettings.Anonymous)
                {
                    int idx = cardSNs.IndexOf(deviceSettings.SerialNumber);
                    if (idx >= 0)
                    {
                        ibooL_IDs.Add((uint)idx);
                    }
                }
            }
            CardIDs = ibooL_IDs.ToArray();
        }

        public void GetIncludedCardIDs(object SettingsOrProperties, out uint[] CardIDs)
        {
            List<string> cardSNs = MAI.GetSerialNumbersOfAllInstalledDevices();
            List<uint> ibooL_IDs = new List<uint>();
            // Dispatches on the runtime type. Device settings and MAISettings skip anonymous
            // entries; properties objects have no such flag and count whenever their serial is
            // installed. Any other type, null included, yields an empty array.
            if (SettingsOrProperties is MAISettingsDevice)
            {
                if (!(SettingsOrProperties as MAISettingsDevice).Anonymous)
                {
                    int idx = cardSNs.IndexOf((SettingsOrProperties as MAISettingsDevice).SerialNumber);
                    if (idx >= 0)
                    {
                        ibooL_IDs.Add((uint)idx);
                    }
                }
            }
            else if (SettingsOrProperties is MAISettings)
            {
                foreach (MAISettingsDevice deviceSettings in (SettingsOrProperties as MAISettings).Devices)
                {
                    if (!deviceSettings.Anonymous)
                    {
                        int idx = cardSNs.IndexOf(deviceSettings.SerialNumber);
                        if (idx >= 0)
                        {
                            ibooL_IDs.Add((uint)idx);
                        }
                    }
                }
            }
            else if (SettingsOrProperties is MAIPropertiesDevice)
            {
                int idx = cardSNs.IndexOf((SettingsOrProperties as MAIPropertiesDevice).SerialNumber);
                if (idx >= 0)
                {
                    ibooL_IDs.Add((uint)idx);
                }
            }
            else if (SettingsOrProperties is MAIProperties)
            {
                foreach (MAIPropertiesDevice deviceProperties in (SettingsOrProperties as MAIProperties).AvailableDevices)
                {
                    int idx = cardSNs.IndexOf(deviceProperties.SerialNumber);
                    if (idx >= 0)
                    {
                        ibooL_IDs.Add((uint)idx);
                    }
                }
            }
            CardIDs = ibooL_IDs.ToArray();
        }

        public void LoadDeviceSettingsFromDisk(string Filename, out object SettingsDevice)
        {
            // Each loader checks that the file exists before calling the library's Load. For all
            // four file kinds, properties included, a missing file throws FileNotFoundException
            // with the message "Settings".
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.IO.FileNotFoundException("Settings");
            }
            SettingsDevice = MAISettingsDevice.Load(Filename);
        }

        public void LoadMAISettingsFromDisk(string Filename, out object Settings)
        {
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.IO.FileNotFoundException("Settings");
            }
            Settings = MAISettings.Load(Filename);
        }

        public void LoadDevicePropertiesFromDisk(string Filename, out object PropertiesDevice)
        {
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.IO.FileNotFoundException("Settings");
            }
            PropertiesDevice = MAIPropertiesDevice.Load(Filename);
        }

        public void LoadMAIPropertiesFromDisk(string Filename, out object Properties)
        {
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.IO.FileNotFoundException("Settings");
            }
            Properties = MAIProperties.Load(Filename);
        }

        public void SaveDeviceSettingsToDisk(string Filename, object SettingsDevice)
        {
            MAISettingsDevice settings = SettingsDevice as MAISettingsDevice;
            // Each saver casts the object and passes it to the static Save of the matching type.
            // There is no existence or overwrite check here.
            MAISettingsDevice.Save(Filename, settings);
        }

        public void SaveMAISettingsToDisk(string Filename, object Settings)
        {
            MAISettings Sttings = Settings as MAISettings;
            MAISettings.Save(Filename, Sttings);
        }

        public void SaveDevicePropertiesToDisk(string Filename, object PropertiesDevice)
        {
            MAIPropertiesDevice properties = PropertiesDevice as MAIPropertiesDevice;
            MAIPropertiesDevice.Save(Filename, properties);
        }

        public void SaveMAIPropertiesToDisk(string Filename, object Properties)
        {
            MAIProperties propertiesMAI = Properties as MAIProperties;
            MAIProperties.Save(Filename, propertiesMAI);
        }

        public void EditOrCreateDeviceSettings(object PropertiesDevice, object SettingsDeviceToEdit, string FormTitle, bool FileMenuVisible, out bool UserCancelled, out object SettingsDeviceWritten)
        {
            // UserCancelled starts true and SettingsDeviceWritten null, so any dialog result other
            // than OK reports a cancel.
            SettingsDeviceWritten = null;
            UserCancelled = true;
            // When SettingsDeviceToEdit is null, a new object created from the properties takes
            // its place, so the dialog always receives settings to show.
            SettingsDeviceToEdit = SettingsDeviceToEdit ?? MAISettingsDevice.Create(PropertiesDevice as MAIPropertiesDevice);
            if (FormConfigureDevice.Show(FormTitle, PropertiesDevice as MAIPropertiesDevice, SettingsDeviceToEdit as MAISettingsDevice, FileMenuVisible) == DialogResult.OK)
            {
                UserCancelled = false;
                // The written object is the same instance that was shown in the dialog. A caller
                // who supplied settings gets its own object back on OK.
                SettingsDeviceWritten = (SettingsDeviceToEdit as MAISettingsDevice);
            }
        }

        public void EditOrCreateMAISettings(object Properties, object SettingsToEdit, string FormTitle, out bool UserCancelled, out object SettingsWritten)
        {
            SettingsWritten = null;
            UserCancelled = true;
            // Follows the same flow as EditOrCreateDeviceSettings, but for MAISettings across
            // devices and without the file-menu switch.
            SettingsToEdit = SettingsToEdit ?? MAISettings.Create(Properties as MAIProperties);

            if (FormConfigureAllDevices.Show(FormTitle, Properties as MAIProperties, SettingsToEdit as MAISettings) == DialogResult.OK)
            {

                UserCancelled = false;
                SettingsWritten = (SettingsToEdit as MAISettings);
            }
        }

        public void CreateMAISettingsDevice(object PropertiesDevice, out object SettingsDevice)
        {
            // Creates device settings from device properties without showing a dialog. It uses the
            // same call EditOrCreateDeviceSettings makes when it gets null.
            SettingsDevice = MAISettingsDevice.Create(PropertiesDevice as MAIPropertiesDevice);
        }
    }
}
