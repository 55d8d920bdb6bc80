using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.UI.Controls;

namespace Grasshopper
{
  /// <summary>
  /// Gets raised when an API method that is supposed to be implemented in
  /// subclasses is not implemented.
  /// </summary>
  public class GhNeedsApiException : NotImplementedException
	{
    /// <summary>
    /// Initializes a new instance.
    /// </summary>
		public GhNeedsApiException(): base()
		{}
    /// <summary>
    /// Initializes a new instance with an inner exception.
    /// </summary>
    /// <param name="inner">An inner exception.</param>
    public GhNeedsApiException(Exception inner)
      : base(null, inner)
		{}
	}

  /// <summary>
  /// Gets raised when a Grasshopper subclass tries to create a method with a
  /// signature that is reserved by Grasshopper itself.
  /// </summary>
  public class GhNotImplementedException: NotImplementedException
	{
    /// <summary>
    /// Initializes a new instance.
    /// </summary>
		public GhNotImplementedException(): base()
		{}

    /// <summary>
    /// Initializes a new instance with an inner exception.
    /// </summary>
    /// <param name="inner">An inner exception.</param>
    public GhNotImplementedException(Exception inner)
      : base(null, inner)
		{}
	}
}
