/*
 * Sorts a list of points by x, then y, then z, and reports the resulting permutation. Each input
 * is paired with its index in a PointIndexCombo, and the pairs are sorted. The sorted indices are
 * used to pick the original items and to fill the index output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace VectorComponents.PointComponents
{
  public class Component_SortPoints : GH_Component
  {
    public Component_SortPoints()
      : base("Sort Points", "Sort Pt", "Sort points by Euclidean coordinates (first x, then y, then z)", "Vector", "Point")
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
      get { return Resources.SortPoints_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{4E86BA36-05E2-4cc0-A0F5-3AD57C91F04E}"); }
    }
    #endregion
    #region solution
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to sort", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Sorted points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Indices", "I", "Point index map", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var ghpts = new List<GH_Point>();
      if (!DA.GetDataList(0, ghpts)) return;
      if (ghpts.Count == 0) return;

      List<PointIndexCombo> combos = new List<PointIndexCombo>(ghpts.Count);
      for(int i = 0; i < ghpts.Count; i++)
      {
        // Null items are treated as invalid points.
        combos.Add(new PointIndexCombo(ghpts[i] == null ? Point3d.Unset : ghpts[i].Value, i));
      }
      // List.Sort is not stable, so equal points may come out in any order among themselves. Null
      // and invalid entries compare lower than valid ones and land at the front.
      combos.Sort();

      var pts = new List<GH_Point>(ghpts.Count);
      var inds = new List<GH_Integer>(ghpts.Count);
      for(int i = 0; i < combos.Count; i++)
      {
        var combo = combos[i];
        // Takes the original item, so a null input reappears as null. Example: inputs (2,0,0),
        // (1,5,0) and (1,0,0) give indices 2, 1, 0 and the points in that order.
        pts.Add(ghpts[combo.Index]);
        inds.Add(new GH_Integer(combo.Index));
      }

      DA.SetDataList(0, pts);
      DA.SetDataList(1, inds);
    }
    #endregion


    /// <summary>
    /// Sort key for one input: its point, its position in the input list, and whether the point is
    /// valid, captured once at construction.
    /// </summary>
    class PointIndexCombo : IComparable<PointIndexCombo>
    {
      public bool Valid;
      public Point3d Point;
      public int Index;
      public PointIndexCombo(Point3d pt, int index)
      {
        Point = pt;
        Index = index;
        Valid = pt.IsValid;
      }
      /// <summary>
      /// An invalid entry sorts before a valid one, and two invalid entries are equal. Two valid
      /// points are ordered by Point3d.CompareTo.
      /// </summary>
      public int CompareTo(PointIndexCombo other)
      {
        if (Valid)
        {
          if (other.Valid)
            return Point.CompareTo(other.Point);
          else
            return 1;
        }
        else
        {
          if (other.Valid)
            return -1;
          else
            return 0;
        }
      }
    }
  }
}
