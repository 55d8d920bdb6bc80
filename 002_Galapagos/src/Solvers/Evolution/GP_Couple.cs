namespace Galapagos.Solvers.Evolution
{
	/// <summary>
	/// Two genomes chosen to produce a child together.
	/// </summary>
	public class GP_Couple
	{
		private readonly GP_Genome m_mother;
		private readonly GP_Genome m_father;

		public GP_Couple(GP_Genome mother, GP_Genome father)
		{
			m_mother = mother;
			m_father = father;
		}

		public GP_Genome Mother
		{
			get { return m_mother; }
		}
		public GP_Genome Father
		{
			get { return m_father; }
		}
	}
}
