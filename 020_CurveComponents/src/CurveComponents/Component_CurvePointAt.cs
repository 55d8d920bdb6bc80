/*
 * Turns each incoming curve into the point at a stored fraction of its length, and draws the
 * object on the canvas as a slider that edits that fraction. The attributes class reads and writes
 * Owner.Parameter. A drag clamps and rounds the value, stores it and expires the solution. That
 * re-runs CollectVolatileData_FromSources, which evaluates every curve again. Each evaluated point
 * goes into the output tree under its source path, and also into a point list and bounding box
 * used for viewport preview. The fraction is saved and restored through Write/Read and through
 * SaveState/LoadState.
 */
using System;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper;

namespace CurveComponents
{
  public class Attributes_CurvePointAt : GH_ResizableAttributes<Component_CurvePointAt>
  {
    /// <summary>
    /// Drag state: 0 is idle, 1 means pressed on the grip but not yet moved, and 2 means dragging.
    /// Moving from 1 to 2 is the only place undo is recorded, so a click without movement records
    /// nothing.
    /// </summary>
    int m_drag = 0;
    /// <summary>
    /// The mouse position and parameter captured at mouse down. Each move works out the offset from
    /// these rather than adding steps, so rounding never builds up over a drag.
    /// </summary>
    System.Drawing.PointF m_pre_drag_point;
    double m_pre_drag_param;

    /// <summary>
    /// Cached capsule. ExpireLayout sets it to null and PrepareForRender rebuilds it when bounds
    /// may have changed.
    /// </summary>
    GH_Capsule m_box;
    /// <summary>
    /// Rail and grip rectangles are recomputed in Layout and shared by hit testing, dragging and
    /// Render.
    /// </summary>
    System.Drawing.Rectangle m_rail;
    System.Drawing.Rectangle m_grip;
    public Attributes_CurvePointAt(Component_CurvePointAt owner) : base(owner)
    {
      Pivot = new System.Drawing.PointF(0, 0);
      Bounds = new System.Drawing.RectangleF(0, 0, 120, 20);
    }

    /// <summary>
    /// Only the left and right borders can be grabbed, so only the width resizes; Layout forces the
    /// height back to MinimumSize.Height anyway.
    /// </summary>
    protected override System.Windows.Forms.Padding SizingBorders
    {
      get
      {
        return new System.Windows.Forms.Padding(8, 0, 8, 0);
      }
    }

    protected override System.Drawing.Size MinimumSize
    {
      get
      {
        return new System.Drawing.Size(80, 20);
      }
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Only a press inside the grip starts a drag; a press anywhere else goes to the base class
        // (moving or resizing the object).
        if (m_grip.Contains(GH_Convert.ToPoint(e.CanvasLocation)))
        {
          m_drag = 1;
          m_pre_drag_point = e.CanvasLocation;
          m_pre_drag_param = Owner.Parameter;

          // Capture makes the canvas keep sending move and up events here until Release.
          return GH_ObjectResponse.Capture;
        }
      }
      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (m_drag == 1 && e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // On the first real move, autosave and the undo record happen before Parameter changes, so
        // undo restores the value from before the drag.
        m_drag = 2;

        Owner.TriggerAutoSave(Owner.InstanceGuid);
        Owner.RecordUndoEvent("Curve Point Drag");
      }

