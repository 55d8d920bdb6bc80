/*
 * Keeps per-document block-editing state and exposes it to an Eto tree view through ITreeStore.
 * That state is one root EditItem tree, the id of the item being edited, an insertion point and
 * counters. Static dictionaries map a document's runtime serial number to its live collection,
 * which Get creates on first use, and to a collection read from a file. SetEditItem switches the
 * edited item: it applies or cancels the editor's in-place edit of the old item, then resolves the
 * new selection through item ids, reference ids and editor remaps, falling back to the root.
 * WriteDocument and ReadDocument store the same fields, in the same order, inside one archive
 * chunk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;

namespace BlockEdit
{
  class EditItemCollection : ITreeStore
  {
    /// <summary>
    /// Results of SetEditItem; numbering starts at 1, so a zero value matches none of them.
    /// </summary>
    public enum SetEditItemReturnCode
    {
      ChangedPrviousNestedListUpdated = 1,
      ChangedFromLinkedToEmbedded,
      SelectedItemWasDeleted,
      Success
    }
    /// <summary>
    /// Only copied, written and read in this class; it travels with the document data.
    /// </summary>
    public uint NextRuntimeObjectSerialNumber;

    /// <summary>
    /// Chunk id that frames the data in WriteDocument and ReadDocument; both must use the same
    /// value or reading fails at BeginRead3dmChunk.
    /// </summary>
    const uint BlockEditChunkId = 0x40008000;

    /// <summary>
    /// Live collections keyed by document runtime serial number, filled on demand by Get.
    /// </summary>
    static readonly Dictionary<uint, EditItemCollection> g_collection_dictionary = new Dictionary<uint, EditItemCollection>();
    /// <summary>
    /// Collections read from a file, kept apart from the live ones and managed through
    /// SetReadCollection.
    /// </summary>
    static readonly Dictionary<uint, EditItemCollection> g_read_collection_dictionary = new Dictionary<uint, EditItemCollection>();

    readonly uint m_doc_serial_number;
    /// <summary>
    /// Set only by CopyFrom and ReadDocument; ReadDocument fills it from the root item id that
    /// WriteDocument stores.
    /// </summary>
    Guid m_uuid_ref_item = Guid.Empty;
    /// <summary>
    /// Id (not reference id) of the item being edited; Guid.Empty means nothing is being edited.
    /// </summary>
    Guid m_uuid_edit_ref_item = Guid.Empty;
    uint  m_undo_record_serial_number;
    readonly EditItem m_edit_item;


    public EditItemCollection(uint docSerialNumber)
    {
      m_doc_serial_number = docSerialNumber;
      m_edit_item = new EditItem(docSerialNumber);
    }



    public RhinoDoc Doc
    {
      // Resolved on every access, so callers check for null when the document is gone, as
      // SetEditItem does.
      get { return RhinoDoc.FromRuntimeSerialNumber(m_doc_serial_number); }
    }

    public static EditItemCollection Get(uint docSerialNumber)
    {
      // Zero stands for no document and returns null without adding an entry.
      if (docSerialNumber == 0)
        return null;
      EditItemCollection collection;
      if (g_collection_dictionary.TryGetValue(docSerialNumber, out collection))
        return collection;
      collection = new EditItemCollection(docSerialNumber);
      g_collection_dictionary[docSerialNumber] = collection;
      return collection;
    }

    public static EditItemCollection GetReadCollection(uint docSerialNumber)
    {
      EditItemCollection collection;
      // Unlike Get, a missing entry yields null and nothing is created.
      g_read_collection_dictionary.TryGetValue(docSerialNumber, out collection);
      return collection;
    }

    public static void SetReadCollection(uint docSerialNumber, EditItemCollection collection)
    {
      if (docSerialNumber == 0)
        throw new ArgumentException("docSerialNumber can't be zero");
      // A null collection removes the entry, a non-null one adds or replaces it.
      if (null == collection && g_read_collection_dictionary.ContainsKey(docSerialNumber))
        g_read_collection_dictionary.Remove(docSerialNumber);
      else if (null != collection)
        g_read_collection_dictionary[docSerialNumber] = collection;
    }

    public EditItem RootItem => m_edit_item;
    public Guid TopLevelItem => m_uuid_ref_item;
    public Guid ItemId => m_uuid_ref_item;
    public Guid EditItemId => m_uuid_edit_ref_item;

    public EditItem EditItem
    {
      get
      {
        if (m_uuid_edit_ref_item == Guid.Empty)
          return null;
        return ItemFromUuid(m_uuid_edit_ref_item);
      }
    }

    public Point3d InsertionPoint { get; set; }
    public bool ModelPreparedForEdit { get; set; }


    public EditItem ItemFromUuid(Guid id)
    {
      if (id == Guid.Empty)
        return null;
      return ItemFromUuid(id, m_edit_item);
    }
    /// <summary>
    /// Depth-first search that checks the node before its children; the lazy Select stops at the
    /// first non-null match, so earlier children win.
    /// </summary>
    public EditItem ItemFromUuid(Guid id, EditItem item)
    {
      if (item.Id == id)
        return item;
      var children = item.Children.Select(child => ItemFromUuid(id, child));
      return children.FirstOrDefault(found => null != found);
    }

    public EditItem ItemFromIRefUuid(Guid id)
    {
      if (id == Guid.Empty)
        return null;
      return ItemFromIRefUuid(id, m_edit_item);
    }
    /// <summary>
    /// Same walk as ItemFromUuid but matches ReferenceId; the public overload rejects Guid.Empty so
    /// an empty id never matches an item.
    /// </summary>
    static EditItem ItemFromIRefUuid(Guid id, EditItem item)
    {
      if (item.ReferenceId == id)
        return item;
      var children = item.Children.Select(child => ItemFromIRefUuid(id, child));
      return children.FirstOrDefault(found => null != found);
    }



    /// <summary>
    /// Ends the old item's in-place edit, resolves the new one, optionally starts editing it, and
    /// returns the resulting edited id through selectedItem.
    /// </summary>
    public SetEditItemReturnCode SetEditItem(Guid uuid, bool queitly, bool startEdit, Control parent, out Guid selectedItem)
    {
      var newItem = ItemFromUuid(uuid);
      selectedItem = m_uuid_edit_ref_item;
      // Nothing to do when the item is already selected, or when the id is unknown and nothing is
      // being edited.
      if (uuid == m_uuid_edit_ref_item || (null == newItem && m_uuid_edit_ref_item == Guid.Empty))
        return SetEditItemReturnCode.Success; // more or less nothing to do
      SetEditItemReturnCode outgoingEditReturnCode = SetEditItemReturnCode.Success;

      var modified = false;

      var doc = Doc;

      // Empty when uuid is not in the tree, which makes the lookup by reference id further down
      // return null.
      Guid newRefId = newItem == null ? Guid.Empty : newItem.ReferenceId;
      var highLevelOldItem = ItemFromUuid(m_uuid_edit_ref_item);
      var highLevelOldReferenceId = highLevelOldItem == null ? Guid.Empty : highLevelOldItem.ReferenceId;

      var editor = Editor.Get(m_doc_serial_number);
      // Pending work exists when the editor reports changes or the insertion point has moved off
      // the origin.
      if(editor != null && (editor.Modified || InsertionPoint != Point3d.Origin))
      {
        // Changes are applied only when both the reference and its parent are uniformly scaled;
        // otherwise the in-place edit is cancelled.
        var uniformScale = highLevelOldItem != null &&
                           highLevelOldItem.ReferenceIsUniformScale &&
                           highLevelOldItem.ReferenceParentIsUniformScale;
        if (uniformScale)
        {
          if (editor.ApplyInPlaceEditItemChanges(false) == Result.Success)
          {
            modified = true;
            if (null != doc)
            {
              doc.Views.Redraw();
              var instanceObject = doc.Objects.Find(highLevelOldItem.ReferenceId) as InstanceObject;
              if (null != instanceObject && null != instanceObject.InstanceDefinition)
              {
                var newList = highLevelOldItem;
                newList.RebuildNestedRefList(instanceObject.InstanceDefinition);
                if (highLevelOldItem.NestedIRefsDifferent(newList))
                {
                  highLevelOldItem.ModifyNestedIRefsList(newList);
                  outgoingEditReturnCode = SetEditItemReturnCode.ChangedPrviousNestedListUpdated;
                }
              }
            }
          }
        }
        else if (editor.CancelInPlaceEditItem(true, queitly) == Result.Success)
          modified = true;
      }
      else if(null != editor && editor.CancelInPlaceEditItem(true, queitly) == Result.Success)
      {
        modified = true;
      }

      var newEditRefId = m_uuid_edit_ref_item;


      // First try the item whose reference id matches the new item's, which may be the new item
      // itself.
      var parentItem = ItemFromIRefUuid(newRefId);

      // Fallback chain: editor remap of the reference id, remap of the item id, then the
      // previously edited item or its old reference, then a remap of that reference.
      if (null == parentItem && uuid != Guid.Empty)// for closed block nesting 
      {
        var remap = editor != null ? editor.GetTopRemap(newRefId) : null;// Rhino apparently switches new top level block selections to the remaped UUID
        if (null != remap)
          parentItem = ItemFromIRefUuid(remap.Remap);

        // Sometimes Rhino ungroups and selects the geometry that's left behind
        // In doing so all object geometry is withrawn, effectively deleting the data
        if (null == parentItem && editor != null)
        {
          remap = editor.GetTopRemap(uuid);
          if (null != remap)
            parentItem = ItemFromUuid(remap.Remap);
        }

        if(null == parentItem)
        {
          parentItem = ItemFromUuid(newEditRefId) ?? ItemFromIRefUuid(highLevelOldReferenceId); // restore old selected item
          if (null == parentItem && editor != null)
          {
            remap = editor.GetTopRemap(highLevelOldReferenceId);
            if (null != remap)
              parentItem = ItemFromIRefUuid(remap.Remap);
          }
        }
      }
      // With no match, the raw uuid is stored and the branch below then replaces it.
      m_uuid_edit_ref_item = parentItem != null ? parentItem.Id : uuid;

      var confirm = false;

      // A non-empty selection that resolves to nothing is treated as deleted, and editing falls
      // back to the root.
      if(null == parentItem && uuid != Guid.Empty)
      {
        m_uuid_edit_ref_item = RootItem.Id;

        // The new selection is not a part of BlockModel, it's been deleted.
        // Open the top level BlockEdit item instead.

        if (startEdit && RootItem.Edit(ref confirm) )
          modified = true;
        outgoingEditReturnCode = SetEditItemReturnCode.SelectedItemWasDeleted;
      }
      else
      {
        if (null != parentItem && startEdit && parentItem.Edit(ref confirm))
          modified = true;

        // confirm can only become true through parentItem.Edit, so short-circuiting keeps
        // EditLinked from running on a null parentItem.
        if (confirm && parentItem.EditLinked(true, out bool _) && null != newItem && newItem.DestroySourceArchive())
          outgoingEditReturnCode = SetEditItemReturnCode.ChangedFromLinkedToEmbedded;
      }

      if (modified && null != doc)
        doc.Views.Redraw();

      // May differ from uuid, for example the root id after a deleted selection.
      selectedItem = m_uuid_edit_ref_item;

      return outgoingEditReturnCode;
    }

    /// <summary>
    /// The document serial number is not copied, so the target stays bound to its own document.
    /// </summary>
    public void CopyFrom(EditItemCollection source)
    {
      InsertionPoint = source.InsertionPoint;
      ModelPreparedForEdit = source.ModelPreparedForEdit;
      NextRuntimeObjectSerialNumber = source.NextRuntimeObjectSerialNumber;
      m_undo_record_serial_number = source.m_undo_record_serial_number;
      m_uuid_edit_ref_item = source.m_uuid_edit_ref_item;
      m_uuid_ref_item = source.m_uuid_ref_item;
      m_edit_item.CopyFrom(source.m_edit_item);
    }

    public void TagTopLevelInstanceRef( InstanceObject topLevelObject)
    {
      if( null == topLevelObject)
        return;
      // Existing user data is re-flagged as selected, unlocked and not temporary; otherwise new
      // data is attached.
      var data = BlockEditUserData.Get(topLevelObject);
      if (null != data)
      {
        data.SelectedIRef = true;
        data.LockedObject = false;
        data.TempObject = false;
      }
      else
        BlockEditUserData.Attach(topLevelObject, true, false, false, false);
    }

    /// <summary>
    /// m_edit_item is readonly and created in the constructor, so the store holds exactly one
    /// top-level item, at index 0.
    /// </summary>
    public int Count => m_edit_item == null ? 0 : 1;

    public ITreeItem this[int index]
    {
      get { return index == 0 ? m_edit_item : null; }
    }

    public bool WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions fileWriteOptions)
    {
      // Chunk version 1.0; the field order below must match ReadDocument exactly.
      if (!archive.BeginWrite3dmChunk(BlockEditChunkId, 1, 0))
        return false;
      bool rc;
      try
      {
        var editor = Editor.Get(doc.RuntimeSerialNumber);
        // Records whether an in-place edit was running when saved; ReadDocument uses it to decide
        // whether to hand the data to the editor.
        archive.WriteBool(editor != null && editor.InPlaceEditIsRunning);
        archive.WriteBool(ModelPreparedForEdit);
        archive.WriteGuid(m_uuid_edit_ref_item);
        archive.WritePoint3d(InsertionPoint);
        archive.WriteUInt(m_undo_record_serial_number);
        archive.WriteUInt(NextRuntimeObjectSerialNumber);
        // Saved in the slot that ReadDocument reads into m_uuid_ref_item.
        archive.WriteGuid(RootItem.Id);
        rc = RootItem.WriteDocument(doc, archive, fileWriteOptions);
      }
      catch (Exception)
      {
        // Any failure yields false, but the chunk is still closed so the archive stays balanced.
        rc = false;
      }
      if (!archive.EndWrite3dmChunk())
        rc = false;

      return rc;
    }

    public bool ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions fileReadOptions)
    {
      // Only major version 1 is parsed; any other version skips straight to EndRead3dmChunk and
      // returns true if that succeeds.
      if (!archive.BeginRead3dmChunk(BlockEditChunkId, out var major, out var minor))
        return false;
      bool editorIsRunning = true;
      if (major == 1 && minor >= 0)
      {
        try
        {
          var editorWasRunning = archive.ReadBool();
          // Reads into a fresh collection rather than this instance, so the live state is
          // untouched.
          var collection = new EditItemCollection(doc.RuntimeSerialNumber);
          collection.ModelPreparedForEdit = archive.ReadBool();
          collection.m_uuid_edit_ref_item = archive.ReadGuid();
          collection.InsertionPoint = archive.ReadPoint3d();
          collection.m_undo_record_serial_number = archive.ReadUInt();
          collection.NextRuntimeObjectSerialNumber = archive.ReadUInt();
          collection.m_uuid_ref_item = archive.ReadGuid();
          // The result of reading the item tree becomes the method's return value.
          editorIsRunning = collection.m_edit_item.ReadDocument(doc, archive, fileReadOptions);
            
          var editor = Editor.TryGet(doc);
          var docEditor = Editor.Get(doc.RuntimeSerialNumber);

          // Only when opening a file, with a good read and an edit that was running at save, is
          // the read collection given to the document's editor.
          if (editorIsRunning && fileReadOptions.OpenMode && editorWasRunning)
            docEditor.ReadCollection = collection;

          // On a non-open read with no editor already found for the document, the editor entry is
          // removed and any stored read collection is cleared.
          if(!fileReadOptions.OpenMode && null == editor)
          {
            Editor.RemoveEditor(doc.RuntimeSerialNumber);
            SetReadCollection(doc.RuntimeSerialNumber, null);
          }
        }
        catch (Exception)
        {
          editorIsRunning = false;
        }
      }

      // Passing true suppresses the warning for unread chunk bytes; a failed close still makes the
      // result false.
      if (!archive.EndRead3dmChunk(true))
        editorIsRunning = false;

      return editorIsRunning;
    }
  }
}
