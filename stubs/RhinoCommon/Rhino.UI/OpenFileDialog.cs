// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's file-open dialog. Nothing is
// shown: ShowDialog prints its title and returns false, as when no file is chosen.
namespace Rhino.UI
{
  public class OpenFileDialog
  {
    public string Title { get; set; } = "";
    public string Filter { get; set; } = "";
    public string InitialDirectory { get; set; } = "";
    public string FileName { get; } = "";
    public bool ShowDialog()
    {
      RhinoApp.WriteLine("[" + Title + "] no file chosen");
      return false;
    }
  }
}
