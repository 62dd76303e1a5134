/*
 * Declares en-US as the neutral resource culture, kept in the main assembly.
 */
using System.Resources;

[assembly: System.Resources.NeutralResourcesLanguage("en-US", UltimateResourceFallbackLocation.MainAssembly)]

internal class resfinder
{
    public resfinder()
    {
    }
}
