/*
 * Evaluates a curve at parameter t and outputs its point plus as many derivative vectors as there
 * are vector outputs, which the user can add or remove only at the end of the output list.
 * SolveInstance asks DerivativeAt for one order fewer than the output count and fills the outputs
 * by index. It also appends one preview line and one order tag per derivative to m_lines and
 * m_tags. These lists are recreated on the first iteration, nulled in ClearData, and read by
 * ClippingBox and DrawViewportWires. VariableParameterMaintenance renames every vector output
 * after its derivative order.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;

namespace AnalysisComponents
{
  /// <summary>
  /// Canvas attributes for the curve derivatives component, which add a note
  /// about the viewport preview to the tooltip.
  /// </summary>
  public class Component_CurveDerivativesAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
  {
    public Component_CurveDerivativesAttributes( Component_CurveDerivatives owner) : base(owner)
    { }
   public override void SetupTooltip(System.Drawing.PointF canvasPoint, Grasshopper.GUI.GH_TooltipDisplayEventArgs e)
    {
      base.SetupTooltip (canvasPoint, e);
      // The base call builds the normal tooltip first; only its description is then replaced,
      // because the preview lines all share one fixed length.
      e.Description = "Note: Derivative vectors in viewport\nonly indicate direction, not magnitude.";
    }
  }
  /// <summary>
  /// Output 0 is the point and output i holds derivative i, so the output index always equals the
  /// derivative order.
  /// </summary>
  public class Component_CurveDerivatives : GH_Component, IGH_VariableParameterComponent
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveDerivatives class.
    /// </summary>
    public Component_CurveDerivatives()
      : base("Derivatives", "CDiv",
        "Evaluate the derivatives of a curve at a specified parameter.",
        "Curve", "Analysis")
    {
    }

    public override void CreateAttributes()
    {
      // Installing the custom attributes is what makes the tooltip note above appear on the
      // canvas.
      m_attributes = new Component_CurveDerivativesAttributes (this);
    }
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
      pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain to evaluate", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point on curve at {t}", GH_ParamAccess.item);
      // The blank names are placeholders; VariableParameterMaintenance on the next line renames
      // this output as the first derivative.
      pManager.AddVectorParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);

      VariableParameterMaintenance();
    }

    public override void ClearData()
    {
      // Dropping the preview lists here stops the viewport from drawing lines left over from an
      // earlier solution.
      m_lines = null;
      m_tags = null;
      base.ClearData();
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The preview lists collect lines from every iteration of one solution, so they are
      // recreated only on the first iteration and appended to afterwards.
      if (DA.Iteration == 0)
      {
        m_lines = new List<Line>();
        m_tags = new List<int>();
      }

      Curve C = null;
      if (!DA.GetData(0, ref C))
        return;

      double t = 0.0;
      if (!DA.GetData(1, ref t))
        return;
      if (!RhinoMath.IsValidDouble(t))
        return;

      // Requesting Output.Count-1 derivatives returns Output.Count entries, the point followed by
      // the derivatives; for example, four outputs request order 3 and get da[0] to da[3].
      Vector3d[] da = C.DerivativeAt(t, base.Params.Output.Count-1);
      if (da == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be evaluated at: " + t);
        return;
      }

      for (int i = 0; i < base.Params.Output.Count; i++)
      {
        // Stops early if DerivativeAt returned fewer entries than there are outputs.
        if (i >= da.Length) break;

        // da[0] is the position and goes to the Point output; every later entry goes to the output
        // of the same index.
        DA.SetData(i, da[i]);
      }

      // set the length to something visible
      double length = C.GetLength();
      // Preview lines are 5% of the curve length; for example, a 20-unit curve gives 1-unit lines
      // whatever the derivative magnitude.
      length *= 0.05;

      // Starts at 1 because da[0] is the position itself, which is the start of every line.
      for (int i = 1; i < da.Length; i++)
      {
        Point3d from = new Point3d(da[0]);
        Vector3d to = da[i];
        to.Unitize();
        to *= length;

        // The tag at the same index records the derivative order, which becomes the dot label at
        // the line end.
        m_lines.Add(new Line(from, to));
        m_tags.Add(i);
      }
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    /// <summary>
    /// Gets a BoundingBox that contain all the lines for this visiual component.
    /// </summary>
    public override BoundingBox ClippingBox
    {
      get
      {
        // Growing the base box by every preview line keeps the derivative lines from being clipped
        // in the viewport.
        BoundingBox bBox = base.ClippingBox;
        if (m_lines != null)
        {
          foreach (Line line in m_lines) bBox.Union(line.BoundingBox);
        }
        return bBox;
      }
    }


    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      if (m_lines != null)
      {

        System.Drawing.Color Cl = args.WireColour;
        if (Attributes != null)
         if (Attributes.Selected)
          Cl = args.WireColour_Selected;

        args.Display.DrawLines(m_lines, Cl);
        for (int i = 0; i < m_lines.Count; i++)
        {
          // m_tags gains exactly one entry per added line, so the same index pairs each line end
          // with its order label.
          args.Display.DrawDot(m_lines[i].To, m_tags[i].ToString());
        }
      }
    }

    /// <summary>
    /// Builds the eight bitmaps only once and keeps them in a static array shared by every
    /// instance.
    /// </summary>
    private DisplayBitmap[] ParticleBitmaps()
    {
      if (m_bitmaps == null)
      {
        m_bitmaps = new DisplayBitmap[8];
        m_bitmaps[0] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative0);
        m_bitmaps[1] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative1);
        m_bitmaps[2] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative2);
        m_bitmaps[3] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative3);
        m_bitmaps[4] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative4);
        m_bitmaps[5] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative5);
        m_bitmaps[6] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative6);
        m_bitmaps[7] = new DisplayBitmap(CurveComponents.Properties.Resources.CurveDerivative7);
      }
      return m_bitmaps;
    }

    public override Guid ComponentGuid { get { return new Guid("{AB14760F-87A6-462e-B481-4A2C26A9A0D7}"); } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveDerivatives_24x24; }
    }

    #region variable param
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input) return false;
      if (index == 0) return false;
      // Refuses insertion once seven outputs exist, which caps the component at the point plus six
      // derivatives.
      if (Params.Output.Count > 6) return false;
      // Only appending at the end is allowed, so derivative orders stay contiguous.
      if (index < Params.Output.Count) return false;
      return true;
    }
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input) return false;
      // Only the last output can be removed, and only while at least two outputs exist, so the
      // point output always remains.
      if (Params.Output.Count < 2) return false;
      if (index < Params.Output.Count - 1) return false;
      return true;
    }
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      return new Param_Vector();
    }
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      return true;
    }
    public void VariableParameterMaintenance()
    {
      string[] nicknames = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
      string[] descriptions = { "Position", "Velocity", "Acceleration", "Jolt", "Jounce" };
      string[] indexnames = { "Zeroth", "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh", "Eighth", "Ninth", "Tenth" };

      // Index 0 is the point output and keeps its own name; each vector output is named from its
      // position.
      for (int i = 1; i < Params.Output.Count; i++)
      {
        string IndexName = i.ToString();
        string nickname = "d" + i.ToString();
        string description = string.Empty;

        // Builds a numeric ordinal from the last digit as the fallback name.
        switch (IndexName[IndexName.Length-1])
        {
          case '1': IndexName += "st"; break;
          case '2': IndexName += "nd"; break;
          case '3': IndexName += "rd"; break;
          case '4': case '5': case '6': case '7': case '8': case '9': case '0': IndexName += "th"; break;
        }

        // Word names override that fallback below order 11, nicknames below 10, and descriptions
        // below 5.
        if (i < indexnames.Length)
            IndexName = indexnames[i];

        if (i < nicknames.Length)
          nickname = nicknames[i];

        if (i < descriptions.Length)
          description = descriptions[i];

        if (!string.IsNullOrEmpty(description))
          description = string.Format(" ({0})", description);

        IGH_Param param = this.Params.Output[i];
        param.NickName = nickname;
        param.Name = string.Format("{0} derivative", IndexName);
        // Example: i = 2 gives nickname "2", name "Second derivative" and description "Second
        // curve derivative at t (Acceleration)"; from order 5 on, no bracketed suffix is added.
        param.Description = string.Format("{0} curve derivative at t{1}", IndexName, description);
        param.MutableNickName = false;
      }
    }
    #endregion
    /// <summary>
    /// Tags to draw as dots during the preview.
    /// </summary>
    private List<int> m_tags;

    /// <summary>
    /// Lines to draw as wires during the preview.
    /// </summary>
    private List<Line> m_lines;

    /// <summary>
    /// Collection of bitmaps that this component can use for drawing wires.
    /// </summary>
    private static DisplayBitmap[] m_bitmaps = null;
  }
}
