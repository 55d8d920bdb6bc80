// Plain stand-in of the host's API type Rhino.Collections.RhinoList<T> (a list with First/Last), written from the callers.
using System.Collections.Generic;

namespace Rhino.Collections;

public class RhinoList<T> : List<T>
{
  public RhinoList() { }
  public RhinoList(int initialCapacity) : base(initialCapacity) { }
  public RhinoList(IEnumerable<T> collection) : base(collection) { }

  /// <summary>The first item.</summary>
  public T First => Count == 0 ? default(T) : this[0];

  /// <summary>The last item; setting it on an empty list adds it.</summary>
  public T Last
  {
    get => Count == 0 ? default(T) : this[Count - 1];
    set
    {
      if (Count == 0) Add(value);
      else this[Count - 1] = value;
    }
  }
}
