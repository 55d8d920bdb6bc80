using System;
using Galapagos.Solvers;

namespace Galapagos.GUI
{
	/// <summary>
	/// Tells which genome a control has selected.
	/// </summary>
	public class GP_GenomeEventArgs : EventArgs
	{
		public delegate void GenomeChangedEventHandler(object sender, GP_GenomeEventArgs e);

		private readonly int m_index;
		private readonly GP_Genome m_genome;

		public GP_GenomeEventArgs(int selectedIndex, GP_Genome selectedGenome)
		{
			m_index = selectedIndex;
			m_genome = selectedGenome;
		}

		/// <summary>
		/// Gets the index of the selected genome in the control, -1 for none.
		/// </summary>
		public int SelectedIndex
		{
			get { return m_index; }
		}
		/// <summary>
		/// Gets the selected genome, null for none.
		/// </summary>
		public GP_Genome SelectedGenome
		{
			get { return m_genome; }
		}
	}

	/// <summary>
	/// Tells which range of items (both ends included, in either order) a control has selected.
	/// </summary>
	public class GP_SelectedIndexEventArgs : EventArgs
	{
		public delegate void SelectedIndexChangedEventHandler(object sender, GP_SelectedIndexEventArgs e);

		private readonly int m_index0;
		private readonly int m_index1;

		public GP_SelectedIndexEventArgs(int selectedIndex0, int selectedIndex1)
		{
			m_index0 = selectedIndex0;
			m_index1 = selectedIndex1;
		}

		public int SelectedIndex0
		{
			get { return m_index0; }
		}
		public int SelectedIndex1
		{
			get { return m_index1; }
		}
		/// <summary>
		/// Gets whether both ends of the range are set.
		/// </summary>
		public bool IsSelection
		{
			get { return m_index0 >= 0 && m_index1 >= 0; }
		}
	}
}
