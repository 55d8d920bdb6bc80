/*
 * Shows a gradient swatch as a menu entry, with a close icon at its right end that lights up while
 * the mouse is over it. The constructor wires the paint and mouse handlers. Mouse move, leave and
 * left-button down set DeleteRequested from whether the pointer is inside DeleteRegion. A changed
 * flag refreshes the owning strip, and Paint then draws the active or normal icon into that same
 * region.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.GUI.Gradient;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public class GH_GradientMenuItem : ToolStripMenuItem
  {

    private GH_Gradient m_gradient;
    private int m_index;
    /// <summary>
    /// True while the pointer is inside DeleteRegion; Paint reads it to choose the close icon.
    /// </summary>
    private bool m_delete = false;
    
    public GH_GradientMenuItem()
    {
      this.Paint += new PaintEventHandler(GH_GradientMenuItem_Paint);
      this.MouseDown += new MouseEventHandler(GH_GradientMenuItem_MouseDown);
      this.MouseMove += new MouseEventHandler(GH_GradientMenuItem_MouseMove);
      this.MouseLeave += new EventHandler(GH_GradientMenuItem_MouseLeave);
    }

    public GH_Gradient Gradient
    {
      get { return m_gradient; }
      set { m_gradient = value; }
    }
    public int Index
    {
      get { return m_index; }
      set { m_index = value; }
    }
    public bool DeleteRequested
    {
      get
      {
        return m_delete;
      }
      set
      {
        // Returning early on an unchanged value keeps every mouse move from repainting the owner.
        if (value == m_delete) { return; }
        m_delete = value;
        Owner.Refresh();
      }
    }

    void GH_GradientMenuItem_MouseLeave(object sender, EventArgs e)
    {
      DeleteRequested = false;
    }

    void GH_GradientMenuItem_MouseMove(object sender, MouseEventArgs e)
    {
      if (DeleteRegion.Contains(e.Location))
        DeleteRequested = true;
      else
        DeleteRequested = false;
    }
    
    /// <summary>
    /// A 20x20 square at the right edge, centred vertically; with a ContentRectangle of X=2, Y=2,
    /// W=100, H=20 it gives X=82, Y=2+10-10=2, W=20, H=20.
    /// </summary>
    private Rectangle DeleteRegion
    {
      get
      {
        Rectangle r = ContentRectangle;
        r.X = r.Right - 20;
        r.Width = 20;
        r.Y = r.Y + r.Height / 2 - 10;
        r.Height = 20;
        return r;
      }
    }

    void GH_GradientMenuItem_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // Any left click sets the flag again, so a click outside the region clears it.
        DeleteRequested = DeleteRegion.Contains(e.Location);
      }
    }

    void GH_GradientMenuItem_Paint(object sender, PaintEventArgs e)
    {
      // Insets the swatch and leaves 25 pixels on the right, where the 20-pixel close icon sits.
      Rectangle r = ContentRectangle;
      r.X += 3;
      r.Y += 1;
      r.Width -= 25;
      r.Height -= 3;

      e.Graphics.FillRectangle(Brushes.White, r);
      if (m_gradient != null)
      {
        m_gradient.Render_Gradient(e.Graphics, r);

        // Shrinking the outline by one pixel keeps it inside the swatch; the white copy is offset
        // by one pixel to give a two-tone inner edge.
        Rectangle r_o = r;
        r_o.Width--; r_o.Height--;
        Pen p_o = new Pen(Color.FromArgb(80, Color.Black));
        e.Graphics.DrawRectangle(p_o, r_o);
        p_o.Dispose();

        r_o.Offset(1, 1);
        Pen p_i = new Pen(Color.FromArgb(150, Color.White));
        e.Graphics.DrawRectangle(p_i, r_o);
        p_i.Dispose();
      }
      // Drawn even without a gradient, so an empty item still shows a framed white box.
      e.Graphics.DrawRectangle(Pens.Black, r);

      Bitmap b = null;
      if (DeleteRequested) 
      { 
        b = Res_GUI.Close_Toolbar_Active_20x20; 
      }
      else
      {
        b = Res_GUI.Close_Toolbar_20x20; 
      }

      e.Graphics.DrawImage(b, DeleteRegion);
      b.Dispose();
    }
  }
}
