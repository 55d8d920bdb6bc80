using System;
using System.Collections.Generic;

namespace Galapagos.Solvers.Evolution
{
	/// <summary>
	/// A way of choosing couples from a population.
	/// </summary>
	public interface IGP_Coupling
	{
		/// <summary>
		/// Chooses count couples from the population.
		/// </summary>
		/// <param name="population">Population to choose from.</param>
		/// <param name="inbreedingFactor">How alike mates are, -100 to 100 (see GP_SolverSettings.GA_InbreedingFactor).</param>
		/// <param name="count">Number of couples wanted.</param>
		List<GP_Couple> CreateCouples(GP_Population population, int inbreedingFactor, int count);
	}

	/// <summary>
	/// Picks each mother by fitness (the fitter a genome ranks, the more likely it is picked), then
	/// picks her mate among the genomes at the distance the inbreeding factor asks for: a factor of
	/// 100 looks among her nearest genomes, 0 and below among the farthest. Of those candidates the
	/// fittest becomes the father.
	/// </summary>
	public class GP_InbreedingCoupling : IGP_Coupling
	{
		public List<GP_Couple> CreateCouples(GP_Population population, int inbreedingFactor, int count)
		{
			List<GP_Couple> couples = new List<GP_Couple>(Math.Max(count, 0));
			if (population == null || population.Count == 0) return couples;

			// Rank the population, fittest first (unscored genomes last).
			List<GP_Genome> ranked = new List<GP_Genome>(population);
			ranked.Sort();
			ranked.Reverse();
			int n = ranked.Count;

			double nearness = Math.Max(0.0, Math.Min(1.0, 1.0 - inbreedingFactor * 0.01));
			int window = Math.Max(1, n / 5);

			for (int c = 0; c < count; c++)
			{
				GP_Genome mother = ranked[PickByRank(n)];
				if (n == 1)
				{
					couples.Add(new GP_Couple(mother, mother));
					continue;
				}

				// All other genomes, nearest to the mother first.
				List<GP_Genome> mates = new List<GP_Genome>(n - 1);
				foreach (GP_Genome genome in ranked)
				{
					if (!ReferenceEquals(genome, mother)) mates.Add(genome);
				}
				double[] distances = new double[mates.Count];
				for (int i = 0; i < mates.Count; i++) distances[i] = mother.Distance(mates[i]);
				GP_Genome[] sorted = mates.ToArray();
				Array.Sort(distances, sorted);
				mates = new List<GP_Genome>(sorted);

				int centre = (int)Math.Round(nearness * (mates.Count - 1));
				int start = Math.Max(0, Math.Min(centre - window / 2, mates.Count - window));
				int end = Math.Min(mates.Count, start + window);

				GP_Genome father = mates[start];
				for (int i = start + 1; i < end; i++)
				{
					if (mates[i].CompareTo(father) > 0) father = mates[i];
				}
				couples.Add(new GP_Couple(mother, father));
			}
			return couples;
		}

		/// <summary>
		/// Picks an index into a list sorted fittest first; index i is picked with a weight of n - i.
		/// </summary>
		private static int PickByRank(int n)
		{
			double total = n * (n + 1) * 0.5;
			double r = GP_Galapagos.RandomValue() * total;
			for (int i = 0; i < n; i++)
			{
				r -= (n - i);
				if (r < 0) return i;
			}
			return n - 1;
		}
	}
}
