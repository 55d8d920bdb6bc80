using System;

namespace Galapagos.Solvers.Evolution
{
	/// <summary>
	/// A way of combining the genes of two parents into a child.
	/// </summary>
	public interface IGP_Coalescence
	{
		/// <summary>
		/// Creates a new, unscored child from two parents; null when they cannot have one.
		/// </summary>
		GP_Genome Coalesce(GP_Genome mother, GP_Genome father);
	}

	/// <summary>
	/// Crossover: every gene of the child is a copy of the mother's or the father's gene at that
	/// place, each parent with equal chance. Where the father has no gene, the mother's is taken.
	/// </summary>
	public class GP_CrossoverCoalescence : IGP_Coalescence
	{
		public GP_Genome Coalesce(GP_Genome mother, GP_Genome father)
		{
			if (mother == null || father == null) return null;
			if (mother.Count == 0) return null;

			GP_Genome child = new GP_Genome();
			for (int i = 0; i < mother.Count; i++)
			{
				bool fromFather = i < father.Count && GP_Galapagos.RandomValue() < 0.5;
				child.Add(new GP_Gene(fromFather ? father[i] : mother[i]));
			}
			child.AddHistoryRecord("Created by crossover coalescence");
			return child;
		}
	}

	/// <summary>
	/// Blending: every gene of the child lies between the mother's and the father's value, at one
	/// random place along the line between the two parents.
	/// </summary>
	public class GP_BlendCoalescence : IGP_Coalescence
	{
		public GP_Genome Coalesce(GP_Genome mother, GP_Genome father)
		{
			if (mother == null || father == null) return null;
			if (mother.Count == 0) return null;

			double t = GP_Galapagos.RandomValue();
			GP_Genome child = new GP_Genome();
			for (int i = 0; i < mother.Count; i++)
			{
				GP_Gene gene = new GP_Gene(mother[i]);
				if (i < father.Count)
				{
					gene.Set((int)Math.Round(mother[i].Value + t * (father[i].Value - mother[i].Value)));
				}
				child.Add(gene);
			}
			child.AddHistoryRecord(string.Format("Created by blend coalescence at {0:0.00}", t));
			return child;
		}
	}
}
