/*
 * Computes new positions for a set of rectangles so they line up on an edge or center of a
 * reference region, or are spread evenly across it. Boxes are collected through the constructor or
 * AddBox. The region is either set directly or built as the boxes' union by CreateAutoRegion, and
 * Inflate can grow it. Solve then runs at most one alignment pass followed by at most one
 * distribution pass. The static methods copy the rectangles into a new list in input order and
 * change only X or only Y, so results match inputs by index; distribution returns its input list
 * unchanged when given fewer than two boxes.
 */
namespace Grasshopper.GUI.Alignment
{
  using System;
  using System.Drawing;
  using System.Collections.Generic;

  public class GH_Solver
  {
    /// <summary>
    /// Every pass measures against this rectangle, and Solve uses it as it stands, so boxes added
    /// later do not move it.
    /// </summary>
    protected RectangleF m_region;
    protected List<RectangleF> m_boxes = new List<RectangleF>();

    public GH_Solver() { }

    /// <summary>
    /// Copies the boxes and immediately sets the region to their bounding union.
    /// </summary>
    public GH_Solver(IEnumerable<RectangleF> boxes)
    {
      m_boxes.AddRange(boxes);
      CreateAutoRegion();
    }

    /// <summary>
    /// Does not refresh the region; call CreateAutoRegion afterwards if the region should also
    /// enclose this box.
    /// </summary>
    public void AddBox(RectangleF box)
    {
      m_boxes.Add(box);
    }


    public RectangleF Region
    {
      get { return m_region; }
      set { m_region = value; }
    }
    /// <summary>
    /// Builds the smallest rectangle enclosing all boxes: with none it is RectangleF.Empty, and
    /// with one it is that box. For example, (0,0,10,10) and (20,5,10,10) give (0,0,30,15).
    /// </summary>
    public void CreateAutoRegion()
    {
      Region = RectangleF.Empty;
      if (m_boxes.Count == 0)
        return;

      Region = m_boxes[0];
      if (m_boxes.Count == 1)
        return;

      foreach (RectangleF box in m_boxes)
      {
        m_region = RectangleF.Union(m_region, box);
      }
    }
    /// <summary>
    /// Grows the region by x on both left and right and by y on both top and bottom, so
    /// Inflate(5,5) turns width 30 into 40 and moves every edge used by alignment and distribution
    /// outward.
    /// </summary>
    public void Inflate(float x, float y)
    {
      m_region.Inflate(x, y);
    }

    public List<RectangleF> Solve(GH_Align align, GH_Distribute distribute)
    {
      // If neither switch matches a handled case, the solver's own box list is returned rather
      // than a copy.
      List<RectangleF> result = this.m_boxes;

      switch (align)
      {
        case GH_Align.Left: result = Align_Left(m_region, result); break;
        case GH_Align.Top: result = Align_Top(m_region, result); break;
        case GH_Align.Right: result = Align_Right(m_region, result); break;
        case GH_Align.Bottom: result = Align_Bottom(m_region, result); break;
        case GH_Align.Horizontal: result = Align_Horizontal(m_region, result); break;
        case GH_Align.Vertical: result = Align_Vertical(m_region, result); break;
      }

      // Distribution runs on the already aligned list, so each box keeps its aligned coordinate on
      // the other axis.
      switch (distribute)
      {
        case GH_Distribute.Vertical: result = Distribute_Vertical(m_region, result); break;
        case GH_Distribute.Horizontal: result = Distribute_Horizontal(m_region, result); break;
      }

      return result;
    }


