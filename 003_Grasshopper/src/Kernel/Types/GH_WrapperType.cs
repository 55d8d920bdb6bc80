using System;
using System.ComponentModel;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Provides a simple, empty base structure that implements some of the
  /// redundant parts of Grasshopper Type Wrappers.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class GH_WrapperType<T>
  {
    /// <summary>
    /// Base for type wrappers; Value gives direct, unchecked access to the wrapped data.
    /// </summary>
    protected GH_WrapperType() { }
    protected GH_WrapperType(T data)
    {
      m_value = data;
    }

    protected T m_value;
    public T Value
    {
      get { return m_value; }
      set { m_value = value; }
    }
  }
}
