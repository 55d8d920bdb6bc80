using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galapagos.Solvers;
using Galapagos.GUI.Particles;
using System.Drawing;

namespace Galapagos.GUI
{
	/// <summary>
	/// This control is designed to conveniently provide a visual map of a given genome population.
	/// It uses a particle system to distribute the genomes on the display and converge to a good visual solution.
	/// </summary>
	public class GP_GenomeMap : UserControl
	{
		/// <summary>
		/// When non-empty, this message replaces the grid and population in the paint handler.
		/// </summary>
		private string m_message;

		private List<GP_Genome> m_genomes = new List<GP_Genome>();
		private GP_ParticleSystem m_psystem = new GP_ParticleSystem();
		/// <summary>
		/// Solver output, with one vector per genome in m_genomes order; null until the solver
		/// callback has run.
		/// </summary>
		private GP_Vector[] m_particles;
		/// <summary>
		/// Screen positions derived from m_particles for the current GraphRegion; null means they
		/// must be recomputed on the next paint.
		/// </summary>
		private Point[] m_mapped_points;

		private int m_rad_genome = 3;
		private int m_iterations = 5000;
		private double m_distance_weight = 0.005;

		/// <summary>
		/// Initializes a new instance of the GP_GenomeMap class.
		/// </summary>
		public GP_GenomeMap()
		{
			InitializeComponent();

			// User painting with double buffering avoids flicker, since Paint clears and redraws
			// the whole client area each time.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// Fills the control with sample data so that it shows something when this flag is set.
			if (GP_GUI.UseBogusDataInGUI)
			{
				PopulateControl();
			}
		}

		/// <summary>
		/// Gets a reference to the genomes displayed in this control.
		/// </summary>
		/// <returns></returns>
		public IList<GP_Genome> Genomes()
		{
			return m_genomes;
		}
		/// <summary>
		/// Sets the genome collection used in this control, which will be mapped onto the display.
		/// </summary>
		/// <param name="genomes">New genome collection.</param>
		public void SetGenomes(IEnumerable<GP_Genome> genomes)
		{
			// A null collection is treated as empty, so the map is simply cleared.
			if (genomes == null)
			{
				genomes = new List<GP_Genome>(0);
			}

			m_message = null;

			if (m_psystem != null)
			{
				// Resets the particle system before any new distances are set, so no state from
				// the previous population is carried over.
				m_psystem.ResetSystem();
			}

			List<GP_Genome> incoming = new List<GP_Genome>(genomes);
			m_genomes.Clear();
			m_genomes.AddRange(incoming);

			// The distance matrix grows as N squared (1000 genomes give about 500,000 pairs), so
			// larger populations get a message instead of a map.
			if (m_genomes.Count > 1000)
			{
				m_message = "Too many genomes for a mapping display";
				m_genomes.Clear();
				Invalidate();
				return;
			}

			// Drops the old layout, because its indices refer to the previous genome list.
			m_particles = null;
			m_mapped_points = null;

			CreateGenomeMap();
			Invalidate();
		}

