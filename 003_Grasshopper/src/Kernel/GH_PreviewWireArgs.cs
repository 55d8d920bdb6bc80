using System;
using System.Drawing;

using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Represents wire preview arguments used by the DrawWires() function.
    /// </summary>
    public class GH_PreviewWireArgs
    {
        /// <summary>
        /// Set only by the constructor and stored as given, with no null or range check. The colour
        /// is a struct and so is copied; the viewport and pipeline are held by reference.
        /// </summary>
        private RhinoViewport m_viewport;
        private DisplayPipeline m_pipeline;
        private Color m_color;
        private Int32 m_thickness;

        /// <summary>
        /// Constructs a new preview wire argument.
        /// </summary>
        /// <param name="vp">Viewport in use. This is typically the 3d viewport.</param>
        /// <param name="pl">DisplayPipeline in use. This will probably work with any view.</param>
        /// <param name="col">Line colour to use.</param>
        /// <param name="thickness">Line thickness to use. A value of zero or one will draw a hairline. Anything higher will draw a pen width in pixels.</param>
        public GH_PreviewWireArgs(RhinoViewport vp, DisplayPipeline pl, Color col, Int32 thickness)
        {
            m_viewport = vp;
            m_pipeline = pl;
            m_color = col;
            m_thickness = thickness;
        }

        /// <summary>
        /// Gets the <see cref="Viewport"/> from which all wires are rendered.
        /// This will correspond to, for instance, the 3d Viewport.
        /// </summary>
        public RhinoViewport Viewport
        {
            get { return m_viewport; }
        }

        /// <summary>
        /// Gets the <see cref="DisplayPipeline"/> with which all wires should be rendered.
        /// </summary>
        public DisplayPipeline Pipeline
        {
            get { return m_pipeline; }
        }

        /// <summary>
        /// Gets the colour to use when drawing wires.
        /// </summary>
        public Color Color
        {
            get { return m_color; }
        }

        /// <summary>
        /// Gets the thickness in pixels to use when drawing wires.
        /// A value of zero or one implies a hairline.
        /// </summary>
        public Int32 Thickness
        {
            get { return m_thickness; }
        }
    }
}
