using System;
using System.Threading;
using System.Windows.Forms;

namespace Galapagos.GUI.Particles
{
	/// <summary>
	/// Lays out points in the plane so that their distances approach a given distance matrix:
	/// every particle is repeatedly pulled or pushed along each pair until the distances settle.
	/// Used to draw a map of genomes, where genomes that are alike end up close together.
	/// </summary>
	public class GP_ParticleSystem
	{
		private GP_Vector[] m_particles = new GP_Vector[0];
		private double[,] m_distance = new double[0, 0];
		private volatile int m_version;
		private readonly object m_lock = new object();

		public GP_ParticleSystem()
		{
		}

		/// <summary>
		/// Stops any solution in progress and removes all particles.
		/// </summary>
		public void ResetSystem()
		{
			lock (m_lock)
			{
				m_version++;
				m_particles = new GP_Vector[0];
				m_distance = new double[0, 0];
			}
		}
		/// <summary>
		/// Stops any solution in progress and creates count particles at the origin, all at distance zero.
		/// </summary>
		public void PopulateSystem(int count)
		{
			lock (m_lock)
			{
				m_version++;
				m_particles = new GP_Vector[Math.Max(count, 0)];
				m_distance = new double[m_particles.Length, m_particles.Length];
			}
		}
		public void SetParticle(int index, double x, double y)
		{
			m_particles[index] = new GP_Vector(x, y);
		}
		/// <summary>
		/// Moves every particle by a random amount of up to the given size in both directions.
		/// </summary>
		public void AddParticleNoise(double amount)
		{
			for (int i = 0; i < m_particles.Length; i++)
			{
				m_particles[i].X += GP_Galapagos.RandomValue(-amount, amount);
				m_particles[i].Y += GP_Galapagos.RandomValue(-amount, amount);
			}
		}
		/// <summary>
		/// Sets the wanted distance between two particles (both ways).
		/// </summary>
		public void SetDistance(int a, int b, double distance)
		{
			m_distance[a, b] = distance;
			m_distance[b, a] = distance;
		}
		/// <summary>
		/// Scales the wanted distances so the largest is 1.0, and adds the weight to each, so that
		/// alike particles still keep a small distance between them.
		/// </summary>
		public void NormaliseDistanceMatrix(double weight)
		{
			int n = m_particles.Length;
			double max = 0.0;
			for (int a = 0; a < n; a++)
				for (int b = 0; b < n; b++)
					max = Math.Max(max, m_distance[a, b]);
			if (max <= 0.0) max = 1.0;

			for (int a = 0; a < n; a++)
				for (int b = 0; b < n; b++)
					if (a != b) m_distance[a, b] = weight + m_distance[a, b] / max;
		}

		/// <summary>
		/// Starts solving the layout on a background thread. The callback receives a copy of the
		/// particles a number of times during the solution and once at the end, on the thread of the
		/// owner control when it has a window handle. Resetting or repopulating the system stops it.
		/// </summary>
		/// <param name="iterations">Number of relaxation steps.</param>
		/// <param name="updates">Number of intermediate results handed to the callback.</param>
		/// <param name="owner">Control on whose thread the callback runs, may be null.</param>
		/// <param name="callback">Receives the particle positions.</param>
		public void SolveDistribution(int iterations, int updates, Control owner, Action<GP_Vector[]> callback)
		{
			GP_Vector[] particles;
			double[,] distance;
			int version;
			lock (m_lock)
			{
				particles = (GP_Vector[])m_particles.Clone();
				distance = m_distance;
				version = m_version;
			}

			int every = Math.Max(1, iterations / Math.Max(updates, 1));
			Thread worker = new Thread(() =>
			{
				for (int i = 0; i < iterations; i++)
				{
					if (version != m_version) return;
					Relax(particles, distance);
					if ((i + 1) % every == 0 && i + 1 < iterations) Deliver(owner, callback, particles, version);
				}
				Deliver(owner, callback, particles, version);
			});
			worker.IsBackground = true;
			worker.Start();
		}

		private void Deliver(Control owner, Action<GP_Vector[]> callback, GP_Vector[] particles, int version)
		{
			if (callback == null || version != m_version) return;
			GP_Vector[] copy = (GP_Vector[])particles.Clone();
			if (owner != null && owner.IsHandleCreated && !owner.IsDisposed)
			{
				try
				{
					owner.BeginInvoke(new Action(() => { if (version == m_version) callback(copy); }));
				}
				catch (InvalidOperationException)
				{
				}
				return;
			}
			callback(copy);
		}

		/// <summary>
		/// One relaxation step: each particle moves by half the mean of the corrections that would
		/// bring every pair to its wanted distance.
		/// </summary>
		private static void Relax(GP_Vector[] particles, double[,] distance)
		{
			int n = particles.Length;
			if (n < 2) return;
			GP_Vector[] moves = new GP_Vector[n];
			for (int a = 0; a < n; a++)
			{
				GP_Vector sum = new GP_Vector(0, 0);
				for (int b = 0; b < n; b++)
				{
					if (a == b) continue;
					GP_Vector d = particles[a] - particles[b];
					double r = d.Length;
					if (r < 1e-9)
					{
						d = new GP_Vector(GP_Galapagos.RandomValue(-1.0, 1.0), GP_Galapagos.RandomValue(-1.0, 1.0));
						r = Math.Max(d.Length, 1e-9);
					}
					sum = sum + d * ((distance[a, b] - r) / r);
				}
				moves[a] = sum * (0.5 / (n - 1));
			}
			for (int a = 0; a < n; a++) particles[a] = particles[a] + moves[a];
		}
	}
}