      if (m_drag > 1 && e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Pixel offset is turned into a parameter offset over the grip's travel. For example, a
        // rail 100 wide with a 30 px grip has a stroke of 70, so moving 35 px right adds 0.5.
        double delta = (e.CanvasX - m_pre_drag_point.X);
        double stroke = m_rail.Width - m_grip.Width;
        double parDelta = delta / stroke;

        double newParam = m_pre_drag_param + parDelta;

        newParam = Math.Max(newParam, 0.0);
        newParam = Math.Min(newParam, 1.0);
        // Clamped to [0, 1] first, then rounded to three decimals.
        newParam = Math.Round(newParam, 3);

        Owner.Parameter = newParam;
        Owner.ExpireSolution(true);

        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Also releases a press that never moved (state 1).
      if (m_drag > 0)
      {
        m_drag = 0;
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseUp(sender, e);
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();
      m_box = null;
    }
    protected override void Layout()
    {
      // Keeps the user's resized width but never less than 80; height is always 20.
      float width = Math.Max(Bounds.Width, MinimumSize.Width);
      float height = MinimumSize.Height;

      Bounds = new System.Drawing.RectangleF(Pivot, new System.Drawing.SizeF(width, height));

      m_rail = GH_Convert.ToRectangle(Bounds);
      // The rail is inset 10 px on each side and 2 px top and bottom. With the default width of
      // 120, the rail is 100 wide, the grip 30 and the stroke 70; a parameter of 0.5 puts the grip
      // at rail.X + 35.
      m_rail.Inflate(-10, -2);
      m_grip = m_rail;
      m_grip.Width = 30;

      double stroke = m_rail.Width - m_grip.Width;
      double advance = stroke * Owner.Parameter;

      m_grip.X = (int)(m_rail.X + advance);
    }

    protected override void PrepareForRender(GH_Canvas canvas)
    {
      if (m_box == null)
      {
        // The capsule carries one input and one output grip, because the object has sources and
        // output like any parameter.
        m_box = GH_Capsule.CreateCapsule(Bounds, GH_CapsuleRenderEngine.GetImpliedPalette(Owner));
        m_box.AddInputGrip(InputGrip.Y);
        m_box.AddOutputGrip(OutputGrip.Y);
      }
    }

    protected override void Render(GH_Canvas canvas, System.Drawing.Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires)
      {
        RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
      }
      if (channel == GH_CanvasChannel.Objects)
      {
        m_box.Render(graphics, Selected, Owner.Locked, Owner.Hidden);

        var p = System.Drawing.Color.FromArgb(150, System.Drawing.Color.White);
        var b = new System.Drawing.SolidBrush(p);
        graphics.FillRectangle(b, m_rail);
        b.Dispose();

        GH_GraphicsUtil.ShadowRectangle(graphics, m_rail, 8, 30);

        // Clipping keeps the grip's side shadows inside the rail.
        graphics.SetClip(m_rail);
        GH_GraphicsUtil.ShadowVertical(graphics, m_grip.X, m_rail.Y, m_rail.Bottom, 15, false, 50);
        GH_GraphicsUtil.ShadowVertical(graphics, m_grip.Right, m_rail.Y, m_rail.Bottom, 15, true, 50);
        graphics.ResetClip();

        graphics.FillRectangle(System.Drawing.Brushes.White, m_grip);
        graphics.DrawRectangle(System.Drawing.Pens.Black, m_grip);

        // The label shows two decimals, so a dragged value of 0.333 shows as "0.33".
        string txt_p = string.Format("{0:0.00}", Owner.Parameter);
        var fmt_n = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
        fmt_n.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
        fmt_n.Alignment = System.Drawing.StringAlignment.Center;
        fmt_n.LineAlignment = System.Drawing.StringAlignment.Center;
        graphics.DrawString(txt_p, GH_FontServer.Standard, System.Drawing.Brushes.Black, m_grip, fmt_n);

        graphics.DrawRectangle(System.Drawing.Pens.Black, m_rail);
      }
    }
  }

  /// <summary>
  /// A floating parameter rather than a component. Its output is computed while collecting data
  /// from its sources, not in a solve step.
  /// </summary>
  public class Component_CurvePointAt : GH_Param<GH_Point>, IGH_StateAwareObject, IGH_PreviewObject
  {
    /// <summary>
    /// Preview copy of the evaluated points. It is null when there are no sources, and
    /// DrawViewportWires checks for that.
    /// </summary>
    Point3dList m_points;
    bool m_hidden = false;
    /// <summary>
    /// Fraction of curve length to evaluate; the default is the length midpoint.
    /// </summary>
    double m_param = 0.5;


    /// <summary>
    /// Union of all evaluated points, reset on every collection; exposed as ClippingBox for
    /// preview.
    /// </summary>
    BoundingBox m_clip_box = BoundingBox.Empty;
#pragma warning disable 0618
    public Component_CurvePointAt() : base(new GH_InstanceDescription("Point On Curve", "CurvePoint", "Evaluates a curve at a specific location", "Curve", "Analysis")) { }
#pragma warning restore 0618
    public override void CreateAttributes()
    {
      m_attributes = new Attributes_CurvePointAt(this);
    }

