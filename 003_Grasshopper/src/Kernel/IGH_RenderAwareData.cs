namespace Grasshopper.Kernel
{
    /// <summary>
    /// Marks data that can be handed to a renderer (meshes, Breps, surfaces, boxes).
    /// </summary>
    public interface IGH_RenderAwareData
    {
    }
}
