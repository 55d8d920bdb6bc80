using System;

namespace Galapagos.Solvers
{
	/// <summary>
	/// A single gene: an integer value that always lies between a lower and an upper limit.
	/// </summary>
	public class GP_Gene
	{
		private int m_value;
		private int m_lower;
		private int m_upper;

		/// <summary>
		/// Initializes a new instance of the GP_Gene class. Limits given in the wrong order are swapped,
		/// and the value is clamped into the limits.
		/// </summary>
		public GP_Gene(int value, int lower, int upper)
		{
			m_lower = Math.Min(lower, upper);
			m_upper = Math.Max(lower, upper);
			Set(value);
		}
		/// <summary>
		/// Initializes a new instance of the GP_Gene class, that duplicates the given gene.
		/// </summary>
		public GP_Gene(GP_Gene other)
		{
			m_value = other.m_value;
			m_lower = other.m_lower;
			m_upper = other.m_upper;
		}

		/// <summary>
		/// Gets the value of this gene.
		/// </summary>
		public int Value
		{
			get { return m_value; }
		}
		/// <summary>
		/// Gets the lowest value this gene can take.
		/// </summary>
		public int LowerLimit
		{
			get { return m_lower; }
		}
		/// <summary>
		/// Gets the highest value this gene can take.
		/// </summary>
		public int UpperLimit
		{
			get { return m_upper; }
		}
		/// <summary>
		/// Gets or sets the value as a fraction of the limits, 0.0 at the lower and 1.0 at the upper limit.
		/// Values set outside 0..1 are clamped; the gene takes the nearest whole value.
		/// </summary>
		public double NormalisedValue
		{
			get
			{
				if (m_upper == m_lower) return 0.0;
				return (m_value - m_lower) / (double)(m_upper - m_lower);
			}
			set
			{
				if (double.IsNaN(value)) return;
				double t = Math.Max(0.0, Math.Min(1.0, value));
				Set(m_lower + (int)Math.Round(t * (m_upper - m_lower)));
			}
		}

		/// <summary>
		/// Sets the value of this gene, clamped into the limits.
		/// </summary>
		public void Set(int value)
		{
			m_value = Math.Max(m_lower, Math.Min(m_upper, value));
		}
	}
}
