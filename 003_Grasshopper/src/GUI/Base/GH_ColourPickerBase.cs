using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using Rhino.Geometry;
using Point = System.Drawing.Point;
using Matrix = System.Drawing.Drawing2D.Matrix;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Gradient;

namespace Grasshopper.GUI.Base
{
  /// <summary>
  /// Base class for creating color picker interfaces.
  /// </summary>
  public class GH_ColourPickerBase : IGH_ToolstripItemKeyHandler
  {
    /// <summary>
    /// Private fields
    /// </summary>
    private Rectangle m_bounds;
    private Padding m_padding = new Padding(5);
    private bool m_autosize = false;
    private bool m_draw_alpha = true;
    private bool m_draw_channels = true;
    private bool m_draw_background = true;

    private Color m_backcolour = SystemColors.Control;
    private Color m_basecolour = Color.White;
    private Point4d m_pickcolour = new Point4d(1.0, 1.0, 1.0, 1.0);

    private Font m_font;

    private bool m_hsv_mouseover;
    private bool m_rgb_mouseover;
    private bool m_src_mouseover;

    // Storage spaces for the current colour state.
    private GH_ColourSpace m_space;
    private GH_ColourCube m_cube;

    private GH_SliderBase[] m_sliders = new GH_SliderBase[4];
    private int m_mouse_drag;
    private SizeF m_mouse_offset;
    private bool m_mouse_moved;
    private Bitmap m_screen_thumb;
    private bool m_dropper_edge;

    /// <summary>
    /// Minimum width of the control.
    /// </summary>
    public const int MinWidth = 100;
    /// <summary>
    /// Standard distance between sliders and edges.
    /// </summary>
    public const int Spacing = 12;
    /// <summary>
    /// Height of each slider.
    /// </summary>
    public const int SliderSize = 20;
    /// <summary>
    /// Height of each icon.
    /// </summary>
    public const int SwatchSize = 24;

    /// <summary>
    /// Set up a colour picker structure, defaulting to the stored colour space.
    /// </summary>
    public GH_ColourPickerBase()
    {
      // Any failure while reading the stored preference falls back to a grey HSV picker, so the
      // control is always in a usable state.
      try
      {
        //
        // Set up the colour sliders.
        //
        for (int i = 0; i <= 3; i++)
        {
          m_sliders[i] = new GH_SliderBase();
          m_sliders[i].DrawControlBorder = true;
          m_sliders[i].DrawControlShadows = true;
          m_sliders[i].ShadowSize = new Padding(6, 6, 6, 6);
          m_sliders[i].Type = GH_SliderAccuracy.Integer;
          m_sliders[i].Minimum = 0;
          m_sliders[i].Maximum = 100;
          m_sliders[i].GripDisplay = GH_SliderGripDisplay.Numeric;
          m_sliders[i].RailDisplay = GH_SliderRailDisplay.None;
          m_sliders[i].TickDisplay = GH_SliderTickDisplay.None;
          m_sliders[i].Padding = new Padding(0);
        }

        // Each slider paints its own gradient background, which depends on the values of the other
        // channels.
        m_sliders[0].RenderDelegate_Background = RenderSlider0Background;
        m_sliders[1].RenderDelegate_Background = RenderSlider1Background;
        m_sliders[2].RenderDelegate_Background = RenderSlider2Background;
        m_sliders[3].RenderDelegate_Background = RenderSlider3Background;

        GH_ColourSpace defspace = GH_ColourSpace.HSV;
        string defmode = Instances.Settings.GetValue("ColourPicker.DefaultSpace", "HSV");
        // The stored preference is matched case-sensitively against the spellings listed; any
        // other string leaves HSV as the choice.
        switch (defmode)
        {
          case "RGB":
          case "RGBA":
          case "rgb":
          case "rgba":
          case "ARGB":
          case "argb":
            defspace = GH_ColourSpace.RGB;
            break;
        }

        SetupColourPicker(Color.Gray, Color.Gray, defspace);
      }
      catch (Exception)
      {
        SetupColourPicker(Color.Gray, Color.Gray, GH_ColourSpace.HSV);
      }

      // Handlers are attached only after the initial setup, so constructing the picker never
      // raises ColorChanged.
      m_sliders[0].ValueChanged += Slider0_ValueChanged;
      m_sliders[1].ValueChanged += Slider1_ValueChanged;
      m_sliders[2].ValueChanged += Slider2_ValueChanged;
      m_sliders[3].ValueChanged += Slider3_ValueChanged;
    }

    #region Member Properties
    /// <summary>
    /// Gets and sets the control's bounding box. This includes padding.
    /// </summary>
    [Category("Display")]
    public Rectangle Bounds
    {
      get
      {
        return m_bounds;
      }
      set
      {
        // An unchanged bounds value returns early to avoid rebuilding the slider layout and the
        // cube.
        if (m_bounds == value)
          return;

        m_bounds = value;
        AutoSizeUI();
      }
    }
    /// <summary>
    /// Gets and sets the control's inside margins.
    /// </summary>
    [Category("Display")]
    public Padding Padding
    {
      get { return m_padding; }
      set
      {
        m_padding = value;
        AutoSizeUI();
      }
    }

    /// <summary>
    /// Gets or sets whether the control should automatically resize itself. 
    /// AutoSize uses the Y-coordinate and Bounds.Width properties of the bounding 
    /// box.
    /// </summary>
    [Category("Display")]
    public bool AutoSize
    {
      get { return m_autosize; }
      set
      {
        m_autosize = value;
        AutoSizeUI();
      }
    }

    /// <summary>
    /// Gets or sets whether the colour channel sliders are drawn.
    /// </summary>
    [Category("Display")]
    public bool DrawChannelSliders
    {
      get { return m_draw_channels; }
      set
      {
        m_draw_channels = value;
        AutoSizeUI();
      }
    }

