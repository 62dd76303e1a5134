/*
 * Declares configuration calls for two scopes: one card (the Device calls) and all cards together
 * (the MAI calls), each with properties and settings passed as untyped objects. Each scope has
 * matching calls to turn such an object into text and back, to save it to a file and load it, and
 * to create, edit or apply settings. Objects from one call are meant to be fed into the others, as
 * the host example does when it chains serialize, save, load and apply.
 */
namespace WRAP_MAI_Plugin
{
    public interface IMeasurementConfiguration
    {
        void GetDeviceProperties(uint CardID, out object PropertiesDevice);
        void SerializeDeviceProperties(object PropertiesDevice, out string PropertiesAsText);
        void SerializeDeviceSettings(object SettingsDevice, out string SettingsAsText);
        void SerializeMAIProperties(object Properties, out string PropertiesAsText);
        void SerializeMAISettings(object Settings, out string SettingsAsText);
        void GetHumanReadableDeviceSettingsDescription(object SettingsDevice, out string SettingsDescription);
        void DeSerializeDeviceProperties(string PropertiesAsText, out object PropertiesDevice);
        void DeSerializeDeviceSettings(string SettingsAsText, out object SettingsDevice);
        void DeSerializeMAIProperties(string PropertiesAsText, out object Properties);
        void DeSerializeMAISettings(string SettingsAsText, out object Settings);
        void GetMAIProperties(out object Properties);
        void ApplyDeviceSettings(uint CardID, object SettingsDevice);
        void ApplySettings(object Settings, out uint[] CardIDs);
        /// <summary>
        /// The host example passes MAI properties loaded from disk here.
        /// </summary>
        void GetIncludedCardIDs(object SettingsOrProperties, out uint[] CardIDs);
        void LoadDeviceSettingsFromDisk(string Filename, out object SettingsDevice);
        void LoadMAISettingsFromDisk(string Filename, out object Settings);
        void LoadDevicePropertiesFromDisk(string Filename, out object PropertiesDevice);
        void LoadMAIPropertiesFromDisk(string Filename, out object Properties);
        void SaveDeviceSettingsToDisk(string Filename, object SettingsDevice);
        void SaveMAISettingsToDisk(string Filename, object Settings);
        void SaveDevicePropertiesToDisk(string Filename, object PropertiesDevice);
        void SaveMAIPropertiesToDisk(string Filename, object Properties);
        /// <summary>
        /// Both edit calls report a cancel through UserCancelled and return the written settings
        /// separately from the input object; only the device variant has FileMenuVisible.
        /// </summary>
        void EditOrCreateDeviceSettings(object PropertiesDevice, object SettingsDeviceToEdit, string FormTitle, bool FileMenuVisible, out bool UserCancelled, out object SettingsDeviceWritten);
        void EditOrCreateMAISettings(object Properties, object SettingsToEdit, string FormTitle, out bool UserCancelled, out object SettingsWritten);
        /// <summary>
        /// The host example builds its device settings here from device properties and then changes
        /// the channel list in code.
        /// </summary>
        void CreateMAISettingsDevice(object PropertiesDevice, out object SettingsDevice);
    }
}
