// Plain stand-in of the host's API (RhinoCommon), written from its callers: the options of a file read.
namespace Rhino.FileIO
{
  public class FileReadOptions
  {
    public bool OpenMode { get; set; }
  }
}
