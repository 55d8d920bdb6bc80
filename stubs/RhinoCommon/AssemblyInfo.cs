// Plain stand-in of the host's API (RhinoCommon): the assembly's attributes. The host example
// (stubs/Host) loads plug-ins and shuts them down through internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
