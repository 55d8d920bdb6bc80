using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Bundle of inputs for drawing shaded preview meshes. Values are set only in the constructor,
    /// without checks; the material and meshing parameters are classes held by reference, so later
    /// changes by the caller show through these properties.
    /// </summary>
    public class GH_PreviewMeshArgs
    {
        private RhinoViewport m_viewport;
        private DisplayPipeline m_pipeline;
        private DisplayMaterial m_material;
        private MeshingParameters m_meshing;

        /// <summary>
        /// Constructs a new preview mesh argument.
        /// </summary>
        /// <param name="vp">ViewPort to use.</param>
        /// <param name="pl">Pipeline to use.</param>
        /// <param name="mat">Shade material to use.</param>
        /// <param name="meshParams">Meshing parameters to use.</param>
        public GH_PreviewMeshArgs(RhinoViewport vp, DisplayPipeline pl, DisplayMaterial mat, MeshingParameters meshParams)
        {
            m_viewport = vp;
            m_pipeline = pl;
            m_material = mat;
            m_meshing = meshParams;
        }

        /// <summary>
        /// Gets the ViewPort.
        /// </summary>
        public RhinoViewport Viewport
        {
            get { return m_viewport; }
        }

        /// <summary>
        /// Gets the Draw Pipeline.
        /// </summary>
        public DisplayPipeline Pipeline
        {
            get { return m_pipeline; }
        }

        /// <summary>
        /// Gets the Shade Material.
        /// </summary>
        public DisplayMaterial Material
        {
            get { return m_material; }
        }

        /// <summary>
        /// Gets the Meshing Parameters.
        /// </summary>
        public MeshingParameters MeshingParameters
        {
            get { return m_meshing; }
        }

    }
}
