using System;
using System.Runtime.InteropServices;

namespace RhinoMac.Runtime
{
  /// <summary>
  /// Entry points of the native Mac host for its panels and stacked dialogs. The host program embeds
  /// the runtime and exports them itself, so they are looked up in the running program.
  /// </summary>
  static class UnsafeNativeMethods
  {
    const string Lib = "__Internal";

    /// <summary>
    /// Requests a page sends to its object properties controller.
    /// </summary>
    internal enum ObjectPropertiesControllerRequest
    {
      SelectedObjectCount,
      SetHeight,
    }

    /// <summary>
    /// Messages an object properties controller sends about one page; the service answers each with
    /// its value plus one.
    /// </summary>
    internal enum ObjectPropertiesControllMessage
    {
      Delete,
      ViewDidAppear,
      IsVisible,
      UpdateContent,
      InitWithDocument,
      ViewWillDisappear,
      ViewDidDisappear,
    }

    #region panels
    [DllImport(Lib)]
    internal static extern int RUI_OpenPanel(uint documentSerialNumber, Guid panelId, string caption, string typeName, IntPtr icon);
    [DllImport(Lib)]
    internal static extern int RUI_PanelIsVisible(Guid panelId);
    [DllImport(Lib)]
    internal static extern void RUI_ClosePanel(Guid panelId);
    #endregion panels

    #region object properties
    [DllImport(Lib)]
    internal static extern int RUI_ObjectPropertiesControllerRequest(uint documentSerialNumber, uint pageSerialNumber, ObjectPropertiesControllerRequest request, int value0, int value1);
    [DllImport(Lib)]
    internal static extern IntPtr RUI_ObjectPropertiesControllerSelectedObject(uint documentSerialNumber, int index);
    [DllImport(Lib)]
    internal static extern void RUI_AppendViewToObjectProprtiesController(IntPtr controller, uint documentSerialNumber, uint pageSerialNumber, string pageTitle, string typeName, IntPtr icon, IntPtr view);
    [DllImport(Lib)]
    internal static extern void RUI_SetObjetPropertiesControllerAddProc(StackedDialogPageService.ObjectPropertiesControllerAddDelegate proc);
    [DllImport(Lib)]
    internal static extern void RUI_SetObjectPropertiesControllerMessageProc(StackedDialogPageService.ObjectPropertiesControllerMessageDelegate proc);
    #endregion object properties

    #region app preferences
    [DllImport(Lib)]
    internal static extern void RUI_AppendViewToAppPreferencesController(uint pageSerialNumber, string pageTitle, string typeName, IntPtr icon, IntPtr view);
    [DllImport(Lib)]
    internal static extern void RUI_SetAppPreferencesControllerAddProc(StackedDialogPageService.AppPreferencesControllerAddDelegate proc);
    [DllImport(Lib)]
    internal static extern void RUI_SetAppPreferencesControllerMessageProc(StackedDialogPageService.AppPreferencesControllerMessageDelegate proc);
    #endregion app preferences

    #region doc preferences
    [DllImport(Lib)]
    internal static extern void RUI_AppendViewToDocPreferencesController(uint documentSerialNumber, uint pageSerialNumber, string pageTitle, string typeName, IntPtr icon, IntPtr view);
    [DllImport(Lib)]
    internal static extern void RUI_SetDocPreferencesControllerAddProc(StackedDialogPageService.DocPreferencesControllerAddDelegate proc);
    [DllImport(Lib)]
    internal static extern void RUI_SetDocPreferencesControllerMessageProc(StackedDialogPageService.DocPreferencesControllerMessageDelegate proc);
    #endregion doc preferences
  }
}
