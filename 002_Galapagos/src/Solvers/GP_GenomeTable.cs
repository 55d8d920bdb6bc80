using System;
using System.Collections.Generic;

namespace Galapagos.Solvers
{
	internal class GP_GenomeHashComparer : IComparer<int[]>
	{
		public GP_GenomeHashComparer()
		{
		}

		/// <summary>
		/// Orders arrays element by element. When one array is a prefix of the other, the shorter
		/// one sorts first. Two arrays are equal only when they have the same length and the same
		/// contents.
		/// </summary>
		public int Compare(int[] x, int[] y)
		{
			int cx = x.Length;
			int cy = y.Length;

			if (cx == cy)
			{
				for (int i = 0; i < cx; i++)
				{
					if (x[i] < y[i]) return -1;
					if (x[i] > y[i]) return 1;
				}
				return 0;
			}
			else if (cx < cy)
			{
				for (int i = 0; i < cx; i++)
				{
					if (x[i] < y[i]) return -1;
					if (x[i] > y[i]) return 1;
				}
				return -1;
			}
			else if (cx > cy)
			{
				for (int i = 0; i < cy; i++)
				{
					if (x[i] < y[i]) return -1;
					if (x[i] > y[i]) return 1;
				}
				return 1;
			}
			return 0;
		}
	}
	internal class GP_GenomeTable
	{
		/// <summary>
		/// Genomes are keyed by their gene values, so two genomes with equal values count as the
		/// same entry no matter what their ids are.
		/// </summary>
		private SortedDictionary<int[], Guid> m_table = new SortedDictionary<int[], Guid>(new GP_GenomeHashComparer());

		public GP_GenomeTable()
		{
		}

		public int Count
		{
			get { return m_table.Count; }
		}
		//Convenience accessor intended for serialization
		internal SortedDictionary<int[], Guid> Dictionary
		{
			get { return m_table; }
		}

		public void Clear()
		{
			m_table.Clear();
		}
		public bool Contains(GP_Genome genome, bool add)
		{
			//Converts a genome to an array of integers, and evaluates for containment in the list.
			//  If the set does not exist, the 'add' flag controls whether to create the list.

			int cnt = genome.Count;

			int[] X = new int[cnt];
			for (int i = 0; i < cnt; i++)
			{
				// Only the gene values form the key; the gene limits play no part.
				X[i] = genome[i].Value;
			}

			if (m_table.ContainsKey(X))
			{
				return true;
			}

			if (add)
			{
				// Stores the id of the first genome seen with these values; later duplicates are
				// never added.
				m_table.Add(X, genome.GenomeId);
			}
			return false;
		}
	}
}
