using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BlockEdit.UI;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.UI;

namespace BlockEdit
{
  /// <summary>
  /// One in-place block editing session per document: the block instance being edited (the root of
  /// the EditItemCollection), the copies of its definition's objects put into the model for editing
  /// (temp objects), the rest of the model locked meanwhile, and the way the edited objects are put
  /// back into the block definition. Every object the session touches carries BlockEditUserData
  /// telling what it is and how it looked before; an object without it that appears during the
  /// edit was drawn by the user and belongs to the block being edited.
  /// </summary>
  class Editor
  {
    static readonly Dictionary<uint, Editor> g_editors = new Dictionary<uint, Editor>();

    readonly List<RemapInstanceRef> m_remaps = new List<RemapInstanceRef>();
    DateTime m_linked_file_write_time;

    Editor(uint docSerialNumber)
    {
      DocSerialNumber = docSerialNumber;
      Collection = new EditItemCollection(docSerialNumber);
      RhinoDoc.AddRhinoObject += OnObjectChanged;
      RhinoDoc.DeleteRhinoObject += OnObjectChanged;
      RhinoDoc.ReplaceRhinoObject += OnObjectReplaced;
    }

    #region editors by document
    /// <summary>The editor of the document, made on first request; null when there is no such document.</summary>
    public static Editor Get(uint docSerialNumber)
    {
      Editor editor = TryGet(docSerialNumber);
      if (editor != null)
        return editor;
      if (docSerialNumber == 0 || RhinoDoc.FromRuntimeSerialNumber(docSerialNumber) == null)
        return null;
      editor = new Editor(docSerialNumber);
      g_editors[docSerialNumber] = editor;
      return editor;
    }

    public static Editor TryGet(uint docSerialNumber)
    {
      g_editors.TryGetValue(docSerialNumber, out Editor editor);
      return editor;
    }

    public static Editor TryGet(RhinoDoc doc)
    {
      return doc == null ? null : TryGet(doc.RuntimeSerialNumber);
    }

    public static void RemoveEditor(uint docSerialNumber)
    {
      Editor editor = TryGet(docSerialNumber);
      if (editor == null)
        return;
      RhinoDoc.AddRhinoObject -= editor.OnObjectChanged;
      RhinoDoc.DeleteRhinoObject -= editor.OnObjectChanged;
      RhinoDoc.ReplaceRhinoObject -= editor.OnObjectReplaced;
      g_editors.Remove(docSerialNumber);
    }
    #endregion

    public uint DocSerialNumber { get; }
    public RhinoDoc Doc => RhinoDoc.FromRuntimeSerialNumber(DocSerialNumber);
    public EditItemCollection Collection { get; private set; }

    /// <summary>A collection read from a file saved during an edit; BlockEdit resumes that edit.</summary>
    public EditItemCollection ReadCollection
    {
      get { return EditItemCollection.GetReadCollection(DocSerialNumber); }
      set { EditItemCollection.SetReadCollection(DocSerialNumber, value); }
    }

    public bool InPlaceEditIsRunning { get; private set; }

    /// <summary>True once the objects being edited changed since the edit item was opened.</summary>
    public bool Modified { get; set; }

    public uint NextUndoRecordSerialNumber { get; set; }

    /// <summary>True when the linked file was written while another copy of the host edited it.</summary>
    public bool LastLinkedEditFileModified { get; private set; }

    #region messages
    public static void DisplayMessage(string message)
    {
      Dialogs.ShowMessage(message, LOC.STR("Block Edit"), ShowMessageButton.OK, ShowMessageIcon.Warning);
    }

    public static void CantExternalEditNon3DmFilesMessage()
    {
      DisplayMessage(LOC.STR("Only blocks linked to Rhino .3dm files can be edited in another copy of Rhino."));
    }
    #endregion

    #region object states
    static BlockEditUserData Data(RhinoObject obj) => BlockEditUserData.Get(obj);

    /// <summary>
    /// Objects of the block being edited: copies of the definition's objects, model objects added,
    /// and objects drawn during the edit (they carry no data) - not the instance itself, the
    /// locked rest of the model or what was removed.
    /// </summary>
    static bool InEditSet(BlockEditUserData data)
    {
      return data == null || (!data.SelectedIRef && !data.LockedObject && !data.ItemWasRemoved);
    }

