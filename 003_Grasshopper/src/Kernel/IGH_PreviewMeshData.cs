using Rhino.Geometry;
using Rhino.Display;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides access to all previewable Mesh data.
    /// </summary>
    public interface IGH_PreviewMeshData
    {
        /// <summary> Gets all valid preview meshes. </summary>
        Mesh[] GetPreviewMeshes();

        /// <summary> Destroys any reference to preview meshes. </summary>
        void DestroyPreviewMeshes();
    }
}
