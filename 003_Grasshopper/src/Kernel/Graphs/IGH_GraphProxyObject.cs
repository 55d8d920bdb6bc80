namespace Grasshopper.Kernel.Graphs
{
  /// <summary>
  /// The object a graph hands to the graph editor's property grid in place of itself.
  /// </summary>
  public interface IGH_GraphProxyObject
  {
  }
}
