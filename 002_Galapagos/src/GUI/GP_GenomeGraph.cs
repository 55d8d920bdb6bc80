using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Galapagos.Solvers;

namespace Galapagos.GUI
{
	/// <summary>
	/// Draws genomes as graphs across one vertical axis per gene (the normalised gene value from
	/// bottom to top), over a band that shows the lowest and highest value of each gene in the
	/// population. Clicking near a graph selects its genome.
	/// </summary>
	public class GP_GenomeGraph : UserControl
	{
		#region Fields

		private List<GP_Genome> m_genomes = new List<GP_Genome>();
		private GP_Genome m_selected;

		private Color m_limit_edge = Color.FromArgb(0, 0, 100);
		private Color m_limit_fill = Color.FromArgb(125, 130, 230);
		private Color m_selected_graph = Color.FromArgb(150, 0, 0);
		private Color m_selected_blur = Color.FromArgb(255, 220, 60);

		#endregion

		#region Construction

		public GP_GenomeGraph()
		{
			// User painting, double buffering and painting only in WM_PAINT keep the graphs from
			// flickering; ResizeRedraw repaints on resize because every point depends on the
			// control size.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(200, 150);
		}

		#endregion

		#region Events

		public event GP_GenomeEventArgs.GenomeChangedEventHandler SelectionChanged;

		private void OnSelectionChanged()
		{
			if (SelectionChanged != null)
			{
				// IndexOf gives -1 when the selection is cleared to null.
				SelectionChanged(this, new GP_GenomeEventArgs(m_genomes.IndexOf(m_selected), m_selected));
			}
		}

		#endregion

		#region Properties