    public double Parameter
    {
      get { return m_param; }
      // The setter neither clamps nor expires. The drag and menu handlers call ExpireSolution
      // themselves, and LoadState/Read accept any value.
      set { m_param = value; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    public override bool IconCapableUI
    {
      get
      {
        return false;
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.CurvePointAt_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{7F6A9D34-0470-4bb7-AADD-07496BCBE572}"); }
    }

    public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      Menu_AppendWireDisplay(menu);
      Menu_AppendDisconnectWires(menu);

      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "0.0  (start)", Menu_00Clicked);
      Menu_AppendItem(menu, "1/4  (quarter)", Menu_025Clicked);
      Menu_AppendItem(menu, "1/3  (third)", Menu_13Clicked);
      Menu_AppendItem(menu, "1/2  (mid)", Menu_05Clicked);
      Menu_AppendItem(menu, "2/3  (two thirds)", Menu_23Clicked);
      Menu_AppendItem(menu, "3/4  (three quarters)", Menu_075Clicked);
      Menu_AppendItem(menu, "1.0  (end)", Menu_10Clicked);
    }
    private void Menu_00Clicked(Object sender, EventArgs e)
    {
      Parameter = 0.0;
      ExpireSolution(true);
    }
    private void Menu_025Clicked(Object sender, EventArgs e)
    {
      Parameter = 0.25;
      ExpireSolution(true);
    }
    private void Menu_13Clicked(Object sender, EventArgs e)
    {
      // Preset fractions such as 1/3 are stored unrounded, unlike dragged values.
      Parameter = 1.0 / 3.0;
      ExpireSolution(true);
    }
    private void Menu_05Clicked(Object sender, EventArgs e)
    {
      Parameter = 0.5;
      ExpireSolution(true);
    }
    private void Menu_23Clicked(Object sender, EventArgs e)
    {
      Parameter = 2.0 / 3.0;
      ExpireSolution(true);
    }
    private void Menu_075Clicked(Object sender, EventArgs e)
    {
      Parameter = 0.75;
      ExpireSolution(true);
    }
    private void Menu_10Clicked(Object sender, EventArgs e)
    {
      Parameter = 1.0;
      ExpireSolution(true);
    }
    public override GH_ParamKind Kind
    {
      get
      {
        return GH_ParamKind.floating;
      }
    }

    protected override void CollectVolatileData_FromSources()
    {
      // Everything is reset first, so with no sources the output is empty and nothing is
      // previewed.
      m_clip_box = BoundingBox.Empty;
      m_points = null;
      m_data.Clear();

      if (SourceCount == 0)
        return;

      m_points = new Point3dList();

      GH_Curve gh_curve = new GH_Curve();

      foreach (IGH_Param param in Sources)
      {
        // Each source collects its own data first. Sources that did not reach Collected or
        // Computed are skipped.
        param.CollectData();
        if (!(param.Phase == GH_SolutionPhase.Collected || param.Phase == GH_SolutionPhase.Computed))
          continue;

        for (int i = 0; i < param.VolatileData.PathCount; i++)
        {
          GH_Path path = param.VolatileData.Path(i);
          var branch = param.VolatileData.Branch(i);

          // Empty branches stay as empty paths and null items stay as nulls, so the output tree
          // keeps the input's structure.
          if (branch.Count == 0)
            m_data.EnsurePath(path);
          else
          {
            foreach (IGH_Goo tmp in branch)
            {
              if (tmp == null)
              {
                m_data.Append(null, path);
                continue;
              }

              // One GH_Curve instance is reused for every cast. Items that cannot convert to a
              // curve add an error and no output item.
              if (gh_curve.CastFrom(tmp))
              {
                double t;
                // The length fraction is mapped to a curve parameter, so 0.5 gives the point at
                // half the arc length, not the middle of the domain. If this fails, an error is
                // added and that branch ends up shorter than its input.
                if (gh_curve.Value.NormalizedLengthParameter(m_param, out t))
                {
                  Point3d point = gh_curve.Value.PointAt(t);

                  m_data.Append(new GH_Point(point), path);
                  m_points.Add(point);
                  m_clip_box.Union(point);
                }
                else
                  AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be evaluated");
              }
              else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Data conversion failed from {0} to curve", tmp.TypeName));
            }
          }
        }
      }

      m_data.TrimExcess();
      m_points.TrimExcess();
    }
    public void LoadState(String state)
    {
      try
      {
        double new_param = m_param;

        // Parsing failure is reported as a runtime error and leaves the current fraction
        // unchanged.
        if (double.TryParse(state, out new_param))
          m_param = new_param;
        else
          throw new Exception("Cannot parse number: " + state);
      }
      catch (Exception x)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "State failed to deserialize: " + x.Message);
      }
    }
    public string SaveState()
    {
      // Round-trip format, so LoadState gets back the exact same double.
      return m_param.ToString("R");
    }
    public BoundingBox ClippingBox
    {
      get
      {
        return m_clip_box;
      }
    }

    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
    }

    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (m_points == null)
        return;
      if (m_points.Count == 0)
        return;

      // Points are drawn at size 5, using the selected wire colour when the object is selected.
      if (Attributes.Selected)
        args.Display.DrawPoints(m_points, CentralSettings.PreviewPointStyle, 5, args.WireColour_Selected);
      else
        args.Display.DrawPoints(m_points, CentralSettings.PreviewPointStyle, 5, args.WireColour);
    }

    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }

    public bool IsPreviewCapable
    {
      get { return true; }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The fraction is stored under "parameter", and Read expects that same key.
      writer.SetDouble("parameter", m_param);

      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      m_param = reader.GetDouble("parameter");

      return base.Read(reader);
    }
  }
}
