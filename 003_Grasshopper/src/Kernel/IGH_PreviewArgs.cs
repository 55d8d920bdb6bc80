using Rhino.Geometry;
using Rhino.Display;
using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provide arguments to preview events. These events are designed to create preview
    /// data for the active object.
    /// </summary>
    public interface IGH_PreviewArgs
    {
        /// <summary> Gets the default preferred curve thickness. </summary>
        int DefaultCurveThickness { get; }

        /// <summary> Gets the default colour for normal items. </summary>
        Color WireColour { get; }

        /// <summary> Gets the default colour for selected items. </summary>
        Color WireColour_Selected { get; }

        /// <summary> Gets the default material for normal items. </summary>
        DisplayMaterial ShadeMaterial { get; }

        /// <summary> Gets the default material for selected items. </summary>
        DisplayMaterial ShadeMaterial_Selected { get; }

        /// <summary> Gets the current Rhino Viewport. </summary>
        RhinoViewport Viewport { get; }

        /// <summary> Gets the current Rhino DisplayPipeline. </summary>
        DisplayPipeline Display { get; }

        /// <summary> Gets the current Grasshopper document. </summary>
        GH_Document Document { get; }

        /// <summary> Gets the default mesh settings. </summary>
        MeshingParameters MeshingParameters { get; }
    }
}
