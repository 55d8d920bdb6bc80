/*
 * Renders a set of Grasshopper document objects into a small bitmap, like a miniature map of the
 * canvas. A PaintDiagram overload first measures the union of the objects' bounds and derives a
 * zoom and a drawing box. It then allocates the image and draws the background, then the wires,
 * then the object boxes. Every drawing step uses the shared bounding box and drawing box through
 * the Map and Unmap methods, so those fields must be set by PaintDiagram before any mapping is
 * meaningful.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace Grasshopper.GUI.Canvas
{
  public class GH_DocDiagramPainter
  {
    /// <summary>
    /// Bitmap produced by the last PaintDiagram call; it stays null until one succeeds.
    /// </summary>
    private Bitmap m_image;
    private Size m_size = Size.Empty;
    private bool m_ignore_selection = false;
    /// <summary>
    /// Part of the bitmap, in pixels, that the bounding box maps onto; with the map-size overload
    /// it can be smaller than the image and centred in it.
    /// </summary>
    private Rectangle m_drawingbox = Rectangle.Empty;
    /// <summary>
    /// Union of the object bounds in document coordinates, grown by the inflate margin.
    /// </summary>
    private RectangleF m_boundingbox = RectangleF.Empty;
    /// <summary>
    /// Pixels per document unit, so document widths are multiplied by it to get bitmap widths.
    /// </summary>
    private float m_zoom;

    public GH_DocDiagramPainter()
    {
    }

    public float Zoom { get { return m_zoom; } }
    public Size Size { get { return m_size; } }
    public Bitmap Image { get { return m_image; } }
    public bool IgnoreSelectedStates { get { return m_ignore_selection; } set { m_ignore_selection = value; } }

    public RectangleF BoundingBox { get { return m_boundingbox; } }
    public Rectangle DrawingBox { get { return m_drawingbox; } }

    /// <summary>
    /// Linear map from document to bitmap space. For example, with bounding box X=100 and Width=400
    /// and drawing box X=0 and Width=200, x=300 gives nx=0.5 and returns 100. A zero-width bounding
    /// box would divide by zero.
    /// </summary>
    public int MapX(int x)
    {
      double nx = Convert.ToDouble(x - m_boundingbox.X) / Convert.ToDouble(m_boundingbox.Width);
      return Convert.ToInt32(m_drawingbox.X + nx * m_drawingbox.Width);
    }
    public int MapY(int y)
    {
      double ny = Convert.ToDouble(y - m_boundingbox.Y) / Convert.ToDouble(m_boundingbox.Height);
      return Convert.ToInt32(m_drawingbox.Y + ny * m_drawingbox.Height);
    }
    public Single MapX(Single x)
    {
      double nx = Convert.ToDouble(x - m_boundingbox.X) / Convert.ToDouble(m_boundingbox.Width);
      return Convert.ToSingle(m_drawingbox.X + nx * m_drawingbox.Width);
    }
    public Single MapY(Single y)
    {
      double ny = Convert.ToDouble(y - m_boundingbox.Y) / Convert.ToDouble(m_boundingbox.Height);
      return Convert.ToSingle(m_drawingbox.Y + ny * m_drawingbox.Height);
    }
    public Point MapPoint(Point pt)
    {
      return new Point(MapX(pt.X), MapY(pt.Y));
    }
    public PointF MapPoint(PointF pt)
    {
      return new PointF(MapX(pt.X), MapY(pt.Y));
    }
    /// <summary>
    /// Maps the two opposite corners separately, so rounding in each corner can make the width
    /// differ by a pixel from a scaled width.
    /// </summary>
    public Rectangle MapRectangle(Rectangle rec)
    {
      var lt = MapPoint(new Point(rec.X, rec.Y));
      var rb = MapPoint(new Point(rec.Right, rec.Bottom));

      return new Rectangle(lt.X, lt.Y, rb.X - lt.X, rb.Y - lt.Y);
    }
    /// <summary>
    /// Inverse of MapX, turning bitmap pixels back into document coordinates with the same
    /// proportional formula.
    /// </summary>
    public int UnmapX(int x)
    {
      double nx = Convert.ToDouble(x - m_drawingbox.X) / Convert.ToDouble(m_drawingbox.Width);
      return Convert.ToInt32(m_boundingbox.X + nx * m_boundingbox.Width);
    }
    public int UnmapY(int y)
    {
      double ny = Convert.ToDouble(y - m_drawingbox.Y) / Convert.ToDouble(m_drawingbox.Height);
      return Convert.ToInt32(this.BoundingBox.Y + ny * this.BoundingBox.Height);
    }
    public Point UnmapPoint(Point pt)
    {
      return new Point(UnmapX(pt.X), UnmapY(pt.Y));
    }
    public Rectangle UnmapRectangle(Rectangle rec)
    {
      var lt = UnmapPoint(new Point(rec.X, rec.Y));
      var rb = UnmapPoint(new Point(rec.Right, rec.Bottom));
      return new Rectangle(lt.X, lt.Y, rb.X - lt.X, rb.Y - lt.Y);
    }

    /// <summary>
    /// Sizes the bitmap so its area is about approx_size squared while keeping the document's
    /// aspect ratio. Objects spanning under 2 units in either direction return false and leave the
    /// image unchanged.
    /// </summary>
    public bool PaintDiagram(IEnumerable<IGH_DocumentObject> objs, int approx_size, int inflate)
    {
      m_boundingbox = DocObjBoundingBox(objs);
      if (m_boundingbox.Width < 2.0f)
        return false;
      if (m_boundingbox.Height < 2.0f)
        return false;

      m_boundingbox.Inflate(inflate, inflate);

      // Determine zoom factor
      float dA = m_boundingbox.Width * m_boundingbox.Height;
      float dB = approx_size * approx_size;
      // For example, an inflated box of 800 by 200 with approx_size 200 gives dA=160000 and
      // dB=40000, so the zoom is 0.5 and the bitmap is 400 by 100.
      m_zoom = Convert.ToSingle(Math.Sqrt(dB / dA));

      // Allocate new bitmap
      m_image = new Bitmap(Convert.ToInt32(this.BoundingBox.Width * m_zoom), Convert.ToInt32(this.BoundingBox.Height * m_zoom), PixelFormat.Format24bppRgb);
      m_size = new Size(m_image.Width, m_image.Height);
      m_drawingbox = new Rectangle(0, 0, m_size.Width, m_size.Height);

      Graphics G = Graphics.FromImage(m_image);
      Draw_Background(G);
      Draw_Wires(G, objs);
      Draw_Objects(G, objs);

      return true;
    }
    /// <summary>
    /// Uses a fixed bitmap size and fits the objects inside it without distortion, centring them on
    /// the unused axis; an empty object set falls back to a 100 by 100 box.
    /// </summary>
    public bool PaintDiagram(IEnumerable<IGH_DocumentObject> objs, int mapWidth, int mapHeight, int inflate)
    {
      m_boundingbox = DocObjBoundingBox(objs);
      if (m_boundingbox.IsEmpty)
        m_boundingbox = new Rectangle(0, 0, 100, 100);

      m_boundingbox.Inflate(inflate, inflate);

      // Compares aspect ratios to find the limiting axis. For example, a 400 by 100 box in a 200
      // by 200 map is wider (4 > 1), so the zoom is 200/400 = 0.5. That gives a 200 by 50 drawing
      // box shifted down by (200-50)/2 = 75.
      if (m_boundingbox.Width / m_boundingbox.Height < (float)mapWidth / mapHeight)
        m_zoom = mapHeight / m_boundingbox.Height;
      else
        m_zoom = mapWidth / m_boundingbox.Width;

      m_image = new Bitmap(mapWidth, mapHeight, PixelFormat.Format24bppRgb);
      m_size = new Size(m_image.Width, m_image.Height);
      m_drawingbox = new Rectangle(0, 0, Convert.ToInt32(m_boundingbox.Width * m_zoom), Convert.ToInt32(m_boundingbox.Height * m_zoom));

      int dx = (m_size.Width - m_drawingbox.Width) / 2;
      int dy = (m_size.Height - m_drawingbox.Height) / 2;
      m_drawingbox.X += dx;
      m_drawingbox.Y += dy;

      Graphics G = Graphics.FromImage(m_image);
      Draw_Background(G);
      Draw_Wires(G, objs);
      Draw_Objects(G, objs);

      return true;
    }

    /// <summary>
    /// Cluster input and output hooks and null entries are left out of the extent. The first usable
    /// bounds seed the union because RectangleF.Union with an empty rectangle would pull in the
    /// origin.
    /// </summary>
    private RectangleF DocObjBoundingBox(IEnumerable<IGH_DocumentObject> objs)
    {
      if (objs == null)
        return RectangleF.Empty;

      RectangleF rec = RectangleF.Empty;
      foreach (var obj in objs)
      {
        if (obj == null)
          continue;
        if (obj.ComponentGuid == GH_ClusterInputHook.ObjID)
          continue;
        if (obj.ComponentGuid == GH_ClusterOutputHook.ObjID)
          continue;

        if (rec.IsEmpty)
          rec = obj.Attributes.Bounds;
        else
          rec = RectangleF.Union(rec, obj.Attributes.Bounds);
      }

      return rec;
    }

    #region Drawing
    private void Draw_Background(Graphics G)
    {
      // Cross hatch whose lines are a slightly darker shade of the system control colour.
      var brush = new HatchBrush(HatchStyle.Cross,
        GH_GraphicsUtil.OffsetColour(SystemColors.Control, -10),
        SystemColors.Control);

      // Extends one pixel past every edge so the hatch reaches the bitmap border.
      G.FillRectangle(brush,
        -1, -1, Size.Width + 2, Size.Height + 2);
    }
    /// <summary>
    /// Two passes: all shadows first, then all boxes. A box therefore never has a neighbour's
    /// shadow drawn over it. Markups, groups and cluster hooks are not drawn; scribbles get no
    /// shadow and are drawn as filled paths.
    /// </summary>
    private void Draw_Objects(Graphics G, IEnumerable<IGH_DocumentObject> objs)
    {
      var shadow = new SolidBrush(Color.FromArgb(50, Color.Black));
      var white_selection = new SolidBrush(Color.GreenYellow);
      var white_normal = new SolidBrush(Color.FromArgb(180, Color.Gray));
      var yellow = new SolidBrush(Color.FromArgb(255, 155, 0));
      var red = new SolidBrush(Color.FromArgb(200, 0, 0));

      // Objects should cast a shadow
      foreach (var obj in objs)
      {
        if (obj is GH_Markup)
          continue;
        if (obj is GH_Scribble)
          continue;
        if (obj is GH_Group)
          continue;
        if (obj is GH_ClusterInputHook || obj is GH_ClusterOutputHook)
          continue;

        var rec = GH_Convert.ToRectangle(obj.Attributes.Bounds);
        rec = MapRectangle(rec);
        // Shadow is the mapped box shifted two pixels right and down.
        rec.Offset(2, 2);

        G.FillRectangle(shadow, rec);
      }

      // Objects themselves
      foreach (var obj in objs)
      {
        if (obj is GH_Markup)
          continue;
        if (obj is GH_Group)
          continue;
        if (obj is GH_ClusterInputHook || obj is GH_ClusterOutputHook)
          continue;
        if (obj is GH_Scribble)
        {
          RenderScribble(G, (GH_Scribble)obj);
          continue;
        }

        var rec = GH_Convert.ToRectangle(obj.Attributes.Bounds);
        rec = MapRectangle(rec);

        // Selection colour takes precedence over runtime state unless IgnoreSelectedStates is set.
        if ((!m_ignore_selection) && obj.Attributes.Selected)
        {
          RenderBox(G, rec, white_selection);
          continue;
        }

        if (obj is IGH_ActiveObject)
        {
          var ao = (IGH_ActiveObject)obj;
          // Only Blank, Warning and Error levels paint a box in this switch.
          switch (ao.RuntimeMessageLevel)
          {
            case GH_RuntimeMessageLevel.Blank:
              RenderBox(G, rec, white_normal);
              break;
            case GH_RuntimeMessageLevel.Warning:
              RenderBox(G, rec, yellow);
              break;
            case GH_RuntimeMessageLevel.Error:
              RenderBox(G, rec, red);
              break;
          }
        }
        else
          RenderBox(G, rec, white_normal);

        // Walks the object's attribute tree so that parameters nested inside components are also
        // checked for cluster hook connections.
        var atts = new List<IGH_Attributes>();
        obj.Attributes.AppendToAttributeTree(atts);

        foreach (var att in atts)
        {
          var param = att.DocObject as IGH_Param;
          if (param == null)
            continue;

          // Draws at most one input arrow per parameter, whatever the number of hook sources,
          // because the loop breaks after the first.
          foreach (var src in param.Sources)
          {
            if (!(src is GH_ClusterInputHook))
              continue;

            var grip = MapPoint(att.InputGrip);
            RenderInputHook(G, GH_Convert.ToPoint(grip));

            break;
          }
          foreach (var recipient in param.Recipients)
          {
            if (!(recipient is GH_ClusterOutputHook))
              continue;

            var grip = MapPoint(att.OutputGrip);
            RenderOutputHook(G, GH_Convert.ToPoint(grip));

            break;
          }
        }
      }

      shadow.Dispose();
      white_selection.Dispose();
      white_normal.Dispose();
      yellow.Dispose();
      red.Dispose();
    }
    /// <summary>
    /// Draws a wire from each parameter's input grip to the output grip of each of its sources.
    /// Wires into output hooks and from input hooks are skipped because those hooks are not drawn.
    /// Objects are painted afterwards and cover the wire ends.
    /// </summary>
    private void Draw_Wires(Graphics G, IEnumerable<IGH_DocumentObject> objs)
    {
      foreach (var obj in objs)
      {
        var atts = new List<IGH_Attributes>();
        obj.Attributes.AppendToAttributeTree(atts);

        foreach (var att in atts)
        {
          if (!(att.DocObject is IGH_Param))
            continue;
          if (att.DocObject.ComponentGuid == GH_ClusterOutputHook.ObjID)
            continue;

          var param = (IGH_Param)att.DocObject;
          if (param.ComponentGuid == GH_ClusterOutputHook.ObjID)
            continue;

          PointF A = MapPoint(att.InputGrip);
          bool sec = att.Selected;

          foreach (var src in param.Sources)
          {
            if (src.ComponentGuid == GH_ClusterInputHook.ObjID)
              continue;

            PointF B = MapPoint(src.Attributes.OutputGrip);
            bool ssc = src.Attributes.Selected;

            RenderWire(G, A, B, sec, ssc);
          }
        }
      }
    }

    /// <summary>
    /// Works on a clone so the transform does not alter the path held by the scribble attributes.
    /// </summary>
    private void RenderScribble(Graphics G, GH_Scribble scribble)
    {
      var path = ((GH_ScribbleAttributes)scribble.Attributes).ScribblePath;
      if (path == null)
        return;

      path = (GraphicsPath)path.Clone();

      var sb = GH_Convert.ToRectangle(path.GetBounds());
      var db = MapRectangle(sb);
      // Affine matrix sending the path's bounds onto their mapped rectangle through three corners:
      // top-left, top-right and bottom-left.
      var mat = new Matrix(sb, new Point[] { 
        new Point(db.X, db.Y),
        new Point(db.Right, db.Y),
        new Point(db.X, db.Bottom)});
      path.Transform(mat);

      G.SmoothingMode = SmoothingMode.HighQuality;
      G.FillPath(Brushes.Black, path);
    }

    private void RenderBox(Graphics G, Rectangle box, Brush brush)
    {
      G.SmoothingMode = SmoothingMode.None;

      G.FillRectangle(brush, box);

      // White and black inner edges give a bevelled look and are only drawn when the box is wider
      // and taller than two pixels, so tiny boxes stay a plain fill.
      if ((box.Height > 2) && (box.Width > 2))
      {
        var pw = new Pen(Color.FromArgb(100, Color.White));
        var pk = new Pen(Color.FromArgb(50, Color.Black));
        G.DrawRectangle(pw, box.X + 1, box.Y + 1, box.Width - 1, box.Height - 1);
        G.DrawRectangle(pk, box.X, box.Y, box.Width - 1, box.Height - 1);
      }

      G.DrawRectangle(Pens.Black, box);
    }
    private void RenderWire(Graphics G, PointF A, PointF B, bool A_sel, bool B_sel)
    {
      // Wire shape comes from the shared canvas connection path, leaving the input side to the
      // left and the output side to the right.
      var path = GH_Painter.ConnectionPath(A, B, GH_WireDirection.left, GH_WireDirection.right);
      if (path == null)
        return;

      var pen = new Pen(Color.FromArgb(150, Color.Black), 1.0f);

      G.SmoothingMode = SmoothingMode.HighQuality;
      G.DrawPath(pen, path);

      pen.Dispose();
    }

    /// <summary>
    /// Draws a small arrow ending at the grip: a 7 pixel shaft and two 2 pixel barbs. Each stroke
    /// is drawn first with a wide faint pen and then with a thin dark one to give a soft halo.
    /// </summary>
    private void RenderInputHook(Graphics G, Point grip)
    {
      G.SmoothingMode = SmoothingMode.HighQuality;

      var drk = new Pen(Color.FromArgb(30, Color.Black), 3.0f);
      var pen = new Pen(Color.FromArgb(180, Color.Black), 1.0f);

      // Moves the arrow tip one pixel left of the grip.
      grip.X--;

      G.DrawLine(drk, grip.X - 7, grip.Y, grip.X, grip.Y);
      G.DrawLine(pen, grip.X - 7, grip.Y, grip.X, grip.Y);

      G.DrawLine(drk, grip.X - 2, grip.Y - 2, grip.X, grip.Y);
      G.DrawLine(pen, grip.X - 2, grip.Y - 2, grip.X, grip.Y);

      G.DrawLine(drk, grip.X - 2, grip.Y + 2, grip.X, grip.Y);
      G.DrawLine(pen, grip.X - 2, grip.Y + 2, grip.X, grip.Y);

      drk.Dispose();
      pen.Dispose();
    }
    /// <summary>
    /// Reuses the input arrow shifted 10 pixels right, so the arrow sits beyond the output grip and
    /// points away from the object.
    /// </summary>
    private void RenderOutputHook(Graphics G, Point grip)
    {
      RenderInputHook(G, new Point(grip.X + 10, grip.Y));
    }
    #endregion
  }
}
