using System.Reflection;

[assembly: AssemblyTitle("MAI_v2_ExtensionDAQ_NET40_DLL")]
[assembly: AssemblyVersion("1.0.33.161")]
