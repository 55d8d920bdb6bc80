// Plain stand-in of the host's API (RhinoCommon), written from its callers: the options of serializing geometry.
namespace Rhino.FileIO
{
  public class SerializationOptions
  {
    public int RhinoVersion { get; set; }
    public bool WriteUserData { get; set; } = true;
  }
}