    /// <summary>
    /// Gets or sets whether the alpha slider is drawn.
    /// </summary>
    [Category("Display")]
    public bool DrawAlphaSlider
    {
      get { return m_draw_alpha; }
      set
      {
        m_draw_alpha = value;
        AutoSizeUI();
      }
    }

    /// <summary>
    /// Gets or sets if the control should draw its own background.
    /// </summary>
    [Category("Display")]
    public bool DrawBackground
    {
      get { return m_draw_background; }
      set { m_draw_background = value; }
    }
    /// <summary>
    /// Gets or sets the Background fill colour.
    /// </summary>
    public Color BackColour
    {
      get { return m_backcolour; }
      set { m_backcolour = value; }
    }

    /// <summary>
    /// Gets the current base colour.
    /// </summary>
    [Category("Colours")]
    public Color BaseColour
    {
      get { return m_basecolour; }
    }
    /// <summary>
    /// Gets the current pick colour.
    /// </summary>
    [Category("Colours")]
    public Color PickColour
    {
      get
      {
        switch (m_space)
        {
          case GH_ColourSpace.RGB:
            // Colour.FromArgb takes alpha first, so W (alpha) goes in front of X/Y/Z (R/G/B).
            return Color.FromArgb(
              GH_ColourCube.Clip(m_pickcolour.W * 255.0),
              GH_ColourCube.Clip(m_pickcolour.X * 255.0),
              GH_ColourCube.Clip(m_pickcolour.Y * 255.0),
              GH_ColourCube.Clip(m_pickcolour.Z * 255.0));
          case GH_ColourSpace.HSV:
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;

            // In HSV mode the colour is rebuilt from the slider positions rather than from
            // m_pickcolour, so the sliders and m_pickcolour have to be kept in step.
            HSV2RGB(m_sliders[0].NormalizedValue, m_sliders[1].NormalizedValue, m_sliders[2].NormalizedValue, ref red, ref green, ref blue);
            return Color.FromArgb(GH_ColourCube.Clip(255.0 * m_sliders[3].NormalizedValue),
                                  GH_ColourCube.Clip(255.0 * red),
                                  GH_ColourCube.Clip(255.0 * green),
                                  GH_ColourCube.Clip(255.0 * blue));
        }

        // Only reached when m_space is neither RGB nor HSV, which SetColourSpace rules out.
        return Color.Black;
      }
    }
    /// <summary>
    /// Gets the current colour space.
    /// </summary>
    public GH_ColourSpace ColourSpace
    {
      get { return m_space; }
    }

    /// <summary>
    /// Gets or sets the font used by this Colour Picker.
    /// </summary>
    public Font Font
    {
      get
      {
        if (m_font == null) { return GH_FontServer.Standard; }
        return m_font;
      }
      set
      {
        m_font = value;
        m_sliders[0].Font = value;
        m_sliders[1].Font = value;
        m_sliders[2].Font = value;
        m_sliders[3].Font = value;

        Invalidate();
      }
    }
    #endregion
    #region Init/Description Methods
    /// <summary>
    /// Given two colours and a colour space, initializes the control.
    /// </summary>
    /// <param name="col0">Colour to set as the Base colour.</param>
    /// <param name="col1">Colour to set as the initial colour.</param>
    /// <param name="space">Colour space to use.</param>
    public void SetupColourPicker(Color col0, Color col1, GH_ColourSpace space)
    {
      // Components are normalized to 0..1: X/Y/Z hold R/G/B or H/S/V depending on space, and W
      // always holds alpha.
      Point4d col1coords = new Point4d();

      switch (space)
      {
        case GH_ColourSpace.RGB:
          col1coords.X = col1.R / 255.0;
          col1coords.Y = col1.G / 255.0;
          col1coords.Z = col1.B / 255.0;
          col1coords.W = col1.A / 255.0;
          break;
        case GH_ColourSpace.HSV:
          double hue = 0.0;
          double sat = 0.0;
          double val = 0.0;

          RGB2HSV(col1.R / 255.0, col1.G / 255.0, col1.B / 255.0, ref hue, ref sat, ref val);

          col1coords.X = hue;
          col1coords.Y = sat;
          col1coords.Z = val;
          col1coords.W = col1.A / 255.0;
          break;
      }

      SetupColourPicker(col0, col1coords, space);
    }
    /// <summary>
    /// Given a base colour, a picker colour space and colour position, initializes the 
    /// control.
    /// </summary>
    /// <param name="col0">Colour to set as the Base colour.</param>
    /// <param name="col1">Colour to set as the initial colour.</param>
    /// <param name="space">Colour space to use.</param>
    public void SetupColourPicker(Color col0, Point4d col1, GH_ColourSpace space)
    {
      // The cube is dropped first so that it is rebuilt lazily from the new pick position and
      // space the next time Cube is read.
      m_cube = null;

      // The space has to be set before the normalized values are written, because it changes each
      // slider's Maximum (for example hue 0..360 against red 0..255).
      SetColourSpace(space);

      // Slider events are muted while values are pushed in. Otherwise every assignment would call
      // back into SliderN_ValueChanged, overwrite m_pickcolour one component at a time and raise
      // ColorChanged four times.
      m_sliders[0].RaiseEvents = false;
      m_sliders[1].RaiseEvents = false;
      m_sliders[2].RaiseEvents = false;
      m_sliders[3].RaiseEvents = false;

      m_sliders[0].NormalizedValue = col1.X;
      m_sliders[1].NormalizedValue = col1.Y;
      m_sliders[2].NormalizedValue = col1.Z;
      m_sliders[3].NormalizedValue = col1.W;

      m_sliders[0].RaiseEvents = true;
      m_sliders[1].RaiseEvents = true;
      m_sliders[2].RaiseEvents = true;
      m_sliders[3].RaiseEvents = true;

      m_basecolour = col0;
      m_pickcolour = col1;
    }

