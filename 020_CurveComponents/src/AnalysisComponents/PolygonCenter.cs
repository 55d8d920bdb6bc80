using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;

namespace AnalysisComponents
{
  /// <summary>
  /// This component is obsolete and should not be used anymore. It exists
  /// in the code so people can update their existing GH files by replacing
  /// this component with the new Upgrade_PolygonCenter component.
  /// </summary>
  [Obsolete]
  public class Component_PolygonCenterPoint_OBSOLETE_AS_WELL : GH_Component
  {

    /// <summary>
    /// Initializes a new instance of the PolygonCenter class.
    /// </summary>
    public Component_PolygonCenterPoint_OBSOLETE_AS_WELL() : base("Polygon Center", "PCen", "Find the center point (average) for a polyline.", "Curve", "Analysis")
    {
    }

    /// <summary>
    /// Single curve input; must stay in the same slot as the older component so upgraded documents
    /// keep their wires.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Polyline", "P", "Polyline to average.", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // Two outputs only; Upgrade_PolygonCenterComponent2 adds the third when swapping this to the
      // current component.
      pManager.AddPointParameter("Center(V)", "Cv", "Average of polyline vertices.", GH_ParamAccess.item);
      pManager.AddPointParameter("Center(E)", "Ce", "Average of polyline edges", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      if (!DA.GetData(0, ref C)) return;

      // Try to get the curve polyline
      Polyline P;
      // Only curves that are exact polylines are accepted; smooth curves stop here with an error
      // and no output.
      if (!C.TryGetPolyline(out P)) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot convert input curve to polyline");
        return;
      }

      // Compute
      Point3d VertexCenter = Point3d.Origin;
      Point3d EdgeCenter = Point3d.Origin; double L = 0.0;
      for (int i = 0; i < P.Count; i++){
        // A closed polyline repeats its first vertex as its last, so that duplicate is skipped to
        // avoid weighting the start twice.
        if (i == P.Count - 1 && P.IsClosed) break;
        VertexCenter = VertexCenter + P[i];
      }
      // Each segment contributes its midpoint weighted by its length, so long edges pull the
      // centre harder than short ones.
      for (int i = 0; i < P.Count - 1; i++){
        Point3d p0 = P[i], p1 = P[i + 1];
        double d = p0.DistanceTo(p1); L += d;
        EdgeCenter = EdgeCenter + 0.5 * (p0 + p1) * d;
      }
      // Divide by the number of distinct vertices: a closed square stored as 5 points averages
      // over 4.
      if (P.IsClosed) VertexCenter /= P.Count - 1;
      else VertexCenter /= P.Count;
      // A polyline whose points all coincide has zero length, which makes this a division by zero.
      EdgeCenter /= L;


      // Output
      DA.SetData(0, VertexCenter);
      DA.SetData(1, EdgeCenter);
    }

    /// <summary>
    /// Returns the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid{get { return new Guid("{87E7F480-14DC-4478-B1E6-2B8B035D9EDC}"); }}

    /// <summary>
    /// Returns the Icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return CurveComponents.Properties.Resources.PolygonCenter_24x24; }}