    public static List<RectangleF> Align_Left(RectangleF region, List<RectangleF> boxes)
    {
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      for(int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];
        box.X = region.X;
        rc.Add(box);
      }
      return rc;
    }
    public static List<RectangleF> Align_Right(RectangleF region, List<RectangleF> boxes)
    {
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      for(int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];
        // Right edges meet: a box 10 wide in a region whose Right is 100 gets X = 90.
        box.X = region.Right - box.Width;
        rc.Add(box);
      }
      return rc;
    }
    public static List<RectangleF> Align_Vertical(RectangleF region, List<RectangleF> boxes)
    {
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      // Each box is centered on the region's horizontal middle, so with region X 0 and width 100,
      // a box 20 wide gets X = 40.
      float cx = region.X + (0.5f * region.Width);
      for(int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];
        box.X = cx - (0.5f * box.Width);
        rc.Add(box);
      }
      return rc;
    }

    public static List<RectangleF> Align_Top(RectangleF region, List<RectangleF> boxes)
    {
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      for(int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];
        box.Y = region.Y;
        rc.Add(box);
      }
      return rc;
    }
    public static List<RectangleF> Align_Bottom(RectangleF region, List<RectangleF> boxes)
    {
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      for(int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];
        box.Y = region.Bottom - box.Height;
        rc.Add(box);
      }
      return rc;
    }
    public static List<RectangleF> Align_Horizontal(RectangleF region, List<RectangleF> boxes)
    {
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      float cy = region.Y + (0.5f * region.Height);
      for(int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];
        box.Y = cy - (0.5f * box.Height);
        rc.Add(box);
      }
      return rc;
    }

    /// <summary>
    /// Pairs a box's center coordinate with its index in the input list, so sorting by center still
    /// tells which box each entry belongs to; ordering compares Value only.
    /// </summary>
    private class GH_ValueIndex : IComparable<GH_ValueIndex>
    {
      private readonly float m_value;
      private readonly int m_index;

      public GH_ValueIndex() { }
      public GH_ValueIndex(float newValue, int newIndex)
      {
        m_value = newValue;
        m_index = newIndex;
      }
      public int CompareTo(GH_ValueIndex other)
      {
        return this.m_value.CompareTo(other.m_value);
      }
      /// <summary>
      /// Position of Value in an array.
      /// </summary>
      public int Index { get { return m_index; } }
      /// <summary>
      /// Validity is not tested.
      /// </summary>
      public float Value { get { return m_value; } }
    }

    /// <summary>
    /// Stacks the boxes from region.Top in the order of their vertical centers, with equal gaps, so
    /// the last box ends at region.Bottom. Example: region Y 0, height 100, box heights 10, 20, 30
    /// give total 60, free space 40 and stride 20, so the boxes land at Y 0, 30 and 70. Boxes
    /// taller in total than the region give a negative stride and overlap. Fewer than two boxes
    /// return the input list itself, which also avoids dividing by zero.
    /// </summary>
    public static List<RectangleF> Distribute_Vertical(RectangleF region, List<RectangleF> boxes)
    {
      if (boxes.Count < 2)
        return boxes;

      float total = 0f;
      var sorted = new List<GH_ValueIndex>();
      for (int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];

        total += box.Height;
        var me = new GH_ValueIndex(box.Y + (0.5f * box.Height), i);
        sorted.Add(me);
      }
      sorted.Sort();

      float freeSpace = region.Height - total;
      float stride = freeSpace / (boxes.Count - 1);
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      // Filled with the input first so each moved box can be written back at its original index.
      rc.AddRange(boxes);
      float cy = region.Top;
      for (int i = 0; i < sorted.Count; i++)
      {
        int index = sorted[i].Index;
        RectangleF box = boxes[index];
        box.Y = cy;
        rc[index] = box;
        cy += box.Height + stride;
      }

      return rc;
    }
    /// <summary>
    /// Same as Distribute_Vertical along X: boxes are ordered by horizontal centers and laid out
    /// from region.Left, with equal gaps across region.Width.
    /// </summary>
    public static List<RectangleF> Distribute_Horizontal(RectangleF region, List<RectangleF> boxes)
    {
      if (boxes.Count < 2)
        return boxes;

      float total = 0f;
      var sorted = new List<GH_ValueIndex>();
      for (int i = 0; i < boxes.Count; i++)
      {
        RectangleF box = boxes[i];

        total += box.Width;
        var me = new GH_ValueIndex(box.X + (0.5f * box.Width), i);
        sorted.Add(me);
      }
      sorted.Sort();

      float freeSpace = region.Width - total;
      float stride = freeSpace / (boxes.Count - 1);
      List<RectangleF> rc = new List<RectangleF>(boxes.Count);
      rc.AddRange(boxes);
      float cx = region.Left;
      for (int i = 0; i < sorted.Count; i++)
      {
        int index = sorted[i].Index;
        RectangleF box = boxes[index];
        box.X = cx;
        rc[index] = box;
        cx += box.Width + stride;
      }

      return rc;
    }


  }
}
