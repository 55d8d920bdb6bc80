namespace GH_IO.Serialization;

/// <summary>
/// One message an archive collected while it was written or read.
/// </summary>
public class GH_Message
{
  public GH_Message(string message, GH_Message_Type type)
  {
    Message = message;
    Type = type;
  }

  public string Message { get; }
  public GH_Message_Type Type { get; }
}
