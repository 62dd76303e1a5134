// The plug-in's jobs through its interfaces, on the device stand-in (two simulated cards).
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Calnoren.MAITransportClasses;
using WRAP_MAI_Plugin;
using Xunit;

/// <summary>
/// Each test gets a new instance, so the constructor opens the first reported card and clears its
/// channel lists before every test.
/// </summary>
public class PluginTests
{
    readonly ICard card = new Card();
    readonly IAD ad = new AD();
    readonly uint id;

    public PluginTests()
    {
        card.GetInstalledDevicesSerialNumbers(out string[] serials);
        // Resolves the card ID from the serial; all later calls take this ID.
        card.GetCardIDBySerial(serials[0], out int cardID);
        id = (uint)cardID;
        card.OpenDevice(id);
        card.ClearAllChannelLists(id);
    }

    [Fact]
    public void CardSessionConfiguresStartsAndStops()
    {
        // Only the serial and the driver text are kept from the version infos.
        card.GetCardVersionInfos(id, out _, out _, out string serial, out _, out _, out _, out _, out _, out _, out _, out _, out string driver, out _);
        card.GetCardIDBySerial(serial, out int byserial);
        Assert.Equal((int)id, byserial);
        Assert.False(string.IsNullOrEmpty(driver));

        card.ConfigCard(id, 0, 0, false);
        // AD channel 2 becomes the list's only entry; the check below expects 0, not 2.
        ad.AddChannelToList(id, 2, 0, 0, 1, out _);
        card.ConfigMeasure(id);
        card.StartMeasure(id);
        // State is read while running and again after stop, to see the AD flag switch off.
        card.GetMeasurementState(id, out bool adOn, out _, out bool daOn, out bool adConfigured, out _, out _);
        card.GetMeasurementChannels_All(id, out uint[] adChannels, out _, out _, out _, out _);
        card.StopMeasure(id);
        card.GetMeasurementState(id, out bool adOnAfterStop, out _, out _, out _, out _, out _);

        Assert.True(adOn && adConfigured && !daOn);
        Assert.False(adOnAfterStop);
        Assert.Equal(new uint[] { 0 }, adChannels);   // channel list entries
    }

    [Fact]
    public void ChannelFunctionsMeasureAndOutput()
    {
        ICounter counter = new Counter();
        IDA da = new DA();
        ITTL ttl = new TTL();
        IOnline online = new Online();

        ad.AddChannelToList(id, 0, 0, 0, 1, out object adChannel);
        // The second AD channel is the input of the PID controller and FIR filter below.
        ad.AddChannelToList(id, 1, 0, 0, 1, out object controlledChannel);
        ad.SetFrequency(id, 1000);
        online.PID_Controller(controlledChannel, 1, 0.5, 0, 0, 1, 0, -10, 10, 1, 1000, out object pid);
        online.PID_ChangeParameter(pid, 2, 1, 0);
        online.DigitalFilter_FIR(controlledChannel, 0, 1000, 50, 0, false, 16, 2, 0, true, out object fir);
        counter.ImpulsConter(id, 0, 0, 0, 1, false, out _);
        da.AddChannelToList(id, 0, out _);
        da.WriteChannelVoltage(id, 0, 0.5);
        // With loopback, the AD channels measure the 0.5 V written to DA channel 0, so every
        // scaled sample should be 0.5 to 2 decimals.
        card.Audio_DAToggleLoopbackMode(id, true);   // AD channels measure the DA output
        ttl.SetChannelDirection(id, 8, 1);
        // Bit 8 is first made an output, then set, so ReadBit below must return 1.
        ttl.WriteBit(id, 8, 1);
        new PWM().PreparePWMOutput(id, 0, 1000, 50);
        new SSI().ConfigSSI(id, false, 0, 0, 100000, 1);

        card.ConfigMeasure(id);
        card.StartMeasure(id);
        // 300 ms at 1000 Hz gives about 300 samples, more than the 50 read.
        Thread.Sleep(300);
        ad.ReadData(id, 0, 50, out double[] scaled, out _, out _, out double dt, out uint adRead);
        counter.ReadData(id, 0, 10, out uint[] counts, out uint ctRead);
        ttl.ReadBit(id, 8, out uint bit);
        card.StopMeasure(id);
        // Switches loopback off again so the card setting does not carry into other tests.
        card.Audio_DAToggleLoopbackMode(id, false);

        Assert.NotNull(fir);
        Assert.Equal(50u, adRead);
        // 1 / 1000 Hz = 0.001 s sample spacing.
        Assert.Equal(0.001, dt, 6);
        Assert.All(scaled, v => Assert.Equal(0.5, v, 2));
        Assert.Equal(10u, ctRead);
        // The impulse counter counts up, so the last of 10 readings exceeds the first.
        Assert.True(counts[9] > counts[0]);
        Assert.Equal(1u, bit);
    }