    /// <summary>
    /// Sets the Colour Space of this Control. This action will also recalculate the colour
    /// picker coordinates and respin the colour cube.
    /// </summary>
    /// <param name="space">Space to use.</param>
    private void SetColourSpace(GH_ColourSpace space)
    {
      // None is not a usable space; it falls back to HSV so the sliders and cube always have a
      // real space.
      if (space == GH_ColourSpace.None)
      {
        Tracing.Assert(new Guid("{8C77F144-3E3D-4618-AF6F-4D1D9A06B438}"), "GH_ColourSpace.None is not a valid value.");
        space = GH_ColourSpace.HSV;
      }

      // Returning early when the space is unchanged keeps the existing cube and slider masks.
      // Because m_space starts at its default value, the first call with that same value skips
      // setting up the masks and maximums.
      if (m_space == space) { return; }

      m_cube = null;
      m_space = space;

      switch (space)
      {
        case GH_ColourSpace.RGB:
          m_sliders[0].FormatMask = "R: {0}";
          m_sliders[1].FormatMask = "G: {0}";
          m_sliders[2].FormatMask = "B: {0}";
          m_sliders[3].FormatMask = "A: {0}";
          m_sliders[0].Maximum = 255;
          m_sliders[1].Maximum = 255;
          m_sliders[2].Maximum = 255;
          m_sliders[3].Maximum = 255;
          break;
        case GH_ColourSpace.HSV:
          m_sliders[0].FormatMask = "Hue: {0}°";
          m_sliders[1].FormatMask = "Sat: {0}";
          m_sliders[2].FormatMask = "Val: {0}";
          m_sliders[3].FormatMask = "A: {0}";
          m_sliders[0].Maximum = 360;
          m_sliders[1].Maximum = 100;
          m_sliders[2].Maximum = 100;
          m_sliders[3].Maximum = 255;
          break;
      }
    }

    /// <summary>
    /// Reacts to layout changes.
    /// </summary>
    private void AutoSizeUI()
    {
      // The width is clamped to 100, the value of MinWidth, because the cube is square with side
      // width minus padding and needs room to draw.
      m_bounds.Width = Math.Max(m_bounds.Width, 100);

      m_sliders[0].Bounds = ChannelBox0;
      m_sliders[1].Bounds = ChannelBox1;
      m_sliders[2].Bounds = ChannelBox2;
      m_sliders[3].Bounds = ChannelBox3;

      // The cube depends on ColourCubeBox, so it has to be rebuilt whenever bounds or padding
      // change.
      m_cube = new GH_ColourCube(ColourCubeBox, ColourSpace, m_pickcolour);

      if (!m_autosize)
        return;
    }
    #endregion
    #region Member Layouts
    private int X0 { get { return Bounds.Left + Padding.Left; } }
    private int X1 { get { return Bounds.Right - Padding.Right - 1; } }

    private int Y0 { get { return Bounds.Top + Padding.Top; } }
    /// <summary>
    /// The cube area is square, so its height equals the inner width. Sliders start Spacing pixels
    /// below it; e.g. bounds width 200 with padding 5 gives Y1 = top + 5 + 190 + 12.
    /// </summary>
    private int Y1 { get { return Y0 + (Bounds.Width - Padding.Horizontal) + Spacing; } }
    private int Y2
    {
      get
      {
        int n = 0;
        if (DrawAlphaSlider) { n += 1; }
        if (DrawChannelSliders) { n += 3; }

        // Each drawn slider takes SliderSize plus a 1-pixel gap, so with all four sliders shown:
        // Y2 = Y1 + 4*21 + 12.
        return Y1 + n * (SliderSize + 1) + Spacing;
      }
    }

    /// <summary>
    /// Gets the Base Colour swatch area in the UI.
    /// </summary>
    [Browsable(false)]
    public Rectangle BaseColourBox { get { return new Rectangle(X0, Y2, SwatchSize, SwatchSize); } }
    /// <summary>
    /// Gets the Pick Colour swatch area in the UI.
    /// </summary>
    [Browsable(false)]
    public Rectangle PickColourBox { get { Rectangle r = BaseColourBox; return new Rectangle(r.Right + 2, r.Y, SwatchSize, SwatchSize); } }
    /// <summary>
    /// Gets the area for the HSV Colour space button.
    /// </summary>
    [Browsable(false)]
    public Rectangle HSVSpaceBox { get { return new Rectangle(X1 - SwatchSize, Y2, SwatchSize, SwatchSize); } }
    /// <summary>
    /// Gets the area for the RGB Colour space button.
    /// </summary>
    [Browsable(false)]
    public Rectangle RGBSpaceBox { get { Rectangle r = HSVSpaceBox; return new Rectangle(r.X - SwatchSize - 2, r.Y, SwatchSize, SwatchSize); } }
    /// <summary>
    /// Gets the area for the sample colours from canvas button.
    /// </summary>
    public Rectangle SRCSpaceBox { get { Rectangle r = RGBSpaceBox; return new Rectangle(r.X - SwatchSize - 2, r.Y, SwatchSize, SwatchSize); } }
    /// <summary>
    /// Gets the area for the dropper preview window.
    /// </summary>
    public Rectangle DropperPreviewBox
    {
      // The dropper preview is a square three quarters of the cube's front width, anchored at
      // corners of the cube's outline.
      get { return new Rectangle(Cube.C0.X, Cube.C7.Y, Convert.ToInt32(0.75 * (Cube.C3.X - Cube.C0.X)), Convert.ToInt32(0.75 * (Cube.C3.X - Cube.C0.X))); }
    }

    /// <summary>
    /// Gets the ColourCube area in the UI.
    /// </summary>
    [Browsable(false)]
    public Rectangle ColourCubeBox { get { int seg = Bounds.Width - Padding.Horizontal - 1; return new Rectangle(X0, Y0, seg, seg); } }
    /// <summary>
    /// Storage for the colour cube.
    /// </summary>
    [Browsable(false)]
    public GH_ColourCube Cube
    {
      get
      {
        if (m_cube == null) { m_cube = new GH_ColourCube(ColourCubeBox, ColourSpace, m_pickcolour); }
        return m_cube;
      }
    }

