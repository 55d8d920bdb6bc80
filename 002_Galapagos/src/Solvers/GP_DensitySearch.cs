using System;
using System.Collections.Generic;

namespace Galapagos.Solvers
{
	/// <summary>
	/// If enabled, calculates the isolation of each individual created in the new generation.
	/// Will then attempt to balance the random structure of the each new generation of individuals,
	/// by only accepting individuals that are are as isolated as possible,
	/// so each new individual should c. be well separated from the others.
	/// </summary>
	public class GP_DensitySearch
	{
		private double[] m_min;
		private double[] m_max;
		private int m_dimensionality;
		/// <summary>
		/// The stored coordinates are not copied; AddCoordinate keeps the caller's array.
		/// </summary>
		private List<double[]> m_space = new List<double[]>();

		/// <summary>
		/// Initializes a new instance of the GP_DensitySearch class.
		/// </summary>
		/// <param name="dimensionality">Dimension of the search space - will be the number of parameters being solved.</param>
		public GP_DensitySearch(int dimensionality)
		{
			if (dimensionality <= 0) throw new InvalidOperationException("Dimensionality must be one or higher");

			m_dimensionality = dimensionality;

			m_min = new double[Dimensionality];
			m_max = new double[Dimensionality];

			for (int i = 0; i < Dimensionality; i++)
			{
				m_min[i] = 0.0;
				m_max[i] = 1.0;
			}
		}

		/// <summary>
		/// Gets the number of individual entries stored in this density search object.
		/// </summary>
		public int Count
		{
			get { return m_space.Count; }
		}
		/// <summary>
		/// Gets the dimension of the space being solved.
		/// </summary>
		public int Dimensionality
		{
			get { return m_dimensionality; }
		}
		/// <summary>
		/// Gets or sets the minimum values counted for each dimension.
		/// </summary>
		public double[] Minimum
		{
			get { return m_min; }
			set
			{
				if (value == null) throw new ArgumentNullException("Minimum");
				if (value.Length != Dimensionality) throw new InvalidOperationException("Minimum must have the same dimensionality as the space");
				m_min = (double[])value.Clone();
			}
		}
		/// <summary>
		/// Gets or sets the maximum values counted for each dimension.
		/// </summary>
		public double[] Maximum
		{
			get { return m_max; }
			set
			{
				if (value == null) throw new ArgumentNullException("Maximum");
				if (value.Length != Dimensionality) throw new InvalidOperationException("Maximum must have the same dimensionality as the space");
				m_max = (double[])value.Clone();
			}
		}

		/// <summary>
		/// Sets the minimum and maximum of this density approximation to the range of a given genome.
		/// </summary>
		/// <param name="genome"></param>
		public void SetMinMaxFromGenome(GP_Genome genome)
		{
			if (genome == null) throw new ArgumentNullException("genome");
			if (genome.Count != Dimensionality) throw new InvalidOperationException("Genome must have same dimensionality as the search space.");

			for (int i = 0; i < Dimensionality; i++)
			{
				m_min[i] = genome[i].LowerLimit;
				m_max[i] = genome[i].UpperLimit;
			}
		}

		/// <summary>
		/// Adds a given coordinate to the distribution analysis set.
		/// </summary>
		/// <param name="coordinate">A set of values, which should be of the same dimensionality as the search space.</param>
		public void AddCoordinate(IEnumerable<double> coordinate)
		{
			if (coordinate == null) throw new ArgumentNullException("coordinate");

			List<double> C = new List<double>(50);
			foreach (double n in coordinate)
			{
				C.Add(n);
			}

			AddCoordinate(C.ToArray());
		}
		/// <summary>
		/// Adds a given coordinate to the distribution analysis set.
		/// </summary>
		/// <param name="coordinate">A set of values, which should be of the same dimensionality as the search space.</param>
		public void AddCoordinate(double[] coordinate)
		{
			if (coordinate == null) throw new ArgumentNullException("coordinate");
			if (coordinate.Length != Dimensionality) throw new InvalidOperationException("Coordinate must have same dimensionality as the space");

			m_space.Add(coordinate);
		}
		/// <summary>
		/// Adds a given genome to the distribution analysis set using normalised mapped coordinates.
		/// </summary>
		/// <param name="genome">Genome to add to the analysis space.</param>
		public void AddNormalisedGenome(GP_Genome genome)
		{
			if (genome == null) throw new ArgumentNullException("genome");
			if (genome.Count != Dimensionality) throw new InvalidOperationException("Genome must have the dimensionality as the search space");

			double[] X = new double[genome.Count];
			for (int i = 0; i < genome.Count; i++)
			{
				X[i] = m_min[i] + (genome[i].NormalisedValue * (m_max[i] - m_min[i]));
			}
			AddCoordinate(X);
		}
		/// <summary>
		/// Adds a given genome to the distribution analysis set using non-mapped coordinates.
		/// </summary>
		/// <param name="genome">Genome to add to the analysis space.</param>
		public void AddGenome(GP_Genome genome)
		{
			if (genome == null) throw new ArgumentNullException("genome");
			if (genome.Count != Dimensionality) throw new InvalidOperationException("Genome must have the dimensionality as the search space");

			double[] X = new double[genome.Count];
			for (int i = 0; i < genome.Count; i++)
			{
				X[i] = genome[i].Value;
			}
			AddCoordinate(X);
		}

