/*
 * Shows colour buckets in rows of 24 pixel squares and lets the user mark them with the mouse.
 * Releasing the left button over a bucket makes it Selected, and a double click makes it Active.
 * Without modifiers all other buckets are blanked first, Shift keeps them, and Ctrl blanks only
 * the clicked bucket. While any bucket is Active, single clicks are ignored. Every handled click
 * repaints and raises SelectionChanged with the buckets grouped by state. Buckets get rectangles
 * only from LayoutBuckets, which resizing and the remove and clear methods call but AddColour does
 * not.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;

namespace Grasshopper.GUI.Colours
{
  public class GH_MultiColourPalette : UserControl
  {
    #region Members
    protected Rectangle m_layoutarea;
    private System.ComponentModel.IContainer components;

    protected List<GH_ColourBucket> m_buckets = new List<GH_ColourBucket>();

    #endregion
    public GH_MultiColourPalette()
    {
      // LayoutBuckets recomputes this area and insets it by 2 pixels, so the value set here is
      // replaced at the first layout.
      m_layoutarea = this.ClientRectangle;
      this.SizeChanged += new EventHandler(GH_MultiColourPalette_SizeChanged);
      this.MouseUp += new MouseEventHandler(GH_MultiColourPalette_MouseUp);
      this.MouseDoubleClick += new MouseEventHandler(GH_MultiColourPalette_MouseDoubleClick);
      InitializeComponent();
    }

    public delegate void SelectionChangedEventHandler(GH_MultiColourPalette sender, GH_MultiColourPaletteEventArgs e);

    /// <summary>
    /// occurs when the UI has been clicked and the state of one or more colour 
    /// buckets has changed.
    /// </summary>
    public event SelectionChangedEventHandler SelectionChanged;

    public void OnSelectionChanged()
    {
      // The event args are built even when nobody listens, and they sort the buckets into lists by
      // their state at this moment.
      GH_MultiColourPaletteEventArgs e = new GH_MultiColourPaletteEventArgs(m_buckets);
      if (SelectionChanged != null) { SelectionChanged(this, e); }
    }

    /// <summary>
    /// Returns true if any colour bucket has the active state.
    /// </summary>
    /// <returns></returns>
    public bool AnyActiveBuckets()
    {
      foreach (GH_ColourBucket b in m_buckets)
      {
        if (b.m_State == GH_ColourBucketState.Active) { return true; }
      }
      return false;
    }

    /// <summary>
    /// returns a list of all active (opened) colour buckets
    /// </summary>
    /// <returns></returns>
    public List<GH_ColourBucket> ActiveBuckets()
    {
      List<GH_ColourBucket> active = new List<GH_ColourBucket>();
      foreach (GH_ColourBucket b in m_buckets)
      {
        if (b.m_State == GH_ColourBucketState.Active) { active.Add(b); }
      }
      return active;
    }

    /// <summary>
    /// Sets the state all buckets back to Blank.
    /// </summary>
    public void BlankAllBuckets()
    {
      foreach (GH_ColourBucket b in m_buckets) { b.m_State = GH_ColourBucketState.Blank; }
    }


    private void GH_MultiColourPalette_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          bool shifted = (ModifierKeys & Keys.Shift) == Keys.Shift;
          bool ctrled = (ModifierKeys & Keys.Control) == Keys.Control;

          // A plain double click starts a fresh choice, while Shift or Ctrl keep the other buckets
          // as they are.
          if (!ctrled && !shifted) { BlankAllBuckets(); }
          foreach (GH_ColourBucket b in m_buckets)
          {
            if (b.m_Bucket.Contains(e.Location))
            {
              if (ctrled)
                b.m_State = GH_ColourBucketState.Blank;
              else
                b.m_State = GH_ColourBucketState.Active;
              // Only the first bucket under the cursor changes, and laid-out buckets don't
              // overlap, so there is at most one.
              break;
            }
          }
          Refresh();
          OnSelectionChanged();

          break;
        case MouseButtons.Right:

          break;
      }
    }

    private void GH_MultiColourPalette_MouseUp(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          bool shifted = (ModifierKeys & Keys.Shift) == Keys.Shift;
          bool ctrled = (ModifierKeys & Keys.Control) == Keys.Control;
          // Single clicks change nothing while a bucket is Active, so a double click is needed to
          // leave that mode.
          if (AnyActiveBuckets()) { return; }
          if (!shifted && !ctrled) { BlankAllBuckets(); }
          foreach (GH_ColourBucket b in m_buckets)
          {
            if (b.m_Bucket.Contains(e.Location))
            {
              if (ctrled)
                b.m_State = GH_ColourBucketState.Blank;
              else
                b.m_State = GH_ColourBucketState.Selected;
              break;
            }
          }
          Refresh();
          OnSelectionChanged();
          break;
        case MouseButtons.Right:

          break;
      }
    }


    /// <summary>
    /// Gets a complete list of all colour buckets in the control
    /// </summary>
    public List<GH_ColourBucket> Buckets
    {
      get { return m_buckets; }
    }
    /// <summary>
    /// Gets a list of all colours in the control
    /// </summary>
    public List<Color> Colours
    {
      get
      {
        List<Color> rc = new List<Color>();
        foreach (GH_ColourBucket b in m_buckets)
        {
          rc.Add(b.m_Colour);
        }
        return rc;
      }
    }

    /// <summary>
    /// Remove all colour buckets
    /// </summary>
    public void ClearBuckets()
    {
      m_buckets.Clear();
      LayoutBuckets();
      Height = DesiredHeight();
    }

    /// <summary>
    /// The new bucket keeps an empty rectangle, so it is neither drawn nor clickable until
    /// LayoutBuckets runs, and the height is not updated here either.
    /// </summary>
    public GH_ColourBucket AddColour(Color nColour)
    {
      GH_ColourBucket b = new GH_ColourBucket();
      b.m_Colour = nColour;
      b.m_State = GH_ColourBucketState.Blank;
      m_buckets.Add(b);
      return b;
    }
    public void RemoveColour(int at)
    {
      m_buckets.RemoveAt(at);
      LayoutBuckets();
      Height = DesiredHeight();
    }
    public void RemoveSelected()
    {
      List<GH_ColourBucket> pre = new List<GH_ColourBucket>();
      foreach (GH_ColourBucket b in m_buckets)
      {
        // Only Blank buckets are kept, so both Selected and Active buckets are removed.
        if (b.m_State == GH_ColourBucketState.Blank) { pre.Add(b); }
      }
      m_buckets.Clear();
      m_buckets.AddRange(pre);
      LayoutBuckets();
      Height = DesiredHeight();
    }

    public int BucketCount
    {
      get { return m_buckets.Count; }
    }

    public void LayoutBuckets()
    {
      m_layoutarea = ClientRectangle;
      m_layoutarea.Inflate(-2, -2);
      if (m_buckets.Count == 0) { return; }
      Rectangle prev = FirstBucket();
      m_buckets[0].m_Bucket = prev;
      if (m_buckets.Count == 1) { return; }
      for (int i = 1; i <= m_buckets.Count - 1; i++)
      {
        prev = NextBucket(prev);
        m_buckets[i].m_Bucket = prev;
      }
    }
    protected Rectangle FirstBucket()
    {
      return new Rectangle(m_layoutarea.X, m_layoutarea.Y, 24, 24);
    }
    protected Rectangle NextBucket(Rectangle b_rectangle)
    {
      Rectangle rc = b_rectangle;
      rc.X += rc.Width;
      // Wraps to a new row when the slot would cross the right edge of the area. For example, an
      // area from X 2 to 102 gives slots at X 2, 26, 50 and 74; the next slot would end at 122, so
      // it moves to X 2, Y 26.
      if (rc.Right > m_layoutarea.Right)
      {
        rc.X = m_layoutarea.X;
        rc.Y = rc.Bottom;
      }
      return rc;
    }

    public int DesiredHeight()
    {
      // Starts from the non-client height (outer minus client height) and adds the bottom of the
      // last bucket, which is the lowest because layout fills rows in order, plus an 8 pixel
      // margin. For example, no border and a last bucket ending at Y 50 gives 58. The result is
      // only right after a layout has run.
      int rc = this.Height - this.ClientRectangle.Height;
      if (m_buckets.Count == 0) { return 8; }
      rc += m_buckets[m_buckets.Count - 1].m_Bucket.Bottom;
      return Math.Max(rc + 8, 8);
    }

    #region Paint
    /// <summary>
    /// All drawing happens in OnPaintBackground.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      Brush b = new SolidBrush(BackColor);
      e.Graphics.FillRectangle(b, ClientRectangle);
      b.Dispose();

      Rectangle hatchfield = ClientRectangle;
      // The hatched field ends 4 pixels below the lowest bucket. With no buckets only its height
      // is set, and nothing is drawn over the back colour.
      if (m_buckets.Count == 0) { hatchfield.Height = FirstBucket().Bottom + 4; }
      else
      {
        hatchfield.Height = m_buckets[m_buckets.Count - 1].m_Bucket.Bottom + 4;
        HatchBrush hb = new HatchBrush(HatchStyle.LargeCheckerBoard, SystemColors.Control, GH_GraphicsUtil.ScaleColour(SystemColors.Control, 1.1));
        e.Graphics.FillRectangle(hb, hatchfield);
        hb.Dispose();
        Pen hatchline = new Pen(Color.Black, 1.0f);
        hatchline.DashPattern = new float[] { 2, 1 };
        e.Graphics.DrawLine(hatchline, 0, hatchfield.Bottom, Width, hatchfield.Bottom);
        hatchline.Dispose();
      }
      int acount = 0;
      foreach (GH_ColourBucket bucket in m_buckets)
      {
        // Active buckets are held back and drawn last, above the dimming layer.
        if (bucket.m_State == GH_ColourBucketState.Active) { acount += 1; continue; }
        bucket.Draw(e.Graphics);
      }
      if (acount > 0)
      {
        // A half-tone of the control colour over the field dims every bucket that is not Active.
        HatchBrush hb = new HatchBrush(HatchStyle.Percent50, SystemColors.Control, Color.Transparent);
        e.Graphics.FillRectangle(hb, hatchfield);
        hb.Dispose();
        foreach (GH_ColourBucket bucket in m_buckets)
        {
          if (bucket.m_State == GH_ColourBucketState.Active) { bucket.Draw(e.Graphics); }
        }
      }
    }
    #endregion

    private void GH_MultiColourPalette_SizeChanged(object sender, EventArgs e)
    {
      // A resize only redoes the layout; the height is not recomputed here.
      LayoutBuckets();
      Refresh();
    }

    #region Designer
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null) { components.Dispose(); }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.DoubleBuffered = true;
      this.Name = "GH_MultiColourPalette";
      this.Size = new Size(253, 322);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
