using System.Reflection;
using System.Runtime.InteropServices;

// The main window shows the product version in its title (MainForm trims its last part).
[assembly: AssemblyTitle("CompactPlusConnect")]
[assembly: AssemblyProduct("Pyrometer Connect")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0")]
[assembly: ComVisible(false)]
