// Plain stand-in of the host's API (RhinoCommon), written from its callers: the platform service that puts
// plug-in pages into the host's native stacked dialogs (object properties, options, document properties).
using System;
using Rhino.DocObjects;

namespace Rhino.UI
{
  public interface IStackedDialogPageService
  {
    IntPtr NewObjectPropertiesDialogPagePointer(ObjectPropertiesPage page);
    RhinoObject[] SelectedObjects(ObjectPropertiesPage page);
  }
}
