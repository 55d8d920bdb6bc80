// Plain stand-in of the host's API (RhinoCommon), written from its callers: the options of a file write.
namespace Rhino.FileIO
{
  public class FileWriteOptions
  {
    public bool SuppressDialogBoxes { get; set; }
    public bool WriteSelectedObjectsOnly { get; set; }
  }
}