    IEnumerable<RhinoObject> TaggedObjects(RhinoDoc doc)
    {
      return doc.Objects.Where(o => Data(o) != null).ToList();
    }

    static bool SetMode(RhinoDoc doc, RhinoObject obj, ObjectMode mode)
    {
      if (obj.Attributes.Mode == mode)
        return false;
      var attributes = obj.Attributes.Duplicate();
      attributes.Mode = mode;
      return doc.Objects.ModifyAttributes(obj, attributes, true);
    }

    /// <summary>Gives the object back its state from before the edit and takes the edit's data off it.</summary>
    static bool RestoreObject(RhinoDoc doc, RhinoObject obj, BlockEditUserData data)
    {
      var mode = data.WasLocked ? ObjectMode.Locked : (data.WasHidden ? ObjectMode.Hidden : ObjectMode.Normal);
      var attributes = obj.Attributes.Duplicate();
      attributes.Mode = mode;
      BlockEditUserData.Delete(attributes);
      return doc.Objects.ModifyAttributes(obj, attributes, true);
    }

    void OnObjectChanged(object sender, RhinoObjectEventArgs e)
    {
      if (InPlaceEditIsRunning && e.TheObject != null && e.TheObject.Document == Doc && InEditSet(Data(e.TheObject)))
        Modified = true;
    }

    void OnObjectReplaced(object sender, RhinoReplaceObjectEventArgs e)
    {
      if (InPlaceEditIsRunning && e.Document == Doc && InEditSet(Data(e.Document.Objects.Find(e.ObjectId))))
        Modified = true;
    }
    #endregion

    /// <summary>The remap recorded for an instance reference that was replaced by another id, or null.</summary>
    public RemapInstanceRef GetTopRemap(Guid id)
    {
      if (id == Guid.Empty)
        return null;
      return m_remaps.FirstOrDefault(remap => remap.Original == id);
    }

    #region edit items
    static bool IsUniformScale(Transform xform)
    {
      return xform.SimilarityType != TransformSimilarityType.NotSimilarity;
    }

    static bool LinkStyleAllowsUpdating(InstanceDefinition idef)
    {
      return idef.UpdateType != InstanceDefinitionUpdateType.Linked &&
             idef.UpdateType != InstanceDefinitionUpdateType.LinkedAndEmbedded;
    }

    /// <summary>Adds the item of a block instance nested in the definition of the parent item, with its own nested items.</summary>
    public void ProcessIObj(Guid parentId, Guid parentReferenceId, Guid parentDefinitionId, bool parentIsUniformScale,
      bool parentLinkStyleAllowsUpdating, bool parentLinkedAndEmbedded, Transform parentXform, InstanceObject iobj, ref List<EditItem> items)
    {
      InstanceDefinition idef = iobj?.InstanceDefinition;
      if (idef == null)
        return;
      var item = new EditItem(DocSerialNumber)
      {
        DefinitionName = idef.Name,
        ParentId = parentId,
        ReferenceId = iobj.Id,
        DefinitionId = idef.Id,
        ReferenceParentId = parentReferenceId,
        DefinitionParentId = parentDefinitionId,
        XForm = iobj.InstanceXform,
        XFormParent = parentXform,
        ReferenceIsUniformScale = IsUniformScale(iobj.InstanceXform),
        ReferenceParentIsUniformScale = parentIsUniformScale,
        LinkStyleAllowsUpdating = LinkStyleAllowsUpdating(idef),
        ParentLinkStyleAllowsUpdating = parentLinkStyleAllowsUpdating,
        LinkedAndEmbedded = idef.UpdateType == InstanceDefinitionUpdateType.LinkedAndEmbedded,
        ParentLinkedAndEmbedded = parentLinkedAndEmbedded,
      };
      items.Add(item);
      item.RebuildNestedRefList(idef);
    }

