using Rhino.Display;

namespace Grasshopper.Kernel
{
    /// <summary> Provides ways to add geometry to a rendered scene. </summary>
    public interface IGH_RenderAwareObject
    {
        /// <summary> Request this object to append any geometry it desires to add to a render scene. </summary>
        /// <param name="args">Rendering arguments.</param>
        void AppendRenderGeometry(GH_RenderArgs args);
    }
}
