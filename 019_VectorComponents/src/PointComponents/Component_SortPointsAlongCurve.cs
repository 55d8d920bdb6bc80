/*
 * Orders points by where they project onto a curve. Each usable point gets the curve parameter of
 * its closest point on the curve. The pairs are sorted by that parameter. The original items and
 * their input indices are then output in that order.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace VectorComponents.PointComponents
{
  public class Component_SortPointsAlongCurve : GH_Component
  {
    public Component_SortPointsAlongCurve() :
      base("Sort Along Curve", "AlongCrv", "Sort points along a curve", "Vector", "Point")
    {
      Hidden = true;
    }

    #region info
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.SortAlongCurve_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{59AAEBF8-6654-46b7-8386-89223C773978}"); }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to sort", GH_ParamAccess.list);
      pManager.AddCurveParameter("Curve", "C", "Curve to sort along", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Sorted points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Indices", "I", "Point index map", GH_ParamAccess.list);
    }
    #endregion
    #region solution
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var ghpts = new List<GH_Point>();
      if (!DA.GetDataList(0, ghpts)) return;
      if (ghpts.Count == 0) return;

      Curve crv = null;
      if (!DA.GetData(1, ref crv)) return;
      
      var combos = new List<PointIndexCombo>(ghpts.Count);
      for (int i = 0; i < ghpts.Count; i++)
      {
        // Null and invalid points are dropped rather than kept. Both outputs can then be shorter
        // than the input, and the index list skips the dropped positions.
        if (ghpts[i] == null) continue;;
        var pt = ghpts[i].Value;
        if (!pt.IsValid) continue;
        double t = 0.0;
        // The parameter follows the curve's domain and direction, so the order runs from the
        // curve's start toward its end.
        crv.ClosestPoint(pt, out t);
        combos.Add(new PointIndexCombo(pt, i, t));
      }
      // Example: parameters 3.0, 0.5 and 1.2 for inputs 0, 1 and 2 give indices 1, 2, 0. Equal
      // parameters have no guaranteed order, because List.Sort is not stable.
      combos.Sort();

      var pts = new List<GH_Point>(combos.Count);
      var inds = new List<GH_Integer>(combos.Count);
      for (int i = 0; i < combos.Count; i++)
      {
        pts.Add(ghpts[combos[i].Index]);
        inds.Add(new GH_Integer(combos[i].Index));
      }

      DA.SetDataList(0, pts);
      DA.SetDataList(1, inds);
    }
    #endregion

    /// <summary>
    /// Sort key that pairs a point's input index with its curve parameter. Only Param is compared.
    /// </summary>
    class PointIndexCombo : IComparable<PointIndexCombo>
    {
      public Point3d Point;
      public int Index;
      public double Param;
      public PointIndexCombo(Point3d pt, int index, double param)
      {
        Point = pt;
        Index = index;
        Param = param;
      }
      public int CompareTo(PointIndexCombo other)
      {
        return Param.CompareTo(other.Param);
      }
    }
  }
}
