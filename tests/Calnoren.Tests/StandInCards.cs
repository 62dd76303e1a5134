using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    // net48 has no ModuleInitializerAttribute; the compiler looks for it by name
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Calnoren.Tests
{
    /// <summary>
    /// The IEPE device types of the device stand-in's cards in the test assemblies: SIM0001 reports
    /// DSP-IEPE, SIM0002 audio. The stand-in reads the setting once, when the core first opens the
    /// device pool, so it is set as the test assembly loads, before any test reaches the core.
    /// </summary>
    internal static class StandInCards
    {
        [ModuleInitializer]
        internal static void SetIEPETypes()
        {
            Environment.SetEnvironmentVariable("DEVICE_STUB_IEPE_CARDS", "SIM0001=dsp,SIM0002=audio");
        }
    }
}
