using System.Collections.Generic;

namespace Galapagos.Solvers
{
	/// <summary>
	/// A species is the line of populations (generations) a solver run produced, plus the table of
	/// every genome that has been created in it.
	/// </summary>
	public class GP_Species
	{
		private readonly GP_PopulationList m_populations = new GP_PopulationList();
		private readonly GP_GenomeTable m_table = new GP_GenomeTable();

		public GP_Species()
		{
		}

		/// <summary>
		/// Gets the generations of this species, oldest first.
		/// </summary>
		public GP_PopulationList Populations
		{
			get { return m_populations; }
		}
		/// <summary>
		/// Gets the table of all genomes created in this species.
		/// </summary>
		internal GP_GenomeTable GenomeTable
		{
			get { return m_table; }
		}
	}

	/// <summary>
	/// The generations of a species, oldest first.
	/// </summary>
	public class GP_PopulationList : List<GP_Population>
	{
		/// <summary>
		/// Gets the newest generation, null if there is none.
		/// </summary>
		public GP_Population MostRecent
		{
			get { return Count == 0 ? null : this[Count - 1]; }
		}
	}
}
