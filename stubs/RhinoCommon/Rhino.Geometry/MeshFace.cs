// Plain stand-in of the host's API type Rhino.Geometry.MeshFace, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>A triangle (C == D) or quad of vertex indices.</summary>
[Serializable]
public struct MeshFace
{
  int m_a, m_b, m_c, m_d;

  public MeshFace(int a, int b, int c) : this(a, b, c, c) { }
  public MeshFace(int a, int b, int c, int d)
  {
    m_a = a; m_b = b; m_c = c; m_d = d;
  }

  public int A { get { return m_a; } set { m_a = value; } }
  public int B { get { return m_b; } set { m_b = value; } }
  public int C { get { return m_c; } set { m_c = value; } }
  public int D { get { return m_d; } set { m_d = value; } }

  public int this[int index]
  {
    get
    {
      switch (index)
      {
        case 0: return m_a;
        case 1: return m_b;
        case 2: return m_c;
        case 3: return m_d;
      }
      throw new IndexOutOfRangeException();
    }
  }

  public bool IsTriangle { get { return m_c == m_d; } }
  public bool IsQuad { get { return m_c != m_d; } }

  public bool IsValid()
  {
    if (m_a < 0 || m_b < 0 || m_c < 0 || m_d < 0) return false;
    if (m_a == m_b || m_b == m_c || m_a == m_c) return false;
    if (IsQuad && (m_d == m_a || m_d == m_b)) return false;
    return true;
  }

  public bool IsValid(int vertexCount)
  {
    return IsValid() && m_a < vertexCount && m_b < vertexCount && m_c < vertexCount && m_d < vertexCount;
  }

  public MeshFace Flip()
  {
    return IsTriangle ? new MeshFace(m_a, m_c, m_b) : new MeshFace(m_a, m_d, m_c, m_b);
  }

  public override string ToString()
  {
    return IsTriangle ? string.Format("T({0}, {1}, {2})", m_a, m_b, m_c) : string.Format("Q({0}, {1}, {2}, {3})", m_a, m_b, m_c, m_d);
  }
}
