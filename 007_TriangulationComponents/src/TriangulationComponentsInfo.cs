using System;
using Grasshopper.Kernel;

namespace TriangulationComponents
{
    /// <summary>
    /// Assembly metadata Grasshopper reads when it loads this library. The Id is the one the kernel
    /// lists among its core libraries ("Triangulation"), so files do not record this library as a
    /// plug-in.
    /// </summary>
    public class TriangulationComponentsInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get { return "Triangulation Components"; }
        }
        public override Guid Id
        {
            get { return new Guid("{49C4CB5E-6C87-439f-9582-32BA2F3C367D}"); }
        }
    }
}
