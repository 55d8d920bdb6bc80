/*
 * A WinForms control that shows a GH_MaterialPreview as its background image, selects itself on
 * click, and moves its colour by drag and drop. Setting Colour or Selected rebuilds the preview
 * image, repaints the control and raises the matching event. Colour also hands the new bitmap to
 * MaterialImagePostPaint before it is shown. Dragging out serialises the colour into an XML chunk
 * sent as text. Dropping accepts only text that deserialises into a chunk holding a "Colour" item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Base;
using System.ComponentModel;

namespace Grasshopper.GUI
{
  public class GH_MaterialPreviewControl : UserControl
  {
    #region Events and Handlers

    public delegate void SelectedChangedEventHandler(object sender, EventArgs e);
    public event SelectedChangedEventHandler SelectedChanged;

    public delegate void ColourChangedEventHandler(object sender, EventArgs e);
    public event ColourChangedEventHandler ColourChanged;

    public delegate void MaterialImagePostPaintEventHandler(System.Drawing.Bitmap image);
    /// <summary>
    /// Handlers receive the freshly composed bitmap before it becomes the background image, so
    /// anything they draw on it is shown.
    /// </summary>
    public event MaterialImagePostPaintEventHandler MaterialImagePostPaint;

    #endregion

    #region Data
    private GH_MaterialPreview m_preview = new GH_MaterialPreview();
    private bool m_selectOnClick         = true;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Records where the left button was pressed; MouseMove measures the drag threshold from this
    /// point.
    /// </summary>
    private System.Drawing.Point m_mouse_down;
    #endregion

    public GH_MaterialPreviewControl()
    {
        this.MouseMove += new
            System.Windows.Forms.MouseEventHandler(GH_MaterialPreviewControl_MouseMove);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(GH_MaterialPreviewControl_MouseDown);
        this.DragDrop += new System.Windows.Forms.DragEventHandler(GH_MaterialPreviewControl_DragDrop);
        this.DragEnter += new System.Windows.Forms.DragEventHandler(GH_MaterialPreviewControl_DragEnter);
        this.Load += new System.EventHandler(GH_MaterialPreviewControl_Load);
        InitializeComponent();
    }

    private void GH_MaterialPreviewControl_Load(object sender, EventArgs e)
    {
    }

    #region Properties
    public bool SelectOnClick
    {
      get { return m_selectOnClick; }
      set
      {
        m_selectOnClick = value;
        // Changing the mode always clears the selection, which raises SelectedChanged if the
        // control was selected.
        Selected = false;
      }
    }

    public bool Selected
    {
      get { return m_preview.Selected; }
      set
      {
        // An unchanged value returns early, so no image rebuild, repaint or event happens.
        if (m_preview.Selected == value)
          return;

        m_preview.Selected = value;
        this.BackgroundImage = m_preview.Image();
        Refresh();

        if (SelectedChanged != null)
          SelectedChanged(this, new EventArgs());
      }
    }

    public Color Colour
    {
      get { return m_preview.Colour; }
      set
      {
        if (m_preview.Colour == value)
          return;

        m_preview.Colour = value;
        Bitmap bmp       = m_preview.Image();

        if (MaterialImagePostPaint != null)
          MaterialImagePostPaint(bmp);

        this.BackgroundImage = bmp;
        Refresh();

        // ColourChanged fires only once the window handle exists, so a colour set before the
        // control is shown updates the image without raising the event.
        if (IsHandleCreated)
          if (ColourChanged != null)
            ColourChanged(this, new EventArgs());
      }
    }
    #endregion

    #region Drag/Drop 
    private void GH_MaterialPreviewControl_DragEnter(object sender, DragEventArgs e)
    {
      if (!Enabled)
      {
        e.Effect = DragDropEffects.None;
        return;
      }

      // The text must parse as an XML chunk that contains a Colour item; any exception during
      // parsing rejects the drop.
      if (e.Data.GetDataPresent(DataFormats.Text))
      {
        try
        {
          string xml_src = (string)e.Data.GetData(DataFormats.Text);
          GH_IO.Serialization.GH_LooseChunk dat = new GH_IO.Serialization.GH_LooseChunk("DragDropData");

          dat.Deserialize_Xml(xml_src);
          if (dat.ItemExists("Colour"))
            e.Effect = DragDropEffects.Copy;
          else
            e.Effect = DragDropEffects.None;
        }
        catch (Exception)
        {
          e.Effect = DragDropEffects.None;
        }
      }
    }

    private void GH_MaterialPreviewControl_DragDrop(object sender, DragEventArgs e)
    {
      if (!Enabled)
        return;

      if (e.Data.GetDataPresent(DataFormats.Text))
      {
        try
        {
          string xml_src = (string)e.Data.GetData(DataFormats.Text);
          GH_IO.Serialization.GH_LooseChunk dat = new GH_IO.Serialization.GH_LooseChunk("DragDropData");

          dat.Deserialize_Xml(xml_src);
          if (dat.ItemExists("Colour"))
          {
            // Assigning through the property rebuilds the image and raises ColourChanged, and in
            // select-on-click mode the drop also selects the control.
            Colour = dat.GetDrawingColor("Colour");
            if (SelectOnClick)
              Selected = true;
          }
        }
        catch (Exception)
        {
        }
      }
    }

    private void GH_MaterialPreviewControl_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Selection needs both Enabled and SelectOnClick, but the press position is recorded
        // either way.
        if (Enabled & SelectOnClick)
          Selected = true;

        m_mouse_down = e.Location;
      }
    }

    private void GH_MaterialPreviewControl_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left & Enabled)
      {
        int dx = Math.Abs(e.X - m_mouse_down.X);
        int dy = Math.Abs(e.Y - m_mouse_down.Y);

        // A drag starts only after the pointer moves more than 10 pixels on either axis; a press
        // at (5,5) followed by a move to (16,5) gives dx=11 and starts it.
        if (dx > 10 || dy > 10)
        {
          GH_IO.Serialization.GH_LooseChunk dat = new GH_IO.Serialization.GH_LooseChunk("DragDropData");
          // Uses the same chunk name and item key that DragEnter and DragDrop check, so two of
          // these controls can exchange colours.
          dat.SetDrawingColor("Colour", Colour);

          // Create DataObject for Drag/Drop operation
          // Copied as a string, but it could be anything really...
          object dragData = dat.Serialize_Xml();

          // Start DragDrop, allow copy operations.
          DoDragDrop(dragData, DragDropEffects.Copy);
        }
      }
    }

    #endregion

    #region Cleanup
    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            // Only the designer container is disposed here, and base.Dispose runs even if that
            // call throws.
            if (disposing && components != null)
            {
              components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
    #endregion

    #region Designer generated code

    /// <summary>
    /// AllowDrop must be true for the DragEnter and DragDrop handlers to fire, and double buffering
    /// keeps Refresh from flickering as it repaints the background image.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // GH_MaterialPreviewControl
        // 
        this.AllowDrop = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.DoubleBuffered = true;
        this.Name = "GH_MaterialPreviewControl";
        this.Size = new System.Drawing.Size(100, 100);
        this.ResumeLayout(false);
    }
    #endregion

  }
}
