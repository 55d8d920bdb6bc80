/*
 * Draws a TransformMatrix parameter as a resizable capsule holding a 4x4 grid of the first
 * transform in its data. Layout measures the widest formatted value in each column and shares the
 * inner width among the columns in that proportion. It splits the height into four equal rows and
 * caches the resulting cells. PrepareForRender builds the capsule on demand, and Render then
 * paints the wires, capsule, translucent backing, hatched cell groups, numbers and grid lines, all
 * placed from the cached cells. ExpireLayout drops the capsule so the next render rebuilds it with
 * the current bounds and error state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Expressions;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace XformComponents
{
  public class TransformMatrixAttributes : GH_ResizableAttributes<TransformMatrix>
  {
    /// <summary>
    /// Cached capsule; null means PrepareForRender must rebuild it.
    /// </summary>
    private GH_Capsule m_capsule;
    /// <summary>
    /// Cell rectangles indexed [row, column] and filled by Layout; null until the first layout.
    /// </summary>
    private Rectangle[,] m_cells;

    internal TransformMatrixAttributes(TransformMatrix owner)
      : base(owner)
    {
      // Starts at the origin with the minimum 150x100 size.
      Pivot = new PointF(0f, 0f);
      Bounds = new RectangleF(Pivot, new SizeF(150, 100));
    }

    protected override Size MinimumSize
    {
      get { return new Size(150, 100); }
    }

    protected override Padding SizingBorders
    {
      // The 6 px sizing border matches the 6 px inset used for the matrix area in Layout and
      // MatrixBounds.
      get { return new Padding(6); }
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();

      if (m_capsule != null)
      {
        // The capsule holds the old bounds and palette, so it is disposed and rebuilt rather than
        // reused.
        m_capsule.Dispose();
        m_capsule = null;
      }
    }

    protected override void Layout()
    {
      // Keeps the current size at the current pivot, snapped to whole pixels.
      var rc = new RectangleF(Pivot, Bounds.Size);
      Bounds = GH_Convert.ToRectangle(rc);
      rc.Inflate(-6f, -6f);

      // Only the first transform is displayed; identity is shown when there is none.
      var item = ((GH_Structure<GH_Transform>)Owner.VolatileData).FirstItem(true);
      var xform = Rhino.Geometry.Transform.Identity;
      if (item != null)
        xform = item.Value;

      var fnt = GH_FontServer.ConsoleSmall;
      // With 3 digits the format is "0.000", so 1.5 prints as "1.500".
      string fmt = "0." + new string('0', Owner.Digits);
      // Each column starts at 25 px before measuring, which also keeps the total above zero for
      // the divisions below.
      int w0 = 25, w1 = 25, w2 = 25, w3 = 25;
      w0 = Math.Max(w0, GH_FontServer.StringWidth(xform.M00.ToString(fmt), fnt));
      w0 = Math.Max(w0, GH_FontServer.StringWidth(xform.M10.ToString(fmt), fnt));
      w0 = Math.Max(w0, GH_FontServer.StringWidth(xform.M20.ToString(fmt), fnt));
      w0 = Math.Max(w0, GH_FontServer.StringWidth(xform.M30.ToString(fmt), fnt));
      w1 = Math.Max(w1, GH_FontServer.StringWidth(xform.M01.ToString(fmt), fnt));
      w1 = Math.Max(w1, GH_FontServer.StringWidth(xform.M11.ToString(fmt), fnt));
      w1 = Math.Max(w1, GH_FontServer.StringWidth(xform.M21.ToString(fmt), fnt));
      w1 = Math.Max(w1, GH_FontServer.StringWidth(xform.M31.ToString(fmt), fnt));
      w2 = Math.Max(w2, GH_FontServer.StringWidth(xform.M02.ToString(fmt), fnt));
      w2 = Math.Max(w2, GH_FontServer.StringWidth(xform.M12.ToString(fmt), fnt));
      w2 = Math.Max(w2, GH_FontServer.StringWidth(xform.M22.ToString(fmt), fnt));
      w2 = Math.Max(w2, GH_FontServer.StringWidth(xform.M32.ToString(fmt), fnt));
      w3 = Math.Max(w3, GH_FontServer.StringWidth(xform.M03.ToString(fmt), fnt));
      w3 = Math.Max(w3, GH_FontServer.StringWidth(xform.M13.ToString(fmt), fnt));
      w3 = Math.Max(w3, GH_FontServer.StringWidth(xform.M23.ToString(fmt), fnt));
      w3 = Math.Max(w3, GH_FontServer.StringWidth(xform.M33.ToString(fmt), fnt));

      // Columns share the inner width in proportion to their measured widths: widths 25, 25, 50
      // and 25 over an inner width of 138 give 27.6, 27.6, 55.2 and 27.6 px.
      double total = w0 + w1 + w2 + w3;
      double wf0 = rc.Width * (w0 / total);
      double wf1 = rc.Width * (w1 / total);
      double wf2 = rc.Width * (w2 / total);
      double wf3 = rc.Width * (w3 / total);

      // Inner edges are floored and the outer edge is rounded up, so neighbouring cells share an
      // edge and together cover the whole inner rectangle with no gaps.
      int x0 = Convert.ToInt32(Math.Floor(rc.X));
      int x1 = Convert.ToInt32(Math.Floor(rc.X + wf0));
      int x2 = Convert.ToInt32(Math.Floor(rc.X + wf0 + wf1));
      int x3 = Convert.ToInt32(Math.Floor(rc.X + wf0 + wf1 + wf2));
      int x4 = Convert.ToInt32(Math.Ceiling(rc.Right));

      int y0 = Convert.ToInt32(Math.Floor(rc.Y));
      int y1 = Convert.ToInt32(Math.Floor(rc.Y + 0.25 * rc.Height));
      int y2 = Convert.ToInt32(Math.Floor(rc.Y + 0.50 * rc.Height));
      int y3 = Convert.ToInt32(Math.Floor(rc.Y + 0.75 * rc.Height));
      int y4 = Convert.ToInt32(Math.Ceiling(rc.Bottom));

      // The first index is the row (vertical band) and the second is the column (horizontal band),
      // so [3, 0] is the bottom-left cell.
      m_cells = new Rectangle[4, 4];
      m_cells[0, 0] = Rectangle.FromLTRB(x0, y0, x1, y1);
      m_cells[0, 1] = Rectangle.FromLTRB(x1, y0, x2, y1);
      m_cells[0, 2] = Rectangle.FromLTRB(x2, y0, x3, y1);
      m_cells[0, 3] = Rectangle.FromLTRB(x3, y0, x4, y1);
      m_cells[1, 0] = Rectangle.FromLTRB(x0, y1, x1, y2);
      m_cells[1, 1] = Rectangle.FromLTRB(x1, y1, x2, y2);
      m_cells[1, 2] = Rectangle.FromLTRB(x2, y1, x3, y2);
      m_cells[1, 3] = Rectangle.FromLTRB(x3, y1, x4, y2);
      m_cells[2, 0] = Rectangle.FromLTRB(x0, y2, x1, y3);
      m_cells[2, 1] = Rectangle.FromLTRB(x1, y2, x2, y3);
      m_cells[2, 2] = Rectangle.FromLTRB(x2, y2, x3, y3);
      m_cells[2, 3] = Rectangle.FromLTRB(x3, y2, x4, y3);
      m_cells[3, 0] = Rectangle.FromLTRB(x0, y3, x1, y4);
      m_cells[3, 1] = Rectangle.FromLTRB(x1, y3, x2, y4);
      m_cells[3, 2] = Rectangle.FromLTRB(x2, y3, x3, y4);
      m_cells[3, 3] = Rectangle.FromLTRB(x3, y3, x4, y4);
    }

    /// <summary>
    /// Same 6 px inset as Layout, taken from Bounds, so it covers the area the cells fill.
    /// </summary>
    private RectangleF MatrixBounds
    {
      get
      {
        var r = Bounds;
        r.Inflate(-6f, -6f);
        return r;
      }
    }

    protected override void PrepareForRender(GH_Canvas canvas)
    {
      // Layout runs here only if no cells exist yet.
      if (m_cells == null) Layout();

      if (m_capsule == null)
      {
        // The capsule colour follows the owner's message level at the moment it is built, which is
        // why ExpireLayout discards it.
        if (Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error)
          m_capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Error);
        else
          m_capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal);

        m_capsule.AddInputGrip(InputGrip.Y);
        m_capsule.AddOutputGrip(OutputGrip.Y);
      }
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires)
      {
        // Wires and objects come through separate channels, so each call draws only one of them.
        RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
      }
      if (channel == GH_CanvasChannel.Objects)
      {
        m_capsule.Render(graphics, Selected, Owner.Locked, true);

        var bnds = GH_Convert.ToRectangle(MatrixBounds);

        // A translucent white fill lies under the hatches and text; the black border is drawn last
        // so it sits on top of everything else.
        var brush = new SolidBrush(Color.FromArgb(100, Color.White));
        graphics.FillRectangle(brush, bnds);
        brush.Dispose();

        RenderMatrixCells(graphics);

        RenderMatrixContent(graphics);
        RenderMatrixEdges(graphics);
        graphics.DrawRectangle(Pens.Black, bnds);
      }
    }

    private Rectangle MatrixCell(int x, int y)
    {
      // x selects the row and y selects the column of m_cells, despite the names.
      if (x < 0 || x > 3) throw new IndexOutOfRangeException("x");
      if (y < 0 || y > 3) throw new IndexOutOfRangeException("y");

      if (m_cells == null) Layout();
      if (m_cells == null) return Rectangle.Empty;

      return m_cells[x, y];
    }

    private void RenderMatrixCells(Graphics G)
    {
      // Hatch patterns are anchored at the matrix corner so they line up with the grid instead of
      // shifting with the canvas position.
      G.RenderingOrigin = GH_Convert.ToPoint(MatrixBounds.Location);

      var black = Color.FromArgb(15, Color.Black);
      var white = Color.FromArgb(40, Color.White);

      Brush brush = null;
      brush = new System.Drawing.Drawing2D.HatchBrush(
        System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal, black, white);
      // Cells are hatched in groups: the first three diagonal cells, the first three cells of the
      // bottom row, the bottom-right cell, and the first three cells of the right column with the
      // colours swapped.
      G.FillRectangle(brush, MatrixCell(0, 0));
      G.FillRectangle(brush, MatrixCell(1, 1));
      G.FillRectangle(brush, MatrixCell(2, 2));
      brush.Dispose();

      brush = new System.Drawing.Drawing2D.HatchBrush(
        System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal, black, white);
      G.FillRectangle(brush, MatrixCell(3, 0));
      G.FillRectangle(brush, MatrixCell(3, 1));
      G.FillRectangle(brush, MatrixCell(3, 2));
      brush.Dispose();

      brush = new System.Drawing.Drawing2D.HatchBrush(
        System.Drawing.Drawing2D.HatchStyle.Percent50, black, white);
      G.FillRectangle(brush, MatrixCell(3, 3));
      brush.Dispose();

      brush = new System.Drawing.Drawing2D.HatchBrush(
        System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal, white, black);
      G.FillRectangle(brush, MatrixCell(0, 3));
      G.FillRectangle(brush, MatrixCell(1, 3));
      G.FillRectangle(brush, MatrixCell(2, 3));
      brush.Dispose();
    }

    private void RenderMatrixContent(Graphics G)
    {
      // The horizontal scale of the graphics transform serves as the zoom level.
      double zoom = G.Transform.Elements[0];
      // At zoom 0.5 or below no numbers are drawn; above that, their alpha rises from 0 at 0.5 to
      // 255 at 1.0 so the text fades in.
      if (zoom <= 0.5) return;
      int alpha = GH_GraphicsUtil.BlendInteger(0.5, 1.0, 0, 255, zoom);

      var item = ((GH_Structure<GH_Transform>)Owner.VolatileData).FirstItem(true);
      var xform = (item == null) ? Rhino.Geometry.Transform.Identity : item.Value;

      var format = new StringFormat(StringFormatFlags.NoWrap);
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;
      // Values too wide for a cell are cut off with an ellipsis instead of wrapping.
      format.Trimming = StringTrimming.EllipsisCharacter;

      Brush brush = new SolidBrush(Color.FromArgb(alpha, Color.Black));
      // Crisp text is used only at exactly 1:1 zoom, and smooth text otherwise.
      if (zoom == 1.0)
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      else
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;

      string fmt = "0." + new string('0', Owner.Digits);

      // Each value goes into the cell with the same row and column, so M12 lands in row 1, column
      // 2.
      G.DrawString(xform.M00.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(0, 0), format);
      G.DrawString(xform.M01.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(0, 1), format);
      G.DrawString(xform.M02.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(0, 2), format);
      G.DrawString(xform.M03.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(0, 3), format);

      G.DrawString(xform.M10.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(1, 0), format);
      G.DrawString(xform.M11.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(1, 1), format);
      G.DrawString(xform.M12.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(1, 2), format);
      G.DrawString(xform.M13.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(1, 3), format);

      G.DrawString(xform.M20.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(2, 0), format);
      G.DrawString(xform.M21.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(2, 1), format);
      G.DrawString(xform.M22.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(2, 2), format);
      G.DrawString(xform.M23.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(2, 3), format);

      G.DrawString(xform.M30.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(3, 0), format);
      G.DrawString(xform.M31.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(3, 1), format);
      G.DrawString(xform.M32.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(3, 2), format);
      G.DrawString(xform.M33.ToString(fmt), GH_FontServer.ConsoleSmall, brush, MatrixCell(3, 3), format);

      brush.Dispose();
      format.Dispose();
    }

    private void RenderMatrixEdges(Graphics G)
    {
      var edge0 = new Pen(Color.FromArgb(40, Color.Black));
      var edge1 = new Pen(Color.FromArgb(255, Color.Black));
      var edge2 = new Pen(Color.FromArgb(100, Color.White));

      var rc = GH_Convert.ToRectangle(MatrixBounds);
      // Antialiasing is off at exactly 1:1, so the one-pixel lines fall on whole pixels.
      if (G.Transform.Elements[0] == 1f)
        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
      else
        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

      int x0, x1, y0, y1;
      // Only the three inner grid lines in each direction are drawn. Diagonal cell i gives both
      // the vertical line at its right edge and the horizontal line at its bottom edge, because
      // all cells in a column share x edges and all cells in a row share y edges.
      for (int i = 0; i < 3; i++)
      {
        var last = MatrixCell(i, i);

        x0 = last.Right; x1 = x0;
        y0 = rc.Y; y1 = rc.Bottom;
        G.DrawLine(edge1, x0, y0, x1, y1);

        y0 = last.Bottom; y1 = y0;
        x0 = rc.X; x1 = rc.Right;
        G.DrawLine(edge1, x0, y0, x1, y1);
      }

      edge0.Dispose();
      edge1.Dispose();
      edge2.Dispose();
    }
  }
}
