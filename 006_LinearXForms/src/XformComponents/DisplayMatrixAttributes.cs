/*
 * Draws the parameter as a resizable box showing a matrix as a grid of formatted values. The
 * layout is held in three cached lists that Render builds lazily through LayoutMatrix, and
 * ExpireLayout clears them when the size or digit count changes. A single matrix gets interior
 * divider lines and one text cell per entry. Zero or several items, or a null matrix, get one
 * message cell that fills the whole box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace XformComponents
{
  public class DisplayMatrixAttributes : GH_ResizableAttributes<DisplayMatrix>
  {
    /// <summary>
    /// Text rectangles and strings; null means the layout must be rebuilt before drawing.
    /// </summary>
    List<Cell> m_cells;
    /// <summary>
    /// X pixel positions of the interior vertical dividers only, not the outer edges.
    /// </summary>
    List<int> m_columns;
    List<int> m_rows;

    internal DisplayMatrixAttributes(DisplayMatrix owner)
      : base(owner)
    {
      this.Pivot = new PointF(0, 0);
      this.Bounds = new RectangleF(this.Pivot, new SizeF(150, 100));
    }

    protected override System.Drawing.Size MinimumSize
    {
      get { return new Size(40, 40); }
    }

    protected override System.Windows.Forms.Padding SizingBorders
    {
      get { return new System.Windows.Forms.Padding(8); }
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();
      this.m_cells = null;
      this.m_columns = null;
      this.m_rows = null;
    }

    private void LayoutMatrix()
    {
      this.m_columns = new List<int>();
      this.m_rows = new List<int>();
      this.m_cells = new List<Cell>();
      int dataCount = this.Owner.VolatileData.DataCount;
      Rectangle recB = Grasshopper.Kernel.GH_Convert.ToRectangle(this.Bounds);
      // Only exactly one item gets a grid; 0 items shows "No Matrices" and 2 or more shows
      // "Multiple Matrices".
      if (dataCount == 1)
      {
        Grasshopper.Kernel.Types.GH_Matrix matrixGoo = this.Owner.VolatileData.Branch(0)[0] as Grasshopper.Kernel.Types.GH_Matrix;
        if (matrixGoo == null || matrixGoo.Value == null)
        {
          // Row and Column of -1 mark a message cell that is not a matrix entry.
          this.m_cells.Add(new Cell { Row = -1, Column = -1, Rectangle = recB, Content = "Null Matrix" });
          return;
        }
        var value = matrixGoo.Value;
        int rowCount = value.RowCount;
        int columnCount = value.ColumnCount;
        // Starts at 1 so that only interior lines are made; with 3 rows, Y 0 and height 90, lines
        // fall at 30 and 60.
        for (int i = 1; i < rowCount; i++)
        {
          double rowY = recB.Y + i / (double)rowCount * recB.Height;
          this.m_rows.Add(Convert.ToInt32(Math.Floor(rowY)));
        }
        for (int j = 1; j < value.ColumnCount; j++)
        {
          double columnX = recB.X + j / (double)columnCount * recB.Width;
          this.m_columns.Add(Convert.ToInt32(Math.Floor(columnX)));
        }
        string format;
        if (this.Owner.Digits == 0)
        {
          format = "{0:0}";
        }
        else
        {
          // Digits 3 gives "{0:0.000}", so 1.5 prints as "1.500", while Digits 0 gives "{0:0}" and
          // rounds to a whole number.
          format = "{0:0." + new string('0', this.Owner.Digits) + "}";
        }
        for (int k = 0; k < rowCount; k++)
        {
          for (int l = 0; l < columnCount; l++)
          {
            double cellValue = value[k, l];
            // Edges use the same fractions and flooring as the divider lines, so cells meet the
            // lines exactly; with width 100 and 3 columns, column 1 spans 33 to 66.
            double left = recB.X + (l + 0) / (double)columnCount * recB.Width;
            double right = recB.X + (l + 1) / (double)columnCount * recB.Width;
            double top = recB.Y + (k + 0) / (double)rowCount * recB.Height;
            double bottom = recB.Y + (k + 1) / (double)rowCount * recB.Height;
            Cell item = new Cell
            {
              Rectangle = Rectangle.FromLTRB(Convert.ToInt32(Math.Floor(left)), Convert.ToInt32(Math.Floor(top)), Convert.ToInt32(Math.Floor(right)), Convert.ToInt32(Math.Floor(bottom))),
              Column = l,
              Row = k,
              Content = string.Format(format, cellValue)
            };
            this.m_cells.Add(item);
          }
        }
        return;
      }
      this.m_cells.Add(new Cell
      {
        Row = -1,
        Column = -1,
        Rectangle = recB,
        Content = ((dataCount != 0) ? "Multiple Matrices" : "No Matrices")
      });
    }

    protected override void Render(GH_Canvas canvas, System.Drawing.Graphics graphics, GH_CanvasChannel channel)
    {
      switch (channel)
      {
        case Grasshopper.GUI.Canvas.GH_CanvasChannel.Wires:
          this.RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
          return;
        case GH_CanvasChannel.Objects:
          {
            var bounds = Grasshopper.Kernel.GH_Convert.ToRectangle(this.Bounds);
            var capsule = GH_Capsule.CreateCapsule(bounds, GH_Palette.Normal, 0, 0);
            capsule.AddInputGrip(this.InputGrip);
            capsule.Render(graphics, this.Selected, this.Owner.Locked, false);
            capsule.Dispose();

            // The fade value is used as the alpha of the grid pen and text brush, and at 0 only
            // the capsule is drawn.
            int zoomFade = GH_Canvas.ZoomFadeLow;
            if (zoomFade == 0)
            {
              return;
            }
            canvas.SetSmartTextRenderingHint();
            // Lays out lazily here because bounds and data may have changed since ExpireLayout
            // cleared the cache.
            if (this.m_cells == null)
            {
              this.LayoutMatrix();
            }
            if (this.m_rows == null || this.m_columns == null || this.m_cells == null)
            {
              return;
            }

            GH_PaletteStyle impliedStyle = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, false);
            System.Drawing.Pen pen = new System.Drawing.Pen(Color.FromArgb(zoomFade, impliedStyle.Edge));
            System.Drawing.Brush brush = new SolidBrush(Color.FromArgb(zoomFade, impliedStyle.Text));

            foreach (int columnX in m_columns)
            {
              graphics.DrawLine(pen, columnX, bounds.Top, columnX, bounds.Bottom);
            }
            foreach (int rowY in m_rows)
            {
              graphics.DrawLine(pen, bounds.Left, rowY, bounds.Right, rowY);
            }
            foreach (var cell in m_cells)
            {
              graphics.DrawString(cell.Content, Grasshopper.Kernel.GH_FontServer.ConsoleSmall, brush, cell.Rectangle, Grasshopper.GUI.GH_TextRenderingConstants.CenterCenter);
            }
            break;
          }
      }
    }

    struct Cell
    {
      public Rectangle Rectangle;
      public string Content;
      public int Row, Column;
    }
  }
}