		/// <summary>
		/// Gets or sets the genome radius. This is the radial size of how the genomes will be depicted on the display. Set to larger values in order to visually highlight less-explored areas of the potential space.
		/// </summary>
		public int GenomeRadius
		{
			get { return m_rad_genome; }
			set
			{
				m_rad_genome = value;
				// Keeps the radius at least 1 so that every genome stays visible.
				m_rad_genome = Math.Max(m_rad_genome, 1);
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the number of particle iterations which are performed for each mapping attempt.
		/// </summary>
		public int Iterations
		{
			get { return m_iterations; }
			set
			{
				m_iterations = value;
			}
		}
		/// <summary>
		/// Gets or sets the distance weight which is used in the particle system. Very sensitive, so only set to very-small values.
		/// </summary>
		public double DistanceWeight
		{
			get { return m_distance_weight; }
			set
			{
				m_distance_weight = value;
				// The weight is only applied while the map is built, so changing it rebuilds the
				// whole map from a copy of the current genomes.
				SetGenomes(m_genomes.ToArray());
			}
		}

		[System.ComponentModel.Browsable(false)]
		private Rectangle GraphRegion
		{
			get
			{
				// Client area minus Padding on every side; both the grid and the points are drawn
				// inside this rectangle.
				Rectangle R = ClientRectangle;
				R.X += Padding.Left;
				R.Y += Padding.Top;
				R.Width -= Padding.Horizontal;
				R.Height -= Padding.Vertical;

				return R;
			}
		}

		/// <summary>
		/// Clears out all the genomes added to this control.
		/// </summary>
		public void Clear()
		{
			m_genomes.Clear();
			m_particles = null;
			m_mapped_points = null;
			Invalidate();
		}
		private void PopulateControl()
		{
			//Generate sets of random genomes, and assign a random fitness.
			//  The genomes should easily be distinguished as two different groups.

			List<GP_Genome> G = new List<GP_Genome>();
			Random R = new Random();

			// The first cluster has X in 0..49 and Y in 200..249 with fitness 0..1. The second has
			// X in 200..299 and Y in 500..599 with fitness 100..101, so the two groups should
			// separate on the map.
			for (int i = 0; i < 50; i++)
			{
				GP_Gene X = new GP_Gene(R.Next(0, 50), 0, 1000);
				GP_Gene Y = new GP_Gene(R.Next(200, 250), 0, 1000);

				GP_Genome g = new GP_Genome(new GP_Gene[] { X, Y });
				g.Fitness = R.NextDouble();
				g.FitnessInternal = g.Fitness;

				G.Add(g);
			}

			for (int i = 0; i < 50; i++)
			{
				GP_Gene X = new GP_Gene(R.Next(200, 300), 0, 1000);
				GP_Gene Y = new GP_Gene(R.Next(500, 600), 0, 1000);

				GP_Genome g = new GP_Genome(new GP_Gene[] { X, Y });
				g.Fitness = 100 + R.NextDouble();
				g.FitnessInternal = g.Fitness;

				G.Add(g);
			}

			for (int i = 0; i < G.Count; i++)
			{
				// Randomly marks each genome as an embryo (1) or an adult (0), so that both
				// drawing styles appear.
				G[i].Offspring = R.Next(2);
			}

			SetGenomes(G);
		}

		private void CreateGenomeMap()
		{
			//Quick sanity checks
			if (m_genomes == null) return;
			// An empty population leaves m_particles null, so nothing is painted.
			if (m_genomes.Count == 0) return;

			//Clear-list ...
			m_particles = null;

			//Total number of genomes to use ...
			int N = m_genomes.Count;

			//Initialize particle system ...
			if (m_psystem == null) m_psystem = new GP_ParticleSystem();

			//Create particle system ...
			m_psystem.PopulateSystem(N);

			//First, map the genome lineage to spatial iniital positions ...
			//  Do this by summing all the quad ratios of each gene. 
			//  Then, individuals that derived from eachother will be near one-another.
			for (int i = 0; i < m_genomes.Count; i++)
			{
				//Difference ratios ...
				double X = 0.0;
				double Y = 0.0;

				// Genes are taken in turn as +X, +Y, -X, -Y. For example, with normalised genes a,
				// b, c, d, e the start is X = a - c + e and Y = b - d, so genomes with similar
				// values start near each other.
				int Q_index = -1;
				for (int p = 0; p < m_genomes[i].Count; p++)
				{
					Q_index++;
					if (Q_index > 3) Q_index = 0;

					switch (Q_index)
					{
						case 0:
							X += m_genomes[i][p].NormalisedValue;
							break;
						case 1:
							Y += m_genomes[i][p].NormalisedValue;
							break;
						case 2:
							X -= m_genomes[i][p].NormalisedValue;
							break;
						case 3:
							Y -= m_genomes[i][p].NormalisedValue;
							break;
					}
				}
				m_psystem.SetParticle(i, X, Y);
			}
			// A little noise separates particles with identical start positions, such as duplicate
			// genomes.
			m_psystem.AddParticleNoise(0.005);

			//Second, set the distance matrix for the particle system components ...
			//  The true distance of each genome from another is set, weighted using the distance-weight ...

			//Double-loop through all particles.  Use a distance-weight to avoid undue influence of 
			//  overall system difference.  Thus small differences will yeild small distances.
			for (int a = 0; a < N - 1; a++)
			{
				// Only the pairs with a < b are set, which gives N(N-1)/2 distances.
				for (int b = a + 1; b < N; b++)
				{
					double D = m_genomes[a].Distance(m_genomes[b]);
					// A minimum of 0.000001 keeps identical genomes from getting a zero distance.
					m_psystem.SetDistance(a, b, Math.Max(D, 0.000001));
				}
			}
			m_psystem.NormaliseDistanceMatrix(m_distance_weight);

			//OK, ready to solve!  Start the particle system, the callback receives the solution particles.
			m_psystem.SolveDistribution(m_iterations, 25, this, SolverCallback);
		}
		/// <summary>
		/// Receives the solved positions from the particle system, which also takes this control as
		/// an argument.
		/// </summary>
		private void SolverCallback(GP_Vector[] particles)
		{
			//We are provided the new set of solution particles here, directly from the particle system.

			//Clear-list ...
			m_mapped_points = null;

			// Keeps the new particles and clears the mapped points; the next paint maps them to
			// the screen.
			m_particles = particles;
			Invalidate();
		}

		private void GP_GenomeMap_PaddingChanged(object sender, EventArgs e)
		{
			// Mapped points depend on GraphRegion, so any change of padding or size forces a
			// remap.
			m_mapped_points = null;
			Invalidate();
		}
		private void GP_GenomeMap_Resize(object sender, EventArgs e)
		{
			m_mapped_points = null;
			Invalidate();
		}

		private void GP_GenomeMap_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Control);

			// A message takes priority, so after too many genomes only the text is shown and no
			// stale map is drawn.
			if (m_message != null && m_message.Length > 0)
			{
				PaintMessage(e.Graphics);
			}
			else
			{
				PaintGrid(e.Graphics);
				PaintPopulation(e.Graphics);
			}
		}
		private void PaintMessage(Graphics G)
		{
			//Assumes the graphics buffer has been cleared, so don't clear - just paint the message.

			if (m_message == null) return;
			if (m_message.Length == 0) return;

			//1. Set up a frame rectangle
			Rectangle R = ClientRectangle;
			R.Inflate(-10, -10);

			//2. Set up a string format
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;

			//3. Set up a brush
			Brush B = new SolidBrush(SystemColors.ControlText);

			//The string into the frame regtangle
			G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			G.DrawString(m_message, Font, B, R, format);

			B.Dispose();
			format.Dispose();
		}

