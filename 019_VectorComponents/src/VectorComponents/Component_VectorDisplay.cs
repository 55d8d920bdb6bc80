/*
 * Grasshopper component that turns each anchor and vector pair into a line segment and previews
 * the segments as arrows in the Rhino viewport. SolveInstance clears the stored lines, cached
 * colours and clipping box on the first iteration, then appends one line per valid pair and grows
 * the box. DrawViewportWires chooses the colour for each arrow: the selected wire colour, a cached
 * gradient colour mapped from line length, or the plain wire colour. The arrow head size follows
 * one of three modes chosen from the context menu. Menu handlers record undo events and redraw or
 * re-solve, and Write and Read store the mode, head sizes, gradient flag and gradient.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;

namespace VectorComponents.VectorComponents
{
  public class Component_VectorDisplay : GH_Component
  {
    /// <summary>
    /// When true and the component is not selected, arrows are coloured by their length through the
    /// gradient.
    /// </summary>
    protected bool m_applyGradient;
    /// <summary>
    /// 0 uses the default head size, 1 a fixed screen size and 2 a fraction of the vector length;
    /// any other value falls into the default branch when drawing.
    /// </summary>
    private int m_arrowHeadMode;
    /// <summary>
    /// Read can set this to null; the Gradient property then rebuilds the default.
    /// </summary>
    protected GH_Gradient m_gradient = new GH_Gradient();
    /// <summary>
    /// Union of the bounding boxes of all stored lines, reset on iteration 0 of each solution.
    /// </summary>
    private BoundingBox m_clipping = BoundingBox.Empty;
    private List<Line> m_vectors = new List<Line>();
    /// <summary>
    /// Gradient colours index-aligned with m_vectors; null means they must be rebuilt before use.
    /// </summary>
    private List<Color> m_colours = new List<Color>();
    /// <summary>
    /// Head size in pixels, used only in mode 1.
    /// </summary>
    private double m_screenSize = 15.0;
    /// <summary>
    /// Passed as the relative size to DrawArrow, used only in mode 2.
    /// </summary>
    private double m_relativeSize = 0.1;

    public Component_VectorDisplay()
      : base("Vector Display", "VDis", "Preview vectors in the viewport", "Display", "Vector")
    {
      CreateDefaultGradient();
    }

    /// <summary>
    /// Default gradient runs red at 0, orange at 0.5 and green at 1, so short vectors are red and
    /// long ones green.
    /// </summary>
    private void CreateDefaultGradient()
    {
      m_gradient = new GH_Gradient();
      m_gradient.AddGrip(0.0, Color.Red);
      m_gradient.AddGrip(0.5, Color.Orange);
      m_gradient.AddGrip(1.0, Color.LawnGreen);
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Anchor", "A", "Anchor point for preview vector", GH_ParamAccess.item);
      pManager.AddVectorParameter("Vector", "V", "Vector to preview", GH_ParamAccess.item);
      // Optional inputs raise no error when empty; GetData then fails and that iteration adds
      // nothing.
      pManager[0].Optional = true;
      pManager[1].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Iteration 0 starts a new solution. Setting m_colours to null forces the gradient colours
      // to be rebuilt at the next draw.
      if (DA.Iteration == 0)
      {
        m_clipping = BoundingBox.Empty;
        m_colours = null;
        m_vectors = new List<Line>();
      }

      var Anchor = Point3d.Unset;
      var Vector = Vector3d.Unset;

      if (!DA.GetData(0, ref Anchor)) return;
      if (!DA.GetData(1, ref Vector)) return;

      // Unset points and vectors are invalid, so inputs that failed to convert are skipped too.
      if (!Anchor.IsValid) return;
      if (!Vector.IsValid) return;

      var Line = new Line(Anchor, Anchor + Vector);
      m_vectors.Add(Line);

      m_clipping.Union(Line.BoundingBox);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      var ArrowHeadMenu = Menu_AppendItem(menu, "Arrows");

      var STD_Arrow = Menu_AppendItem(ArrowHeadMenu.DropDown, "Default Size", Menu_DefaultDisplayClicked, Resources.VectorDisplayDefaultSizeMenuIcon_20x20, true, m_arrowHeadMode == 0);
      var SCR_Arrow = Menu_AppendItem(ArrowHeadMenu.DropDown, "Screen Size", Menu_ScreenDisplayClicked, Resources.VectorDisplayScreenSizeMenuIcon_20x20, true, m_arrowHeadMode == 1);
      var REL_Arrow = Menu_AppendItem(ArrowHeadMenu.DropDown, "Relative Size", Menu_RelativeDisplayClicked, Resources.VectorDisplayRelativeSizeMenuIcon_20x20, true, m_arrowHeadMode == 2);

      STD_Arrow.ToolTipText = "Arrow head display size is inherited from Rhino settings";
      SCR_Arrow.ToolTipText = "Arrow head display size is a constant in screen space";
      REL_Arrow.ToolTipText = "Arrow head display size is a fraction of the vector length";

      Menu_AppendSeparator(ArrowHeadMenu.DropDown);

      // Screen size scroller takes whole pixels from 3 to 1000.
      var SCS = new GH_DigitScroller();

      SCS.MinimumValue = 3;
      SCS.MaximumValue = 1000;

      SCS.Digits = 4;
      SCS.DecimalPlaces = 0;

      SCS.AllowRadixDrag = false;
      SCS.AllowTextInput = true;
      SCS.DigitAlign = GH_DigitAlign.Right;

      SCS.Prefix = "Screen";
      SCS.Suffix = "pix";
      SCS.Value = Convert.ToDecimal(m_screenSize);
      SCS.Height = 20;
      SCS.Width = 150;

      // Relative size scroller takes values from 0.001 to 1 with three decimals.
      var RCS = new GH_DigitScroller();

      RCS.MinimumValue = 0.001m;
      RCS.MaximumValue = 1m;

      RCS.Digits = 4;
      RCS.DecimalPlaces = 3;

      RCS.AllowRadixDrag = false;
      RCS.AllowTextInput = true;
      RCS.DigitAlign = GH_DigitAlign.Right;

      RCS.Prefix = "Relative";
      RCS.Suffix = "%";
      RCS.Value = Convert.ToDecimal(m_relativeSize);
      RCS.Height = 20;
      RCS.Width = 150;

      // The scrollers are created fresh each time the menu opens, so their Tag starts as null.
      SCS.ValueChanged += Menu_ScreenSizeChanged;
      Menu_AppendCustomItem(ArrowHeadMenu.DropDown, SCS, null, true, 150, false);
      RCS.ValueChanged += Menu_RelativeSizeChanged;
      Menu_AppendCustomItem(ArrowHeadMenu.DropDown, RCS, null, true, 150, false);

      Menu_AppendItem(menu, "Apply Gradient", Menu_ApplyGradientClicked, true, m_applyGradient);
      Menu_AppendItem(menu, "Gradient…", Menu_GradientClicked);
    }

    private void Menu_DefaultDisplayClicked(object sender, EventArgs e)
    {
      // Choosing the current mode again returns early and records no undo event. Only a redraw is
      // needed because drawing reads the mode directly.
      if (m_arrowHeadMode == 0) return;
      RecordUndoEvent("Arrow Head Mode");
      m_arrowHeadMode = 0;
      Instances.ActiveRhinoDoc.Views.Redraw();
    }

    private void Menu_ScreenDisplayClicked(object sender, EventArgs e)
    {
      if (m_arrowHeadMode == 1) return;
      RecordUndoEvent("Arrow Head Mode");
      m_arrowHeadMode = 1;
      Instances.ActiveRhinoDoc.Views.Redraw();
    }

    private void Menu_RelativeDisplayClicked(object sender, EventArgs e)
    {
      if (m_arrowHeadMode == 2) return;
      RecordUndoEvent("Arrow Head Mode");
      m_arrowHeadMode = 2;
      Instances.ActiveRhinoDoc.Views.Redraw();
    }
    
    private void Menu_ScreenSizeChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      var Sender = sender as Control;
      // Tag marks the first change on this scroller, so a whole drag records a single undo event
      // rather than one per step.
      if (Sender.Tag == null) Sender.Tag = RecordUndoEvent("Arrow Head Size");
      m_screenSize = (double)e.Value;
      // The size matters only in its own mode, so other modes skip the redraw.
      if (m_arrowHeadMode == 1) Instances.ActiveRhinoDoc.Views.Redraw();
    }

    private void Menu_RelativeSizeChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      var Sender = sender as Control;
      if (Sender.Tag == null) Sender.Tag = RecordUndoEvent("Arrow Head Size");
      m_relativeSize = (double)e.Value;
      if (m_arrowHeadMode == 2) Instances.ActiveRhinoDoc.Views.Redraw();
    }

    private void Menu_ApplyGradientClicked(object sender, EventArgs e)
    {
      m_applyGradient = !m_applyGradient;
      // Expiring the solution runs SolveInstance again, whose first iteration clears m_colours, so
      // turning the gradient off leaves no stale colours.
      ExpireSolution(true);
    }

    private void Menu_GradientClicked(object sender, EventArgs e)
    {
      Gradient.DisplayGradientEditor();
      // Re-solving clears the cached colours, so the next draw rebuilds them from the edited
      // gradient.
      ExpireSolution(true);
    }

    public GH_Gradient Gradient
    {
      // Rebuilds the default gradient if Read found no "Gradient" chunk.
      get { if (m_gradient == null) CreateDefaultGradient(); return m_gradient; }
      set { m_gradient = value; }
    }

    public bool ApplyGradient
    {
      get { return m_applyGradient; }
      set { m_applyGradient = value; }
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        var Box = base.ClippingBox;
        // Adds the stored lines to the base box so the viewport does not clip the arrows.
        Box.Union(m_clipping);
        return Box;
      }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      if (Locked) return;
      if (m_vectors == null) return;
      if (m_vectors.Count == 0) return;

      // Selection overrides any gradient, so every arrow uses the selected wire colour.
      if (Attributes.Selected)
      {
        for (var i = 0; i < m_vectors.Count; i++)
        {
          switch (m_arrowHeadMode)
          {
            case 1:
              args.Display.DrawArrow(m_vectors[i], args.WireColour_Selected, m_screenSize, 0);
              break;

            case 2:
              args.Display.DrawArrow(m_vectors[i], args.WireColour_Selected, 0, m_relativeSize);
              break;

            default:
              args.Display.DrawArrow(m_vectors[i], args.WireColour_Selected);
              break;
          }
        }
      }
      else
      {
        if (m_applyGradient)
        {
          // The cache is rebuilt when it is missing or no longer matches the number of lines.
          if (m_colours == null || m_colours.Count != m_vectors.Count)
          {
            SetupGradientColours();
          }
        }

        // m_colours is non-null only when gradient colours were built since the last solution
        // began.
        if (m_colours != null)
        {
          for (var i = 0; i < m_vectors.Count; i++)
          {
            switch (m_arrowHeadMode)
            {
              case 1:
                args.Display.DrawArrow(m_vectors[i], m_colours[i], m_screenSize, 0);
                break;

              case 2:
                args.Display.DrawArrow(m_vectors[i], m_colours[i], 0, m_relativeSize);
                break;

              default:
                args.Display.DrawArrow(m_vectors[i], m_colours[i]);
                break;
            }
          }
        }
        else
        {
          var Colour = args.WireColour;

          for (var i = 0; i < m_vectors.Count; i++)
            switch (m_arrowHeadMode)
            {

              case 1:
                args.Display.DrawArrow(m_vectors[i], Colour, m_screenSize, 0);
                break;

              case 2:
                args.Display.DrawArrow(m_vectors[i], Colour, 0, m_relativeSize);
                break;

              default:
                args.Display.DrawArrow(m_vectors[i], Colour);
                break;
            }
        }
      }
    }

    /// <summary>
    /// Maps each line length onto the gradient across the range from shortest to longest. For
    /// example, lengths 2, 4 and 6 give the domain [2,6] and parameters 0, 0.5 and 1, which are
    /// red, orange and green in the default gradient. DrawViewportWires returns before calling this
    /// when there are no lines.
    /// </summary>
    private void SetupGradientColours()
    {
      var LL = new List<double>(m_vectors.Count);
      var MinL = double.MaxValue;
      var MaxL = 0.0;

      for (var i = 0; i < m_vectors.Count; i++)
      {
        var L = m_vectors[i].Length;
        MinL = Math.Min(MinL, L);
        MaxL = Math.Max(MaxL, L);
        LL.Add(L);
      }

      m_colours = new List<Color>(m_vectors.Count);

      var GradDomain = new Interval(MinL, MaxL);
      // All lengths are equal, so no range can be normalised; every vector gets the gradient's
      // middle colour.
      if (GradDomain.IsSingleton)
      {
        var MidClr = Gradient.ColourAt(0.5);
        for (var i = 0; i < LL.Count; i++) m_colours.Add(MidClr);
      }
      else
      {
        for (var i = 0; i < LL.Count; i++)
          m_colours.Add(Gradient.ColourAt(GradDomain.NormalizedParameterAt(LL[i])));
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.VectorDisplay_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{2A3F7078-2E25-4dd4-96F7-0EFB491BD61C}"); }
    }

    public override bool Write(GH_IWriter writer)
    {
      // Each key here must match the key that Read looks up.
      writer.SetInt32("ArrowHeadMode", m_arrowHeadMode);
      writer.SetDouble("HeadScreenSize", m_screenSize);
      writer.SetDouble("HeadRelativeSize", m_relativeSize);
      writer.SetBoolean("ApplyGradient", m_applyGradient);
      // The gradient goes in a child chunk, and Read looks for that chunk by the same name.
      var GradientChunk = writer.CreateChunk("Gradient");
      Gradient.Write(GradientChunk);
      return base.Write(writer);
    }

    public override bool Read(GH_IReader reader)
    {
      // Defaults are set first, so keys missing from the file keep these values.
      m_screenSize = 15.0;
      m_relativeSize = 0.1;
      m_arrowHeadMode = 0;
      m_applyGradient = false;
      // Stays null unless the file has a gradient; the Gradient property then creates the default
      // when it is next used.
      m_gradient = null;

      reader.TryGetBoolean("ApplyGradient", ref m_applyGradient);
      reader.TryGetInt32("ArrowHeadMode", ref m_arrowHeadMode);
      reader.TryGetDouble("HeadScreenSize", ref m_screenSize);
      reader.TryGetDouble("HeadRelativeSize", ref m_relativeSize);

      if (reader.ChunkExists("Gradient"))
      {
        m_gradient = new GH_Gradient();
        m_gradient.Read(reader.FindChunk("Gradient"));
      }

      return base.Read(reader);
    }
  }
}
