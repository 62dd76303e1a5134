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
    public void FileWithGroupChannelsPropertiesAndValuesReadsBackAfterReopen()
    {
        DateTime start = new DateTime(2024, 2, 29, 13, 14, 15, 678);
        NI_DDCFile file = NI_DDC.CreateNIDDCFile(m_Path, true, "Run 1", "test run", "Title", "Author");
        file.AddProperty("Starttime", NI_DDCDatatype.TimeStamp, start);
        NI_DDCChannelGroup group = file.AddChannelGroup("AD Channels", "Scaled");
        group.SetNIWaveFormProperty("None");
        NI_DDCChannel ad = group.AddChannel(NI_DDCDatatype.DoubleFloat, "AD0", "Voltage", "V");
        NI_DDCChannel ct = group.AddChannel(NI_DDCDatatype.INT_32, "CT0", "Counter", "");
        ad.SetNIWaveFormProperties(0.001, 0, 0.0, start, "relative", "Voltage", "V");
        for (int i = 0; i < 3; i++)
        {
            double scaled = i * 1.5;
            int raw = -i;
            ad.BufferValue(ref scaled);
            ct.AppendValue(ref raw);
        }
        ad.AppendBufferedValues();
        file.Write();
        double last = 7.25;
        ad.AppendValue(ref last);
        file.Close();

        file = NI_DDC.OpenNIDDCFile(m_Path, true);
        Assert.Equal("Author", file.GetPropertyValue("author"));
        Assert.Equal(start, file.GetPropertyValue("Starttime"));
        group = Assert.Single(file.ChannelGroups);
        Assert.Equal("AD Channels", group.GetPropertyValue("name"));
        Assert.Equal("None", group.GetPropertyValue("wf_xcolumns"));
        Assert.Equal(2, group.Channels.Count);
        ad = group.Channels[0];
        ct = group.Channels[1];
        Assert.Equal(NI_DDCDatatype.Double, ad.GetDataType());
        Assert.Equal("V", ad.GetPropertyValue("unit_string"));
        Assert.Equal(0.001, ad.GetPropertyValue("wf_increment"));
        Assert.Equal(0, ad.GetPropertyValue("wf_samples"));
        Assert.Equal(start, ad.GetPropertyValue("wf_start_time"));
        Assert.Equal(4UL, ad.GetNumberOfValues());
        Assert.Equal(new[] { 0.0, 1.5, 3.0, 7.25 }, (double[])ad.GetValues(0, 4));
        Assert.Equal(new[] { 0, -1, -2 }, (int[])ct.GetValues(0, 3));
        file.Close();
    }

    [Fact]
    public void ReadingAMissingPropertyGivesTheWrappersError()
    {
        NI_DDCFile file = NI_DDC.CreateNIDDCFile(m_Path, true, "", "", "", "");
        Exception error = Assert.Throws<Exception>(() => file.GetPropertyValue("Starttime"));
        Assert.Equal("The property passed to the library does not exist.", error.Message.Trim());
        file.Close();
    }
}
