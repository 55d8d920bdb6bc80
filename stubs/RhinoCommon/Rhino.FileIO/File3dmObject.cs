// Plain stand-in of the host's API (RhinoCommon), written from its callers: an object of a 3dm model file.
namespace Rhino.FileIO
{
  public class File3dmObject
  {
    File3dmObject() { }
    public string Name { get { return Attributes.Name; } }
    public Rhino.Geometry.GeometryBase Geometry { get; }
    public Rhino.DocObjects.ObjectAttributes Attributes { get; } = new Rhino.DocObjects.ObjectAttributes();
  }
}
