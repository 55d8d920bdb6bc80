/*
 * A WinForms panel that shows one colour and lets the user change it from a click-opened colour
 * picker menu or by dropping colour data on it; it can also drag its own colour out. A left or
 * right press records where it happened. A release at that exact point opens the menu, while a
 * left-button move more than 10 pixels away starts a drag that carries an XML chunk with a
 * "Colour" item. Every change, whether from the menu or a drop, goes through the Colour setter,
 * which repaints and raises ColourChanged only when the value actually differs. All drawing
 * happens in OnPaintBackground.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI.HTML;

using GH_IO.Serialization;

namespace Grasshopper.GUI
{
  public class GH_ColourSwatchControl : GH_DoubleBufferedPanel
  {
    #region Events
    public delegate void ColourChangedEventHandler(object sender, GH_ColourSwatchEventArgs e);
    /// <summary>
    /// Raised from the Colour setter, so menu picks and drops fire it as well as code that assigns
    /// Colour.
    /// </summary>
    public event ColourChangedEventHandler ColourChanged;
    #endregion

    /// <summary>
    /// Position of the last left or right press; MouseUp compares against it to tell a click from a
    /// drag, and MouseMove measures drag distance from it.
    /// </summary>
    Point m_mouseDownPoint = new Point();
    Color m_colour = Color.HotPink;

    public GH_ColourSwatchControl()
    {
      DragDrop += GH_MaterialPreviewControl_DragDrop;
      DragEnter += GH_MaterialPreviewControl_DragEnter;
      MouseMove += GH_MaterialPreviewControl_MouseMove;
      MouseUp += GH_ColourSwatchControl_MouseUp;
      MouseDown += GH_ColourSwatchControl_MouseDown;

      AllowDrop = true;
    }

    #region Properties
    public Color Colour
    {
      get { return m_colour; }
      set
      {
        // Assigning an equal colour causes neither a repaint nor an event, so a listener that
        // writes the same colour back does not loop.
        if (m_colour == value) return;
        m_colour = value;

        Invalidate();

        if (ColourChanged != null)
          ColourChanged(this, new GH_ColourSwatchEventArgs(value));
      }
    }
    #endregion

    #region Base methods
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // A zero-sized control has nothing to render.
      if (Width < 1) return;
      if (Height < 1) return;

      // Any exception thrown while rendering is swallowed so it does not escape the paint cycle.
      try
      {
        Rectangle bounds = ClientRectangle;
        GH_GraphicsUtil.RenderColourIcon(e.Graphics, bounds, Colour);
      }
      catch (Exception) { }
    }
    /// <summary>
    /// Left empty because the whole appearance is drawn in OnPaintBackground.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    #endregion

    #region Events
    private void GH_ColourSwatchControl_MouseDown(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
        case MouseButtons.Right:
          m_mouseDownPoint = e.Location;
          break;
      }
    }
    private void GH_ColourSwatchControl_MouseUp(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
        case MouseButtons.Right:
          // Exact equality is required, so even a one-pixel move between press and release
          // suppresses the menu.
          if (m_mouseDownPoint == e.Location)
          {
            ToolStripDropDown menu = new ToolStripDropDown();
            GH_DocumentObject.Menu_AppendItem(menu, "Colour");
            // The picker's callback writes through the Colour setter, so the swatch repaints and
            // notifies listeners while the user picks.
            GH_DocumentObject.Menu_AppendColourPicker(menu, Colour, MenuColourChanged);
            menu.Show(this, e.Location);
          }
          break;
      }
    }
    private void GH_MaterialPreviewControl_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        int dx = Math.Abs(e.X - m_mouseDownPoint.X);
        int dy = Math.Abs(e.Y - m_mouseDownPoint.Y);
        // For example, a press at (5,5) and a move to (16,5) gives dx=11, which starts a drag; a
        // move of exactly 10 pixels on both axes does not.
        if (dx > 10 || dy > 10)
        {
          //We're dragging. Sniff.
          GH_LooseChunk ck = new GH_LooseChunk("DragDropData");
          ck.SetDrawingColor("Colour", Colour);
          // The payload is plain XML text, which is the format the DragEnter and DragDrop handlers
          // look for.
          DoDragDrop(ck.Serialize_Xml(), System.Windows.Forms.DragDropEffects.Copy);
        }
      }
    }
    private void GH_MaterialPreviewControl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      // Non-text payloads leave Effect untouched.
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
      {
        try
        {
          string data = (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text);
          GH_LooseChunk ck = new GH_LooseChunk("DragDropData");
          // Malformed XML throws here and is caught below, which rejects the drop.
          ck.Deserialize_Xml(data);

          if (ck.ItemExists("Colour"))
          {
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
          }
          else
          {
            e.Effect = System.Windows.Forms.DragDropEffects.None;
          }
        }
        catch (Exception)
        {
          e.Effect = System.Windows.Forms.DragDropEffects.None;
        }
      }
    }
    private void GH_MaterialPreviewControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
      {
        try
        {
          string data = (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text);
          GH_LooseChunk ck = new GH_LooseChunk("DragDropData");
          ck.Deserialize_Xml(data);

          if (ck.ItemExists("Colour"))
          {
            // Goes through the setter, so a dropped colour that differs repaints the control and
            // raises ColourChanged.
            Colour = ck.GetDrawingColor("Colour");
          }
        }
        catch (Exception)
        {
        }
      }
    }

    private void MenuColourChanged(GH_ColourPicker sender, Grasshopper.GUI.Base.GH_ColourPickerEventArgs e)
    {
      Colour = e.Colour;
    }
    #endregion
  }

  #region Supporting Classes
  /// <summary>
  /// Immutable carrier for the colour that was just assigned.
  /// </summary>
  public class GH_ColourSwatchEventArgs : EventArgs
  {
    private Color m_colour;
    public GH_ColourSwatchEventArgs(Color colour)
    {
      m_colour = colour;
    }

    public Color Colour
    {
      get { return m_colour; }
    }
  }
  #endregion
}