    /// <summary>Puts copies of the item's definition objects into the model, where the item shows them.</summary>
    public void CreateTempInstanceObjects(EditItem parent, EditItem item)
    {
      RhinoDoc doc = Doc;
      InstanceDefinition idef = doc?.InstanceDefinitions.Find(item.DefinitionId, true);
      if (idef == null)
        return;
      Transform xform = item.DuplicateTransform;
      foreach (RhinoObject obj in idef.GetObjects())
      {
        var attributes = obj.Attributes.Duplicate();
        BlockEditUserData.Delete(attributes);
        Guid id;
        if (obj is InstanceObject nested)
        {
          if (nested.InstanceDefinition == null)
            continue;
          id = doc.Objects.AddInstanceObject(nested.InstanceDefinition.Index, xform * nested.InstanceXform, attributes);
        }
        else
        {
          GeometryBase geometry = obj.Geometry?.Duplicate();
          if (geometry == null || !geometry.Transform(xform))
            continue;
          id = doc.Objects.Add(geometry, attributes);
        }
        BlockEditUserData.Attach(doc.Objects.Find(id), false, true, false, false);
      }
    }

    /// <summary>Locks every model object that is not part of the edit and hides the instance being edited.</summary>
    public void PrepareModelForInPlaceEdit()
    {
      RhinoDoc doc = Doc;
      if (doc == null)
        return;
      foreach (RhinoObject obj in doc.Objects.ToList())
      {
        BlockEditUserData data = Data(obj);
        if (data == null)
        {
          BlockEditUserData.Attach(obj, false, false, true, false);
          SetMode(doc, obj, ObjectMode.Locked);
        }
        else if (data.SelectedIRef)
        {
          SetMode(doc, obj, ObjectMode.Hidden);
        }
      }
      Collection.ModelPreparedForEdit = true;
    }
    #endregion

    #region commands
    /// <summary>BlockEdit: picks a block instance and opens it for editing in the model.</summary>
    public Result InPlaceEdit(RunMode mode)
    {
      RhinoDoc doc = Doc;
      if (doc == null)
        return Result.Failure;
      if (InPlaceEditIsRunning)
      {
        RhinoApp.WriteLine(LOC.STR("BlockEdit is already running."));
        BlockEditForm.ShowForm(doc);
        return Result.Nothing;
      }

      EditItemCollection read = ReadCollection;
      if (read != null)
        return ResumeInPlaceEdit(doc, read);

      InstanceObject iobj;
      using (var go = new GetObject())
      {
        go.SetCommandPrompt(LOC.STR("Select block to edit"));
        go.GeometryFilter = ObjectType.InstanceReference;
        go.Get();
        if (go.CommandResult() != Result.Success)
          return go.CommandResult();
        iobj = go.Object(0).Object() as InstanceObject;
      }
      InstanceDefinition idef = iobj?.InstanceDefinition;
      if (idef == null)
        return Result.Failure;

      Collection = new EditItemCollection(DocSerialNumber);
      EditItem root = Collection.RootItem;
      root.DefinitionName = idef.Name;
      root.ReferenceId = iobj.Id;
      root.DefinitionId = idef.Id;
      root.XForm = iobj.InstanceXform;
      root.ReferenceIsUniformScale = IsUniformScale(iobj.InstanceXform);
      root.LinkStyleAllowsUpdating = LinkStyleAllowsUpdating(idef);
      root.LinkedAndEmbedded = idef.UpdateType == InstanceDefinitionUpdateType.LinkedAndEmbedded;
      root.RebuildNestedRefList(idef);
      Collection.TagTopLevelInstanceRef(iobj);

      InPlaceEditIsRunning = true;
      Collection.SetEditItem(root.Id, false, true, null, out Guid _);
      BlockEditForm.ShowForm(doc);
      doc.Views.Redraw();
      return Result.Success;
    }

    /// <summary>Takes up the edit that was running when the document was saved.</summary>
    Result ResumeInPlaceEdit(RhinoDoc doc, EditItemCollection read)
    {
      ReadCollection = null;
      Collection = new EditItemCollection(DocSerialNumber);
      Collection.CopyFrom(read);
      InPlaceEditIsRunning = true;
      EditItem item = Collection.EditItem ?? Collection.RootItem;
      RhinoApp.WriteLine(string.Format(LOC.STR("Block edit of \"{0}\" resumed"), item.DefinitionName));
      // The copies being edited come with the file; when they are gone, they are made again.
      bool confirm = false;
      if (!doc.Objects.Any(o => Data(o) != null && Data(o).TempObject))
        item.Edit(ref confirm);
      else
        PrepareModelForInPlaceEdit();
      Modified = false;
      BlockEditForm.ShowForm(doc);
      return Result.Success;
    }

