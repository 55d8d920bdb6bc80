using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Base;
using Grasshopper.GUI;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;

using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Data;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Provides the canvas attributes for the colour picker object.
  /// </summary>
  public class GH_ColourPickerAttributes : GH_Attributes<GH_ColourPickerObject>
  {
    #region Fields
    /// <summary>
    /// The picker draws and hit-tests in canvas coordinates, because canvas mouse locations and
    /// tooltip points are passed to it unchanged.
    /// </summary>
    private GH_ColourPickerBase m_picker = new GH_ColourPickerBase();
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_ColourPickerAttributes"/> class.
    /// </summary>
    /// <param name="owner">The <see cref="GH_ColourPickerObject"/> that owns these attributes.</param>
    public GH_ColourPickerAttributes(GH_ColourPickerObject owner)
      : base(owner)
    {
      // This is the fixed object size. After the 4 px frame inset and 2 more px of padding, the
      // picker gets 180-12 = 168 by 310-12 = 298 px.
      this.Bounds = new RectangleF(0, 0, 180, 310);
      // Every colour change from the picker, including intermediate drag steps, flows back into
      // the owner through this handler.
      this.m_picker.ColorChanged += PickerColourChanged;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Gets an indication whether this object has an Input grip.
    /// </summary>
    public override bool HasInputGrip
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets an indication whether this object has an Output grip.
    /// </summary>
    public override bool HasOutputGrip
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Respond to MouseDoubleClick events on a <see cref="GH_CanvasObject"/>.
    /// </summary>
    /// <param name="sender">Source Grasshopper canvas.</param>
    /// <param name="e">Mouse event data.</param>
    /// <returns>A <see cref="GH_ObjectResponse"/> defining how Grasshopper should respond to the actual MouseDown event.</returns>
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // The picker only takes part above 60% zoom. Below that, clicks fall through to the default
      // behaviour, such as selecting or dragging the object.
      if (sender.Viewport.Zoom > 0.6 && m_picker.MouseDoubleClick(e.WinFormsEventArgs, e.CanvasLocation, sender, sender.Viewport.XFormMatrix(GH_Viewport.GH_DisplayMatrix.CanvasToControl)))
      {
        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    /// <summary>
    /// Respond to MouseDown events on a <see cref="GH_CanvasObject"/>.
    /// </summary>
    /// <param name="sender">Source Grasshopper canvas.</param>
    /// <param name="e">Mouse event data.</param>
    /// <returns>A <see cref="GH_ObjectResponse"/> defining how Grasshopper should respond to the actual MouseDown event.</returns>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Viewport.Zoom > 0.6 && e.Button == MouseButtons.Left)
      {
        // A press that starts a drag returns Capture, so later moves and the release are routed to
        // this object until Release.
        if (m_picker.MouseDown(e.WinFormsEventArgs, e.CanvasLocation))
        {
          return GH_ObjectResponse.Capture;
        }
        // A plain click on a mode button or similar is consumed without capturing the mouse.
        if (m_picker.MouseClick(e.WinFormsEventArgs, e.CanvasLocation))
        {
          return GH_ObjectResponse.Handled;
        }
      }

      return base.RespondToMouseDown(sender, e);
    }

    /// <summary>
    /// Respond to MouseMove events on a <see cref="GH_CanvasObject"/>.
    /// </summary>
    /// <param name="sender">Source Grasshopper canvas.</param>
    /// <param name="e">Mouse event data.</param>
    /// <returns>A <see cref="GH_ObjectResponse"/> defining how Grasshopper should respond to the actual MouseMove event.</returns>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Viewport.Zoom > 0.6)
      {
        if (e.Button == MouseButtons.Left)
        {
          // Moves that the picker does not consume fall through to the base handler.
          bool changed = m_picker.MouseMove(e.WinFormsEventArgs, e.CanvasLocation);
          if (changed)
          {
            return GH_ObjectResponse.Handled;
          }
        }
      }

      return base.RespondToMouseMove(sender, e);
    }

    /// <summary>
    /// Respond to MouseUp events on a <see cref="GH_CanvasObject"/>.
    /// </summary>
    /// <param name="sender">Source Grasshopper canvas.</param>
    /// <param name="e">Mouse event data.</param>
    /// <returns>A <see cref="GH_ObjectResponse"/> defining how Grasshopper should respond to the actual MouseUp event.</returns>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // There is no zoom check here, so a drag captured at high zoom is still released if the zoom
      // changes mid-drag.
      if (e.Button == MouseButtons.Left)
      {
        if (m_picker.MouseUp(e.WinFormsEventArgs, e.CanvasLocation))
        {
          return GH_ObjectResponse.Release;
        }
      }

      return base.RespondToMouseUp(sender, e);
    }

    /// <summary>
    /// Respond to Tooltip requests.
    /// </summary>
    /// <param name="point">Location in world coordinates.</param>
    /// <param name="e">Tooltip event data.</param>
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      // The tooltip point is in canvas units and is rounded to whole pixels to match the picker's
      // integer boxes.
      Point p = GH_Convert.ToPoint(point);

      // The boxes are tested in this order, channels first and the slice last, and the first hit
      // wins.
      if (m_picker.ChannelBox0.Contains(p) || m_picker.ChannelBox1.Contains(p) || m_picker.ChannelBox2.Contains(p) || m_picker.ChannelBox3.Contains(p))
      {
        e.Title = "Colour Channel";
        e.Text = "Drag to change the colour channel";
        e.Icon = Resources.Res_ObjectIcons.Obj_ColourPickerChannel_24x24;
        return;
      }

      if (m_picker.SRCSpaceBox.Contains(p))
      {
        e.Title = "Eye-Dropper";
        e.Text = "Click and drag to pick a colour of the screen";
        e.Icon = Resources.Res_GUI.Colour_Mode_SRC_20x20;
        return;
      }

      if (m_picker.RGBSpaceBox.Contains(p))
      {
        e.Title = "RGB Space";
        e.Text = "Click to pick colours in RGB space";
        e.Icon = Resources.Res_GUI.Colour_Mode_RGB_20x20;
        return;
      }

      if (m_picker.HSVSpaceBox.Contains(p))
      {
        e.Title = "HSV Space";
        e.Text = "Click to pick colours in HSV space";
        e.Icon = Resources.Res_GUI.Colour_Mode_HSV_20x20;
        return;
      }

      if (m_picker.Cube.Slice.Contains(p))
      {
        e.Title = "Colour Slice";
        e.Text = "Click and drag to pick the colour on the slice";
        e.Icon = Resources.Res_ObjectIcons.Obj_ColourPickerTarget_24x24;
        return;
      }

      base.SetupTooltip(point, e);
    }

    /// <summary>
    /// This handler runs for every step of a drag. It always pushes the colour to the owner and
    /// recomputes, and it only re-seeds the picker once the change is final.
    /// </summary>
    private void PickerColourChanged(object sender, GH_ColourPickerEventArgs e)
    {
      if (!e.Intermediate)
      {
        // Re-seeding with the final colour as both values keeps the current colour space and
        // resyncs the picker's state after a drag.
        this.m_picker.SetupColourPicker(e.Colour, e.Colour, e.ColourPicker.ColourSpace);
      }

      this.Owner.Colour = e.Colour;
      // Setting Colour alone does not expire anything, so this call is what makes the new colour
      // reach downstream objects.
      this.Owner.ExpireSolution(true);
    }

    /// <summary>
    /// Render this object to screen.
    /// </summary>
    /// <param name="canvas">Canvas to use for rendering.</param>
    /// <param name="graphics">Unbound graphics to use for rendering.</param>
    /// <param name="channel">Render channel.</param>
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      // Everything is drawn in the Objects channel only. Wires and grips of other channels come
      // from elsewhere.
      if (channel != GH_CanvasChannel.Objects) { return; }

      Rectangle baseBounds = GH_Convert.ToRectangle(this.Bounds);
      GH_Capsule capsule = GH_Capsule.CreateCapsule(baseBounds, GH_Palette.Normal, 3, 6);

      capsule.AddOutputGrip(this.OutputGrip.Y);

      capsule.SetJaggedEdges(true, false);

      capsule.Render(graphics, this.Selected, this.Owner.Locked, false);
      // The capsule is disposed right after rendering because it holds drawing resources.
      capsule.Dispose();

      baseBounds.Inflate(-4, -4);
      graphics.FillRectangle(Brushes.White, baseBounds);

      // ZoomFadeLow runs from 0 to 255. At 0 the picker is not drawn at all and only the white
      // panel and frame remain.
      int zoomFade = GH_Canvas.ZoomFadeLow;
      if (zoomFade > 0)
      {
        Rectangle tmpBounds = baseBounds;
        tmpBounds.Inflate(-2, -2);
        // The picker bounds are reassigned on every render, so they follow the object when it is
        // moved.
        m_picker.Bounds = tmpBounds;
        m_picker.Render(graphics);

        graphics.SmoothingMode = SmoothingMode.HighQuality;
        canvas.SetSmartTextRenderingHint();

        if (zoomFade < 255)
        {
          // The white overlay fades the picker out as the zoom drops. For example, a zoomFade of
          // 200 gives an overlay alpha of 55, which leaves most of the picker visible.
          SolidBrush fadeBrush = new SolidBrush(Color.FromArgb(255 - zoomFade, Color.White));
          graphics.FillRectangle(fadeBrush, baseBounds);
          fadeBrush.Dispose();
        }
      }

      graphics.DrawRectangle(Pens.Black, baseBounds);
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The colour space is stored as its integer value. Read maps 1 to RGB and 2 to HSV.
      writer.SetInt32("ColourSpace", (int)this.m_picker.ColourSpace);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      int colourMode = 0;
      // If the key is absent, the picker's colour space and colour are left as they are.
      if (reader.TryGetInt32("ColourSpace", ref colourMode))
      {
        // Any stored value other than 1, including 0 and unknown values, yields HSV.
        switch (colourMode)
        {
          case 1:
            // The picker is seeded with whatever Owner.Colour holds at this point.
            this.m_picker.SetupColourPicker(this.Owner.Colour, this.Owner.Colour, GH_ColourSpace.RGB);
            break;
          case 2:
            this.m_picker.SetupColourPicker(this.Owner.Colour, this.Owner.Colour, GH_ColourSpace.HSV);
            break;
          default:
            this.m_picker.SetupColourPicker(this.Owner.Colour, this.Owner.Colour, GH_ColourSpace.HSV);
            break;
        }
      }
      return base.Read(reader);
    }

    #endregion
  }
}
