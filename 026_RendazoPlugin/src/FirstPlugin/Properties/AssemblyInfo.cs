using System.Reflection;

// The version is the plug-in's ModulVersion, which hosts compare with the version a page requires.
[assembly: AssemblyTitle("FirstPlugin")]
[assembly: AssemblyVersion("1.0.0.0")]
