namespace Grasshopper.Properties
{
  /// <summary>
  /// Anchor type of the embedded resources: the resource loaders find the assembly that holds the
  /// images through typeof(Properties.Resources).Assembly, so it only has to live in this assembly.
  /// </summary>
  internal static class Resources
  {
  }
}
