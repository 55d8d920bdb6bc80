using System;
using System.ComponentModel;
using System.Xml;

namespace Galapagos.Solvers.Evolution
{
	//The mutation object implements mutation algorithms as needed during the
	//  evolution process.  A mutation is a random change in an individual's genome,
	//  such a change may be neutral, negative or positive.
	//
	//When the genome of an individual is replicated in order to make children, the
	//  genes are probabilistically mutated, with the supplied mutation algorithm.
	//  The algorithms included are point (shifts a single gene value by a random but small
	//  amount), reversal (swaps neighbouring genes), deletion (removes genes) and 
	//  amplification (duplicates genes).
	public class GP_Mutation
	{
		private GP_MutationAlgorithm m_algorithm = GP_MutationAlgorithm.point;
		private int m_frequency = 25;
		private int m_point_range = 10;

		/// <summary>
		/// Initializes a new instance of the GP_Mutation class.
		/// </summary>
		public GP_Mutation()
		{
		}
		/// <summary>
		/// Initializes a new instance of the GP_Mutation class.
		/// </summary>
		/// <param name="alg">Algorithm to use.</param>
		/// <param name="freq">Frequency of mutations that will occur. A frequency of 100 means approximately 1 in a hundred genes will mutate.</param>
		/// <param name="point_range">Range of point mutations. A mutation range of 25 means gene values may vary from zero to a quarter of their amount.</param>
		public GP_Mutation(GP_MutationAlgorithm alg, int freq, int point_range)
		{
			m_algorithm = alg;
			m_frequency = freq;
			m_point_range = point_range;
		}
		/// <summary>
		/// Initializes a new instance of the GP_Mutation class, that duplicates the given example.
		/// </summary>
		/// <param name="other">Object to copy alleles from.</param>
		public GP_Mutation(GP_Mutation other)
		{
			m_algorithm = other.m_algorithm;
			m_frequency = other.m_frequency;
			m_point_range = other.m_point_range;
		}

		/// <summary>
		/// Gets or sets the mutation algorithm that is used when genomes are bred together.
		/// </summary>
		[Category("Mutation")]
		[DisplayName("Algorithm")]
		[Description("Gets or sets the algorithm to use during mutation.")]
		public GP_MutationAlgorithm Algorithm
		{
			get { return m_algorithm; }
			set
			{
				m_algorithm = value;
			}
		}
		/// <summary>
		/// Gets or sets the frequency that mutation events occur. Typically fairly small.
		/// A frequency of 100 means about 1 in a hundred genes will mutate.
		/// </summary>
		[Category("Mutation")]
		[DisplayName("Frequency")]
		[Description("Determines the frequency at which this mutation occurs. A frequency of 100 means about one in every hundred genes gets mutated.")]
		public int Frequency
		{
			get { return m_frequency; }
			set
			{
				m_frequency = value;
				// Frequency must be at least 1; it is used as the divisor in 1.0 / Frequency.
				m_frequency = Math.Max(m_frequency, 1);
			}
		}
		/// <summary>
		/// Gets or sets the range of genes over which mutations will occur.
		/// 
		/// The point range is an integral number between 1 and 100 (both inclusive).
		/// A point range of 10 means mutations may act over 10% of the specified range of a gene.
		/// A point range of 100 means mutations may change from a specified gene value to any other
		/// valid value in the gene range.
		/// </summary>
		[Category("Mutation")]
		[DisplayName("Point Range")]
		[Description("Determines the range over which point mutations are allowed to act. A range of 25 means the genes can be changed to up to a quarter of the gene limits.")]
		public int PointRange
		{
			get { return m_point_range; }
			set
			{
				m_point_range = value;
				m_point_range = Math.Max(m_point_range, 1);
				// The range is clamped to 1..100, which MutateGenome_Point turns into a fraction
				// 0.01..1.00 of the normalised gene range.
				m_point_range = Math.Min(m_point_range, 100);
			}
		}

		/// <summary>
		/// Mutates a given genome, using the mutation algorithm supplied.
		/// </summary>
		/// <param name="genome">Genome to mutate.</param>
		/// <returns>The number of mutations that occurred in this process.</returns>
		public int MutateGenome(GP_Genome genome)
		{
			//If no mutations are possible, bail ...
			if (m_frequency <= 0)
				return 0;
			if (genome.Count == 0)
				return 0;

			//Run logic preparation for mutation here ...
			switch (m_algorithm)
			{
				case GP_MutationAlgorithm.point:
					return MutateGenome_Point(genome);
				case GP_MutationAlgorithm.reversal:
					return MutateGenome_Reversal(genome);
				case GP_MutationAlgorithm.deletion:
					return MutateGenome_Deletion(genome);
				case GP_MutationAlgorithm.amplification:
					return MutateGenome_Amplification(genome);
				default:
					return 0;
			}
		}

