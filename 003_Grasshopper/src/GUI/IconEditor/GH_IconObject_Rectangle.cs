/*
 * Defines an icon-editor object that draws a filled, outlined rectangle whose top-left corner is
 * at the object's pivot. Hit testing and drawing both use the same Rectangle value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GH_IO.Serialization;

namespace Grasshopper.GUI.IconEditor
{
  public class GH_IconObject_Rectangle : GH_IconObject
  {
    /// <summary>
    /// Default 12x12 extent; it doesn't change with the object's size.
    /// </summary>
    private Size m_rectangle = new Size(12, 12);
    private Color m_fill_color = Color.HotPink;
    private Color m_edge_color = Color.Chartreuse;

    #region constructor
    public GH_IconObject_Rectangle() { }
    #endregion

    #region implementation
    // ReSharper disable once InconsistentNaming
    public override Guid ObjectID
    {
      get
      {
        return new Guid("{E6586B5A-1970-49ce-ABEA-E4FBA5341E22}");
      }
    }

    public Rectangle Rectangle
    {
      get
      {
        // Built from the current Pivot on each call, so moving or remapping the pivot moves the
        // rectangle.
        return new Rectangle(Pivot, m_rectangle);
      }
    }

    public override void RenderObject(Graphics G)
    {

      SolidBrush b = new SolidBrush(m_fill_color);
      Pen p = new Pen(m_edge_color);

      Rectangle r = Rectangle;
      G.FillRectangle(b, r);
      // The outline covers one pixel more than the filled area on the right and bottom.
      G.DrawRectangle(p, r);

      b.Dispose();
      p.Dispose();

    }

    public override bool Contains(PointF pt)
    {
      return ((RectangleF)Rectangle).Contains(pt);
    }

    /// <summary>
    /// Reports success without writing any fields, and Read below likewise restores nothing.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      return true;
    }

    public override bool Read(GH_IReader reader)
    {
      return true;
    }
    #endregion

  }
}
