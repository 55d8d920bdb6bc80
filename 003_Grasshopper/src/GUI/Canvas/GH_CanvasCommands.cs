namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Home of the canvas commands. The callers only name the class (Kernel/GH_Documents.cs imports
  /// it under an alias), so it has no members.
  /// </summary>
  public static class GH_CanvasCommands
  {
  }
}
