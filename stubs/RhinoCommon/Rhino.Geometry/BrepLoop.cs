// Plain stand-in of the host's API type Rhino.Geometry.BrepLoop, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>The boundary loop of a face (faces here are untrimmed: one outer loop each).</summary>
public class BrepLoop
{
  readonly Brep m_brep;
  readonly int m_face;

  internal BrepLoop(Brep brep, int face)
  {
    m_brep = brep;
    m_face = face;
  }

  public Curve To3dCurve()
  {
    List<Curve> curves = new List<Curve>();
    foreach (int e in m_brep.m_face_edges[m_face]) curves.Add(m_brep.m_edges[e]);
    Curve[] joined = Curve.JoinCurves(curves, 1e-6);
    return joined.Length == 1 ? joined[0] : null;
  }
}
