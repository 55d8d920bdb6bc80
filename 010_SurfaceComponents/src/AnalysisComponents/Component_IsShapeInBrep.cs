/*
 * Classifies a shape against a Brep as inside, intersecting or outside, with one helper for each
 * shape kind: point, plane, curve, Brep and mesh. The curve, Brep and mesh helpers first reject by
 * comparing bounding boxes through Excludes, then look for any intersection. Only if none is found
 * do they test one sample point of the shape with IsPointInside, because a shape that never
 * crosses the Brep lies wholly on one side of it. Each helper returns a Relation whose numeric
 * value matches the integer codes described by the R output.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.AnalysisComponents
{
  public partial class Component_IsShapeInBrep : GH_Component
  {
    public Component_IsShapeInBrep()
      : base("Shape In Brep", "ShapeIn", "Tests whether a shape is inside a brep", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Closed brep for inside/outside testing", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Shape", "S", "Shape for inside/outside testing", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Relation", "R", "Relationship of shape to brep (0=inside, 1=intersecting, 2=outside)", GH_ParamAccess.item);
    }

    protected override Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.ShapeInsideBrep_24x24; }
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
    public override Guid ComponentGuid { get { return new Guid("{2BA64356-BE21-4C12-BBD4-CED54F04C8EF}"); } }

    /// <summary>
    /// Values 0 to 2 match the output's documented codes, and None (-1) marks a test that could not
    /// be carried out.
    /// </summary>
    private enum Relation
    {
      None = -1, Inside = 0, Intersecting = 1, Outside = 2
    }

    /// <summary>
    /// bbox must enclose brep. A point outside it returns Outside without the slower IsPointInside
    /// call, which uses a fixed 1e-5 tolerance and counts points on the skin as inside.
    /// </summary>
    private Relation BrepPoint(Brep brep, BoundingBox bbox, Point3d pt)
    {
      if (!bbox.Contains(pt)) return Relation.Outside;
      return brep.IsPointInside(pt, 1.0e-5, false) ? Relation.Inside : Relation.Outside;
    }

    /// <summary>
    /// An infinite plane cannot lie wholly inside a closed Brep, so any intersection curve or point
    /// means Intersecting and none means Outside. bbox is not consulted here.
    /// </summary>
    private Relation BrepPlane(Brep brep, BoundingBox bbox, Plane pl)
    {
      Curve[] crv = null;
      Point3d[] pt = null;
      Intersection.BrepPlane(brep, pl, 1.0e-5, out crv, out pt);

      if (crv != null && crv.Length > 0) return Relation.Intersecting;
      if (pt != null && pt.Length > 0) return Relation.Intersecting;

      return Relation.Outside;
    }
    private Relation BrepCurve(Brep brep, BoundingBox bbox, Curve crv)
    {
      // Asking for the accurate box (true) keeps the early reject tight.
      BoundingBox bb1 = crv.GetBoundingBox(true);
      if (Excludes(bbox, bb1)) return Relation.Outside;

      Curve[] x = null;
      Point3d[] p = null;
      Intersection.CurveBrep(crv, brep, 1.0e-5, out x, out p);

      if (x != null && x.Length > 0) return Relation.Intersecting;
      if (p != null && p.Length > 0) return Relation.Intersecting;

      // Without any crossing, the whole curve lies on one side of the Brep, so its start point
      // decides the result.
      return brep.IsPointInside(crv.PointAtStart, 1.0e-5, false) ? Relation.Inside : Relation.Outside;
    }

    private Relation BrepBrep(Brep brep, BoundingBox bbox, Brep b2)
    {
      BoundingBox bb1 = b2.GetBoundingBox(true);
      if (Excludes(bbox, bb1)) return Relation.Outside;

      Curve[] crv = null;
      Point3d[] pt = null;
      // This call uses a tolerance of 0.0001, rather than the 1e-5 used by the other helpers.
      Intersection.BrepBrep(brep, b2, 0.0001, out crv, out pt);

      if (crv != null && crv.Length > 0) return Relation.Intersecting;
      if (pt != null && pt.Length > 0) return Relation.Intersecting;

      // The start of the first edge stands for the whole shape, so b2 must have at least one edge.
      return brep.IsPointInside(b2.Edges[0].PointAtStart, 1.0e-5, false) ? Relation.Inside : Relation.Outside;
    }

    private Relation BrepMesh(Brep brep, BoundingBox bbox, Mesh msh)
    {
      BoundingBox bb1 = msh.GetBoundingBox(true);
      if (Excludes(bbox, bb1)) return Relation.Outside;

      // The Brep is meshed so the fast mesh/mesh intersection can be used. If meshing returns
      // null, the result is None (-1).
      Mesh[] x = Mesh.CreateFromBrep(brep);
      if (x == null) return Relation.None;

      foreach (Mesh m in x)
      {
        Line[] ln = Rhino.Geometry.Intersect.Intersection.MeshMeshFast(msh, m);
        if (ln != null && ln.Length > 0) return Relation.Intersecting;
      }

      // The first vertex stands for the whole mesh, so the mesh must have at least one vertex.
      return brep.IsPointInside(msh.Vertices[0], 1.0e-5, false) ? Relation.Inside : Relation.Outside;
    }

    /// <summary>
    /// Returns true when the boxes are apart on any axis; boxes that only touch are not excluded.
    /// Example: if b0 spans X 0..10 and b1 spans X 11..12, then 11 &gt; 10 and the result is true.
    /// </summary>
    private Boolean Excludes(BoundingBox b0, BoundingBox b1)
    {
      if (b1.Max.X < b0.Min.X) return true;
      if (b1.Min.X > b0.Max.X) return true;

      if (b1.Max.Y < b0.Min.Y) return true;
      if (b1.Min.Y > b0.Max.Y) return true;

      if (b1.Max.Z < b0.Min.Z) return true;
      if (b1.Min.Z > b0.Max.Z) return true;

      return false;
    }
  }
}
