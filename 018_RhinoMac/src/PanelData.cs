using System;
using System.Collections.Generic;
using System.Drawing;
using Eto.Forms;
using MonoMac.AppKit;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using Rhino.Runtime;
using Rhino.UI;
using RhinoMac.Runtime;

namespace RhinoMac
{
  /// <summary>
  /// Stores a view control and the view object
  /// </summary>
  class PanelObject
  {
    /// <summary>
    /// Links a created panel object with the NSView handed to the native window.
    /// </summary>
    public PanelObject()
    {
    }
    /// <summary>
    /// Runtime instance of the custom control
    /// </summary>
    public object Instance { get; set; }
    /// <summary>
    /// Specified if the underlying type of <see cref="Instance"/> is an Eto Control.
    /// </summary>
    public Control Control { get; set; }
    /// <summary>
    /// Native view backed by an NSView
    /// </summary>
    public NSView View { get; set; }

    /// <summary>
    /// Gets a value indicating if the runtime view object is different to the InstanceView.
    /// This occurs if the view is an EtoView.
    /// </summary>
    public bool ControlNotInstance
    {
      // True only for Eto controls; for NSView panels Control stays null.
      get { return Control != null && !ReferenceEquals(Instance, Control); }
    }
  }

  /// <summary>
  /// Stores panel info for a registered window panel
  /// </summary>
  class PanelData
  {
    /// <summary>
    /// Documentwide views, keyed on the document serial number
    /// </summary>
    readonly Dictionary<uint, PanelObject> m_object_dictionary = new Dictionary<uint, PanelObject>();

    /// <summary>
    /// Per-type registration record; instances are created lazily per document.
    /// </summary>
    public PanelData() {}

    /// <summary>
    /// The <see cref="Type"/> of this panel
    /// </summary>
    public Type PanelType { get; set; }

    /// <summary>
    /// The Plug-in that registered this panel
    /// </summary>
    public Guid PlugInId { get; set; }

    /// <summary>
    /// Panel caption
    /// </summary>
    public string Caption { get; set; }

    /// <summary>
    /// Panel icon
    /// </summary>
    public Icon Icon { get; set; }

    /// <summary>
    /// Dictionary of instances keyed on document serial number
    /// </summary>
    public Dictionary<uint, PanelObject> ObjectDictionary 
    {
      get { return m_object_dictionary; }
    }

    /// <summary>
    /// Gets the panel instance for the active document
    /// </summary>
    public PanelObject Instance
    {
      get
      {
        var doc = RhinoDoc.ActiveDoc;
        // This is ok because if there is no active doc, 
        // then there isn't a doc to get a document serial number from
        var sn = (doc == null) ? 0 : doc.RuntimeSerialNumber;
        PanelObject obj;
        ObjectDictionary.TryGetValue(sn, out obj);
        return obj;
      }
    }

    /// <summary>
    /// Gets the panel associated with the document serial number
    /// </summary>
    /// <param name="docSerialNumber">The runtime serial number for the document</param>
    /// <returns>PanelObject instance or null</returns>
    public PanelObject GetInstance(uint docSerialNumber)
    {
      // docSerialNumber is unsigned, so this test is always false.
      if (docSerialNumber < 0)
        return null;

      PanelObject obj;
      ObjectDictionary.TryGetValue(docSerialNumber, out obj);
      return obj;
    }

    /// <summary>
    /// Reuses an existing view for the document; otherwise prefers a constructor taking the
    /// document serial number and falls back to the parameterless one.
    /// </summary>
    public NSView CreateView(uint docSerialNumber)
    {
      var existing = GetInstance(docSerialNumber);
      if (existing != null && existing.View != null)
        return existing.View;

      var obj = new PanelObject();
      try
      {
        var ctor = PanelType.GetConstructor(new[] { typeof(uint) });
        var ctorParams = (ctor == null)
          ? new object[0]
          : new object[] { docSerialNumber };
        obj.Instance = Activator.CreateInstance(PanelType, ctorParams);
      }
      catch (Exception ex)
      {
        // Construction failures are reported and return null; only unsupported types throw.
        HostUtils.ExceptionReport(ex);
        return null;
      }

      obj.View = obj.Instance as NSView;
      if (obj.View != null)
      {
        ObjectDictionary[docSerialNumber] = obj;
        return obj.View;
      }

      obj.Control = obj.Instance as Control;
      if (obj.Control != null)
      {
        // Eto controls are wrapped in a native view, and both are kept so the Eto control isn't
        // lost.
        obj.View = obj.Control.ToNative(true);
        ObjectDictionary[docSerialNumber] = obj;
        return obj.View;
      }

      // Neither NSView nor Eto Control: the instance is disposed before throwing, and nothing is
      // stored.
      var disposable = obj.Instance as IDisposable;
      if (disposable != null)
        disposable.Dispose();

      throw new Exception("Unsupported data type");
    }

    #region methods
    public void Show()
    {
      var doc = RhinoDoc.ActiveDoc;
      // If doc is null, we'll just pass zero since a valid document is
      // always required. Null document means Rhino, not the document.
      var docsn = (doc == null) ? 0 : doc.RuntimeSerialNumber;

      var type_name = PanelType.FullName;

      int rc = UnsafeNativeMethods.RUI_OpenPanel(docsn, PanelType.GUID, Caption, type_name, IntPtr.Zero);
      // A result below 1 means the native side did not open the panel, so no shown events are
      // raised.
      if (rc < 1) return;
      Rhino.UI.Panels.OnShowPanel(PanelType.GUID, docsn, true);

      // Looks up the instance for the active document, which may differ from docsn if the active
      // document changed meanwhile.
      var panel = Instance?.Instance as IPanel;
      if (null == panel) return;
      panel.PanelShown(docsn);
    }

    public bool IsVisible
    {
      get { return UnsafeNativeMethods.RUI_PanelIsVisible(PanelType.GUID) > 0; }
    }

    /// <summary>
    /// Only forgets the instance; it does not dispose it or close the native view.
    /// </summary>
    public void DisposeOfRuntime(uint docSerialNumber)
    {
      if (docSerialNumber < 0) return;
      if (!ObjectDictionary.ContainsKey(docSerialNumber)) return;
      ObjectDictionary.Remove(docSerialNumber);
    }

    public void Close()
    {
      UnsafeNativeMethods.RUI_ClosePanel(PanelType.GUID);
    }
    #endregion
  }
}
