using System;

namespace Galapagos.Solvers
{
	/// <summary>
	/// Computes the fitness of a genome and stores it in its Fitness property.
	/// </summary>
	public delegate void GP_FitnessDelegate(GP_Genome genome);

	/// <summary>
	/// Asked by the solvers between evaluations; returning true stops the current run.
	/// </summary>
	public delegate bool GP_AbortDelegate();

	/// <summary>
	/// Raised each time a solver has scored a genome.
	/// </summary>
	public class GP_GenomeSolvedEventArgs : EventArgs
	{
		private readonly GP_Genome m_genome;
		private readonly double m_mapped;
		private object m_solver;

		public GP_GenomeSolvedEventArgs(GP_Genome genome, double mappedFitness)
		{
			m_genome = genome;
			m_mapped = mappedFitness;
		}

		/// <summary>
		/// Gets the genome that was solved.
		/// </summary>
		public GP_Genome Genome
		{
			get { return m_genome; }
		}
		/// <summary>
		/// Gets the fitness mapped so that larger is better.
		/// </summary>
		public double MappedFitness
		{
			get { return m_mapped; }
		}
		/// <summary>
		/// Gets the solver that produced the genome, null until assigned.
		/// </summary>
		public object Solver
		{
			get { return m_solver; }
		}
		/// <summary>
		/// Ties these arguments to the solver that raises them.
		/// </summary>
		public void AssignSolver(object solver)
		{
			m_solver = solver;
		}
	}
}
