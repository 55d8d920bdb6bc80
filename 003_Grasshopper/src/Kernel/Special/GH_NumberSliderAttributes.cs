/*
 * Draws a number slider on the canvas as a name capsule beside a slider capsule, and passes mouse
 * input to the owner's embedded slider control. Layout sizes the name box from the measured
 * nickname and gives the rest of the width to the slider. Render runs Layout again whenever the
 * nickname changes. A press on the slider sets the drag mode and snap distance. The first
 * left-button move then records undo and autosave, later moves drive the slider, and mouse-up ends
 * the drag. A double-click on the slider opens an inline text box whose committed text is parsed
 * by TextInputHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;

using Grasshopper.GUI;
using Rhino.Geometry;
using Rhino;
using GH_IO.Serialization;

using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
  public class GH_NumberSliderAttributes : Attributes.GH_ResizableAttributes<GH_NumberSlider>
  {
    /// <summary>
    /// Pixels added to the name width to give the smallest starting total width.
    /// </summary>
    const int SliderMinWidth = 120;

    /// <summary>
    /// 0 means idle, 1 means pressed on the slider but not yet moved, and 2 means dragging. Render
    /// shows the balloon tag while this is above 0.
    /// </summary>
    int m_dragmode;
    List<Interval> m_sticky;
    /// <summary>
    /// The nickname from the last layout. Its null start forces a layout on the first Render.
    /// </summary>
    string m_cachedName;
    Rectangle m_boundsName;
    Rectangle m_boundsSlider;
    public GH_NumberSliderAttributes(GH_NumberSlider nOwner) : base(nOwner)
    {
      // Expiring and then laying out makes both bounds rectangles valid before the first Render or
      // hit test.
      ExpireLayout();
      Layout();
    }

    protected override void Layout()
    {
      string name = Owner.ImpliedNickName;
      SizeF textsize = (SizeF)GH_FontServer.MeasureString(name, GH_FontServer.Standard);
      // Adds 10 pixels of padding but never goes below MinimumSize.Height (20). A text width of 30
      // gives 40, and an empty name still gets 20.
      textsize.Width = Math.Max(textsize.Width + 10, MinimumSize.Height);

      // Keeps a wider width that the user has set, otherwise uses name width plus 120. A 40-pixel
      // name gives at least 160. The height is always 20.
      Bounds = new RectangleF(Pivot.X, Pivot.Y, Math.Max(Bounds.Width, textsize.Width + SliderMinWidth), MinimumSize.Height);
      Bounds = GH_Convert.ToRectangle(Bounds);

      m_boundsName = GH_Convert.ToRectangle(new RectangleF(Pivot.X, Pivot.Y, textsize.Width,  MinimumSize.Height));
      // The slider area starts at the right edge of the name box and runs to the right edge of
      // Bounds.
      m_boundsSlider = Rectangle.FromLTRB(m_boundsName.Right, m_boundsName.Top, Convert.ToInt32(Bounds.Right), m_boundsName.Bottom);

      // Border, shadow and background are drawn by the capsules in Render, so the control's own
      // versions are switched off.
      Owner.Slider.DrawControlBorder = false;
      Owner.Slider.DrawControlShadows = false;
      Owner.Slider.DrawControlBackground = false;

      Owner.Slider.TickCount = 11;
      Owner.Slider.TickFrequency = 5;
      Owner.Slider.RailDarkColour = Color.FromArgb(30, Color.Black);
      Owner.Slider.TickDisplay = GH_SliderTickDisplay.Simple;
      Owner.Slider.RailDisplay = GH_SliderRailDisplay.Simple;

      Owner.Slider.Padding = new Padding(6, 2, 6, 1);
      Owner.Slider.Bounds = m_boundsSlider;
    }


    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // The inline editor needs a zoom of at least 0.9 and a hit inside the slider area. Any
        // other left double-click, including one on the name, opens the popup editor.
        if (sender.Viewport.Zoom >= 0.9 && m_boundsSlider.Contains(GH_Convert.ToPoint(e.CanvasLocation)))
        {
          // Build initial value first
          string initial = Owner.Slider.GripTextPure;

          // For an expression slider, the editor starts with the expression evaluated at x =
          // current value. If parsing fails or the result isn't numeric, the raw grip text is
          // kept.
          if (Owner.IsExpression)
          {
            var expression = new GH_ExpressionParser(false);

            try
            {
              expression.CacheSymbols(Owner.Expression);
              expression.AddVariable("x", Owner.Slider.Value);

              var result = expression.Evaluate();
              if (result.IsNumeric)
                initial = result.ToString();
            }
            catch (Exception) { }
          }

          // Setup input handler and show text editor box
          Owner.Slider.TextInputHandlerDelegate = TextInputHandler;
          // The handler is set before the box opens so that committed text reaches
          // TextInputHandler.
          Owner.Slider.ShowTextInputBox(sender, true, sender.Viewport.XFormMatrix(GH_Viewport.GH_DisplayMatrix.CanvasToControl), initial);

        }
        else
        {
          Owner.PopupEditor();
        }

        return GH_ObjectResponse.Handled;
      }

      return GH_ObjectResponse.Ignore;
    }


    void TextInputHandler(GH_SliderBase slider, string text)
    {
      // Blank input leaves the value unchanged.
      if (string.IsNullOrWhiteSpace(text))
        return;

      try
      {
        double val = 0;
        // Text that doesn't convert is ignored. A double outside decimal's range makes
        // Convert.ToDecimal throw, and the catch swallows that.
        if (GH_Convert.ToDouble(text, ref val, GH_Conversion.Secondary))
          Owner.TrySetSliderValue(Convert.ToDecimal(val));
      }
      catch (Exception) { }

    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // The slider control decides whether the press hits it. Otherwise the base attributes handle
      // it, for example selecting or moving the object.
      if (Owner.Slider.MouseDown(e.WinFormsEventArgs, e.CanvasLocation))
      {
        m_dragmode = 1;
        

        sender.Invalidate();

        // Compute snap distance - the value range covered by ten pixels of the rail
        var rail = Owner.Slider.Rail;
        // Snap distance is the value range covered by ten screen pixels. A rail of 100 px at zoom
        // 2 gives 200 px; a range of 0 to 10 gives 0.05 per pixel, so the snap is 0.5.
        decimal dseg = rail.Right - rail.Left;
        dseg *= Convert.ToDecimal(sender.Viewport.Zoom);
        decimal dfull = Owner.Slider.Maximum - Owner.Slider.Minimum;
        decimal delta = dfull / dseg;
        decimal sticky = delta * 10M;
        Owner.Slider.SnapDistance = sticky;

        // Capture routes the following move and up events here until Release.
        return GH_ObjectResponse.Capture;
      }
      else
      {
        return base.RespondToMouseDown(sender, e);
      }
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      switch (e.Button)
      {
        case MouseButtons.None:

          if (Owner.Slider.Grip.Contains(e.CanvasLocation))
          {
            Instances.CursorServer.AttachCursor(sender, "GH_NumericSlider");
            return GH_ObjectResponse.Handled;
          }

          break;

        case MouseButtons.Left:

          // Undo and autosave are recorded once per drag, on the first move. A press without a
          // move records nothing.
          if (m_dragmode == 1)
          {
            Owner.TriggerAutoSave(Owner.InstanceGuid);
            Owner.RecordUndoEvent("Slider change");
            m_dragmode = 2;
          }
          if (m_dragmode == 2)
          {
            Owner.Slider.MouseMove(e.WinFormsEventArgs, e.CanvasLocation);           
            return GH_ObjectResponse.Handled;
          }

          break;
      }
      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Only a drag that started on the slider is released here. Resetting the mode lets the next
      // press start fresh.
      if (m_dragmode > 0)
      {
        m_dragmode = 0;

        Owner.Slider.MouseUp(e.WinFormsEventArgs, e.CanvasLocation);
        
        sender.Invalidate();
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseUp(sender, e);
    }

    /// <summary>
    /// Minimum and maximum both fix the height at 20. Only the width can change, from 100 to 5000.
    /// </summary>
    protected override Size MinimumSize
    {
      get
      {
        return new Size(100, 20);
      }
    }

    protected override Size MaximumSize
    {
      get
      {
        return new Size(5000, 20);
      }
    }

    /// <summary>
    /// Only the right edge is a 6-pixel sizing border.
    /// </summary>
    protected override Padding SizingBorders
    {
      get
      {
        return new Padding(0, 0, 6, 0);
      }
    }

    public override bool HasInputGrip
    {
      get
      {
        return false;
      }
    }

    public override bool TooltipEnabled
    {
      get
      {
        return true;
      }
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel != GH_CanvasChannel.Objects)
        return;

      // Refresh the layout when the name changes
      string name = Owner.ImpliedNickName;

      // Ordinal comparison, so any change in case or characters triggers a new layout.
      if (m_cachedName == null || !name.Equals(m_cachedName, StringComparison.Ordinal))
      {
        m_cachedName = name;
        ExpireLayout();
        Layout();
      }

      // Check if we're visible
      var cbounds = Bounds;
      // The layout is refreshed before this cull, so bounds stay current even when the object is
      // off screen.
      if (!canvas.Viewport.IsVisible(ref cbounds, 10)) { return; }

      // The two radius sets are complementary, each with 3 where the other has 0.
      int[] rounding = { 3, 0, 0, 3 };
      int[] rndsld = { 0, 3, 3, 0 };

      GH_Capsule capsule = null;
      // Warning and Error get their own palettes. Every other level draws the name with the Hidden
      // palette.
      switch (Owner.RuntimeMessageLevel)
      {
        case GH_RuntimeMessageLevel.Warning:
          capsule = GH_Capsule.CreateTextCapsule(m_boundsName,  m_boundsName, GH_Palette.Warning, name, rounding, 5);
          break;

        case GH_RuntimeMessageLevel.Error:
          capsule = GH_Capsule.CreateTextCapsule(m_boundsName, m_boundsName, GH_Palette.Error, name, rounding, 5);
          break;

        default:
          capsule = GH_Capsule.CreateTextCapsule(m_boundsName, m_boundsName, GH_Palette.Hidden, name, rounding, 5);
          break;
      }

      capsule.Render(graphics, Selected, Owner.Locked, true);
      capsule.Dispose();

      GH_Capsule sliderCapsule = GH_Capsule.CreateCapsule(m_boundsSlider, GH_Palette.Normal, rndsld, 5);
      sliderCapsule.AddOutputGrip(this.OutputGrip.Y);
      sliderCapsule.Render(graphics, Selected, Owner.Locked, false);
      sliderCapsule.Dispose();

      // A plain slider formats its value with "{0}". An expression slider shows the text of its
      // first output item as a literal mask, so the grip displays the computed result.
      if (!Owner.IsExpression || Owner.VolatileDataCount == 0)
      {
        Owner.Slider.FormatMask = "{0}";
      }
      else
      {
        object vdata = Owner.VolatileData.Branch(0)[0];
        Owner.Slider.FormatMask = ((GH_Number)vdata).Value.ToString();
      }

      // At 0 the slider isn't drawn. Between 0 and 255 it is covered by the capsule fill at alpha
      // 255 − fade. A fade of 55 gives alpha 200 over the padded area.
      var zoomfade = GH_Canvas.ZoomFadeLow;
      if (zoomfade > 0)
      {
        // render slider
        Owner.Slider.Render(graphics);
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

        if (zoomfade < 255)
        {
          GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, false);
          SolidBrush brush = new SolidBrush(Color.FromArgb(255 - zoomfade, style.Fill));

          Rectangle sliderbounds = Owner.Slider.Bounds;
          sliderbounds.X += Owner.Slider.Padding.Left;
          sliderbounds.Y += Owner.Slider.Padding.Top;
          sliderbounds.Width -= Owner.Slider.Padding.Horizontal;
          sliderbounds.Height -= Owner.Slider.Padding.Vertical;

          graphics.FillRectangle(brush, sliderbounds);
          brush.Dispose();
        }
      }

      // While an expression slider is dragged, the raw value appears in a tag above the grip
      // centre. The clip is inflated by 1000 so the tag can extend past the object.
      if (m_dragmode > 0 && Owner.IsExpression)
      {
        var gripLocation = Owner.Slider.Grip.Location;
        gripLocation.X += 0.5f * Owner.Slider.Grip.Width;

        var clip = Bounds;
        clip.Inflate(1000, 1000);

        GH_GraphicsUtil.RenderBalloonTag(graphics, "Original: " + Owner.Slider.GripTextPure, GH_FontServer.Standard, gripLocation, clip);
      }
    }
  }
}