		private void PaintGrid(Graphics G)
		{
			G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

			Rectangle R = GraphRegion;

			Pen P = new Pen(Color.FromArgb(20, SystemColors.ControlText));

			//10 x 10 grid ...
			for (int i = 0; i <= 10; i++)
			{
				// Draws 11 lines in each direction (i = 0..10), so both edges of the region get a
				// line.
				int x = R.X + (int)((i / 10.0) * R.Width);
				int y = R.Y + (int)((i / 10.0) * R.Height);
				G.DrawLine(P, R.X, y, R.Right, y);
				G.DrawLine(P, x, R.Y, x, R.Bottom);
			}

			P.Dispose();
		}

		private void PaintPopulation(Graphics G)
		{
			//This is the main entry into plotting the genome dispositions.
			//  Each time we are called into here, the Graphics object will either be a window client, 
			//  or a image output.

			if (m_genomes == null) return;
			if (m_particles == null) return;

			if (m_mapped_points == null)
			{
				//OK, particle system solution is ready, now need to map back towards the display.
				MapParticles();
			}

			//Re-produce a copy of the genomes - we lift out of any multithreading issues
			GP_Genome[] genomes = m_genomes.ToArray();

			//Also, lift out the mapped points ...
			Point[] P = m_mapped_points;
			if (P == null) return;
			// If the counts differ, the points belong to an earlier population, so nothing is
			// drawn.
			if (P.Length != genomes.Length) return;

			//We'll need high quality smoothing for this ...
			G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			//Standard brush is based on the colour of this control ...
			Brush B = new SolidBrush(SystemColors.ControlText);

			//On adults, use a red cross-line ...
			Pen pen;
			// A brighter red is used on dark backgrounds, and a dark red on light ones.
			if (BackColor.GetBrightness() < 0.5)
			{
				pen = new Pen(Color.Red, 2.0f);
			}
			else
			{
				pen = new Pen(Color.DarkRed, 2.0f);
			}

			//First, plot embryos to make sure they are in the background.
			for (int i = 0; i < P.Length; i++)
			{
				// Embryos (Offspring != 0) are drawn first as dots, so the adult crosses drawn
				// afterwards stay on top.
				if (genomes[i].Offspring == 0) continue;

				int x = P[i].X;
				int y = P[i].Y;
				G.FillEllipse(B, x - GenomeRadius, y - GenomeRadius, 2 * GenomeRadius, 2 * GenomeRadius);
			}

			//Second, plot adults ...
			for (int i = 0; i < P.Length; i++)
			{
				if (genomes[i].Offspring != 0) continue;

				int x = P[i].X;
				int y = P[i].Y;

				G.DrawLine(pen, x - GenomeRadius, y - GenomeRadius, x + GenomeRadius, y + GenomeRadius);
				G.DrawLine(pen, x - GenomeRadius, y + GenomeRadius, x + GenomeRadius, y - GenomeRadius);
			}

			//Dispose used items
			pen.Dispose();
			B.Dispose();
		}

