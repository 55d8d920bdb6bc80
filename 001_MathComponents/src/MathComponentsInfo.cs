using System;
using Grasshopper.Kernel;

namespace MathComponents
{
  /// <summary>
  /// Assembly metadata Grasshopper reads when it loads this library. The Id is the one the kernel
  /// lists among its core libraries ("Maths"), so files do not record this library as a plug-in.
  /// </summary>
  public class MathComponentsInfo : GH_AssemblyInfo
  {
    public override string Name
    {
      get { return "Math Components"; }
    }
    public override Guid Id
    {
      get { return new Guid("{886F2422-B93F-4134-99C4-8A87BBAD5FC4}"); }
    }
  }
}
