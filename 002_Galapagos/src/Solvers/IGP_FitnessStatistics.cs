using System.Collections.Generic;

namespace Galapagos.Solvers
{
	/// <summary>
	/// The fitness figures of one group of genomes (one generation), as shown by the statistics displays.
	/// All fitnesses are mapped fitnesses (larger is better); NaN when no genome was scored.
	/// </summary>
	public interface IGP_FitnessStatistics
	{
		IEnumerable<GP_Genome> Population { get; }
		double MinimumFitness { get; }
		double MaximumFitness { get; }
		double AverageFitness { get; }
	}
}
