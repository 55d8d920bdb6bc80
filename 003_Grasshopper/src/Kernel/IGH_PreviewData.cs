using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides access to all previewable data.
    /// </summary>
    public interface IGH_PreviewData
    {
        /// <summary> Gets a bounding box that can be used to clip parts of the Preview. </summary>
        BoundingBox ClippingBox { get; }

        /// <summary> Submit any wire geometry to the Grasshopper Preview Wire Layer. </summary>
        /// <param name="args">Preview submission arguments.</param>
        void DrawViewportWires(GH_PreviewWireArgs args);

        /// <summary> Submit any mesh geometry to the Grasshopper Preview Mesh Layer. </summary>
        /// <param name="args">Preview submission arguments.</param>
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }
}
