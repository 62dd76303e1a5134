/// <summary>
/// Version numbers kept as string constants; VersionString is a separate literal, not built from
/// the other three.
/// </summary>
internal static class MCCVersionClass
{
    // For version display format is <Major>.<Minor>.<BuildNo>.<rev>
    public const string VERSION_MAJOR = "1";
    public const string VERSION_MINOR = "0";
    public const string VERSION_BUILD = "18";

    public const string VersionString = @"1.1.18.621";
}
