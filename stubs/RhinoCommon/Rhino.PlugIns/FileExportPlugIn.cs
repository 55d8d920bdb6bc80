// Plain stand-in of the host's API (RhinoCommon), written from its callers: a plug-in that writes files; the
// host offers its file types when it exports.
using System.IO;
using System.Linq;

namespace Rhino.PlugIns
{
  public abstract class FileExportPlugIn : PlugIn
  {
    protected abstract FileTypeList AddFileTypes(Rhino.FileIO.FileWriteOptions options);
    protected abstract WriteFileResult WriteFile(string filename, int index, RhinoDoc doc, Rhino.FileIO.FileWriteOptions options);

    /// <summary>The host's export: the first plug-in with a file type that lists the file's extension writes it; null when none has one.</summary>
    internal static WriteFileResult? Export(string filename, RhinoDoc doc, Rhino.FileIO.FileWriteOptions options)
    {
      string extension = Path.GetExtension(filename).TrimStart('.');
      foreach (var plugin in g_plugins.OfType<FileExportPlugIn>())
      {
        int index = plugin.AddFileTypes(options).IndexOf(extension);
        if (index >= 0) return plugin.EnsureLoaded() ? plugin.WriteFile(filename, index, doc, options) : WriteFileResult.Failure;
      }
      return null;
    }
  }
}
