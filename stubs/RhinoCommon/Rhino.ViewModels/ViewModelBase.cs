// Plain stand-in of the host's API (RhinoCommon), written from its callers: the base of the view models of
// option pages; it notifies as NotificationObject does.
namespace Rhino.ViewModels
{
  public abstract class ViewModelBase : NotificationObject
  {
  }
}
