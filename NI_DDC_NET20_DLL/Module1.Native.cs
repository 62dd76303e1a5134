using NI_DDC_NET20_DLL;

/// <summary>
/// The members of Module1 that the wrapper uses and the sources lack.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// The TDMS library every DDC_* declaration binds to: under Mono libnilibddc.so next to this
    /// assembly (the stand-in built from stubs/nilibddc).
    /// </summary>
    internal const string NILIBDDC = "nilibddc";

    /// <summary>
    /// Components of the timestamp property read last, handed out by NI_DDC.GetLast*.
    /// </summary>
    internal static uint LastYear, LastMonth, LastDay, LastHour, LastMinute, LastSecond;
    internal static double LastMilliSecond;

    /// <summary>
    /// Components stored by SetTimestampComponents.
    /// </summary>
    internal static uint TimestampYear, TimestampMonth, TimestampDay, TimestampHour, TimestampMinute, TimestampSecond;
    internal static double TimestampMilliSecond;

    // DDC_Create*Property take the value as C varargs, which P/Invoke under Mono cannot pass; the
    // library's Set* calls create a property that does not exist yet, so each typed form goes there.
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, sbyte* v) => DDC_SetFilePropertyString(h, p, v);
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, double v) => DDC_SetFilePropertyDouble(h, p, v);
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, float v) => DDC_SetFilePropertyFloat(h, p, v);
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, short v) => DDC_SetFilePropertyInt16(h, p, v);
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, int v) => DDC_SetFilePropertyInt32(h, p, v);
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, byte v) => DDC_SetFilePropertyUInt8(h, p, v);
    internal unsafe static int DDC_CreateFileProperty(int* h, sbyte* p, DDCDataType t, uint y, uint mo, uint d, uint hr, uint mi, uint s, double ms) => DDC_SetFilePropertyTimestampComponents(h, p, y, mo, d, hr, mi, s, ms);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, sbyte* v) => DDC_SetChannelGroupPropertyString(h, p, v);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, double v) => DDC_SetChannelGroupPropertyDouble(h, p, v);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, float v) => DDC_SetChannelGroupPropertyFloat(h, p, v);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, short v) => DDC_SetChannelGroupPropertyInt16(h, p, v);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, int v) => DDC_SetChannelGroupPropertyInt32(h, p, v);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, byte v) => DDC_SetChannelGroupPropertyUInt8(h, p, v);
    internal unsafe static int DDC_CreateChannelGroupProperty(int* h, sbyte* p, DDCDataType t, uint y, uint mo, uint d, uint hr, uint mi, uint s, double ms) => DDC_SetChannelGroupPropertyTimestampComponents(h, p, y, mo, d, hr, mi, s, ms);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, sbyte* v) => DDC_SetChannelPropertyString(h, p, v);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, double v) => DDC_SetChannelPropertyDouble(h, p, v);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, float v) => DDC_SetChannelPropertyFloat(h, p, v);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, short v) => DDC_SetChannelPropertyInt16(h, p, v);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, int v) => DDC_SetChannelPropertyInt32(h, p, v);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, byte v) => DDC_SetChannelPropertyUInt8(h, p, v);
    internal unsafe static int DDC_CreateChannelProperty(int* h, sbyte* p, DDCDataType t, uint y, uint mo, uint d, uint hr, uint mi, uint s, double ms) => DDC_SetChannelPropertyTimestampComponents(h, p, y, mo, d, hr, mi, s, ms);
}

/// <summary>
/// The ANSI string handle of Module1.CreateAnsiString/GetAnsiChars/FreeAnsiString: one pointer to
/// an HGlobal block.
/// </summary>
internal struct StringToCharA
{
    internal System.IntPtr m_Chars;
}
