/*
 * Shows a borderless popup that lists a ribbon panel's object proxies as icon labels, sorted by
 * name and grouped by exposure level, with a separator between groups. SetOwner must run before
 * the form loads, because Load reads the owner's content width and bar region to size the form and
 * place it under the bar. PopulateContent must fill pnlContent before Load for the labels to count
 * in that sizing. Clicking a label starts or extends a dump interaction on the active canvas, and
 * dragging one past 5 pixels drags its Guid as text. Releasing the mouse over a label, or losing
 * focus while AutoClose is on, closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using Rhino.Collections;

namespace Grasshopper.GUI.Ribbon
{
  public class GH_RibbonDropdown : Form
  {
    /// <summary>
    /// Strip docked at the top whose background is the bitmap built by GenerateTitleImage.
    /// </summary>
    internal Panel pnlBar;
    /// <summary>
    /// Holds the labels and separators, placed at absolute positions by PopulateContent.
    /// </summary>
    internal Panel pnlContent;
    private GH_RibbonPanel m_owner;
    private bool m_auto_close = true;
    /// <summary>
    /// Set by Label_MouseDown and cleared by Label_MouseUp; while it is true, Label_MouseMove
    /// measures movement from m_mouse_down to decide whether to start a drag.
    /// </summary>
    private bool m_allow_drag = false;
    private Point m_mouse_down = Point.Empty;
    internal ToolTip FlyoutTooltip;

    /// <summary>
    /// The handlers are attached before InitializeComponent builds the child panels and the
    /// tooltip.
    /// </summary>
    public GH_RibbonDropdown()
    {
      Load += new EventHandler(GH_RibbonPanelDropdown_Load);
      Shown += new EventHandler(GH_RibbonPanelDropdown_Shown);
      LostFocus += new EventHandler(GH_RibbonPanelDropdown_LostFocus);

      InitializeComponent();
    }

    /// <summary>
    /// Sizes the form to fit its content and places it just under the owner's bar. The width starts
    /// at the owner panel's content width minus 1, so the popup is never narrower than that. Both
    /// sizes then grow to the right and bottom edges of the furthest child.
    /// </summary>
    private void GH_RibbonPanelDropdown_Load(object sender, EventArgs e)
    {
      // The bar height is set before anything is measured, and GenerateTitleImage draws to the
      // bar's final size.
      pnlBar.Height = 14;
      int n_width = m_owner.ContentRegion.Width - 1;
      int n_height = 0;

      foreach (Control child in pnlContent.Controls)
      {
        n_width = Math.Max(n_width, child.Right);
        n_height = Math.Max(n_height, child.Bottom);
      }

      // Adds the space outside pnlContent's client area, which is the bar and the panel border, so
      // the form's outer size fits the children.
      n_width += (Width - pnlContent.ClientRectangle.Width);
      n_height += (Height - pnlContent.ClientRectangle.Height);

      Rectangle bounds = m_owner.PanelBarRegion();
      // Anchors the popup 2 pixels below the bottom-left corner of the bar, converted from the
      // ribbon control's coordinates to screen coordinates.
      Point       n_pt = m_owner.Owner.Owner.PointToScreen(bounds.Location + new Size(0, bounds.Height + 2));
      Rectangle n_scrng = Screen.FromPoint(Cursor.Position).WorkingArea;

      // Clamps the form into the working area of the screen under the cursor. It is first pushed
      // left and up so its right and bottom edges fit, then right and down so it is not off the
      // left or top edge. For example, with a screen right edge of 1920 and a width of 300, an X
      // of 1800 becomes 1620. If the form is larger than the screen, the left and top edges win
      // and the size is then cut to the screen size.
      n_pt.X = Math.Min(n_pt.X, n_scrng.Right - n_width);
      n_pt.Y = Math.Min(n_pt.Y, n_scrng.Bottom - n_height);
      n_pt.X = Math.Max(n_pt.X, n_scrng.Left);
      n_pt.Y = Math.Max(n_pt.Y, n_scrng.Top);
      n_width = Math.Min(n_width, n_scrng.Width);
      n_height = Math.Min(n_height, n_scrng.Height);

      this.Width = n_width;
      this.Height = n_height;
      Location = n_pt;

      GenerateTitleImage();
    }

    private void GH_RibbonPanelDropdown_Shown(object sender, EventArgs e)
    {
      // The form is shown without activation, so selecting it here gives it the focus that a later
      // LostFocus event takes away to close it.
      Select();
    }

    private void GH_RibbonPanelDropdown_LostFocus(object sender, EventArgs e)
    {
      // Losing focus closes the form unless AutoClose is off, or the form is already being disposed
      // (destroying its handle takes the focus away, and closing it again would dispose it anew).
      if (AutoClose && !Disposing)
      {
        FadeOut();
      }
    }

    protected override bool ShowWithoutActivation
    {
      get
      {
        return true;
      }
    }

    protected void FadeOut()
    {
      this.Hide();
      Close();
    }

    /// <summary>
    /// Region of the ribbon panel "dropdown handle" on screen coordinates.
    /// </summary>
    /// <returns></returns>
    private Rectangle OwnerBarRegion_Screen()
    {
      // The bar rectangle is in the ribbon control's client coordinates, so it is converted to
      // screen coordinates through that control.
      Rectangle R = m_owner.PanelBarRegion();
      R = m_owner.Owner.Owner.RectangleToScreen(R);
      return R;
    }

    /// <summary>
    /// Region of the ribbon panel "dropdown handle" in local coordinates.
    /// </summary>
    /// <returns></returns>
    private Rectangle OwnerBarRegion_Panel()
    {
      Rectangle R = OwnerBarRegion_Screen();
      // Maps the ribbon bar into pnlBar's coordinates. Only its size is used afterwards, to size
      // the title box.
      R = pnlBar.RectangleToClient(R);
      return R;
    }

    /// <summary>
    /// Call this function after the dropdown panel has been sized, but before it
    /// has been displayed.
    /// </summary>
    private void GenerateTitleImage()
    {
      Rectangle R = OwnerBarRegion_Panel();

      Font face = m_owner.PanelBarFont();

      // Fills the dropdown-bar outline across the whole pnlBar client area with the ribbon's back
      // colour scaled by 0.1.
      GraphicsPath Path = GH_RibbonPainter.DropDownBar(new Rectangle(0, 0, pnlBar.ClientSize.Width, pnlBar.ClientSize.Height));
      Color col_fill = GH_GraphicsUtil.ScaleColour(m_owner.Owner.Owner.BackColor, 0.1);
      SolidBrush brush_fill = new SolidBrush(col_fill);

      Bitmap img = new Bitmap(pnlBar.Width, pnlBar.Height, PixelFormat.Format32bppArgb);
      Graphics gr = Graphics.FromImage(img);
      gr.SmoothingMode = SmoothingMode.HighQuality;
      gr.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      gr.Clear(Color.Transparent);

      gr.FillPath(brush_fill, Path);

      StringFormat format = GH_TextRenderingConstants.CenterCenter;
      Matrix M = new Matrix();
      // Y is scaled by -1, so a box from y = -R.Height to 0 lands on pixel rows R.Height down to
      // 0. The caret and the owner's name are therefore drawn mirrored top to bottom.
      M.Scale(1.0f, -1.0f);
      gr.Transform = M;

      Point pt_origin = new Point(0, -R.Height);
      Rectangle text_box = new Rectangle(pt_origin, R.Size);

      Bitmap img_caret = Res_GUI.DropDown_11x11;
      // Draws the 11x11 caret at the right end of the title box, 2 units from the box's top edge
      // in the flipped space.
      gr.DrawImage(img_caret, text_box.Right - 11, text_box.Y + 2, 11, 11);
      img_caret.Dispose();

      // Narrows the text box by 10 so the centred name keeps clear of the caret.
      text_box.Width -= 10;
      gr.DrawString(m_owner.Name, face, Brushes.White, text_box, format);
      gr.ResetTransform();

      face.Dispose();
      M.Dispose();

      // After the transform is reset, a vertical gradient is painted over the whole bar. It runs
      // from the fill colour at alpha 100 at the top to the opaque fill colour at the bottom, so
      // the mirrored text fades out toward the bottom.
      Color col_ramp = Color.FromArgb(100, col_fill);

      LinearGradientBrush brush_ramp = new LinearGradientBrush(pnlBar.ClientRectangle, col_ramp, col_fill, LinearGradientMode.Vertical);
      gr.FillRectangle(brush_ramp, pnlBar.ClientRectangle);

      gr.Dispose();

      // The bitmap is handed to pnlBar as its background and is not disposed here.
      pnlBar.BackgroundImage = img;
      pnlBar.BackgroundImageLayout = ImageLayout.Center;
    }

    public void SetOwner(GH_RibbonPanel owner)
    {
      m_owner = owner;
    }

    /// <summary>
    /// Read only by the LostFocus handler. When false, losing focus leaves the form open.
    /// </summary>
    public bool AutoClose
    {
      get
      {
        return m_auto_close;
      }
      set
      {
        m_auto_close = value;
      }
    }

    private float MaxLabelWidth(List<string> names, Font Font)
    {
      float W = 0;
      foreach (var name in names)
      {
        SizeF sz = GH_FontServer.MeasureString(name, Font);
        W = Math.Max(W, sz.Width);
      }

      return W;
    }

    /// <summary>
    /// Builds the labels from the proxies, dropping hidden ones. The proxies are sorted by name
    /// before grouping, and since grouping keeps their order, each group comes out alphabetical.
    /// </summary>
    public void PopulateContent(List<IGH_ObjectProxy> proxies)
    {

      // build a safe local copy of the proxies
      List<IGH_ObjectProxy> safe_proxies = new List<IGH_ObjectProxy>(proxies.Count);
      foreach (IGH_ObjectProxy proxy in proxies)
      {
        if (proxy.Exposure == GH_Exposure.hidden)
          continue;

        safe_proxies.Add(proxy);
      }

      safe_proxies.Sort(new ProxyComparer());

      // Split into chunks of at most 15 rows, then count columns from the even chunk size, capped
      // at two. Example: 32 items give 3 chunks, chunk size 10, 4 columns, capped to 2. An empty
      // list still gets one column.
      int chunkcount = (int)Math.Ceiling(safe_proxies.Count / 15.0);
      int chuncksize = (int)Math.Floor(safe_proxies.Count / (double)chunkcount);
      int columncount = (int)Math.Ceiling(safe_proxies.Count / (double)chuncksize);
      if (safe_proxies.Count == 0)
        columncount = 1;
      if (columncount > 2)
        columncount = 2;

      // Every column gets the same width. The page is at least as wide as the owner panel minus 1,
      // and that width is split evenly. Example: labels 120 wide, 2 columns and an owner width of
      // 300 give max(240, 299) = 299 for the page, so each label becomes ceil(299 / 2) = 150 wide.
      int minimum_label_width = ColumnWidth(safe_proxies);
      int minimum_page_width = Math.Max(minimum_label_width * columncount, m_owner.ContentRegion.Width - 1);
      minimum_label_width = Convert.ToInt32(Math.Ceiling(minimum_page_width / (double)columncount));

      List<List<IGH_ObjectProxy>> population = CreatePopulation(safe_proxies);

      int n_left = 0;
      int n_top = 0;
      int n_col = 0;

      // Each group starts a new row at the left edge. A separator as wide as the page goes above
      // every group once the panel already holds controls.
      foreach (List<IGH_ObjectProxy> group in population)
      {
        n_left = 0;
        n_col = 1;

        if (pnlContent.Controls.Count > 0)
        {
          Control cnt_separator = CreateSeparator();
          cnt_separator.Left = 0;
          cnt_separator.Width = minimum_page_width;
          cnt_separator.Top = n_top;

          pnlContent.Controls.Add(cnt_separator);
          n_top += cnt_separator.Height;
        }

        for (int i = 0; i <= group.Count - 1; i++)
        {
          Control lbl = CreateLabel(group[i], minimum_label_width);
          lbl.Left = n_left;
          lbl.Top = n_top;

          pnlContent.Controls.Add(lbl);

          // A row ends after columncount labels or at the group's last label. Only then does n_top
          // move down by one label height, which is 26.
          if (n_col >= columncount || i == group.Count - 1)
          {
            n_top += lbl.Height;
            n_left = 0;
            n_col = 1;
          }
          else
          {
            n_left += lbl.Width;
            n_col++;
          }
        }
        
      }
    }

    /// <summary>
    /// Measures each visible name with the same 12-space prefix that CreateLabel puts before it,
    /// plus 10. This returns the widest result, or 0 when no proxy is visible.
    /// </summary>
    private int ColumnWidth(IEnumerable<IGH_ObjectProxy> objs)
    {
      int width = 0;
      foreach (IGH_ObjectProxy t in objs)
      {
        if (t.Exposure == GH_Exposure.hidden) continue;
        Size sz = GH_FontServer.MeasureString(new string(' ', 12) + t.Desc.Name, this.Font);
        width = Math.Max(width, sz.Width + 10);
      }

      return width;
    }

    /// <summary>
    /// Builds a fixed 26-pixel-high label that holds its proxy in Tag, which FindIconRectangle and
    /// the mouse handlers read back. Mnemonics are off so an ampersand in a name shows as itself,
    /// and names too long for the width are cut with an ellipsis.
    /// </summary>
    private Label CreateLabel(IGH_ObjectProxy proxy, int width)
    {
      var lbl = new GH_Label();

      lbl.Font = this.Font;
      lbl.AutoSize = false;
      lbl.AutoEllipsis = true;
      lbl.UseMnemonic = false;

      if (proxy.Icon != null)
        lbl.Image = proxy.Icon;
      else
        lbl.Image = Res_ObjectIcons.Obj_Unknown_24x24;

      lbl.Dock = DockStyle.None;
      lbl.ImageAlign = ContentAlignment.MiddleLeft;
      lbl.TextAlign = ContentAlignment.MiddleLeft;
      // The leading spaces push the left-aligned text past the left-aligned icon.
      lbl.Text = new string(' ', 12) + proxy.Desc.Name;
      lbl.Tag = proxy;
      lbl.Height = 26;
      lbl.Width = width;


      lbl.MouseEnter += new EventHandler(Label_Enter);
      lbl.MouseLeave += new EventHandler(Label_Leave);
      lbl.MouseDown += new MouseEventHandler(Label_MouseDown);
      lbl.MouseUp += new MouseEventHandler(Label_MouseUp);
      lbl.MouseClick += new MouseEventHandler(Label_MouseClick);
      lbl.MouseMove += new MouseEventHandler(Label_MouseMove);

      return lbl;
    }

    private Control CreateSeparator()
    {
      return new GH_HorizontalSeparator
      {
        BackColor = this.BackColor,
        Dock = DockStyle.None,
        Height = 10
      };
    }

    /// <summary>
    /// Returns up to seven groups in exposure order, from primary to septenary. Each group takes
    /// its level either alone or combined with the dropdown flag, and the last group also takes
    /// plain dropdown. A proxy whose exposure is any other combination lands in no group and is not
    /// shown. Empty groups are left out, so they get no separator.
    /// </summary>
    private List<List<IGH_ObjectProxy>> CreatePopulation(List<IGH_ObjectProxy> objs)
    {

      List<IGH_ObjectProxy> group1 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.primary || obj.Exposure == (GH_Exposure.primary | GH_Exposure.dropdown))
        {
          group1.Add(obj);
        }
      }
      List<IGH_ObjectProxy> group2 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.secondary || obj.Exposure == (GH_Exposure.secondary | GH_Exposure.dropdown))
        {
          group2.Add(obj);
        }
      }
      List<IGH_ObjectProxy> group3 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.tertiary || obj.Exposure == (GH_Exposure.tertiary | GH_Exposure.dropdown))
        {
          group3.Add(obj);
        }
      }
      List<IGH_ObjectProxy> group4 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.quarternary || obj.Exposure == (GH_Exposure.quarternary | GH_Exposure.dropdown))
        {
          group4.Add(obj);
        }
      }
      List<IGH_ObjectProxy> group5 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.quinary || obj.Exposure == (GH_Exposure.quinary | GH_Exposure.dropdown))
        {
          group5.Add(obj);
        }
      }
      List<IGH_ObjectProxy> group6 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.senary || obj.Exposure == (GH_Exposure.senary | GH_Exposure.dropdown))
        {
          group6.Add(obj);
        }
      }
      List<IGH_ObjectProxy> group7 = new List<IGH_ObjectProxy>();
      foreach (var obj in objs)
      {
        if (obj.Exposure == GH_Exposure.septenary || obj.Exposure == (GH_Exposure.septenary | GH_Exposure.dropdown) || obj.Exposure == GH_Exposure.dropdown)
        {
          group7.Add(obj);
        }
      }

      List<List<IGH_ObjectProxy>> pop = new List<List<IGH_ObjectProxy>>();
      if (group1.Count > 0) pop.Add(group1);
      if (group2.Count > 0) pop.Add(group2);
      if (group3.Count > 0) pop.Add(group3);
      if (group4.Count > 0) pop.Add(group4);
      if (group5.Count > 0) pop.Add(group5);
      if (group6.Count > 0) pop.Add(group6);
      if (group7.Count > 0) pop.Add(group7);

      return pop;
    }

    /// <summary>
    /// Finds the label whose proxy has the given Guid. The rectangle becomes the square at the
    /// label's left end, which is 26 by 26, inset to 24 by 24. It is then converted from pnlContent
    /// coordinates to this form's client coordinates. When no label matches, this returns false and
    /// the rectangle is left unchanged.
    /// </summary>
    public bool FindIconRectangle(Guid id, ref Rectangle rectangle)
    {
      foreach (Control ctrl in pnlContent.Controls)
      {
        GH_Label lbl = ctrl as GH_Label;
        if (lbl == null)
          continue;

        IGH_ObjectProxy proxy = lbl.Tag as IGH_ObjectProxy;
        if (proxy == null)
          continue;

        if (proxy.Guid != id)
          continue;

        rectangle = lbl.Bounds;
        rectangle.Width = rectangle.Height;
        rectangle.Inflate(-1, -1);
        rectangle = pnlContent.RectangleToScreen(rectangle);
        rectangle = this.RectangleToClient(rectangle);

        return true;
      }

      return false;
    }

    private void Label_Enter(object sender, EventArgs e)
    {
      Control ctrl = (Control)sender;
      ctrl.BackColor = Color.FromArgb(170, 180, 200);
      ctrl.Refresh();
    }

    private void Label_Leave(object sender, EventArgs e)
    {
      Control ctrl = (Control)sender;
      ctrl.BackColor = this.BackColor;
      ctrl.Refresh();
    }

    private void Label_MouseMove(object sender, MouseEventArgs e)
    {
      var ctrl = (Control)sender;
      var proxy = (IGH_ObjectProxy)ctrl.Tag;

      switch (e.Button)
      {
        case MouseButtons.Left:
          if (m_allow_drag)
          {
            // Compares the squared distance with 25, so a drag starts only after the mouse moves
            // more than 5 pixels. A move of (3, 4) gives 25 and does not drag, while (4, 4) gives
            // 32 and does.
            double distance = Math.Pow(m_mouse_down.X - e.X, 2) + Math.Pow(m_mouse_down.Y - e.Y, 2);
            if (distance > 25)
            {
              // The form is hidden while DoDragDrop runs and is closed once it returns.
              Hide();
              DoDragDrop(string.Format("{0}", proxy.Guid), DragDropEffects.Copy);
              FadeOut();
            }
          }
          break;

        case MouseButtons.None:
          // The title is compared with the name so that moving within the same label does not
          // reset the tooltip.
          if (FlyoutTooltip.ToolTipTitle == proxy.Desc.Name)
            return; //Do not flap tooltip window if one is already being shown.
          FlyoutTooltip.ToolTipIcon = ToolTipIcon.None;
          FlyoutTooltip.ToolTipTitle = proxy.Desc.Name;
          FlyoutTooltip.SetToolTip(ctrl, proxy.Desc.Description);
          break;
      }
    }

    private void Label_MouseDown(object sender, MouseEventArgs e)
    {
      m_allow_drag = true;
      m_mouse_down = e.Location;
    }

    private void Label_MouseUp(object sender, MouseEventArgs e)
    {
      m_allow_drag = false;
      m_mouse_down = Point.Empty;

      // Any mouse release over a label closes the form.
      FadeOut();
    }

    /// <summary>
    /// Does nothing when there is no active canvas. An aggregating dump interaction gets the proxy
    /// appended to it. In every other case a new dump for the proxy's Guid replaces the canvas's
    /// interaction, and the canvas takes focus.
    /// </summary>
    private void Label_MouseClick(object sender, MouseEventArgs e)
    {
      GH_Canvas cvs = Instances.ActiveCanvas;
      if (cvs == null) return;

      GH_DumpInteraction dump = null;
      Control ctrl = (Control)sender;
      var proxy = (IGH_ObjectProxy)ctrl.Tag;

      if (cvs.ActiveInteraction == null)
      {
        dump = new GH_DumpInteraction(cvs, proxy.Guid);
        cvs.ActiveInteraction = dump;
        cvs.Select();
      }
      else if (cvs.ActiveInteraction as GH_DumpInteraction != null)
      {
        dump = cvs.ActiveInteraction as GH_DumpInteraction;
        if (dump.IsAggregating)
        {
          dump.AppendProxy(proxy);
        }
        else
        {
          dump = new GH_DumpInteraction(cvs, proxy.Guid);
          cvs.ActiveInteraction = dump;
          cvs.Select();
        }
      }
      else
      {
        dump = new GH_DumpInteraction(cvs, proxy.Guid);
        cvs.ActiveInteraction = dump;
        cvs.Select();
      }
    }

    /// <summary>
    /// The container holding the tooltip is disposed only on explicit disposal, and the base
    /// disposal runs in finally even if that throws.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          if (components != null)
            components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    #region "Windows Form Designer generated code "

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The sizes set here are defaults. Load later resets the bar height, the form size and the
    /// location.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      pnlBar = new System.Windows.Forms.Panel();
      pnlContent = new System.Windows.Forms.Panel();
      FlyoutTooltip = new System.Windows.Forms.ToolTip(components);
      this.SuspendLayout();
      //
      //pnlBar
      //
      pnlBar.Dock = System.Windows.Forms.DockStyle.Top;
      pnlBar.Location = new System.Drawing.Point(0, 0);
      pnlBar.Name = "pnlBar";
      pnlBar.Size = new System.Drawing.Size(254, 16);
      pnlBar.TabIndex = 0;
      //
      //pnlContent
      //
      pnlContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
      pnlContent.Location = new System.Drawing.Point(0, 16);
      pnlContent.Name = "pnlContent";
      pnlContent.Size = new System.Drawing.Size(254, 228);
      pnlContent.TabIndex = 1;
      //
      //FlyoutTooltip
      //
      FlyoutTooltip.AutoPopDelay = 32000;
      FlyoutTooltip.InitialDelay = 500;
      FlyoutTooltip.ReshowDelay = 100;
      FlyoutTooltip.UseAnimation = false;
      FlyoutTooltip.UseFading = false;
      //
      //GH_RibbonPanelDropdown
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(254, 244);
      this.ControlBox = false;
      this.Controls.Add(pnlContent);
      this.Controls.Add(pnlBar);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_RibbonDropdown";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Orders proxies by Desc.Name using string.CompareTo, which is culture-sensitive.
    /// </summary>
    class ProxyComparer : IComparer<IGH_ObjectProxy>
    {
      public int Compare(IGH_ObjectProxy x, IGH_ObjectProxy y)
      {
        return x.Desc.Name.CompareTo(y.Desc.Name);
      }
    }
  }
}
