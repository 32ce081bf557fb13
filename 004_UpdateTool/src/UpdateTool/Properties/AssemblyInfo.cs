using System.Reflection;

// The console recognises a running updater by this title (the file description of update.exe).
[assembly: AssemblyTitle("LANDETRO EndPointSecurity Updater")]
[assembly: AssemblyVersion("4.3.0.0")]
[assembly: AssemblyFileVersion("4.3.0.0")]
