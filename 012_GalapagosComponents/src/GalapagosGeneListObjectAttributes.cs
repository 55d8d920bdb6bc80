using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace GalapagosComponents {
  /// <summary>
  /// Canvas attributes for a gene list: a resizable capsule with one output grip, an index column,
  /// one slider row per gene and a vertical scroll bar on the right.
  /// </summary>
  public class GalapagosGeneListObjectAttributes : GH_ResizableAttributes<GalapagosGeneListObject> {
    #region constructors

    public GalapagosGeneListObjectAttributes(GalapagosGeneListObject owner) : base(owner) {
      // Set the initial bounds to the minimum size
      this.Bounds = new Rectangle(0, 0, 200, 92);

      // No offset for the scrollbar
      m_scroll.OffsetNormalised = 0.0;
    }

    #endregion

    #region properties

    public override bool HasInputGrip {
      get { return false; }
    }

    public override bool HasOutputGrip {
      get { return true; }
    }

    protected override Size MinimumSize {
      get { return new Size(100, 44); }
    }

    protected override Padding SizingBorders {
      get { return new Padding(6); }
    }

    private Rectangle ContentRegion {
      get {
        // Get the region within to display the sliders
        RectangleF bounds = this.Bounds;

        // Deflate it with the borders
        Padding borders = this.SizingBorders;
        bounds.X += borders.Left;
        bounds.Y += borders.Top;
        bounds.Width -= borders.Horizontal;
        bounds.Height -= borders.Vertical;

        return GH_Convert.ToRectangle(bounds);
      }
    }

    private Rectangle IndexRegion {
      get {
        // Get the region within to display the sliders
        Rectangle bounds = this.ContentRegion;

        // Update the width to fit(/fake) the index
        string maxIndex = Owner.Count.ToString();
        // Width is measured on a string of eights as long as the count's digit string, so the
        // column widens only when the count gains a digit. With 120 genes the column fits "888".
        maxIndex = new string('8', maxIndex.Length);
        int maxWidth = GH_FontServer.StringWidth(maxIndex, GH_FontServer.ConsoleSmall);
        bounds.Width = maxWidth + 2;

        return bounds;
      }
    }

    private Rectangle SliderRegion {
      get {
        // Get the region within to display the sliders
        Rectangle indexRegion = this.IndexRegion;
        Rectangle scrollRegion = this.ScrollRegion;

        // Update the region to fit
        return Rectangle.FromLTRB(indexRegion.Right, indexRegion.Top, scrollRegion.Left - 2, indexRegion.Bottom);
      }
    }

    private Rectangle ScrollRegion {
      get {
        // Get the region within to display the sliders
        Rectangle bounds = this.ContentRegion;

        // Limit it's width and deflate it
        bounds.X = bounds.Right - 8;
        bounds.Width = 8;
        bounds.Height -= 1;
        bounds.Inflate(-1, -1);

        return bounds;
      }
    }

    /// <summary>
    /// Both lists are always replaced, and come back empty when there are no genes, so callers can
    /// loop over them without a null check.
    /// </summary>
    private void ItemBounds(ref List<Rectangle> indexRectangles, ref List<Rectangle> sliderRectangles) {
      indexRectangles = new List<Rectangle>();
      sliderRectangles = new List<Rectangle>();

      // Early exit if no items
      if (Owner.Count == 0) { return; }

      // Get boundaries of slider blocks
      Rectangle bounds0 = IndexRegion;
      Rectangle bounds1 = SliderRegion;

      // Get left and right bounds
      int indexLeft = bounds0.Left;
      int indexRight = bounds0.Right;
      int sliderLeft = bounds1.Left;
      int sliderRight = bounds1.Right;

      // Get bound top
      int sliderTop = this.SliderBlockStart;

      // Add some number of sliders to the array
      for (int i = 0; i <= Owner.Count - 1; i++) {
        // Add to the array
        indexRectangles.Add(Rectangle.FromLTRB(indexLeft, sliderTop, indexRight, sliderTop + SliderHeight + 1));
        sliderRectangles.Add(Rectangle.FromLTRB(sliderLeft, sliderTop, sliderRight, sliderTop + SliderHeight + 1));

        // Move 
        sliderTop += SliderHeight;
      }
    }

    private int SliderBlockHeight {
      get { return Owner.Count * SliderHeight; }
    }

    private int SliderBlockStart {
      get {
        // Get region in screen space
        Rectangle bounds = this.SliderRegion;

        // Calculate and split the slider block rectangle
        int height = bounds.Height;
        int blockHeight = this.SliderBlockHeight;
        // When every row fits, the block stays at the top and the scroll offset has no effect.
        if (blockHeight <= height) {
          return bounds.Top;
        }

        // Calculate number of pixels to shift
        double offsetPixels = blockHeight - height;
        // Offset runs from 0 to 1 over the hidden part. With 20 genes (320 pixels) in a 200 pixel
        // area and an offset of 0.5, the block starts 60 pixels above the region top.
        offsetPixels *= m_scroll.OffsetNormalised;

        return Convert.ToInt32(bounds.Y - offsetPixels);
      }
    }

    #endregion

    #region events

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // Only handle the main mouse button here
      if (e.Button == MouseButtons.Left) {
        // Reset mode
        m_mode = MouseMode.None;

        // Get scroll bar boundary and move according
        RectangleF scrollBounds = this.ScrollRegion;
        // Clicks inside the bar track are swallowed even off the grip, so they never start a
        // resize or a drag of the object.
        if (scrollBounds.Contains(e.CanvasLocation)) {
          // Check for grip
          if (m_scroll.ScrollBar(scrollBounds).Contains(e.CanvasLocation)) {
            m_mode = MouseMode.Scrolling;
            m_scroll.BeginDrag(scrollBounds, e.CanvasY);
            return GH_ObjectResponse.Capture;
          }

          // Return without navigating to the base
          return GH_ObjectResponse.Handled;
        } else {
          // Check if we're within the sliders
          if (((RectangleF)this.ContentRegion).Contains(e.CanvasLocation)) {
            // Get boundaries of slider blocks
            List<Rectangle> indexBounds = null;
            List<Rectangle> sliderBounds = null;
            this.ItemBounds(ref indexBounds, ref sliderBounds);

            // If we hit a slider, exit
            for (int i = 0; i <= sliderBounds.Count - 1; i++) {
              RectangleF bounds = sliderBounds[i];
              if (bounds.Contains(e.CanvasLocation)) {
                // Get everything ready
                m_slider = new GH_SliderBase();
                m_slider.DecimalPlaces = Owner.Decimals;
                m_slider.Minimum = Owner.Minimum;
                m_slider.Maximum = Owner.Maximum;
                m_slider.Value = Owner[i];
                m_slider.GripDisplay = GH_SliderGripDisplay.Numeric;
                m_slider.Bounds = GH_Convert.ToRectangle(bounds);
                // TickCount carries the gene index to the move handler, which writes the new value
                // back through it.
                m_slider.TickCount = i;

                // Let the slider take the event if it wants
                if (m_slider.MouseDown(e.WinFormsEventArgs, e.CanvasLocation)) {
                  // SlideStart rather than Sliding lets the first move record the undo event, so a
                  // click without a drag adds nothing to the undo history.
                  m_mode = MouseMode.SlideStart;
                  return GH_ObjectResponse.Capture;
                } else {
                  // Clear slider and go to base if nothing got taken
                  m_slider = null;
                  return base.RespondToMouseDown(sender, e);
                }
              }
            }
          }
        }
      }

      // Nothing else worked, just do the default
      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) {
      switch (m_mode) {
        case MouseMode.Scrolling:
          if (m_scroll.ContinueDrag(e.CanvasY)) {
            sender.Refresh();
          }
          return GH_ObjectResponse.Handled;
        case MouseMode.SlideStart:
        case MouseMode.Sliding:
          if (m_slider == null) {
            m_mode = MouseMode.None;
            return GH_ObjectResponse.Release;
          }

          // Update the mode (first time around only)
          if (m_mode == MouseMode.SlideStart) {
            // One undo record covers the whole drag, not each step.
            Owner.RecordUndoEvent("Sub-Slider drag");
            m_mode = MouseMode.Sliding;
          }

          // Update the module with this slider's state
          if (m_slider.MouseMove(e.WinFormsEventArgs, e.CanvasLocation)) {
            // Writing back and expiring the solution on every move makes downstream results update
            // live during the drag.
            Owner[m_slider.TickCount] = m_slider.Value;
            Owner.ExpireSolution(true);

            // Update the canvas
            sender.Invalidate();
          }

          // Cancel any clicks here
          return GH_ObjectResponse.Handled;
      }

      // Reset in the arse case...
      m_slider = null;
      m_mode = MouseMode.None;

      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // Clean up
      if (m_mode == MouseMode.Scrolling) {
        m_mode = MouseMode.None;
        return GH_ObjectResponse.Release;
      } else if (m_mode == MouseMode.SlideStart || m_mode == MouseMode.Sliding) {
        m_mode = MouseMode.None;
        m_slider = null;
        return GH_ObjectResponse.Release;
      } else {
        return base.RespondToMouseUp(sender, e);
      }
    }

    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) {
      Owner.ShowEditor();
      return GH_ObjectResponse.Handled;
    }

    #endregion

    #region control methods

    protected override void PrepareForRender(GH_Canvas canvas) {
      // Simple overload
      base.PrepareForRender(canvas);

      // Setup the scroll bar
      m_scroll.Content = this.SliderBlockHeight;
      // Scroll bar sizes use the full content height while sliders lay out in the slider region;
      // the two share the same top and bottom.
      m_scroll.Display = this.ContentRegion.Height;
      // Grip is kept at least one row tall.
      m_scroll.Minimum = SliderHeight;
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) {
      if (channel == GH_CanvasChannel.Objects) {
        // Create the capsule
        GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Black, 3, 6);

        // Add jagged sides without the outboard input
        capsule.AddOutputGrip(OutputGrip.Y);
        // Jagged edge on the input side only, which matches HasInputGrip being false.
        capsule.SetJaggedEdges(true, false);

        // Render, free memory
        capsule.Render(graphics, Selected, Owner.Locked, true);
        capsule.Dispose();
        this.RenderSliders(graphics, canvas.Viewport.Zoom);

        // Render the scroll bar
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        Rectangle scrollBar = m_scroll.ScrollBar(this.ScrollRegion);
        GraphicsPath scrollPath = GH_CapsuleRenderEngine.CreateRoundedRectangle(scrollBar, 8);
        SolidBrush scrollBrush = new SolidBrush(Color.FromArgb(100, 0, 0, 0));
        graphics.FillPath(scrollBrush, scrollPath);

        // Free memory
        scrollBrush.Dispose();
        scrollPath.Dispose();
      } // End if Objects
    }

    private void RenderSliders(Graphics graphics, float zoom) {
      // Below half zoom the sliders are skipped and only the capsule and scroll bar are drawn.
      if (zoom < 0.5f) { return; }

      // Update the text render hinting
      if (zoom == 1.0f) {
        graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      } else {
        graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      }

      // Create the slider we'll be using to draw
      GH_SliderBase slider = new GH_SliderBase();
      slider.Minimum = Owner.Minimum;
      slider.Maximum = Owner.Maximum;
      slider.DecimalPlaces = Owner.Decimals;
      slider.Padding = new Padding(0);
      slider.DrawControlBorder = false;
      slider.DrawControlShadows = false;
      slider.DrawControlBackground = false;
      slider.GripDisplay = GH_SliderGripDisplay.Numeric;
      slider.RailDisplay = GH_SliderRailDisplay.Etched;
      slider.TickDisplay = GH_SliderTickDisplay.None;
      slider.TickCount = 5;
      slider.TickFrequency = 2;
      slider.RailDarkColour = Color.FromArgb(20, 0, 0, 0);

      // Get the viewport region
      Rectangle viewport = this.ContentRegion;

      // Fake the background
      graphics.FillRectangle(Brushes.LightGray, viewport);
      // Clip keeps rows that are partly scrolled out from drawing over the capsule border.
      graphics.SetClip(viewport);

      // Get the bounds
      List<Rectangle> indexBounds = null;
      List<Rectangle> sliderBounds = null;
      this.ItemBounds(ref indexBounds, ref sliderBounds);

      // Set up the format for the index text
      StringFormat textFormat = new StringFormat();
      textFormat.Alignment = StringAlignment.Far;
      textFormat.LineAlignment = StringAlignment.Center;
      textFormat.Trimming = StringTrimming.EllipsisCharacter;
      for (int i = 0; i <= indexBounds.Count - 1; i++) {
        // Don't draw outside of the bounds
        if (indexBounds[i].Bottom < viewport.Top) { continue; }
        // Rows run top to bottom, so once a row begins below the viewport, every later row does
        // too.
        if (indexBounds[i].Top > viewport.Bottom) { break; }

        // Draw the index
        graphics.DrawString(
          i.ToString(),
          GH_FontServer.ConsoleSmall,
          Brushes.Black,
          indexBounds[i],
          textFormat);

        // Update the slider to the current values
        slider.Value = Owner[i];
        slider.Bounds = GH_Convert.ToRectangle(sliderBounds[i]);

        // Render the slider
        slider.Render(graphics);
      }

      textFormat.Dispose();
      graphics.ResetClip();

      // Render a nice little border-shadow thingie boi
      graphics.SmoothingMode = SmoothingMode.HighQuality;
      GH_GraphicsUtil.ShadowRectangle(graphics, viewport, 10, 50);
      graphics.DrawRectangle(Pens.Black, viewport);
    }

    #endregion

    #region dictionary

    public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
      // Write the scroll offset
      writer.SetDouble("SliderScroll", m_scroll.OffsetNormalised);

      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader) {
      // Read the scroll offset
      double sliderScroll = 0.0;
      // Files without the key load with the offset at 0, the top of the list.
      reader.TryGetDouble("SliderScroll", ref sliderScroll);
      m_scroll.OffsetNormalised = sliderScroll;

      return base.Read(reader);
    }

    #endregion

    #region fields

    private GH_SliderBase m_slider;
    private MouseMode m_mode;
    private enum MouseMode { None, Scrolling, SlideStart, Sliding };

    // Slider Look
    private const int SliderHeight = 16;
    /// <summary>
    /// Row height in pixels; it sets both the row step and the smallest scroll grip.
    /// </summary>
    private GH_ScrollBarVerticalBase m_scroll = new GH_ScrollBarVerticalBase();

    #endregion
  }
}
