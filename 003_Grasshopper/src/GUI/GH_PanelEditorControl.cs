/*
 * Provides an editor for a panel's text and display settings. A TextBox docked to fill the control
 * sits inside a 32-pixel padding strip, and twelve painted buttons fill that strip: alignment
 * along the top, font along the left, paths/indices/colour along the right, and
 * multiline/wrap/codes along the bottom. Button rectangles are recomputed from ClientRectangle and
 * Padding on every access, so click hit-testing, painting and tooltips always agree for the
 * current size. Settings live in a private GH_PanelProperties instance; clicks change it, copy the
 * relevant parts onto ContentBox, then Invalidate so OnPaintBackground redraws the active and
 * hovered states.
 */
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public class GH_PanelEditorControl : UserControl
  {
    #region Fields

    /// <summary>
    /// Instance edited by the buttons and exposed by PanelProperties; the setter replaces it with a
    /// new instance built from the assigned value rather than keeping the caller's reference.
    /// </summary>
    private GH_PanelProperties m_properties = new GH_PanelProperties();
    /// <summary>
    /// Icons are fetched once per control and drawn centred in their 28-pixel button squares by
    /// OnPaintBackground.
    /// </summary>
    private Bitmap m_iconAlignLeft = Res_GUI.Panel_AlignLeft_24x24;
    private Bitmap m_iconAlignCenter = Res_GUI.Panel_AlignCenter_24x24;
    private Bitmap m_iconAlignRight = Res_GUI.Panel_AlignRight_24x24;
    private Bitmap m_iconIncreaseFont = Res_GUI.Panel_IncreaseFont_24x24;
    private Bitmap m_iconDecreaseFont = Res_GUI.Panel_DecreaseFont_24x24;
    private Bitmap m_iconAssignFont = Res_GUI.Panel_PickFont_24x24;
    private Bitmap m_iconDrawPaths = Res_GUI.Panel_DrawPaths_24x24;
    private Bitmap m_iconDrawIndices = Res_GUI.Panel_DrawIndices_24x24;
    private Bitmap m_iconAssignColour = Res_GUI.Panel_PickColour_24x24;
    private Bitmap m_iconWrap = Res_GUI.Panel_Wrap_24x24;
    private Bitmap m_iconMultiLine = Res_GUI.Panel_MultiLine_24x24;
    private Bitmap m_iconSpecialCodes = Res_GUI.Panel_SpecialCodes_24x24;

    private const int IconSize = 24;
    /// <summary>
    /// Every button is a square of this size, and neighbours are offset by exactly this amount, so
    /// each row or column of three buttons abuts with no gap; with the 32-pixel padding a centred
    /// button spans pixels 2 to 30 of its strip.
    /// </summary>
    private const int ButtonSize = 28;

    #endregion

    /// <summary>
    /// Handlers are attached before InitializeComponent; the styles make repaints double-buffered
    /// and resize-driven, because the control is repainted on every mouse move and the button
    /// positions depend on its size.
    /// </summary>
    public GH_PanelEditorControl()
    {
      MouseClick += this.GH_PanelEditorControl_MouseClick;
      MouseMove += this.GH_PanelEditorControl_MouseMove;
      MouseLeave += this.GH_PanelEditorControl_MouseLeave;
      MouseEnter += this.GH_PanelEditorControl_MouseEnter;

      InitializeComponent();

      SetStyle(ControlStyles.Selectable, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    }

    #region Properties

    public GH_PanelProperties PanelProperties
    {
      // Returns the live instance, so changes made directly through it are not copied onto
      // ContentBox until the property is assigned again.
      get { return m_properties; }
      set
      {
        // Null resets the current instance to defaults instead of replacing it, then the same
        // synchronisation below runs.
        if (value == null)
          m_properties.ResetToDefault();
        else
          m_properties = new GH_PanelProperties(value);

        // With wrapping on, lines never exceed the width, so only a vertical scrollbar is kept;
        // without it both are needed.
        if (m_properties.Wrap)
        {
          ContentBox.WordWrap = true;
          ContentBox.ScrollBars = ScrollBars.Vertical;
        }
        else
        {
          ContentBox.WordWrap = false;
          ContentBox.ScrollBars = ScrollBars.Both;
        }

        switch (m_properties.Alignment)
        {
          case GH_Panel.Alignment.Left:
          // Default alignment is shown as left-aligned text.
          case GH_Panel.Alignment.Default:
            ContentBox.TextAlign = HorizontalAlignment.Left;
            break;
          case GH_Panel.Alignment.Right:
            ContentBox.TextAlign = HorizontalAlignment.Right;
            break;
          case GH_Panel.Alignment.Center:
            ContentBox.TextAlign = HorizontalAlignment.Center;
            break;
        }

        // The editor always shows the panel's font family and style at size 10, whatever size the
        // panel uses, which is why the font tooltips say size is ignored here.
        Font temp = GH_FontServer.NewFont(m_properties.Font, 10.0f, m_properties.Font.Style);
        ContentBox.Font = temp;
        // Alpha is removed because a WinForms TextBox does not accept a transparent background
        // colour; the foreground is stripped the same way.
        ContentBox.BackColor = StripAlpha(m_properties.InferredBackColour);
        ContentBox.ForeColor = StripAlpha(m_properties.InferredForeColour);

        Invalidate();
      }
    }
    /// <summary>
    /// Passes straight through to the TextBox text, with no conversion.
    /// </summary>
    public string PanelContent
    {
      get { return ContentBox.Text; }
      set { ContentBox.Text = value; }
    }

    #endregion

    #region Buttons

    /// <summary>
    /// Values follow the same order in which AllButtons lists the rectangles.
    /// </summary>
    private enum Buttons
    {
      None = -1,
      AlignLeft = 0,
      AlignCenter = 1,
      AlignRight = 2,
      IncreaseFont = 3,
      AssignFont = 4,
      DecreaseFont = 5,
      DrawIndices = 6,
      DrawPaths = 7,
      AssignColour = 8,
      MultiLine = 9,
      Wrap = 10,
      SpecialCodes = 11,
      MaxIndex = SpecialCodes
    }

    /// <summary>
    /// Builds a new array on each call from the current client size.
    /// </summary>
    private Rectangle[] AllButtons()
    {
      return (new Rectangle[] {
        ButtonAlignLeft,
        ButtonAlignCenter,
        ButtonAlignRight,
        ButtonIncreaseFont,
        ButtonAssignFont,
        ButtonDecreaseFont,
        ButtonDrawIndices,
        ButtonDrawPaths,
        ButtonAssignColour,
        ButtonMultiLine,
        ButtonWrap,
        ButtonSpecialCodes
      });
    }

    /// <summary>
    /// Anchor of the top row, centred horizontally in the control and vertically in the top
    /// padding. With a client width of 200 and Padding.Top 32: x = 100 - 14 = 86, y = 16 - 14 = 2,
    /// giving (86, 2, 28, 28).
    /// </summary>
    private Rectangle ButtonAlignCenter
    {
      get
      {
        int x = ClientRectangle.X + ClientRectangle.Width / 2;
        int y = ClientRectangle.Y + Padding.Top / 2;

        x -= ButtonSize / 2;
        y -= ButtonSize / 2;

        return new Rectangle(x, y, ButtonSize, ButtonSize);
      }
    }

    /// <summary>
    /// One button width left of the centre button.
    /// </summary>
    private Rectangle ButtonAlignLeft
    {
      get
      {
        Rectangle bounds = ButtonAlignCenter;
        bounds.Offset(-ButtonSize, 0);
        return bounds;
      }
    }

    /// <summary>
    /// One button width right of the centre button.
    /// </summary>
    private Rectangle ButtonAlignRight
    {
      get
      {
        Rectangle bounds = ButtonAlignCenter;
        bounds.Offset(+ButtonSize, 0);
        return bounds;
      }
    }

    /// <summary>
    /// Anchor of the left column, centred in the left padding and vertically in the control; the
    /// increase and decrease buttons sit directly above and below it.
    /// </summary>
    private Rectangle ButtonAssignFont
    {
      get
      {
        int x = ClientRectangle.X + Padding.Left / 2;
        int y = ClientRectangle.Y + ClientRectangle.Height / 2;

        x -= ButtonSize / 2;
        y -= ButtonSize / 2;

        return new Rectangle(x, y, ButtonSize, ButtonSize);
      }
    }

    private Rectangle ButtonIncreaseFont
    {
      get
      {
        // Shifted up by one button height from the assign-font button.
        Rectangle bounds = ButtonAssignFont;
        bounds.Offset(0, -ButtonSize);
        return bounds;
      }
    }

    private Rectangle ButtonDecreaseFont
    {
      get
      {
        // Shifted down by one button height from the assign-font button.
        Rectangle bounds = ButtonAssignFont;
        bounds.Offset(0, +ButtonSize);
        return bounds;
      }
    }

    /// <summary>
    /// Anchor of the right column, measured back from the right edge. With a client width of 200
    /// and Padding.Right 32: x = 200 - 16 - 14 = 170.
    /// </summary>
    private Rectangle ButtonDrawPaths
    {
      get
      {
        int x = ClientRectangle.Right - (Padding.Right / 2);
        int y = ClientRectangle.Y + (ClientRectangle.Height / 2);

        x -= ButtonSize / 2;
        y -= ButtonSize / 2;

        return new Rectangle(x, y, ButtonSize, ButtonSize);
      }
    }

    private Rectangle ButtonDrawIndices
    {
      get
      {
        // Sits above the draw-paths button.
        Rectangle bounds = ButtonDrawPaths;
        bounds.Offset(0, -ButtonSize);
        return bounds;
      }
    }

    private Rectangle ButtonAssignColour
    {
      get
      {
        // Sits below the draw-paths button.
        Rectangle bounds = ButtonDrawPaths;
        bounds.Offset(0, ButtonSize);
        return bounds;
      }
    }

    /// <summary>
    /// Anchor of the bottom row, centred horizontally and within the bottom padding; multiline sits
    /// to its left and special codes to its right.
    /// </summary>
    private Rectangle ButtonWrap
    {
      get
      {
        int x = ClientRectangle.X + ClientRectangle.Width / 2;
        int y = ClientRectangle.Bottom - Padding.Bottom / 2;

        x -= ButtonSize / 2;
        y -= ButtonSize / 2;

        return new Rectangle(x, y, ButtonSize, ButtonSize);
      }
    }

    private Rectangle ButtonMultiLine
    {
      get
      {
        Rectangle bounds = ButtonWrap;
        bounds.Offset(-ButtonSize, 0);
        return bounds;
      }
    }

    private Rectangle ButtonSpecialCodes
    {
      get
      {
        Rectangle bounds = ButtonWrap;
        bounds.Offset(+ButtonSize, 0);
        return bounds;
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Repaints so hover highlighting appears or clears as the cursor crosses the control edge.
    /// </summary>
    private void GH_PanelEditorControl_MouseEnter(object sender, EventArgs e)
    {
      Invalidate();
    }
    private void GH_PanelEditorControl_MouseLeave(object sender, EventArgs e)
    {
      Invalidate();
    }
    /// <summary>
    /// Every move repaints the whole control so the hover box follows the cursor; double buffering
    /// keeps this from flickering.
    /// </summary>
    private void GH_PanelEditorControl_MouseMove(object sender, MouseEventArgs e)
    {
      Invalidate();
    }
    /// <summary>
    /// Tests the rectangles in a fixed order and acts on the first one containing the click; the
    /// order matters only when the control is small enough for rectangles to overlap. A click
    /// outside every button changes nothing but still repaints.
    /// </summary>
    private void GH_PanelEditorControl_MouseClick(object sender, MouseEventArgs e)
    {
      if (ButtonAlignCenter.Contains(e.Location))
      {
        // Clicking the active alignment button turns alignment back to Default, which displays as
        // Left.
        if (PanelProperties.Alignment == GH_Panel.Alignment.Center)
        {
          PanelProperties.Alignment = GH_Panel.Alignment.Default;
          ContentBox.TextAlign = HorizontalAlignment.Left;
        }
        else
        {
          PanelProperties.Alignment = GH_Panel.Alignment.Center;
          ContentBox.TextAlign = HorizontalAlignment.Center;
        }
      }
      else if (ButtonAlignLeft.Contains(e.Location))
      {
        if (PanelProperties.Alignment == GH_Panel.Alignment.Left)
        {
          PanelProperties.Alignment = GH_Panel.Alignment.Default;
          ContentBox.TextAlign = HorizontalAlignment.Left;
        }
        else
        {
          PanelProperties.Alignment = GH_Panel.Alignment.Left;
          ContentBox.TextAlign = HorizontalAlignment.Left;
        }
      }
      else if (ButtonAlignRight.Contains(e.Location))
      {
        if (PanelProperties.Alignment == GH_Panel.Alignment.Right)
        {
          PanelProperties.Alignment = GH_Panel.Alignment.Default;
          ContentBox.TextAlign = HorizontalAlignment.Left;
        }
        else
        {
          PanelProperties.Alignment = GH_Panel.Alignment.Right;
          ContentBox.TextAlign = HorizontalAlignment.Right;
        }
      }
      else if (ButtonIncreaseFont.Contains(e.Location))
      {
        // ContentBox is not updated here, since the editor always shows size 10.
        PanelProperties.IncreaseFont();
      }
      else if (ButtonAssignFont.Contains(e.Location))
      {
        PickNewFont();
      }
      else if (ButtonDecreaseFont.Contains(e.Location))
      {
        PanelProperties.DecreaseFont();
      }
      else if (ButtonDrawIndices.Contains(e.Location))
      {
        PanelProperties.DrawIndices = !PanelProperties.DrawIndices;
      }
      else if (ButtonDrawPaths.Contains(e.Location))
      {
        PanelProperties.DrawPaths = !PanelProperties.DrawPaths;
      }
      else if (ButtonAssignColour.Contains(e.Location))
      {
        // Shows a drop-down with a label item and a colour picker seeded with the current colour;
        // picks arrive through MenuColourChanged.
        ToolStripDropDown menu = new ToolStripDropDown();
        GH_DocumentObject.Menu_AppendItem(menu, "Panel Background", null, false);
        GH_ColourPicker picker = GH_DocumentObject.Menu_AppendColourPicker(menu, PanelProperties.Colour, this.MenuColourChanged);
        menu.Show(this, e.Location);
      }
      else if (ButtonWrap.Contains(e.Location))
      {
        // Applies the same wrap and scrollbar mapping as the PanelProperties setter.
        PanelProperties.Wrap = !PanelProperties.Wrap;
        if (PanelProperties.Wrap)
        {
          ContentBox.WordWrap = true;
          ContentBox.ScrollBars = ScrollBars.Vertical;
        }
        else
        {
          ContentBox.WordWrap = false;
          ContentBox.ScrollBars = ScrollBars.Both;
        }
      }
      else if (ButtonMultiLine.Contains(e.Location))
      {
        PanelProperties.Multiline = !PanelProperties.Multiline;
      }
      else if (ButtonSpecialCodes.Contains(e.Location))
      {
        PanelProperties.SpecialCodes = !PanelProperties.SpecialCodes;
      }

      // Repaints after any click so the active-state highlight reflects the new settings.
      Invalidate();
    }

    /// <summary>
    /// After the colour changes, both text colours are re-read from the inferred values, so the
    /// foreground is updated together with the background.
    /// </summary>
    private void MenuColourChanged(GH_ColourPicker sender, GH_ColourPickerEventArgs e)
    {
      PanelProperties.Colour = e.Colour;
      ContentBox.BackColor = StripAlpha(PanelProperties.InferredBackColour);
      ContentBox.ForeColor = StripAlpha(PanelProperties.InferredForeColour);
    }

    #endregion

    #region Helper methods
    /// <summary>
    /// Returns an opaque copy of the colour: for example ARGB (128, 255, 0, 0) becomes (255, 255,
    /// 0, 0).
    /// </summary>
    private Color StripAlpha(Color color)
    {
      return Color.FromArgb(color.R, color.G, color.B);
    }
    /// <summary>
    /// Public so the font picker can be opened from outside as well as from the button. A null
    /// result means the picker was cancelled and nothing changes; otherwise the chosen font is
    /// stored and ContentBox gets it at size 10.
    /// </summary>
    public void PickNewFont()
    {
      Font orginal = PanelProperties.Font;
      Font new_font = GH_FontPicker.ShowFontPickerWindow(orginal, FindForm());
      if (new_font == null)
        return;

      PanelProperties.Font = new_font;
      Font temp = GH_FontServer.NewFont(m_properties.Font, 10.0f, m_properties.Font.Style);
      ContentBox.Font = temp;
    }
    #endregion

    #region Painting

    /// <summary>
    /// Left empty because all drawing happens in OnPaintBackground; ContentBox paints itself as a
    /// child control.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }

    /// <summary>
    /// Draws in layers: clear, the active-state fill, the hover box, then all icons last so they
    /// stay on top of both highlights.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);

      Rectangle bounds_align_left = ButtonAlignLeft;
      Rectangle bounds_align_center = ButtonAlignCenter;
      Rectangle bounds_align_right = ButtonAlignRight;
      Rectangle bounds_increase = ButtonIncreaseFont;
      Rectangle bounds_assign = ButtonAssignFont;
      Rectangle bounds_decrease = ButtonDecreaseFont;
      Rectangle bounds_dodraw = ButtonDrawIndices;
      Rectangle bounds_dopath = ButtonDrawPaths;
      Rectangle bounds_assigncolour = ButtonAssignColour;
      Rectangle bounds_multiline = ButtonMultiLine;
      Rectangle bounds_wrap = ButtonWrap;
      Rectangle bounds_codes = ButtonSpecialCodes;

      // Only toggle buttons with an active state are collected; font and colour buttons are
      // actions and never appear, and Default alignment lights no alignment button.
      List<Rectangle> selected = new List<Rectangle>();

      switch (PanelProperties.Alignment)
      {
        case GH_Panel.Alignment.Left: selected.Add(bounds_align_left); break;
        case GH_Panel.Alignment.Center: selected.Add(bounds_align_center); break;
        case GH_Panel.Alignment.Right: selected.Add(bounds_align_right); break;
      }
      if (PanelProperties.Wrap) selected.Add(bounds_wrap);
      if (PanelProperties.Multiline) selected.Add(bounds_multiline);
      if (PanelProperties.SpecialCodes) selected.Add(bounds_codes);
      if (PanelProperties.DrawPaths) selected.Add(bounds_dopath);
      if (PanelProperties.DrawIndices) selected.Add(bounds_dodraw);

      if (selected.Count > 0)
      {
        // The active rectangles go through BoxUnion, and each returned polygon is filled and
        // outlined; a null or empty result draws nothing.
        List<Point[]> preview = GH_GDI_Util.BoxUnion(selected);
        if (preview != null && preview.Count > 0)
        {
          Brush fill = GH_GraphicsUtil.HighlightBrush();
          Pen draw = GH_GraphicsUtil.HighlightPen();

          foreach (Point[] poly in preview)
          {
            e.Graphics.FillPolygon(fill, poly);
            e.Graphics.DrawPolygon(draw, poly);
          }

          // The brush and pen are created for each paint, so they are disposed here once every
          // polygon is drawn.
          fill.Dispose();
          draw.Dispose();
        }
      }

      // Paint events carry no mouse position, so the cursor is read from the screen and mapped to
      // client coordinates; the else-if chain draws at most one hover box.
      Point p = PointToClient(System.Windows.Forms.Cursor.Position);
      if (bounds_align_center.Contains(p))
      {
        Rectangle bounds = ButtonAlignCenter;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_align_left.Contains(p))
      {
        Rectangle bounds = ButtonAlignLeft;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_align_right.Contains(p))
      {
        Rectangle bounds = ButtonAlignRight;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_increase.Contains(p))
      {
        Rectangle bounds = ButtonIncreaseFont;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_assign.Contains(p))
      {
        Rectangle bounds = ButtonAssignFont;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_decrease.Contains(p))
      {
        Rectangle bounds = ButtonDecreaseFont;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_dodraw.Contains(p))
      {
        Rectangle bounds = ButtonDrawIndices;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_dopath.Contains(p))
      {
        Rectangle bounds = ButtonDrawPaths;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_assigncolour.Contains(p))
      {
        Rectangle bounds = ButtonAssignColour;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_wrap.Contains(p))
      {
        Rectangle bounds = ButtonWrap;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_multiline.Contains(p))
      {
        Rectangle bounds = ButtonMultiLine;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }
      else if (bounds_codes.Contains(p))
      {
        Rectangle bounds = ButtonSpecialCodes;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0, false, true);
      }

      // Icons are drawn for all buttons regardless of their state.
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_align_left, m_iconAlignLeft);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_align_center, m_iconAlignCenter);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_align_right, m_iconAlignRight);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_increase, m_iconIncreaseFont);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_assign, m_iconAssignFont);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_decrease, m_iconDecreaseFont);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_dodraw, m_iconDrawIndices);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_dopath, m_iconDrawPaths);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_assigncolour, m_iconAssignColour);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_wrap, m_iconWrap);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_multiline, m_iconMultiLine);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds_codes, m_iconSpecialCodes);
    }

    /// <summary>
    /// Called through the Tooltip component's PopulateTooltip event and checks the rectangles in
    /// the same order as the click handler. A point outside every button leaves the event arguments
    /// unchanged.
    /// </summary>
    private void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      if (ButtonAlignCenter.Contains(e.Point))
      {
        e.Title = "Align Center";
        e.Text = "Center align the contents of the panel";
        e.Icon = Res_GUI.Panel_AlignCenter_24x24;
      }
      else if (ButtonAlignLeft.Contains(e.Point))
      {
        e.Title = "Align Left";
        e.Text = "Left align the contents of the panel";
        e.Icon = Res_GUI.Panel_AlignLeft_24x24;
      }
      else if (ButtonAlignRight.Contains(e.Point))
      {
        e.Title = "Align Right";
        e.Text = "Right align the contents of the panel";
        e.Icon = Res_GUI.Panel_AlignRight_24x24;
      }
      else if (ButtonIncreaseFont.Contains(e.Point))
      {
        e.Title = "Increase Font Size";
        e.Text = "Increase the font size";
        // This note matches the fixed size 10 used for ContentBox.
        e.Description = "(Font size is ignored in this editor and will only affect the actual panel)";
        e.Icon = Res_GUI.Panel_IncreaseFont_24x24;
      }
      else if (ButtonAssignFont.Contains(e.Point))
      {
        e.Title = "Change Font";
        e.Text = "Assign a different font to the panel";
        e.Description = "(Font size is ignored in this editor and will only affect the actual panel)";
        e.Icon = Res_GUI.Panel_PickFont_24x24;
      }
      else if (ButtonDecreaseFont.Contains(e.Point))
      {
        e.Title = "Decrease Font Size";
        e.Text = "Decrease the font size";
        e.Description = "(Font size is ignored in this editor and will only affect the actual panel)";
        e.Icon = Res_GUI.Panel_DecreaseFont_24x24;
      }
      else if (ButtonDrawIndices.Contains(e.Point))
      {
        e.Title = "Draw Indices";
        e.Text = "Prefix the items in the panel with their respective list index";
        e.Icon = Res_GUI.Panel_DrawIndices_24x24;
      }
      else if (ButtonDrawPaths.Contains(e.Point))
      {
        e.Title = "Draw Paths";
        e.Text = "Include data tree path indicators between separate data lists";
        e.Icon = Res_GUI.Panel_DrawPaths_24x24;
      }
      else if (ButtonAssignColour.Contains(e.Point))
      {
        e.Title = "Change Colour";
        e.Text = "Assign a different background colour to the panel";
        e.Icon = Res_GUI.Panel_PickColour_24x24;
      }
      else if (ButtonWrap.Contains(e.Point))
      {
        e.Title = "Wrap Items";
        e.Text = "Wrap wide entries if they exceed the width of the panel";
        e.Icon = Res_GUI.Panel_Wrap_24x24;
      }
      else if (ButtonMultiLine.Contains(e.Point))
      {
        e.Title = "Multiline Items";
        e.Text = "Wrap wide entries if they exceed the width of the panel";
        e.Description = "(Only applies to panels without incoming wires)";
        e.Icon = Res_GUI.Panel_Wrap_24x24;
      }
      else if (ButtonSpecialCodes.Contains(e.Point))
      {
        e.Title = "Special Codes";
        // The text names the codes the SpecialCodes setting converts.
        e.Text = "Convert special codes in the text: {space}, {tab}, {newline}";
        e.Icon = Res_GUI.Panel_SpecialCodes_24x24;
      }
    }
    #endregion

    #region Form Designer Code
    /// <summary>
    /// base.Dispose runs in the finally block, so the base control is disposed even if disposing
    /// the container throws.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    internal TextBox ContentBox;
    /// <summary>
    /// Backing field for Tooltip; only the property setter should assign it, so the event
    /// subscription stays paired with it.
    /// </summary>
    private GH_TooltipComponent withEventsField_Tooltip;
    /// <summary>
    /// The setter detaches the handler from the previous component before attaching it to the new
    /// one, so replacing the tooltip never leaves a stale or duplicate subscription.
    /// InitializeComponent's assignment is what connects Tooltip_PopulateTooltip.
    /// </summary>
    internal GH_TooltipComponent Tooltip
    {
      get { return withEventsField_Tooltip; }
      set
      {
        if (withEventsField_Tooltip != null)
        {
          withEventsField_Tooltip.PopulateTooltip -= Tooltip_PopulateTooltip;
        }
        withEventsField_Tooltip = value;
        if (withEventsField_Tooltip != null)
        {
          withEventsField_Tooltip.PopulateTooltip += Tooltip_PopulateTooltip;
        }
      }
    }
    /// <summary>
    /// Designer container released in Dispose when not null.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Padding 32 creates the strip where the buttons are drawn. ContentBox is docked Fill, so it
    /// occupies only the area inside that padding and never covers the buttons, and its Location
    /// and Size are overridden by docking. The tooltip targets this control, so its points are in
    /// the same client coordinates as the button rectangles.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.ContentBox = new System.Windows.Forms.TextBox();
      this.Tooltip = new GH_TooltipComponent();
      this.SuspendLayout();

      //
      //ContentBox
      //
      this.ContentBox.AcceptsReturn = true;
      this.ContentBox.AcceptsTab = true;
      this.ContentBox.AllowDrop = true;
      this.ContentBox.BorderStyle = BorderStyle.FixedSingle;
      this.ContentBox.Dock = DockStyle.Fill;
      this.ContentBox.Location = new System.Drawing.Point(32, 32);
      this.ContentBox.Multiline = true;
      this.ContentBox.Name = "ContentBox";
      this.ContentBox.Size = new System.Drawing.Size(143, 100);
      this.ContentBox.TabIndex = 0;

      //
      //Tooltip
      //
      this.Tooltip.Tag = null;
      this.Tooltip.Target = this;

      //
      //GH_PanelEditorControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BorderStyle = BorderStyle.FixedSingle;
      this.Controls.Add(this.ContentBox);
      this.Name = "GH_PanelEditorControl";
      this.Padding = new Padding(32);
      this.Size = new System.Drawing.Size(207, 164);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
