// Plain stand-in of the host's API (RhinoCommon), written from its callers: which document objects a listing takes.
namespace Rhino.DocObjects
{
  public class ObjectEnumeratorSettings
  {
    public bool NormalObjects { get; set; } = true;
    public bool LockedObjects { get; set; } = true;
    public bool HiddenObjects { get; set; }
    public bool ActiveObjects { get; set; } = true;
    public bool SelectedObjectsFilter { get; set; }
    public bool IncludeLights { get; set; }
    public bool IncludeGrips { get; set; }
    public bool IncludePhantoms { get; set; }
    public string NameFilter { get; set; }
    public int LayerIndexFilter { get; set; } = -1;
    public ObjectType ObjectTypeFilter { get; set; } = ObjectType.AnyObject;

    /// <summary>
    /// Never checks ActiveObjects, lights, grips or phantoms, unlike RhinoCommon's enumeration.
    /// </summary>
    internal bool Takes(RhinoObject o)
    {
      if (o.IsHidden ? !HiddenObjects : o.IsLocked ? !LockedObjects : !NormalObjects) return false;
      if (SelectedObjectsFilter && o.IsSelected(false) == 0) return false;
      if (NameFilter != null && !string.Equals(NameFilter, o.Attributes.Name, System.StringComparison.OrdinalIgnoreCase)) return false;
      if (LayerIndexFilter >= 0 && o.Attributes.LayerIndex != LayerIndexFilter) return false;
      return (o.ObjectType & ObjectTypeFilter) != 0;
    }
  }
}