    bool CheckRunning()
    {
      if (InPlaceEditIsRunning)
        return true;
      RhinoApp.WriteLine(LOC.STR("BlockEdit is not running."));
      return false;
    }

    /// <summary>Adds model objects to the block being edited.</summary>
    public Result AddObjects(RunMode mode)
    {
      RhinoDoc doc = Doc;
      if (doc == null || !CheckRunning())
        return Result.Nothing;
      int count = 0;
      using (var go = new GetObject())
      {
        go.SetCommandPrompt(LOC.STR("Select objects to add to the block"));
        go.GetMultiple(1, 0);
        if (go.CommandResult() != Result.Success)
          return go.CommandResult();
        foreach (ObjRef objRef in go.Objects())
        {
          RhinoObject obj = objRef.Object();
          BlockEditUserData data = Data(obj);
          if (obj == null || InEditSet(data) || data.SelectedIRef)
            continue;
          data.LockedObject = false;
          data.ItemWasRemoved = false;
          SetMode(doc, obj, ObjectMode.Normal);
          count++;
        }
      }
      if (count > 0)
        Modified = true;
      RhinoApp.WriteLine(string.Format(LOC.STR("{0} object(s) added to the block"), count));
      doc.Views.Redraw();
      return Result.Success;
    }

    /// <summary>Takes objects out of the block being edited; they stay in the model.</summary>
    public Result RemoveObjects(RunMode mode)
    {
      RhinoDoc doc = Doc;
      if (doc == null || !CheckRunning())
        return Result.Nothing;
      int count = 0;
      using (var go = new GetObject())
      {
        go.SetCommandPrompt(LOC.STR("Select objects to remove from the block"));
        go.GetMultiple(1, 0);
        if (go.CommandResult() != Result.Success)
          return go.CommandResult();
        foreach (ObjRef objRef in go.Objects())
        {
          RhinoObject obj = objRef.Object();
          BlockEditUserData data = Data(obj);
          if (obj == null || !InEditSet(data))
            continue;
          if (data == null)
            BlockEditUserData.Attach(obj, false, false, false, true);
          else
            data.ItemWasRemoved = true;
          count++;
        }
      }
      if (count > 0)
        Modified = true;
      RhinoApp.WriteLine(string.Format(LOC.STR("{0} object(s) removed from the block"), count));
      doc.Views.Redraw();
      return Result.Success;
    }

    /// <summary>Picks the new base point of the block; it is moved when the changes are applied.</summary>
    public Result PickInsertionPoint(RunMode mode)
    {
      if (Doc == null || !CheckRunning())
        return Result.Nothing;
      using (var gp = new GetPoint())
      {
        gp.SetCommandPrompt(LOC.STR("New base point"));
        gp.Get();
        if (gp.CommandResult() != Result.Success)
          return gp.CommandResult();
        Collection.InsertionPoint = gp.Point();
      }
      Modified = true;
      return Result.Success;
    }

    /// <summary>BlockEditApplyInPlaceEditItemChanges: writes the changes into the block and ends the edit (an item that could not be edited is closed unchanged).</summary>
    public Result ApplyInPlaceEditItemChangesCommand(RunMode mode)
    {
      if (!CheckRunning())
        return Result.Nothing;
      Result rc = ApplyInPlaceEditItemChanges(false);
      if (rc == Result.Failure)
        return rc;
      BlockEditForm.CloseForm(this);
      if (InPlaceEditIsRunning)
      {
        BlockEditFormClosing(rc == Result.Success);
        BlockEditFormClosed(rc == Result.Success);
      }
      return rc;
    }

    /// <summary>Runs one of the panel's edit commands.</summary>
    public void RunCommand(CommandToRun command)
    {
      string name;
      switch (command)
      {
        case CommandToRun.AddObject: name = "BlockEditAddObjects"; break;
        case CommandToRun.RemoveObject: name = "BlockEditRemoveObjects"; break;
        case CommandToRun.BasePoint: name = "BlockEditPickInsertionPoint"; break;
        default: return;
      }
      using (new InPlaceEditSubCommandFlag())
        RhinoApp.RunScript("_" + name, false);
    }
    #endregion

