namespace Galapagos.Solvers
{
	/// <summary>
	/// What a solver step tells its caller to do next.
	/// </summary>
	public enum GP_SolverInstruction
	{
		/// <summary>Keep solving.</summary>
		@continue,
		/// <summary>A good enough solution was found.</summary>
		complete,
		/// <summary>The search has stalled or was aborted.</summary>
		terminate
	}

	/// <summary>
	/// The solver that a settings object asks for.
	/// </summary>
	public enum GP_SolverType
	{
		Evolutionary,
		Annealing
	}

	/// <summary>
	/// The kinds of random change a mutation can make to a genome.
	/// </summary>
	public enum GP_MutationAlgorithm
	{
		point = 1,
		reversal = 2,
		deletion = 3,
		amplification = 4
	}

	/// <summary>
	/// The ways a density search measures how isolated a candidate coordinate is.
	/// </summary>
	public enum GP_DensitySearchMethod
	{
		/// <summary>No measure, any random coordinate.</summary>
		None,
		/// <summary>Measured against the nearest existing sample.</summary>
		NearestNeighbour,
		/// <summary>Measured against all existing samples.</summary>
		AllCoordinates
	}
}
