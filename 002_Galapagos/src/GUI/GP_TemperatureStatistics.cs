using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galapagos.GUI
{
	/// <summary>
	/// Shows the temperature of the annealing solver: the current value, and a graph of the values
	/// it was set to, on a scale of 0 to 100.
	/// </summary>
	public class GP_TemperatureStatistics : UserControl
	{
		private const int MaximumSamples = 1000;

		private double m_temperature;
		private readonly List<double> m_samples = new List<double>();

		public GP_TemperatureStatistics()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(200, 150);
		}

		/// <summary>
		/// Gets or sets the current temperature (percent). Every value set is added to the graph.
		/// </summary>
		public double Temperature
		{
			get { return m_temperature; }
			set
			{
				m_temperature = value;
				m_samples.Add(value);
				if (m_samples.Count > MaximumSamples) m_samples.RemoveAt(0);
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics G = e.Graphics;
			G.Clear(BackColor);

			Rectangle R = ClientRectangle;
			R.X += Padding.Left;
			R.Y += Padding.Top;
			R.Width -= Padding.Horizontal;
			R.Height -= Padding.Vertical;
			if (R.Width < 20 || R.Height < 4) return;

			// thermometer bar on the left
			Rectangle bar = new Rectangle(R.X + 2, R.Y + 2, 12, R.Height - 4);
			float fraction = (float)Math.Max(0.0, Math.Min(1.0, m_temperature * 0.01));
			int level = (int)(fraction * bar.Height);
			using (Brush hot = new SolidBrush(Color.FromArgb(255, (int)(255 * (1 - fraction)), 0)))
			{
				G.FillRectangle(hot, bar.X, bar.Bottom - level, bar.Width, level);
			}
			G.DrawRectangle(SystemPens.ControlDark, bar);

			// history graph
			Rectangle graph = Rectangle.FromLTRB(bar.Right + 6, R.Y + 2, R.Right - 2, R.Bottom - 2);
			if (m_samples.Count >= 2 && graph.Width > 2)
			{
				PointF[] P = new PointF[m_samples.Count];
				for (int i = 0; i < m_samples.Count; i++)
				{
					float x = graph.X + graph.Width * i / (float)(m_samples.Count - 1);
					float y = graph.Bottom - (float)(Math.Max(0.0, Math.Min(1.0, m_samples[i] * 0.01)) * graph.Height);
					P[i] = new PointF(x, y);
				}
				G.SmoothingMode = SmoothingMode.HighQuality;
				using (Pen pen = new Pen(Color.DarkRed, 1.5f))
				{
					G.DrawLines(pen, P);
				}
			}

			using (Brush text = new SolidBrush(ForeColor))
			{
				G.DrawString(string.Format("{0:0.0##}°", m_temperature), Font, text, graph.X, graph.Y);
			}
		}
	}
}
