/*
 * Supplies the ribbon's layout constants, gradient brushes and outline paths, all through static
 * members of a class that cannot be instantiated. Rounded shapes are built from quarter arcs at
 * the corners and closed with CloseAllFigures, which adds the straight edges. TabOuterBorder joins
 * a tab grip rectangle and its content rectangle into one polygon and fillets it, falling back to
 * sharp corners. Each brush and path is newly created per call, so the caller owns and disposes
 * it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// Provides a class to dictate the ribbon layout and render.
  /// </summary>
  public sealed class GH_RibbonPainter
  {
    /// <summary>
    /// Height of a panel caption (when the panel has caption visible).
    /// </summary>
    public const int PanelBarHeight = 14;

    /// <summary>
    /// Radius used to draw rounded corners of panels.
    /// </summary>
    public const int PanelCornerRadius = 4;

    /// <summary>
    /// Height of the tab grip.
    /// </summary>
    public const int TabGripHeight = 22;

    #region Constructors
    /// <summary>
    /// A private constructor keeps the class from being instantiated.
    /// </summary>
    private GH_RibbonPainter() { }
    #endregion

    #region Brushes
    public static Brush TabPaneBrush(Rectangle rec, Color bg)
    {
      // The stops are fractions of the height. For a 100 px rectangle they sit at 0, 0.12, 0.23
      // and 1: the colour is 1.2 times bg at the top, 1.1 at 12 px, 0.9 at 23 px and plain bg at
      // the bottom. InterpolationColors replaces the red and orange endpoints.
      var colors = new ColorBlend(4)
      {
        Colors = new Color[] { GH_GraphicsUtil.ScaleColour(bg, 1.2), GH_GraphicsUtil.ScaleColour(bg, 1.1), GH_GraphicsUtil.ScaleColour(bg,0.9), bg },
        Positions = new float[] { 0.0f, 12.0f / rec.Height, 23.0f / rec.Height, 1 },
      };

      // A vertical gradient depends only on height, so widening by 100 px each side only spreads
      // the same gradient past the rectangle's left and right edges.
      rec.Inflate(100, 0);
      return new LinearGradientBrush(rec, Color.Red, Color.Orange, LinearGradientMode.Vertical) { InterpolationColors = colors };
    }
    public static Brush TabEdgeBrush(Rectangle rec)
    {
      rec.Inflate(100, 0);
      // Fades from black at alpha 100 at the top to fully transparent at the bottom; TileFlipXY
      // mirrors the gradient outside the bounds.
      return new LinearGradientBrush(rec, Color.FromArgb(100, Color.Black), Color.FromArgb(0, Color.Black), LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
    }
    #endregion

    #region Paths
    private static GraphicsPath RoundedRectanglePath(Rectangle rec, int cRadius)
    {
      // Each arc sits in a square of twice the radius; radius 4 gives 8 px corner squares. The
      // arcs are traced clockwise from the top-left.
      var dia = 2 * cRadius;
      var pth = new GraphicsPath();
      pth.AddArc(rec.X, rec.Y, dia, dia, 180, 90);
      pth.AddArc(rec.Right - dia, rec.Y, dia, dia, 270, 90);
      pth.AddArc(rec.Right - dia, rec.Bottom - dia, dia, dia, 0, 90);
      pth.AddArc(rec.X, rec.Bottom - dia, dia, dia, 90, 90);
      pth.CloseAllFigures();
      return pth;
    }
    public static GraphicsPath PanelOuterBorder(Rectangle rec)
    {
      return RoundedRectanglePath(rec, PanelCornerRadius);
    }
    public static GraphicsPath PanelInnerBorder(Rectangle rec)
    {
      // Insets 1 px and reduces the radius by 1, so the inner outline stays parallel to the outer
      // one.
      rec.Inflate(-1, -1);
      return RoundedRectanglePath(rec, PanelCornerRadius - 1);
    }
    public static GraphicsPath PanelBottomBar(Rectangle rec)
    {
      int dia = 2 * 4;
      var pth = new GraphicsPath();
      // The top edge is placed 14 px above the bottom plus half a pixel. The two bottom arcs use a
      // fixed diameter of 8, which matches PanelCornerRadius.
      pth.AddLine(rec.X, rec.Bottom - PanelBarHeight + 0.5f, rec.Right, rec.Bottom - PanelBarHeight + 0.5f);
      pth.AddArc(rec.Right - dia, rec.Bottom - dia, dia, dia, 0, 90);
      pth.AddArc(rec.X, rec.Bottom - dia, dia, dia, 90, 90);
      pth.CloseAllFigures();
      return pth;
    }

    public static GraphicsPath DropDownBar(Rectangle rec)
    {
      int dia = 2 * 4;
      var pth = new GraphicsPath();
      // Rounds only the top corners; the bottom edge is a straight line, so the bar can sit flush
      // on what lies below it.
      pth.AddArc(rec.X, rec.Y, dia, dia, 180, 90);
      pth.AddArc(rec.Right - dia, rec.Y, dia, dia, 270, 90);
      pth.AddLine(rec.Right, rec.Bottom, rec.X, rec.Bottom);
      pth.CloseAllFigures();
      return pth;
    }

    public static GraphicsPath TabOuterBorder(Rectangle GripRec, Rectangle ContentRec)
    {
      const int dia = 6;
      Point lt = new Point(GripRec.Left, GripRec.Top);
      Point rt = new Point(GripRec.Right, GripRec.Top);
      Point rb = new Point(GripRec.Right, GripRec.Bottom);
      Point lb = new Point(GripRec.Left, GripRec.Bottom);
      Point CLT = new Point(ContentRec.Left, ContentRec.Top);
      Point CRT = new Point(ContentRec.Right, ContentRec.Top);
      Point CRB = new Point(ContentRec.Right, ContentRec.Bottom);
      Point CLB = new Point(ContentRec.Left, ContentRec.Bottom);
      Point CetLT = new Point(ContentRec.Left, GripRec.Top);
      Point CetRT = new Point(ContentRec.Right, GripRec.Top);
      // The default outline is the plain content rectangle, used when the grip has no width or
      // does not overlap the content horizontally.
      Point[] contour3 = new Point[] { CLT, CRT, CRB, CLB, CLT };

      if (GripRec.Width <= 0)
      {
        //Null grip
      }
      else
      {
        // Overlap means the grip's horizontal span crosses the content's. For example, a grip at
        // 10 to 60 over content at 0 to 300 falls into the contained case, and the outline climbs
        // up around the tab.
        if ((((rt.X > CLT.X) && (lt.X < CRT.X))))
        {
          //Overlap detected.
          if (lt.X <= CLT.X)
          {
            //Left edge overlap, at starting tab.
            contour3 = new Point[] { CetLT, rt, rb, CRT, CRB, CLB, CetLT };
          }
          else if (rt.X >= CRT.X)
          {
            //Right edge overlap, at ending tab.
            contour3 = new Point[] { lt, CetRT, CRB, CLB, CLT, lb, lt };
          }
          else if (lt.X > CLT.X && rt.X < CRT.X)
          {
            //Tab is contained.
            contour3 = new Point[] { lt, rt, rb, CRT, CRB, CLB, CLT, lb, lt };
          }
          else
          {
            //Unknown overlap
          }
        }
      }


      var pth = (GraphicsPath)null;

      // Rounds the contour's corners using dia. If FilletPolyline returns null, the same points
      // are drawn as a closed polygon with sharp corners.
      pth = GH_GDI_Util.FilletPolyline(contour3, dia);
      if (pth != null) return pth;

      pth = new GraphicsPath();
      pth.AddLines(contour3);
      pth.CloseAllFigures();
      return pth;
    }
    #endregion
  }
}
