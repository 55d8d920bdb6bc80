using Rhino.Geometry;
using Rhino.Display;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides a basic interface to access to begin Document Viewport previewing.
    /// </summary>
    public interface IGH_PreviewObject
    {
        /// <summary>
        /// Choose if the preview should be hidden or visible.
        /// </summary>
        bool Hidden { get; set; }

        /// <summary>
        /// Overall preview capabilities
        /// </summary>
        bool IsPreviewCapable { get; }

        /// <summary> Gets a bounding box that can be used to clip parts of the Preview. </summary>
        BoundingBox ClippingBox { get; }

        /// <summary> Submit any wire geometry to the Grasshopper Preview Layer. </summary>
        /// <param name="args">Preview submission arguments.</param>
        void DrawViewportWires(IGH_PreviewArgs args);

        /// <summary> Submit any mesh geometry to the Grasshopper Preview Layer. </summary>
        /// <param name="args">Preview submission arguments.</param>
        void DrawViewportMeshes(IGH_PreviewArgs args);
    }
}
