using System;
using Grasshopper.Kernel;

namespace FieldComponents
{
  /// <summary>
  /// Assembly metadata Grasshopper reads when it loads this library. The Id is the one the kernel
  /// lists among its core libraries ("Field"), so files do not record this library as a plug-in.
  /// </summary>
  public class FieldComponentsInfo : GH_AssemblyInfo
  {
    public override string Name
    {
      get { return "Field Components"; }
    }
    public override Guid Id
    {
      get { return new Guid("{933181DF-1C9E-4c8f-8D8A-1840D5E7E061}"); }
    }
  }
}
