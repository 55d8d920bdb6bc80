using System;
using System.Collections;
using System.Collections.Generic;

namespace Galapagos.Solvers
{
	/// <summary>
	/// An ordered set of genes plus the fitness it scored. Genomes sort by their internal
	/// (mapped) fitness, ascending, with unscored genomes first.
	/// </summary>
	public class GP_Genome : IEnumerable<GP_Gene>, IComparable<GP_Genome>
	{
		private readonly List<GP_Gene> m_genes = new List<GP_Gene>();
		private readonly List<string> m_history = new List<string>();
		private Guid m_id = Guid.NewGuid();
		private double m_fitness = double.NaN;
		private double m_fitness_internal = double.NaN;
		private int m_offspring;

		/// <summary>
		/// Initializes a new, empty genome.
		/// </summary>
		public GP_Genome()
		{
		}
		/// <summary>
		/// Initializes a new genome that holds the given genes (not copies of them).
		/// </summary>
		public GP_Genome(IEnumerable<GP_Gene> genes)
		{
			m_genes.AddRange(genes);
		}
		/// <summary>
		/// Initializes a new, unscored genome with copies of the genes of another.
		/// </summary>
		public GP_Genome(GP_Genome other)
		{
			foreach (GP_Gene gene in other.m_genes)
			{
				m_genes.Add(new GP_Gene(gene));
			}
		}

		#region Genes
		public int Count
		{
			get { return m_genes.Count; }
		}
		public GP_Gene this[int index]
		{
			get { return m_genes[index]; }
			set { m_genes[index] = value; }
		}
		public void Add(GP_Gene gene)
		{
			m_genes.Add(gene);
		}
		public void Insert(int index, GP_Gene gene)
		{
			m_genes.Insert(index, gene);
		}
		public void RemoveAt(int index)
		{
			m_genes.RemoveAt(index);
		}
		public IEnumerator<GP_Gene> GetEnumerator()
		{
			return m_genes.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_genes.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Gets the unique id of this genome.
		/// </summary>
		public Guid GenomeId
		{
			get { return m_id; }
		}
		/// <summary>
		/// Gets or sets the fitness as the fitness function reported it, NaN when not scored.
		/// </summary>
		public double Fitness
		{
			get { return m_fitness; }
			set { m_fitness = value; }
		}
		/// <summary>
		/// Gets or sets the fitness mapped by the solver settings so that larger is always better.
		/// </summary>
		public double FitnessInternal
		{
			get { return m_fitness_internal; }
			set { m_fitness_internal = value; }
		}
		/// <summary>
		/// Gets whether this genome has been given a fitness.
		/// </summary>
		public bool FitnessDefined
		{
			get { return !double.IsNaN(m_fitness); }
		}
		/// <summary>
		/// Gets or sets the number of children this genome has produced.
		/// </summary>
		public int Offspring
		{
			get { return m_offspring; }
			set { m_offspring = value; }
		}

		/// <summary>
		/// Gets the records of what happened to this genome.
		/// </summary>
		public IList<string> History
		{
			get { return m_history; }
		}
		public void AddHistoryRecord(string record)
		{
			m_history.Add(record);
		}

		/// <summary>
		/// Gets the distance to another genome in normalised gene space, over the genes both have.
		/// </summary>
		public double Distance(GP_Genome other)
		{
			int count = Math.Min(Count, other.Count);
			double sum = 0.0;
			for (int i = 0; i < count; i++)
			{
				double d = m_genes[i].NormalisedValue - other.m_genes[i].NormalisedValue;
				sum += d * d;
			}
			return Math.Sqrt(sum);
		}

		public int CompareTo(GP_Genome other)
		{
			if (other == null) return 1;
			bool a = double.IsNaN(m_fitness_internal);
			bool b = double.IsNaN(other.m_fitness_internal);
			if (a && b) return 0;
			if (a) return -1;
			if (b) return 1;
			return m_fitness_internal.CompareTo(other.m_fitness_internal);
		}
	}
}
