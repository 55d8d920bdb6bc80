/*
 * Grasshopper component that takes one geometry item and a point and outputs a brep made by
 * extruding that geometry to the point. SolveInstance tries four conversions in a fixed order:
 * primary curve, primary brep, secondary curve, then secondary brep. The first one that succeeds
 * decides the path, and the method returns. Curves are turned into a surface with
 * Surface.CreateExtrusionToPoint. Breps go through Component_Extrude.ExtrudeBrep(Brep, Point3d),
 * which extrudes their naked edges to the tip and joins the result with the input.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_ExtrudeToPoint : GH_Component
  {
    public Component_ExtrudeToPoint() : base("Extrude Point", "Extr", "Extrude curves and surfaces to a point.", "Surface", "Freeform") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Base", "B", "Profile curve or surface", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Extrusion tip", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Extrusion", "E", "Extrusion result", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      IGH_GeometricGoo geom = null;
      Point3d pt = Point3d.Unset;

      if (!iData.GetData(0, ref geom)) return;
      if (!iData.GetData(1, ref pt)) return;
      // A point that is unset or otherwise invalid ends the solve with no output and no message.
      if (!pt.IsValid) return;

      Curve crv = null;
      Brep brep = null;

      crv = null;
      // At each conversion level the curve is tried before the brep, so input that converts to
      // both is extruded as a curve.
      if (GH_Convert.ToCurve_Primary(geom, ref crv))
      {
        Surface s = Surface.CreateExtrusionToPoint(crv, pt);
        if (s == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be extruded.");
          return;
        }

        brep = s.ToBrep();
        // Splits brep faces at kinks in the surface, such as those from a polyline profile, so
        // each smooth part becomes its own face.
        brep.Faces.SplitKinkyFaces();
        iData.SetData(0, brep);
        return;
      }


      brep = null;
      if (GH_Convert.ToBrep_Primary(geom, ref brep))
      {
        // ExtrudeBrep hands back the input brep itself when there are no naked edges, so a closed
        // brep passes through without being extruded.
        brep = Component_Extrude.ExtrudeBrep(brep, pt);
        if (brep == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep could not be extruded.");
          return;
        }
        iData.SetData(0, brep);
        return;
      }

      crv = null;
      if (GH_Convert.ToCurve_Secondary(geom, ref crv))
      {
        Surface s = Surface.CreateExtrusionToPoint(crv, pt);
        if (s == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{geom.TypeName} could not be extruded.");
          return;
        }

        brep = s.ToBrep();
        brep.Faces.SplitKinkyFaces();
        iData.SetData(0, brep);
        return;
      }


      brep = null;
      if (GH_Convert.ToBrep_Secondary(geom, ref brep))
      {
        brep = Component_Extrude.ExtrudeBrep(brep, pt);
        if (brep == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{geom.TypeName} could not be extruded.");
          return;
        }
        iData.SetData(0, brep);
        return;
      }
      // Reached only when all four conversions have failed.
      AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Cannot extrude {geom.TypeName} geometry.");
    }

    /// <summary> Exposure determines where in the panel a component icon will appear. </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

    /// <summary> Gets the unique ID for this component. Do not change this ID after release. </summary>
    public override Guid ComponentGuid => new Guid("{BE6636B2-2F1A-4d42-897B-FDEF429B6F17}");

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.ExtrudeToPoint_24x24;
      }
    }
  }
}
