namespace TelteRa.License
{
  /// <summary>
  /// Where a licence is installed; the licence string carries it as the number after "NT=".
  /// </summary>
  public enum NodeType
  {
    Undefined = 0,
    PCLocked = 1,
  }
}
