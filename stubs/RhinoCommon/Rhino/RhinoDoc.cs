// Plain stand-in of the host's API (RhinoCommon), written from its callers: the document. It keeps its objects,
// layers and settings in memory; the object table writes one line per object added, changed or
// deleted to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino
{
  public class RhinoDoc
  {
    static readonly List<RhinoDoc> g_docs = new List<RhinoDoc>();
    static uint g_serial;
    static RhinoDoc g_active;
    uint m_undo_serial;

    public static event EventHandler<DocumentEventArgs> NewDocument;
    public static event EventHandler<DocumentOpenEventArgs> BeginOpenDocument;
    public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;
    public static event EventHandler<DocumentEventArgs> CloseDocument;
    public static event EventHandler<DocumentEventArgs> ActiveDocumentChanged;
    public static event EventHandler<DocumentEventArgs> DocumentPropertiesChanged;
    public static event EventHandler<Rhino.DocObjects.RhinoObjectEventArgs> AddRhinoObject;
    public static event EventHandler<Rhino.DocObjects.RhinoObjectEventArgs> DeleteRhinoObject;
    public static event EventHandler<Rhino.DocObjects.RhinoObjectEventArgs> UndeleteRhinoObject;
    public static event EventHandler<Rhino.DocObjects.RhinoReplaceObjectEventArgs> ReplaceRhinoObject;
    public static event EventHandler<Rhino.DocObjects.RhinoObjectSelectionEventArgs> SelectObjects;
    public static event EventHandler<Rhino.DocObjects.RhinoObjectSelectionEventArgs> DeselectObjects;
    public static event EventHandler<Rhino.DocObjects.RhinoDeselectAllObjectsEventArgs> DeselectAllObjects;
    public static event EventHandler<Rhino.DocObjects.RhinoModifyObjectAttributesEventArgs> ModifyObjectAttributes;
    public static event EventHandler<Rhino.DocObjects.Tables.LayerTableEventArgs> LayerTableEvent;

    RhinoDoc()
    {
      RuntimeSerialNumber = ++g_serial;
      Objects = new Rhino.DocObjects.Tables.ObjectTable(this);
      Layers = new Rhino.DocObjects.Tables.LayerTable(this);
      Groups = new Rhino.DocObjects.Tables.GroupTable();
      InstanceDefinitions = new Rhino.DocObjects.Tables.InstanceDefinitionTable(this);
      Views = new Rhino.DocObjects.Tables.ViewTable(this);
      g_docs.Add(this);
    }

    /// <summary>The document of the host; the host example has one, made at first use.</summary>
    public static RhinoDoc ActiveDoc
    {
      get
      {
        if (g_active == null)
        {
          g_active = new RhinoDoc();
          NewDocument?.Invoke(null, new DocumentEventArgs(g_active));
          ActiveDocumentChanged?.Invoke(null, new DocumentEventArgs(g_active));
        }
        return g_active;
      }
    }
    public static RhinoDoc FromRuntimeSerialNumber(uint serialNumber) { return g_docs.FirstOrDefault(d => d.RuntimeSerialNumber == serialNumber); }

    public uint RuntimeSerialNumber { get; }
    public string Name { get; } = "";
    public string Path { get; } = "";

    public Rhino.DocObjects.Tables.ObjectTable Objects { get; }
    public Rhino.DocObjects.Tables.LayerTable Layers { get; }
    public Rhino.DocObjects.Tables.GroupTable Groups { get; }
    public Rhino.DocObjects.Tables.InstanceDefinitionTable InstanceDefinitions { get; }
    public Rhino.DocObjects.Tables.ViewTable Views { get; }

    public StringTable Strings { get; } = new StringTable();

    /// <summary>Attributes for a new object: on the current layer.</summary>
    public Rhino.DocObjects.ObjectAttributes CreateDefaultAttributes()
    {
      return new Rhino.DocObjects.ObjectAttributes { LayerIndex = Layers.CurrentLayerIndex };
    }

    /// <summary>No gumball is shown in this host.</summary>
    public bool GetGumballPlane(out Rhino.Geometry.Plane plane) { plane = Rhino.Geometry.Plane.Unset; return false; }

    /// <summary>Reading a model file is the CAD kernel's work, which this stand-in does not do: null.</summary>
    public static RhinoDoc Open(string filePath, out bool wasAlreadyOpen) { wasAlreadyOpen = false; return null; }

    public double ModelAbsoluteTolerance { get; set; } = 0.001;
    /// <summary>
    /// The angle tolerance and unit system cannot be set in this stub, unlike RhinoCommon, where
    /// both properties have setters.
    /// </summary>
    public double ModelAngleToleranceRadians { get; } = Math.PI / 180.0;
    public UnitSystem ModelUnitSystem { get; } = UnitSystem.Millimeters;

    /// <summary>Undo records are numbered; this host keeps no undo history.</summary>
    public uint BeginUndoRecord(string description) { return ++m_undo_serial; }
    public bool EndUndoRecord(uint undoRecordSerialNumber) { return undoRecordSerialNumber != 0 && undoRecordSerialNumber <= m_undo_serial; }
    public uint NextUndoRecordSerialNumber { get { return m_undo_serial + 1; } }
    public void ClearUndoRecords(uint undoSerialNumber, bool purgeDeletedObjects) { }

    /// <summary>A file name as given when it exists, else null.</summary>
    public string FindFile(string filename) { return System.IO.File.Exists(filename) ? System.IO.Path.GetFullPath(filename) : null; }

    internal void OnAdd(Rhino.DocObjects.RhinoObject obj) { AddRhinoObject?.Invoke(this, new Rhino.DocObjects.RhinoObjectEventArgs(obj)); }
    internal void OnDelete(Rhino.DocObjects.RhinoObject obj) { DeleteRhinoObject?.Invoke(this, new Rhino.DocObjects.RhinoObjectEventArgs(obj)); }
    internal void OnReplace(Rhino.DocObjects.RhinoObject oldObj, Rhino.DocObjects.RhinoObject newObj) { ReplaceRhinoObject?.Invoke(this, new Rhino.DocObjects.RhinoReplaceObjectEventArgs(this, oldObj, newObj)); }
    internal void OnSelect(IEnumerable<Rhino.DocObjects.RhinoObject> objs, bool selected)
    {
      var e = new Rhino.DocObjects.RhinoObjectSelectionEventArgs(this, objs.ToArray(), selected);
      if (selected) SelectObjects?.Invoke(this, e); else DeselectObjects?.Invoke(this, e);
    }
    internal void OnDeselectAll() { DeselectAllObjects?.Invoke(this, new Rhino.DocObjects.RhinoDeselectAllObjectsEventArgs(this)); }
    internal void OnModifyAttributes(Rhino.DocObjects.RhinoObject obj, Rhino.DocObjects.ObjectAttributes oldAttributes, Rhino.DocObjects.ObjectAttributes newAttributes)
    {
      ModifyObjectAttributes?.Invoke(this, new Rhino.DocObjects.RhinoModifyObjectAttributesEventArgs(this, obj, oldAttributes, newAttributes));
    }
    internal void OnLayer(Rhino.DocObjects.Tables.LayerTableEventArgs e) { LayerTableEvent?.Invoke(this, e); }
  }
}
