using System;
using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Provides a base interface for all Geometric types.
    /// </summary>
    public interface IGH_GeometricGoo : IGH_Goo
    {
        /// <summary> Creates an exact duplicate of this geometry object. </summary>
        IGH_GeometricGoo DuplicateGeometry();

        /// <summary> Gets the bounding box of this geometry in world coordinate system. </summary>
        BoundingBox Boundingbox { get; }

        /// <summary> Gets an alignment bounding box of this geometry. </summary>
        BoundingBox GetBoundingBox(Transform xform);

        /// <summary> Applies a 3x4 affine transformation to this geometry. </summary>
        /// <param name="xform">Transformation to apply to this geometry.</param>
        /// <returns>The new geometry object transformed by xform.</returns>
        IGH_GeometricGoo Transform(Transform xform);

        /// <summary> Applies a spatial morph from one coordinate system to another. </summary>
        /// <param name="xmorph">Spatial morph to apply.</param>
        /// <returns>The new geometry object morphed by xmorph.</returns>
        IGH_GeometricGoo Morph(SpaceMorph xmorph);

        /// <summary>
        /// Id of the Rhino object this geometry refers to; it only has meaning when
        /// IsReferencedGeometry is true.
        /// </summary>
        Guid ReferenceID { get; set; }

        /// <summary>
        /// True when the geometry is taken from a document object rather than stored locally.
        /// </summary>
        bool IsReferencedGeometry { get; }

        /// <summary> Retrieve if geometry has been loaded or not. </summary>
        /// <returns>True if geometry is available, False otherwise.</returns>
        bool IsGeometryLoaded { get; }

        /// <summary> Load reference geometry. After calling this method, IsGeometryLoaded should be true (unless it failed of course). </summary>
        /// <returns>True if loading succeeded, False otherwise.</returns>
        bool LoadGeometry();

        /// <summary> Load reference geometry. After calling this method, IsGeometryLoaded should be true (unless it failed of course). </summary>
        /// <param name="doc">Source document.</param>
        /// <returns>True if loading succeeded, False otherwise.</returns>
        bool LoadGeometry(Rhino.RhinoDoc doc);

        /// <summary>
        /// Clears caches, if any, derived from the geometry that might have rendered them invalid.
        /// </summary>
        void ClearCaches();
    }
}
