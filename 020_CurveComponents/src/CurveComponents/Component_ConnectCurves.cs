/*
 * Joins a list of open curves into one curve, bridging the gap between each pair of consecutive
 * segments with a blend curve of the chosen continuity. SolveInstance reads the curves,
 * continuity, close flag and bulge, clamps continuity into 0..2 and drops null, invalid and closed
 * segments. A single remaining segment is either output as is or closed with a blend from its end
 * back to its own start. Several segments are appended in order into a PolyCurve, each followed by
 * a bridge to the next, and with Close set the last one is bridged back to the first.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace CurveComponents
{
  public class Component_ConnectCurves : GH_Component
  {
    public Component_ConnectCurves() : base("Connect Curves", "Connect", "Connect a sequence of curves.", "Curve", "Spline") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Curves to connect", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Continuity", "G", "Continuity of blends (0=position, 1=tangency, 2=curvature)", GH_ParamAccess.item, 2);
      pManager.AddBooleanParameter("Close", "L", "Create a closed loop from all curves", GH_ParamAccess.item, true);
      pManager.AddNumberParameter("Bulge", "B", "Bulge factor for connecting segments", GH_ParamAccess.item, 1.0);

      // pManager[1] is the Continuity input registered above; the named values give users a picker
      // for 0, 1 and 2.
      var param = pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer;
      if (param != null)
      {
        param.AddNamedValue("Position", 0);
        param.AddNamedValue("Tangency", 1);
        param.AddNamedValue("Curvature", 2);
      }
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Joined segments and connecting curves", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<Rhino.Geometry.Curve> crvs = new List<Rhino.Geometry.Curve>();
      int gc = 2;
      bool close = true;
      double bulge = 1.0;

      if (!DA.GetDataList(0, crvs)) return;
      if (!DA.GetData(1, ref gc)) return;
      if (!DA.GetData(2, ref close)) return;
      if (!DA.GetData(3, ref bulge)) return;

      if (crvs.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least one curve segment is required.");
        return;
      }
      // A lone closed curve is returned untouched, before validation and before continuity is
      // clamped.
      if (crvs.Count == 1 && crvs[0].IsClosed)
      {
        DA.SetData(0, crvs[0]);
        return;
      }

      if (gc < 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid continuity, position assumed"); gc = 0; }
      else if (gc > 2) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid continuity, curvature assumed"); gc = 2; }

      Rhino.Geometry.BlendContinuity bc = Rhino.Geometry.BlendContinuity.Position;
      if (gc == 1) bc = Rhino.Geometry.BlendContinuity.Tangency;
      if (gc == 2) bc = Rhino.Geometry.BlendContinuity.Curvature;

      // Walks backwards so that RemoveAt does not shift indices that are still to be visited.
      for (int i = crvs.Count - 1; i >= 0; i--)
      {
        if (null == crvs[i] || !crvs[i].IsValid) crvs.RemoveAt(i);
        else if (crvs[i].IsClosed)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only open curves can be connected, a closed segment was ignored");
          crvs.RemoveAt(i);
        }
      }

      if (crvs.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Not enough segments remain to be connected");
        return;
      }

      if (crvs.Count == 1)
      {
        if (!close)
        {
          DA.SetData(0, crvs[0]);
          return;
        }

        // The curve is blended with itself, end to start, to close it; if the blend or the join
        // fails, the open segment is output instead.
        Rhino.Geometry.Curve blend = Rhino.Geometry.Curve.CreateBlendCurve(crvs[0], crvs[0], bc, bulge, bulge);
        if (null == blend)
        {
          DA.SetData(0, crvs[0]);
          return;
        }

        crvs.Add(blend);
        Rhino.Geometry.Curve[] joined = Rhino.Geometry.Curve.JoinCurves(crvs);
        // More than one joined piece means the blend did not connect into a single curve.
        if (1 == joined.Length) DA.SetData(0, joined[0]);
        else DA.SetData(0, crvs[0]);
        return;
      }

      Rhino.Geometry.PolyCurve result = new Rhino.Geometry.PolyCurve();
      for (int i = 0; i < crvs.Count; i++)
      {
        result.Append(crvs[i]);
        // Without Close the last segment gets no trailing bridge; with Close, j wraps to 0, so
        // three segments get bridges 0→1, 1→2 and 2→0.
        if (i == crvs.Count - 1 && !close) continue;
        int j = i + 1;
        if (j == crvs.Count) j = 0;
        Rhino.Geometry.Curve seg0 = crvs[i];
        Rhino.Geometry.Curve seg1 = crvs[j];
        Rhino.Geometry.Point3d pt0 = seg0.PointAtEnd;
        // Segments whose ends already touch within ZeroTolerance are appended back to back with no
        // bridge.
        if (pt0.DistanceTo(seg1.PointAtStart) < Rhino.RhinoMath.ZeroTolerance)
          continue;
        Rhino.Geometry.Curve blend = Rhino.Geometry.Curve.CreateBlendCurve(seg0, seg1, bc, bulge, bulge);
        if (null == blend)
        {
          // When no blend can be built, a straight line between the two end points fills the gap.
          result.Append(new Rhino.Geometry.Line(seg0.PointAtEnd, seg1.PointAtStart));
          continue;
        }
        else result.Append(blend);
      }

      DA.SetData(0, result);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D0A1B843-873D-4d1d-965C-B5423B35F327}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.BlendMultipleCurves_24x24; }
    }
  }
}
