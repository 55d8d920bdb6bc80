using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;

using GU = Grasshopper.GUI;
using GK = Grasshopper.GUI.Canvas.GH_CanvasCommands;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Gradient;
using Grasshopper.GUI.Base;
using System.Drawing;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a lookup acceleration structure for <see cref="Guid"/> values.
  /// </summary>
  public class GH_GuidTable
  {
#region Nested Types

    /// <summary>
    /// Acceleration table.
    /// </summary>
    Dictionary<int, GH_GuidCombo> m_lut = new Dictionary<int, GH_GuidCombo>();

    /// <summary>
    /// Single GUID table node. Multiple <see cref="Guid"/> referrents can map to the same index.
    /// </summary>
    class GH_GuidCombo
    {
      public List<Guid> m_ids = new List<Guid>();
      /// <summary>
      /// Parallel to m_ids: m_objs[i] holds every object registered under m_ids[i], so both lists
      /// must always grow together.
      /// </summary>
      public List<List<IGH_ActiveObject>> m_objs = new List<List<IGH_ActiveObject>>();

      public GH_GuidCombo()
      {
      }

      public GH_GuidCombo(Guid id)
      {
        m_ids.Add(id);
      }

      public GH_GuidCombo(Guid id, IGH_ActiveObject obj)
      {
        m_ids.Add(id);

        var L = new List<IGH_ActiveObject>(1);
        L.Add(obj);

        m_objs.Add(L);
      }

      public GH_GuidCombo(Guid id, IEnumerable<IGH_ActiveObject> objs)
      {
        m_ids.Add(id);
        m_objs.Add(new List<IGH_ActiveObject>(objs));
      }

      public void Add(Guid id, IGH_ActiveObject obj)
      {
        // A linear scan is fine here because hash collisions between Guids keep each combo short.
        for (int i = 0; i <= m_ids.Count - 1; i++)
        {
          if (m_ids[i] == id)
          {
            // Registering the same id and object pair twice is a no-op, so callers may re-register
            // freely.
            if (m_objs[i].Contains(obj))
            {
              return; // Already registered like that.
            }

            m_objs[i].Add(obj);
            return;
          }
        }

        var L = new List<IGH_ActiveObject>(1);
        L.Add(obj);

        m_ids.Add(id);
        m_objs.Add(L);
      }
    }

#endregion Nested Types

#region Accessors

    /// <summary>
    /// Adds a new entry in the table.
    /// </summary>
    /// <param name="id">Guid value to register.</param>
    /// <param name="obj">Object value to register.</param>
    public void Add(Guid id, IGH_ActiveObject obj)
    {
      // Entries are grouped by hash code; different Guids sharing a hash share one combo, which
      // keeps the Guids apart in a list.
      int hc = id.GetHashCode();

      if (m_lut.ContainsKey(hc))
      {
        m_lut[hc].Add(id, obj);
      }
      else
      {
        var c = new GH_GuidCombo(id, obj);
        m_lut.Add(hc, c);
      }
    }

    /// <summary>
    /// Clears the entire table entry.
    /// </summary>
    public void Clear()
    {
      m_lut.Clear();
    }

    /// <summary>
    /// Tests if a <see cref="Guid"/> value has been registered in this table.
    /// </summary>
    /// <param name="id"><see cref="Guid"/> value to test.</param>
    /// <returns><see langword="true"/> if the <paramref name="id"/> is part of the lookup table, <see langword="false"/> otherwise.</returns>
    public bool Contains(Guid id)
    {
      int hc = id.GetHashCode();
      if (!m_lut.ContainsKey(hc)) return false;

      var combo = m_lut[hc];
      foreach (Guid item in combo.m_ids)
      {
        if (item == id) return true;
      }

      return false;
    }

    /// <summary>
    /// Gets the referrents for a particular <see cref="Guid"/> value.
    /// </summary>
    /// <param name="id"><see cref="Guid"/> value to lookup in the table.</param>
    /// <returns>Matching referrents on success, or <see langword="null"/> on failure.</returns>
    public List<IGH_ActiveObject> Objects(Guid id)
    {
      int hc = id.GetHashCode();
      if (m_lut.ContainsKey(hc))
      {
        var combo = m_lut[hc];

        for (int i = 0; i <= combo.m_ids.Count - 1; i++)
        {
          if (combo.m_ids[i] == id)
          {
            // The returned list is the table's own storage, so changes made to it by a caller
            // alter the table.
            return combo.m_objs[i];
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Gets a collection with all the objects currently registered in the <see cref="GH_GuidTable"/> instance.
    /// </summary>
    /// <returns>All registered referrents.</returns>
    public List<IGH_ActiveObject> AllObjects()
    {
      // An object registered under several Guids appears once per Guid in the result.
      var rc = new List<IGH_ActiveObject>(100);

      foreach (GH_GuidCombo combo in m_lut.Values)
      {
        foreach (List<IGH_ActiveObject> objs in combo.m_objs)
        {
          rc.AddRange(objs);
        }
      }

      rc.TrimExcess();
      return rc;
    }

#endregion

    /// <summary>
    /// Gets a value indicating if this table has any entries at all.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        if (m_lut == null) return true;
        if (m_lut.Count == 0) return true;
        return false;
      }
    }

    /// <summary>
    /// Total number of registered <see cref="Guid"/> values.
    /// </summary>
    /// <remarks>
    /// This number should match the number of referrents.
    /// </remarks>
    public int Count
    {
      get
      {
        int rc = 0;
        foreach (KeyValuePair<int, GH_GuidCombo> pair in m_lut)
        {
          // Counts distinct Guids, not objects; an object referring to three Guids adds three, and
          // a Guid with two objects adds one.
          rc += pair.Value.m_ids.Count;
        }
        return rc;
      }
    }
  }

  /// <summary>
  /// GH_DocumentEventServer takes full responsibility for solution expiration in the case where documents are
  /// used to bake geometry in the Rhino scene. The server will listen out for object events like add, undo, delete
  /// and expire components relevant to this events automatically.
  /// </summary>
  public class GH_DocumentEventServer : IGH_DebugDescription
  {
    #region Members

    bool m_enabled;
    bool m_update;
    Guid m_rem_id = Guid.Empty;
    GH_Document m_document;
    GH_GuidTable m_table;

    #endregion Members
    #region Construction

    public GH_DocumentEventServer(GH_Document document)
    {
      // Only the document is checked here; the event handlers rely on it never being null.
      if (document == null) throw new ArgumentNullException("owner");
      this.m_document = document;
    }

    #endregion Construction
    #region Event Management

    void AddHandlers()
    {
      RhinoDoc.EndOpenDocument += this.OnEndOpenDocument;
      Command.UndoRedo += this.OnUndoRedo;
      RhinoDoc.AddRhinoObject += this.OnObjectAdded;
      RhinoDoc.DeleteRhinoObject += this.OnObjectDeleted;
      RhinoDoc.UndeleteRhinoObject += this.OnObjectUndeleted;
      RhinoDoc.CloseDocument += this.OnCloseDocument;
      RhinoDoc.ActiveDocumentChanged += OnActiveDocumentChanged;
    }

    void RemoveHandlers()
    {
      RhinoDoc.EndOpenDocument -= this.OnEndOpenDocument;
      Command.UndoRedo -= this.OnUndoRedo;
      RhinoDoc.AddRhinoObject -= this.OnObjectAdded;
      RhinoDoc.DeleteRhinoObject -= this.OnObjectDeleted;
      RhinoDoc.UndeleteRhinoObject -= this.OnObjectUndeleted;
      RhinoDoc.CloseDocument -= this.OnCloseDocument;
      RhinoDoc.ActiveDocumentChanged -= OnActiveDocumentChanged;
    }

    #endregion Event Management

    /// <summary>
    /// Gets or sets the Enabled state of this event server. 
    /// Note that the server is disabled by default.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return m_enabled;
      }
      set
      {
        // The early return keeps handlers from being attached twice, which would make every scene
        // event fire twice.
        if (m_enabled == value) return;

        if (value)
        {
          m_enabled = true;
          AddHandlers();
        } 
        else
        {
          m_enabled = false;
          RemoveHandlers();
        }
      }
    }

    void OnActiveDocumentChanged(object sender, DocumentEventArgs e)
    {
      Instances.DocumentServer.SetActiveDocument((uint)e.DocumentId);
    }

    void OnCloseDocument(object sender, DocumentEventArgs e)
    {
      // All editor documents bound to the closing scene document are gathered so they can be saved
      // and then dropped together.
      List<GH_Document> modifiedDocs = Instances.DocumentServer.AllDocuments.Where(r => r.RhinoDocument.RuntimeSerialNumber == e.DocumentId).ToList();

      if (modifiedDocs.Any(r => r.IsModified))
      {
        var modifiedDocsDialog = new Grasshopper.GUI.GH_MultiDocSave();
        foreach (GH_Document doc in modifiedDocs)
        {
          modifiedDocsDialog.AddDocument(doc);
        }

        GU.GH_EtoUtil.CenterFormOnScreen(modifiedDocsDialog, true);
        modifiedDocsDialog.ShowModal();
      }

      foreach (GH_Document doc in modifiedDocs)
      {
        // We've got to remove all corresponding documents from the document server here.
        // If we don't they'll go into limbo, without an event server or RhinoDoc and they'll crash.
        Instances.DocumentServer.RemoveDocument(doc);
      }

      // Once the last document is gone the editor window is closed outright.
      if (Instances.DocumentServer.AllDocumentCount == 0)
      {
        Instances.DocumentEditor.CloseForReal();
      }
    }

    void OnEndOpenDocument(object sender, DocumentOpenEventArgs e)
    {
      // Reference and merge opens only add to the current scene, so only a full open expires
      // everything.
      if (e.Reference) return;
      if (e.Merge) return;

      ExpireAllObjects();
      this.m_update = true;
      this.Recompute();
    }

    void OnUndoRedo(object sender, UndoRedoEventArgs e)
    {
      // Recompute runs once, at the end of an undo recording or redo, instead of once for each
      // object event inside it.
      if (e.IsEndRecording || e.IsEndRedo)
      {
        Recompute();
      }
    }

    void OnObjectAdded(object sender, RhinoObjectEventArgs e)
    {
      if (m_update)
      {
        // A delete followed at once by an add of the same id is taken as an in-place object
        // replacement; that add is ignored because the delete already expired the dependants.
        if (this.m_rem_id.Equals(e.ObjectId))
        {
          m_rem_id = Guid.Empty;
          return;
        }
      }
      // Any other event breaks the delete and add pairing, so the remembered id is cleared.
      m_rem_id = Guid.Empty;

      if (this.ExpireObjects(e.ObjectId) > 0)
      {
        this.m_update = true;
      }
    }

    void OnObjectDeleted(object sender, RhinoObjectEventArgs e)
    {
      // Remembered so that a following add of this same id can be recognised as a replacement.
      m_rem_id = e.ObjectId;

      if (this.ExpireObjects(e.ObjectId) > 0)
      {
        this.m_update = true;
      }
    }

    void OnObjectUndeleted(object sender, RhinoObjectEventArgs e)
    {
      m_rem_id = Guid.Empty;
      if (this.ExpireObjects(e.ObjectId) > 0)
      {
        this.m_update = true;
      }
    }

    void ExpireAllObjects()
    {
      this.EnsureGuidTable();

      List<IGH_ActiveObject> objs = m_table.AllObjects();
      if (objs == null) return;

      foreach (IGH_ActiveObject obj in objs)
      {
        // Blank objects hold no solution, so expiring them would do nothing.
        if (obj.Phase != GH_SolutionPhase.Blank)
          obj.ExpireSolution(false);
      }
    }

    int ExpireObjects(Guid id)
    {
      this.EnsureGuidTable();

      var objs = m_table.Objects(id);
      if (objs == null) return 0;
      if (objs.Count == 0) return 0;

      int rc = 0;
      int tc = 0;
      foreach (IGH_ActiveObject obj in objs)
      {
        if (obj.Phase != GH_SolutionPhase.Blank)
        {
          // Table entries can belong to another document; when one is seen, the whole table is
          // dropped so it gets rebuilt from this document alone on next use.
          GH_Document doc = obj.OnPingDocument();
          if (object.ReferenceEquals(doc, m_document))
          {
            obj.ExpireSolution(false);
            rc++;
          }
          else
          {
            tc++;
          }
        }
      }

      if (tc > 0)
      {
        ClearGuidTable();
      }

      return rc;
    }

    void Recompute()
    {
      // Runs only if some event actually expired a dependant, and only while the document is
      // enabled; m_update is cleared only after a solution was requested.
      if (!m_update) return;
      if (!m_document.Enabled) return;
      
      this.m_document.NewSolution(false);
      this.m_update = false;
    }

    #region Table Management

    /// <summary>
    /// Gets a value that represents the number of Rhino scene objects that are currently referred
    /// to by this document.
    /// </summary>
    public int GuidTableRefCount
    {
      get
      {
        if (m_table == null) return 0;
        return m_table.Count;
      }
    }

    /// <summary>
    /// Clears the Rhino GUID tracking table.
    /// </summary>
    public void ClearGuidTable()
    {
      // Setting the table to null makes the next EnsureGuidTable rebuild it from the document's
      // current objects.
      if (m_table == null) return;
      m_table.Clear();
      m_table = null;
    }

    /// <summary>
    /// Forces recreation of the document Rhino object reference table.
    /// </summary>
    public void CreateGuidTable()
    {
      this.ClearGuidTable();
      this.m_table = new GH_GuidTable();

      // Only active objects can refer to scene objects, so only they register their ids.
      foreach (IGH_DocumentObject obj in m_document.Objects)
      {
        if (obj is IGH_ActiveObject)
        {
          ((IGH_ActiveObject)obj).RegisterRemoteIDs(this.m_table);
        }
      }
    }

    /// <summary>
    /// Makes sure the table exists.
    /// </summary>
    public void EnsureGuidTable()
    {
      if (m_table == null)
      {
        CreateGuidTable();
      }
    }

    #endregion

    public void AppendToDebugLog(GH_DebugDescriptionWriter writer)
    {
      writer.CreateBlock("Event Server");
      writer.WriteLine("Enabled:    {0}", this.Enabled);
      writer.WriteLine("Update:     {0}", this.m_update);
      if (this.m_table != null)
      {
        writer.WriteLine("Table Size: {0}", this.m_table.Count);
      }
      writer.CloseBlock();
    }
  }


  /// <summary>
  /// GH_CustomEventServer can be used to ensure that the component receives receives proper event notification
  /// from the Rhino scene, irrelevant of whether it is the owner of a GH_Document object or not (which is
  /// the only case this is handled automatically by the SDK).
  /// </summary>
  public class GH_CustomEventServer
  {
    #region Members

    bool m_enabled;
    bool m_update;
    IGH_EventConsumer m_consumer;

    /// <summary>
    /// Keys are the scene object ids already reported to the consumer, each mapped to the object's
    /// runtime serial number.
    /// </summary>
    SortedDictionary<Guid, uint> m_table = new SortedDictionary<Guid, uint>();
    Guid cache_eventId = Guid.Empty;

    #endregion Members
    #region Construction

    public GH_CustomEventServer(IGH_EventConsumer consumer)
    {
      if (consumer == null) throw new ArgumentNullException("consumer");
      this.m_consumer = consumer;
    }

    #endregion Construction
    #region Event Management

    void AddHandlers()
    {
      RhinoDoc.EndOpenDocument += this.OnEndOpenDocument;
      Command.UndoRedo += this.OnUndoRedo;
      RhinoDoc.AddRhinoObject += this.OnObjectAdded;
      RhinoDoc.DeleteRhinoObject += this.OnObjectDeleted;
      RhinoDoc.UndeleteRhinoObject += this.OnObjectUndeleted;
    }

    void RemoveHandlers()
    {
      RhinoDoc.EndOpenDocument -= this.OnEndOpenDocument;
      Command.UndoRedo -= this.OnUndoRedo;
      RhinoDoc.AddRhinoObject -= this.OnObjectAdded;
      RhinoDoc.DeleteRhinoObject -= this.OnObjectDeleted;
      RhinoDoc.UndeleteRhinoObject -= this.OnObjectUndeleted;
    }

    #endregion Event Management

    /// <summary>
    /// Gets or sets the Enabled state of this event server. 
    /// Note that the server is disabled by default.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return m_enabled;
      }
      set
      {
        if (m_enabled == value) return;

        if (value)
        {
          m_enabled = true;
          AddHandlers();
        }
        else
        {
          m_enabled = false;
          RemoveHandlers();
        }
      }
    }

    void OnEndOpenDocument(object sender, DocumentOpenEventArgs e)
    {
      if (e.Reference) return;

      // A full open resets all pending state and tells the consumer to expire everything, unlike
      // undo which only reports a partial expiration.
      m_update = false;
      m_table.Clear();
      m_consumer.TotalExpiration(this);
    }

    void OnUndoRedo(object sender, UndoRedoEventArgs e)
    {
      if (e.IsEndRecording || e.IsEndRedo)
      {
        // The consumer is told only when relevant events arrived; the table is cleared after the
        // consumer has had the chance to read it.
        if (m_update)
        {
          m_consumer.PartialExpiration(this);
          m_table.Clear();
          m_update = false;
        }
      }
    }

    void OnObjectAdded(object sender, RhinoObjectEventArgs e)
    {
      if (m_update)
      {
        if (this.cache_eventId.Equals(e.ObjectId))
        {
          cache_eventId = Guid.Empty;
          return;
        }
      }
      cache_eventId = Guid.Empty;

      HandleObjectEvent(e);
    }

    void OnObjectDeleted(object sender, RhinoObjectEventArgs e)
    {
      cache_eventId = e.ObjectId;

      HandleObjectEvent(e);
    }

    void OnObjectUndeleted(object sender, RhinoObjectEventArgs e)
    {
      cache_eventId = Guid.Empty;

      HandleObjectEvent(e);
    }

    void HandleObjectEvent(RhinoObjectEventArgs e)
    {
      // Each id is reported at most once per batch, until the next undo end or document open
      // clears the table.
      if (m_table.ContainsKey(e.ObjectId)) return;

      if (m_consumer.IsRelevantEvent(e.TheObject))
      {
        m_table.Add(e.ObjectId, e.TheObject.RuntimeSerialNumber);
        m_update = true;
      }
    }

    /// <summary>
    /// Gets the total number of (intercepted) Rhino Guid references.
    /// </summary>
    public int GuidTableCount
    {
      get
      {
        // m_table is created with the instance and never reassigned here, so this null check does
        // not trigger.
        if (m_table == null) return 0;
        return m_table.Count;
      }
    }

    /// <summary>
    /// Gets the private GUID table.
    /// </summary>
    public SortedDictionary<Guid, uint> GuidTable
    {
      get
      {
        return m_table;
      }
    }
  }
}