		private int MutateGenome_Point(GP_Genome genome)
		{
			// At most one point mutation happens per genome call, with a probability of
			// 1/Frequency. For example, Frequency 25 gives a 4% chance.
			if (GP_Galapagos.RandomValue() > (1.0 / Frequency)) return 0;
		
			int i = GP_Galapagos.RandomValue(0, genome.Count);

			double PR = 0.01 * PointRange;
			GP_Gene g = genome[i];

			double og = g.NormalisedValue;
			// The shift lies in ±PR. For example, PointRange 10 allows at most ±0.1 of the
			// normalised range.
			double x = GP_Galapagos.RandomValue(-PR, PR, 4);

			double ng = og;
			ng += x;
			if (ng == og) return 0;

			g.NormalisedValue = ng;
			genome.AddHistoryRecord(string.Format("Point Mutation at index {0}: {1:0.0###} -> {2:0.0###}", i, og, ng));

			return 1;
		}
		private int MutateGenome_Deletion(GP_Genome genome)
		{
			int count = 0;
			// Iterates backwards, so removing index i does not shift the genes that are still to
			// be visited.
			for (int i = genome.Count - 1; i >= 0; i--)
			{
				if (GP_Galapagos.RandomValue() > (1.0 / Frequency)) continue;
				genome.RemoveAt(i);

				count++;
				genome.AddHistoryRecord(string.Format("Deletion Mutation at index {0}", i));
			}
			return count;
		}
		private int MutateGenome_Reversal(GP_Genome genome)
		{
			//This algorithm re-aranges nearby genes in the gene order, so similar ideas get
			//  putback into the population together - the process tends to lead to rebreeding sets of genes
			//  on the gene lineage.

			int count = 0;
			for (int i = 0; i < genome.Count - 1; i++)
			{
				if (GP_Galapagos.RandomValue() > (1.0 / Frequency)) continue;

				GP_Gene A = genome[i];
				GP_Gene B = genome[i + 1];

				genome[i] = B;
				genome[i + 1] = A;
				// Every swap counts as two mutations, one for each gene that moved.
				count += 2;

				genome.AddHistoryRecord(string.Format("Reversal Mutation at indices {0} & {1}", i, i + 1));
			}
			return count;
		}
		private int MutateGenome_Amplification(GP_Genome genome)
		{
			int count = 0;
			for (int i = 0; i < genome.Count; i++)
			{
				if (GP_Galapagos.RandomValue() > (1.0 / Frequency)) continue;

				GP_Gene g = new GP_Gene(genome[i]);
				genome.Insert(i + 1, g);

				// Skips the inserted copy, so it cannot be copied again in the same pass.
				i++;
				count++;

				genome.AddHistoryRecord(string.Format("Amplification Mutation at index {0}", i - 1));
			}
			return count;
		}

		#region Serialize/Deserialize
		/// <summary>
		/// Serializes this object instance to the provided XmlWriter.
		/// Note: this method is not part of the public API!
		/// </summary>
		/// <param name="writer">XmlWriter to receive the serialized data.</param>
		public void Serialize(XmlWriter writer)
		{
			writer.WriteElementString("mutation_algorithm", ((int)m_algorithm).ToString());
			writer.WriteElementString("mutation_pointrange", m_point_range.ToString());
			writer.WriteElementString("mutation_frequency", m_frequency.ToString());
		}
		/// <summary>
		/// Deserializes this object instance from the provided XmlNode.
		/// Note: this method is not part of the public API!
		/// </summary>
		/// <param name="node">XmlNode that contains the required serialized data.</param>
		public void Deserialize(XmlNode node)
		{
			//Deserialize the integers ...
			int alg_int = 1;
			GP_SolverSettings.ParseXmlInteger(node, "mutation_algorithm", ref alg_int);
			m_algorithm = (GP_MutationAlgorithm)alg_int;

			//Point range ...
			GP_SolverSettings.ParseXmlInteger(node, "mutation_pointrange", ref m_point_range);
			// These values are not checked against the clamps in the property setters.
			GP_SolverSettings.ParseXmlInteger(node, "mutation_frequency", ref m_frequency);
		}
		#endregion
	}
}