    /// <summary>
    /// The exposure of this component must be set to 'hidden' so the
    /// editor will not display it in the library panel.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
  }

  /// <summary>
  /// Current polygon centre component, adding the area centroid as a third output over the retired
  /// version.
  /// </summary>
  public class Component_PolygonCenterPoint : GH_Component{

    /// <summary>
    /// Initializes a new instance of the PolygonCenter class.
    /// </summary>
    public Component_PolygonCenterPoint() : base("Polygon Center", "PCen", "Find the center point (average) for a polyline.", "Curve", "Analysis")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Polyline", "P", "Polyline to average.", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Center(V)", "Cv", "Average of polyline vertices.", GH_ParamAccess.item);
      pManager.AddPointParameter("Center(E)", "Ce", "Average of polyline edges", GH_ParamAccess.item);
      // Output order must match Upgrade_PolygonCenterComponent2, which appends Center(A) as the
      // third output.
      pManager.AddPointParameter("Center(A)", "Ca", "Area centroid of polyline shape", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      if (!DA.GetData(0, ref C)) return;
      
      // Try to get the curve polyline
      Polyline P;
      if (!C.TryGetPolyline(out P)) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot convert input curve to polyline");
        return;
      }

      // Compute
      Point3d vertexCenter = VertexCenter(P);
      Point3d edgeCenter = EdgeCenter(P);
      Point3d areaCenter = AreaCenter(P);

      // Output
      if (vertexCenter.IsValid) DA.SetData(0, vertexCenter);
      if (edgeCenter.IsValid) DA.SetData(1, edgeCenter);
      if (areaCenter.IsValid) DA.SetData(2, areaCenter);
    }

    /// <summary>
    /// Plain average of the distinct vertices; the closing duplicate of a closed polyline is left
    /// out.
    /// </summary>
    private Point3d VertexCenter(Polyline polygon)
    {
      Point3d vertexCenter = Point3d.Origin;
      bool isClosed = polygon.IsClosed;
      int count = polygon.Count;
      for (int i = 0; i < count; i++){
        // Same rule as the retired component: the repeated end point of a closed polyline is not
        // counted.
        if (i == count - 1 && isClosed != false) break;
        vertexCenter = vertexCenter + polygon[i];
      }
      if (isClosed) vertexCenter /= (count - 1);
      else vertexCenter /= count;
      return vertexCenter;
    }

    /// <summary>
    /// Length-weighted average of segment midpoints. Example: segments of length 1 and 3 with
    /// midpoints at x=0 and x=4 give x = (0*1 + 4*3) / 4 = 3.
    /// </summary>
    private Point3d EdgeCenter(Polyline polygon){

      Point3d edgeCenter = Point3d.Origin;
      double length = 0.0;

      bool isClosed = polygon.IsClosed;

      for (int i = 0, c = polygon.Count; i < c -1; i++){
        Point3d p0 = polygon[i], p1 = polygon[i + 1];
        double d = p0.DistanceTo(p1); length += d;
        edgeCenter = edgeCenter + 0.5 * (p0 + p1) * d;
      }
      // Zero total length, when every point coincides, divides by zero here.
      edgeCenter /= length;
      return edgeCenter;
    }

    /// <summary>
    /// Area centroid by the shoelace formula, worked in the XY plane and mapped back when the
    /// polygon lies in another plane.
    /// </summary>
    private Point3d AreaCenter(Polyline polygon){
      // An area is only defined for a closed outline, so open input returns Unset with a blank
      // message.
      if (!polygon.IsClosed){
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Area centroids of non-closed polygons cannot be calculated");
        return Point3d.Unset;
      }
      // --------------------------------------------------------------------
      // Calculate centroid
      // --------------------------------------------------------------------
      int count = polygon.Count;
      bool isClosed = polygon.IsClosed;

      // Check for flat shape
      bool flatz = true;
      // Polygons already at one constant Z need no transform; every other polygon is fitted to a
      // plane first.
      for (int i = 1; i < polygon.Count; i++){
        if (polygon[i].Z != polygon[0].Z) {
          flatz = false;
          break;
        }
      }

      Transform P = Transform.Identity;
      Transform Pinv = Transform.Identity;
      if (!flatz){
        Plane plane;
        double error;
        // Shapes that cannot be fitted, or that deviate from the fitted plane by more than ten
        // times the document tolerance, get no area centroid.
        if (Plane.FitPlaneToPoints(polygon, out plane, out error) == PlaneFitResult.Failure){
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Area centroids of non-planar polygons cannot be calculated");
          return Point3d.Unset;
        }
        if (error > 10 * GH_Component.DocumentTolerance()){
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Area centroids of non-planar polygons cannot be calculated");
          return Point3d.Unset;
        }

        // Map the fitted plane onto WorldXY so the 2D formulas below apply; Pinv brings the result
        // back afterwards.
        P = Transform.PlaneToPlane(plane, Plane.WorldXY);
        Pinv = Transform.PlaneToPlane(Plane.WorldXY, plane);
        // This moves the caller's polygon in place; the vertex and edge centres have already been
        // computed before this call.
        polygon.Transform(P);
      }

      double A = 0.0;
      // Signed shoelace area; the closing duplicate point makes the last segment return to the
      // start. Example: the unit square (0,0),(1,0),(1,1),(0,1),(0,0) gives A = 0.5 * 2 = 1.
      for (int i = 0; i < count - 1; i++){
        double x0 = polygon[i].X;
        double y0 = polygon[i].Y;
        double x1 = polygon[i + 1].X;
        double y1 = polygon[i + 1].Y;
        A += x0 * y1 - x1 * y0;
      }
      // A is positive for counter-clockwise order and negative for clockwise; the sign cancels in
      // the division below.
      A *= 0.5;

      double x_ = 0.0;
      double y_ = 0.0;
      for (int i = 0; i < count - 1; i++){
        double x0 = polygon[i].X;
        double y0 = polygon[i].Y;
        double x1 = polygon[i + 1].X;
        double y1 = polygon[i + 1].Y;
        x_ += (x0 + x1) * (x0 * y1 - x1 * y0);
        y_ += (y0 + y1) * (x0 * y1 - x1 * y0);
      }
      
      // Centroid = sum / (6A). For the unit square x_ = 3, so x = 3 / 6 = 0.5. A degenerate
      // outline with A = 0 divides by zero.
      x_ = 1f / (6f * A) * x_;
      y_ = 1f / (6f * A) * y_;
      Point3d result = new Point3d(x_, y_, flatz ? polygon[0].Z : 0.0);
      // The flat case was never transformed, so the point takes the polygon's own Z directly.
      if (!flatz) result.Transform(Pinv);
      return result;
    }

    /// <summary>
    /// Returns the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid{get { return new Guid("{59E94548-CEFD-4774-B3DE-48142FC783FB}"); }}

    /// <summary>
    /// Returns the Icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return CurveComponents.Properties.Resources.PolygonCenter_24x24; }}

    /// <summary>
    /// The exposure of this component is set to 'primary' so the
    /// editor will display it in the library panel.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
  }

  /// <summary>
  /// Because the polygon center had an additional output parameter, the
  /// original GUID needed to be changed. This is to ensure that people
  /// upgrading components will not re-use the ID of the first version.
  /// 
  /// This component is an upgrade-component from the original GUID to the
  /// new GUID.
  /// </summary>
  public class Upgrade_PolygonCenterComponent : IGH_UpgradeObject
  {
    /// <summary>
    /// Maps the first polygon centre component to the two-output retired version.
    /// </summary>
    public Upgrade_PolygonCenterComponent() : base() { }

    public Guid UpgradeFrom
    {
      get { return new Guid("{7BD7B551-CA79-4f01-B95A-7E9AB876F24D}");}
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{87E7F480-14DC-4478-B1E6-2B8B035D9EDC}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2011, 12, 7, 16, 30, 00); }
    }

    /// <summary>
    /// The upgrader method itself.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      // Cast the target object so we can alter it
      IGH_Component origComponent = target as IGH_Component;
      // Only components can be swapped; any other document object is left alone.
      if (origComponent == null) return null; // We're not dealing with a component

      // Now call a utility method to swap components
      IGH_Component newComponent = GH_UpgradeUtil.SwapComponents(origComponent, this.UpgradeTo);

      // Add the new output param
      Param_Point newParam = new Param_Point();
      // The original had one output; this appends the edge centre as the second output.
      newParam.Name = "Center(E)";
      newParam.NickName = "Ce";
      newParam.Description = "Average of polyline edges";
      newComponent.Params.RegisterOutputParam(newParam);

      return newComponent;
    }
  }

  /// <summary>
  /// Second upgrade step, from the two-output version to the current three-output component.
  /// </summary>
  public class Upgrade_PolygonCenterComponent2 : IGH_UpgradeObject
  {
    public Upgrade_PolygonCenterComponent2() : base() { }

    public Guid UpgradeFrom{get { return new Guid("{87E7F480-14DC-4478-B1E6-2B8B035D9EDC}");}}
    public Guid UpgradeTo{get { return new Guid("{59E94548-CEFD-4774-B3DE-48142FC783FB}"); }}
    public DateTime Version{get{ return new DateTime(2013, 9, 23, 10, 45, 00);}}

    /// <summary>
    /// The upgrader method itself.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      // Cast the target object so we can alter it
      IGH_Component origComponent = target as IGH_Component;
      if (origComponent == null) return null; // We're not dealing with a component

      // Now call a utility method to swap components
      IGH_Component newComponent = GH_UpgradeUtil.SwapComponents(origComponent, this.UpgradeTo);

      // Add the new output param
      Param_Point newParam = new Param_Point();
      // Must match the third output registered by Component_PolygonCenterPoint.
      newParam.Name = "Center(A)";
      newParam.NickName = "Ca";
      newParam.Description = "Area centroid of polyline shape";
      newComponent.Params.RegisterOutputParam(newParam);

      return newComponent;
    }
  }
}
