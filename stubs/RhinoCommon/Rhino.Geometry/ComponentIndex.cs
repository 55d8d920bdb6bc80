// Plain stand-in of the host's API type Rhino.Geometry.ComponentIndex, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>Names one part of a geometry object: its kind and its index.</summary>
[Serializable]
public struct ComponentIndex
{
  public ComponentIndex(ComponentIndexType type, int index)
  {
    ComponentIndexType = type;
    Index = index;
  }

  public ComponentIndexType ComponentIndexType { get; private set; }
  public int Index { get; private set; }

  public static ComponentIndex Unset
  {
    get { return new ComponentIndex(ComponentIndexType.InvalidType, -1); }
  }

}
