/*
 * A number parameter draws a histogram of the numbers it collects. When data arrives,
 * OnVolatileDataCollected sorts the finite, valid values into BarCount equal-width bars between
 * their minimum and maximum. It counts the values in each bar, records the tallest bar, and scales
 * every bar's height relative to it. The attributes class reads those bars when rendering. It
 * draws a capsule, fills a graph area, and draws dashed percent lines picked from a fixed ladder
 * of scales. It then draws the bars as one stepped outline. The bar count and colour are set
 * through the context menu and stored by Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using GH_IO;
using GH_IO.Types;

using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Component Attributes for the GH_BarGraph class.
  /// </summary>
  public class GH_BarGraphAttributes : GH_ResizableAttributes<GH_BarGraph>
  {
    /// <summary>
    /// Create new BarGraph Attributes.
    /// </summary>
    public GH_BarGraphAttributes(GH_BarGraph owner) : base(owner)
    {
      // This is only the starting size; Layout then moves the box to the pivot and enforces
      // MinimumSize.
      this.Bounds = new Rectangle(0, 0, 150, 150);
    }
    public override string PathName
    {
      get
      {
        return "BarGraph";
      }
    }
    /// <summary>
    /// The current size is kept and only the position follows the pivot; a 30x80 box is widened to
    /// 50x80 by the 50x50 minimum.
    /// </summary>
    protected override void Layout()
    {
      RectangleF outline = GH_Convert.ToRectangle(Bounds);
      outline.Location = this.Pivot;

      if (outline.Width < this.MinimumSize.Width) { outline.Width = this.MinimumSize.Width; }
      if (outline.Height < this.MinimumSize.Height) { outline.Height = this.MinimumSize.Height; }

      this.Bounds = outline;
    }

    /// <summary>
    /// The 6 pixel inset equals the SizingBorders padding below.
    /// </summary>
    private RectangleF GraphBounds
    {
      get
      {
        RectangleF graph_bounds = this.Bounds;
        graph_bounds.Inflate(-6f, -6f);
        return graph_bounds;
      }
    }
    protected override Size MinimumSize
    {
      get
      {
        return new Size(50, 50);
      }
    }
    protected override Padding SizingBorders
    {
      get
      {
        return new Padding(6);
      }
    }

    /// <summary>
    /// The graph counts as simple when either side of the object is under 100 pixels. In that case
    /// no margins are reserved and no labels are drawn.
    /// </summary>
    private bool DrawSimpleGraph()
    {
      if (this.Bounds.Width < 100) { return true; }
      if (this.Bounds.Height < 100) { return true; }
      return false;
    }

    /// <summary>
    /// In full mode, 24 pixels are kept on the left for percent labels, 5 above, and 20 below for
    /// the minimum and maximum labels. For example, (10,10,138,138) becomes (34,15,114,113).
    /// </summary>
    private Rectangle GraphRectangle(Rectangle @base)
    {
      if (DrawSimpleGraph()) { return @base; }

      @base.Width -= 24;
      @base.X += 24;
      @base.Height -= 25;
      @base.Y += 5;

      return @base;
    }

    /// <summary>
    /// The tallest bar's count is divided by VolatileDataCount to give a fraction, and factor then
    /// maps that fraction onto the top of the chosen ladder. For example, 23 of 100 gives 0.23.
    /// That picks the ladder topping out at 0.25, so factor is 0.92. When there is no bar or no
    /// data, the method returns null and sets factor to 1, and Render then skips the lines and
    /// bars.
    /// </summary>
    private double[] SolveScaleSeries(Rectangle rec, ref double factor)
    {
      int maxindex = this.Owner.MaxBarIndex;
      if (maxindex < 0) { factor = 1.0; return null; }

      int nvalid = this.Owner.VolatileDataCount;
      if (nvalid <= 0) { factor = 1.0; return null; }

      double max = this.Owner.Bars[maxindex].m_count / (double)nvalid;
      double[] series = ScaleSeries(max);
      
      factor = max / series[series.Length - 1];
      
      return series;
    }
    /// <summary>
    /// The first threshold at or above x picks a list of gridline values, and the list's last entry
    /// is the top of the scale. Any x above 0.9 gets quarters up to 1.0.
    /// </summary>
    private double[] ScaleSeries(double x)
    {
      if (x <= 1.0 / 100.0) { return new double[] { 0.000, 0.002, 0.004, 0.006, 0.008, 0.010 }; }
      if (x <= 2.0 / 100.0) { return new double[] { 0.000, 0.005, 0.010, 0.015, 0.020 }; }
      if (x <= 3.0 / 100.0) { return new double[] { 0.000, 0.010, 0.020, 0.030 }; }
      if (x <= 4.0 / 100.0) { return new double[] { 0.000, 0.010, 0.020, 0.030, 0.040 }; }
      if (x <= 5.0 / 100.0) { return new double[] { 0.000, 0.010, 0.020, 0.030, 0.040, 0.050 }; }
      if (x <= 6.0 / 100.0) { return new double[] { 0.000, 0.020, 0.040, 0.060 }; }
      if (x <= 7.0 / 100.0) { return new double[] { 0.000, 0.020, 0.040, 0.060, 0.070 }; }
      if (x <= 8.0 / 100.0) { return new double[] { 0.000, 0.020, 0.040, 0.060, 0.080 }; }
      if (x <= 9.0 / 100.0) { return new double[] { 0.000, 0.025, 0.050, 0.075, 0.090 }; }
      if (x <= 10.0 / 100.0) { return new double[] { 0.000, 0.025, 0.050, 0.075, 0.100 }; }

      if (x <= 15.0 / 100.0) { return new double[] { 0.000, 0.050, 0.100, 0.150 }; }
      if (x <= 20.0 / 100.0) { return new double[] { 0.000, 0.050, 0.100, 0.150, 0.200 }; }
      if (x <= 25.0 / 100.0) { return new double[] { 0.000, 0.050, 0.100, 0.150, 0.200, 0.25 }; }
      if (x <= 30.0 / 100.0) { return new double[] { 0.000, 0.100, 0.200, 0.300 }; }
      if (x <= 35.0 / 100.0) { return new double[] { 0.000, 0.100, 0.200, 0.300, 0.35 }; }
      if (x <= 40.0 / 100.0) { return new double[] { 0.000, 0.100, 0.200, 0.300, 0.400 }; }
      if (x <= 50.0 / 100.0) { return new double[] { 0.000, 0.100, 0.200, 0.300, 0.400, 0.500 }; }
      if (x <= 60.0 / 100.0) { return new double[] { 0.000, 0.200, 0.400, 0.600 }; }
      if (x <= 70.0 / 100.0) { return new double[] { 0.000, 0.200, 0.400, 0.600, 0.700 }; }
      if (x <= 80.0 / 100.0) { return new double[] { 0.000, 0.200, 0.400, 0.600, 0.800 }; }
      if (x <= 90.0 / 100.0) { return new double[] { 0.000, 0.200, 0.400, 0.600, 0.800, 0.900 }; }
      return new double[] { 0.0, 0.25, 0.50, 0.75, 1.00 };
    }

    /// <summary>
    /// Layers are drawn in order: fill, percent lines, bars, then outline, so the outline and its
    /// shadow sit on top of the bars.
    /// </summary>
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires)
      {
        if (Owner.SourceCount > 0) { RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay); }
      }
      else if (channel == GH_CanvasChannel.Objects)
      {
        RectangleF bounds = this.Bounds;
        // Drawing is skipped entirely when the object, widened by a 10 pixel margin, is outside
        // the viewport.
        if (!canvas.Viewport.IsVisible(ref bounds, 10)) { return; }

        GH_Capsule capsule = GH_Capsule.CreateCapsule(this.Bounds, GH_Palette.Hidden, 5, 30);
        capsule.AddInputGrip(this.InputGrip.Y);
        capsule.AddOutputGrip(this.OutputGrip.Y);
        capsule.Render(graphics, this.Selected, Owner.Locked, true);
        capsule.Dispose();

        // The bars and their gridlines are drawn only once data has made at least one bar.
        Rectangle rec = GraphRectangle(GH_Convert.ToRectangle(GraphBounds));
        RenderAreaFill(canvas, rec);
        double factor = 1.0;
        double[] series = SolveScaleSeries(rec, ref factor);
        if (series != null)
        {
          RenderPercentLines(canvas, rec, series);
          RenderGraphBars(canvas, rec, factor);
        }
        RenderAreaOutline(canvas, rec);
      }
    }

    /// <summary>
    /// The alpha is ZoomFadeLow scaled by 100/255. If ZoomFadeLow is 10, that gives 3.92, which
    /// rounds to 4 and skips the fill. A value of 255 gives an alpha of 100.
    /// </summary>
    protected void RenderAreaFill(GH_Canvas canvas, System.Drawing.Rectangle rec)
    {
      int low = System.Convert.ToInt32(100.0 * GH_Canvas.ZoomFadeLow / 255.0);
      if (low < 5) { return; }

      SolidBrush fill = new SolidBrush(Color.FromArgb(low, Color.White));

      canvas.Graphics.FillRectangle(fill, rec);

      fill.Dispose();
    }
    /// <summary>
    /// The shadow alpha is scaled twice. At ZoomFadeLow 255, it becomes 50 and then 9.8, which
    /// rounds to 10. The border pen uses ZoomFadeLow directly.
    /// </summary>
    protected void RenderAreaOutline(GH_Canvas canvas, System.Drawing.Rectangle rec)
    {
      int low = System.Convert.ToInt32(50.0 * GH_Canvas.ZoomFadeLow / 255.0);
      if (low > 5)
      {
        low = System.Convert.ToInt32(50.0 * low / 255.0);
        GH_GraphicsUtil.ShadowRectangle(canvas.Graphics, rec, 10, low);
      }

      Pen border = new Pen(Color.FromArgb(GH_Canvas.ZoomFadeLow, Color.Black));

      canvas.Graphics.DrawRectangle(border, rec);

      border.Dispose();
    }

    /// <summary>
    /// One path traces all bars as a staircase from the bottom-left corner. At each bar edge it
    /// moves vertically to the new height, then across the bar's top. A bar's height is m_percent
    /// times the rectangle height times factor. With factor 0.92 and a height of 100, the tallest
    /// bar rises 92 pixels.
    /// </summary>
    protected void RenderGraphBars(GH_Canvas canvas, Rectangle rec, double factor)
    {
      GraphicsPath building = new GraphicsPath();
      int pt_y = rec.Bottom;
      int pt_x = rec.Left;
      // t_height is the vertical middle of the graph. A bar whose top lies below it gets its label
      // above the top. A taller bar gets its label just inside, under its top.
      float t_height = 0.5f * (rec.Top + rec.Bottom);

      List<int> ticks = new List<int>(100);
      List<string> t_text = new List<string>(100);
      List<RectangleF> t_area = new List<RectangleF>(100);

      int low = GH_Canvas.ZoomFadeLow;

      //Construct main body
      for (int i = 0; i <= Owner.Bars.Count - 1; i++)
      {
        // Each bar edge is scaled from the whole width, so with 7 bars in 100 pixels each step is 14
        // or 15 pixels and the last bar ends at the right edge.
        int next_x = rec.Left + Convert.ToInt32((i + 1) * ((double)rec.Width / (this.Owner.Bars.Count)));
        int next_y = rec.Bottom - Convert.ToInt32(this.Owner.Bars[i].m_percent * rec.Height * factor);

        // A vertical segment is added only when the height changes, so neighbouring equal bars
        // share one flat top.
        if (next_y != pt_y)
          building.AddLine(pt_x, pt_y, pt_x, next_y);
        // If a bar rounds to zero pixels wide, it gets no top, tick or label, and pt_x stays put
        // for the next bar.
        if (next_x != pt_x)
        {
          building.AddLine(pt_x, next_y, next_x, next_y);

          ticks.Add(next_x);

          string text = this.Owner.Bars[i].m_count.ToString();
          SizeF txt_size = canvas.Graphics.MeasureString(text, GH_FontServer.Small);
          // The count label is kept only when its text is narrower than the bar.
          if (txt_size.Width < (next_x - pt_x))
          {
            t_text.Add(text);
            if (next_y > t_height)
              t_area.Add(new RectangleF(pt_x, next_y - txt_size.Height, next_x - pt_x, txt_size.Height));
            else
              t_area.Add(new RectangleF(pt_x, next_y, next_x - pt_x, txt_size.Height));
          }

          pt_x = next_x;
        }
        pt_y = next_y;
      }

      // The staircase comes back down at the right edge, and CloseFigure then joins the last point
      // to the first point added.
      if (pt_y != rec.Bottom)
      {
        building.AddLine(rec.Right, pt_y, rec.Right, rec.Bottom);
      }
      building.CloseFigure();

      //Construct main brush
      SolidBrush palette = new SolidBrush(Owner.GraphColour);

      //Draw main body
      canvas.Graphics.FillPath(palette, building);
      canvas.Graphics.DrawPath(Pens.Black, building);

      building.Dispose();
      palette.Dispose();

      //Draw text
      if (low > 5)
      {
        SolidBrush core = new SolidBrush(Color.FromArgb(low, Color.Black));
        Pen fore = new Pen(Color.FromArgb(low, Color.Black));
        for (int i = 0; i <= t_text.Count - 1; i++)
        {
          canvas.Graphics.DrawString(t_text[i], GH_FontServer.Small, core, t_area[i], GH_TextRenderingConstants.CenterCenter);
        }

        //Draw ticks
        foreach (int tik in ticks)
        {
          // Each tick marks a bar's right edge, rising 3 pixels from the bottom.
          canvas.Graphics.DrawLine(fore, tik, rec.Bottom - 3, tik, rec.Bottom);
        }

        core.Dispose();
        fore.Dispose();
      }
    }
    /// <summary>
    /// Each series value becomes a fraction of the series top and is drawn as a dashed horizontal
    /// line. In the ladder ending at 0.25, the value 0.10 maps to 0.4 of the height. Percent labels
    /// and range labels appear only in full mode at a zoom of 0.5 or more.
    /// </summary>
    protected void RenderPercentLines(GH_Canvas canvas, Rectangle rec, double[] series)
    {
      int low = System.Convert.ToInt32(100.0 * GH_Canvas.ZoomFadeMedium / 255.0);
      if (low < 5) { return; }

      Pen palette = new Pen(Color.FromArgb(low, Color.Black));
      palette.DashPattern = new float[] { 2, 2 };
      SolidBrush text_palette = new SolidBrush(Color.FromArgb(low, Color.Black));
      bool render_extended = !DrawSimpleGraph();
      if (canvas.Viewport.Zoom < 0.5f) { render_extended = false;  }

      for (int i = 0; i <= series.GetUpperBound(0); i++)
      {
        // The last series value always maps to the top of the rectangle and the first, 0, to its
        // bottom.
        double p = series[i] / (series[series.Length - 1]);
        int y = Convert.ToInt32(rec.Bottom - (p * rec.Height));
        canvas.Graphics.DrawLine(palette, rec.Left, y, rec.Right, y);

        if (render_extended)
        {
          string text = String.Format("{0}%", Math.Round(series[i] * 100.0, 1));
          Size text_size = GH_FontServer.MeasureString(text, GH_FontServer.Small);
          // Each label is right-aligned against the graph's left edge. Its top is clamped to
          // Bounds.Top so the highest label stays inside the object.
          canvas.Graphics.DrawString(text, GH_FontServer.Small, text_palette, rec.Left - text_size.Width, Math.Max(y - (0.5f * text_size.Height), Bounds.Top));
        }
      }

      if (render_extended)
      {
        string e_txt = null;
        Size e_size = default(Size);
        
        // The range ends are the first bar's minimum and the last bar's maximum, rounded to 4
        // places. If the fixed format gives more than 10 characters, plain ToString is used
        // instead.
        e_txt = String.Format("{0:0.0####}", Math.Round(this.Owner.Bars[0].m_min, 4));
        if (e_txt.Length > 10) { e_txt = Math.Round(this.Owner.Bars[0].m_min, 4).ToString(); }
        e_size = GH_FontServer.MeasureString(e_txt, GH_FontServer.Small);
        // The minimum sits left-aligned under the left edge and the maximum right-aligned under
        // the right edge, both 2 pixels below the graph.
        canvas.Graphics.DrawString(e_txt, GH_FontServer.Small, text_palette, rec.Left, rec.Bottom + 2);        

        e_txt = String.Format("{0:0.0####}", Math.Round(this.Owner.Bars[this.Owner.Bars.Count - 1].m_max, 4));
        if (e_txt.Length > 10) { e_txt = Math.Round(this.Owner.Bars[this.Owner.Bars.Count - 1].m_max, 4).ToString(); }
        e_size = GH_FontServer.MeasureString(e_txt, GH_FontServer.Small);
        canvas.Graphics.DrawString(e_txt, GH_FontServer.Small, text_palette, rec.Right - e_size.Width, rec.Bottom + 2);
      }

      palette.Dispose();
      text_palette.Dispose();
    }
  }

  /// <summary>
  /// Bar graph display component to visually plot out numeric distribution.
  /// </summary>
  public class GH_BarGraph : GH_Param<Types.GH_Number>
  {
    /// <summary>
    /// Container class for data about graph bars.
    /// </summary>
    public class GH_BarData
    {
      /// <summary>
      /// Lower domain of this bar.
      /// </summary>
      public double m_min = 0;
      /// <summary>
      /// Upper domain of this bar.
      /// </summary>
      public double m_max = 0;
      /// <summary>
      /// Number of valid data points contained within this bar.
      /// </summary>
      public int m_count = 0;
      /// <summary>
      /// Ratio between 0.0 -> 1.0 of the count of this bar relative to the highest bar.
      /// </summary>
      public double m_percent = 0;

      /// <summary>
      /// Initializes a new instance of the GH_BarData class.
      /// </summary>
      /// <param name="min">Lower domain.</param>
      /// <param name="max">Upper domain.</param>
      public GH_BarData(double min, double max)
      {
        m_min = min;
        m_max = max;

        m_count = 0;
        m_percent = 0.0;
      }
    }

    #region Properties
    /// <summary>
    /// Public constructor.
    /// </summary>
    public GH_BarGraph()
      : base(new GH_InstanceDescription("Bar Graph", "Bar Graph", "Bar graph representation of a set of numbers", "Display", "Graphs"))
    {
    }
    public override void CreateAttributes()
    {
      m_attributes = new GH_BarGraphAttributes(this);
    }

    public override GH_ParamKind Kind
    {
      get
      {
        return GH_ParamKind.floating;
      }
    }
    public override string TypeName
    {
      get
      {
        return "Number";
      }
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.primary;
      }
    }

    /// <summary>
    /// Gets the Bitmap icon that is used to represent this object.
    /// </summary>
    protected override Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Obj_BarGraph_24x24;
      }
    }

    /// <summary>
    /// This stays null until data is first collected and is rebuilt from scratch on every
    /// collection.
    /// </summary>
    protected List<GH_BarData> m_bars = null;
    public List<GH_BarData> Bars
    {
      get
      {
        return m_bars;
      }
    }
    /// <summary>
    /// A value of -1 in m_maxindex means no bars exist; MaxBar then returns null.
    /// </summary>
    protected int m_barcount = 10;
    protected int m_maxindex = -1;
    public int MaxBarIndex
    {
      get
      {
        return m_maxindex;
      }
    }
    public GH_BarData MaxBar
    {
      get
      {
        if (m_maxindex < 0) { return null; }
        return m_bars[m_maxindex];
      }
    }
    public int BarCount
    {
      get
      {
        return m_barcount;
      }
      // Setting the count does not rebuild the bars; the menu handlers expire the solution so that
      // OnVolatileDataCollected runs again.
      set
      {
        m_barcount = value;
      }
    }

    /// <summary>
    /// The bars are reset first, so a failure partway never leaves old bars alongside a new index.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      m_bars = null;
      m_maxindex = -1;

      double min = double.MaxValue;
      double max = double.MinValue;

      List<double> values = new List<double>(VolatileDataCount);

      foreach (List<Kernel.Types.GH_Number> list in m_data.Branches)
      {
        foreach (Kernel.Types.GH_Number i in list)
        {
          // Null, invalid and infinite items are left out of both the bar counts and the minimum
          // and maximum.
          if (i == null) { continue; }
          if (!i.IsValid) { continue; }
          if (double.IsInfinity(i.Value)) { continue; }

          values.Add(i.Value);
          min = Math.Min(min, i.Value);
          max = Math.Max(max, i.Value);
        }
      }
      values.TrimExcess();

      // With no usable values, one empty bar is made spanning negative to positive infinity so
      // that index 0 still exists.
      if (values.Count == 0)
      {
        GH_BarData singleton = new GH_BarData(double.NegativeInfinity, double.PositiveInfinity);
        singleton.m_percent = 0;
        singleton.m_count = 0;

        m_bars = new List<GH_BarData>(1);
        m_bars.Add(singleton);
        m_maxindex = 0;
        return;
      }
      // When all values fall within 1e-6 of each other, they go into one full bar. This avoids
      // computing the inverse of a near-zero range below.
      if (Math.Abs(min - max) < 1e-6)
      {
        GH_BarData singleton = new GH_BarData(min, max);
        singleton.m_percent = 1;
        singleton.m_count = values.Count;

        m_bars = new List<GH_BarData>(1);
        m_bars.Add(singleton);
        m_maxindex = 0;
        return;
      }
      
      m_bars = new List<GH_BarData>(m_barcount);
      // For example, a minimum of 0, a maximum of 50 and 10 bars give widths of 5: [0,5), [5,10)
      // and so on.
      double range = (max - min) / (m_barcount);

      //Initialize domain bars.
      for (int i = 0; i <= m_barcount - 1; i++)
      {
        double lo = min + (i * range);
        double hi = lo + range;
        GH_BarData bar = new GH_BarData(lo, hi);
        m_bars.Add(bar);
      }

      //Push data into domains.
      double irange = 1.0 / (max - min);
      foreach (double v in values)
      {
        // The index is floor(bar count × (v − min) / (max − min)). For example, v=12 gives
        // floor(10×12/50)=2. The maximum, v=50, gives 10, which the clamp turns into 9.
        int index = Convert.ToInt32(Math.Floor(m_bars.Count * irange * (v - min)));
        if (index >= m_barcount) { index = m_barcount - 1; }
        m_bars[index].m_count++;
      }

      int highest = 0;
      for (int i = 0; i <= m_bars.Count - 1; i++)
      {
        // Because the test is >=, ties go to the later bar: counts 4, 7, 7 give index 2. Bar 0
        // always passes at first, since counts are never negative.
        if (m_bars[i].m_count >= highest)
        {
          highest = m_bars[i].m_count;
          m_maxindex = i;
        }
      }

      foreach (GH_BarData bar in m_bars)
      {
        // Heights are relative to the tallest bar, so with a highest count of 7, a bar of 4 gets
        // 0.571.
        if (highest == 0)
          bar.m_percent = 0;
        else
          bar.m_percent = (double)(bar.m_count) / (highest);
      }
    }

    protected Color m_graphcolour = Color.FromArgb(255, 0, 90);
    /// <summary>
    /// Gets or sets the bar graph colour.
    /// </summary>
    public Color GraphColour
    {
      get
      {
        return m_graphcolour;
      }
      set
      {
        m_graphcolour = value;
      }
    }

    public override bool IconCapableUI
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region UI methods
    /// <summary>
    /// The spinner is limited to 1 to 9999 bars. Its Tag keeps the count from when the menu opened,
    /// so Escape can restore it.
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      GH_DocumentObject.Menu_AppendSeparator(menu);

      ToolStripMenuItem count = GH_DocumentObject.Menu_AppendItem(menu, "Bars");
      NumericUpDown count_internals = new NumericUpDown();
      count_internals.Minimum = new Decimal(1);
      count_internals.Maximum = new Decimal(9999);
      count_internals.DecimalPlaces = 0;
      count_internals.ThousandsSeparator = true;
      count_internals.Value = this.BarCount;
      count_internals.Increment = new decimal(1);
      count_internals.Tag = this.BarCount;
      count_internals.ValueChanged += new EventHandler(Menu_BarCountChanged);
      GH_DocumentObject.Menu_AppendCustomItem(count.DropDown, count_internals, new GH_MenuCustomControl.KeyDownEventHandler(Menu_BarCountKeyDown), true, 200, true);

      ToolStripMenuItem colour = GH_DocumentObject.Menu_AppendItem(menu, "Colour");
      GH_DocumentObject.Menu_AppendColourPicker(colour.DropDown, this.m_graphcolour, new GH_DocumentObject.ColourEventHandler(ColourPicker_ColourChanged));
    }
    /// <summary>
    /// Every real change records an undo and expires both layout and solution, so the bars are
    /// recomputed with the new count.
    /// </summary>
    protected void Menu_BarCountChanged(object sender, EventArgs e)
    {
      NumericUpDown ctrl = (NumericUpDown)sender;
      if (this.BarCount == Convert.ToInt32(ctrl.Value))
        return;

      RecordUndoEvent("BarGraph Count");

      this.BarCount = Convert.ToInt32(ctrl.Value);
      this.Attributes.ExpireLayout();
      ExpireSolution(true);
    }
    /// <summary>
    /// Enter keeps the current value. Escape and Cancel put back the count saved in the Tag and
    /// recompute, without recording an undo.
    /// </summary>
    protected void Menu_BarCountKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
    {
      NumericUpDown ctrl = (NumericUpDown)sender.Control;

      switch (e.KeyCode)
      {
        case Keys.Enter:
          break;
        case Keys.Escape:
        case Keys.Cancel:
          BarCount = Convert.ToInt32(ctrl.Tag);
          this.Attributes.ExpireLayout();
          ExpireSolution(true);
          break;
      }
    }

    /// <summary>
    /// Colour only affects drawing, so the canvas is redrawn without recomputing the solution.
    /// </summary>
    private void ColourPicker_ColourChanged(GH_ColourPicker sender, Grasshopper.GUI.Base.GH_ColourPickerEventArgs e)
    {
      m_graphcolour = e.Colour;
      this.Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    #endregion

    #region Component UI methods
    /// <summary>
    /// The text differs for no sources, one source and several sources. The last two add the count
    /// of values and the data description.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        int src = SourceCount;
        int vld = VolatileDataCount;

        switch (src)
        {
          case 0:
            return String.Format("Empty bar graph object");
          case 1:
            return String.Format("{0} values inherited from 1 source…", vld) + Environment.NewLine +
              VolatileDataDescription();
          default:
            return String.Format("{0} values inherited from {1} sources…", vld, src) + Environment.NewLine +
              VolatileDataDescription();
        }
      }
    }

    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter format = new GH_HtmlFormatter(this);
      format.Title = "Bar Graph";
      format.Description = "The Bar Graph component displays the distribution of a set of numbers. The entire numbe range (as defined by the difference between the smallest and largest numbers in the set) is subdivided into a number of equal-length domains. Then, the amount of numbers contained within each sub-domain determines the height of that domain bar. <BR><BR>The horizontal percent lines indicate what percentage of the entire set is contained within a specific bar. Under typical circumstances, the sum of all bars equals 100%, however, invalid numbers (#NaN) are skipped during bar assignment but they still contribute to the total count. Hence, if you feed #NaN values in the Graph Bar component, the sum of all bars will be less than 100%. If this is the case, a warning will be displayed. <BR><BR>";
      format.ContactURI = "support@vendor.example";

      format.AddRemark("You can alter the number of bars through the component menu. The default is 10.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      format.AddRemark("You can alter the colour of the bars through the component menu.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      format.AddRemark("If the Graph area is small, the number lines will not be drawn in order to maximize bar display.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      return format.HtmlFormat();
    }
    #endregion

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new System.Guid("{E1905A16-DA43-4705-BD65-41D34328C4E6}"); }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetInt32("BarCount", m_barcount);
      writer.SetDrawingColor("BarColor", m_graphcolour);
      return base.Write(writer);
    }
    /// <summary>
    /// The defaults are restored before reading, so a file missing either key gets 10 bars and the
    /// default colour rather than this instance's previous values.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      m_barcount = 10;
      m_graphcolour = Color.FromArgb(255, 0, 90);

      reader.TryGetInt32("BarCount", ref m_barcount);
      reader.TryGetDrawingColor("BarColor", ref m_graphcolour);
      return base.Read(reader);
    }
  }
}
