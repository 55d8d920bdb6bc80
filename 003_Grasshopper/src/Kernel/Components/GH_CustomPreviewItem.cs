using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Components
{
    /// <summary>
    /// A single item of custom preview data with its colour and material.
    /// </summary>
    internal struct GH_CustomPreviewItem
    {
        /// <summary>
        /// Colour used to draw the wire preview of this item.
        /// </summary>
        internal Color m_col;
        /// <summary>
        /// Material used to draw the shaded preview of this item.
        /// </summary>
        internal DisplayMaterial m_mat;
        /// <summary>
        /// Geometry that does its own drawing through the wire and mesh calls.
        /// </summary>
        internal IGH_PreviewData m_obj;
    }
}
