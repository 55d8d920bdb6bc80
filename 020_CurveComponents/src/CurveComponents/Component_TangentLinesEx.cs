/*
 * Outputs the two external tangent lines between two circles lying in one plane. Both circles must
 * be present and valid. Circle B's center must lie within 0.0001 of circle A's plane, and the two
 * normals must be parallel within one degree. The work is then passed to SolveExteriorTangents,
 * which either returns both lines or a failure text shown as a warning.
 */
using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public partial class Component_TangentLinesEx : GH_Component
  {
    public Component_TangentLinesEx()
      : base("Tangent Lines (Ex)", "TanEx", "Create external tangent lines between circles", "Curve", "Primitive")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle A", "A", "First base circle", GH_ParamAccess.item);
      pManager.AddCircleParameter("Circle B", "B", "Second base circle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Tangent 1", "T1", "Primary exterior tangent", GH_ParamAccess.item);
      pManager.AddLineParameter("Tangent 2", "T2", "Secondary exterior tangent", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Circle circleA = Circle.Unset, circleB = Circle.Unset;
      if (!DA.GetData(0, ref circleA)) return;
      if (!DA.GetData(1, ref circleB)) return;

      // Invalid circles end the solve silently, with no message.
      if (!circleA.IsValid) return;
      if (!circleB.IsValid) return;

      if (Math.Abs(circleA.Plane.DistanceTo(circleB.Center)) > 0.0001)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      // IsParallelTo returns 0 when the normals are not parallel; normals pointing the same way or
      // opposite ways both pass.
      if (circleA.Plane.ZAxis.IsParallelTo(circleB.Plane.ZAxis, RhinoMath.ToRadians(1.0)) == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      Line tan1, tan2;
      string failure;
      if (SolveExteriorTangents(circleA, circleB, out tan1, out tan2, out failure))
      {
        DA.SetData(0, tan1);
        DA.SetData(1, tan2);
      }
      else
      {
        // On failure both outputs are left empty.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, failure);
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D6D68C93-D00F-4cd5-BA89-903C7F6BE64C}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CircleTanTan_24x24; }
    }
  }
}