    #region apply and cancel
    /// <summary>
    /// Writes the objects of the edited item back into its block definition (in the definition's
    /// coordinates, moved to the new base point when one was picked), so every instance shows them;
    /// the copies and the model objects added leave the model, objects removed stay in it.
    /// </summary>
    public Result ApplyInPlaceEditItemChanges(bool quietly)
    {
      RhinoDoc doc = Doc;
      if (doc == null)
        return Result.Failure;
      EditItem item = Collection.EditItem ?? Collection.RootItem;
      // An item that could not be opened for editing (scaled unevenly, or linked) has no copies in
      // the model: there is nothing to write back.
      if (!item.ReferenceIsUniformScale || !item.ReferenceParentIsUniformScale || !item.LinkStyleAllowsUpdating || !item.ParentLinkStyleAllowsUpdating)
        return Result.Nothing;
      InstanceDefinition idef = doc.InstanceDefinitions.Find(item.DefinitionId, true);
      if (idef == null || !item.DuplicateTransform.TryGetInverse(out Transform toDefinition))
        return Result.Failure;

      using (new UndoHelper(doc, this))
      {
        if (Collection.InsertionPoint != Point3d.Origin)
        {
          // The definition's origin moves to the picked point; each instance moves the other way so
          // nothing moves in the model.
          Point3d basePoint = toDefinition * Collection.InsertionPoint;
          toDefinition = Transform.Translation(Point3d.Origin - basePoint) * toDefinition;
          foreach (InstanceObject instance in doc.Objects.OfType<InstanceObject>().Where(i => i.InstanceDefinition == idef).ToList())
            doc.Objects.Transform(instance, Transform.Translation((instance.InstanceXform * basePoint) - instance.InsertionPoint), true);
          if (doc.Objects.Find(item.ReferenceId) is InstanceObject edited)
            item.XForm = edited.InstanceXform;
        }

        var members = new List<RhinoObject>();
        var geometry = new List<GeometryBase>();
        var attributes = new List<ObjectAttributes>();
        foreach (RhinoObject obj in doc.Objects.ToList())
        {
          if (!InEditSet(Data(obj)))
            continue;
          GeometryBase g;
          if (obj is InstanceObject nested)
            g = nested.InstanceDefinition == null ? null : new InstanceReferenceGeometry(nested.InstanceDefinition.Id, toDefinition * nested.InstanceXform);
          else
          {
            g = obj.Geometry?.Duplicate();
            if (g != null && !g.Transform(toDefinition))
              g = null;
          }
          if (g == null)
            continue;
          var a = obj.Attributes.Duplicate();
          BlockEditUserData.Delete(a);
          members.Add(obj);
          geometry.Add(g);
          attributes.Add(a);
        }

        if (!doc.InstanceDefinitions.ModifyGeometry(idef.Index, geometry, attributes))
          return Result.Failure;
        foreach (RhinoObject obj in members)
          doc.Objects.Delete(obj, true);
        foreach (RhinoObject obj in TaggedObjects(doc))
        {
          BlockEditUserData data = Data(obj);
          if (data.ItemWasRemoved)
            RestoreObject(doc, obj, data);
        }
      }

      Collection.InsertionPoint = Point3d.Origin;
      Modified = false;
      if (!quietly)
        RhinoApp.WriteLine(string.Format(LOC.STR("Block definition \"{0}\" updated"), idef.Name));
      doc.Views.Redraw();
      return Result.Success;
    }

    /// <summary>Drops the changes of the edited item: its copies leave the model, objects added go back to the locked model.</summary>
    public Result CancelInPlaceEditItem(bool deleteTempObjects, bool quietly)
    {
      RhinoDoc doc = Doc;
      if (doc == null)
        return Result.Failure;
      bool changed = false;
      foreach (RhinoObject obj in TaggedObjects(doc))
      {
        BlockEditUserData data = Data(obj);
        if (data.SelectedIRef || data.LockedObject)
          continue;
        if (data.TempObject)
        {
          if (deleteTempObjects)
            changed |= doc.Objects.Delete(obj, true);
          continue;
        }
        data.LockedObject = true;
        data.ItemWasRemoved = false;
        SetMode(doc, obj, ObjectMode.Locked);
        changed = true;
      }
      Collection.InsertionPoint = Point3d.Origin;
      Modified = false;
      if (changed && !quietly)
        RhinoApp.WriteLine(LOC.STR("Block edit changes discarded"));
      return changed ? Result.Success : Result.Nothing;
    }

