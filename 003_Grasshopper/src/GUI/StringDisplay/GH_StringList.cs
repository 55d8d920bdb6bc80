using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.GUI.StringDisplay
{
  /// <summary>
  /// A vertical stack of list items. BuildCache measures every item against a layout rectangle and
  /// stacks their boxes top to bottom; RenderItems draws them into a rectangle, scrolled by a ratio
  /// (0 shows the top, 1 the bottom) when the stack is taller than the rectangle, or placed by
  /// StackAlignment when it is shorter.
  /// </summary>
  public class GH_StringList<T> : IEnumerable<T> where T : IGH_ListItem
  {
    private readonly List<T> m_items = new List<T>();
    private Rectangle m_layout = Rectangle.Empty;
    private Rectangle m_box = Rectangle.Empty;

    /// <summary>Vertical placement of a stack that is shorter than its rectangle.</summary>
    public StringAlignment StackAlignment { get; set; }

    public int Count
    {
      get { return m_items.Count; }
    }
    public T this[int index]
    {
      get { return m_items[index]; }
    }
    public void AppendItem(T item)
    {
      m_items.Add(item);
    }

    /// <summary>Box around all items, as computed by BuildCache.</summary>
    public Rectangle BoundingBox
    {
      get { return m_box; }
    }

    /// <summary>
    /// Measures all items against the width of the layout rectangle and stacks them.
    /// </summary>
    public void BuildCache(Rectangle layout)
    {
      m_layout = layout;
      int y = 0;
      foreach (T item in m_items)
      {
        Size size = item.ComputeSize(layout.Width);
        item.BoundingBox = new Rectangle(0, y, layout.Width, size.Height);
        y += size.Height;
      }
      m_box = new Rectangle(0, 0, layout.Width, y);
    }

    private int StackHeight
    {
      get
      {
        int height = 0;
        foreach (T item in m_items)
          height = Math.Max(height, item.BoundingBox.Bottom);
        return height;
      }
    }
    /// <summary>
    /// Vertical offset of the stack inside a rectangle of the given height.
    /// </summary>
    private int Offset(int height, double scrollRatio)
    {
      int excess = StackHeight - height;
      if (excess > 0)
      {
        double ratio = Math.Max(0.0, Math.Min(1.0, scrollRatio));
        return -(int)Math.Round(excess * ratio);
      }
      switch (StackAlignment)
      {
        case StringAlignment.Center:
          return -excess / 2;
        case StringAlignment.Far:
          return -excess;
        default:
          return 0;
      }
    }

    /// <summary>
    /// Draws the items that fall inside the destination rectangle.
    /// </summary>
    public void RenderItems(Graphics G, Rectangle destination, double scrollRatio)
    {
      int offset = Offset(destination.Height, scrollRatio);
      foreach (T item in m_items)
      {
        Rectangle box = item.BoundingBox;
        Rectangle target = new Rectangle(destination.X, destination.Y + box.Y + offset, destination.Width, box.Height);
        if (target.Bottom < destination.Top || target.Top > destination.Bottom)
          continue;
        item.RenderItem(G, target);
      }
    }

    /// <summary>
    /// Draws a scroll grip in the bar rectangle when the stack is taller than its layout
    /// rectangle; grip receives the grip box, or an empty box when there is nothing to scroll.
    /// </summary>
    public void RenderScrollBar(Graphics G, Rectangle bar, double scrollRatio, ref Rectangle grip)
    {
      RenderScrollBar(G, bar, scrollRatio, Color.FromArgb(100, Color.Black), ref grip);
    }
    public void RenderScrollBar(Graphics G, Rectangle bar, double scrollRatio, Color colour, ref Rectangle grip)
    {
      grip = Rectangle.Empty;
      int total = StackHeight;
      if (total <= 0 || total <= m_layout.Height || bar.Height <= 0)
        return;

      double ratio = Math.Max(0.0, Math.Min(1.0, scrollRatio));
      int height = Math.Max(6, (int)(bar.Height * ((double)m_layout.Height / total)));
      height = Math.Min(height, bar.Height);
      int y = bar.Y + (int)Math.Round((bar.Height - height) * ratio);
      grip = new Rectangle(bar.X, y, bar.Width, height);

      using (SolidBrush brush = new SolidBrush(colour))
        G.FillRectangle(brush, grip);
    }

    public IEnumerator<T> GetEnumerator()
    {
      return m_items.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_items.GetEnumerator();
    }
  }
}
