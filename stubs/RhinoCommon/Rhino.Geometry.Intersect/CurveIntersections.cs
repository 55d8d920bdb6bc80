// Plain stand-in of the host's API type Rhino.Geometry.Intersect.CurveIntersections, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Intersect;

/// <summary>The intersection events found between curves, in order along the first curve.</summary>
public class CurveIntersections : IList<IntersectionEvent>, IDisposable
{
  readonly List<IntersectionEvent> m_events = new List<IntersectionEvent>();

  internal CurveIntersections(IEnumerable<IntersectionEvent> events)
  {
    m_events.AddRange(events);
    m_events.Sort((a, b) => a.ParameterA.CompareTo(b.ParameterA));
  }

  public int Count { get { return m_events.Count; } }
  public IntersectionEvent this[int index]
  {
    get { return m_events[index]; }
    set { throw new NotSupportedException(); }
  }
  public bool IsReadOnly { get { return true; } }

  public int IndexOf(IntersectionEvent item) { return m_events.IndexOf(item); }
  public bool Contains(IntersectionEvent item) { return m_events.Contains(item); }
  public void CopyTo(IntersectionEvent[] array, int arrayIndex) { m_events.CopyTo(array, arrayIndex); }
  public void Insert(int index, IntersectionEvent item) { throw new NotSupportedException(); }
  public void RemoveAt(int index) { throw new NotSupportedException(); }
  public void Add(IntersectionEvent item) { throw new NotSupportedException(); }
  public void Clear() { throw new NotSupportedException(); }
  public bool Remove(IntersectionEvent item) { throw new NotSupportedException(); }
  /// <summary>
  /// Does nothing in this stub, while RhinoCommon's Dispose frees the events held on the native
  /// side.
  /// </summary>
  public void Dispose() { }

  public IEnumerator<IntersectionEvent> GetEnumerator() { return m_events.GetEnumerator(); }
  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
