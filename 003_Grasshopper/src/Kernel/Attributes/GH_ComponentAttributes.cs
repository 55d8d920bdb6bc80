/*
 * Lays out, draws and handles clicks for a component on the canvas. The layout is a centred box
 * for the name or icon, with input labels stacked to its left and output labels to its right, each
 * widened by any state tags. Layout sizes the box first, then places the parameters against it,
 * then takes the outer bounds from their union. For components that implement
 * IGH_VariableParameterComponent, insert and remove hot spots are laid out lazily while rendering
 * and kept in two lists. Mouse-down, tooltip and hit testing read those lists, and ExpireLayout
 * and each Objects-channel render set them to null again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Attributes
{
  /// <summary>
  /// Default Component Attributes class.
  /// </summary>
  public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
  {
    #region fields

    /// <summary>
    /// Variable parameter reference. If this object is NULL the parent
    /// component does not support variable parameters.
    /// </summary>
    private IGH_VariableParameterComponent m_varParamCast = null;

    /// <summary>
    /// Inner area reserved for component name.
    /// </summary>
    protected RectangleF m_innerBounds;

    /// <summary>
    /// Input Insert ZUI regions.
    /// </summary>
    private List<InsertParamRegion> m_insertRegions = null;

    /// <summary>
    /// Input Remove ZUI regions.
    /// </summary>
    private List<RemoveParamRegion> m_removeRegions = null;

    /// <summary>
    /// Determines whether the user interface has zui elements.
    /// </summary>
    private bool m_drawZui = false;

    #endregion

    #region basic properties

    /// <summary>
    /// Constructs a new attributes class that represents the appearance of <paramref name="component"/> on a GH_Canvas.
    /// </summary>
    /// <param name="component">Component to represent.</param>
    public GH_ComponentAttributes(IGH_Component component)
      : base(component)
    {
      // Only variable-parameter components get the insert/remove UI. m_drawZui and m_varParamCast
      // are set together here, so whenever m_drawZui is true the cast is non-null.
      if (component is IGH_VariableParameterComponent)
      {
        m_drawZui = true;
        m_varParamCast = (IGH_VariableParameterComponent)component;
      }
    }

    /// <summary>
    /// Component attributes don't need input grips.
    /// </summary>
    public override bool HasInputGrip { get { return false; } }

    /// <summary>
    /// Component attributes don't need output grips.
    /// </summary>
    public override bool HasOutputGrip { get { return false; } }

    /// <summary>
    /// Expires the layout and clears the variable parameter regions.
    /// </summary>
    public override void ExpireLayout()
    {
      // The regions store positions taken from the old parameter bounds, so they are dropped and
      // rebuilt on the next render.
      base.ExpireLayout();
      m_insertRegions = null;
      m_removeRegions = null;
    }

    #endregion

    #region layout

    /// <summary>
    /// Performs layout of all visual elements of this object.
    /// </summary>
    protected override void Layout()
    {
      // Order matters below: the box is built around this pivot, both parameter layouts read
      // m_innerBounds, and LayoutBounds reads the parameter bounds those two calls have just
      // written.
      Pivot = GH_Convert.ToPoint(Pivot);

      m_innerBounds = LayoutComponentBox(Owner);
      LayoutInputParams(Owner, m_innerBounds);
      LayoutOutputParams(Owner, m_innerBounds);

      Bounds = LayoutBounds(Owner, m_innerBounds);
    }

    /// <summary>
    /// Calculates the inner rectangle that gets used to render the component box.
    /// </summary>
    /// <param name="owner">Component to layout. Cannot be Null.</param>
    /// <returns>A rectangle around the component pivot point that represents the component box.</returns>
    public static RectangleF LayoutComponentBox(IGH_Component owner)
    {
      // Each row of the taller side gets 20 units, with a floor of 24. For example, 3 inputs and 1
      // output give 60, and no parameters at all give 0, which becomes 24.
      var min_height = Math.Max(owner.Params.Input.Count, owner.Params.Output.Count) * 20;
      min_height = Math.Max(min_height, 24);

      var min_width = 24;

      // Outside icon mode the nickname is drawn vertically inside the box, so its text width sets
      // a lower limit on the box height. A name 70 wide needs 76, which wins over 60.
      if (!IsIconMode(owner.IconDisplayMode))
      {
        var nameplate = GH_Convert.ToSize(GH_FontServer.MeasureString(owner.NickName, GH_FontServer.Large));
        min_height = Math.Max(min_height, nameplate.Width + 6);
      }

      // The box is always 24 wide and centred on the pivot. Its size values are ints, so the
      // box stays on whole units.
      RectangleF box = new RectangleF(owner.Attributes.Pivot.X - 0.5f * min_width,
        owner.Attributes.Pivot.Y - 0.5f * min_height, min_width, min_height);

      // Converting through a Rectangle leaves the box on whole-unit edges.
      return GH_Convert.ToRectangle(box);
    }
    /// <summary>
    /// Places the input parameters in a column left of the component box. The column is as wide as
    /// the widest nickname plus 6, never less than 12, and each input gets an equal share of the
    /// box height, stacked top to bottom. Inputs without attributes get GH_LinkedParamAttributes
    /// linked to the component. Any state tags are then laid out to the left of each label, and if
    /// any exist all left edges are aligned. Does nothing when there are no inputs.
    /// </summary>
    public static void LayoutInputParams(IGH_Component owner, RectangleF componentBox)
    {
      var num_inputs = owner.Params.Input.Count;
      if (num_inputs == 0) return;

      var label_area_width = 0;
      foreach (var param in owner.Params.Input)
      {
        label_area_width = Math.Max(label_area_width, GH_FontServer.StringWidth(param.NickName, GH_FontServer.Standard));
      }

      // Example: a widest name of 30 gives a column of 36. An empty name gives 6, which is raised
      // to 12.
      label_area_width = Math.Max(label_area_width + 6, 12);

      // With a box height of 60 and 3 inputs, each input row is 20 high, starting at box.Y,
      // box.Y+20 and box.Y+40.
      var height_param = componentBox.Height/num_inputs;
      for (var i = 0; i <= num_inputs - 1; i++)
      {
        var param = owner.Params.Input[i];
        if (param.Attributes == null) param.Attributes = new GH_LinkedParamAttributes(param, owner.Attributes);

        var x = componentBox.X - label_area_width;
        var y = componentBox.Y + i*height_param;
        // The label rectangle stops 3 units short of the box, which leaves a gap between the text
        // and the capsule. The pivot below is still centred on the full column width.
        var w = label_area_width - 3;
        var h = height_param;

        param.Attributes.Pivot = new PointF(x + 0.5f*label_area_width, y + 0.5f*height_param);
        param.Attributes.Bounds = GH_Convert.ToRectangle(new RectangleF(x, y, w, h));
      }

      var has_tags = false;
      for (var i = 0; i <= num_inputs - 1; i++)
      {
        var param = owner.Params.Input[i];
        var atts = (GH_LinkedParamAttributes) param.Attributes;
        atts.m_renderTags = param.StateTags;
        // An empty tag set is stored as null, so the rendering code can skip it with a single null
        // test.
        if (atts.m_renderTags.Count == 0) atts.m_renderTags = null;

        if (atts.m_renderTags != null)
        {
          has_tags = true;
          var atts_bounds = GH_Convert.ToRectangle(atts.Bounds);
          // Tags are placed leftwards from the label rectangle. The label bounds then grow to the
          // union with the tag box, so hit testing and the outer bounds include the tags.
          atts.m_renderTags.Layout(atts_bounds, GH_StateTagLayoutDirection.Left);
          atts_bounds = atts.m_renderTags.BoundingBox;
          if (!atts_bounds.IsEmpty) atts.Bounds = RectangleF.Union(atts.Bounds, atts_bounds);
        }
      }

      // Tags widen only some labels, so every input is stretched to the leftmost edge found. This
      // keeps the column's outer edge straight while each right edge stays fixed.
      if (has_tags)
      {
        var left = float.MaxValue;
        for (var i = 0; i <= num_inputs - 1; i++)
        {
          var param = owner.Params.Input[i];
          var atts = param.Attributes;

          left = Math.Min(left, atts.Bounds.X);
        }

        for (var i = 0; i <= num_inputs - 1; i++)
        {
          var param = owner.Params.Input[i];
          var atts = param.Attributes;
          var b = atts.Bounds;
          // Width has to be computed from the old Right before X moves. Setting X first would
          // shift Right and give the wrong width.
          b.Width = b.Right - left;
          b.X = left;
          atts.Bounds = b;
        }
      }
    }

    /// <summary>
    /// Performs layout of all output parameters of a component.
    /// </summary>
    public static void LayoutOutputParams(IGH_Component owner, RectangleF componentBox)
    {
      // Mirrors LayoutInputParams on the right side. Labels start 3 units past the box and use the
      // full column width, tags grow to the right, and right edges are aligned to the rightmost
      // one.
      int num_outputs = owner.Params.Output.Count;
      if (num_outputs == 0) return;

      int label_area_width = 0;
      foreach (IGH_Param param in owner.Params.Output)
        label_area_width = Math.Max(label_area_width, GH_FontServer.StringWidth(param.NickName, GH_FontServer.Standard));

      label_area_width = Math.Max(label_area_width + 6, 12);

      float height_param = componentBox.Height / num_outputs;
      for (int i = 0; i <= num_outputs - 1; i++)
      {
        IGH_Param param = owner.Params.Output[i];
        if (param.Attributes == null) param.Attributes = new GH_LinkedParamAttributes(param, owner.Attributes);

        // The 3-unit gap here sits before the label, on the box side.
        float x = componentBox.Right + 3;
        float y = componentBox.Y + i*height_param;
        float w = label_area_width;
        float h = height_param;

        param.Attributes.Pivot = new PointF(x + 0.5f*label_area_width, y + 0.5f*height_param);
        param.Attributes.Bounds = GH_Convert.ToRectangle(new RectangleF(x, y, w, h));
      }

      bool has_tags = false;
      for (int i = 0; i <= num_outputs - 1; i++)
      {
        IGH_Param param = owner.Params.Output[i];
        GH_LinkedParamAttributes atts = (GH_LinkedParamAttributes) param.Attributes;
        // Same rule as for inputs: the attributes must be GH_LinkedParamAttributes, and an empty
        // tag set becomes null.
        atts.m_renderTags = param.StateTags;
        if (atts.m_renderTags.Count == 0) atts.m_renderTags = null;

        if (atts.m_renderTags != null)
        {
          has_tags = true;
          Rectangle atts_bounds = GH_Convert.ToRectangle(atts.Bounds);
          atts.m_renderTags.Layout(atts_bounds, GH_StateTagLayoutDirection.Right);
          atts_bounds = atts.m_renderTags.BoundingBox;
          if (!atts_bounds.IsEmpty) atts.Bounds = RectangleF.Union(atts.Bounds, atts_bounds);
        }
      }

      // Only X stays fixed for outputs, so extending the width is enough to reach the common right
      // edge.
      if (has_tags)
      {
        float right = float.MinValue;
        for (int i = 0; i <= num_outputs - 1; i++)
        {
          IGH_Param param = owner.Params.Output[i];
          IGH_Attributes atts = param.Attributes;

          right = Math.Max(right, atts.Bounds.Right);
        }

        for (int i = 0; i <= num_outputs - 1; i++)
        {
          IGH_Param param = owner.Params.Output[i];
          IGH_Attributes atts = param.Attributes;
          RectangleF b = atts.Bounds;
          b.Width = right - b.X;
          atts.Bounds = b;
        }
      }
    }

    /// <summary>
    /// Calculates the outer bounds of the component.
    /// </summary>
    /// <param name="owner">Component to layout. Cannot be Null.</param>
    /// <param name="bounds">Centre box to use.</param>
    /// <returns>The outer bounds of the component.</returns>
    public static RectangleF LayoutBounds(IGH_Component owner, RectangleF bounds)
    {
      // Get the union of all parameter bounds and the component box.
      foreach (var param in owner.Params)
        bounds = RectangleF.Union(bounds, param.Attributes.Bounds);

      // The union of the box and every parameter rectangle is grown by 2 units on each side. It
      // relies on the parameter layouts having already given each parameter its attributes.
      bounds.Inflate(2, 2);
      return bounds;
    }

    /// <summary>
    /// The component is added before its parameters, so in the resulting list each component comes
    /// directly ahead of its own parameter attributes.
    /// </summary>
    public override void AppendToAttributeTree(List<IGH_Attributes> attributes)
    {
      attributes.Add(this);
      foreach (var param in Owner.Params) param.Attributes.AppendToAttributeTree(attributes);
    }

    /// <summary>
    /// Holds the box from the most recent Layout call and is not recomputed until the layout runs
    /// again.
    /// </summary>
    public RectangleF ContentBox { get { return m_innerBounds; } }

    #endregion

    #region interaction

    /// <summary>
    /// Respond to mouse down events. Remove regions will be tested before insert regions.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Only left clicks count, only on variable-parameter components, and only when ZoomFadeHigh
      // is above 5. Below that the icons are too faint to target. The regions exist only after a
      // render in Control mode has built them.
      if (e.Button == MouseButtons.Left && m_drawZui && (GH_Canvas.ZoomFadeHigh > 5))
      {
        // Remove regions are tested before insert regions. A point lying inside both therefore
        // removes.
        if (m_removeRegions != null)
        {
          foreach (RemoveParamRegion reg in m_removeRegions)
          {
            // Check if this particular param can in fact be deleted.
            if (reg.Contains(e.CanvasLocation))
            {
              switch (reg.Side)
              {
                case GH_ParameterSide.Input:
                  // The component is asked again at click time whether the removal is allowed. The
                  // region only records that it was allowed when the layout ran.
                  if (m_varParamCast.CanRemoveParameter(GH_ParameterSide.Input, reg.Index))
                  {
                    // The undo record is taken before the change so it captures the previous
                    // state. If the component refuses to destroy the parameter, the record is
                    // deleted below.
                    Guid undo = Owner.RecordUndoEvent("Remove Parameter");
                    if (m_varParamCast.DestroyParameter(GH_ParameterSide.Input, reg.Index))
                    {
                      // Adjust Master Parameter
                      if (reg.Index == Owner.MasterParameterIndex)
                      {
                        // The master input itself was removed, so no input is master any more.
                        Owner.MasterParameterIndex = -1;
                      }
                      else if (reg.Index < Owner.MasterParameterIndex)
                      {
                        // Removing an input in front of the master moves the master up one slot.
                        // For example, master 3 with input 1 removed becomes master 2.
                        Owner.MasterParameterIndex--;
                      }

                      // This reads the parameter at reg.Index after DestroyParameter returns, so
                      // it expects that call to leave the input list unchanged.
                      Owner.Params.UnregisterInputParameter(Owner.Params.Input[reg.Index]);
                      // Maintenance runs after the list has changed, then listeners are told about
                      // the change, and finally the solution is expired so it recomputes.
                      m_varParamCast.VariableParameterMaintenance();
                      Owner.Params.OnParametersChanged();
                      Owner.ExpireSolution(true);
                    }
                    else
                    {
                      GH_Document owner = Owner.OnPingDocument();
                      if (owner != null)
                        owner.UndoServer.RemoveRecord(undo);
                    }
                  }
                  break;

                case GH_ParameterSide.Output:
                  if (m_varParamCast.CanRemoveParameter(GH_ParameterSide.Output, reg.Index))
                  {
                    Guid undo = Owner.RecordUndoEvent("Remove Parameter");
                    if (m_varParamCast.DestroyParameter(GH_ParameterSide.Output, reg.Index))
                    {
                      Owner.Params.UnregisterOutputParameter(Owner.Params.Output[reg.Index]);
                      m_varParamCast.VariableParameterMaintenance();
                      Owner.Params.OnParametersChanged();
                      Owner.ExpireSolution(true);
                    }
                    else
                    {
                      GH_Document owner = Owner.OnPingDocument();
                      if (owner != null)
                        owner.UndoServer.RemoveRecord(undo);
                    }
                  }
                  break;
              }

              // The click is reported as handled whenever a region was hit, even if the change was
              // refused or failed. Such a click never falls through to selection or dragging.
              return GH_ObjectResponse.Handled;
            }
          }
        }

        if (m_insertRegions != null)
        {
          foreach (InsertParamRegion reg in m_insertRegions)
          {
            if (reg.Contains(e.CanvasLocation))
            {
              switch (reg.Side)
              {
                case GH_ParameterSide.Input:
                  if (m_varParamCast.CanInsertParameter(GH_ParameterSide.Input, reg.Index))
                  {
                    Guid undo = Owner.RecordUndoEvent("Insert Parameter");
                    IGH_Param param = m_varParamCast.CreateParameter(GH_ParameterSide.Input, reg.Index);

                    if (param != null)
                    {
                      // Adjust Master Parameter
                      if (Owner.MasterParameterIndex >= reg.Index)
                      {
                        Owner.MasterParameterIndex++;
                      }

                      // The wire style is chosen before the parameter is registered, so the
                      // neighbour lookup still sees the old list.
                      param.WireDisplay = ImpliedParameterWireStyle(reg.Side, reg.Index);
                      Owner.Params.RegisterInputParam(param, reg.Index);
                      m_varParamCast.VariableParameterMaintenance();
                      Owner.Params.OnParametersChanged();
                      Owner.ExpireSolution(true);
                    }
                    else
                    {
                      GH_Document owner = Owner.OnPingDocument();
                      if (owner != null)
                        owner.UndoServer.RemoveRecord(undo);
                    }
                  }
                  break;

                case GH_ParameterSide.Output:
                  if (m_varParamCast.CanInsertParameter(GH_ParameterSide.Output, reg.Index))
                  {
                    Guid undo = Owner.RecordUndoEvent("Insert Parameter");
                    IGH_Param param = m_varParamCast.CreateParameter(GH_ParameterSide.Output, reg.Index);

                    if (param != null)
                    {
                      param.WireDisplay = ImpliedParameterWireStyle(reg.Side, reg.Index);
                      Owner.Params.RegisterOutputParam(param, reg.Index);
                      m_varParamCast.VariableParameterMaintenance();
                      Owner.Params.OnParametersChanged();
                      Owner.ExpireSolution(true);
                    }
                    else
                    {
                      GH_Document owner = Owner.OnPingDocument();
                      if (owner != null)
                        owner.UndoServer.RemoveRecord(undo);
                    }
                  }
                  break;
              }

              return GH_ObjectResponse.Handled;
            }
          }
        }
      }

      // Clicks outside every region, and all non-left clicks, go to the base behaviour.
      return base.RespondToMouseDown(sender, e);
    }

    /// <summary>
    /// Picks a wire style for a new parameter at index from the existing neighbours at index and
    /// index-1, both clamped into the current list. A faint or hidden style on either neighbour is
    /// copied, with the parameter at index checked first.
    /// </summary>
    private GH_ParamWireDisplay ImpliedParameterWireStyle(GH_ParameterSide side, int index)
    {
      int size = 0;
      if (side == GH_ParameterSide.Input)
        size = Owner.Params.Input.Count - 1;
      else
        size = Owner.Params.Output.Count - 1;

      // An empty side has no neighbours, so the default style is used.
      if (size < 0) return GH_ParamWireDisplay.@default;

      // Example with 3 inputs: an insert at 3 clamps both indices to 2, the last input. An insert
      // at 0 uses input 0 twice, and an insert at 1 uses inputs 1 and 0.
      int ii = index;
      int jj = index - 1;

      if (ii < 0) ii = 0;
      if (jj < 0) jj = 0;
      if (ii > size) ii = size;
      if (jj > size) jj = size;

      IGH_Param ip = null;
      IGH_Param jp = null;
      if (side == GH_ParameterSide.Input)
      {
        ip = Owner.Params.Input[ii];
        jp = Owner.Params.Input[jj];
      }
      else
      {
        ip = Owner.Params.Output[ii];
        jp = Owner.Params.Output[jj];
      }

      switch (ip.WireDisplay)
      {
        case GH_ParamWireDisplay.faint:
          return GH_ParamWireDisplay.faint;
        case GH_ParamWireDisplay.hidden:
          return GH_ParamWireDisplay.hidden;
      }
      switch (jp.WireDisplay)
      {
        case GH_ParamWireDisplay.faint:
          return GH_ParamWireDisplay.faint;
        case GH_ParamWireDisplay.hidden:
          return GH_ParamWireDisplay.hidden;
      }

      return GH_ParamWireDisplay.@default;
    }

    public override string PathName
    {
      get
      {
        // The text shows the nickname followed by the full name in parentheses.
        return String.Format("{0} ({1})", Owner.NickName, Owner.Name);
      }
    }

    /// <summary>
    /// The tooltip names the side and the zero-based index of the region under the point. Here
    /// insert regions are tested before remove regions, the opposite of RespondToMouseDown. Any
    /// other point gets the base tooltip.
    /// </summary>
    public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      if (m_insertRegions != null)
        foreach (var reg in m_insertRegions)
          if (reg.Contains(canvasPoint))
          {
            var direction_name = "input";
            if (reg.Side == GH_ParameterSide.Output) direction_name = "output";

            e.Icon = Resources.Res_ObjectIcons.InsertParameter_24x24;
            e.Title = "Insert Parameter";
            e.Text = String.Format("Insert an {0} parameter at index {1}", direction_name, reg.Index);
            return;
          }

      if (m_removeRegions != null)
        foreach (var reg in m_removeRegions)
          if (reg.Contains(canvasPoint))
          {
            var direction_name = "input";
            if (reg.Side == GH_ParameterSide.Output) direction_name = "output";

            e.Icon = Resources.Res_ObjectIcons.RemoveParameter_24x24;
            e.Title = "Remove Parameter";
            e.Text = String.Format("Remove the {0} parameter at index {1}", direction_name, reg.Index);
            return;
          }

      base.SetupTooltip(canvasPoint, e);
    }

    /// <summary>
    /// Asks the canvas to redraw while the mouse is within 15 units of the component. The ZUI icons
    /// change size with cursor distance, so they need fresh frames as the mouse moves.
    /// </summary>
    public override bool InvalidateCanvas(GH_Canvas canvas, GH_CanvasMouseEvent e)
    {
      if (!m_drawZui)
        return false;
      if (GH_Canvas.ZoomFadeHigh == 0)
        return false;

      // The visibility test takes its rectangle by ref, so Bounds is read again afterwards in case
      // the call changed the copy.
      var bounds = Bounds;
      if (!canvas.Viewport.IsVisible(ref bounds, 0f))
        return false;

      bounds = Bounds;
      bounds.Inflate(15, 15);

      return bounds.Contains(e.CanvasLocation);
    }

    #endregion

    #region geometry

    /// <summary>
    /// Performs rendering of all visual elements of this object.
    /// </summary>
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      // The Wires channel draws only the inputs' wires. The Objects channel drops the ZUI regions
      // and draws the capsule, which may rebuild them. Other channels draw nothing here.
      switch (channel)
      {
        case GH_CanvasChannel.Wires:
          foreach (IGH_Param param in Owner.Params.Input)
            param.Attributes.RenderToCanvas(canvas, GH_CanvasChannel.Wires);
          break;

        case GH_CanvasChannel.Objects:
          m_insertRegions = null;
          m_removeRegions = null;
          RenderComponentCapsule(canvas, graphics);
          break;
      }
    }

    public static void RenderComponentParameters(GH_Canvas canvas, Graphics graphics, IGH_Component owner, GH_PaletteStyle style)
    {
      int alpha = GH_Canvas.ZoomFadeLow;
      // Labels fade with zoom and are skipped once alpha falls below 5.
      if (alpha < 5) return;

      // Input names use FarCenter, aligning them toward the component box. Outputs switch to
      // NearCenter below, so both columns line up against the capsule.
      StringFormat format = GH_TextRenderingConstants.FarCenter;
      canvas.SetSmartTextRenderingHint();

      Color textColor = Color.FromArgb(alpha, style.Text);
      SolidBrush textBrush = new SolidBrush(textColor);

      foreach (IGH_Param param in owner.Params.Input)
      {
        RectangleF bounds = param.Attributes.Bounds;
        // Rectangles narrower than one unit are treated as hidden parameters.
        if (bounds.Width < 1f) continue; // Don't render hidden parameters

        graphics.DrawString(param.NickName, GH_FontServer.Standard, textBrush, bounds, format);

        GH_LinkedParamAttributes atts = (GH_LinkedParamAttributes)param.Attributes;
        if (atts.m_renderTags != null) atts.m_renderTags.RenderStateTags(graphics);
      }

      format = GH_TextRenderingConstants.NearCenter;
      foreach (IGH_Param param in owner.Params.Output)
      {
        RectangleF bounds = param.Attributes.Bounds;
        if (bounds.Width < 1f) continue; // Don't render hidden parameters

        graphics.DrawString(param.NickName, GH_FontServer.Standard, textBrush, bounds, format);

        GH_LinkedParamAttributes atts = (GH_LinkedParamAttributes)param.Attributes;
        if (atts.m_renderTags != null) atts.m_renderTags.RenderStateTags(graphics);
      }

      // One brush serves all labels and is released only after both loops.
      textBrush.Dispose();
    }

    /// <summary>
    /// Draws every part of the capsule, including the ZUI elements.
    /// </summary>
    protected void RenderComponentCapsule(GH_Canvas canvas, Graphics graphics)
    {
      RenderComponentCapsule(canvas, graphics, true, true, true, true, true, true);
    }
    /// <summary>
    /// Draws the selected parts of the component. The regions are cleared first and rebuilt only
    /// through RenderVariableParameterUI, so an off-screen or partly drawn component ends up with
    /// no clickable regions.
    /// </summary>
    protected void RenderComponentCapsule(GH_Canvas canvas, Graphics graphics, bool drawComponentBaseBox, bool drawComponentNameBox, bool drawJaggedEdges, bool drawParameterGrips, bool drawParameterNames, bool drawZuiElements)
    {
      m_insertRegions = null;
      m_removeRegions = null;

      var bounds = Bounds;
      // A 10-unit margin is given to the visibility test, and nothing is drawn if the component is
      // outside the viewport.
      if (!canvas.Viewport.IsVisible(ref bounds, 10f)) return;

      // Generate capsule outline
      var palette = GH_CapsuleRenderEngine.GetImpliedPalette(Owner);
      // A normal component that cannot preview is drawn with the Hidden palette.
      if (palette == GH_Palette.Normal && !Owner.IsPreviewCapable) palette = GH_Palette.Hidden;

      GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, palette);
      // A side with no parameters gets a jagged edge on the capsule.
      var left_jagged = Owner.Params.Input.Count == 0;
      var right_jagged = Owner.Params.Output.Count == 0;
      capsule.SetJaggedEdges(left_jagged, right_jagged);

      var style = GH_CapsuleRenderEngine.GetImpliedStyle(palette, Selected, Owner.Locked, Owner.Hidden);

      #region Add input and output parameter grips

      // One grip is placed per parameter, at the Y of that parameter's grip point.
      if (drawParameterGrips)
      {
        foreach (IGH_Param param in Owner.Params.Input)
          capsule.AddInputGrip(param.Attributes.InputGrip.Y);

        foreach (IGH_Param param in Owner.Params.Output)
          capsule.AddOutputGrip(param.Attributes.OutputGrip.Y);
      }

      #endregion

      graphics.SmoothingMode = SmoothingMode.HighQuality;
      canvas.SetSmartTextRenderingHint();

      // Both modes draw the message before the capsule body. In icon mode the box shows a 24×24
      // icon: a white placeholder when the component has none, and the locked variant when it is
      // locked.
      if (IsIconMode(Owner.IconDisplayMode))
      {
        if (drawComponentBaseBox)
        {
          if (Owner.Message != null)
            capsule.RenderEngine.RenderMessage(graphics, Owner.Message, style);

          capsule.Render(graphics, style);
        }

        if (drawComponentNameBox)
        {
          if (Owner.Icon_24x24 == null)
            capsule.RenderEngine.RenderIcon(graphics, Resources.Res_ObjectIcons.Icon_White_24x24, m_innerBounds, 0, 0);

          else if (Owner.Locked)
            capsule.RenderEngine.RenderIcon(graphics, Owner.Icon_24x24_Locked, m_innerBounds, 0, 0);

          else
            capsule.RenderEngine.RenderIcon(graphics, Owner.Icon_24x24, m_innerBounds, 0, 0);
        }
      }
      else
      {
        if (drawComponentBaseBox)
        {
          if (Owner.Message != null)
            capsule.RenderEngine.RenderMessage(graphics, Owner.Message, style);

          capsule.Render(graphics, style);
        }

        if (drawComponentNameBox)
        {
          // Outside icon mode the box becomes a black text capsule with the nickname written
          // vertically, matching the height that LayoutComponentBox reserved for it.
          GH_Capsule capsule_rest = null;

          // Create component name box
          capsule_rest = GH_Capsule.CreateTextCapsule(m_innerBounds,
            m_innerBounds,
            GH_Palette.Black,
              Owner.NickName,
              GH_FontServer.Large,
              GH_Orientation.vertical_center,
              3, 6);

          // Render component name box.
          capsule_rest.Render(graphics, Selected, Owner.Locked, false);

          capsule_rest.Dispose();
        }
      }

      if (drawComponentNameBox)
      {
        // The obsolete overlay appears only in Control drawing mode and only while the
        // CanvasObsoleteTags setting is on.
        if (Owner.Obsolete && (CentralSettings.CanvasObsoleteTags && canvas.DrawingMode == GH_CanvasMode.Control))
          GH_GraphicsUtil.RenderObjectOverlay(graphics, Owner, m_innerBounds);
      }

      // Labels and ZUI are drawn after the capsule body, so they sit on top of it.
      if (drawParameterNames)
      {
        RenderComponentParameters(canvas, graphics, Owner, style);
      }

      if (drawZuiElements)
      {
        RenderVariableParameterUI(canvas, graphics);
      }

      capsule.Dispose();
    }
    /// <summary>
    /// Draws the insert and remove icons. It is skipped for other components, when the zoom fade is
    /// zero, and outside Control mode, in which case the regions stay null and clicks ignore them.
    /// </summary>
    protected void RenderVariableParameterUI(GH_Canvas canvas, Graphics graphics)
    {
      if (m_drawZui == false) return;
      if (GH_Canvas.ZoomFadeHigh == 0) return;
      if (canvas.DrawingMode != GH_CanvasMode.Control) return;

      // The regions are rebuilt when either list is missing, using the parameter bounds from the
      // current layout.
      if (m_insertRegions == null || m_removeRegions == null)
        LayoutVariableParameterZui();

      // The screen cursor is converted to client and then canvas coordinates, so hover tests use
      // the same space as the regions.
      PointF cursor = canvas.PointToClient(Cursor.Position);
      cursor = canvas.Viewport.UnprojectPoint(cursor);

      #region Draw all InsertBars
      if (m_insertRegions != null)
      {
        foreach (InsertParamRegion bar in m_insertRegions)
          bar.Render(graphics, cursor, GH_Canvas.ZoomFadeHigh);
      }
      #endregion

      #region Draw all RemoveBars
      if (m_removeRegions != null)
      {
        foreach (RemoveParamRegion bar in m_removeRegions)
          bar.Render(graphics, cursor, GH_Canvas.ZoomFadeHigh);
      }
      #endregion
    }

    private void LayoutVariableParameterZui()
    {
      if (m_varParamCast == null) return;

      GH_ComponentParamServer srv = Owner.Params;
      int capacity = srv.Input.Count + srv.Output.Count;

      // Each side can have up to count+1 insert points, so inserts need at most inputs+outputs+2
      // slots. Removes need at most inputs+outputs. Unused capacity is trimmed at the end.
      m_insertRegions = new List<InsertParamRegion>(capacity + 2);
      m_removeRegions = new List<RemoveParamRegion>(capacity + 2);

      // Insert regions are built before remove regions. Each list keeps inputs ahead of outputs.
      LayoutVariableInsertInputZui();
      LayoutVariableInsertOutputZui();

      LayoutVariableRemoveInputZui();
      LayoutVariableRemoveOutputZui();

      m_removeRegions.TrimExcess();
      m_insertRegions.TrimExcess();
    }

    /// <summary>
    /// Adds an insert point on the left edge of the box at every permitted index from 0 to Count.
    /// With no inputs there is a single point, at the middle of the box.
    /// </summary>
    private void LayoutVariableInsertInputZui()
    {
      GH_ComponentParamServer srv = Owner.Params;

      if (srv.Input.Count == 0)
      {
        if (m_varParamCast.CanInsertParameter(GH_ParameterSide.Input, srv.Input.Count + 0))
        {
          float x = m_innerBounds.X;
          float y = m_innerBounds.Y + 0.5f * m_innerBounds.Height;
          InsertParamRegion insert = new InsertParamRegion(this, GH_ParameterSide.Input, 0, new PointF(x, y));

          m_insertRegions.Add(insert);
        }
      }
      else
      {
        // The loop includes Count, which gives an insert point after the last input. Example:
        // inputs spanning y 0–20 and 20–40 give points at y 0, 20 and 40.
        for (int i = 0; i <= srv.Input.Count; i++)
        {
          if (m_varParamCast.CanInsertParameter(GH_ParameterSide.Input, i))
          {
            // Index 0 sits at the top of the first input. Every later index sits at the bottom of
            // the input before it.
            if (i == 0)
            {
              float x = m_innerBounds.X;
              float y = srv.Input[i].Attributes.Bounds.Y;
              InsertParamRegion insert = new InsertParamRegion(this, GH_ParameterSide.Input, i, new PointF(x, y));

              m_insertRegions.Add(insert);
            }
            else
            {
              float x = m_innerBounds.X;
              float y = srv.Input[i - 1].Attributes.Bounds.Bottom;
              InsertParamRegion insert = new InsertParamRegion(this, GH_ParameterSide.Input, i, new PointF(x, y));

              m_insertRegions.Add(insert);
            }
          }
        }
      }
    }
    /// <summary>
    /// Mirrors LayoutVariableInsertInputZui on the right edge of the box, using the output list.
    /// </summary>
    private void LayoutVariableInsertOutputZui()
    {
      GH_ComponentParamServer srv = Owner.Params;

      if (srv.Output.Count == 0)
      {
        if (m_varParamCast.CanInsertParameter(GH_ParameterSide.Output, srv.Output.Count + 0))
        {
          float x = m_innerBounds.Right;
          float y = m_innerBounds.Y + 0.5f * m_innerBounds.Height;
          InsertParamRegion insert = new InsertParamRegion(this, GH_ParameterSide.Output, 0, new PointF(x, y));

          m_insertRegions.Add(insert);
        }
      }
      else
      {
        for (int i = 0; i <= srv.Output.Count; i++)
        {
          if (m_varParamCast.CanInsertParameter(GH_ParameterSide.Output, i))
          {
            if (i == 0)
            {
              float x = m_innerBounds.Right;
              float y = srv.Output[i].Attributes.Bounds.Y;
              InsertParamRegion insert = new InsertParamRegion(this, GH_ParameterSide.Output, i, new PointF(x, y));

              m_insertRegions.Add(insert);
            }
            else
            {
              float x = m_innerBounds.Right;
              float y = srv.Output[i - 1].Attributes.Bounds.Bottom;
              InsertParamRegion insert = new InsertParamRegion(this, GH_ParameterSide.Output, i, new PointF(x, y));

              m_insertRegions.Add(insert);
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds a remove point for each removable input, on the box's left edge at the vertical centre
    /// of that input.
    /// </summary>
    private void LayoutVariableRemoveInputZui()
    {
      GH_ComponentParamServer srv = Owner.Params;
      for (int i = 0; i <= srv.Input.Count - 1; i++)
      {
        if (m_varParamCast.CanRemoveParameter(GH_ParameterSide.Input, i))
        {
          float x = m_innerBounds.X;
          float y = 0.5f * (srv.Input[i].Attributes.Bounds.Y + srv.Input[i].Attributes.Bounds.Bottom);
          RemoveParamRegion remove = new RemoveParamRegion(this, GH_ParameterSide.Input, i, new PointF(x, y), srv.Input[i]);

          m_removeRegions.Add(remove);
        }
      }
    }
    /// <summary>
    /// Adds a remove point for each removable output, on the box's right edge at the vertical
    /// centre of that output.
    /// </summary>
    private void LayoutVariableRemoveOutputZui()
    {
      GH_ComponentParamServer srv = Owner.Params;
      for (int i = 0; i <= srv.Output.Count - 1; i++)
      {
        if (m_varParamCast.CanRemoveParameter(GH_ParameterSide.Output, i))
        {
          float x = m_innerBounds.Right;
          float y = 0.5f * (srv.Output[i].Attributes.Bounds.Y + srv.Output[i].Attributes.Bounds.Bottom);
          RemoveParamRegion remove = new RemoveParamRegion(this, GH_ParameterSide.Output, i, new PointF(x, y), srv.Output[i]);

          m_removeRegions.Add(remove);
        }
      }
    }

    /// <summary>
    /// Selects the glyph RenderZUIIcon draws inside its circle.
    /// </summary>
    private enum ZuiIcon
    {
      None,
      Remove,
      Insert,
      Cross
    }
    /// <summary>
    /// The cursor distance range 3 to 9 maps linearly onto an icon radius of 3 to 1.5, so icons
    /// shrink as the cursor moves away.
    /// </summary>
    private static Interval d_range = new Interval(3.0, 9.0);
    private static Interval s_range = new Interval(3.0, 1.5);
    /// <summary>
    /// Draws a round ZUI icon at the centre of bounds, sized by the cursor's distance from that
    /// centre and faded by alpha.
    /// </summary>
    private static void RenderZUIIcon(Graphics graphics, RectangleF bounds, PointF cursor, int alpha, ZuiIcon iconType)
    {
      float x = bounds.X + 0.5f * bounds.Width;
      float y = bounds.Y + 0.5f * bounds.Height;
      float d = GH_GraphicsUtil.Distance(new PointF(x, y), cursor);

      // Example: a distance of 6 gives t 0.5 and a radius of 2.25. A distance of 0 gives 3.75,
      // clamped to 3. A distance of 12 gives 0.75, clamped to 1.5.
      double t = d_range.NormalizedParameterAt(d);
      float r = Convert.ToSingle(s_range.ParameterAt(t));
      r = Math.Min(r, 3.0f);
      r = Math.Max(r, 1.5f);

      bounds = new RectangleF(x - r, y - r, 2 * r, 2 * r);

      Color cLine, cFill, cIcon;
      // Remove icons are white with a black glyph, while insert icons, and any other type, are
      // black with a white glyph.
      switch (iconType)
      {
        case ZuiIcon.Remove:
          cLine = Color.FromArgb(alpha, Color.Black);
          cFill = Color.FromArgb(alpha, Color.White);
          cIcon = Color.FromArgb(alpha, Color.Black);
          break;

        case ZuiIcon.Insert:
        default:
          cLine = Color.FromArgb(alpha, Color.Black);
          cFill = Color.FromArgb(alpha, Color.Black);
          cIcon = Color.FromArgb(alpha, Color.White);
          break;
      }

      SolidBrush fill = new SolidBrush(cFill);
      graphics.FillEllipse(fill, bounds);
      fill.Dispose();

      Pen line = new Pen(cLine, 0.5f);
      graphics.DrawEllipse(line, bounds);
      line.Dispose();

      // The glyph arms reach half the radius and the stroke is a quarter of it, so the glyph
      // scales together with the circle.
      float R = 0.5f * r;
      float th = 0.25f * r;

      Pen icon = new Pen(cIcon, th);
      switch (iconType)
      {
        case ZuiIcon.None:
          break;

        case ZuiIcon.Insert:
          graphics.DrawLine(icon, x - R, y, x + R, y);
          graphics.DrawLine(icon, x, y - R, x, y + R);
          break;

        case ZuiIcon.Remove:
          graphics.DrawLine(icon, x - R, y, x + R, y);
          break;

        case ZuiIcon.Cross:
          // The diagonal arms are shortened by 0.25 so the cross stays inside the circle.
          R = R - 0.25f;
          graphics.DrawLine(icon, x - R, y - R, x + R, y + R);
          graphics.DrawLine(icon, x - R, y + R, x + R, y - R);
          break;
      }

      icon.Dispose();
    }

    /// <summary>
    /// A clickable insert point: a circle of radius RadiusMax around a grip point on the box edge,
    /// remembering the side and the index the new parameter would take.
    /// </summary>
    private class InsertParamRegion
    {
      public const float RadiusMin = 1.5f;
      public const float RadiusMax = 3.0f;

      private GH_ComponentAttributes m_attributes;
      private RectangleF m_bounds;
      private GH_ParameterSide m_side;
      private int m_index;

      public InsertParamRegion(GH_ComponentAttributes owner, GH_ParameterSide side, int index, PointF grip)
      {
        m_attributes = owner;
        m_index = index;
        m_side = side;
        // The stored bounds are a 6×6 square centred on the grip.
        m_bounds = new RectangleF(grip.X - RadiusMax, grip.Y - RadiusMax, 2 * RadiusMax, 2 * RadiusMax);
      }

      public GH_ComponentAttributes Attributes { get { return m_attributes; } }
      public IGH_Component Component { get { return m_attributes.Owner; } }
      public RectangleF Bounds { get { return m_bounds; } set { m_bounds = value; } }
      public int Index { get { return m_index; } set { m_index = value; } }
      public GH_ParameterSide Side { get { return m_side; } set { m_side = value; } }

      /// <summary>
      /// The quick square test comes first. The point is then accepted only if it lies within 3
      /// units of the centre, which makes the hit area round.
      /// </summary>
      public virtual bool Contains(PointF pt)
      {
        if (!Bounds.Contains(pt))
          return false;

        float ptX = 0.5f * (Bounds.Left + Bounds.Right);
        float ptY = 0.5f * (Bounds.Top + Bounds.Bottom);

        return (GH_GraphicsUtil.Distance(pt, new PointF(ptX, ptY)) <= RadiusMax);
      }
      /// <summary>
      /// When hovered, draws a hatched marker between the component's outer edge and the icon, then
      /// always draws the icon.
      /// </summary>
      public virtual void Render(Graphics graphics, PointF cursor, int alpha)
      {
        if (Contains(cursor))
        {
          float left = 0f;
          float right = 0f;

          // The marker is 0.5 inset from the region's top and bottom, so it is 5 units high.
          float top = Bounds.Top + 0.5f;
          float bottom = Bounds.Bottom - 0.5f;

          switch (Side)
          {
            // Inputs span from 2 inside the component's outer left edge to 1 before the region.
            // Outputs span from 1 past the region to 2 inside the outer right edge.
            case GH_ParameterSide.Input:
              left = Attributes.Bounds.Left + 2f;
              right = Bounds.Left - 1f;
              break;

            case GH_ParameterSide.Output:
              left = Bounds.Right + 1f;
              right = Attributes.Bounds.Right - 2f;
              break;
          }

          RectangleF plate = RectangleF.FromLTRB(left, top, right, bottom);

          HatchBrush highlight = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.Transparent);
          // Index 0 gets the top-end shape, index Count the bottom-end shape, and any other index
          // the middle shape. With no parameters, index 0 takes the top shape.
          if (Index == 0)
            graphics.FillPolygon(highlight, InsertBarTop(plate));
          else if (Side == GH_ParameterSide.Input && Index == Attributes.Owner.Params.Input.Count)
            graphics.FillPolygon(highlight, InsertBarBottom(plate));
          else if (Side == GH_ParameterSide.Output && Index == Attributes.Owner.Params.Output.Count)
            graphics.FillPolygon(highlight, InsertBarBottom(plate));
          else
            graphics.FillPolygon(highlight, InsertBarMiddle(plate));
          highlight.Dispose();
        }

        RenderZUIIcon(graphics, Bounds, cursor, alpha, ZuiIcon.Insert);
      }
    }

    /// <summary>
    /// A remove point uses the same hit area and placement rules as an insert point and also keeps
    /// the parameter it would remove.
    /// </summary>
    private class RemoveParamRegion : InsertParamRegion
    {
      private IGH_Param m_param;

      public RemoveParamRegion(GH_ComponentAttributes owner, GH_ParameterSide side, int index, PointF grip, IGH_Param param) : base(owner, side, index, grip)
      {
        m_param = param;
      }

      public IGH_Param Param { get { return m_param; } }

      public override void Render(Graphics graphics, PointF cursor, int alpha)
      {
        if (Contains(cursor))
        {
          // The hover outline is the parameter's bounds shrunk by 1 horizontally and 2 vertically,
          // with an inner rectangle 1 unit smaller still.
          RectangleF rec_outer = Param.Attributes.Bounds;
          rec_outer.Inflate(-1, -2);

          RectangleF rec_inner = rec_outer;
          rec_inner.Inflate(-1, -1);

          HatchBrush highlight = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.Transparent);
          // Under the default alternate fill mode the two nested rectangles fill only the band
          // between them, giving a hatched frame around the parameter.
          GraphicsPath path = new GraphicsPath();
          path.AddRectangle(rec_outer);
          path.AddRectangle(rec_inner);
          graphics.FillPath(highlight, path);

          path.Dispose();
          highlight.Dispose();
        }

        RenderZUIIcon(graphics, Bounds, cursor, alpha, ZuiIcon.Remove);
      }
    }

    /// <summary>
    /// Outline of a 1-unit-thick bar across the middle of rec with 1-unit legs running down to its
    /// bottom. It marks an insert above the first parameter.
    /// </summary>
    private static PointF[] InsertBarTop(RectangleF rec)
    {
      float x1 = rec.Left;
      float x2 = x1 + 01f;
      float x4 = rec.Right;
      float x3 = x4 - 01f;
      float y2 = rec.Top + 0.5f * rec.Height - 0.5f;
      float y3 = rec.Top + 0.5f * rec.Height + 0.5f;
      float y4 = rec.Bottom;

      return new[]
      {
        new PointF(x1, y2),
        new PointF(x4, y2),
        new PointF(x4, y4),
        new PointF(x3, y4),
        new PointF(x3, y3),
        new PointF(x2, y3),
        new PointF(x2, y4),
        new PointF(x1, y4),
      };
    }
    /// <summary>
    /// Outline of two full-height 1-unit side posts joined by a 1-unit bar at mid-height. It marks
    /// an insert between two parameters.
    /// </summary>
    private static PointF[] InsertBarMiddle(RectangleF rec)
    {
      float x1 = rec.Left;
      float x2 = x1 + 01f;
      float x3 = rec.Right;
      float x4 = x3 - 01f;
      float y1 = rec.Top;
      float y2 = rec.Top + 0.5f * rec.Height - 0.5f;
      float y3 = rec.Top + 0.5f * rec.Height + 0.5f;
      float y4 = rec.Bottom;

      return new[]
      {
        new PointF(x1, y1),
        new PointF(x2, y1),
        new PointF(x2, y2),
        new PointF(x4, y2),
        new PointF(x4, y1),
        new PointF(x3, y1),
        new PointF(x3, y4),
        new PointF(x4, y4),
        new PointF(x4, y3),
        new PointF(x2, y3),
        new PointF(x2, y4),
        new PointF(x1, y4),
      };
    }
    /// <summary>
    /// Outline of a 1-unit bar at mid-height with legs rising to the top of rec. It marks an insert
    /// after the last parameter.
    /// </summary>
    private static PointF[] InsertBarBottom(RectangleF rec)
    {
      float x1 = rec.Left;
      float x2 = x1 + 01f;
      float x4 = rec.Right;
      float x3 = x4 - 01f;
      float y1 = rec.Top;
      float y2 = rec.Top + 0.5f * rec.Height - 0.5f;
      float y3 = rec.Top + 0.5f * rec.Height + 0.5f;

      return new[]
      {
        new PointF(x1, y1),
        new PointF(x2, y1),
        new PointF(x2, y2),
        new PointF(x3, y2),
        new PointF(x3, y1),
        new PointF(x4, y1),
        new PointF(x4, y3),
        new PointF(x1, y3),
      };
    }

    /// <summary>
    /// Reports whether a point hits any current insert or remove region. It returns false while the
    /// lists are null.
    /// </summary>
    private bool IsZuiCoordinate(PointF pt)
    {
      if (m_insertRegions != null)
      {
        foreach (InsertParamRegion reg in m_insertRegions)
        {
          if (reg.Contains(pt))
            return true;
        }
      }

      if (m_removeRegions != null)
      {
        foreach (RemoveParamRegion reg in m_removeRegions)
        {
          if (reg.Contains(pt))
            return true;
        }
      }

      return false;
    }

    #endregion
  }
}