    /// <summary>
    /// Gets the UI layout for the first channel box.
    /// </summary>
    [Browsable(false)]
    public Rectangle ChannelBox0 { get { return new Rectangle(X0, Y1, Bounds.Width - Padding.Horizontal, SliderSize); } }
    /// <summary>
    /// Gets the UI layout for the second channel box.
    /// </summary>
    [Browsable(false)]
    public Rectangle ChannelBox1 { get { return new Rectangle(X0, Y1 + (SliderSize + 1), Bounds.Width - Padding.Horizontal, SliderSize); } }
    /// <summary>
    /// Gets the UI layout for the third channel box.
    /// </summary>
    [Browsable(false)]
    public Rectangle ChannelBox2 { get { return new Rectangle(X0, Y1 + (SliderSize * 2 + 2), Bounds.Width - Padding.Horizontal, SliderSize); } }
    /// <summary>
    /// Gets the UI layout for the fourth channel box.
    /// </summary>
    [Browsable(false)]
    public Rectangle ChannelBox3
    {
      get
      {
        if (DrawChannelSliders)
        {
          // When the RGB/HSV sliders are hidden, the alpha slider moves up into the first slot, so
          // Y2's count of visible sliders stays consistent.
          return new Rectangle(X0, Y1 + (SliderSize * 3 + 3), Bounds.Width - Padding.Horizontal, SliderSize);
        }
        else
        {
          return ChannelBox0;
        }
      }
    }

    /// <summary>
    /// Gets the control's desired height. This can be called after resizing operations
    /// in order to resize the Control so that it's height is exactly the desired distance.
    /// </summary>
    public int DesiredHeight
    {
      get { return BaseColourBox.Bottom + Padding.Bottom; }
    }
    #endregion

    #region Events and Invalidation
    /// <summary>
    /// Delegate for the Invalidated event.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void InvalidatedEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Event fired when a colour picker event attempts to trigger a redraw operation. By
    /// design, the parent of the Colour Picker is the entity most likely in this case
    /// to designate the redraw operation.
    /// </summary>
    public event InvalidatedEventHandler Invalidated;
    /// <summary>
    /// Forces the control to redraw.
    /// </summary>
    public void Invalidate()
    {
      if (Invalidated != null) { Invalidated(this, new System.EventArgs()); }
    }