		public IList<GP_Genome> Genomes
		{
			get { return m_genomes; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GP_Genome SelectedGenome
		{
			get { return m_selected; }
			set
			{
				// A genome not in the list counts as no selection; the reference check keeps the
				// event from firing when nothing changes.
				if (value != null && !m_genomes.Contains(value)) value = null;
				if (ReferenceEquals(value, m_selected)) return;
				m_selected = value;
				OnSelectionChanged();
				Invalidate();
			}
		}

		public Color PopulationLimitEdge
		{
			get { return m_limit_edge; }
			set { m_limit_edge = value; Invalidate(); }
		}
		public Color PopulationLimitFill
		{
			get { return m_limit_fill; }
			set { m_limit_fill = value; Invalidate(); }
		}
		public Color SelectedGraph
		{
			get { return m_selected_graph; }
			set { m_selected_graph = value; Invalidate(); }
		}
		public Color SelectedBlur
		{
			get { return m_selected_blur; }
			set { m_selected_blur = value; Invalidate(); }
		}

		private Rectangle GraphRegion
		{
			get
			{
				// Client area less Padding; it may end up under 2 px, which OnPaint checks for.
				Rectangle R = ClientRectangle;
				R.X += Padding.Left;
				R.Y += Padding.Top;
				R.Width -= Padding.Horizontal;
				R.Height -= Padding.Vertical;
				return R;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the field directly, so clearing never raises SelectionChanged.
		/// </summary>
		public void Clear()
		{
			m_genomes.Clear();
			m_selected = null;
			Invalidate();
		}

		public void AddGenome(IEnumerable<GP_Genome> genomes)
		{
			if (genomes == null) throw new ArgumentNullException("genomes");
			m_genomes.AddRange(genomes);
			Invalidate();
		}

		/// <summary>
		/// Columns come from the longest genome; shorter genomes only reach the first columns.
		/// </summary>
		private int GeneCount()
		{
			int count = 0;
			foreach (GP_Genome genome in m_genomes) count = Math.Max(count, genome.Count);
			return count;
		}

		private PointF[] GraphPoints(GP_Genome genome, Rectangle R, int genes)
		{
			PointF[] P = new PointF[genome.Count];
			for (int i = 0; i < genome.Count; i++)
			{
				// Spreads gene columns from left to right edge, e.g. 5 genes over 200 px puts gene
				// 2 at X+100; a single gene sits centred.
				float x = (genes < 2) ? R.X + 0.5f * R.Width : R.X + R.Width * i / (float)(genes - 1);
				// Screen y grows downward, so 0 maps to the bottom, e.g. 0.25 over 100 px lands 25
				// px above it.
				float y = R.Bottom - (float)(genome[i].NormalisedValue * R.Height);
				P[i] = new PointF(x, y);
			}
			return P;
		}

		#endregion

		#region UserControl overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics G = e.Graphics;
			G.Clear(BackColor);

			Rectangle R = GraphRegion;
			int genes = GeneCount();
			if (R.Width < 2 || R.Height < 2 || genes == 0) return;

			// population band: lowest and highest value of each gene
			double[] lo = new double[genes];
			double[] hi = new double[genes];
			// The longest genome reaches every index, so these seeds are always replaced.
			for (int i = 0; i < genes; i++) { lo[i] = double.MaxValue; hi[i] = double.MinValue; }
			foreach (GP_Genome genome in m_genomes)
			{
				for (int i = 0; i < genome.Count; i++)
				{
					lo[i] = Math.Min(lo[i], genome[i].NormalisedValue);
					hi[i] = Math.Max(hi[i], genome[i].NormalisedValue);
				}
			}
			// Highs run left to right, then lows right to left, so the outline closes without
			// crossing; with 3 genes, lo[0] sits in band[5].
			PointF[] band = new PointF[2 * genes];
			for (int i = 0; i < genes; i++)
			{
				float x = (genes < 2) ? R.X + 0.5f * R.Width : R.X + R.Width * i / (float)(genes - 1);
				band[i] = new PointF(x, R.Bottom - (float)(hi[i] * R.Height));
				band[2 * genes - 1 - i] = new PointF(x, R.Bottom - (float)(lo[i] * R.Height));
			}

			G.SmoothingMode = SmoothingMode.HighQuality;
			using (Brush fill = new SolidBrush(Color.FromArgb(80, m_limit_fill)))
			using (Pen edge = new Pen(m_limit_edge, 1.0f))
			{
				// With one gene the band has no width, so only its edge is drawn.
				if (genes > 1) G.FillPolygon(fill, band);
				G.DrawLines(edge, band);
			}

			// gene axes
			using (Pen axis = new Pen(Color.FromArgb(40, ForeColor)))
			{
				for (int i = 0; i < genes; i++)
				{
					float x = (genes < 2) ? R.X + 0.5f * R.Width : R.X + R.Width * i / (float)(genes - 1);
					G.DrawLine(axis, x, R.Top, x, R.Bottom);
				}
			}

			// genome graphs
			using (Pen graph = new Pen(Color.FromArgb(60, ForeColor), 1.0f))
			{
				foreach (GP_Genome genome in m_genomes)
				{
					// DrawLines needs two points; the selected genome is skipped here and drawn
					// last so it stays on top.
					if (genome.Count < 2 || ReferenceEquals(genome, m_selected)) continue;
					G.DrawLines(graph, GraphPoints(genome, R, genes));
				}
			}

			// selected genome on top
			if (m_selected != null && m_selected.Count >= 2)
			{
				PointF[] P = GraphPoints(m_selected, R, genes);
				using (Pen blur = new Pen(Color.FromArgb(150, m_selected_blur), 5.0f))
				using (Pen line = new Pen(m_selected_graph, 2.0f))
				{
					// Wide blur first, then the thin line over it.
					G.DrawLines(blur, P);
					G.DrawLines(line, P);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;

			Rectangle R = GraphRegion;
			// Same region and column count as OnPaint, so hits match what is drawn.
			int genes = GeneCount();
			GP_Genome nearest = null;
			// Clicks farther than 6 px from every graph clear the selection.
			double best = 6.0; // pixels
			foreach (GP_Genome genome in m_genomes)
			{
				PointF[] P = GraphPoints(genome, R, genes);
				for (int i = 0; i + 1 < P.Length; i++)
				{
					double d = SegmentDistance(e.Location, P[i], P[i + 1]);
					if (d < best) { best = d; nearest = genome; }
				}
			}
			SelectedGenome = nearest;
		}

		/// <summary>
		/// Distance to the nearest point of segment ab: t is clamped to [0,1]; a=(0,0), b=(10,0),
		/// p=(15,3) gives t=1 and 5.83. A zero-length segment measures to a.
		/// </summary>
		private static double SegmentDistance(Point p, PointF a, PointF b)
		{
			double dx = b.X - a.X;
			double dy = b.Y - a.Y;
			double len = dx * dx + dy * dy;
			double t = (len == 0.0) ? 0.0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len;
			t = Math.Max(0.0, Math.Min(1.0, t));
			double x = a.X + t * dx - p.X;
			double y = a.Y + t * dy - p.Y;
			return Math.Sqrt(x * x + y * y);
		}

		#endregion
	}
}
