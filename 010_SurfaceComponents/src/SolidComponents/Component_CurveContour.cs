/*
 * Slices a curve with a stack of parallel planes and outputs the intersection points and curve
 * parameters, one tree branch per plane. Component_CurveContour1 spaces planes evenly along a
 * single direction so that they cover the curve's bounding box. Component_CurveContour2 places
 * planes at explicit offsets or accumulated distances from a base plane. Both components call the
 * static Contour method for every plane and file each plane's results under the current
 * iteration's path plus a section index.
 */
using System;
using System.Collections.Generic;
using System.Deployment.Internal;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.DocObjects;

namespace SurfaceComponents.SolidComponents
{
  /// <summary>
  /// Evenly spaced contouring: the plane stack is anchored at the input point and spans the curve's
  /// bounding box in whole steps of the distance.
  /// </summary>
  public class Component_CurveContour1 : GH_Component
  {
    public Component_CurveContour1()
      : base("Contour", "Contour", "Create a set of Curve contours", "Curve", "Division")
    {

    }
    protected override Bitmap Icon
    {
      get { return Resources.CurveContour_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{88CFF285-7F5E-41b3-96D5-9588FF9A52B1}"); }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to contour", GH_ParamAccess.item);
      // The default origin and the Z-axis default for the direction let only the curve and the
      // distance be required.
      pManager.AddPointParameter("Point", "P", "Contour start point", GH_ParamAccess.item, Point3d.Origin);
      pManager.AddVectorParameter("Direction", "N", "Contour normal direction", GH_ParamAccess.item, Vector3d.ZAxis);
      pManager.AddNumberParameter("Distance", "D", "Distance between contours", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Contours", "C", "Resulting contour points (grouped by section)", GH_ParamAccess.tree);
      pManager.AddNumberParameter("Parameters", "t", "Curve parameters for all contour points", GH_ParamAccess.tree);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Point3d origin = Point3d.Unset;
      Vector3d normal = Vector3d.Unset;
      double distance = double.NaN;

      // A missing or invalid input ends this iteration silently and leaves the outputs empty.
      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetData(1, ref origin)) { return; }
      if (!DA.GetData(2, ref normal)) { return; }
      if (!DA.GetData(3, ref distance)) { return; }
      if (!origin.IsValid) { return; }
      if (!normal.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(distance)) { return; }
      // A zero-length normal cannot define a plane, and a spacing below tolerance would need far
      // too many sections, so both are reported as errors.
      if (normal.IsTiny()) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Normal direction vector cannot be zero-length"); return; }
      if (Math.Abs(distance) < DocumentTolerance()) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Contour distance must be larger than the document absolute tolerance"); return; }
      // A negative distance flips the sweep instead of failing: D = -2 with N = +Z becomes D = 2
      // with N = -Z, which gives the same set of planes.
      if (distance < 0) { distance = Math.Abs(distance); normal.Reverse(); }

      normal.Unitize();
      // Passing true asks for an accurate box, which the plane tests below are measured against.
      BoundingBox bbox = crv.GetBoundingBox(true);

      // Prepare data structures
      GH_Structure<GH_Point> t_pts = new GH_Structure<GH_Point>();
      GH_Structure<GH_Number> t_ts = new GH_Structure<GH_Number>();
      // The path takes the input's target path, appends the iteration index and drops the first
      // element, so each solve writes to its own path; each section index is appended to that path
      // below.
      GH_Path dataPath = DA.ParameterTargetPath(0);
      dataPath = dataPath.AppendElement(DA.Iteration);
      dataPath = dataPath.CullFirstElement();

      Plane frame = new Plane(origin, normal);
      // Steps backward from the origin in whole multiples of the distance until IsSectionPlane
      // reports a plane as TooLow, so every later plane lies on the same grid as the origin. With
      // the origin at z=0, D=2 and a box from z=-5 to 7, the start moves to the first multiple
      // that tests as TooLow.
      for (int i = 0; i <= int.MaxValue; i++)
      {
        if (Component_Contour1.IsSectionPlane(frame, bbox) == PlaneSection.TooLow) { break; }
        frame = new Plane(origin - i * distance * normal, normal);
      }
      // The forward sweep starts from this low plane rather than from the input point.
      origin = frame.Origin;

      // reset stays false until the first section that hits the curve, so empty sections below the
      // curve create no branches; counter numbers the branches from 0 once hits begin.
      bool reset = false;
      int counter = -1;

      for (int i = 0; i <= int.MaxValue; i++)
      {
        Plane section_plane = new Plane(origin + i * distance * normal, normal);

        // The sweep stops at the first plane that IsSectionPlane reports as TooHigh.
        if (Component_Contour1.IsSectionPlane(section_plane, bbox) == PlaneSection.TooHigh) { break; }

        List<GH_Point> pts = null;
        List<GH_Number> ts = null;
        Contour(crv, section_plane, ref pts, ref ts);

        if (pts == null) { pts = new List<GH_Point>(); }
        if (ts == null) { ts = new List<GH_Number>(); }
        // After the first hit, empty sections still get a branch, which keeps the branch numbering
        // aligned with the plane spacing.
        if ((pts.Count == 0) && !reset) { continue; }
        reset = true;
        counter++;
        // Points and parameters share one path per section, so index k in one tree's branch
        // matches index k in the other's.
        t_pts.AppendRange(pts, dataPath.AppendElement(counter));
        t_ts.AppendRange(ts, dataPath.AppendElement(counter));
      }

      // Throw out invalid branches at the end of the point tree
      for (int i = t_pts.PathCount - 1; i >= 0; i--)
      {
        // Walks backward from the last branch and removes null or empty point branches; it stops
        // at the first branch with points, so empty branches in the middle stay. Only the point
        // tree is trimmed here.
        object o = t_pts.Branches[i];
        if (o == null)
        {
          t_pts.RemovePath(t_pts.Path(i));
          continue;
        }
        if (t_pts.Branches[i].Count == 0) { t_pts.RemovePath(t_pts.Path(i)); continue; }
        break;
      }

      DA.SetDataTree(0, t_pts);
      DA.SetDataTree(1, t_ts);
    }

