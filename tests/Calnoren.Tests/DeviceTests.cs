using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Calnoren.Tests
{
    // Device list, open/configure and remote connect on the device stand-in (stubs/device, default two cards SIM0001 and SIM0002)
    [Collection("Device")]
    public class DeviceTests
    {
        // The cards of the native pool are listed with their info and properties
        [Fact]
        public void DevicesAreListedWithInfoAndProperties()
        {
            var devices = MAI.GetDeviceList().Where(d => d.DeviceType == MeasurementDeviceType.MULTICHOICE_USB).ToList();
            Assert.Equal(new[] { "SIM0001", "SIM0002" }, devices.Select(d => d.Info.SerialNumber));

            MAIDevice second = MAI.GetDeviceBySerialNumber("SIM0002");
            Assert.Equal("SIM0002", second.Info.SerialNumber);
            Assert.Null(MAI.GetDeviceBySerialNumber("NO-SUCH-CARD"));
            Assert.Equal(16, second.GetADChannels().Count);

            var properties = MAI.Properties.AvailableDevices.Single(p => p.SerialNumber == "SIM0002");
            Assert.Equal(16u, properties.NumberOfADChannels);
        }

        // The objects of the first GetDeviceList stay those that the later lookups give (run in a fresh
        // domain, where GetDeviceList is the first call, as in the DeviceInfo example)
        [Fact]
        public void DeviceListFetchedFirstKeepsItsDevices()
        {
            AppDomain domain = AppDomain.CreateDomain("first call", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(ListFirstThenLookUp);
            Assert.Equal(2u, domain.GetData("channels"));
        }

        static void ListFirstThenLookUp()
        {
            MAIDevice first = MAI.GetDeviceList()[0];
            first.ADChannels.get_Item(0).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
            first.ADChannels.get_Item(1).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
            AppDomain.CurrentDomain.SetData("channels", MAI.GetDeviceByIndex(0).NumberOfCreatedADMeasurementChannels);
            first.ADChannels.DeleteMeasurementChannels();
        }

        // A card configured as streaming master with an external start trigger measures and stops
        [Fact]
        public void ConfiguredCardMeasuresAndStops()
        {
            MAIDevice device = MAI.GetDeviceByIndex(1);
            device.SetRunningMode(RunningMode.Master);
            device.SetStreamingMode(true);
            device.ConfigCard(ExternTriggerMode.Start, SignalEdge.Rising, false);
            MAIMeasurementChannelAD channel = device.ADChannels.get_Item(0).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
            try
            {
                device.ADChannels.SetSampleRate(1000);
                device.ConfigMeasure();
                device.StartMeasure();
                Assert.True(device.MeasurementState.HasFlag(MAIDeviceMeasurementState.ADRunning));
                Thread.Sleep(100);
                device.StopMeasure();

                Assert.True(device.IsInStreamingMode());
                Assert.Equal(MAIDeviceMeasurementState.ADConfigured, device.MeasurementState);
                Assert.InRange(channel.ReadData(20).Max(), 0.05, 1.01);
            }
            finally
            {
                device.SetRunningMode(RunningMode.Standalone);
                device.ADChannels.DeleteMeasurementChannels();
            }
        }

        // The remote unit the setting points at (this machine) answers the discovery, is added and removed
        [Fact]
        public void RemoteDeviceOnThisMachineConnectsAndDisconnects()
        {
            Environment.SetEnvironmentVariable("DEVICE_STUB_REMOTE_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("DEVICE_STUB_REMOTE_CARDS", "REMOTE01");
            try
            {
                Assert.Equal(1u, MAI.Devices.ConnectRemoteDevices());
                MAIDevice remote = MAI.GetDeviceBySerialNumber("REMOTE01");
                Assert.Equal(MeasurementDeviceType.MULTICHOICE_ETH, remote.DeviceType);
                Assert.Equal("127.0.0.1", remote.Info.RemoteTCPAddress);

                remote.DisconnectRemoteDevice();
                Assert.DoesNotContain(MAI.GetDeviceList(), d => d.Info.SerialNumber == "REMOTE01");
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_STUB_REMOTE_CARDS", null);
            }
        }
    }
}
