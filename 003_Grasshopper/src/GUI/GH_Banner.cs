using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public sealed class GH_Banner : Form
  {
    #region Private fields
    /// <summary>
    /// Backing field for pnlToggle; set only through the property so that the click handler follows
    /// whichever panel is assigned.
    /// </summary>
    private Panel withEventsField_pnlToggle;
    /// <summary>
    /// Whether library icons are shown; changed through ShowLibraryIcons, which rebuilds or removes
    /// the icons on each real change.
    /// </summary>
    private bool m_showlibs = false;
    /// <summary>
    /// Cached rounded outline around all library icons, built lazily by DrawFitBackGround and
    /// disposed and cleared by DestroyLibraryIcons so that the next paint rebuilds it from the
    /// current icons.
    /// </summary>
    private GraphicsPath m_lib_outline;
    /// <summary>
    /// Rendered once in Load at the size of the banner image and drawn first on every paint.
    /// </summary>
    private Bitmap m_background;
    /// <summary>
    /// Transparent layer with the text, drawn over the background by the form's paint handler or,
    /// when the animated panel exists, by the panel's overlay.
    /// </summary>
    private Bitmap m_foreground;
    /// <summary>
    /// Libraries to show as icons, in insertion order; duplicates are kept because additions are
    /// not checked against the list.
    /// </summary>
    private List<GH_AssemblyInfo> m_libs = new List<GH_AssemblyInfo>();
    private bool m_showeastereggs = false;
    /// <summary>
    /// Created only by CreateEasterEgg; when it is not null it covers the form and hosts the
    /// library icons instead of the form.
    /// </summary>
    private GH_AnimatedProcessPanel m_animpanel;
    /// <summary>
    /// Caption drawn by AnimPanel_Paint; it may stay null even when a panel is made, and then no
    /// text is drawn.
    /// </summary>
    private string m_animtext;
    private GH_TooltipComponent withEventsField_Tooltip;
    private IContainer components;
    internal ToolTip ToolTipPanel;
    #endregion

    #region Event handler declarations
    internal Panel pnlToggle
    {
      get { return withEventsField_pnlToggle; }
      // Removes the handler from the old panel before adding it to the new one, so reassigning the
      // property never leaves a stale or doubled subscription.
      set
      {
        if (withEventsField_pnlToggle != null)
        {
          withEventsField_pnlToggle.MouseClick -= pnlToggle_MouseClick;
        }
        withEventsField_pnlToggle = value;
        if (withEventsField_pnlToggle != null)
        {
          withEventsField_pnlToggle.MouseClick += pnlToggle_MouseClick;
        }
      }
    }
    internal GH_TooltipComponent Tooltip
    {
      get { return withEventsField_Tooltip; }
      // Follows the same unhook-then-hook pattern as pnlToggle, so exactly one PopulateTooltip
      // subscription exists for the current component.
      set
      {
        if (withEventsField_Tooltip != null)
        {
          withEventsField_Tooltip.PopulateTooltip -= Tooltip_PopulateTooltip;
        }
        withEventsField_Tooltip = value;
        if (withEventsField_Tooltip != null)
        {
          withEventsField_Tooltip.PopulateTooltip += Tooltip_PopulateTooltip;
        }
      }
    }
    #endregion

    public GH_Banner()
    {
      // Clicking anywhere on the form's own surface dismisses it; clicks on the toggle panel or
      // the icons go to those child controls instead.
      MouseClick += new System.Windows.Forms.MouseEventHandler(Banner_MouseClick);
      KeyDown += new System.Windows.Forms.KeyEventHandler(GH_Banner_KeyDown);
      Paint += new System.Windows.Forms.PaintEventHandler(GH_Banner_Paint);
      Load += new System.EventHandler(GH_Banner_Load);
      //This call is required by the Windows Form Designer.
      InitializeComponent();

      //Add any initialization after the InitializeComponents() call
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      // Together with AllPaintingInWmPaint this makes each paint draw into one buffer, so the two
      // full-size bitmaps do not flicker as they are layered.
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      // The finally block makes sure the base Form is disposed even if disposing the component
      // container throws.
      try
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      components = new Container();
      pnlToggle = new Panel();
      Tooltip = new GH_TooltipComponent();
      ToolTipPanel = new ToolTip(components);
      this.SuspendLayout();
      //
      //pnlToggle
      //
      pnlToggle.BackColor = Color.Transparent;
      pnlToggle.BackgroundImage = Res_GUI.Collapse_7x7;
      pnlToggle.BackgroundImageLayout = ImageLayout.Center;
      pnlToggle.Location = new Point(0, 0);
      pnlToggle.Name = "pnlToggle";
      pnlToggle.Size = new Size(11, 11);
      pnlToggle.TabIndex = 0;
      ToolTipPanel.SetToolTip(pnlToggle, "Show loaded component libraries");
      //
      //Tooltip
      //
      Tooltip.Delay = 200;
      Tooltip.Tag = null;
      Tooltip.Target = null;
      //
      //ToolTipPanel
      //
      ToolTipPanel.AutoPopDelay = 32000;
      ToolTipPanel.InitialDelay = 500;
      ToolTipPanel.ReshowDelay = 100;
      //
      //GH_Banner
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.BackgroundImageLayout = ImageLayout.Stretch;
      this.ClientSize = new Size(500, 200);
      this.ControlBox = false;
      this.Controls.Add(pnlToggle);
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.None;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_Banner";
      this.Padding = new Padding(2);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.Manual;
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Runs once, when the form first loads: it creates the optional animated panel, sizes the form
    /// to the banner image, and renders both layers that the paint handlers later copy.
    /// </summary>
    private void GH_Banner_Load(object sender, EventArgs e)
    {
      //Fix font rendering in ALL controls once and for all.
      GH_WindowsControlUtil.FixTextRenderingDefault(Controls);

      // ShowEasterEggs is read only here, so it has to be set before the form is first shown to
      // have any effect.
      if (ShowEasterEggs)
        CreateEasterEgg();

      // The form takes the pixel size of this resource image, so both layers and the client area
      // end up the same size.
      Bitmap img_bg = Grasshopper.Resources.Resources.GrasshopperBannerImage_Palette;
      this.Width = img_bg.Width;
      this.Height = img_bg.Height;

      //--Draw Background Layer
      m_background = new Bitmap(img_bg.Width, img_bg.Height, PixelFormat.Format32bppArgb);
      Graphics g = Graphics.FromImage(m_background);
      DrawBackground(g, img_bg);

      //--Draw Foreground Layer
      m_foreground = new Bitmap(img_bg.Width, img_bg.Height, PixelFormat.Format32bppArgb);
      g = Graphics.FromImage(m_foreground);
      // The foreground starts fully transparent (alpha 0); only the drawn text covers the
      // background when the two layers are composited.
      g.Clear(Color.FromArgb(0, 255, 255, 255));

      g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
      g.SmoothingMode = SmoothingMode.HighQuality;
      g.InterpolationMode = InterpolationMode.HighQualityBicubic;
      DrawTitleText(g);
      DrawVersionText(g);
      DrawCopyrightText(g);

      DrawDebugText(g);

      // Forces a repaint so the freshly rendered layers appear at once.
      this.Invalidate();
    }

    private void CreateEasterEgg()
    {
      // The month and day of the local clock select at most one animation; on any other day
      // m_animpanel stays null and the banner is static.
      int month = DateTime.Now.Month;
      int day = DateTime.Now.Day;
      switch (month)
      {
        case 1:
          switch (day)
          {
            case 10:
              {
                m_animtext = "Happy Birthday Donald Knuth";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 100;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.ProximityPaintDelegate;
                break;
              }

            case 14:
              {
                m_animtext = "Rest In Peace Kurt Gödel";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 5;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.LightConePaintDelegate;
                break;
              }

            case 23:
              {
                m_animtext = "Happy Birthday David Hilbert";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 6;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.HilbertCurvePaintDelegate;
                break;
              }
          }

          break;

        case 2:
          switch (day)
          {
            case 19:
              {
                m_animtext = "Happy Birthday Nicolaus Copernicus";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 1;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.OrreryPaintDelegate;
                break;
              }
          }

          break;

        case 3:
          switch (day)
          {
            case 3:
              {
                m_animtext = "Happy Birthday Georg Cantor";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 200;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.kdTreePaintDelegate;
                break;
              }

            case 15:
              {
                m_animtext = "Happy Birthday Boris Delaunay";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 70;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.DelaunayPaintDelegate;
                break;
              }

            case 24:
              {
                // This case makes a panel but leaves the caption null, so AnimPanel_Paint draws no
                // text for it.
                m_animtext = null;
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 1;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.PrismPaintDelegate;
                break;
              }

            case 27:
              {
                m_animtext = "Happy Birthday Paul Bourke";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 50;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.MetaballPaintDelegate;
                break;
              }
          }

          break;

        case 4:
          switch (day)
          {
            case 15:
              {
                m_animtext = "Happy Birthday Leonhard Euler";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 3;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.EulerTrianglePaintDelegate;
                break;
              }

            case 28:
              {
                m_animtext = "Happy Birthday Georgy Voronoy";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 50;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.VoronoiPaintDelegate;
                break;
              }

            case 29:
              {
                m_animtext = "Happy Birthday Henri Poincaré";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 6;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.PoincareDiscPaintDelegate;
                break;
              }

            case 30:
              {
                m_animtext = "Happy Birthday Carl Gauss";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 20;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.GaussianPaintDelegate;
                break;
              }
          }

          break;

        case 5:
          switch (day)
          {
            case 1:
              {
                m_animtext = "Happy Birthday Jared Tarbell";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 12;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.ParticleDusterPaintDelegate;
                break;
              }

            case 11:
              {
                m_animtext = "Happy Birthday Richard Feynman";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 15;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.FeynmanDiagramPaintDelegate;
                break;
              }
          }

          break;

        case 6:
          switch (day)
          {
            case 7:
              {
                m_animtext = "Rest In Peace Alan Turing";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 10;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.CodeBreakerPaintDelegate;
                break;
              }

            case 22:
              {
                m_animtext = "Happy Birthday Hermann Minkowski";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 15;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.DeformPaintDelegate;
                break;
              }
          }

          break;

        case 9:
          switch (day)
          {
            case 1:
              {
                m_animtext = "Happy Birthday Pierre Bézier";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 20;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.BezierPaintDelegate;
                break;
              }
          }

          break;

        case 11:
          switch (day)
          {
            case 2:
              {
                m_animtext = "Happy Birthday George Boole";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 20;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.VennDiagramPaintDelegate;
                break;
              }

            case 20:
              {
                m_animtext = "Happy Birthday Benoît Mandelbrot";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 20;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.SyrpinskiPaintDelegate;
                break;
              }
          }

          break;

        case 12:
          switch (day)
          {
            case 9:
              {
                m_animtext = "Happy Birthday Grace Hopper";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 35;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.BugColonyPaintDelegate;
                break;
              }

            case 28:
              {
                m_animtext = "Happy Birthday John von Neumann";
                m_animpanel = new GH_AnimatedProcessPanel();
                m_animpanel.ParticleCount = 8;
                m_animpanel.PaintDelegate = GH_AnimatedProcessPanel.CharacterTumblePaintDelegate;
                break;
              }
          }

          break;
      }

      // Shared setup for whichever animation was chosen; the panel is given the form's width and
      // height as they are at this point in Load.
      if (m_animpanel != null)
      {
        m_animpanel.ParticleSpeed = 0.05;
        m_animpanel.Dock = DockStyle.None;
        m_animpanel.SetBounds(0, 0, this.Width, this.Height);
        m_animpanel.BackColor = Color.FromArgb(80, 200, 0);
        m_animpanel.ForeColor = Color.FromArgb(15, 80, 0);
        // The panel hides the form's own paint, so this overlay redraws the foreground and the
        // library outline on top of the animation.
        m_animpanel.OverlayDelegate = AnimPanel_Paint;
        // Clicks on the panel close the banner just as clicks on the form do.
        m_animpanel.MouseClick += Banner_MouseClick;
        Controls.Add(m_animpanel);
      }
    }

    /// <summary>
    /// Hide, Close and Dispose in that order; the object must not be used after this returns.
    /// </summary>
    public void HideBanner()
    {
      Hide();
      this.Close();
      this.Dispose();
    }

    internal bool ShowEasterEggs
    {
      get { return m_showeastereggs; }
      set { m_showeastereggs = value; }
    }

    #region Background Rendering
    private void DrawBackground(Graphics G, Bitmap img_bg)
    {
      // Rotation terms are set only in the upper two rows and columns; the rest of the diagonal is
      // 1, so the other color channels and alpha are taken as they are.
      double angle = -Math.PI / 2.00;
      ColorMatrix cm2 = new ColorMatrix();
      cm2.Matrix00 = Convert.ToSingle(Math.Cos(angle));
      cm2.Matrix01 = Convert.ToSingle(Math.Sin(angle));
      cm2.Matrix10 = Convert.ToSingle(-Math.Sin(angle));
      cm2.Matrix11 = Convert.ToSingle(Math.Cos(angle));
      cm2.Matrix22 = 1.0f;
      cm2.Matrix33 = 1.0f;
      cm2.Matrix44 = 1.0f;

      ImageAttributes imageAttr = new ImageAttributes();
      imageAttr.SetColorMatrix(cm2);

      G.DrawImage(Grasshopper.Resources.Resources.GrasshopperBannerImage_Palette, 0, 0, img_bg.Width, img_bg.Height);
    }

    /// <summary>
    /// Renders the title into its own bitmap sized to the measured text plus 10 pixels, then copies
    /// that bitmap to the top-right of the foreground with a 10 pixel margin. For example, a
    /// measured width of 250 gives a 260 pixel bitmap placed at ClientRectangle.Right minus 270.
    /// </summary>
    private void DrawTitleText(Graphics g)
    {

      StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
      sf.LineAlignment = StringAlignment.Center;
      sf.Alignment = StringAlignment.Center;
      sf.Trimming = StringTrimming.None;

      string txt = "Grasshopper";
      Font fnt = new Font(this.Font.FontFamily, 40f, FontStyle.Bold, GraphicsUnit.Pixel);
      SizeF sz1 = g.MeasureString(txt, fnt);
      Rectangle rec = new Rectangle(0, 0, Convert.ToInt32(sz1.Width + 10.0f), Convert.ToInt32(sz1.Height + 10.0f));

      Bitmap tmp = new Bitmap(rec.Width, rec.Height, PixelFormat.Format32bppArgb);
      Graphics tg = Graphics.FromImage(tmp);

      tg.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      // Cleared to a nearly transparent color (alpha 1) rather than to full transparency before
      // the text is drawn onto it.
      tg.Clear(Color.FromArgb(1, 255, 255, 255));

      SolidBrush sb = new SolidBrush(Color.FromArgb(200, Color.White));
      tg.DrawString(txt, fnt, sb, rec, sf);

      // The x position keeps the bitmap's right edge 10 pixels inside the client area; y is 0, so
      // the title sits at the top.
      g.DrawImage(tmp, this.ClientRectangle.Right - (tmp.Width + 10), 0, tmp.Width, tmp.Height);

      sb.Dispose();
      fnt.Dispose();
      sf.Dispose();

    }

    /// <summary>
    /// Three lines, right-aligned and vertically centered inside the client area inset by 5 pixels
    /// on each side.
    /// </summary>
    private void DrawVersionText(Graphics g)
    {

      StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
      sf.LineAlignment = StringAlignment.Center;
      sf.Alignment = StringAlignment.Far;
      sf.Trimming = StringTrimming.None;

      string txt = string.Empty;
      // The build line comes from Versioning.VersionString; only this line changes with the build.
      txt += string.Format("Version {0}", "February-13, 2018") + Environment.NewLine;
      txt += string.Format("Build {0}", Versioning.VersionString) + Environment.NewLine;
      txt += string.Format("Work In Progress");

      SolidBrush sb = new SolidBrush(Color.FromArgb(220, Color.White));
      Font fnt = new Font(this.Font.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Pixel);

      Rectangle rec = this.ClientRectangle;
      rec.Inflate(-5, -5);
      g.DrawString(txt, fnt, sb, rec, sf);

      sb.Dispose();
      fnt.Dispose();
      sf.Dispose();

    }

    /// <summary>
    /// Anchored to the bottom-right corner of the same 5 pixel inset rectangle that the version
    /// text uses.
    /// </summary>
    private void DrawCopyrightText(Graphics g)
    {
      StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
      sf.LineAlignment = StringAlignment.Far;
      sf.Alignment = StringAlignment.Far;
      sf.Trimming = StringTrimming.None;

      SolidBrush sb = new SolidBrush(Color.FromArgb(220, Color.White));
      Font fnt = new Font(this.Font.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Pixel);

      Rectangle rec = this.ClientRectangle;
      rec.Inflate(-5, -5);
      g.DrawString("Copyright © " + " 2009 Robert TelteRa & Associates", fnt, sb, rec, sf);

      sb.Dispose();
      fnt.Dispose();
      sf.Dispose();
    }

    private void DrawDebugText(Graphics G)
    {
    }

    private void DrawBoxBackGround(Graphics G)
    {
      Rectangle bounds = Rectangle.Empty;
      int i;
      for (i = 0; i <= this.Controls.Count - 1; i++)
      {
        if ((this.Controls[i] as GH_BannerAssemblyIcon) == null)
        {
          continue;
        }
        Rectangle rec = Rectangle.FromLTRB(this.Controls[i].Left, this.Controls[i].Top, this.Controls[i].Right, this.Controls[i].Bottom);
        if (bounds.IsEmpty)
        {
          bounds = rec;
        }
        else
        {
          bounds = Rectangle.Union(bounds, rec);
        }
      }

      if (bounds.IsEmpty == false)
      {
        bounds.Inflate(1, 1);
        SolidBrush stroke = new SolidBrush(Color.FromArgb(150, Color.White));
        Pen border = new Pen(Color.DarkGreen);
        G.FillRectangle(stroke, bounds);
        G.DrawRectangle(border, bounds);
        stroke.Dispose();
        border.Dispose();
      }
    }

    /// <summary>
    /// Builds one rounded outline from the bounds of every library icon, each grown by 2 pixels,
    /// and caches it in m_lib_outline. Icons are looked up on the animated panel when it exists,
    /// because that is where CreateLibraryIcons puts them.
    /// </summary>
    private void DrawFitBackGround(Graphics G)
    {
      if (m_lib_outline == null)
      {
        List<Rectangle> bounds = new List<Rectangle>();
        Control src = (m_animpanel) != null ? m_animpanel : this;
        int i;
        for (i = 0; i <= src.Controls.Count - 1; i++)
        {
          if ((src.Controls[i] as GH_BannerAssemblyIcon) == null)
          {
            continue;
          }
          Rectangle rec = Rectangle.FromLTRB(src.Controls[i].Left, src.Controls[i].Top, src.Controls[i].Right, src.Controls[i].Bottom);
          rec.Inflate(2, 2);
          bounds.Add(rec);
        }

        // With no icons there is nothing to outline; the cache stays null and a later paint tries
        // again.
        if (bounds.Count == 0)
          return ;
        
        // The 5 is passed as the fillet size; if the helper returns null, nothing is drawn and
        // nothing is cached.
        m_lib_outline = GH_GDI_Util.FilletBoxOutline(bounds, 5);
        if (m_lib_outline == null)
          return ;
      }

      SolidBrush stroke = new SolidBrush(Color.FromArgb(150, Color.White));
      Pen border = new Pen(Color.DarkGreen);

      G.SmoothingMode = SmoothingMode.HighQuality;
      G.FillPath(stroke, m_lib_outline);
      G.DrawPath(border, m_lib_outline);

      stroke.Dispose();
      border.Dispose();
    }
    #endregion

    /// <summary>
    /// Paints the static banner: background, then foreground, then the icon outline when icons are
    /// shown. When an animated panel covers the form, AnimPanel_Paint does this work instead.
    /// </summary>
    private void GH_Banner_Paint(object sender, PaintEventArgs e)
    {
      // Both layers are made at the form's size in Load, so drawing them into the client rectangle
      // needs no real scaling, and nearest-neighbour sampling keeps the copy cheap.
      e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

      if (m_background != null)
      {
        e.Graphics.DrawImage(m_background, this.ClientRectangle);
      }

      if (m_foreground != null)
      {
        e.Graphics.DrawImage(m_foreground, this.ClientRectangle);
      }

      if (ShowLibraryIcons)
      {
        DrawFitBackGround(e.Graphics);
      }
    }

    /// <summary>
    /// Overlay called by the animated panel after it draws its frame. It lays the text layer on top
    /// and then the caption at a fixed point of 20 by 140 pixels.
    /// </summary>
    private void AnimPanel_Paint(object sender, PaintEventArgs e)
    {
      // Draws the foreground at its own pixel size at the panel's origin, which lines up with the
      // form because the panel is placed at 0,0.
      e.Graphics.DrawImage(m_foreground, 0, 0, m_foreground.Width, m_foreground.Height);

      if (m_animtext != null)
      {
        e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
        Font typeface = new Font(SystemFonts.CaptionFont.FontFamily, 16.0f, FontStyle.Italic);
        e.Graphics.DrawString(m_animtext, typeface, Brushes.White, 20f, 140f);
        typeface.Dispose();
      }

      if (ShowLibraryIcons)
      {
        DrawFitBackGround(e.Graphics);
      }
    }

    /// <summary>
    /// KeyPreview is on, so the form sees Escape even when a child control has focus.
    /// </summary>
    private void GH_Banner_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        HideBanner();
      }
    }

    private void Banner_MouseClick(object sender, MouseEventArgs e)
    {
      HideBanner();
    }

    private void pnlToggle_MouseClick(object sender, MouseEventArgs e)
    {
      // Only the left button toggles; the setter then rebuilds or removes the icons.
      if (e.Button == MouseButtons.Left)
        ShowLibraryIcons = !ShowLibraryIcons;
    }

    public bool ShowLibraryIcons
    {
      get { return m_showlibs; }
      set
      {
        // Assigning the current value does nothing, so repeated assignments do not rebuild the
        // icons.
        if (m_showlibs == value)
        {
          return ;
        }
        m_showlibs = value;
        UpdateLibraryUI();
      }
    }

    /// <summary>
    /// Null is ignored. The icons are not refreshed here, so libraries added while icons are shown
    /// appear only after the icons are rebuilt.
    /// </summary>
    public void AddAssemblyInfo(GH_AssemblyInfo info)
    {
      if (info == null)
        return ;
      try
      {
        m_libs.Add(info);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Copies every library known to the component server, in that server's order.
    /// </summary>
    public void AddAllAssemblyInfo()
    {
      foreach (GH_AssemblyInfo info in Instances.ComponentServer.Libraries)
        AddAssemblyInfo(info);
    }

    /// <summary>
    /// Switches the toggle image and then rebuilds or removes the icons on the panel, or on the
    /// form when no animated panel exists.
    /// </summary>
    public void UpdateLibraryUI()
    {
      if (m_showlibs)
      {
        pnlToggle.BackgroundImage = Res_GUI.Collapse_7x7;
        CreateLibraryIcons((m_animpanel) != null ? m_animpanel : this);
      }
      else
      {
        pnlToggle.BackgroundImage = Res_GUI.Expand_7x7;
        DestroyLibraryIcons((m_animpanel) != null ? m_animpanel : this);
      }

    }

    /// <summary>
    /// Drops the cached outline first so it is never drawn around icons that are gone. It then
    /// unhooks and removes every icon control, leaving the other children in place.
    /// </summary>
    private void DestroyLibraryIcons(Control control)
    {
      if (m_lib_outline != null)
      {
        m_lib_outline.Dispose();
        m_lib_outline = null;
      }
      int i;
      // Walks backwards so that RemoveAt does not shift the indices of controls not yet visited.
      for (i = control.Controls.Count - 1; i >= 0; i += -1)
      {
        if ((control.Controls[i] as GH_BannerAssemblyIcon) != null)
        {
          control.Controls[i].MouseEnter -= Icon_MouseEnter;
          control.Controls[i].MouseLeave -= Icon_MouseLeave;
          control.Controls[i].MouseDoubleClick -= Icon_MouseDoubleClick;
          control.Controls.RemoveAt(i);
        }
      }

      this.Invalidate();
    }

    /// <summary>
    /// Always clears the old icons before placing new ones, so calling this twice does not stack
    /// duplicates.
    /// </summary>
    private void CreateLibraryIcons(Control control)
    {
      DestroyLibraryIcons(control);

      // Icons take positions from the grid: the k-th library goes to the box whose index is stored
      // at m_index[k].
      GH_BannerIconGrid grid = new GH_BannerIconGrid();
      int i = -1;
      int k;
      // Stops at whichever runs out first; for example, 30 libraries and 24 grid entries give 24
      // icons, and the last 6 libraries get none.
      for (k = 0; k <= Math.Min(m_libs.Count - 1, grid.m_index.Length - 1); k++)
      {
        i++;
        int j = grid.m_index[i];
        CreateLibraryIcon(control, m_libs[i], grid.m_boxes[j].Location);
      }

      // Refresh, not Invalidate, so the new outline and icons are painted at once.
      this.Refresh();
    }

    private void CreateLibraryIcon(Control control, GH_AssemblyInfo info, Point pos)
    {
      try
      {
        // Libraries without their own icon get the generic assembly icon.
        Bitmap img = info.Icon;
        if (img == null)
          img = Res_FileIcons.GH_Assembly_24;
        GH_BannerAssemblyIcon icon = new GH_BannerAssemblyIcon();
        icon.BackgroundImage = img;
        icon.Location = pos;
        // The Tag carries the library info that the tooltip and the double-click dialog read back
        // later.
        icon.Tag = info;
        icon.MouseEnter += Icon_MouseEnter;
        icon.MouseLeave += Icon_MouseLeave;
        icon.MouseDoubleClick += Icon_MouseDoubleClick;
        control.Controls.Add(icon);
        this.Invalidate();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Fills the tooltip from the library stored in the hovered icon's Tag; any other target, or a
    /// missing Tag, leaves the tooltip as it is.
    /// </summary>
    private void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      //Icon tooltips cannot show any parameters or sticky items.
      if (Tooltip.Target == null)
        return ;
      GH_BannerAssemblyIcon icon = Tooltip.Target as GH_BannerAssemblyIcon;
      if (icon == null)
        return ;
      GH_AssemblyInfo info = icon.Tag as GH_AssemblyInfo;
      if (info == null)
        return ;

      e.Title = info.Name;
      e.Text = info.Description;
      e.Icon = info.Icon;
    }

    private void Icon_MouseEnter(object sender, EventArgs e)
    {
      // Setting Target is what makes the tooltip component ask PopulateTooltip for content for
      // this icon.
      Tooltip.Target = (Control)sender;
    }

    private void Icon_MouseLeave(object sender, EventArgs e)
    {
      // Clearing Target stops the tooltip for the icon that was just left.
      Tooltip.Target = null;
    }

    private void Icon_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      Control ctrl = (Control)sender;
      // The cast depends on CreateLibraryIcon having stored a GH_AssemblyInfo in the Tag of every
      // icon.
      GH_AssemblyInfo asm = (GH_AssemblyInfo)ctrl.Tag;
      GH_AssemblyInfoDialog dlg = new GH_AssemblyInfoDialog();

      dlg.Assembly = asm;
      GH_EtoUtil.CenterFormOnCursor(dlg, true);

      // Opens the details dialog as a modal window owned by the banner, centered on the cursor.
      dlg.ShowModal(this.ToEto());
    }
  }
}
