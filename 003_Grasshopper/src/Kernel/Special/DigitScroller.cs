/*
 * Provides a canvas parameter that outputs one number picked with a digit scroller, together with
 * the attributes that size, draw and route mouse input to that scroller. The attributes keep the
 * scroller inside the object bounds, minus a 6-unit margin on each side, and forward presses,
 * drags and double-clicks to it. The parameter listens to the scroller's ValueChanged event and
 * expires the solution only when the value differs from m_currentValue, which is resynced after
 * each value set outside that event. Digits, radix and value persist both in archives and in saved
 * states.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using System.Drawing;
using Grasshopper.GUI.Base;
using Grasshopper.GUI;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using GH_IO.Serialization;
#pragma warning disable 1591

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// DigitScroller attributes manage the interface elements of Digit scroller
  /// </summary>
  public class GH_DigitScrollerAttributes : GH_ResizableAttributes<GH_DigitScroller>
  {
    #region Constructor
    /// <summary>
    /// Height is fixed at 20 in both MinimumSize and MaximumSize, so only the width (250 to 2500)
    /// can be resized.
    /// </summary>
    private const int ScrollerMinWidth = 250;

    public GH_DigitScrollerAttributes(GH_DigitScroller nOwner)
      : base(nOwner)
    {
      // Starts at the minimum size, and lays out at once so the scroller bounds are valid before
      // the first render.
      Bounds = new Rectangle(new Point(), MinimumSize);
      ExpireLayout();
      Layout();
    }
    #endregion

    #region Core
    public override void ExpireLayout()
    {
      // The cached capsule is disposed so PrepareForRender rebuilds it from the new Bounds.
      base.ExpireLayout();

      if (m_scrollerCapsule != null)
      {
        m_scrollerCapsule.Dispose();
        m_scrollerCapsule = null;
      }
    }
    protected override void Layout()
    {
      // Rebuilds Bounds at the current Pivot with the existing size, so moving the object moves
      // its bounds.
      RectangleF layoutBounds = new RectangleF(Pivot, Bounds.Size);
      Bounds = GH_Convert.ToRectangle(layoutBounds);

      Owner.Scroller.AllowTextInput = true;
      Owner.Scroller.DrawBorder     = false;
      // Keeps the scroller in canvas coordinates on ScrollerBox, which is what the hit tests in
      // the mouse handlers compare against.
      Owner.Scroller.Bounds         = GH_Convert.ToRectangle(ScrollerBox);
      Owner.Scroller.Prefix         = Owner.ImpliedNickName;
    }

    public RectangleF ScrollerBox
    {
      get
      {
        // Shrinks only horizontally, by 6 on each side, the same width as SizingBorders. A
        // 250-wide object gives a 238-wide scroller box.
        RectangleF box = Bounds;
        box.Inflate(-6.0f, 0.0f);
        return box;
      }
    }

    #endregion

    #region Interaction
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // Below 0.5 zoom every mouse handler here ignores the event, although the digits are still
        // drawn down to 0.4.
        if (sender.Viewport.Zoom < 0.5f)
        {
          return GH_ObjectResponse.Ignore;
        }

        if (ScrollerBox.Contains(e.CanvasLocation))
        {
          // Double left click in box
          Owner.Scroller.ShowTextInputBox(sender, true, sender.Viewport.XFormMatrix(GH_Viewport.GH_DisplayMatrix.CanvasToControl));
          return GH_ObjectResponse.Handled;
        }
      }

      return GH_ObjectResponse.Ignore;
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Viewport.Zoom < 0.5f)
      {
        return GH_ObjectResponse.Ignore;
      }

      if (e.Button == MouseButtons.Left)
      {
        // Records where the press started, so later moves can tell a drag from a plain click.
        m_mousemoved = false;
        m_mousedown = e.ControlLocation;
      }

      switch (Owner.Scroller.MouseDown(e.WinFormsEventArgs, e.CanvasLocation))
      {
        case GH_DigitScrollerBase.GH_MouseAction.DigitDown:
        case GH_DigitScrollerBase.GH_MouseAction.RadixDown:
          // Mode 1 arms a drag. Capture routes the following moves and the release back to these
          // attributes.
          m_dragmode = 1;
          return GH_ObjectResponse.Capture;
        case GH_DigitScrollerBase.GH_MouseAction.SignDown:
          // A sign click acts at once, with no drag to follow.
          m_dragmode = 0;
          return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Viewport.Zoom < 0.5f)
      {
        return GH_ObjectResponse.Ignore;
      }

      if (e.Button == MouseButtons.Left
        && !m_mousemoved
        && e.ControlLocation != m_mousedown)
      {
        // Any change of the control-space location marks the gesture as a drag, which stops
        // MouseUp from treating it as a selection click.
        m_mousemoved = true;
      }

      switch (e.Button)
      {
        case MouseButtons.None:
          {
            // Hovering without a button: show a cursor matching the region under the pointer
            if (((RectangleF)Owner.Scroller.RadixBox).Contains(e.CanvasLocation))
            {
              // Hovering picks the cursor from the region under the pointer: the radix box first,
              // then each digit box.
              Instances.CursorServer.AttachCursor(sender, "GH_NumericSlider");
              return GH_ObjectResponse.Handled;
            }

            foreach (RectangleF scrollBox in Owner.Scroller.ScrollBoxes)
            {
              if (scrollBox.Contains(e.CanvasLocation))
              {
                Instances.CursorServer.AttachCursor(sender, "GH_DigitScrollUpDown");
                return GH_ObjectResponse.Handled;
              }
            }

            break;
          }
        case MouseButtons.Left:
          {
            if (m_dragmode == 1)
            {
              // On the first move of an armed drag, an autosave and one undo record are made
              // before the value changes. The switch to mode 2 keeps later moves from adding more
              // records.
              Owner.TriggerAutoSave(Owner.InstanceGuid);
              Owner.RecordUndoEvent("Scroller change");
              m_dragmode = 2;
            }

            if (m_dragmode == 2)
            {
              Owner.Scroller.MouseMove(e.WinFormsEventArgs, e.CanvasLocation);
              return GH_ObjectResponse.Handled;
            }

            break;
          }
      }

      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Viewport.Zoom < 0.5f)
      {
        return GH_ObjectResponse.Ignore;
      }

      // Repaints on every release above the zoom limit, whatever the mode.
      sender.Invalidate();

      if (m_dragmode > 0)
      {
        m_dragmode = 0;
        // The drag ends before any selection, and Release gives up the capture taken in MouseDown.
        Owner.Scroller.MouseUp(e.WinFormsEventArgs, e.CanvasLocation);
        if (!m_mousemoved && e.Button == MouseButtons.Left)
        {
          GH_RelevantObjectData obj = new GH_RelevantObjectData(e.CanvasLocation);
          obj.CreateObjectData(Owner);
          Owner.OnPingDocument().Select(obj);
        }
        return GH_ObjectResponse.Release;
      }

      if (!m_mousemoved && e.Button == MouseButtons.Left)
      {
        GH_RelevantObjectData obj = new GH_RelevantObjectData(e.CanvasLocation);

        obj.CreateObjectData(Owner);
        // A still click outside the scroller ends here only if it changed the selection. Otherwise
        // the base class handles it.
        if (Owner.OnPingDocument().Select(obj) == GH_SelectionState.Changed)
        {
          return GH_ObjectResponse.Release;
        }
      }

      return base.RespondToMouseUp(sender, e);
    }
    #endregion

    #region Properties
    protected override Size MinimumSize
    {
      get { return new Size(ScrollerMinWidth, 20); }
    }

    protected override Size MaximumSize
    {
      get { return new Size(2500, 20); }
    }

    protected override Padding SizingBorders
    {
      get { return new Padding(6, 0, 6, 0); }
    }
    /// <summary>
    /// The object has an output grip only.
    /// </summary>
    public override bool HasInputGrip
    {
      get { return false; }
    }

    public override bool TooltipEnabled
    {
      get
      {
        return true;
      }
    }
    #endregion

    #region Rendering

    /// <summary>
    /// Built lazily from Bounds and discarded by ExpireLayout, so it always matches the current
    /// layout.
    /// </summary>
    private GH_Capsule m_scrollerCapsule = null;

    protected override void PrepareForRender(GH_Canvas canvas)
    {
      if (m_scrollerCapsule == null)
      {
        m_scrollerCapsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Hidden, 3, 0);
        // The output grip is placed at the vertical position reported by OutputGrip.
        m_scrollerCapsule.AddOutputGrip(OutputGrip.Y);
      }
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel != GH_CanvasChannel.Objects)
      {
        return;
      }

      // Skip rendering when not visible
      RectangleF visCapsule = Bounds;
      // Skips drawing when the bounds, widened by a 10-unit margin, are off-screen.
      if (!canvas.Viewport.IsVisible(ref visCapsule, 10))
      {
        return;
      }

      // Update prefix if implied nickname has changed
      string impliedNickName = Owner.ImpliedNickName;
      // The nickname or the recipients can change without a new layout, so the prefix is checked
      // on every draw.
      if (!impliedNickName.Equals(Owner.Scroller.Prefix, StringComparison.Ordinal))
      {
        Owner.Scroller.Prefix = impliedNickName;
      }

      // Set canvas and capsule states
      GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Hidden, Selected, Owner.Locked, true);
      graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      canvas.SetSmartTextRenderingHint();

      // Render grips, background and highlight before the scroller
      m_scrollerCapsule.RenderEngine.RenderGrips(graphics);
      m_scrollerCapsule.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, style);
      m_scrollerCapsule.RenderEngine.RenderHighlight(graphics);

      // Draw the scroller itself only if the canvas zoom keeps them easy to read
      if (canvas.Viewport.Zoom > 0.4f)
      {
        // The fill comes from the skin palette for the locked and selected state. It is then
        // scaled by 1.25 for the top colour and by 0.75 for the bottom one.
        Color Col = Color.HotPink;

        if (Owner.Locked)
        {
          if (Selected)
          {
            Col = GH_Skin.palette_locked_selected.Fill;
          }
          else
          {
            Col = GH_Skin.palette_locked_standard.Fill;
          }
        }
        else
        {
          if (Selected)
          {
            Col = GH_Skin.palette_normal_selected.Fill;
          }
          else
          {
            Col = GH_Skin.palette_normal_standard.Fill;
          }
        }

        Owner.Scroller.TopColour = GH_GraphicsUtil.ScaleColour(Col, 1.25);
        Owner.Scroller.BottomColour = GH_GraphicsUtil.ScaleColour(Col, 0.75);

        // Render the scroller to a given area
        graphics.SetClip(ScrollerBox);
        // The clip keeps the digits out of the 6-unit side margins.
        Owner.Scroller.Render(graphics);
        graphics.ResetClip();

        // Render edge lines on both sides of the scroller
        Pen P = new Pen(style.Edge);
        // Layout sets these bounds from ScrollerBox, so the two lines mark the scroller's left and
        // right edges.
        Rectangle SB = Owner.Scroller.Bounds;
        graphics.DrawLine(P, SB.Left, SB.Top, SB.Left, SB.Bottom);
        graphics.DrawLine(P, SB.Right, SB.Top, SB.Right, SB.Bottom);
        P.Dispose();
      }

      graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      // Outlines go last, over the background and the scroller.
      m_scrollerCapsule.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, style);
    }
    #endregion

    /// <summary>
    /// Drag state: 0 for idle, 1 for pressed on a digit or the radix and waiting for a move, 2 for
    /// dragging.
    /// </summary>
    private int m_dragmode;
    /// <summary>
    /// True once the pointer has moved since the last left press.
    /// </summary>
    private bool m_mousemoved;
    /// <summary>
    /// Control-space location of the last left press.
    /// </summary>
    private Point m_mousedown;
  }

  /// <summary>
  /// Digit Scroller allows users to set a numeric value with a scroller type interface
  /// </summary>
  public class GH_DigitScroller : GH_Param<global::Grasshopper.Kernel.Types.GH_Number>, IGH_StateAwareObject, IGH_InitCodeAware
  {
    #region Fields
    private GH_DigitScrollerBase m_scroller;
    /// <summary>
    /// Last value that expired the solution. It is compared in InternalScrollerValueChanged to
    /// filter repeated events.
    /// </summary>
    private decimal m_currentValue;
    #endregion

    #region Constructors
    /// <summary>
    /// Instantiate a new GH_DigitScroller
    /// </summary>
    public GH_DigitScroller()
      : base(new GH_InstanceDescription("Digit Scroller", string.Empty, "Numeric scroller for single numbers", "Params", "Input"))
    {
      // Defaults are 12 digits with 3 decimal places and a value of 0.25, right-aligned.
      m_scroller = new GH_DigitScrollerBase();
      m_scroller.Digits = 12;
      m_scroller.DecimalPlaces = 3;
      m_scroller.Value = 0.25M;
      m_scroller.AllowRadixDrag = true;
      m_scroller.AmplifyMotion = false;
      m_scroller.DigitAlign = GH_DigitAlign.Right;
      // Synced before subscribing, so the first real change is detected.
      m_currentValue = m_scroller.Value;
      m_scroller.ValueChanged += InternalScrollerValueChanged;
      m_scroller.Invalidated += InternalScrollerInvalidated;
    }
    #endregion

    #region Initialisation
    public void SetInitCode(string code)
    {
      try
      {
        // Check if we can convert to a number
        double val = 000;

        // Text that does not convert to a number leaves the current value unchanged.
        if (!GH_Convert.ToDouble(code, ref val, GH_Conversion.Secondary))
        {
          return;
        }

        // Clamps into [-1073741824, 1073741823.5]. For example, 5e9 becomes 1073741823.5.
        val = Math.Min(val, +1073741823.5);
        val = Math.Max(val, -1073741824);

        // Events are suppressed so the init value neither fires ValueChanged nor expires the
        // solution.
        m_scroller.RaiseEvents = false;
        m_scroller.Value = Convert.ToDecimal(val);
        m_scroller.RaiseEvents = true;
      }
      catch (Exception ex)
      {
      }

      // Runs even if the conversion throws, so m_currentValue always reflects the scroller after
      // this call.
      m_currentValue = m_scroller.Value;
    }
    public override void CreateAttributes()
    {
      m_attributes = new GH_DigitScrollerAttributes(this);
    }
    protected override void CollectVolatileData_Custom()
    {
      // Each solution replaces the data with one GH_Number, converting the decimal value to
      // double.
      m_data.Clear();
      m_data.Append(new GH_Number((double)m_scroller.Value));
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the number scroller associated with this object
    /// </summary>
    public GH_DigitScrollerBase Scroller
    {
      get { return m_scroller; }
    }
    public override GH_ParamKind Kind
    {
      get { return GH_ParamKind.floating; }
    }
    public override GH_ParamData DataType
    {
      get { return GH_ParamData.local; }
    }
    public override string TypeName
    {
      get { return "Number"; }
    }
    #endregion

    #region Events
    void InternalScrollerValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      // Only update when the new value is different
      if (m_currentValue == e.Value)
      {
        // Setting the same value again does not trigger a recompute.
        return;
      }

      m_currentValue = e.Value;
      // Expires downstream objects and requests a new solution.
      ExpireSolution(true);
    }
    void InternalScrollerInvalidated(object sender, EventArgs e)
    {
      // Any visual change in the scroller repaints the whole canvas.
      Instances.RedrawCanvas();
    }
    #endregion

    #region Additional
    public string ImpliedNickName
    {
      get
      {
        // An explicit nickname wins. Otherwise, a name shared by every recipient, compared
        // ignoring case, is used with the first recipient's casing. With recipients "Radius" and
        // "radius" the result is "Radius". With "Radius" and "Count", or with no recipients, it is
        // empty.
        if (NickName.Length == 0)
        {
          if (Recipients.Count > 0)
          {
            string foundName = Recipients[0].Name;
            for (int i = 1; i <= Recipients.Count - 1; i++)
            {
              // Compare against first recipient, ignore casing
              if (!Recipients[i].Name.Equals(foundName, StringComparison.OrdinalIgnoreCase))
              {
                return string.Empty;
              }
            }

            return foundName;
          }
          else
          {
            return string.Empty;
          }
        }
        else
        {
          return NickName;
        }
      }
    }

    protected internal override string HtmlHelp_Source()
    {
      var desc = new GH_HtmlFormatter(this)
      {
        Title = "Digit Scroller",
        Description = "A scroller is a special interface object that allows for quick setting of individual numeric values. " +
        "You can change the values by dragging the digits up or down, by dragging the radix point left and right, by clicking " +
        "on the sign symbol or by double clicking and entering a numeric expression. Note that scroller only have output grips.",
        ContactURI = "support@vendor.example"
      };

      return desc.HtmlFormat();
    }
    public override bool IconCapableUI
    {
      get { return false; }
    }
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
    }
    #endregion

    #region NOGUI
    /// <summary>
    /// Secondary exposure in the ribbon
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_DigitScroller_24x24; }
    }
    #endregion

    public override string InstanceDescription
    {
      // Uses the scroller's decimal value in its default string form.
      get { return Scroller.Value.ToString(); }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{33BCF975-A0B2-4b54-99FD-585C893B9E88}"); }
    }

    #region I/O

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The key names and types here must match those in Read.
      var chunk = writer.CreateChunk("Scroller");
      chunk.SetInt32("Digits", Scroller.Digits);
      chunk.SetInt32("Radix", Scroller.Radix);
      chunk.SetDecimal("Value", Scroller.Value);

      chunk.SetString("Prefix", Scroller.Prefix);
      chunk.SetString("Suffix", Scroller.Suffix);

      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The base data is read first, and a failure there stops before the scroller chunk is
      // touched.
      if (!base.Read(reader))
      {
        return false;
      }

      var chunk = reader.FindChunk("Scroller");
      if (chunk == null)
      {
        reader.AddMessage("Scroller property chunk is missing, archive is corrupt.", GH_Message_Type.error);
        return false;
      }

      Scroller.Digits = chunk.GetInt32("Digits");
      Scroller.Radix = chunk.GetInt32("Radix");
      // Events are not suppressed here, so this set may expire the solution through ValueChanged
      // before the resync below.
      Scroller.Value = chunk.GetDecimal("Value");

      Scroller.Prefix = chunk.GetString("Prefix");
      Scroller.Suffix = chunk.GetString("Suffix");

      m_currentValue = m_scroller.Value;

      return true;
    }
    #endregion

    #region IGH_StateAwareObject Members

    public string SaveState()
    {
      GH_LooseChunk chunk = new GH_LooseChunk("scroller");

      chunk.SetInt32("Digits", Scroller.Digits);
      chunk.SetInt32("Radix", Scroller.Radix);
      // The value is stored as a double, so decimal precision beyond a double is lost. Prefix and
      // suffix are not part of the state.
      chunk.SetDouble("Value", (double)Scroller.Value);

      return chunk.Serialize_Xml();
    }

    public void LoadState(string state)
    {
      GH_LooseChunk chunk = new GH_LooseChunk("scroller");
      chunk.Deserialize_Xml(state);

      int iDigits = Scroller.Digits;
      // Each key is optional, and a missing key keeps the scroller's current setting.
      chunk.TryGetInt32("Digits", ref iDigits);

      int iRadix = Scroller.Radix;
      chunk.TryGetInt32("Radix", ref iRadix);

      double dValue = (double)Scroller.Value;
      chunk.TryGetDouble("Value", ref dValue);

      // All three settings are applied without events, then m_currentValue is synced and the
      // solution is expired once without an immediate recompute.
      Scroller.RaiseEvents = false;
      Scroller.Digits = iDigits;
      Scroller.Radix = iRadix;
      Scroller.Value = Convert.ToDecimal(dValue);
      Scroller.RaiseEvents = true;
      m_currentValue = m_scroller.Value;
      ExpireSolution(false);

    }
    #endregion
  }
}
