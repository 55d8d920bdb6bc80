/*
 * Removes or merges points that lie within a distance tolerance of each other. Valid inputs are
 * wrapped with their input index and a weight, then inserted one by one into an octree sized from
 * their bounding box. Before each insert the nearest stored item is queried, and if it is within
 * tolerance the context-menu mode decides the outcome: count the new point on the old one, mark
 * both for removal, or replace both with their weighted average. Items with positive weight are
 * output as points, their input indices and the number of inputs each stands for. The mode is
 * saved with the document and shown as the component message.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace VectorComponents.PointComponents
{
  public class Component_CullDuplicate : GH_Component
  {
    /// <summary>
    /// Private class used to store a point value with a global index.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay}")]
    class PointIndex
    {
      public Point3d Point;
      /// <summary>
      /// Position in the input list, or -1 for a point produced by averaging.
      /// </summary>
      public int Index;
      /// <summary>
      /// Number of input points this item represents; -1 marks an item culled in Cull All mode, and
      /// weights of 0 or less are never output.
      /// </summary>
      public int Weight;

      [EditorBrowsable(EditorBrowsableState.Never)]
      public string DebuggerDisplay
      {
        get
        {
          // Shows e.g. "[7](1.00,2.00,0.00) w=3": index first, then coordinates, then weight.
          return string.Format("[{3}]({0:0.00},{1:0.00},{2:0.00}) w={4}", Point.X, Point.Y, Point.Z, Index, Weight);
        }
      }
    }

    /// <summary>
    /// Write stores these numeric values, so renumbering them would change how saved files are
    /// read.
    /// </summary>
    enum CullMode
    {
      LeaveOne = 1,
      CullAll = 2,
      Average = 3
    }

    CullMode m_mode = CullMode.Average;

    public Component_CullDuplicate()
      : base("Cull Duplicates", "CullPt", "Cull points that are coincident within tolerance", "Vector", "Point")
    {
      UpdateMessage();
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.CullDuplicatePoints_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{6EAFFBB2-3392-441a-8556-2DC126AA8910}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to operate on", GH_ParamAccess.list);
      pManager.AddNumberParameter("Tolerance", "T", "Proximity tolerance distance", GH_ParamAccess.item, 0.1);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Culled points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Indices", "I", "Index map of culled points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Valence", "V", "Number of input points represented by this output point", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var srcpts = new List<GH_Point>();
      var tol = 0.0;
      if (!DA.GetDataList(0, srcpts))
      {
        return;
      }
      if (!DA.GetData(1, ref tol))
      {
        return;
      }

      var bbox = BoundingBox.Empty;
      var sourcepoints = new List<PointIndex>(srcpts.Count);
      for (int i = 0; i < srcpts.Count; i++)
      {
        // Null and invalid inputs are dropped, but i still advances, so Index keeps the original
        // input position.
        if (srcpts[i] == null)
          continue;
        if (!srcpts[i].IsValid)
          continue;

        var pi = new PointIndex();
        pi.Index = i;
        pi.Point = srcpts[i].Value;
        pi.Weight = 1;
        sourcepoints.Add(pi);
        bbox.Union(pi.Point);
      }

      // Compute an octtree root volume
      // It needs to be a bit bigger than the overall size of
      // the point cloud
      bbox.Inflate(Math.Max(bbox.Diagonal.Length * 0.01, 1e-3));

      // The inflation above pads by 1% of the diagonal, e.g. 2 units for a diagonal of 200, but at
      // least 0.001 so a box of coincident points still has volume; an empty input returns here
      // with no output.
      if (sourcepoints.Count == 0)
        return;

      // No octtree required for one point.
      if (sourcepoints.Count == 1)
      {
        DA.SetDataList(0, new Point3d[] { sourcepoints[0].Point });
        DA.SetDataList(1, new int[] { sourcepoints[0].Index });
        DA.SetDataList(2, new int[] { sourcepoints[0].Weight });
        return;
      }

      // Construct an octtree item handler
      var tree = new Node3d<PointIndex>(PointIndexCoordinates, bbox, 30);

      // Add the first point without testing. We know it doesn't exist yet.
      tree.Add(sourcepoints[0]);

      // Add subsequent points AND check nearest for duplicates
      for (int i = 1; i < sourcepoints.Count; i++)
      {
        var pi = sourcepoints[i];
        // The loop repeats only in Average mode, where the merged point is tested again so chains
        // of nearby points collapse into one; the other modes insert nothing and leave after one
        // pass.
        while (true)
        {
          // Get nearest query
          var query = tree.NearestItem(pi);

          // Empty tree?
          if (query == null)
          {
            tree.Add(pi);
            break;
          }

          // Is this point within tolerance?
          var nearest = query.Item;
          var length  = pi.Point.DistanceTo(nearest.Point);
          // A distance exactly equal to tol counts as a duplicate, while a NaN distance is treated
          // as distinct.
          if (length > tol || double.IsNaN(length))
          {
            tree.Add(pi);
            break;
          }

          switch (m_mode)
          {
            case CullMode.LeaveOne:
              // The new point is not inserted; the kept item's weight counts it, so three
              // coincident inputs leave one item with weight 3 and the first input's index.
              nearest.Weight++;
              break;
            case CullMode.CullAll:
              // Cull both existing and new point
              nearest.Weight = -1;
              break;
            case CullMode.Average:
              {
                // Merge p into existing point.
                tree.Remove(query.GlobalIndex);

                // Weighted mean of both points, e.g. a weight-2 point at x=0 and a weight-1 point
                // at x=3 give x=(0·2+3·1)/3=1 with weight 3.
                var sumX = nearest.Point.X * nearest.Weight + pi.Point.X * pi.Weight;
                var sumY = nearest.Point.Y * nearest.Weight + pi.Point.Y * pi.Weight;
                var sumZ = nearest.Point.Z * nearest.Weight + pi.Point.Z * pi.Weight;
                var sumW = nearest.Weight + pi.Weight;
                var num  = 1.0 / sumW;
                sumX *= num;
                sumY *= num;
                sumZ *= num;

                pi = new PointIndex();
                pi.Point = new Point3d(sumX, sumY, sumZ);
                // An averaged point has no single input position, so its index is -1.
                pi.Index = -1;
                pi.Weight = sumW;
              }
              break;
          }

          if (m_mode != CullMode.Average)
            break;
        }
      }

      // Holds every item left in the tree, including those marked -1 in Cull All mode.
      var all = tree.ItemsGlobal;

      var pts = new List<GH_Point>(all.Count);
      var indices = new List<GH_Integer>(all.Count);
      var weights = new List<GH_Integer>(all.Count);

      foreach (var item in all)
      {
        if (item.Weight <= 0)
          continue;

        pts.Add(new GH_Point(item.Point));
        indices.Add(new GH_Integer(item.Index));
        weights.Add(new GH_Integer(item.Weight));
      }

      DA.SetDataList(0, pts);
      DA.SetDataList(1, indices);
      DA.SetDataList(2, weights);
    }

    /// <summary>
    /// Coordinate callback the octree uses to place and compare items.
    /// </summary>
    void PointIndexCoordinates(PointIndex pi, ref double x, ref double y, ref double z)
    {
      x = pi.Point.X;
      y = pi.Point.Y;
      z = pi.Point.Z;
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      var leave = Menu_AppendItem(menu, "Leave One", Menu_LeaveOneClicked, true, m_mode == CullMode.LeaveOne);
      var cullAll = Menu_AppendItem(menu, "Cull All", Menu_CullAllClicked, true, m_mode == CullMode.CullAll);
      var average = Menu_AppendItem(menu, "Average", Menu_AverageClicked, true, m_mode == CullMode.Average);
      leave.ToolTipText = "Cull all coincident points except one";
      cullAll.ToolTipText = "Cull all coincident points";
      average.ToolTipText = "Merge all coincident points into one";
    }

    /// <summary>
    /// Each mode handler ignores a click on the active mode; otherwise it records undo, updates the
    /// message and expires the solution so the outputs are recomputed.
    /// </summary>
    private void Menu_LeaveOneClicked(object sender, EventArgs e)
    {
      if (m_mode == CullMode.LeaveOne) { return; }
      RecordUndoEvent("Point Cull Mode");
      m_mode = CullMode.LeaveOne;
      UpdateMessage();
      ExpireSolution(true);
    }

    private void Menu_CullAllClicked(object sender, EventArgs e)
    {
      if (m_mode == CullMode.CullAll) { return; }
      RecordUndoEvent("Point Cull Mode");
      m_mode = CullMode.CullAll;
      UpdateMessage();
      ExpireSolution(true);
    }

    private void Menu_AverageClicked(object sender, EventArgs e)
    {
      if (m_mode == CullMode.Average) { return; }
      RecordUndoEvent("Point Cull Mode");
      m_mode = CullMode.Average;
      UpdateMessage();
      ExpireSolution(true);
    }

    private void UpdateMessage()
    {
      switch (m_mode)
      {
        case CullMode.LeaveOne:
          Message = "Leave One";
          break;
        case CullMode.CullAll:
          Message = "Cull All";
          break;
        case CullMode.Average:
          Message = "Average";
          break;
      }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The enum's numeric value is what gets stored.
      writer.SetInt32("CullMode", (int)m_mode);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Files without the key fall back to Average; a stored integer is cast to the enum as it is.
      int mode = (int)CullMode.Average;
      reader.TryGetInt32("CullMode", ref mode);
      m_mode = (CullMode)mode;
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
