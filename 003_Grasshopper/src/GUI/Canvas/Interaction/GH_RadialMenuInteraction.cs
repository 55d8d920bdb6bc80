/*
 * Runs a circular pop-up menu on the Grasshopper canvas as a temporary mouse interaction. The
 * constructor places the wheel centre, hooks the canvas post-paint event and greys out icons for
 * actions that have nothing to act on. Mouse moves pick the highlighted button by hit-testing each
 * button's rectangle. A mouse down or up then runs the matching editor menu item and releases the
 * interaction, or keeps it open. Every paint draws the wheel in control pixels around that centre,
 * and Destroy unhooks the paint event and restores the recent-component panels.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Display;
using Grasshopper.Kernel.Data;
using Rhino;

namespace Grasshopper.GUI.Canvas.Interaction
{
  public class GH_RadialMenuInteraction : GH_AbstractInteraction
  {
    #region Static

    #region Enumeration

    /// <summary>
    /// Values 1 to 13 are walked by integer loops in RespondToMouseMove, ButtonAt and
    /// RenderWheelButtons, so a new button needs a new consecutive value and those loop bounds
    /// raised. None (0) means no button is under the cursor.
    /// </summary>
    private enum WheelButtons
    {
      None        = 0,

      PreviewOn   = 1,
      PreviewOff  = 2,
      EnabledOn = 3,
      EnabledOff = 4,

      Bake        = 5,
      Zoom        = 6,

      Group       = 7,
      Cluster     = 8,

      Find        = 9,
      Navigate    = 10,
      Solver      = 11,
      Recompute   = 12,

      Preferences = 13
    }

    #endregion

    #endregion

    #region Image Cache

    /// <summary>
    /// Icons are loaded once per interaction; DullifyImage filters the bitmap held in these fields,
    /// and ButtonIcon hands them to both the wheel and its tooltips.
    /// </summary>
    private Bitmap m_iconBake = Grasshopper.Resources.Res_WheelMenu.Bake_24x24;
    private Bitmap m_iconCluster = Grasshopper.Resources.Res_WheelMenu.Cluster_24x24;
    private Bitmap m_iconEnabledOff = Grasshopper.Resources.Res_WheelMenu.EnabledOff_24x24;
    private Bitmap m_iconEnabledOn = Grasshopper.Resources.Res_WheelMenu.EnabledOn_24x24;
    private Bitmap m_iconFind = Grasshopper.Resources.Res_WheelMenu.Find_24x24;
    private Bitmap m_iconGroup = Grasshopper.Resources.Res_WheelMenu.Group_24x24;
    private Bitmap m_iconNavigate = Grasshopper.Resources.Res_WheelMenu.Navigate_24x24;
    private Bitmap m_iconPreferences = Grasshopper.Resources.Res_WheelMenu.Preferences_24x24;
    private Bitmap m_iconPreviewOff = Grasshopper.Resources.Res_WheelMenu.PreviewOff_24x24;
    private Bitmap m_iconPreviewOn = Grasshopper.Resources.Res_WheelMenu.PreviewOn_24x24;
    private Bitmap m_iconRecompute = Grasshopper.Resources.Res_WheelMenu.Recompute_24x24;
    private Bitmap m_iconSolverOff = Grasshopper.Resources.Res_WheelMenu.SolverOff_24x24;
    private Bitmap m_iconSolverOn = Grasshopper.Resources.Res_WheelMenu.SolverOn_24x24;
    private Bitmap m_iconZoom = Grasshopper.Resources.Res_WheelMenu.Zoom_24x24;

    /// <summary>
    /// Radius of the empty hole in the middle of the wheel, in control pixels; the drop shadow,
    /// spokes and edge rings all start here.
    /// </summary>
    private int m_innerRadius =  26;
    /// <summary>
    /// Used to keep the wheel away from the control edges and, plus 30, as the distance beyond
    /// which any click closes the menu.
    /// </summary>
    private int m_outerRadius = 100;
    /// <summary>
    /// Radius of the dark shading ring and the spoke ends; the backdrop fades out at twice this
    /// radius.
    /// </summary>
    private int m_shadeRadius = 130;

    #endregion

    #region Properties

    /// <summary>
    /// True only when the document has a selection. Gates the buttons that act on selected objects.
    /// </summary>
    private bool m_allowObjectButtons;
    /// <summary>
    /// True only when the document holds at least one object. Gates Find, Navigate and Recompute.
    /// </summary>
    private bool m_allowDocumentButtons;
    /// <summary>
    /// Set while a click is being processed so that a second down or up event cannot run another
    /// action.
    /// </summary>
    private bool m_menuUsed;

    private WheelButtons m_button;
    /// <summary>
    /// Wheel centre in control (pixel) coordinates, not canvas coordinates; all hit-testing and
    /// drawing measure from it.
    /// </summary>
    private Point m_center;

    #endregion

    #region Constructor

    public GH_RadialMenuInteraction(GH_Canvas canvas, GH_CanvasMouseEvent e) : base(canvas, e, false)
    {
      // The recent-component panels are hidden for the menu's lifetime and shown again in Destroy.
      canvas.HideMRUPanels();

      Form parent = canvas.FindForm();
      if (parent is GH_DocumentEditor)
        m_active = true;
      else
      {
        // Outside a document editor the interaction stays inactive and returns before hooking the
        // paint event, so nothing is drawn.
        m_active = false;
        return;
      }

      m_center = e.ControlLocation;
      Rectangle bounds = canvas.ClientRectangle;
      // Shrinking the client area by the outer radius plus 5 and clamping into it keeps the whole
      // wheel on screen. For example, a click at x = 20 on an 800-pixel canvas moves the centre to
      // x = 105.
      bounds.Inflate(-m_outerRadius - 5, -m_outerRadius - 5);
      m_center.X = Math.Max(m_center.X, bounds.Left);
      m_center.X = Math.Min(m_center.X, bounds.Right);
      m_center.Y = Math.Max(m_center.Y, bounds.Top);
      m_center.Y = Math.Min(m_center.Y, bounds.Bottom);

      // Drawing happens only through this handler, after the canvas paints its widgets; Destroy
      // removes it again.
      m_canvas.CanvasPostPaintWidgets += Canvas_PostPaintWidgets;

      if (canvas.IsDocument)
      {
        if (canvas.Document.SelectedCount > 0) 
          m_allowObjectButtons = true;
        if (canvas.Document.ObjectCount > 0) 
          m_allowDocumentButtons = true;
      }

      // Greying the icons here makes unavailable buttons look disabled; the ActiveButton setter
      // separately stops them from being highlighted or run.
      if (!m_allowObjectButtons)
      {
        DullifyImage(m_iconBake);
        DullifyImage(m_iconCluster);
        DullifyImage(m_iconEnabledOff);
        DullifyImage(m_iconEnabledOn);
        DullifyImage(m_iconGroup);
        DullifyImage(m_iconPreviewOff);
        DullifyImage(m_iconPreviewOn);
        DullifyImage(m_iconZoom);
      }
      if (!m_allowDocumentButtons)
      {
        DullifyImage(m_iconFind);
        DullifyImage(m_iconNavigate);
        DullifyImage(m_iconRecompute);
      }
    }
    /// <summary>
    /// Restores the panels, detaches the paint handler and clears any wheel tooltip before the base
    /// class tears the interaction down.
    /// </summary>
    public override void Destroy()
    {
      if (m_canvas != null)
      {
        Canvas.ShowMRUPanels();
        m_canvas.CanvasPostPaintWidgets -= Canvas_PostPaintWidgets;
        GH_Tooltip.Clear();
      }
      base.Destroy();
    }
    /// <summary>
    /// Any loss of focus ends the menu.
    /// </summary>
    public override bool DeactivateOnFocusLoss
    {
      get
      {
        return true;
      }
    }
    private WheelButtons ActiveButton
    {
      get
      {
        return m_button;
      }
      // Disallowed buttons are mapped to None, so they can never become active and TriggerMenuItem
      // cannot run them. The canvas repaints only when the value actually changes, not on every
      // mouse move.
      set
      {
        if (!m_allowDocumentButtons)
        {
          switch (value)
          {
            case WheelButtons.Find:
            case WheelButtons.Navigate:
            case WheelButtons.Recompute:
              value = WheelButtons.None;
              break;
          }
        }

        if (!m_allowObjectButtons)
        {
          switch (value)
          {
            case WheelButtons.PreviewOn:
            case WheelButtons.PreviewOff:
            case WheelButtons.EnabledOn:
            case WheelButtons.EnabledOff:
            case WheelButtons.Bake:
            case WheelButtons.Zoom:
            case WheelButtons.Group:
            case WheelButtons.Cluster:
              value = WheelButtons.None;
              break;
          }
        }

        if (m_button != value)
        {
          m_button = value;
          Canvas.Invalidate();
        }
      }
    }

    #endregion

    #region Mouse handling
    /// <summary>
    /// Tests the buttons in enum order against rectangles grown by 2 pixels, so the highlight is
    /// slightly more forgiving than the icon itself. The first hit wins, and a cursor over no
    /// button clears the highlight.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      for (int i = 1; i <= 13; i++)
      {
        WheelButtons button = (WheelButtons)i;
        Rectangle bounds = ButtonArea(button);
        bounds.Inflate(2, 2);
        if (bounds.Contains(e.ControlLocation))
        {
          ActiveButton = button;
          return GH_ObjectResponse.Handled;
        }
      }

      ActiveButton = WheelButtons.None;
      return GH_ObjectResponse.Handled;
    }
    /// <summary>
    /// A release on a button runs it and ends the menu, so press-drag-release works. Any release
    /// that does not close the menu resets the guard for the next click.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) 
    {
      if (m_menuUsed) return GH_ObjectResponse.Ignore;
      m_menuUsed = true;

      if (TriggerMenuItem(e))
        return GH_ObjectResponse.Release;

      m_menuUsed = false;

      return GH_ObjectResponse.Handled;
    }
    /// <summary>
    /// Same flow as RespondToMouseUp, which lets the menu also be used by clicking after it has
    /// opened.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) 
    {
      if (m_menuUsed) return GH_ObjectResponse.Ignore;
      m_menuUsed = true;

      if (TriggerMenuItem(e)) 
        return GH_ObjectResponse.Release;

      m_menuUsed = false;

      return GH_ObjectResponse.Handled;
    }

    /// <summary>
    /// Returns true when the interaction should end: a click more than 130 pixels from the centre,
    /// no parent form, a button that ran, or an action that threw. Returns false only when a
    /// document editor is present and no button is active. For example, a click 120 pixels out on
    /// empty space keeps the menu open.
    /// </summary>
    private bool TriggerMenuItem(GH_CanvasMouseEvent e)
    {
      double distance = GH_GraphicsUtil.Distance(m_center, e.ControlLocation);
      if (distance > (m_outerRadius + 30))
        return true;

      Form parent = this.Canvas.FindForm();
      if (parent == null) return true;

      if (parent is GH_DocumentEditor)
      {
        GH_DocumentEditor editor = (GH_DocumentEditor)parent;
        try
        {
          // Acts on the button highlighted by the last mouse move, not on a fresh hit-test of this
          // event's location.
          switch (ActiveButton)
          {
            case WheelButtons.Bake:
              editor.mnuBakeSelected.PerformClick();
              break;
            case WheelButtons.Cluster:
              editor.mnuClusterSelection.PerformClick();
              break;
            case WheelButtons.EnabledOff:
              editor.mnuDisableSelection.PerformClick();
              break;
            case WheelButtons.EnabledOn:
              editor.mnuEnableSelection.PerformClick();
              break;
            case WheelButtons.Find:
              this.Canvas.ShowSearchDialog(true);
              break;
            case WheelButtons.Group:
              editor.mnuGroupSelection.PerformClick();
              break;
            case WheelButtons.Navigate:
              this.Canvas.ShowNavigationPane();
              break;
            case WheelButtons.Preferences:
              editor.mnuPreferences.PerformClick();
              break;
            case WheelButtons.PreviewOff:
              editor.mnuPreviewOff.PerformClick();
              break;
            case WheelButtons.PreviewOn:
              editor.mnuPreviewOn.PerformClick();
              break;
            case WheelButtons.Recompute:
              editor.mnuRecompute.PerformClick();
              break;
            case WheelButtons.Solver:
              // The solver button flips the global solution switch directly instead of going
              // through an editor menu item.
              GH_Document.EnableSolutions = !GH_Document.EnableSolutions;
              break;
            case WheelButtons.Zoom:
              editor.mnuRhinoZoomSelected.PerformClick();
              break;

            default:
              return false;
          }

          return true;
        }
        catch (Exception ex)
        {
          // Errors are reported through the tracing assert, and the method then falls through to
          // return true, so the menu still closes.
          Tracing.Assert(new Guid("{60A6B613-76AE-4e92-8330-D856973DED63}"), "Error in Radial Menu: ", ex);
        }
      }
      return true;
    }

    #endregion

    #region Rendering
    private Point Center
    {
      get
      {
        return m_center;
      }
    }
    /// <summary>
    /// Applies the dull and greyscale filters to the given bitmap and writes the pixels back into
    /// it through Release(true).
    /// </summary>
    private void DullifyImage(Bitmap image)
    {
      GH_MemoryBitmap source = new GH_MemoryBitmap(image);
      source.Filter_Dullify();
      source.Filter_GreyScale();
      source.Release(true);
    }
    /// <summary>
    /// Angles are degrees counter-clockwise from the positive X axis. ButtonArea negates the sine
    /// because screen Y grows downward, so 90 is straight up. Buttons that share an angle are told
    /// apart by ButtonOffset, and None falls to 0.
    /// </summary>
    private double ButtonAngle(WheelButtons button)
    {
      int angle = 0;

      switch (button)
      {
        case WheelButtons.EnabledOn:
        case WheelButtons.EnabledOff:
          angle = 0;
          break;
        case WheelButtons.PreviewOn:
        case WheelButtons.PreviewOff:
          angle = 45;
          break;
        case WheelButtons.Group:
        case WheelButtons.Cluster:
          angle = 90;
          break;
        case WheelButtons.Preferences:
          angle = 135;
          break;
        case WheelButtons.Navigate:
          angle = 180;
          break;
        case WheelButtons.Find:
          angle = 225;
          break;
        case WheelButtons.Recompute:
        case WheelButtons.Solver:
          angle = 270;
          break;
        case WheelButtons.Bake:
        case WheelButtons.Zoom:
          angle = 315;
          break;
      }

      return RhinoMath.ToRadians(angle);
    }
    /// <summary>
    /// Distance from the centre to a button's middle: 55 pixels for the inner ring and 90 for the
    /// outer ring. Every listed button is on one of these rings, so the 20 pixels of level 0
    /// applies only to None.
    /// </summary>
    private double ButtonOffset(WheelButtons button)
    {
      int level = 0;

      switch (button)
      {
        case WheelButtons.EnabledOn:
        case WheelButtons.PreviewOn:
        case WheelButtons.Bake:
        case WheelButtons.Group:
        case WheelButtons.Find:
        case WheelButtons.Navigate:
        case WheelButtons.Solver:
        case WheelButtons.Preferences:
          level = 1;
          break;
        case WheelButtons.EnabledOff:
        case WheelButtons.PreviewOff:
        case WheelButtons.Zoom:
        case WheelButtons.Cluster:
        case WheelButtons.Recompute:
          level = 2;
          break;
      }
      
      return 20 + (level * 35);
    }
    /// <summary>
    /// Converts the polar position into a 24x24 control-pixel box around the rounded centre.
    /// Example: Preferences at 135 degrees and 55 pixels gives a centre about 39 pixels left of and
    /// 39 above the wheel centre, so the box starts 51 pixels left and 51 up.
    /// </summary>
    private Rectangle ButtonArea(WheelButtons button)
    {
      double angle = ButtonAngle(button);
      double offset = ButtonOffset(button);

      double center_x = m_center.X + offset * Math.Cos(angle);
      double center_y = m_center.Y + offset * (0.0 - Math.Sin(angle));

      int x = Convert.ToInt32(center_x);
      int y = Convert.ToInt32(center_y);

      return new Rectangle(x - 12, y - 12, 24, 24);
    }
    /// <summary>
    /// The solver icon follows the current global solver state, so it changes after a toggle on the
    /// next paint. Any other value, including None, asserts and returns null.
    /// </summary>
    private Bitmap ButtonIcon(WheelButtons button)
    {
      switch (button)
      {
        case WheelButtons.Bake:
          return m_iconBake;
        case WheelButtons.Cluster:
          return m_iconCluster;
        case WheelButtons.EnabledOff:
          return m_iconEnabledOff;
        case WheelButtons.EnabledOn:
          return m_iconEnabledOn;
        case WheelButtons.Find:
          return m_iconFind;
        case WheelButtons.Group:
          return m_iconGroup;
        case WheelButtons.Navigate:
          return m_iconNavigate;
        case WheelButtons.Preferences:
          return m_iconPreferences;
        case WheelButtons.PreviewOff:
          return m_iconPreviewOff;
        case WheelButtons.PreviewOn:
          return m_iconPreviewOn;
        case WheelButtons.Recompute:
          return m_iconRecompute;
        case WheelButtons.Solver:
          if (GH_Document.EnableSolutions) return m_iconSolverOn;
          return m_iconSolverOff;
        case WheelButtons.Zoom:
          return m_iconZoom;
      }

      Tracing.Assert(new Guid("{8B3685E3-BED7-4f0c-AF5C-208E0547A2A6}"), "Unknown Wheel menu button.");
      return null;
    }

    /// <summary>
    /// Exact hit-test without the 2-pixel margin used in RespondToMouseMove; used only for
    /// tooltips.
    /// </summary>
    private WheelButtons ButtonAt(Point pt)
    {
      for (int i = 1; i <= 13; i++)
      {
        WheelButtons button = (WheelButtons)i;
        if (ButtonArea(button).Contains(pt)) return button;
      }

      return WheelButtons.None;
    }

    public override bool TooltipEnabled
    {
      get { return (Canvas != null); }
    }
    /// <summary>
    /// The tooltip system passes canvas coordinates, which are projected to control pixels to match
    /// the button rectangles.
    /// </summary>
    public override bool IsTooltipRegion(PointF canvas_coordinate)
    {
      if (Canvas == null) return false;
      Point pt = Grasshopper.Kernel.GH_Convert.ToPoint(Canvas.Viewport.ProjectPoint(canvas_coordinate));
      WheelButtons button = ButtonAt(pt);
      return button != WheelButtons.None;
    }
    /// <summary>
    /// The icon shown in the tooltip is the same bitmap the wheel draws, greyed or not. The solver
    /// texts follow the current global state.
    /// </summary>
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      if (Canvas == null) return;
      Point pt = Grasshopper.Kernel.GH_Convert.ToPoint(Canvas.Viewport.ProjectPoint(point));
      WheelButtons button = ButtonAt(pt);
      if (button == WheelButtons.None) return;

      e.Icon = ButtonIcon(button);

      switch (button)
      {
        case WheelButtons.PreviewOn:
          e.Title = "Enable Preview";
          e.Text = "Enable preview for all selected objects";
          break;
        case WheelButtons.PreviewOff:
          e.Title = "Disable Preview";
          e.Text = "Disable preview for all selected objects";
          break;
        case WheelButtons.EnabledOn:
          e.Title = "Enable";
          e.Text = "Enable all selected objects";
          break;
        case WheelButtons.EnabledOff:
          e.Title = "Disable";
          e.Text = "Disable all selected objects";
          break;
        case WheelButtons.Bake:
          e.Title = "Bake";
          e.Text = "Bake geometry in all selected objects";
          break;
        case WheelButtons.Zoom:
          e.Title = "Zoom";
          e.Text = "Zoom to preview geometry of all selected objects";
          break;
        case WheelButtons.Group:
          e.Title = "Group";
          e.Text = "Create a group containing all selected objects";
          break;
        case WheelButtons.Cluster:
          e.Title = "Cluster";
          e.Text = "Convert all selected objects into a cluster";
          break;
        case WheelButtons.Find:
          e.Title = "Find";
          e.Text = "Search the document for components and parameters";
          break;
        case WheelButtons.Navigate:
          e.Title = "Navigate";
          e.Text = "Navigate the document using a scaled down map";
          break;
        case WheelButtons.Solver:
          if (GH_Document.EnableSolutions)
          {
            e.Title = "Disable Solver";
            e.Text = "Disable the global Grasshopper solver";
          }
          else
          {
            e.Title = "Enable Solver";
            e.Text = "Enable the global Grasshopper solver";
          }
          break;
        case WheelButtons.Recompute:
          e.Title = "Recompute";
          e.Text = "Force all objects in the document to recompute";
          break;
        case WheelButtons.Preferences:
          e.Title = "Preferences";
          e.Text = "Show the Grasshopper preferences window";
          break;
      }
    }

    /// <summary>
    /// The canvas transform is cleared so that the wheel can be drawn in control pixels around the
    /// clamped centre, and then restored for later painting. The call order sets stacking: shadow,
    /// backdrop, target, spokes, edge rings, then buttons on top.
    /// </summary>
    private void Canvas_PostPaintWidgets(GH_Canvas sender)
    {
      if (IsActive)
      {
        Graphics graphics = sender.Graphics;
        Matrix transform = graphics.Transform;
        graphics.ResetTransform();

        graphics.SmoothingMode = SmoothingMode.HighQuality;

        RenderWheelDropShadow(graphics);
        RenderWheelBackGround(graphics);
        RenderWheelTarget(graphics);
        RenderWheelSpokes(graphics);
        RenderWheelEdges(graphics);
        RenderWheelButtons(graphics);

        graphics.Transform = transform;
      }
    }
    /// <summary>
    /// Draws a small five-pixel cross at the centre, a wide faint stroke under a narrow stronger
    /// one.
    /// </summary>
    private void RenderWheelTarget(Graphics graphics)
    {
      Pen shadow = new Pen(Color.FromArgb(20, GH_Skin.canvas_edge), 3.0f);
      Pen highlight = new Pen(Color.FromArgb(80, GH_Skin.canvas_edge), 1.0f);
      
      graphics.DrawLine(shadow, m_center.X - 2, m_center.Y - 2, m_center.X + 2, m_center.Y + 2);
      graphics.DrawLine(shadow, m_center.X - 2, m_center.Y + 2, m_center.X + 2, m_center.Y - 2);
      graphics.DrawLine(highlight, m_center.X - 2, m_center.Y - 2, m_center.X + 2, m_center.Y + 2);
      graphics.DrawLine(highlight, m_center.X - 2, m_center.Y + 2, m_center.X + 2, m_center.Y - 2);

      shadow.Dispose();
      highlight.Dispose();
    }
    /// <summary>
    /// The gradient ellipse is the hole grown 4 pixels to the right and down and 1 pixel up and
    /// left, giving an offset inner shadow, but only the hole's own disc is filled. The blend keeps
    /// the rim at the dark surround colour and fades to the transparent centre colour by 30 percent
    /// of the way in.
    /// </summary>
    private void RenderWheelDropShadow(Graphics graphics)
    {
      Rectangle bounds = Rectangle.FromLTRB(
        m_center.X - m_innerRadius, m_center.Y - m_innerRadius,
        m_center.X + m_innerRadius, m_center.Y + m_innerRadius);

      Rectangle inflated = bounds; 
      inflated.X -= 1;
      inflated.Y -= 1;
      inflated.Width += 5;
      inflated.Height += 5;

      GraphicsPath path = new GraphicsPath();
      path.AddEllipse(inflated);

      Blend blend = new Blend(4);
      blend.Positions = new float[] {
        0.00f, 
        0.15f,
        0.30f,
        1.00f
      };
      blend.Factors = new float[]{
        0.00f,
        0.60f,
        1.00f,
        1.00f
      };

      PathGradientBrush brush = new PathGradientBrush(path);
      brush.Blend = blend;
      brush.SurroundColors = new Color[] { Color.FromArgb(120, Color.Black) };
      brush.CenterColor = Color.FromArgb(0, Color.Black);
      brush.CenterPoint = new PointF(inflated.X + 0.5f * inflated.Width, inflated.Y + 0.5f * inflated.Height);

      graphics.FillEllipse(brush, bounds);

      brush.Dispose();
      path.Dispose();
    }
    /// <summary>
    /// Each path holds the hole plus a larger circle, and FillPath's default alternate fill leaves
    /// the hole unpainted, so both fills are rings. The backdrop fades the canvas colour (or the
    /// mono colour in mono skins) from nearly opaque to clear over 260 pixels. The shade ring fades
    /// dark grey to clear over 130 pixels.
    /// </summary>
    private void RenderWheelBackGround(Graphics graphics)
    {
      Rectangle inner_bounds = Rectangle.FromLTRB(
        m_center.X - m_innerRadius, m_center.Y - m_innerRadius, 
        m_center.X + m_innerRadius, m_center.Y + m_innerRadius);
      Rectangle light_bounds = Rectangle.FromLTRB(
        m_center.X - m_shadeRadius, m_center.Y - m_shadeRadius, 
        m_center.X + m_shadeRadius, m_center.Y + m_shadeRadius);
      Rectangle dark_bounds = Rectangle.FromLTRB(
        m_center.X - 2 * m_shadeRadius, m_center.Y - 2 * m_shadeRadius, 
        m_center.X + 2 * m_shadeRadius, m_center.Y + 2 * m_shadeRadius);

      Color pattern_color = GH_Skin.canvas_back;
      if (GH_Skin.canvas_mono)
      {
        pattern_color = GH_Skin.canvas_mono_color;
      }

      Brush backdrop_brush = WheelBrush(Color.FromArgb(250, pattern_color), Color.FromArgb(0, pattern_color), 2 * m_shadeRadius);

      GraphicsPath backdrop_path = new GraphicsPath();
      backdrop_path.AddEllipse(inner_bounds);
      backdrop_path.AddEllipse(dark_bounds);

      graphics.FillPath(backdrop_brush, backdrop_path);

      backdrop_path.Dispose();
      backdrop_brush.Dispose();

      Pen backdrop_pen = new Pen(Color.FromArgb(20, Color.Black), 3.0f);
      graphics.DrawEllipse(backdrop_pen, inner_bounds);
      backdrop_pen.Dispose();
      
      GraphicsPath shade_path = new GraphicsPath();
      shade_path.AddEllipse(inner_bounds);
      shade_path.AddEllipse(light_bounds);

      Brush shade_brush = WheelBrush(Color.FromArgb(255, 50, 50, 50), Color.FromArgb(0, 50, 50, 50), m_shadeRadius);
      graphics.FillPath(shade_brush, shade_path);

      shade_brush.Dispose();
      shade_path.Dispose();
    }
    /// <summary>
    /// Draws eight dashed spokes at 45-degree steps, the same angles used by ButtonAngle, running
    /// from the hole edge out to the shade radius. Their brush fades them toward the ends.
    /// </summary>
    private void RenderWheelSpokes(Graphics graphics)
    {
      Rectangle shade_bounds = Rectangle.FromLTRB(
        m_center.X - m_shadeRadius, m_center.Y - m_shadeRadius, 
        m_center.X + m_shadeRadius, m_center.Y + m_shadeRadius);
      
      float[] dash_pattern = new float[] { 2, 2 };
      Brush line_brush = WheelBrush(Color.FromArgb(80, Color.Black), Color.FromArgb(0, Color.Black), m_shadeRadius);
      Pen line_pen = new Pen(line_brush, 1f);
      line_pen.DashPattern = dash_pattern;

      for (int i = 0; i <= 7; i++)
      {
        double f = Math.PI * 2 * (i / (double)8);
        
        double x1 = m_center.X + m_innerRadius * Math.Cos(f);
        double y1 = m_center.Y - m_innerRadius * Math.Sin(f);

        double x2 = m_center.X + m_shadeRadius * Math.Cos(f);
        double y2 = m_center.Y - m_shadeRadius * Math.Sin(f);
        
        graphics.DrawLine(line_pen,
          Convert.ToSingle(x1), Convert.ToSingle(y1), 
          Convert.ToSingle(x2), Convert.ToSingle(y2));
      }

      line_pen.Dispose();
      line_brush.Dispose();
    }
    /// <summary>
    /// Draws a top-lit highlight one pixel outside the hole, then a dark one-pixel rim on it.
    /// TileFlipXY lets the ring, which reaches past the gradient rectangle, get mirrored colours
    /// instead of a hard repeat seam.
    /// </summary>
    private void RenderWheelEdges(Graphics graphics)
    {
      Rectangle inner_bounds = Rectangle.FromLTRB(
        m_center.X - m_innerRadius, m_center.Y - m_innerRadius, 
        m_center.X + m_innerRadius, m_center.Y + m_innerRadius);

      GraphicsPath inner_path = new GraphicsPath();
      inner_path.AddEllipse(inner_bounds);

      LinearGradientBrush top_brush = new LinearGradientBrush(
        inner_bounds, 
        Color.FromArgb(150, Color.White), 
        Color.FromArgb(0, Color.White), 
        LinearGradientMode.Vertical);
      top_brush.WrapMode = WrapMode.TileFlipXY;

      Pen pen_inner_border = new Pen(top_brush, 2f);
      Rectangle inner_bounds_highlight = inner_bounds;
      inner_bounds_highlight.Inflate(1, 1);
      graphics.DrawEllipse(pen_inner_border, inner_bounds_highlight);

      pen_inner_border.Dispose();
      top_brush.Dispose();

      Pen pen_inner_shadow = new Pen(Color.FromArgb(200, Color.Black), 1.0f);
      graphics.DrawEllipse(pen_inner_shadow, inner_bounds);
      pen_inner_shadow.Dispose();
    }
    private void RenderWheelButtons(Graphics graphics)
    {
      for (int i = 1; i <= 13; i++)
      {
        WheelButtons button = (WheelButtons)i;
        RenderWheelButton(graphics, button);
      }
    }

    /// <summary>
    /// Buttons whose icon lookup fails are skipped. The active button gets a highlight box 2 pixels
    /// larger on each side, trimmed by one pixel in width and height, drawn under its icon.
    /// </summary>
    private void RenderWheelButton(Graphics graphics, WheelButtons button)
    {
      Rectangle bounds = ButtonArea(button);
      Bitmap icon = ButtonIcon(button);

      if (icon == null) return;

      if (ActiveButton == button)
      {
        Rectangle highlightBounds = bounds;
        highlightBounds.Inflate(2, 2);
        highlightBounds.Width--;
        highlightBounds.Height--;

        GH_GraphicsUtil.RenderHighlightBox(graphics, highlightBounds, 2);
      }

      GH_GraphicsUtil.RenderCenteredIcon(graphics, bounds, icon);
    }
    /// <summary>
    /// Builds a radial gradient centred on the wheel, from the inner colour at the centre to the
    /// outer colour at the given radius. The caller owns and disposes the returned brush.
    /// </summary>
    private Brush WheelBrush(Color inner, Color outer, int radius)
    {
      GraphicsPath path = new GraphicsPath();
      path.AddEllipse(Rectangle.FromLTRB(m_center.X - radius, m_center.Y - radius, m_center.X + radius, m_center.Y + radius));
      return new PathGradientBrush(path) { SurroundColors = new Color[] { outer }, CenterColor = inner, CenterPoint = m_center };
    }

    #endregion
  }
}
