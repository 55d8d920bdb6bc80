namespace Grasshopper.Kernel {
  /// <summary>
  /// Allows setting initialization code on an object.
  /// </summary>
  public interface IGH_InitCodeAware {
    /// <summary> Sets a new InitCode field content. </summary>
    /// <param name="code">The new initialization code.</param>
    void SetInitCode(string code);
  }
}
