using Rhino.Geometry;
using Rhino.Display;
using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// The settings a document hands to its objects when they draw their preview in a viewport.
    /// </summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        /// <summary>
        /// All fields are readonly and set only in the constructor, so the arguments cannot change
        /// while objects draw.
        /// </summary>
        private readonly GH_Document m_document;
        private readonly DisplayPipeline m_display;
        private readonly RhinoViewport m_viewport;
        private readonly int m_thickness;
        private readonly Color m_colour;
        private readonly Color m_colourSelected;
        private readonly DisplayMaterial m_material;
        private readonly DisplayMaterial m_materialSelected;
        private readonly MeshingParameters m_meshing;

        /// <summary>
        /// Arguments are stored exactly as passed. None is checked, and a null stays null in the
        /// matching property.
        /// </summary>
        public GH_PreviewArgs(GH_Document document, DisplayPipeline display, RhinoViewport viewport, int thickness,
                              Color colour, Color colourSelected, DisplayMaterial material, DisplayMaterial materialSelected,
                              MeshingParameters meshing)
        {
            m_document = document;
            m_display = display;
            m_viewport = viewport;
            m_thickness = thickness;
            m_colour = colour;
            m_colourSelected = colourSelected;
            m_material = material;
            m_materialSelected = materialSelected;
            m_meshing = meshing;
        }

        /// <summary>
        /// This is the thickness argument given to the constructor.
        /// </summary>
        public int DefaultCurveThickness { get { return m_thickness; } }
        public Color WireColour { get { return m_colour; } }
        public Color WireColour_Selected { get { return m_colourSelected; } }
        public DisplayMaterial ShadeMaterial { get { return m_material; } }
        public DisplayMaterial ShadeMaterial_Selected { get { return m_materialSelected; } }
        public RhinoViewport Viewport { get { return m_viewport; } }
        public DisplayPipeline Display { get { return m_display; } }
        public GH_Document Document { get { return m_document; } }
        public MeshingParameters MeshingParameters { get { return m_meshing; } }
    }
}
