/*
 * Finds where a point lands on each item in a list of geometry and reports the pulled point with
 * its distance. SolveInstance reads the point and the geometry and runs each item through the
 * static ClosestPoint dispatcher. It then either keeps the single nearest result or emits one
 * result per item. The ClosestOnly flag picks the mode. It is toggled from the context menu, shown
 * as the component message and saved with the document. It also switches both outputs between item
 * and list access, so the output shape matches the mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Geometry;


namespace VectorComponents.PointComponents
{
  public class Component_PullPoint : GH_Component
  {
    /// <summary>
    /// Backing field for ClosestOnly. It starts true, so a fresh component returns only the nearest
    /// pull. Set it through the property so the message and output access stay in step.
    /// </summary>
    bool m_closest = true;
    public Component_PullPoint()
      : base("Pull Point", "Pull", "Pull a point to a variety of geometry.", "Vector", "Point")
    {
      // Only the message is set here. The outputs are registered with item access, which already
      // matches the true default.
      UpdateMessage();
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point to search from", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Geometry", "G", "Geometry that pulls", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Closest Point", "P", "Point on [G] closest to [P]", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance between [P] and its projection onto [G]", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var pt = Point3d.Unset;
      List<IGH_GeometricGoo> geoms = new List<IGH_GeometricGoo>();
      if (!DA.GetData(0, ref pt)) return;
      if (!DA.GetDataList(1, geoms)) return;
      // Stops without output when the point is unset or invalid, or when no geometry arrived.
      if (!pt.IsValid) return;
      if (geoms.Count == 0) return;
      
      if (ClosestOnly)
      {
        // dist doubles as a found flag: it stays at double.MaxValue until some item yields a valid
        // point. Ties keep the earlier item because the comparison is strict. For example,
        // distances 4, 2, 2 pick the second item.
        double dist = double.MaxValue;
        var cpt = Point3d.Unset;
        foreach (var g in geoms)
        {
          // Null items need no check here, because ClosestPoint returns Unset for them and they
          // are skipped.
          var testpt = ClosestPoint(pt, g);
          if (!testpt.IsValid) continue;
          double testd = pt.DistanceTo(testpt);
          if (testd < dist)
          {
            dist = testd;
            cpt = testpt;
          }
        }
        // No item could be pulled to, for instance because all were of unmatched types, so both
        // outputs get null.
        if (dist == double.MaxValue)
        {
          DA.SetData(0, null);
          DA.SetData(1, null);
        }
        else
        {
          DA.SetData(0, cpt);
          DA.SetData(1, dist);
        }
      }
      else
      {
        // There is one entry per input item, in input order, so index i of either output belongs
        // to geometry i. Items that are null or cannot be pulled to keep their slot as a null
        // entry.
        var cpts = new List<GH_Point>();
        var dists = new List<GH_Number>();
        foreach (var g in geoms)
        {
          if(g == null)
          {
            cpts.Add(null);
            dists.Add(null);
            continue;
          }
          var cpt = ClosestPoint(pt, g);
          if (!cpt.IsValid)
          {
            cpts.Add(null);
            dists.Add(null);
            continue;
          }
          double d = pt.DistanceTo(cpt);
          cpts.Add(new GH_Point(cpt));
          dists.Add(new GH_Number(d));
        }
        DA.SetDataList(0, cpts);
        DA.SetDataList(1, dists);
      }
    }

    #region utilities
    /// <summary>
    /// Dispatches on the concrete goo type and returns the closest point on that geometry. Null,
    /// invalid or unmatched goo returns Point3d.Unset, which callers treat as no result. A point
    /// goo returns its own location regardless of pt.
    /// </summary>
    public static Point3d ClosestPoint(Point3d pt, IGH_GeometricGoo geo)
    {
      if (geo == null) return Point3d.Unset;
      if (!geo.IsValid) return Point3d.Unset;

      if (geo is GH_Point)
      {
        var geom = geo as GH_Point;
        return geom.Value;
      }
      if (geo is GH_Plane)
      {
        var geom = geo as GH_Plane;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Line)
      {
        var geom = geo as GH_Line;
        // true limits the search to the finite segment, so the result lies between the endpoints.
        return geom.Value.ClosestPoint(pt, true);
      }
      if (geo is GH_Arc)
      {
        var geom = geo as GH_Arc;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Circle)
      {
        var geom = geo as GH_Circle;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Rectangle)
      {
        var geom = geo as GH_Rectangle;
        // false keeps the result on the rectangle's edges rather than its interior.
        return geom.Value.ClosestPoint(pt, false);
      }
      if (geo is GH_Curve)
      {
        var geom = geo as GH_Curve;
        // The curve's ClosestPoint yields a parameter, which PointAt turns into the location.
        double t = 0.0;
        geom.Value.ClosestPoint(pt, out t);
        return geom.Value.PointAt(t);
      }
      if (geo is GH_Box)
      {
        var geom = geo as GH_Box;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Surface)
      {
        var geom = geo as GH_Surface;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Brep)
      {
        var geom = geo as GH_Brep;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Mesh)
      {
        var geom = geo as GH_Mesh;
        return geom.Value.ClosestPoint(pt);
      }
      
      return Point3d.Unset;
    }
    #endregion
    #region menu
    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      var item = GH_DocumentObject.Menu_AppendItem(menu, "Closest Only", Menu_ClosestOnlyClicked, true, ClosestOnly);
      item.ToolTipText = "Only pull the point to the closest object";
    }
    void Menu_ClosestOnlyClicked(object sender, EventArgs e)
    {
      // Undo is recorded before the flip, so undoing restores the previous mode.
      // ExpireSolution(true) then reruns the solve with the new mode.
      RecordUndoEvent("Closest Only");
      ClosestOnly = !ClosestOnly;
      this.ExpireSolution(true);
    }
    #endregion
    #region info
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.GenericClosestPoint_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{902289DA-28DC-454B-98D4-B8F8AA234516}"); }
    }
    /// <summary>
    /// Besides storing the flag, the setter refreshes the message. It sets every output to item
    /// access when true and to list access when false, so SolveInstance's SetData and SetDataList
    /// calls match the outputs.
    /// </summary>
    public bool ClosestOnly
    {
      get { return m_closest; }
      set
      {
        m_closest = value;
        UpdateMessage();

        if (m_closest)
          foreach (var op in Params.Output)
            op.Access = GH_ParamAccess.item;
        else
          foreach (var op in Params.Output)
            op.Access = GH_ParamAccess.list;
      }
    }
    void UpdateMessage()
    {
      if (ClosestOnly)
        Message = "Closest";
      else
        Message = "All";
    }
    #endregion
    #region (de)serialization
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Stored before the base data, under the same key that Read looks up.
      writer.SetBoolean("ClosestOnly", ClosestOnly);
      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Defaults to true when the key is missing, matching m_closest's initial value. Assigning
      // through the property also restores the output access.
      bool co = true;
      reader.TryGetBoolean("ClosestOnly", ref co);
      ClosestOnly = co;
      return base.Read(reader);
    }
    #endregion
  }
}
