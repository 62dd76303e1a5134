/*
 * Writes a TDMS file through the NI_DDC wrapper: a file property, one group and two channels with
 * waveform properties. Values are buffered, appended, written and closed. The result is read back
 * byte by byte with TdmsFile. A second test checks the wrapper's error text for a missing
 * property.
 */
using System;
using System.IO;
using NI_DDC_NET20_DLL;
using Xunit;

public class TdmsWrapperTests : IDisposable
{
    private readonly string m_Path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tdms");

    public void Dispose()
    {
        File.Delete(m_Path);
    }

    [Fact]
    public void FileWithGroupChannelsPropertiesAndValuesIsWrittenAsTdms()
    {
        // Includes milliseconds, so the sub-second fraction of a TDMS timestamp must survive the
        // round trip.
        DateTime start = new DateTime(2024, 2, 29, 13, 14, 15, 678);
        NI_DDCFile file = NI_DDC.CreateNIDDCFile(m_Path, true, "Run 1", "test run", "Title", "Author");
        file.AddProperty("Starttime", NI_DDCDatatype.TimeStamp, start);
        NI_DDCChannelGroup group = file.AddChannelGroup("AD Channels", "Scaled");
        group.SetNIWaveFormProperty("None");
        NI_DDCChannel ad = group.AddChannel(NI_DDCDatatype.DoubleFloat, "AD0", "Voltage", "V");
        NI_DDCChannel ct = group.AddChannel(NI_DDCDatatype.INT_32, "CT0", "Counter", "");
        ad.SetNIWaveFormProperties(0.001, 0, 0.0, start, "relative", "Voltage", "V");
        // Buffers 0, 1.5, 3.0 for AD0 and 0, -1, -2 for CT0.
        for (int i = 0; i < 3; i++)
        {
            double scaled = i * 1.5;
            int raw = -i;
            ad.BufferValue(ref scaled);
            ct.BufferValue(ref raw);
        }
        ad.AppendBufferedValues();
        ct.AppendBufferedValues();
        // Writes the first three values. The fourth is appended afterwards and only reaches the
        // file through Close.
        file.Write();
        double last = 7.25;
        ad.BufferValue(ref last);
        ad.AppendBufferedValues();
        Assert.Equal(new[] { 0.0, 1.5, 3.0, 7.25 }, (double[])ad.GetValues(0, 4));   // saved by Write(), then in memory
        file.Close();

        TdmsFile tdms = new TdmsFile(m_Path);
        Assert.Equal("Author", tdms.Property("/", "author"));
        Assert.Equal(start, tdms.Property("/", "Starttime"));
        string groupPath = Assert.Single(tdms.Groups);
        Assert.Equal("AD Channels", tdms.Property(groupPath, "name"));
        Assert.Equal("None", tdms.Property(groupPath, "wf_xcolumns"));
        Assert.Equal(new[] { "/'AD Channels'/'AD0'", "/'AD Channels'/'CT0'" }, tdms.Channels(groupPath));
        string adPath = "/'AD Channels'/'AD0'";
        // The type code stored for AD0 must equal the wrapper's Double member.
        Assert.Equal((uint)NI_DDCDatatype.Double, tdms.DataType(adPath));
        Assert.Equal("V", tdms.Property(adPath, "unit_string"));
        Assert.Equal(0.001, tdms.Property(adPath, "wf_increment"));
        // 0 is the value given as the second waveform argument above.
        Assert.Equal(0, tdms.Property(adPath, "wf_samples"));
        Assert.Equal(start, tdms.Property(adPath, "wf_start_time"));
        Assert.Equal(new[] { 0.0, 1.5, 3.0, 7.25 }, tdms.Values<double>(adPath));
        // Each channel keeps only its own values; CT0 got no fourth value.
        Assert.Equal(new[] { 0, -1, -2 }, tdms.Values<int>("/'AD Channels'/'CT0'"));
    }

    [Fact]
    public void ReadingAMissingPropertyGivesTheWrappersError()
    {
        // A new file with empty texts has no Starttime property.
        NI_DDCFile file = NI_DDC.CreateNIDDCFile(m_Path, true, "", "", "", "");
        Exception error = Assert.Throws<Exception>(() => file.GetPropertyValue("Starttime"));
        // Trim drops whitespace around the wrapper's message.
        Assert.Equal("The property passed to the library does not exist.", error.Message.Trim());
        file.Close();
    }
}
