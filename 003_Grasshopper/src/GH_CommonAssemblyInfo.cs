using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper;

[assembly: AssemblyVersion("1.0.7277.17293")]
[assembly: AssemblyFileVersion("1.0.7277.17293")]
[assembly: System.Security.AllowPartiallyTrustedCallers]
[assembly: System.CLSCompliant(false)]
[assembly: ComVisible(false)]
