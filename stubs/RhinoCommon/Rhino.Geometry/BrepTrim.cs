// Plain stand-in of the host's API type Rhino.Geometry.BrepTrim, written from the callers.
using System;

namespace Rhino.Geometry
{
	/// <summary>The use of an edge by the loop of a face.</summary>
	public class BrepTrim
	{
		readonly Brep m_brep;
		readonly int m_face, m_position, m_index;

		internal BrepTrim(Brep brep, int face, int position, int index)
		{
			m_brep = brep;
			m_face = face;
			m_position = position;
			m_index = index;
		}

		public Brep Brep { get { return m_brep; } }
		public int TrimIndex { get { return m_index; } }
		public BrepFace Face { get { return new BrepFace(m_brep, m_face); } }
		public BrepLoop Loop { get { return new BrepLoop(m_brep, m_face); } }
		public BrepEdge Edge { get { return new BrepEdge(m_brep, m_brep.m_face_edges[m_face][m_position]); } }
	}
}
