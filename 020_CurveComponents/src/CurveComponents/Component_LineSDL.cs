/*
 * Builds a segment from a start point, a direction and a length. SolveInstance reads the three
 * inputs, rejects invalid values, scales the unit direction by the length and writes the line from
 * the start to the shifted point. Direction defaults to the world Z axis and length to 1.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_LineSDL : GH_Component, IGH_InitCodeAware
  {
    public Component_LineSDL()
      : base("Line SDL", "Line",
        "Create a line segment defined by start point, tangent and length.}",
        "Curve", "Primitive")
    { }
    /// <summary>
    /// Init code given to the component goes to input 2, the Length.
    /// </summary>
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(2, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Start", "S", "Line start point", GH_ParamAccess.item);
      pManager.AddVectorParameter("Direction", "D", "Line tangent (direction)", GH_ParamAccess.item, Vector3d.ZAxis);
      pManager.AddNumberParameter("Length", "L", "Line length", GH_ParamAccess.item, 1.0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Line segment", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d ptS = Point3d.Unset;
      Vector3d vecT = Vector3d.Unset;
      double aSize = Double.NaN;

      if (!DA.GetData(0, ref ptS)) return;
      if (!DA.GetData(1, ref vecT)) return;
      if (!DA.GetData(2, ref aSize)) return;
      if (!ptS.IsValid) return;
      if (!vecT.IsValid) return;
      if (!RhinoMath.IsValidDouble(aSize)) return;
      // Normalising first makes the input vector's magnitude irrelevant: D=(0,0,2) with L=5 gives
      // an end point 5 units above S, and a negative length points the line the other way.
      vecT.Unitize();
      vecT *= aSize;
      DA.SetData(0, new Line(ptS, ptS + vecT));
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.LineSDL_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{4C619BC9-39FD-4717-82A6-1E07EA237BBE}"); }
    }
  }
}
