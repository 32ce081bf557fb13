using System.Runtime.CompilerServices;

// The auto-protect plug-in (006) deploys its scan agent with this part's remote-computer helpers
// (NetUtils, FileToDeploy, CommonInfo).
[assembly: InternalsVisibleTo("AutoProtect")]
