// Example host of the WRAP_MAI_Plugin plug-in: it creates the plug-in's classes through their
// interfaces, runs a card session on the first card and the measurement configuration jobs on it,
// and prints what each call returned. Run under Xvfb (the edit dialog is shown and closed from code).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;
using WRAP_MAI_Plugin;

class Program
{
    /// <summary>
    /// Prints a label and its values joined by commas. An array shows at most its first 8 elements
    /// in brackets, followed by " ..." when longer; for example, a 10-element array prints as "[a b
    /// c d e f g h ...]".
    /// </summary>
    static void Print(string AIName, params object[] AIValues)
    {
        Console.WriteLine("{0}: {1}", AIName, string.Join(", ", AIValues.Select(v => v is Array a ? "[" + string.Join(" ", a.Cast<object>().Take(8)) + (a.Length > 8 ? " ..." : "") + "]" : Convert.ToString(v))));
    }

    [STAThread]
    static void Main()
    {
        ICard card = new Card();
        IAD ad = new AD();
        ICounter counter = new Counter();
        IDA da = new DA();
        ITTL ttl = new TTL();
        IOnline online = new Online();
        IMeasurementConfiguration config = new MeasurementConfiguration();

        // card session
        card.GetInstalledDevicesSerialNumbers(out string[] serials);
        // The cast to object keeps the array as one value; without it, params would spread the
        // strings into separate values.
        Print("GetInstalledDevicesSerialNumbers", (object)serials);
        // Only the first installed serial is used, and the int card ID is cast to uint for every
        // later call.
        card.GetCardIDBySerial(serials[0], out int cardID);
        Print("GetCardIDBySerial", serials[0], cardID);
        uint id = (uint)cardID;
        card.OpenDevice(id);
        card.IsDeviceOpen(id, out bool isOpen);
        Print("IsDeviceOpen", isOpen);
        card.GetCardVersionInfos(id, out int mpVersion, out int controller, out string serial, out string cardName, out _, out _, out _, out _, out _, out _, out string libVersion, out string driverVersion, out string netVersion);
        Print("GetCardVersionInfos", serial, cardName, mpVersion, controller, libVersion, driverVersion, netVersion);
        card.GetCardAttributeInfos(id, out int adWidth, out int adRate, out int adChannels, out _, out _, out int daChannels, out _, out _, out int ctChannels, out _, out _, out int ttlChannels);
        Print("GetCardAttributeInfos (AD bits, AD rate, AD, DA, CT, TTL)", adWidth, adRate, adChannels, daChannels, ctChannels, ttlChannels);
        card.GetHW_SW_Extensions(id, out uint hw, out uint sw);
        Print("GetHW_SW_Extensions", hw, sw);

        card.ClearAllChannelLists(id);
        card.ConfigCard(id, 0, 0, false);
        card.SetRunningMode(id, 0);
        // Adds AD channels 0 and 1 with the same arguments, keeping each reference so that a
        // channel can later be addressed by reference instead of by list index.
        ad.AddChannelToList(id, 0, 0, 0, 1, out object adChannel0);
        ad.AddChannelToList(id, 1, 0, 0, 1, out object adChannel1);
        ad.SetFrequency(id, 1000);
        // Filters channel 1 only, at the 1000 Hz just set, with 50 as low cutoff and order 16;
        // channel 0 stays unfiltered for the two reads below.
        online.DigitalFilter_FIR(adChannel1, 0, 1000, 50, 0, false, 16, 2, 0, true, out object filter);
        Print("DigitalFilter_FIR", filter);
        counter.ImpulsConter(id, 0, 0, 0, 1, false, out object ctChannel);
        counter.SetFrequency(id, 100);
        da.AddChannelToList(id, 0, out object daChannel);
        card.GetMeasurementChannels_All(id, out uint[] adList, out uint[] daList, out uint[] ctSync, out uint[] ctList, out bool ttlConfigured);
        Print("GetMeasurementChannels_All (AD, DA, CT sync, CT)", adList, daList, ctSync, ctList);

        // ConfigMeasure comes before StartMeasure, as in the device example; at 1000 Hz the 500 ms
        // wait gives about 500 values per AD channel.
        card.ConfigMeasure(id);
        card.StartMeasure(id);
        Thread.Sleep(500);
        card.GetMeasurementState(id, out bool adOn, out bool ctOn, out bool daOn, out bool adConf, out bool ctConf, out bool daConf);
        Print("GetMeasurementState (AD, CT, DA running; AD, CT, DA configured)", adOn, ctOn, daOn, adConf, ctConf, daConf);
        ad.GetNumberOfValues(id, out uint adValues);
        Print("AD GetNumberOfValues", adValues);
        ad.ReadData(id, 0, 100, out double[] scaled, out int[] raw, out DateTime t0, out double dt, out uint read);
        Print("AD ReadData channel 0 (read, dt, min, max)", read, dt, scaled.Min(), scaled.Max());
        // Reads channel 1 through its reference rather than its list index, reusing the out
        // variables of the previous read.
        ad.ReadData_ByReference(adChannel1, 100, out scaled, out raw, out t0, out dt, out read);
        Print("AD ReadData_ByReference channel 1", scaled);
        counter.GetNumberOfValues(id, out uint ctValues);
        counter.ReadData(id, 0, 10, out uint[] counts, out uint ctRead);
        Print("Counter ReadData (available, read, values)", ctValues, ctRead, counts);

        da.WriteChannelVoltage(id, 0, 2.5);
        card.Audio_DAToggleLoopbackMode(id, true);   // the AD channels now measure the DA output
        Thread.Sleep(200);
        ad.GetNumberOfValues(id, out adValues);
        // Passes the whole available count and keeps only the last value, so the printed reading
        // comes after the 200 ms pause with loopback on.
        ad.ReadData_ByChannelListIndex_ReturnLastValueOnly(id, 0, adValues, out double lastValue, out _, out _, out _, out _);
        Print("DA WriteChannelVoltage 2.5 V, AD channel 0 in loopback", lastValue);
        card.Audio_DAToggleLoopbackMode(id, false);
        // Sets TTL channel 8 to direction 1 and writes state 1, then reads direction and bit back
        // along with ports 0 and 1.
        ttl.SetChannelDirection(id, 8, 1);
        ttl.WriteBit(id, 8, 1);
        ttl.GetChannelDirection(id, 8, out uint direction);
        ttl.ReadBit(id, 8, out uint bit);
        ttl.ReadPort(id, 0, out uint port0);
        ttl.ReadPort(id, 1, out uint port1);
        Print("TTL bit 8 (direction, state), port 0, port 1", direction, bit, port0, port1);

        card.StopMeasure(id);
        card.GetMeasurementState(id, out adOn, out ctOn, out daOn, out adConf, out ctConf, out daConf);
        Print("GetMeasurementState after stop", adOn, ctOn, daOn);
        card.ClearAllChannelLists(id);
        card.CloseDevice(id);
        try
        {
            // Any exception from card ID 99 is caught and its message printed, so the
            // configuration part still runs.
            card.OpenDevice(99);
        }
        catch (Exception e)
        {
            Print("OpenDevice(99)", e.Message);
        }

        // measurement configuration
        string folder = Path.Combine(Path.GetTempPath(), "WrapHost");
        Directory.CreateDirectory(folder);
        // MAI properties go to text, to a file and back, and the loaded copy is asked for its card
        // IDs.
        config.GetMAIProperties(out object properties);
        config.SerializeMAIProperties(properties, out string propertiesXml);
        Print("SerializeMAIProperties (characters)", propertiesXml.Length);
        config.SaveMAIPropertiesToDisk(Path.Combine(folder, "mai.properties"), properties);
        config.LoadMAIPropertiesFromDisk(Path.Combine(folder, "mai.properties"), out object loadedProperties);
        config.GetIncludedCardIDs(loadedProperties, out uint[] includedIDs);
        Print("LoadMAIPropertiesFromDisk, GetIncludedCardIDs", (object)includedIDs);

        config.GetDeviceProperties(id, out object deviceProperties);
        config.SerializeDeviceProperties(deviceProperties, out string devicePropertiesXml);
        config.DeSerializeDeviceProperties(devicePropertiesXml, out object deviceProperties2);
        // The cast to MAIPropertiesDevice is needed to reach SerialNumber on the untyped copy.
        Print("Device properties to and from XML", ((MAIPropertiesDevice)deviceProperties2).SerialNumber);

        config.CreateMAISettingsDevice(deviceProperties, out object settings);
        // what a user chooses: AD channels 0 and 1 at 2 kHz
        MAISettingsDevice deviceSettings = (MAISettingsDevice)settings;
        deviceSettings.AD_ChannelList[0].Active = true;
        deviceSettings.AD_ChannelList[1].Active = true;
        deviceSettings.AD_SetSampleRate = true;
        deviceSettings.AD_SampleRate = 2000;
        // The changed settings pass through text and then a file, so the description and the apply
        // step below work on the copy loaded from disk.
        config.SerializeDeviceSettings(settings, out string settingsXml);
        config.DeSerializeDeviceSettings(settingsXml, out object settingsFromXml);
        config.SaveDeviceSettingsToDisk(Path.Combine(folder, "device.settings"), settingsFromXml);
        config.LoadDeviceSettingsFromDisk(Path.Combine(folder, "device.settings"), out object settingsFromDisk);
        config.GetHumanReadableDeviceSettingsDescription(settingsFromDisk, out string description);
        Print("GetHumanReadableDeviceSettingsDescription", description.Replace(Environment.NewLine, " | "));

        // The loaded settings hold two active AD channels at 2000 Hz, the values to compare with
        // the list size and rate printed next.
        config.ApplyDeviceSettings(id, settingsFromDisk);
        ad.GetChannelListSize(id, out uint adListSize);
        ad.GetFrequency(id, out double adRateSet);
        Print("ApplyDeviceSettings: AD channel list size, AD rate", adListSize, adRateSet);
        card.ClearAllChannelLists(id);

        // the edit dialog; a timer presses its OK button, as the user would
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 1000 };
        // The timer is stopped before the click, so no later tick presses another button; forms
        // without an AcceptButton are skipped, and the ticks repeat every 1000 ms until one has an
        // AcceptButton.
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.AcceptButton != null)
                {
                    timer.Stop();
                    form.AcceptButton.PerformClick();
                    return;
                }
            }
        };
        timer.Start();
        // A WinForms timer ticks only while a message loop runs, and no Application.Run is called
        // here, so its ticks can only arrive while this call shows the dialog.
        config.EditOrCreateDeviceSettings(deviceProperties, settingsFromDisk, "Edit card settings", false, out bool cancelled, out object edited);
        // ReferenceEquals tells whether the call returned the very object it was given or a new
        // one.
        Print("EditOrCreateDeviceSettings (cancelled, same settings)", cancelled, ReferenceEquals(edited, settingsFromDisk));
    }
}
