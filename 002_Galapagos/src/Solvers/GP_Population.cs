using System;
using System.Collections.Generic;
using Galapagos.Solvers.Evolution;

namespace Galapagos.Solvers
{
	/// <summary>
	/// One generation of genomes of a species.
	/// </summary>
	public class GP_Population : List<GP_Genome>, IGP_FitnessStatistics
	{
		private readonly GP_Species m_species;

		public GP_Population(GP_Species species)
		{
			m_species = species;
		}

		/// <summary>
		/// Raised for every genome scored in ComputeFitness.
		/// </summary>
		public event EventHandler<GP_GenomeSolvedEventArgs> GenomeSolved;

		/// <summary>
		/// Gets the species this population belongs to.
		/// </summary>
		public GP_Species Species
		{
			get { return m_species; }
		}

		/// <summary>
		/// Applies every mutation to every genome.
		/// </summary>
		/// <returns>The number of mutations that occurred.</returns>
		public int Mutate(IEnumerable<GP_Mutation> mutations)
		{
			int count = 0;
			if (mutations == null) return count;
			foreach (GP_Mutation mutation in mutations)
			{
				foreach (GP_Genome genome in this)
				{
					count += mutation.MutateGenome(genome);
				}
			}
			return count;
		}

		/// <summary>
		/// Scores every genome that has no fitness yet, mapping the fitness with the settings,
		/// and registers every genome with the species. Stops early when the abort delegate says so;
		/// genomes not reached stay unscored.
		/// </summary>
		public void ComputeFitness(GP_FitnessDelegate fitness, GP_AbortDelegate abort, GP_SolverSettings settings)
		{
			if (fitness == null) throw new ArgumentNullException("fitness");
			if (settings == null) throw new ArgumentNullException("settings");

			foreach (GP_Genome genome in this)
			{
				if (m_species != null) m_species.GenomeTable.Contains(genome, true);
				if (!double.IsNaN(genome.FitnessInternal)) continue;
				if (abort != null && abort()) return;

				fitness(genome);
				genome.FitnessInternal = settings.MapFitness(genome.Fitness);

				EventHandler<GP_GenomeSolvedEventArgs> handler = GenomeSolved;
				if (handler != null) handler(this, new GP_GenomeSolvedEventArgs(genome, genome.FitnessInternal));
			}
		}

		/// <summary>
		/// Lets the fittest maintainPercentage percent of the founder population (at least one
		/// genome when the percentage is above zero) survive into this population, where they take
		/// the places of the least fit genomes, so the population keeps its size.
		/// </summary>
		public void HarvestFittest(GP_Population founder, int maintainPercentage)
		{
			if (founder == null || founder.Count == 0) return;
			if (maintainPercentage <= 0) return;

			int size = Count;
			int keep = (int)Math.Round(founder.Count * Math.Min(maintainPercentage, 100) * 0.01);
			keep = Math.Max(keep, 1);

			List<GP_Genome> elite = new List<GP_Genome>(founder);
			elite.Sort();
			elite.Reverse();
			int added = 0;
			for (int i = 0; i < elite.Count && added < keep; i++)
			{
				if (!elite[i].FitnessDefined) break;
				if (Contains(elite[i])) continue;
				Add(elite[i]);
				added++;
			}

			// Fittest first, then cut back to the original size (never below what the founders gave).
			Sort();
			Reverse();
			int limit = Math.Max(size, added);
			if (Count > limit) RemoveRange(limit, Count - limit);
		}

		/// <summary>
		/// Gets how spread out the genomes are in normalised gene space: the mean distance from
		/// their centre divided by the square root of the gene count, so 0.0 means all genomes are alike.
		/// </summary>
		public double BioDiversity
		{
			get
			{
				if (Count < 2) return 0.0;
				int genes = int.MaxValue;
				foreach (GP_Genome genome in this) genes = Math.Min(genes, genome.Count);
				if (genes == 0) return 0.0;

				double[] centre = new double[genes];
				foreach (GP_Genome genome in this)
				{
					for (int i = 0; i < genes; i++) centre[i] += genome[i].NormalisedValue;
				}
				for (int i = 0; i < genes; i++) centre[i] /= Count;

				double total = 0.0;
				foreach (GP_Genome genome in this)
				{
					double sum = 0.0;
					for (int i = 0; i < genes; i++)
					{
						double d = genome[i].NormalisedValue - centre[i];
						sum += d * d;
					}
					total += Math.Sqrt(sum);
				}
				return total / Count / Math.Sqrt(genes);
			}
		}

		/// <summary>
		/// Gets the scored genome with the highest mapped fitness, null if none was scored.
		/// </summary>
		public GP_Genome FittestGenome
		{
			get
			{
				GP_Genome best = null;
				foreach (GP_Genome genome in this)
				{
					if (double.IsNaN(genome.FitnessInternal)) continue;
					if (best == null || genome.FitnessInternal > best.FitnessInternal) best = genome;
				}
				return best;
			}
		}

		#region IGP_FitnessStatistics
		IEnumerable<GP_Genome> IGP_FitnessStatistics.Population
		{
			get { return this; }
		}
		public double MaximumFitness
		{
			get
			{
				GP_Genome best = FittestGenome;
				return best == null ? double.NaN : best.FitnessInternal;
			}
		}
		public double MinimumFitness
		{
			get
			{
				double min = double.NaN;
				foreach (GP_Genome genome in this)
				{
					if (double.IsNaN(genome.FitnessInternal)) continue;
					if (double.IsNaN(min) || genome.FitnessInternal < min) min = genome.FitnessInternal;
				}
				return min;
			}
		}
		public double AverageFitness
		{
			get
			{
				double sum = 0.0;
				int n = 0;
				foreach (GP_Genome genome in this)
				{
					if (double.IsNaN(genome.FitnessInternal)) continue;
					sum += genome.FitnessInternal;
					n++;
				}
				return n == 0 ? double.NaN : sum / n;
			}
		}
		#endregion
	}
}
