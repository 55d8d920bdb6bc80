using System.Drawing;
using GH_IO.Serialization;
using System.Drawing.Drawing2D;

namespace Grasshopper.Kernel.Special.SketchElements
{
    /// <summary>
    /// Provides a single drawing element in a sketch.
    /// </summary>
    public interface IGH_SketchElement : IGH_InstanceDescription
    {
        /// <summary> Gets the image icon describing this type of element. Should be 24x24 pixels. </summary>
        Image Icon_24x24 { get; }

        /// <summary> Gets the bounding box of this sketch element in absolute coordinates. </summary>
        RectangleF BoundingBox { get; }

        /// <summary> Gets the path describing this sketch element.</summary>
        GraphicsPath GraphicsPath { get; }

        /// <summary> Determines if a 2D point is in the pickbox of this sketch element.</summary>
        /// <param name="pt">Test point.</param>
        /// <returns>True if the point is hitting this element, False otherwise.</returns>
        bool IsPickPoint(PointF pt);

        /// <summary> Determines if a rectangle picks this sketch element.</summary>
        /// <param name="box">Test rectangle.</param>
        /// <param name="bCrossingBox">Pick-box mode.</param>
        /// <returns>True if the rectangle is picking this element, False otherwise.</returns>
        bool IsPickPoint(RectangleF box, GH_PickBox bCrossingBox);
    }
}
