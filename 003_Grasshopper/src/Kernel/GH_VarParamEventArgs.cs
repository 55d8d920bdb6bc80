/*
 * Packs a parameter, the side it belongs to and an optional index into read-only event data.
 */
using System;

namespace Grasshopper.Kernel
{
	public class GH_VarParamEventArgs : EventArgs
	{
		private IGH_Param m_param;
		private GH_VarParamSide m_side;
		private Int32 m_index;

		#region constructors
		public GH_VarParamEventArgs(IGH_Param n_param, GH_VarParamSide n_side)
		{
			m_param = n_param;
			m_side = n_side;
			// -1 means no index was given; the three-argument constructor overwrites it.
			m_index = -1;
		}
		public GH_VarParamEventArgs(IGH_Param n_param, GH_VarParamSide n_side, Int32 n_index)
			: this(n_param, n_side)
		{
			m_index = n_index;
		}
		#endregion
		#region properties
		public int Index
		{
			get { return m_index; }
		}
		public GH_VarParamSide Side
		{
			get { return m_side; }
		}
		public IGH_Param Param
		{
			get { return m_param; }
		}
		#endregion
	}
}
