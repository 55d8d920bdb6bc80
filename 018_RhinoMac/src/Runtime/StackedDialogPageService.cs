/*
 * Bridges the native Mac object-properties, application-preferences and document-preferences
 * controllers to pages supplied by plug-ins. SetHooks hands six static delegates to native code.
 * When a controller is built, its add callback asks every installed plug-in, by reflection, for
 * its pages, turns each page control into an NSView, gives it the next serial number, records it
 * in a static dictionary and appends the view to the controller. Later the native side sends
 * messages by serial number; the message callbacks look the page up, forward activation,
 * visibility and refresh to it, and dispose and unregister it on delete. SelectedObjects uses the
 * stored page record to ask the object-properties controller which objects are selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Eto.Forms;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.Render;
using Rhino.Runtime;
using Rhino.UI;

namespace RhinoMac.Runtime
{
  class StackedDialogPageService : IStackedDialogPageService
  {
    private static MethodInfo g_create_rhino_object_helper;

    /// <summary>
    /// Finds RhinoObject's static CreateRhinoObjectHelper(IntPtr) on first use and caches it. If
    /// the lookup fails, the field stays null and the search runs again on every access.
    /// </summary>
    private static MethodInfo RhinoObjectHelper
    {
      get
      {
        if (null == g_create_rhino_object_helper)
        {
          // Rhino.DocObjects.RhinoObject
          Type rhino_object = typeof(Rhino.DocObjects.RhinoObject);

          g_create_rhino_object_helper = rhino_object.GetMethod("CreateRhinoObjectHelper", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, Type.DefaultBinder, new [] { typeof(IntPtr) }, null);
        }
        return g_create_rhino_object_helper;

      }
    }

#region IStackedDialogPageService interface implementation
    public IntPtr NewObjectPropertiesDialogPagePointer(ObjectPropertiesPage page)
    {
      return IntPtr.Zero;
    }

    /// <summary>
    /// Returns an empty array, never null, when the helper, the page record, the document or a
    /// positive selection count is missing. Otherwise it asks the native controller for each
    /// selected object by index and wraps each pointer through the reflected helper.
    /// </summary>
    public RhinoObject[] SelectedObjects(ObjectPropertiesPage page)
    {
      if (null == RhinoObjectHelper)
      {
        return new RhinoObject[] { };
      }

      var instance = GetPageInstance(page);
      if (null == instance)
      {
        return new RhinoObject[] { };
      }

      var rhinoDoc = RhinoDoc.FromRuntimeSerialNumber(instance.RuntimeDocumentSerialNumber);
      if (null == rhinoDoc)
      {
        return new RhinoObject[] { };
      }

      // The trailing zero arguments are unused by this request; the result is the number of
      // selected objects in the page's document.
      var selectedObjectCount = UnsafeNativeMethods.RUI_ObjectPropertiesControllerRequest(instance.RuntimeDocumentSerialNumber, instance.RuntimeSerialNumber, UnsafeNativeMethods.ObjectPropertiesControllerRequest.SelectedObjectCount, 0, 0);
      if (selectedObjectCount < 1)
      {
        return new RhinoObject[] { };
      }

      var list = new List<RhinoObject>(selectedObjectCount);
      for (int i = 0; i < selectedObjectCount; i++)
      {
        // Zero pointers and helper results that are not RhinoObjects are skipped. With a count of
        // 3 and one zero pointer, the returned array holds 2 objects.
        var runtimeObject = UnsafeNativeMethods.RUI_ObjectPropertiesControllerSelectedObject(instance.RuntimeDocumentSerialNumber, i);
        if (IntPtr.Zero == runtimeObject) continue;

        // A null target is passed because the helper is static.
        var rhinoObject = RhinoObjectHelper.Invoke(null, new object[] { runtimeObject }) as RhinoObject;
        if (rhinoObject != null)
        {
          list.Add(rhinoObject);
        }
      }
      return list.ToArray();
    }

    /// <summary>
    /// Pairs a registered page with its own serial number and its document's serial number, and
    /// reports Eto control height changes back to the native controller.
    /// </summary>
    private class MacObjectPropertiesPageInstance
    {
      int m_height;

      public MacObjectPropertiesPageInstance(ObjectPropertiesPage page, uint runtimeSerialNumber, uint runtimeDocumentSerialNumber)
      {
        RuntimeSerialNumber = runtimeSerialNumber;
        RuntimeDocumentSerialNumber = runtimeDocumentSerialNumber;
        var control = page.PageControl as Control;
        // Pages whose control is not an Eto Control still get serial numbers but no height
        // tracking.
        if (null == control)
          return;
        m_height = control.Height;
        control.SizeChanged += (sender, e) =>
        {
          var ctrl = sender as Control;
          // A request is sent only for a new, positive height. A change from 120 to 150 sends
          // SetHeight 150; a second event at 150, or one at 0, sends nothing.
          if (ctrl != null && ctrl.Height != m_height && ctrl.Height > 0)
          {
            m_height = ctrl.Height;
            UnsafeNativeMethods.RUI_ObjectPropertiesControllerRequest(RuntimeDocumentSerialNumber, RuntimeSerialNumber, UnsafeNativeMethods.ObjectPropertiesControllerRequest.SetHeight, ctrl.Height, 0);
          }
        };
      }
      public uint RuntimeSerialNumber { get; private set; }
      public uint RuntimeDocumentSerialNumber { get; private set; }
    }

    #region object properties

    internal delegate void ObjectPropertiesControllerAddDelegate(uint documentSerailNumber, IntPtr controller);
    internal delegate int ObjectPropertiesControllerMessageDelegate(uint viewSerialNumber, UnsafeNativeMethods.ObjectPropertiesControllMessage message);

    /// <summary>
    /// The delegates live in static fields so that they stay referenced while native code holds
    /// function pointers to them; a collected delegate would leave native code calling a dead
    /// pointer.
    /// </summary>
    private static ObjectPropertiesControllerAddDelegate g_object_properties_controller_add = OnObjectPropertiesControllerAdd;
    private static ObjectPropertiesControllerMessageDelegate g_object_properties_controller_message = OnObjectPropertiesControllerMessage;
    /// <summary>
    /// Both maps are filled together in AppendObjectPropertiesPage and emptied together on Delete.
    /// The first finds a page by the serial number native code sends; the second finds that page's
    /// record.
    /// </summary>
    private static readonly Dictionary<uint, ObjectPropertiesPage> g_object_property_pages = new Dictionary<uint, ObjectPropertiesPage>();
    private static readonly Dictionary<ObjectPropertiesPage, MacObjectPropertiesPageInstance> g_object_property_page_instances = new Dictionary<ObjectPropertiesPage, MacObjectPropertiesPageInstance>();
    /// <summary>
    /// Pre-incremented before use, so the first page gets 1, and a message for serial 0 never
    /// matches a page.
    /// </summary>
    private static uint g_next_object_properties_page_serial_number = 0;

    /// <summary>
    /// Resolves the document first, then asks each loaded plug-in for pages through a method named
    /// ObjectPropertiesPages that fills the list it is given. Pages whose control is neither an
    /// NSView nor an Eto Panel are not appended.
    /// </summary>
    static void OnObjectPropertiesControllerAdd(uint documentSerailNumber, IntPtr controller)
    {
      var doc = RhinoDoc.FromRuntimeSerialNumber(documentSerailNumber);
      if (null == doc)
        return;

            var installedPlugIns = PlugIn.GetInstalledPlugIns();
      foreach(var key_value in installedPlugIns)
      {
        var plugInGuid = key_value.Key;
        var plugin = PlugIn.Find(plugInGuid);
        if (null == plugin || plugin.Assembly == null)
          continue;
        // Public and non-public instance methods are both searched. Plug-ins without such a method
        // are skipped.
        var methodInfo = plugin.GetType().GetMethod("ObjectPropertiesPages", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        if (methodInfo == null)
          continue;
        var list = new List<ObjectPropertiesPage>();
        methodInfo.Invoke(plugin, new object[]{list});
        foreach (var page in list)
        {
          var view = page.PageControl as NSView;
          if (view != null)
          {
            AppendObjectPropertiesPage(documentSerailNumber, controller, page, view);
          }
          else if (page.PageControl is Panel)
          {
            var panel = (Panel)page.PageControl;
            AppendObjectPropertiesPage(documentSerailNumber, controller, page, panel.ToNative(true));
          }
        }
      }
    }

    /// <summary>
    /// The null-view and zero-handle checks run before a serial number is taken, so the counter
    /// advances only for views that are actually appended. A page without an icon is passed a zero
    /// image pointer.
    /// </summary>
    static void AppendObjectPropertiesPage(uint documentSerailNumber, IntPtr controller, ObjectPropertiesPage page, NSView view)
    {
      if (null == view) return;

      var view_pointer = view.Handle;
      if (IntPtr.Zero == view_pointer) return;

      var page_icon = page.Icon;
      var icon = (null == page_icon ? null : page_icon.ToNSImage());

      var plugIn_type_name = page.GetType().FullName;

      // Dictionary.Add throws on a duplicate key, so the same page object cannot be registered
      // twice while it is still in the maps.
      g_object_property_pages.Add(++g_next_object_properties_page_serial_number, page);
      g_object_property_page_instances.Add(page, new MacObjectPropertiesPageInstance(page, g_next_object_properties_page_serial_number, documentSerailNumber));
      UnsafeNativeMethods.RUI_AppendViewToObjectProprtiesController(controller, documentSerailNumber, g_next_object_properties_page_serial_number, page.LocalPageTitle, plugIn_type_name, icon == null?IntPtr.Zero:icon.Handle, view_pointer);
    }

    /// <summary>
    /// Returns 0 for an unknown serial number or an unhandled message; each handled message returns
    /// its own fixed code. After Delete, the serial number is gone, so any later message for it
    /// returns 0.
    /// </summary>
    static int OnObjectPropertiesControllerMessage(uint viewSerialNumber, UnsafeNativeMethods.ObjectPropertiesControllMessage message)
    {
      ObjectPropertiesPage page;
      if (!g_object_property_pages.TryGetValue(viewSerialNumber, out page) || null == page) return 0;

      switch (message)
      {
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.Delete:
          var disposable = page as IDisposable;
          if (disposable != null) disposable.Dispose();
          g_object_property_pages.Remove(viewSerialNumber);
          if (g_object_property_page_instances.ContainsKey(page))
            g_object_property_page_instances.Remove(page);
          return 1;
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.ViewDidAppear:
          // Activation is forwarded before the Eto control is shown, and on disappearance it is
          // likewise forwarded before the control is hidden.
          page.OnActivate(true);
          SetPageControlVisibility(page, true);
          return 2;
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.IsVisible:
          // The page decides visibility through ShouldDisplay, called here with null; 1 means show
          // and 0 means hide.
          return page.ShouldDisplay(null) ? 1 : 0;
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.UpdateContent:
          page.InitializeControls(null);
          return 4;
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.InitWithDocument:
          return 5;
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.ViewWillDisappear:
          return 6;
        case UnsafeNativeMethods.ObjectPropertiesControllMessage.ViewDidDisappear:
          page.OnActivate(false);
          SetPageControlVisibility(page, false);
          return 7;
      }

      return 0;
    }

    /// <summary>
    /// Only Eto Controls have their Visible flag changed; pages backed by a plain NSView are left
    /// as they are.
    /// </summary>
    static void SetPageControlVisibility(ObjectPropertiesPage page, bool visible)
    {
      var control = page?.PageControl as Control;
      if (control != null)
      {
        control.Visible = visible;
      }
    }

    /// <summary>
    /// Returns null for a page that was never appended or has already been deleted.
    /// </summary>
    static MacObjectPropertiesPageInstance GetPageInstance(ObjectPropertiesPage page)
    {
      MacObjectPropertiesPageInstance page_instance;
      g_object_property_page_instances.TryGetValue(page, out page_instance);
      return page_instance;
    }
    #endregion object properties

    #region app preferences

    internal delegate void AppPreferencesControllerAddDelegate();
    internal delegate int AppPreferencesControllerMessageDelegate(uint viewSerialNumber, int message);

    /// <summary>
    /// Application preference pages use their own delegates, map and counter, independent of the
    /// object-properties and document maps.
    /// </summary>
    private static AppPreferencesControllerAddDelegate g_app_preferences_controller_add = OnAppPreferencesControllerAdd;
    private static AppPreferencesControllerMessageDelegate g_app_preferences_controller_message = OnAppPreferencesControllerMessage;
    private static readonly Dictionary<uint, OptionsDialogPage> g_app_prop_pages = new Dictionary<uint, OptionsDialogPage>(); // Used to look up an option page using its ID number.
    private static uint g_next_app_prop_page_serial_number = 0;

    /// <summary>
    /// Application-wide pages need no document; each plug-in's OptionsDialogPages method fills the
    /// list, and only NSView or Eto Panel controls are appended.
    /// </summary>
    static void OnAppPreferencesControllerAdd()
    {
            var installedPlugIns = PlugIn.GetInstalledPlugIns();
      foreach (var key_value in installedPlugIns)
      {
        var plugInGuid = key_value.Key;
        var plugin = PlugIn.Find(plugInGuid);
        if (null == plugin || plugin.Assembly == null)
          continue;
        var methodInfo = plugin.GetType().GetMethod("OptionsDialogPages", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        if (methodInfo == null)
          continue;
        var list = new List<OptionsDialogPage>();
        methodInfo.Invoke(plugin, new object[] { list });
        foreach (var page in list)
        {
          var page_view = page.PageControl;
          {
            var view = page_view as NSView;
            if (view != null)
            {
              AppendViewPage(page, view);
            }
            else if (page_view is Panel)
            {
              var panel = (Panel)page_view;
              AppendViewPage(page, panel.ToNative(true));
            }
          }
        }
      }
    }

    /// <summary>
    /// A page with no PageImage throws after the view checks, before a serial number is assigned.
    /// The exception leaves the add callback's loop, so no later pages or plug-ins are appended in
    /// that pass.
    /// </summary>
    static void AppendViewPage(OptionsDialogPage page, NSView view)
    {
      // Make sure we don't pass a null pointer through
      if (null == view) return;

      // Get the actual view pointer, skip it you can't.
      var view_pointer = view.Handle;
      if (IntPtr.Zero == view_pointer) return;

      // Gather data
      var plugInType_name = page.GetType().FullName;

      var image = page.PageImage;
      // On the Mac, an image for the page is required.
      if (null == page.PageImage) throw new Exception("PageImage can't be null"); 
      // Because PageImage was checked above, the zero image pointer is passed only if ToNSImage
      // itself yields null.
      var icon = (null == image ? null : image.ToNSImage()); 

      // Pre-incremented, so serial numbers start at 1 as in the object-properties map.
      g_app_prop_pages.Add(++g_next_app_prop_page_serial_number, page);

      UnsafeNativeMethods.RUI_AppendViewToAppPreferencesController(g_next_app_prop_page_serial_number, page.LocalPageTitle, plugInType_name, icon == null?IntPtr.Zero:icon.Handle, view_pointer);
    }

    /// <summary>
    /// Each handled message code returns that code plus one; for example message 2 returns 3
    /// without consulting the page. Delete disposes the page and unregisters it, so later messages
    /// with that serial number return 0.
    /// </summary>
    static int OnAppPreferencesControllerMessage(uint viewSerialNumber, int message)
    {
      OptionsDialogPage page;
      if (!g_app_prop_pages.TryGetValue(viewSerialNumber, out page) || null == page) return 0;

      switch (message)
      {
        case 0: // UnsafeNativeMethods.AppPreferencesControllerMessage.AppPreferencesControllerDelete
          DisposeOfOptionsDialogPage(page);
          g_app_prop_pages.Remove(viewSerialNumber);
          return 1;
        case 1: // UnsafeNativeMethods.AppPreferencesControllerMessage.AppPreferencesControllerShow
          page.OnActivate(true);
          return 2;
        case 2: // UnsafeNativeMethods.AppPreferencesControllerMessage.AppPreferencesControllerIsVisible
          return 3;
        case 3: // UnsafeNativeMethods.AppPreferencesControllerMessage.AppPreferencesControllerHide
          page.OnActivate(false);
          return 4;
      }

      return 0;
    }

    #endregion app preferences

    #region doc preferences

    internal delegate void DocPreferencesControllerAddDelegate(uint documentSerailNumber);
    internal delegate int DocPreferencesControllerMessageDelegate(uint viewSerialNumber, int message);

    private static DocPreferencesControllerAddDelegate g_doc_preferences_controller_add = OnDocPreferencesControllerAdd;
    private static DocPreferencesControllerMessageDelegate g_doc_preferences_controller_message = OnDocPreferencesControllerMessage;
    private static readonly Dictionary<uint, OptionsDialogPage> g_doc_prop_pages = new Dictionary<uint, OptionsDialogPage>(); // Used to look up an option page using its ID number.
    private static uint g_next_doc_prop_page_serial_number = 0;

    /// <summary>
    /// Unlike the application pages, document pages are created per document: the resolved document
    /// and the list are both passed to each plug-in's DocumentPropertiesDialogPages method.
    /// </summary>
    static void OnDocPreferencesControllerAdd(uint documentSerailNumber)
    {
      var doc = RhinoDoc.FromRuntimeSerialNumber(documentSerailNumber);
      if (null == doc)
        return;

            var installedPlugIns = PlugIn.GetInstalledPlugIns();
      foreach (var key_value in installedPlugIns)
      {
        var plugInGuid = key_value.Key;
        var plugin = PlugIn.Find(plugInGuid);
        if (null == plugin || plugin.Assembly == null)
          continue;
        var methodInfo = plugin.GetType().GetMethod("DocumentPropertiesDialogPages", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        if (methodInfo == null)
          continue;
        var list = new List<OptionsDialogPage>();
        methodInfo.Invoke(plugin, new object[] { doc, list });
        foreach (var page in list)
        {
          var page_view = page.PageControl;
          // The is/as pair means only NSView and Eto Panel controls reach AppendDocPage; other
          // control types are dropped.
          if (page_view is NSView)
          {
            AppendDocPage(documentSerailNumber, page, page_view as NSView);
          }
          else if (page_view is Panel)
          {
            var panel = (Panel)page_view;
            AppendDocPage(documentSerailNumber, page, panel.ToNative(true));
          }
        }
      }
    }

    /// <summary>
    /// Follows the same order as AppendViewPage: view checks, then the required image, then the
    /// serial number. A missing image throws out of the add callback.
    /// </summary>
    static void AppendDocPage(uint documentSerailNumber, OptionsDialogPage page, NSView view)
    {
      // Make sure we don't pass a null pointer through
      if (null == view) return;

      // Get the actual view pointer, skip it you can't.
      var view_pointer = view.Handle;
      if (IntPtr.Zero == view_pointer) return;

      var image = page.PageImage;
      // On the Mac, an image for the page is required.
      if (null == page.PageImage) throw new Exception("PageImage can't be null"); 
      var icon = (null == image ? null : image.ToNSImage()); 
      var plugInType_name = page.GetType().FullName;

      // This counter is separate from the application one, so an application page and a document
      // page can share a serial number without clashing.
      g_doc_prop_pages.Add(++g_next_doc_prop_page_serial_number, page);

      UnsafeNativeMethods.RUI_AppendViewToDocPreferencesController(documentSerailNumber, g_next_doc_prop_page_serial_number, page.LocalPageTitle, plugInType_name, icon == null?IntPtr.Zero:icon.Handle, view_pointer);
    }

    /// <summary>
    /// Codes 0 to 6 each return the code plus one. Only delete, show and hide act on the page;
    /// load, apply, update and the visibility query only return their code.
    /// </summary>
    static int OnDocPreferencesControllerMessage(uint viewSerialNumber, int message)
    {
      OptionsDialogPage page;
      if (!g_doc_prop_pages.TryGetValue(viewSerialNumber, out page) || null == page) return 0;

      switch (message)
      {
        case 0: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerDelete
          DisposeOfOptionsDialogPage(page);
          g_doc_prop_pages.Remove(viewSerialNumber);
          return 1;
        case 1: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerShow
          page.OnActivate(true);
          return 2;
        case 2: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerIsVisible
          return 3;
        case 3: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerLoad
          return 4;
        case 4: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerApply
          return 5;
        case 5: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerUpdate
          return 6;
        case 6: // UnsafeNativeMethods.DocPreferencesControllerMessage.DocPreferencesControllerHide
          page.OnActivate(false);
          return 7;
      }

      return 0;
    }

    #endregion doc preferences

    #region shared between app prefs and doc prefs
    /// <summary>
    /// Pages that do not implement IDisposable are left for the garbage collector.
    /// </summary>
    static void DisposeOfOptionsDialogPage(OptionsDialogPage page)
    {
      if (null == page) return;

      var disposable = page as IDisposable;
      if (disposable != null) disposable.Dispose();
    }
    #endregion shared between app prefs and doc prefs

    /// <summary>
    /// The add and message callbacks above are private and are reached only through the delegates
    /// registered here, so no page is created or messaged before this runs.
    /// </summary>
    public static void SetHooks()
    {
      UnsafeNativeMethods.RUI_SetAppPreferencesControllerAddProc(g_app_preferences_controller_add);
      UnsafeNativeMethods.RUI_SetAppPreferencesControllerMessageProc(g_app_preferences_controller_message);
      UnsafeNativeMethods.RUI_SetDocPreferencesControllerAddProc(g_doc_preferences_controller_add);
      UnsafeNativeMethods.RUI_SetDocPreferencesControllerMessageProc(g_doc_preferences_controller_message);
      UnsafeNativeMethods.RUI_SetObjetPropertiesControllerAddProc(g_object_properties_controller_add);
      UnsafeNativeMethods.RUI_SetObjectPropertiesControllerMessageProc(g_object_properties_controller_message);
    }
#endregion IStackedDialogPageService
  }
}
