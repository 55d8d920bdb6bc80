namespace GH_IO.Serialization;

/// <summary>
/// Severity of a message added to an archive while it is written or read.
/// </summary>
public enum GH_Message_Type
{
  info,
  warning,
  error,
}
