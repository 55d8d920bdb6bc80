// Plain stand-in of the host's API (RhinoCommon), written from its callers: a 3dm model file. Reading 3dm files
// is the CAD kernel's work, which this stand-in does not do: Read returns what a failed read returns.
using System.Collections.Generic;

namespace Rhino.FileIO
{
  public class File3dm
  {
    File3dm() { }
    public static File3dm Read(string path) { return null; }
    public List<File3dmObject> Objects { get; } = new List<File3dmObject>();
    public List<Rhino.DocObjects.Layer> Layers { get; } = new List<Rhino.DocObjects.Layer>();
  }
}