		/// <summary>
		/// Gets the least number of random samples needed to create a decent approximation of the space.
		/// </summary>
		public int DecentSampleCount
		{
			// For example, 100 samples give 100^0.8 ≈ 39.8, which rounds to 40; below about 42
			// samples the value stays at 20.
			get { return Convert.ToInt32(Math.Max(20, Math.Pow(Count, 0.8))); }
		}
		/// <summary>
		/// Finds an isolated genome - one that is very far from samples so far.
		/// Does this by generating random samples, and evaluating their distance from existing samples.
		/// </summary>
		/// <param name="searchMethod">Method to be used for locating isolated coordinates.</param>
		public GP_Genome FindIsolatedGenome(GP_DensitySearchMethod searchMethod)
		{
			
			//By-default this function will generate a number of candidates to make a compelling search
			//result.  The number of random attempts are generated by this formula:
			//
			//  # = Max(20, number of candidates ^ 0.8)
			//
			return FindIsolatedGenome(searchMethod, DecentSampleCount);
		}
		/// <summary>
		/// Finds an isolated genome - one that is very far from samples so far.
		/// Does this by generating random samples, and evaluating their distance from existing samples.
		/// </summary>
		/// <param name="searchMethod">Method to be used for locating isolated coordinates.</param>
		/// <param name="searchDepth">The number of random evaluations to make during the search.</param>
		public GP_Genome FindIsolatedGenome(GP_DensitySearchMethod searchMethod, int searchDepth)
		{
			
			double[] X = FindIsolatedCoordinate(searchMethod, searchDepth);

			GP_Genome Y = new GP_Genome();
			for (int i = 0; i < X.Length; i++)
			{
				// The coordinates are rounded to integer gene values and integer limits.
				Y.Add(new GP_Gene(Convert.ToInt32(X[i]), Convert.ToInt32(m_min[i]), Convert.ToInt32(m_max[i])));
			}
			return Y;
		}

		/// <summary>
		/// Finds an isolated coordinate - one that is very far from samples so far.
		/// Does this by generating random samples, and evaluating their distance from existing samples.
		/// </summary>
		/// <param name="searchMethod">Method to be used for locating isolated coordinates.</param>
		public double[] FindIsolatedCoordinate(GP_DensitySearchMethod searchMethod)
		{
			//By-default this function will generate a number of candidates to make a compelling search
			//result.  The number of random attempts are generated by this formula:
			//
			//  # = Max(20, number of candidates ^ 0.8)
			//

			return FindIsolatedCoordinate(searchMethod, DecentSampleCount);
		}
		/// <summary>
		/// Finds an isolated coordinate - one that is very far from samples so far.
		/// Does this by generating random samples, and evaluating their distance from existing samples.
		/// </summary>
		/// <param name="searchMethod">Method to be used for locating isolated coordinates.</param>
		/// <param name="searchDepth">The number of random evaluations to make during the search.</param>
		public double[] FindIsolatedCoordinate(GP_DensitySearchMethod searchMethod, int searchDepth)
		{
			// At least one candidate is always drawn, so the search methods never return null in
			// that case.
			searchDepth = Math.Max(searchDepth, 1);

			switch (searchMethod)
			{
				case GP_DensitySearchMethod.NearestNeighbour:
					return FindIsolatedCoordinate_NN(searchDepth);
				case GP_DensitySearchMethod.AllCoordinates:
					return FindIsolatedCoordinate_AL(searchDepth);
				default:
					return RandomCoordinate();
			}
		}

		private double[] FindIsolatedCoordinate_NN(int searchDepth)
		{
			// When there are no samples yet, every score is 0. Because the comparison is <=, the
			// last candidate is kept.
			double F = double.PositiveInfinity;
			double[] BEST = null;

			//A-priori, we have no idea if the sample hyperspace is asymetric, so we
			//  use a nearest-neighbour algorithm ...
			for (int i = 0; i < searchDepth; i++)
			{
				double[] X = RandomCoordinate();
				double F1 = 0;
				for (int j = 0; j < m_space.Count; j++)
				{
					// Distance gives the inverse squared distance, so the largest value comes from
					// the closest sample. F1 therefore measures closeness to the nearest
					// neighbour, not separation.
					double D = Distance(X, m_space[j]);
					if (D > F1) F1 = D;
				}

				//Bias towards new candidates, in a stochastic sense ...
				if (F1 <= F)
				{
					F = F1;
					BEST = X;
				}
			}
			return BEST;
		}

		private double[] FindIsolatedCoordinate_AL(int searchDepth)
		{
			double F = double.PositiveInfinity;
			double[] BEST = null;

			//Sum the distance measure over all the existing coordinates ...
			for (int i = 0; i < searchDepth; i++)
			{
				double[] X = RandomCoordinate();
				double F1 = 0;
				for (int j = 0; j < m_space.Count; j++)
				{
					// This sums the inverse squared distances to every sample.
					F1 += Distance(X, m_space[j]);
				}

				//Bias towards new candidates, in a stochastic sense ...
				if (F1 <= F)
				{
					F = F1;
					BEST = X;
				}
			}
			return BEST;
		}

		private double[] RandomCoordinate()
		{
			if (Dimensionality < 1) return null;

			double[] random_coord = new double[Dimensionality];
			for (int i = 0; i < Dimensionality; i++)
			{
				random_coord[i] = GP_Galapagos.RandomValue(m_min[i], m_max[i]);
			}
			return random_coord;
		}

		private double Distance(double[] A, double[] B)
		{
			double x = 0.0;
			for (int i = 0; i < A.Length; i++)
			{
				x += ((B[i] - A[i]) * (B[i] - A[i]));
			}
			// A coordinate that matches a sample exactly scores 0 rather than dividing by zero.
			if (x == 0.0) return 0.0;
			return 1.0 / x;
		}
	}
}