    /// <summary>
    /// Delegate for the ColorChanged event.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void ColorChangedEventHandler(object sender, GH_ColourPickerEventArgs e);
    /// <summary>
    /// Event fired when the colour picker's pick colour is changed.
    /// </summary>
    public event ColorChangedEventHandler ColorChanged;
    /// <summary>
    /// Raises the ColorChanged event.
    /// </summary>
    /// <param name="intermediate">True if the event is intermediary, false if the event signals a
    /// finalized colour change.</param>
    public void OnColorChanged(bool intermediate)
    {
      // Any colour change makes the cube stale; it is rebuilt on the next Cube access.
      m_cube = null;
      if (ColorChanged != null) { ColorChanged(this, new GH_ColourPickerEventArgs(this, this.PickColour, this.BaseColour, intermediate)); }
    }
    #endregion
    #region Mouse Behaviour
    /// <summary>
    /// Performs mouse detection and reaction during mouse down actions.
    /// </summary>
    /// <param name="args">Mouse arguments.</param>
    /// <param name="pt">Mouse cursor in canvas coordinates.</param>
    /// <returns>True if this object was captured and no further mouse events should be forwarded.</returns>
    public bool MouseDown(MouseEventArgs args, PointF pt)
    {
      // m_mouse_drag records which part holds the mouse: 0 none, 1 cube slice, 2 cube rail grip, 3
      // eyedropper, and 10–13 sliders 0–3.
      m_mouse_drag = 0;
      m_mouse_moved = false;

      if (DrawChannelSliders)
      {
        if (((RectangleF)m_sliders[0].Bounds).Contains(pt))
        {
          if (!m_sliders[0].MouseDown(args, pt)) { return false; }
          m_mouse_drag = 10;
          return true;
        }

        if (((RectangleF)m_sliders[1].Bounds).Contains(pt))
        {
          if (!m_sliders[1].MouseDown(args, pt)) { return false; }
          m_mouse_drag = 11;
          return true;
        }

        if (((RectangleF)m_sliders[2].Bounds).Contains(pt))
        {
          if (!m_sliders[2].MouseDown(args, pt)) { return false; }
          m_mouse_drag = 12;
          return true;
        }
      }

      if (DrawAlphaSlider)
      {
        if (((RectangleF)m_sliders[3].Bounds).Contains(pt))
        {
          if (!m_sliders[3].MouseDown(args, pt)) { return false; }
          m_mouse_drag = 13;
          return true;
        }
      }

      if (args.Button == MouseButtons.Left)
      {
        if (((RectangleF)SRCSpaceBox).Contains(pt))
        {
          m_mouse_drag = 3;
          return true;
        }

        // Hit testing goes grip, then pivot, then slice, so the handles win over the slice area
        // they sit on.
        if (((RectangleF)Cube.Grip).Contains(pt))
        {
          // The offset keeps the handle fixed under the cursor where it was first grabbed, rather
          // than snapping its centre to the cursor.
          m_mouse_offset = new SizeF(Cube.Grip.X - pt.X, Cube.Grip.Y - pt.Y);
          m_mouse_drag = 2;
          return true;
        }
        // This is a 17×17 hit box centred on the pivot, giving the small pivot handle an easier
        // target.
        if ((new RectangleF(Cube.Pivot.X - 8, Cube.Pivot.Y - 8, 17, 17)).Contains(pt))
        {
          m_mouse_offset = new SizeF(Cube.Pivot.X - pt.X, Cube.Pivot.Y - pt.Y);
          m_mouse_drag = 1;
          return true;
        }

        if (((RectangleF)Cube.Slice).Contains(pt))
        {
          m_mouse_offset = new SizeF(0, 0);
          m_mouse_drag = 1;

          // Clicking on the slice jumps straight to that colour and keeps drag mode 1, so the
          // colour follows the mouse until release.
          Point4d col = Cube.ColorAtSlice(pt);
          SetupColourPicker(BaseColour, col, ColourSpace);

          OnColorChanged(false);
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Performs mouse detection and reaction during mouse move actions.
    /// </summary>
    /// <param name="args">Mouse arguments.</param>
    /// <param name="pt">Mouse cursor in canvas coordinates.</param>
    /// <returns>True if this object was captured and no further mouse events should be forwarded.</returns>
    public bool MouseMove(MouseEventArgs args, PointF pt)
    {
      switch (m_mouse_drag)
      {
        case 1:
          m_mouse_moved = true;
          Point4d cpix = Cube.ColorAtSlice(pt + m_mouse_offset);
          SetupColourPicker(BaseColour, cpix, ColourSpace);

          OnColorChanged(true);
          return true;
        case 2:
          m_mouse_moved = true;
          Point4d vpix = Cube.ColorAtRail(pt + m_mouse_offset);
          SetupColourPicker(BaseColour, vpix, ColourSpace);

          OnColorChanged(true);
          return true;
        case 3:
          // The eyedropper cursor is set only on the first move of a drag, not on every event.
          if (!m_mouse_moved) { Cursor.Current = Instances.CursorServer.Cursor("GH_EyeDropper"); }

          m_mouse_moved = true;

          // A fresh screen capture is taken on every move, so the previous bitmap is disposed
          // first to avoid leaking GDI handles.
          if (m_screen_thumb != null)
          {
            m_screen_thumb.Dispose();
            m_screen_thumb = null;
          }

          Rectangle thumb = DropperPreviewBox;
          // Half-size capture drawn into the full preview box gives a 2× nearest-neighbour
          // magnification.
          int thumb_width = thumb.Width / 2;
          int thumb_height = thumb.Height / 2;

          m_screen_thumb = new Bitmap(thumb_width, thumb_height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
          Graphics thumb_graphics = Graphics.FromImage(m_screen_thumb);
          thumb_graphics.CopyFromScreen(Cursor.Position.X - (thumb_width / 2), Cursor.Position.Y - (thumb_height / 2), 0, 0,
            new Size(thumb_width, thumb_height));

          // The screen has no useful alpha, so the picked colour keeps the alpha slider's current
          // value.
          int average_alpha = GH_ColourCube.Clip(m_sliders[3].NormalizedValue * 255);
          // Only the single centre pixel is sampled, even though the variable name suggests an
          // average.
          Color average_col = m_screen_thumb.GetPixel(thumb_width / 2, thumb_height / 2);
          Color pixel = Color.FromArgb(
            average_alpha,
            average_col.R,
            average_col.G,
            average_col.B);

          SetupColourPicker(BaseColour, pixel, ColourSpace);
          OnColorChanged(true);
          return true;
        case 10:
          m_mouse_moved = true;
          return m_sliders[0].MouseMove(args, pt);
        case 11:
          m_mouse_moved = true;
          return m_sliders[1].MouseMove(args, pt);
        case 12:
          m_mouse_moved = true;
          return m_sliders[2].MouseMove(args, pt);
        case 13:
          m_mouse_moved = true;
          return m_sliders[3].MouseMove(args, pt);
        default:
          // While nothing is dragging, only the hover highlight of the eyedropper button is
          // tracked, and a redraw is requested only when that state flips.
          if (SRCSpaceBox.Contains(Convert.ToInt32(pt.X), Convert.ToInt32(pt.Y)))
          {
            if (!m_dropper_edge)
            {
              m_dropper_edge = true;
              Invalidate();
            }
          }
          else
          {
            if (m_dropper_edge)
            {
              m_dropper_edge = false;
              Invalidate();
            }
          }
          return false;
      }
    }
    /// <summary>
    /// Performs mouse detection and reaction during mouse up actions.
    /// </summary>
    /// <param name="args">Mouse arguments.</param>
    /// <param name="pt">Mouse cursor in canvas coordinates.</param>
    /// <returns>True if this object was captured and no further mouse events should be forwarded.</returns>
    public bool MouseUp(MouseEventArgs args, PointF pt)
    {
      switch (m_mouse_drag)
      {
        // Nothing was captured on mouse-down, so the release is passed on to others.
        case 0:
          m_mouse_moved = false;
          return false;
        case 3:
          if (m_screen_thumb != null)
          {
            m_screen_thumb.Dispose();
            m_screen_thumb = null;
            Invalidate();
          }
          goto default;
        case 10:
          m_sliders[0].MouseUp(args, pt);
          goto default;
        case 11:
          m_sliders[1].MouseUp(args, pt);
          goto default;
        case 12:
          m_sliders[2].MouseUp(args, pt);
          goto default;
        case 13:
          m_sliders[3].MouseUp(args, pt);
          goto default;
        default:
          // Moves only raise intermediate changes; the final, non-intermediate event is sent once,
          // on release, and only if something actually moved.
          if (m_mouse_moved)
          {
            m_mouse_moved = false;
            OnColorChanged(false);
          }
          m_mouse_drag = 0;
          return true;
      }
    }
    /// <summary>
    /// Performs mouse detection and reaction during mouse single click actions.
    /// </summary>
    /// <param name="args">Mouse arguments.</param>
    /// <param name="pt">Mouse cursor in canvas coordinates.</param>
    /// <returns>True if this object was captured and no further mouse events should be forwarded.</returns>
    public bool MouseClick(MouseEventArgs args, PointF pt)
    {
      if (args.Button == MouseButtons.Left)
      {
        if (((RectangleF)BaseColourBox).Contains(pt))
        {
          // Clicking the base swatch resets the pick colour back to the base colour.
          SetupColourPicker(BaseColour, BaseColour, ColourSpace);
          OnColorChanged(false);
          return true;
        }

        if (((RectangleF)HSVSpaceBox).Contains(pt))
        {
          // The chosen space is saved so that newly constructed pickers open in it.
          Instances.Settings.SetValue("ColourPicker.DefaultSpace", "HSV");
          // PickColour is read before the space switches, so the current colour is carried over
          // into the new space's coordinates.
          SetupColourPicker(BaseColour, PickColour, GH_ColourSpace.HSV);
          OnColorChanged(false);

          return true;
        }
        if (((RectangleF)RGBSpaceBox).Contains(pt))
        {
          Instances.Settings.SetValue("ColourPicker.DefaultSpace", "RGB");
          SetupColourPicker(BaseColour, PickColour, GH_ColourSpace.RGB);
          OnColorChanged(false);

          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Performs mouse detection and reaction during mouse double-click actions.
    /// </summary>
    /// <param name="args">Mouse arguments.</param>
    /// <param name="pt">Mouse cursor in canvas coordinates.</param>
    /// <param name="owner">Parent control above which to align the text box.</param>
    /// <param name="transform">Canvas transform matrix.</param>
    /// <returns>True if this object was captured and no further mouse events should be forwarded.</returns>
    public bool MouseDoubleClick(MouseEventArgs args, PointF pt, Control owner, Matrix transform)
    {
      if (args.Button == MouseButtons.Left)
      {
        if (DrawChannelSliders)
        {
          if (((RectangleF)m_sliders[0].Bounds).Contains(pt))
          {
            m_sliders[0].ShowTextInputBox(owner, false, transform);
            return true;
          }
          if (((RectangleF)m_sliders[1].Bounds).Contains(pt))
          {
            m_sliders[1].ShowTextInputBox(owner, false, transform);
            return true;
          }
          if (((RectangleF)m_sliders[2].Bounds).Contains(pt))
          {
            m_sliders[2].ShowTextInputBox(owner, false, transform);
            return true;
          }
        }
        if (DrawAlphaSlider)
        {
          if (((RectangleF)m_sliders[3].Bounds).Contains(pt))
          {
            m_sliders[3].ShowTextInputBox(owner, false, transform);
            return true;
          }
        }
      }

      return false;
    }
    #endregion
    #region Slider events

    private void Slider0_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      // Each slider writes its own normalized component. With events muted inside
      // SetupColourPicker, this runs only for user edits.
      m_pickcolour.X = e.Slider.NormalizedValue;
      OnColorChanged(e.Intermediate);
    }
    private void Slider1_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      m_pickcolour.Y = e.Slider.NormalizedValue;
      OnColorChanged(e.Intermediate);
    }
    private void Slider2_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      m_pickcolour.Z = e.Slider.NormalizedValue;
      OnColorChanged(e.Intermediate);
    }
    private void Slider3_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      m_pickcolour.W = e.Slider.NormalizedValue;
      OnColorChanged(e.Intermediate);
    }
    #endregion
    #region Key Handling
    /// <summary>
    /// Gets whether the object is in keyboard input mode. This will be true if
    /// any of the sliders are in keyboard input mode.
    /// </summary>
    public bool IsTextInput
    {
      get
      {
        foreach (GH_SliderBase slider in m_sliders)
        {
          if (slider.IsTextInput) { return true; }
        }
        return false;
      }
    }
    /// <summary>
    /// Called when this object is in keyboard edit mode and the user presses
    /// the return key.
    /// </summary>
    /// <returns>Specifies how the toolstrip should react to the keypress.</returns>
    public GH_ToolstripItemKeyHandlerResult RespondToEnter()
    {
      foreach (GH_SliderBase slider in m_sliders)
      {
        GH_ToolstripItemKeyHandlerResult result = slider.RespondToEnter();

        // The first slider that claims Enter decides the result; the rest are not asked.
        if (result == GH_ToolstripItemKeyHandlerResult.CloseMenu)
        {
          return result;
        }
        if (result == GH_ToolstripItemKeyHandlerResult.MaintainMenu)
        {
          return result;
        }
      }

      return GH_ToolstripItemKeyHandlerResult.Ignored;
    }
    /// <summary>
    /// Called when this object is in keyboard edit mode and the user presses esc.
    /// </summary>
    /// <returns>Specifies how the toolstrip should react to the keypress.</returns>
    public GH_ToolstripItemKeyHandlerResult RespondToEscape()
    {
      foreach (GH_SliderBase slider in m_sliders)
      {
        GH_ToolstripItemKeyHandlerResult result = slider.RespondToEscape();

        if (result == GH_ToolstripItemKeyHandlerResult.CloseMenu)
        {
          return result;
        }
        if (result == GH_ToolstripItemKeyHandlerResult.MaintainMenu)
        {
          return result;
        }
      }

      return GH_ToolstripItemKeyHandlerResult.Ignored;
    }
    #endregion
    #region Rendering

    private static Bitmap static_RenderColourSpaces_s_rgb_icon = Grasshopper.Resources.Res_GUI.Colour_Mode_RGB_20x20;
    private static Bitmap static_RenderColourSpaces_s_hsv_icon = Grasshopper.Resources.Res_GUI.Colour_Mode_HSV_20x20;
    private static Bitmap static_RenderColourSpaces_s_src_icon = Grasshopper.Resources.Res_GUI.Colour_Mode_SRC_20x20;

    /// <summary>
    /// Renders the complete UI element.
    /// </summary>
    /// <param name="G">Canvas to use as the renderer.</param>
    public void Render(Graphics G)
    {
      // Rendering is skipped for degenerate bounds, since layout sizes would go to zero or
      // negative.
      if (m_bounds.Height < 2) { return; }
      if (m_bounds.Width < 2) { return; }

      // The draw order puts the dropper preview under the cube and the sliders on top.
      RenderBackGround(G);
      RenderDropperPreview(G);

      Cube.RenderAll(G);
      RenderColourSwatches(G);
      RenderColourSpaces(G);
      RenderChannels(G);
    }
    /// <summary>
    /// Renders the background of the complete UI element.
    /// </summary>
    /// <param name="G">Canvas to use as the renderer.</param>
    private void RenderBackGround(Graphics G)
    {
      if (m_draw_background)
      {
        SolidBrush back_brush = new SolidBrush(m_backcolour);
        G.FillRectangle(back_brush, m_bounds);
        back_brush.Dispose();
      }
    }

    /// <summary>
    /// Renders the preview of values picked by the dropper tool.
    /// </summary>
    /// <param name="G">Canvas to use as the renderer.</param>
    private void RenderDropperPreview(Graphics G)
    {
      if (m_screen_thumb == null) { return; }

      Rectangle bounds = DropperPreviewBox;

      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      G.SmoothingMode = SmoothingMode.None;

      G.DrawImage(m_screen_thumb, bounds);

      // DrawRectangle strokes one pixel beyond width and height, so both shrink by 1 to keep the
      // frame inside the preview.
      bounds.Width--;
      bounds.Height--;
      G.DrawRectangle(Pens.Black, bounds);

      int cx = bounds.X + (bounds.Width / 2);
      int cy = bounds.Y + (bounds.Height / 2);
      // The crosshair contrasts with the picked colour: white on dark, black on light.
      if (PickColour.GetBrightness() < 0.5)
      {
        G.DrawLine(Pens.White, cx - 2, cy, cx + 2, cy);
        G.DrawLine(Pens.White, cx, cy - 2, cx, cy + 2);
      }
      else
      {
        G.DrawLine(Pens.Black, cx - 2, cy, cx + 2, cy);
        G.DrawLine(Pens.Black, cx, cy - 2, cx, cy + 2);
      }
    }

    /// <summary>
    /// Renders the colour swatches in the two colour boxes.
    /// </summary>
    /// <param name="G">Canvas to use as the renderer.</param>
    private void RenderColourSwatches(Graphics G)
    {
      GH_GraphicsUtil.RenderColourIcon(G, BaseColourBox, BaseColour);
      GH_GraphicsUtil.RenderColourIcon(G, PickColourBox, PickColour);
    }
    /// <summary>
    /// Renders the colour space buttons.
    /// </summary>
    /// <param name="G">Canvas to use as the renderer.</param>
    private void RenderColourSpaces(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.None;
      G.InterpolationMode = InterpolationMode.NearestNeighbor;

      SolidBrush high_brush = new SolidBrush(Color.FromArgb(150, 120, 120, 220));
      Pen high_pen = new Pen(Color.FromArgb(50, 50, 150));

      switch (ColourSpace)
      {
        case GH_ColourSpace.RGB:
          G.FillRectangle(high_brush, RGBSpaceBox);
          G.DrawRectangle(high_pen, RGBSpaceBox);
          break;
        case GH_ColourSpace.HSV:
          G.FillRectangle(high_brush, HSVSpaceBox);
          G.DrawRectangle(high_pen, HSVSpaceBox);
          break;
      }

      if (m_dropper_edge) { G.DrawRectangle(high_pen, SRCSpaceBox); }

      high_brush.Dispose();
      high_pen.Dispose();

      GH_GraphicsUtil.RenderCenteredIcon(G, RGBSpaceBox, static_RenderColourSpaces_s_rgb_icon);
      GH_GraphicsUtil.RenderCenteredIcon(G, HSVSpaceBox, static_RenderColourSpaces_s_hsv_icon);
      GH_GraphicsUtil.RenderCenteredIcon(G, SRCSpaceBox, static_RenderColourSpaces_s_src_icon);
    }
    /// <summary>
    /// Renders all channel sliders.
    /// </summary>
    /// <param name="G">Canvas to use as the renderer.</param>
    private void RenderChannels(Graphics G)
    {
      if (DrawChannelSliders)
      {
        m_sliders[0].Render(G);
        m_sliders[1].Render(G);
        m_sliders[2].Render(G);
      }
      if (DrawAlphaSlider)
      {
        m_sliders[3].Render(G);
      }
    }

    private void RenderSlider0Background(GH_SliderBase slider, Graphics graphics)
    {
      switch (ColourSpace)
      {
        case GH_ColourSpace.RGB:
          int g = GH_ColourCube.Clip(255.0 * m_sliders[1].NormalizedValue);
          int b = GH_ColourCube.Clip(255.0 * m_sliders[2].NormalizedValue);

          RenderSliderGradient(slider, graphics, Color.FromArgb(0, g, b), Color.FromArgb(255, g, b));
          break;
        case GH_ColourSpace.HSV:
          GH_Gradient gradient = new GH_Gradient();
          // Hue wraps through several colours, so the gradient is sampled at 11 stops (every 36°)
          // instead of a two-colour blend.
          for (int i = 0; i <= 10; i++)
          {
            double cr = 0.0; double cg = 0.0; double cb = 0.0;
            HSV2RGB(i / 10.0, m_sliders[1].NormalizedValue, m_sliders[2].NormalizedValue, ref cr, ref cg, ref cb);

            gradient.AddGrip(i / 10.0, GH_ColourCube.Clip(cr, cg, cb));
          }
          gradient.Render_Gradient(graphics, slider.Bounds);

          break;
      }
    }
    private void RenderSlider1Background(GH_SliderBase slider, Graphics G)
    {
      switch (ColourSpace)
      {
        case GH_ColourSpace.RGB:
          int r = GH_ColourCube.Clip(255.0 * m_sliders[0].NormalizedValue);
          int b = GH_ColourCube.Clip(255.0 * m_sliders[2].NormalizedValue);

          RenderSliderGradient(slider, G, Color.FromArgb(r, 0, b), Color.FromArgb(r, 255, b));
          break;
        case GH_ColourSpace.HSV:
          double r0 = 0.0; double g0 = 0.0; double b0 = 0.0;
          double r1 = 0.0; double g1 = 0.0; double b1 = 0.0;

          HSV2RGB(m_sliders[0].NormalizedValue, 0.0, m_sliders[2].NormalizedValue, ref r0, ref g0, ref b0);
          HSV2RGB(m_sliders[0].NormalizedValue, 1.0, m_sliders[2].NormalizedValue, ref r1, ref g1, ref b1);

          RenderSliderGradient(slider, G, GH_ColourCube.Clip(r0, g0, b0), GH_ColourCube.Clip(r1, g1, b1));
          break;
      }
    }
    private void RenderSlider2Background(GH_SliderBase slider, Graphics G)
    {
      switch (ColourSpace)
      {
        case GH_ColourSpace.RGB:
          int r = GH_ColourCube.Clip(255.0 * m_sliders[0].NormalizedValue);
          int g = GH_ColourCube.Clip(255.0 * m_sliders[1].NormalizedValue);

          RenderSliderGradient(slider, G, Color.FromArgb(r, g, 0), Color.FromArgb(r, g, 255));
          break;
        case GH_ColourSpace.HSV:
          double r0 = 0.0; double g0 = 0.0; double b0 = 0.0;
          double r1 = 0.0; double g1 = 0.0; double b1 = 0.0;

          HSV2RGB(m_sliders[0].NormalizedValue, m_sliders[1].NormalizedValue, 0.0, ref r0, ref g0, ref b0);
          HSV2RGB(m_sliders[0].NormalizedValue, m_sliders[1].NormalizedValue, 1.0, ref r1, ref g1, ref b1);

          RenderSliderGradient(slider, G, GH_ColourCube.Clip(r0, g0, b0), GH_ColourCube.Clip(r1, g1, b1));
          break;
      }
    }
    private void RenderSlider3Background(GH_SliderBase slider, Graphics G)
    {
      // The checkerboard origin is anchored to the slider so the pattern does not shift as the
      // slider moves.
      G.RenderingOrigin = slider.Bounds.Location;
      HatchBrush htch = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.LightGray);
      G.FillRectangle(htch, slider.Bounds);
      htch.Dispose();

      // The alpha gradient fades BackColour from transparent to opaque over the checkerboard.
      RenderSliderGradient(slider, G, Color.FromArgb(0, BackColour), Color.FromArgb(255, BackColour));
    }
    private void RenderSliderGradient(GH_SliderBase slider, Graphics G, Color A, Color B)
    {
      LinearGradientBrush brush = new LinearGradientBrush(slider.Bounds, A, B, LinearGradientMode.Horizontal);
      G.FillRectangle(brush, slider.Bounds);
      brush.Dispose();
    }
    #endregion
    #region Color Space Conversions
    /// <summary>
    /// Inputs must be in 0..1. The outputs are hue, saturation and value, all in 0..1, which
    /// matches the slider NormalizedValue range used everywhere else.
    /// </summary>
    private bool RGB2HSV(double red, double green, double blue, ref double hue, ref double sat, ref double lum)
    {
      double min = Lowest(red, green, blue);
      double max = Highest(red, green, blue);
      double del = 0.0;

      // In this code "lum" is the HSV value, that is the largest channel, not a lightness average.
      lum = max;
      del = max - min;

      // Black (max 0) would divide by zero in del/max, so it returns early with hue and saturation
      // both 0. The return value of false is not read by any caller shown here.
      if ((max == 0.0) || (min == 1.0))
      {
        // R=G=B=0, i.e. Black    (or white)
        sat = 0.0;
        hue = 0.0;
        return false;
      }

      // Grey has del 0 and would divide by zero in the hue formulas, so hue and saturation are
      // pinned to 0.
      if (del == 0.0)
      {
        // R=G=B, i.e. Gray
        sat = 0.0;
        hue = 0.0;
        return false;
      }

      sat = (del / max);

      if (red == max)
      {
        hue = (green - blue) / del;
      }
      else
      {
        if (green == max)
        {
          hue = 2.0 + (((blue - red) / del));
        }
        else
        {
          hue = 4.0 + (((red - green) / del));
        }
      }

      // The raw hue lies in -1..5 in units of 60°. Dividing by 6 maps it to a fraction of a full
      // turn, and negatives wrap to the top; e.g. pure magenta (1,0,1) gives -1/6, which becomes
      // 5/6.
      hue = hue / 6.0;
      if (hue < 0.0)
      {
        hue = hue + 1.0;
      }

      return true;
    }
    private bool HSV2RGB(double hue, double sat, double lum, ref double red, ref double green, ref double blue)
    {
      int ihue = 0;
      double f = 0.0;
      double p = 0.0;
      double q = 0.0;
      double t = 0.0;

      // With zero saturation the hue has no effect and every channel equals the value, so the
      // sector maths is skipped.
      if (sat == 0)
      {
        red = lum;
        green = lum;
        blue = lum;
        return true;
      }
      else
      {
        // A hue of exactly 1.0 would land in sector 6; it wraps to 0 instead, because 360° and 0°
        // are the same red.
        if (hue >= 1.0)
          hue = 0.0;

        // Hue is normalized to 0..1, so hue*6 picks one of six 60° sectors (0..5) and f is the
        // position inside that sector; e.g. hue 0.25 gives sector 1 and f 0.5.
        ihue = Convert.ToInt32(Math.Floor(hue * 6.0));
        f = hue * 6.0 - ihue;
        p = lum * (1.0 - sat);
        q = lum * (1.0 - sat * f);
        t = lum * (1.0 - sat * (1 - f));

        switch (ihue)
        {
          case 0: red = lum; green = t; blue = p; break;
          case 1: red = q; green = lum; blue = p; break;
          case 2: red = p; green = lum; blue = t; break;
          case 3: red = p; green = q; blue = lum; break;
          case 4: red = t; green = p; blue = lum; break;
          // Sector 5 is the only value left once hue is below 1.0, so default covers it and also
          // stops the out parameters from staying unassigned.
          default: red = lum; green = p; blue = q; break;
        }

        return true;
      }

    }

    private double Lowest(double A, double B, double C)
    {
      return Math.Min(A, Math.Min(B, C));
    }
    private double Highest(double A, double B, double C)
    {
      return Math.Max(A, Math.Max(B, C));
    }
    #endregion
  }
}
