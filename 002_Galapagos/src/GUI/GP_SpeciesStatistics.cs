using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Galapagos.Solvers;

namespace Galapagos.GUI
{
	/// <summary>
	/// Shows the fitness of every generation of a species as a column: the band from the lowest
	/// to the highest fitness, and a mark at the average. Clicking a column selects it, dragging
	/// selects a range of columns.
	/// </summary>
	public class GP_SpeciesStatistics : UserControl
	{
		#region Fields

		private List<IGP_FitnessStatistics> m_stats = new List<IGP_FitnessStatistics>();
		private int m_first_generation;
		private double m_log_scale = 1.0;
		private int m_pan_offset;
		private int m_index0 = -1;
		private int m_index1 = -1;
		private bool m_dragging;

		#endregion

		#region Construction

		public GP_SpeciesStatistics()
		{
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(300, 120);
		}

		#endregion

		#region Events

		public event GP_SelectedIndexEventArgs.SelectedIndexChangedEventHandler SelectedIndexChanged;

		private void OnSelectedIndexChanged()
		{
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, new GP_SelectedIndexEventArgs(m_index0, m_index1));
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the generation number shown under the first column.
		/// </summary>
		public int FirstGeneration
		{
			get { return m_first_generation; }
			set { m_first_generation = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets how logarithmic the fitness axis is: 0 is linear, larger values stretch the
		/// differences near the best fitness, where later generations crowd together.
		/// </summary>
		public double LogScale
		{
			get { return m_log_scale; }
			set { m_log_scale = Math.Max(0.0, value); Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the number of pixels the columns are scrolled to the left.
		/// </summary>
		public int PanOffset
		{
			get { return m_pan_offset; }
			set { m_pan_offset = Math.Max(0, value); Invalidate(); }
		}
		public int SelectedIndex0
		{
			get { return m_index0; }
			set { m_index0 = Limit(value); Invalidate(); }
		}
		public int SelectedIndex1
		{
			get { return m_index1; }
			set { m_index1 = Limit(value); Invalidate(); }
		}

		private int Limit(int index)
		{
			if (index < 0 || index >= m_stats.Count) return -1;
			return index;
		}

		/// <summary>
		/// Columns are ten pixels wide, or narrower (down to one pixel) when that fits all generations.
		/// </summary>
		private float ColumnWidth
		{
			get
			{
				if (m_stats.Count == 0) return 10.0f;
				return Math.Max(1.0f, Math.Min(10.0f, GraphRegion.Width / (float)m_stats.Count));
			}
		}

		/// <summary>
		/// Maps a fitness onto 0.0 (lowest) to 1.0 (highest) on the axis.
		/// </summary>
		private double AxisFraction(double fitness, double lo, double span)
		{
			double f = Math.Max(0.0, Math.Min(1.0, (fitness - lo) / span));
			if (m_log_scale <= 0.0) return f;
			double k = 100.0 * m_log_scale;
			return 1.0 - Math.Log(1.0 + k * (1.0 - f)) / Math.Log(1.0 + k);
		}

		private Rectangle GraphRegion
		{
			get
			{
				Rectangle R = ClientRectangle;
				R.X += Padding.Left;
				R.Y += Padding.Top;
				R.Width -= Padding.Horizontal;
				R.Height -= Padding.Vertical + Font.Height + 2;
				return R;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the generations to show (oldest first). A selection that no longer fits is cleared.
		/// </summary>
		public void SetStatistics(IEnumerable<IGP_FitnessStatistics> statistics)
		{
			m_stats = new List<IGP_FitnessStatistics>();
			if (statistics != null) m_stats.AddRange(statistics);
			int i0 = Limit(m_index0);
			int i1 = Limit(m_index1);
			bool changed = (i0 != m_index0) || (i1 != m_index1);
			m_index0 = i0;
			m_index1 = i1;
			if (changed) OnSelectedIndexChanged();
			Invalidate();
		}

		/// <summary>
		/// Gets the generations shown (oldest first).
		/// </summary>
		public IList<IGP_FitnessStatistics> GetStatistics()
		{
			return m_stats;
		}

		private int ColumnAt(int x)
		{
			Rectangle R = GraphRegion;
			int index = (int)Math.Floor((x - R.X + m_pan_offset) / ColumnWidth);
			return Limit(index);
		}

		#endregion

		#region UserControl overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics G = e.Graphics;
			G.Clear(BackColor);
			Rectangle R = GraphRegion;
			if (R.Width < 2 || R.Height < 2 || m_stats.Count == 0) return;

			double lo = double.MaxValue;
			double hi = double.MinValue;
			foreach (IGP_FitnessStatistics s in m_stats)
			{
				if (!double.IsNaN(s.MinimumFitness)) lo = Math.Min(lo, s.MinimumFitness);
				if (!double.IsNaN(s.MaximumFitness)) hi = Math.Max(hi, s.MaximumFitness);
			}
			if (lo > hi) return;
			double span = (hi > lo) ? hi - lo : 1.0;

			int s0 = Math.Min(m_index0, m_index1);
			int s1 = Math.Max(m_index0, m_index1);
			float w = ColumnWidth;

			G.SmoothingMode = SmoothingMode.None;
			using (Brush band = new SolidBrush(Color.FromArgb(90, ForeColor)))
			using (Brush selected = new SolidBrush(SystemColors.Highlight))
			using (Pen average = new Pen(Color.DarkRed, 2.0f))
			using (Brush text = new SolidBrush(ForeColor))
			{
				for (int i = 0; i < m_stats.Count; i++)
				{
					float x = R.X + i * w - m_pan_offset;
					if (x + w < R.X) continue;
					if (x > R.Right) break;

					IGP_FitnessStatistics s = m_stats[i];
					if (s0 >= 0 && i >= s0 && i <= s1) G.FillRectangle(selected, x, R.Y, w, R.Height);
					if (double.IsNaN(s.MaximumFitness)) continue;

					float yMax = R.Bottom - (float)(AxisFraction(s.MaximumFitness, lo, span) * R.Height);
					float yMin = R.Bottom - (float)(AxisFraction(s.MinimumFitness, lo, span) * R.Height);
					float yAvg = R.Bottom - (float)(AxisFraction(s.AverageFitness, lo, span) * R.Height);
					G.FillRectangle(band, x + 1, yMax, Math.Max(w - 2, 1), Math.Max(yMin - yMax, 1));
					G.DrawLine(average, x + 1, yAvg, x + Math.Max(w - 1, 2), yAvg);

					if (i % 10 == 0) G.DrawString((m_first_generation + i).ToString(), Font, text, x, R.Bottom + 1);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button != MouseButtons.Left) return;
			int index = ColumnAt(e.X);
			m_dragging = index >= 0;
			m_index0 = index;
			m_index1 = index;
			OnSelectedIndexChanged();
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!m_dragging) return;
			int index = ColumnAt(e.X);
			if (index < 0 || index == m_index1) return;
			m_index1 = index;
			OnSelectedIndexChanged();
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_dragging = false;
		}

		#endregion
	}
}
