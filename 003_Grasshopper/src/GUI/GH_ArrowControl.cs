using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Drawing2D = System.Drawing.Drawing2D;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Represents a GUI Element that resembles a "start-here" arrow made from two perpendicular line parts.
  /// </summary>
  public class GH_ArrowControl : UserControl
  {
    /// <summary>
    /// System.ComponentModel.Container object.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Constructs a new GH_ArrowControl.
    /// </summary>
    public GH_ArrowControl()
    {
      this.SizeChanged += this.GH_ArrowControl_SizeChanged;
      InitializeComponent();
    }

    /// <summary>
    /// The line cap scaling.
    /// </summary>
    protected static float m_LineCapScale = 0.5f;

    /// <summary>
    /// The maximum line cap size.
    /// </summary>
    protected static int m_LineCapSize = Convert.ToInt32(12d * m_LineCapScale);

    /// <summary>
    /// Defines a new Arrow Head for outer ends of the two outer lines.
    /// </summary>
    protected Drawing2D.CustomLineCap ArrowLineCap()
    {
      // Create new path.
      Drawing2D.GraphicsPath myPath = new Drawing2D.GraphicsPath();

      // Define the path as an arrowhead.
      myPath.AddLines(new PointF[] { new PointF(0, 0), 
                                     new PointF(-2 * m_LineCapScale, 0), 
                                     new PointF(0, 3 * m_LineCapScale), 
                                     new PointF(2 * m_LineCapScale, 0), 
                                     new PointF(0, 0) });
      // The figure is closed so the cap can be filled. Cap coordinates scale with pen width: at
      // width 3 the head is 6 px across and 4.5 px long.
      myPath.CloseAllFigures();

      // Create a custom line cap based on the arrowhead path.
      Drawing2D.CustomLineCap myCustomArrow = new Drawing2D.CustomLineCap(null, myPath, Drawing2D.LineCap.ArrowAnchor);

      // Use flat stroke caps for the cap outline.
      myCustomArrow.SetStrokeCaps(Drawing2D.LineCap.Flat, Drawing2D.LineCap.Flat);

      // Release path resources.
      myPath.Dispose();

      // Return new cap.
      return myCustomArrow;
    }
    ///<summary>
    ///Draw the arrow's background.
    ///</summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // Clear the incoming graphics.
      e.Graphics.Clear(this.BackColor);

      // Create a pen with custom caps.
      Pen gripPen = new Pen(this.ForeColor, 3);
      gripPen.StartCap = Drawing2D.LineCap.Custom;
      gripPen.EndCap = Drawing2D.LineCap.Custom;
      gripPen.CustomEndCap = ArrowLineCap();
      gripPen.CustomStartCap = ArrowLineCap();

      // Antialiasing keeps the slanted arrowhead edges smooth.
      e.Graphics.SmoothingMode = Drawing2D.SmoothingMode.HighQuality;

      // Create two lines, perpendicular to each other, that will be capped by the previously defined line caps.
      int xlower = 0;
      int ylower = 0;
      int xupper = this.Width;
      int yupper = this.Height;
      // Convert.ToInt32 rounds halves to even, so a width of 101 gives 50 and a width of 103 gives
      // 52.
      int xmid = Convert.ToInt32((0.5) * this.Width);
      int ymid = Convert.ToInt32((0.5) * this.Height);

      // Each line is inset by m_LineCapSize (12 × 0.5 = 6 px) at both ends so the 4.5 px heads
      // stay inside the control.
      e.Graphics.DrawLine(gripPen, xlower + m_LineCapSize, ymid, xupper - m_LineCapSize, ymid);
      e.Graphics.DrawLine(gripPen, xmid, ylower + m_LineCapSize, xmid, yupper - m_LineCapSize);

      // Release pen resources.
      gripPen.Dispose();

    }
    /// <summary>
    /// All drawing is in OnPaintBackground. Because base.OnPaint is not called, handlers attached
    /// to Paint never run.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Draw nothing.
    }
    /// <summary>
    /// Event handler for the SizeChanged event
    /// </summary>
    private void GH_ArrowControl_SizeChanged(object sender, EventArgs e)
    {
      // The drawing depends on Width and Height, so every resize repaints the whole control.
      // Otherwise only newly exposed areas would be redrawn and the old arrows would remain.
      this.Refresh();
    }



    /// <summary>
    /// Dispose the form/console
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          if ((components != null))
          {
            components.Dispose();
          }
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Initialize the Control
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      //GH_ArrowControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.DoubleBuffered = true;
      this.Name = "GH_ArrowControl";
      this.ResumeLayout(false);
    }
  }
}