    /// <summary>Gives every object the session touched its state from before the edit.</summary>
    void RestoreModel()
    {
      RhinoDoc doc = Doc;
      if (doc == null)
        return;
      foreach (RhinoObject obj in TaggedObjects(doc))
      {
        BlockEditUserData data = Data(obj);
        if (data.TempObject && !data.ItemWasRemoved)
          doc.Objects.Delete(obj, true);
        else
          RestoreObject(doc, obj, data);
      }
      Collection.ModelPreparedForEdit = false;
    }
    #endregion

    #region form
    public void BlockFormLoadComplete()
    {
      Doc?.Views.Redraw();
    }

    /// <summary>The edit window closes: without OK the changes are dropped; the model is given back.</summary>
    public void BlockEditFormClosing(bool okButtonClosed)
    {
      if (!InPlaceEditIsRunning)
        return;
      if (!okButtonClosed)
        CancelInPlaceEditItem(true, false);
      RestoreModel();
    }

    public void BlockEditFormClosed(bool okButtonClosed)
    {
      InPlaceEditIsRunning = false;
      if (!Command.InCommand())
        RhinoApp.SetCommandPrompt(string.Empty);
      Doc?.Views.Redraw();
      RemoveEditor(DocSerialNumber);
    }
    #endregion

    #region linked blocks
    public static bool SourceArchiveIsRhinoFile(InstanceDefinition idef)
    {
      string path = idef == null ? null : idef.SourceArchive?.Trim().Trim('"');
      return !string.IsNullOrEmpty(path) && Path.GetExtension(path).Equals(".3dm", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Before the linked file is edited elsewhere its write time is noted; afterwards
    /// LastLinkedEditFileModified tells whether it was written meanwhile.
    /// </summary>
    public bool SetLastWriteTime(string fileName, bool beforeEdit)
    {
      if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
        return false;
      DateTime time = File.GetLastWriteTimeUtc(fileName);
      if (beforeEdit)
        m_linked_file_write_time = time;
      else
        LastLinkedEditFileModified = time != m_linked_file_write_time;
      return true;
    }

    /// <summary>Edits the file a linked block comes from in another copy of the host.</summary>
    public bool EditLinkedInstanceObject(InstanceDefinition idef, bool quietly, out string path)
    {
      path = null;
      RhinoDoc doc = Doc;
      if (doc == null || idef == null)
        return false;
      if (!SourceArchiveIsRhinoFile(idef))
      {
        if (!quietly)
          CantExternalEditNon3DmFilesMessage();
        return false;
      }
      path = doc.FindFile(idef.SourceArchive.Trim().Trim('"'));
      if (string.IsNullOrEmpty(path))
      {
        if (!quietly)
          DisplayMessage(string.Format(LOC.STR("The linked file \"{0}\" cannot be found."), idef.SourceArchive));
        return false;
      }
      if (!quietly && BlockEditPlugIn.PromptToPromptToShellExecute)
      {
        if (PromptShellExecuteForm.ShowForm(null, out bool dontAskAgain) != Result.Success)
          return false;
        if (dontAskAgain)
          BlockEditPlugIn.PromptToPromptToShellExecute = false;
      }
      LastLinkedEditFileModified = false;
      return new EditLinkedBlock(this).EditLinkedFile(path);
    }

    /// <summary>Reads the linked block's definition again from its file.</summary>
    public bool RefreshLinkedBlock(InstanceDefinition idef, string path, Eto.Forms.Control parent)
    {
      RhinoDoc doc = Doc;
      if (doc == null || idef == null)
        return false;
      if (doc.InstanceDefinitions.RefreshLinkedBlock(idef))
        return true;
      DisplayMessage(string.Format(LOC.STR("Unable to update block \"{0}\" from \"{1}\""), idef.Name, path));
      return false;
    }
    #endregion
  }
}