    [Fact]
    public void MeasurementConfigurationRoundTripsAppliesAndEdits()
    {
        IMeasurementConfiguration config = new MeasurementConfiguration();
        config.GetDeviceProperties(id, out object properties);
        config.CreateMAISettingsDevice(properties, out object created);
        MAISettingsDevice settings = (MAISettingsDevice)created;
        // Activates AD channel 3 and sets 2000 Hz; the description and the applied card must then
        // show AD3 alone at 2 kHz.
        settings.AD_ChannelList[3].Active = true;
        settings.AD_SetSampleRate = true;
        settings.AD_SampleRate = 2000;

        string file = Path.Combine(Path.GetTempPath(), "WRAP_MAI_Plugin.Tests.settings");
        config.SerializeDeviceSettings(settings, out string xml);
        // The settings pass through an XML string, then a file, and the loaded copy is what gets
        // described and applied.
        config.DeSerializeDeviceSettings(xml, out object fromXml);
        config.SaveDeviceSettingsToDisk(file, fromXml);
        config.LoadDeviceSettingsFromDisk(file, out object loaded);
        config.GetHumanReadableDeviceSettingsDescription(loaded, out string description);
        config.ApplyDeviceSettings(id, loaded);
        ad.GetChannelListSize(id, out uint listSize);
        ad.GetFrequency(id, out double rate);

        Assert.StartsWith("AD Kanalliste (2 kHz) : AD3" + Environment.NewLine, description);
        Assert.EndsWith("Running Mode : Standalone", description);
        // Only AD3 is active, so applying the settings leaves a one-entry channel list.
        Assert.Equal(1u, listSize);
        Assert.Equal(2000, rate);

        // Must be armed before EditOrCreateDeviceSettings, which blocks until its dialog closes.
        ChooseMasterAndOK();
        config.EditOrCreateDeviceSettings(properties, loaded, "Edit", false, out bool cancelled, out object written);
        Assert.False(cancelled);
        // The given settings object is edited and returned as is, not copied.
        Assert.Same(loaded, written);
        // Running mode index 1, as chosen in the dialog.
        Assert.Equal(1, ((MAISettingsDevice)written).RunningMode);
    }

    // the next dialog: running mode "Master" on the first card, then OK
    static void ChooseMasterAndOK()
    {
        // A Windows Forms timer ticks on the thread running the dialog's message loop, so it can
        // reach the modal form. While no form is open, each tick does nothing and it retries every
        // 500 ms.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 500 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                // Stops first so a later tick cannot click a second dialog.
                timer.Stop();
                ((ComboBox)form.Controls.Find("comboBoxRunningmode", true)[0]).SelectedIndex = 1;
                form.AcceptButton.PerformClick();
                return;
            }
        };
        timer.Start();
    }

    [Fact]
    public void EditOrCreateWithNoSettingsReturnsTheCreatedOnes()
    {
        IMeasurementConfiguration config = new MeasurementConfiguration();
        config.GetDeviceProperties(id, out object properties);
        ChooseMasterAndOK();
        // With null settings, the dialog edits newly created settings and returns those.
        config.EditOrCreateDeviceSettings(properties, null, "Create", false, out bool cancelled, out object written);
        Assert.False(cancelled);
        Assert.Equal(1, ((MAISettingsDevice)written).RunningMode);

        ChooseMasterAndOK();
        // The same flow for whole MAISettings built from all device properties.
        config.EditOrCreateMAISettings(Calnoren.MAI.Properties, null, "Create", out cancelled, out written);
        Assert.False(cancelled);
        Assert.Equal(1, ((MAISettings)written).Devices[0].RunningMode);
    }

    [Fact]
    public void SettingsSummaryListsPWMChannelsApartFromDA()
    {
        IMeasurementConfiguration config = new MeasurementConfiguration();
        config.GetDeviceProperties(id, out object properties);
        config.CreateMAISettingsDevice(properties, out object created);
        MAISettingsDevice settings = (MAISettingsDevice)created;
        // PWM channel 0 and DA channel 2 are activated, so the summary must end the DA line with 2
        // and show PWM on a line of its own.
        settings.PWM_ChannelList[0].Active = true;
        settings.DA_ChannelList[2].Active = true;
        config.GetHumanReadableDeviceSettingsDescription(settings, out string description);

        Assert.Contains(") : 2" + Environment.NewLine + "PWM Kanalliste : 0" + Environment.NewLine, description);
    }

    [Fact]
    public void UnknownCardIDGivesThePluginsError()
    {
        // No card has ID 99.
        Exception e = Assert.Throws<Exception>(() => card.StartMeasure(99));
        Assert.Equal("Device Card ID not found.", e.Message);
    }
}
