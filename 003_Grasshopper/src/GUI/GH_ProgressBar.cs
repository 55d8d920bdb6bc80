using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// A flat progress bar with a message. Progress runs from 0 to 1; when a number of steps is set,
  /// SetStep moves the bar to that step. The bar can show the percentage and the step count after
  /// the message.
  /// </summary>
  public class GH_ProgressBar : Panel
  {
    private double m_progress;
    private int m_maxSteps;
    private int m_step;
    private string m_message = string.Empty;

    public GH_ProgressBar()
    {
      DoubleBuffered = true;
      ResizeRedraw = true;
    }

    /// <summary>Progress between 0 and 1.</summary>
    public double Progress
    {
      get { return m_progress; }
      set
      {
        m_progress = Math.Max(0.0, Math.Min(1.0, value));
        Invalidate();
      }
    }
    public string Message
    {
      get { return m_message; }
      set
      {
        m_message = value ?? string.Empty;
        Invalidate();
      }
    }
    public bool DrawPercentage { get; set; }
    public bool DrawSteps { get; set; }

    public int CurrentStep
    {
      get { return m_step; }
    }
    /// <summary>
    /// Sets the number of steps and goes back to step zero.
    /// </summary>
    public void SetMaxSteps(int steps)
    {
      m_maxSteps = Math.Max(steps, 0);
      m_step = 0;
      Progress = 0.0;
    }
    /// <summary>
    /// Moves to a step and shows a message for it.
    /// </summary>
    public void SetStep(int step, string message)
    {
      m_step = Math.Max(0, step);
      if (m_maxSteps > 0)
        m_step = Math.Min(m_step, m_maxSteps);
      m_message = message ?? string.Empty;
      Progress = m_maxSteps > 0 ? (double)m_step / m_maxSteps : 0.0;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Rectangle client = ClientRectangle;
      Rectangle bar = new Rectangle(client.X, client.Y, (int)(client.Width * m_progress), client.Height);
      using (SolidBrush fill = new SolidBrush(Color.FromArgb(120, 180, 240)))
        e.Graphics.FillRectangle(fill, bar);

      string text = m_message;
      if (DrawPercentage)
        text += string.Format(" ({0:0}%)", m_progress * 100.0);
      if (DrawSteps && m_maxSteps > 0)
        text += string.Format(" [{0}/{1}]", m_step, m_maxSteps);

      TextRenderer.DrawText(e.Graphics, text, Font, client, ForeColor,
        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
    }
  }
}
