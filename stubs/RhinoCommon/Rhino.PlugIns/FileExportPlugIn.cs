// Plain stand-in of the host's API (RhinoCommon), written from its callers: a plug-in that writes files; the
// host offers its file types when it exports.
namespace Rhino.PlugIns
{
  public abstract class FileExportPlugIn : PlugIn
  {
    protected abstract FileTypeList AddFileTypes(Rhino.FileIO.FileWriteOptions options);
    protected abstract WriteFileResult WriteFile(string filename, int index, RhinoDoc doc, Rhino.FileIO.FileWriteOptions options);
  }
}
