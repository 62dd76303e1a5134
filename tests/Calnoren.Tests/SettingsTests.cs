/*
 * Builds a one-device property set with two AD channels and one each of counter, DA and TTL
 * channels, and derives settings from it with MAISettings.Create. The tests then send properties
 * and settings through each save/load form: XML strings at whole and device level, an XML file and
 * a binary file. AssertSameSettings compares a chosen subset of fields after each trip. File trips
 * use a randomly named temp directory, which is removed in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using Calnoren.MAITransportClasses;
using Xunit;

namespace Calnoren.Tests
{
    // Settings made from properties survive every save/load form the transport classes offer
    public class SettingsTests
    {
        /// <summary>
        /// The counter type is stored as a uint, so the enum value is cast. The second AD channel
        /// gives AssertSameSettings an index 1 to check.
        /// </summary>
        static MAIProperties TwoChannelCard()
        {
            var device = new MAIPropertiesDevice
            {
                SerialNumber = "SIM-0001",
                ADChannels = new List<MAIPropertiesChannelAD> { new MAIPropertiesChannelAD { ChannelNumber = 0 }, new MAIPropertiesChannelAD { ChannelNumber = 1 } },
                CTChannels = new List<MAIPropertiesChannelCT> { new MAIPropertiesChannelCT { ChannelNumber = 0, CounterType = (uint)CounterMode.IMPULSECOUNTER } },
                DAChannels = new List<MAIPropertiesChannelDA> { new MAIPropertiesChannelDA { ChannelNumber = 0 } },
                TTLChannels = new List<MAIPropertiesChannelTTL> { new MAIPropertiesChannelTTL { ChannelNumber = 0 } },
            };
            return new MAIProperties { AvailableDevices = new List<MAIPropertiesDevice> { device } };
        }

        /// <summary>
        /// Needs at least two AD channels in expected, and exactly one device in actual, or an
        /// assert fails. Only the serial number, list counts and the second AD channel's Active
        /// flag and hardware number are compared.
        /// </summary>
        static void AssertSameSettings(MAISettings expected, MAISettings actual)
        {
            Assert.Single(actual.Devices);
            MAISettingsDevice e = expected.Devices[0], a = actual.Devices[0];
            Assert.Equal(e.SerialNumber, a.SerialNumber);
            Assert.Equal(e.AD_ChannelList.Count, a.AD_ChannelList.Count);
            // Index 1 is the channel the round-trip test switches on, so this catches a lost
            // Active flag.
            Assert.Equal(e.AD_ChannelList[1].Active, a.AD_ChannelList[1].Active);
            Assert.Equal(e.AD_ChannelList[1].HardwareChannelNumber, a.AD_ChannelList[1].HardwareChannelNumber);
            Assert.Equal(e.CT_ChannelList.Count, a.CT_ChannelList.Count);
        }

        // the XML string forms keep characters beyond ASCII, as the file forms do
        [Fact]
        public void XmlStringFormsKeepNonAsciiText()
        {
            MAIProperties properties = TwoChannelCard();
            // The serial is replaced after construction so the XML trips must carry a non-ASCII
            // character.
            properties.AvailableDevices[0].SerialNumber = "Prüfstand";
            Assert.Equal("Prüfstand", MAIProperties.FromXML(properties.ToXML()).AvailableDevices[0].SerialNumber);
            Assert.Equal("Prüfstand", MAIPropertiesDevice.FromXML(properties.AvailableDevices[0].ToXML()).SerialNumber);

            MAISettings settings = MAISettings.Create(properties);
            settings.Devices[0].AD_ChannelList[0].Name = "Öltemperatur";
            settings.Devices[0].AD_ChannelList[0].Unit = "°C";
            // Runs the same two checks on the device read back from the whole-settings XML and on
            // the one read back from the device-level XML.
            foreach (MAISettingsDevice device in new[] { MAISettings.FromXML(settings.ToXML()).Devices[0], MAISettingsDevice.FromXML(settings.Devices[0].ToXML()) })
            {
                Assert.Equal("Öltemperatur", device.AD_ChannelList[0].Name);
                Assert.Equal("°C", device.AD_ChannelList[0].Unit);
            }
        }

        [Fact]
        public void SettingsCreatedFromPropertiesRoundTripThroughXmlStringAndBinary()
        {
            MAISettings settings = MAISettings.Create(TwoChannelCard());
            // Create makes one AD settings entry per AD channel of the properties, here 2.
            Assert.Equal(2, settings.Devices[0].AD_ChannelList.Count);
            // Changes a value away from what Create set, so a loader that fell back to defaults
            // would fail the comparison.
            settings.Devices[0].AD_ChannelList[1].Active = true;

            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                MAISettings.SaveAsXML(Path.Combine(dir, "s.xml"), settings);
                AssertSameSettings(settings, MAISettings.LoadFromXML(Path.Combine(dir, "s.xml")));

                AssertSameSettings(settings, MAISettings.FromXML(settings.ToXML()));

                MAISettings.Save(Path.Combine(dir, "s.bin"), settings);
                AssertSameSettings(settings, MAISettings.Load(Path.Combine(dir, "s.bin")));
            }
            finally
            {
                // Recursive delete removes s.xml and s.bin even when an assertion has already
                // failed.
                Directory.Delete(dir, true);
            }
        }
    }
}
