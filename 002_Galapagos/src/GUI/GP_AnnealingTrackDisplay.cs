using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Galapagos.Solvers;

namespace Galapagos.GUI
{
	/// <summary>
	/// Shows the tracks of an annealing run: for each track, the fitness of the genomes the
	/// annealer stood on, step by step. The newest track is drawn strongest.
	/// </summary>
	public class GP_AnnealingTrackDisplay : UserControl
	{
		private List<List<GP_Genome>> m_history;

		public GP_AnnealingTrackDisplay()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(300, 120);
		}

		/// <summary>
		/// Gets or sets the tracks to show (see the annealing solver's History), null for none.
		/// The list is read when painting, so a live history shows its growth on every Invalidate.
		/// </summary>
		public List<List<GP_Genome>> History
		{
			get { return m_history; }
			set { m_history = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics G = e.Graphics;
			G.Clear(BackColor);
			if (m_history == null || m_history.Count == 0) return;

			Rectangle R = ClientRectangle;
			R.X += Padding.Left + 2;
			R.Y += Padding.Top + 2;
			R.Width -= Padding.Horizontal + 4;
			R.Height -= Padding.Vertical + 4;
			if (R.Width < 2 || R.Height < 2) return;

			// copy the tracks, the solver may still be adding to them
			List<GP_Genome[]> tracks = new List<GP_Genome[]>();
			foreach (List<GP_Genome> track in m_history.ToArray()) tracks.Add(track.ToArray());

			int steps = 0;
			double lo = double.MaxValue;
			double hi = double.MinValue;
			foreach (GP_Genome[] track in tracks)
			{
				steps = Math.Max(steps, track.Length);
				foreach (GP_Genome genome in track)
				{
					if (double.IsNaN(genome.FitnessInternal)) continue;
					lo = Math.Min(lo, genome.FitnessInternal);
					hi = Math.Max(hi, genome.FitnessInternal);
				}
			}
			if (steps < 2 || lo > hi) return;
			double span = (hi > lo) ? hi - lo : 1.0;

			G.SmoothingMode = SmoothingMode.HighQuality;
			for (int t = 0; t < tracks.Count; t++)
			{
				List<PointF> P = new List<PointF>();
				for (int i = 0; i < tracks[t].Length; i++)
				{
					double f = tracks[t][i].FitnessInternal;
					if (double.IsNaN(f)) continue;
					float x = R.X + R.Width * i / (float)(steps - 1);
					float y = R.Bottom - (float)((f - lo) / span * R.Height);
					P.Add(new PointF(x, y));
				}
				if (P.Count < 2) continue;

				bool newest = (t == tracks.Count - 1);
				using (Pen pen = newest ? new Pen(Color.DarkRed, 2.0f) : new Pen(Color.FromArgb(70, ForeColor), 1.0f))
				{
					G.DrawLines(pen, P.ToArray());
				}
			}
		}
	}
}