    public static void Contour(Curve curve, Plane plane, ref List<GH_Point> points, ref List<GH_Number> @params)
    {
      // The tolerance comes from the active Rhino document, not from this component's
      // DocumentTolerance.
      CurveIntersections events = Rhino.Geometry.Intersect.Intersection.CurvePlane(curve, plane, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
      // When there are no intersections the ref lists are left as the caller passed them (null in
      // both callers), and the callers replace them with empty lists.
      if (events == null) { return; }
      if (events.Count == 0) { return; }
      points = new List<GH_Point>();
      @params = new List<GH_Number>();
      // Each event adds one point and one parameter, both taken from the curve side (the A values)
      // of the event.
      foreach (IntersectionEvent evt in events)
      {
        points.Add(new GH_Point(evt.PointA));
        @params.Add(new GH_Number(evt.ParameterA));
      }
    }
  }

  /// <summary>
  /// Contours at user-chosen heights above a base plane; every section plane is the base plane
  /// moved along its own normal.
  /// </summary>
  public class Component_CurveContour2 : GH_Component
  {
    public Component_CurveContour2()
      : base("Contour (ex)", "Contour", "Create a set of Curve contours", "Curve", "Division")
    {

    }
    protected override Bitmap Icon
    {
      get { return Resources.CurveContour2_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{3E7E4827-6EDD-4e10-93AC-CC234414D2B9}"); }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to contour", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Base plane for contours", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Offsets", "O", "Contour offsets from base plane (if omitted, you must specify distances instead)", GH_ParamAccess.list);
      pManager.AddNumberParameter("Distances", "D", "Distances between contours (if omitted, you must specify offset instead)", GH_ParamAccess.list);
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Contours", "C", "Resulting contour points (grouped by section)", GH_ParamAccess.tree);
      pManager.AddNumberParameter("Parameters", "t", "Curve parameters for all contour points", GH_ParamAccess.tree);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Plane frame = Plane.Unset;
      List<double> offsets = new List<double>();
      List<double> distances = new List<double>();

      // Get neccessary data
      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetData(1, ref frame)) { return; }
      // Both lists are optional, so a failed read simply leaves the list empty.
      DA.GetDataList(2, offsets);
      DA.GetDataList(3, distances);
      if (!frame.IsValid) { return; }
      // With neither list supplied there are no planes to build, so the component warns and
      // outputs nothing.
      if (offsets.Count == 0 && distances.Count == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "You either have to specify Distances or Offsets"); return; }

      // Prepare data structures
      GH_Structure<GH_Point> t_pts = new GH_Structure<GH_Point>();
      GH_Structure<GH_Number> t_ts = new GH_Structure<GH_Number>();
      GH_Path dataPath = DA.ParameterTargetPath(0);
      dataPath = dataPath.AppendElement(DA.Iteration);
      dataPath = dataPath.CullFirstElement();

      // Offsets take precedence; distances are used only when no offsets are given.
      if (offsets.Count > 0)
      {
        for (int i = 0; i <= offsets.Count - 1; i++)
        {
          Plane section_plane = frame;
          // Each offset is an absolute signed position along the normal: O = [0, 1.5, -2] gives
          // planes at those three heights in that order.
          section_plane.Origin = frame.Origin + offsets[i] * frame.Normal;

          List<GH_Point> pts = null;
          List<GH_Number> ts = null;
          Component_CurveContour1.Contour(crv, section_plane, ref pts, ref ts);
          if (pts == null) { pts = new List<GH_Point>(); }
          if (ts == null) { ts = new List<GH_Number>(); }

          t_pts.AppendRange(pts, dataPath.AppendElement(i));
          t_ts.AppendRange(ts, dataPath.AppendElement(i));
        }
      }
      else
      {
        double dist = 0.0;
        for (int i = 0; i <= distances.Count - 1; i++)
        {
          // Distances add up, so the first plane is already moved by the first value: D = [1, 2,
          // 3] gives planes at 1, 3 and 6, and no plane at the base itself.
          dist += distances[i];
          Plane section_plane = frame;
          section_plane.Origin = frame.Origin + dist * frame.Normal;

          List<GH_Point> pts = null;
          List<GH_Number> ts = null;
          Component_CurveContour1.Contour(crv, section_plane, ref pts, ref ts);
          if (pts == null) { pts = new List<GH_Point>(); }
          if (ts == null) { ts = new List<GH_Number>(); }

          // The branch index is the list index, and empty branches are kept, so branch i always
          // belongs to the i-th input value.
          t_pts.AppendRange(pts, dataPath.AppendElement(i));
          t_ts.AppendRange(ts, dataPath.AppendElement(i));
        }
      }

      DA.SetDataTree(0, t_pts);
      DA.SetDataTree(1, t_ts);
    }
  }
}
