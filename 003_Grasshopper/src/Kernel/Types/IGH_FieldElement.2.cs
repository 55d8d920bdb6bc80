using System;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Provides a basic interface common to all field elements.
    /// </summary>
    public interface IGH_FieldElement : GH_IO.GH_ISerializable, IGH_PreviewData
    {
        /// <summary> Duplicate this field element. </summary>
        IGH_FieldElement Duplicate();

        #region value calculation
        /// <summary>
        /// Force vector this element applies at the given location.
        /// </summary>
        Vector3d Force(Point3d location);
        #endregion

        /// <summary>
        /// Identity of this element, separate from its contents.
        /// </summary>
        Guid ElementGuid { get; }

        /// <summary>
        /// Extent of the element; when IsLimited is true, Limits bounds where it has an effect.
        /// </summary>
        BoundingBox BoundingBox { get; }

        bool IsLimited { get; set; }

        Box Limits { get; set; }

        /// <summary>
        /// True when the point lies within tolerance of this element.
        /// </summary>
        bool IsCoincident(Point3d point, double tolerance);
    }
}
