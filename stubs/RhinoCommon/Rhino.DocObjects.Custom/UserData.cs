// Plain stand-in of the host's API (RhinoCommon), written from its callers: data a plug-in attaches to an
// object's attributes. Copies of the attributes get copies of it (OnDuplicate).
using System;

namespace Rhino.DocObjects.Custom
{
  public abstract class UserData : IDisposable
  {
    public Rhino.Geometry.Transform Transform { get; protected set; } = Rhino.Geometry.Transform.Identity;
    public void Dispose() { }
    public virtual string Description { get { return GetType().Name; } }
    public virtual bool ShouldWrite { get { return false; } }
    protected virtual bool Write(Rhino.FileIO.BinaryArchiveWriter archive) { return true; }
    protected virtual bool Read(Rhino.FileIO.BinaryArchiveReader archive) { return true; }
    protected virtual void OnDuplicate(UserData source) { }

    internal UserData Copy()
    {
      var copy = (UserData)Activator.CreateInstance(GetType());
      copy.OnDuplicate(this);
      return copy;
    }
  }
}
