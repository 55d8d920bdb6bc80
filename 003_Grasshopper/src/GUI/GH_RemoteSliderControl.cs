/*
 * Shows the nickname of one registered number slider in a label and keeps that label current.
 * RegisterTarget subscribes to the slider's ObjectChanged event and runs the handler once straight
 * away, so the label is filled before any change arrives; UnregisterTarget detaches it again. Each
 * update resizes the label to fit its text and repaints. The background, including a two-line
 * bottom edge, is drawn entirely in OnPaintBackground, and OnPaint adds nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel;
using GH_IO.Serialization;

namespace Grasshopper.GUI
{
  public partial class GH_RemoteSliderControl : UserControl
  {
    /// <summary>
    /// The slider whose ObjectChanged event this control is subscribed to; null while nothing is
    /// registered.
    /// </summary>
    protected GH_NumberSlider m_target;

    public GH_RemoteSliderControl()
    {
      this.Load += new EventHandler(GH_RemoteSliderControl_Load);
      InitializeComponent();
    }

    private void GH_RemoteSliderControl_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }

    public bool IsTarget(IGH_DocumentObject iObject)
    {
      return object.ReferenceEquals(iObject, m_target);
    }
    public void RegisterTarget(GH_NumberSlider iSlider)
    {
      // Detaching from the previous slider first keeps exactly one subscription alive, even when
      // the same slider is registered twice in a row.
      UnregisterTarget();
      m_target = iSlider;
      m_target.ObjectChanged += this.Target_ObjectChanged;

      // A synthetic Unset event pushes the current nickname into the label without waiting for the
      // slider to change.
      GH_ObjectChangedEventArgs e = new GH_ObjectChangedEventArgs(iSlider, GH_ObjectEventType.Unset);
      Target_ObjectChanged(iSlider, e);
    }
    public void UnregisterTarget()
    {
      if (m_target == null) return;
      m_target.ObjectChanged -= Target_ObjectChanged;
      m_target = null;
    }

    /// <summary>
    /// Shows the name of the target slider; called whenever the slider changes.
    /// </summary>
    private void Target_ObjectChanged(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e)
    {
      if (m_target == null) return;
      this.lblTag.Text = m_target.ImpliedNickName;
      AdjustLabelWidth();
      Invalidate();
    }

    private void AdjustLabelWidth()
    {
      // The new width is the measured text width plus 5 pixels, rounded to the nearest integer, so
      // a text width of 42.3 gives 47.
      SizeF tagSize = GH_FontServer.MeasureString(lblTag.Text, lblTag.Font);
      int width = System.Convert.ToInt32(tagSize.Width + 5.0f);
      if(this.lblTag.Width==width) return;
      
      this.lblTag.Width = width;
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      SolidBrush back = new SolidBrush(this.BackColor);
      e.Graphics.FillRectangle(back, e.ClipRectangle);
      // A gray line one pixel above a white line at the very bottom gives the lower edge of the
      // control its etched look.
      e.Graphics.DrawLine(Pens.Gray, 0, Height - 2, this.Width, Height - 2);
      e.Graphics.DrawLine(Pens.White, 0, Height - 1, this.Width, Height - 1);
      back.Dispose();
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      //We've already drawn everything, no need to waste more resolution here.
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try
      {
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

    internal System.Windows.Forms.Label lblTag;
    private System.ComponentModel.IContainer components;
  }
}
