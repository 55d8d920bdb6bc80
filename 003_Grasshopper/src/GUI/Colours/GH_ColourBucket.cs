/*
 * Holds one colour swatch together with its screen rectangle and its state, and paints it. The
 * paint order is a black frame that is wider when the state is not Blank, then a checkerboard
 * under the colour so that transparent colours show as such, then the colour itself, a white edge
 * and a small mark in the lower-right corner.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Grasshopper.GUI.Colours
{
  public class GH_ColourBucket
  {
    #region Members
    public GH_ColourBucketState m_State;
    public Color m_Colour = Color.Black;
    public Rectangle m_Bucket = Rectangle.Empty;
    #endregion

    public GH_ColourBucket() { }
    public void Draw(Graphics g)
    {
      // Buckets that were never laid out keep an empty rectangle and are not drawn.
      if (m_Bucket.IsEmpty) { return; }

      Rectangle b = m_Bucket;
      // Shrinking by 3 on each side turns a 24 by 24 slot into 18 by 18, which leaves room for the
      // wide frame drawn next.
      b.Inflate(-3, -3);

      if (m_State == GH_ColourBucketState.Blank)
      {
        Pen thinpen = new Pen(Color.Black, 3.0f); g.DrawRectangle(thinpen, b); thinpen.Dispose();
      }
      else
      {
        Pen thickpen = new Pen(Color.Black, 5.0f); g.DrawRectangle(thickpen, b); thickpen.Dispose();
      }

      HatchBrush hb = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.LightGray);
      g.FillRectangle(hb, b);
      hb.Dispose();

      SolidBrush fill = new SolidBrush(m_Colour);
      g.FillRectangle(fill, b);
      fill.Dispose();

      g.DrawRectangle(Pens.White, b);

      g.FillPolygon(Brushes.White, new Point[] { new Point(b.Right, b.Bottom - 2), new Point(b.Right, b.Bottom), new Point(b.Right - 2, b.Bottom) });
      g.FillPolygon(Brushes.Black, new Point[] { new Point(b.Right + 1, b.Bottom - 2), new Point(b.Right + 1, b.Bottom + 1), new Point(b.Right - 2, b.Bottom + 1) });
    }

    public Color Colour
    {
      get { return m_Colour; }
      set { m_Colour = value; }
    }

    public Rectangle Bucket
    {
      get { return m_Bucket; }
      set { m_Bucket = value; }
    }

    public GH_ColourBucketState State
    {
      get { return m_State; }
      set { m_State = value; }
    }
  }
}
