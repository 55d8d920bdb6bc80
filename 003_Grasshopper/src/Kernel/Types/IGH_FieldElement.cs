using System;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// One piece of a field; GH_Field adds the Force values of all its elements that apply at a
  /// point.
  /// </summary>
  public interface IGH_FieldElement : IGH_PreviewData, GH_ISerializable
  {
    /// <summary>
    /// Each element can live inside a box or can be limitless.
    /// </summary>
    bool IsLimited { get; }

    /// <summary>
    /// If element is limited, this is the scoping box.
    /// </summary>
    Box Limits { get; }

    /// <summary>
    /// Force (or tensor) calculation for given location.
    /// </summary>
    /// <param name="location">Location in world space.</param>
    /// <returns>Force at given location.</returns>
    Vector3d Force(Point3d location);

    /// <summary>
    /// Unique identification of this exact element type.
    /// This ID is used by the de-serialization method to allocate the proper element at run time.
    /// </summary>
    Guid ElementGuid { get; }

    /// <summary>
    /// Produce a representative bounding box for this element.
    /// </summary>
    BoundingBox BoundingBox { get; }

    /// <summary>
    /// Duplicate this element (deep copy).
    /// </summary>
    /// <returns>A copy of this element.</returns>
    IGH_FieldElement Duplicate();

    /// <summary>
    /// Try to find out whether a location is close to the element.
    /// Pole point charges will test the location for closness to the pole.
    /// </summary>
    /// <param name="point">Point in 3D space.</param>
    /// <param name="tolerance">Tolerance, given usually in absolute length units.</param>
    /// <returns>True if the element coinsides with the given 3D point.</returns>
    bool IsCoincident(Point3d point, double tolerance);
  }
}
