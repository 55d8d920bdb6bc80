// Plain stand-in of the host's API type Rhino.Geometry.Collections.BrepSurfaceList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The surfaces of a Brep (one per face here).</summary>
public class BrepSurfaceList : IEnumerable<Surface>
{
  readonly Brep m_brep;

  internal BrepSurfaceList(Brep brep)
  {
    m_brep = brep;
  }

  public Surface this[int index] { get { return m_brep.m_faces[index]; } }

  public IEnumerator<Surface> GetEnumerator() { return m_brep.m_faces.GetEnumerator(); }
  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