		private void MapParticles()
		{
			//This takes the particles from the solution and maps them onto the 
			//  graphics buffer.

			//Clear-list - for re-implementation ...
			m_mapped_points = null;

			//Needs an existing set of coordinates, and of non-zero length too ...
			if (m_particles == null) return;
			if (m_particles.Length == 0) return;

			//First, find the min,max x, and min,max y ...
			double sX = double.MaxValue;
			double bX = double.MinValue;
			double sY = double.MaxValue;
			double bY = double.MinValue;

			for (int i = 0; i < m_particles.Length; i++)
			{
				sX = Math.Min(sX, m_particles[i].X);
				bX = Math.Max(bX, m_particles[i].X);

				sY = Math.Min(sY, m_particles[i].Y);
				bY = Math.Max(bY, m_particles[i].Y);
			}

			//Calculate ranges,
			double RX = bX - sX;
			// These are the spans of the particle cloud. They are used to scale it to fit the
			// display without changing its aspect ratio.
			double RY = bY - sY;

			//Sanity check: bail on NaN;
			if (double.IsNaN(RX) || double.IsNaN(RY)) return;

			//Prevent small numbers ...
			if (RX < 0.1) RX = 0.1;
			if (RY < 0.1) RY = 0.1;

			//Adjust rectangle to match ratio ...
			Rectangle RE = GraphRegion;
			// Shrinks the region to the cloud's width/height ratio, so the distances on screen are
			// not stretched.
			RE = MapRectangleToRatio(RE, RX / RY);

			//Map each point to the exit range ...
			m_mapped_points = new Point[m_particles.Length];

			for (int i = 0; i < m_particles.Length; i++)
			{
				//Fraction between 0 and 1 ...
				double fx = (m_particles[i].X - sX) / RX;
				double fy = (m_particles[i].Y - sY) / RY;

				// fx and fy lie in 0..1, so every point ends up inside RE.
				int mx = (int)Math.Floor(RE.X + (fx * RE.Width));
				int my = (int)Math.Floor(RE.Y + (fy * RE.Height));

				m_mapped_points[i] = new Point(mx, my);
			}
		}
		/// <summary>
		/// Returns the largest rectangle with width/height = ratio that fits inside rec and shares
		/// its centre. For example, with a 200x100 rec and ratio 1: R_width = 2, R_height = 1, F =
		/// 0.5, giving a 100x100 square.
		/// </summary>
		private Rectangle MapRectangleToRatio(Rectangle rec, double ratio)
		{
			//Create a new rectangle by adjusting the sides of the rectangle
			//  around its centerpoint (or, just create a square at the centre of the rectangle).
			//  The idea is to create a rectangle which has the desired ratio (width / height)
			//  without going outside of the original rectangle bounds.

			//Prevent small-sized rectangles from causing problems ...
			if (rec.Width < 2) rec.Width = 2;
			// A minimum size of 2 keeps the result from collapsing to zero on tiny controls.
			if (rec.Height < 2) rec.Height = 2;

			//Centre-point ...
			PointF centre = new PointF(0.5f * (rec.Left + rec.Right), 0.5f * (rec.Top + rec.Bottom));

			//Create a unit-rectangle of the required dimensions ...
			float U_width = 100.0f * (float)ratio;
			float U_height = 100.0f;

			//Calculate the width + height - as a ratio of the source rectangle (ratio should be between 0 and 1).
			float R_width = rec.Width / U_width;
			float R_height = rec.Height / U_height;

			//Get the least-small of the two ...
			float F = 0.5f * Math.Min(R_width, R_height);

			//Multiply to get the new height and width ...
			float width = U_width * F;
			float height = U_height * F;

			//Create the new rectangle, centred around the centre of the source rectangle ...
			Rectangle RNEW = Rectangle.FromLTRB((int)(centre.X - width), (int)(centre.Y - height), (int)(centre.X + width), (int)(centre.Y + height));

			return RNEW;
		}

		#region Standard Component Designer code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GP_GenomeMap
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GP_GenomeMap";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.GP_GenomeMap_Paint);
			this.PaddingChanged += new System.EventHandler(this.GP_GenomeMap_PaddingChanged);
			this.Resize += new System.EventHandler(this.GP_GenomeMap_Resize);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
