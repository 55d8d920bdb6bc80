/*
 * Represents one block instance in a tree of nested block references shown in an Eto tree panel,
 * and also acts as the tree store of its own children. Each item keeps the ids of its instance
 * object, definition and parent, the uniform-scale and link-style flags of itself and its parent,
 * and its own and parent transforms. These values pick the icon, decide whether Edit may start an
 * in-place edit, and are handed to the Editor's ProcessIObj when children are rebuilt from a
 * definition's nested instances. Items can be deep-copied, compared by child reference ids, and
 * stored in a 3dm archive as nested chunks.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.DocObjects;
using Rhino.Collections;

using Rhino.FileIO;

using Eto.Drawing;
using Eto.Forms;
using Rhino.UI;
#pragma warning disable 1591

namespace BlockEdit
{
    /// <summary>
    /// Object held by tree panel control
    /// </summary>
    class EditItem : ITreeItem, IImageListItem, ITreeStore
    {
        #region private members

        /// <summary>
        /// Chunk type codes that frame an item in the archive. WriteDocument and ReadDocument must
        /// use the same values, and the reader also stops when it meets TCODE_END_OF_FILE.
        /// </summary>
        private const uint TCODE_SCH_ITEM_COMMON_CHUNK = 1073774592;
        private const uint TCODE_SCH_ITEM_COMMON_CHUNK_ITEMS = 268435456;
        private const uint TCODE_SCH_ITEM_COMMON_CHUNK_ITEM = 536870912;
        private const uint TCODE_SCH_ITEM_COMMON_CHUNK_ITEM_END = uint.MaxValue;
        private const uint TCODE_END_OF_FILE = 32767;
        /// <summary>
        /// Written as the outer chunk's minor version. ReadDocument uses the minor number to decide
        /// which trailing flag pairs are present, so raise it whenever fields are appended.
        /// </summary>
        private const int ArchiveVersion = 2;

        /// <summary>
        /// Invalid is last, so its integer value equals the number of real images and sets the size
        /// of the cache array; add new ids before it.
        /// </summary>
        public enum ImageId
        {
            HasNestedListExpanded = 0,
            HasNestedCollapsed,
            NonUniformScale,
            SingleInstance,
            LinkedExpanded,
            LinkedCollapsed,
            Linked,
            LinkedAndEmbedExpanded,
            LinkedAndEmbedCollapsed,
            LinkedAndEmbed,

            Invalid,
        };

        /// <summary>
        /// Per-item lazy icon cache, filled by GetImage on first request.
        /// </summary>
        private readonly Image[] m_image_list = new Image[(int)ImageId.Invalid];

        /// <summary>
        /// Helper function to load an individual image list entry
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private Image GetImage(ImageId id)
        {
            // Invalid has no slot in the cache, so it returns null instead of indexing past the
            // end of the array.
            if (ImageId.Invalid == id)
                return null;

            Image img = m_image_list[(int)id];
            if (null != img)
                return img;

            // Each embedded resource is loaded once; later calls return the cached entry checked
            // above.
            switch (id)
            {
                case ImageId.HasNestedListExpanded:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.HasNestedListExpanded.png");
                    break;
                case ImageId.HasNestedCollapsed:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.HasNestedCollapsed.png");
                    break;
                case ImageId.NonUniformScale:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.NonUniformScale.png");
                    break;
                case ImageId.SingleInstance:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.SingleInstance.png");
                    break;
                case ImageId.LinkedExpanded:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.LinkedExpanded.png");
                    break;
                case ImageId.LinkedCollapsed:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.LinkedCollapsed.png");
                    break;
                case ImageId.Linked:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.Linked.png");
                    break;

                case ImageId.LinkedAndEmbedExpanded:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.LinkedAndEmbedExpanded.png");
                    break;
                case ImageId.LinkedAndEmbedCollapsed:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.LinkedAndEmbedCollapsed.png");
                    break;
                case ImageId.LinkedAndEmbed:
                    m_image_list[(int)id] = BlockEditPlugIn.GetImage("BlockEdit.resources.LinkedAndEmbed.png");
                    break;
            }

            return m_image_list[(int)id];
        }

        private List<EditItem> m_child_items = new List<EditItem>();

        public EditItem(uint docSerialNumber)
        {
            DocSerialNumber = docSerialNumber;
            // New items start expanded, so a fresh item that has children shows an expanded icon.
            Expanded = true;

            Construct();
        }

        /// <summary>
        /// Construct assigns defaults and a new Id, then CopyFrom overwrites them, Id included, so
        /// the copy shares the source's Id. Expanded is not set here and keeps its default of
        /// false.
        /// </summary>
        public EditItem(EditItem source)
        {
            DocSerialNumber = source.DocSerialNumber;
            Construct();
            CopyFrom(source);
        }

        /// <summary>
        /// Defaults describe an unlinked, uniformly scaled, top-level item with identity
        /// transforms; only Id gets a new Guid, and the parent and definition ids stay empty.
        /// </summary>
        private void Construct()
        {
            Id = Guid.NewGuid();
            ParentId = Guid.Empty;

            DefinitionId = Guid.Empty;
            ReferenceParentId = Guid.Empty;
            DefinitionParentId = Guid.Empty;

            ReferenceIsUniformScale = true;
            LinkStyleAllowsUpdating = true;
            LinkedAndEmbedded = false;

            ParentLinkedAndEmbedded = false;
            ReferenceParentIsUniformScale = true;
            ParentLinkStyleAllowsUpdating = true;

            XForm = Rhino.Geometry.Transform.Identity;
            XFormParent = Rhino.Geometry.Transform.Identity;
        }
        #endregion

        #region Interface functions

        public string Text
        {
            get
            {
                // When no definition name is known, the getter falls back to a localized label.
                return string.IsNullOrWhiteSpace(DefinitionName)
                    ? LOC.STR("UnNamed block reference", this)
                    : DefinitionName;
            }
            set
            {
                // The setter renames the instance definition in the document. A blank or unchanged
                // name, a closed document, a missing definition or a failed Modify call each leave
                // DefinitionName as it was.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                // Trimming comes before the comparison, so "Door " set on an item named "Door"
                // counts as unchanged.
                value = value.Trim();
                if (value.Equals(DefinitionName, StringComparison.Ordinal))
                    return;

                RhinoDoc doc = Doc;
                if (null == doc)
                    return;

                InstanceDefinition idef = doc.InstanceDefinitions.Find(DefinitionId, true);
                if (null == idef)
                    return;

                if (!doc.InstanceDefinitions.Modify(idef, value, idef.Description, false))
                    return;

                // The cached name changes only after the document accepts the rename, so the two
                // stay in step.
                DefinitionName = value;
            }
        }

        /// <summary>
        /// The tree key is the item Id as text, so items that share an Id, such as copies, also
        /// share a key.
        /// </summary>
        public string Key => Id.ToString();

        public Image Image
        {
            get
            {
                // Example: an item that is expanded, has two children, is uniformly scaled and is
                // unlinked gets HasNestedListExpanded. The same item with its own link style
                // blocking updates and LinkedAndEmbedded false gets LinkedExpanded.
                bool bHasValidInstance = Expanded && (Children.Count > 0);
                ImageId id = bHasValidInstance ? ImageId.HasNestedListExpanded : ImageId.SingleInstance;

                // Non-uniform scale on the item or its parent takes priority over link status when
                // choosing the icon.
                if (!ReferenceIsUniformScale || !ReferenceParentIsUniformScale)
                    id = ImageId.NonUniformScale;
                else if (!LinkStyleAllowsUpdating || !ParentLinkStyleAllowsUpdating)
                {
                    if (LinkedAndEmbedded)
                        id = bHasValidInstance ? ImageId.LinkedAndEmbedExpanded : ImageId.LinkedAndEmbed;
                    else
                        id = bHasValidInstance ? ImageId.LinkedExpanded : ImageId.Linked;
                }

                return GetImage(id);
            }
        }

        /// <summary>
        /// Count and Expandable read m_child_items directly, so they change as soon as children are
        /// rebuilt.
        /// </summary>
        public int Count { get { return m_child_items.Count; } }

        public ITreeItem this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index >= 0 && index < m_child_items.Count)
                    return m_child_items[index];
                return null;
            }
        }

        public bool Expanded { get; set; }

        public bool Expandable { get { return Count > 0; } }

        public ITreeItem Parent { get; set; }

        #endregion

        #region Custom members

        /// <summary>
        /// Stores the the serial number of the RhinoDoc in which this item's
        /// rhino object was found (via rhino object id)
        /// </summary>
        public uint DocSerialNumber { get; private set; }

        /// <summary>
        /// The document is looked up on every access and is null once it is closed; most methods
        /// below treat that as failure.
        /// </summary>
        public RhinoDoc Doc => RhinoDoc.FromRuntimeSerialNumber(DocSerialNumber);

        public string DefinitionName { get; set; }

        /// <summary>
        /// "EditItem UUID"
        /// </summary>
        public Guid Id { get; protected set; }

        /// <summary>
        /// Rhino object id of the parent's reference object
        /// </summary>
        public Guid ParentId { get; set; }

        /// <summary>
        /// Rhino object id of this item's reference object
        /// </summary>
        public Guid ReferenceId { get; set; }

        /// <summary>
        /// True when uniform scaling matrix applied to ReferenceId
        /// </summary>
        public bool ReferenceIsUniformScale { get; set; }

        /// <summary>
        /// True when uniform scaling matrix applied to ReferenceParentId
        /// </summary>
        public bool ReferenceParentIsUniformScale { get; set; }

        /// <summary>
        /// True if this item's LinkStyle permits updating
        /// </summary>
        public bool LinkStyleAllowsUpdating { get; set; }

        /// <summary>
        /// True if this item's parent LinkStyle permits updating
        /// </summary>
        public bool ParentLinkStyleAllowsUpdating { get; set; }

        /// <summary>
        /// True if this item's LinkStyle InstanceDefinitionUpdateType.LinkedAndEmbed
        /// </summary>
        public bool LinkedAndEmbedded { get; set; }

        /// <summary>
        /// True if this item's parent LinkStyle InstanceDefinitionUpdateType.LinkedAndEmbed
        /// </summary>
        public bool ParentLinkedAndEmbedded { get; set; }

        /// <summary>
        /// Rhino object id of the instance definition
        /// </summary>
        public Guid DefinitionId { get; set; }

        /// <summary>
        /// Rhino object id of this item's parent's reference object
        /// </summary>
        public Guid ReferenceParentId { get; set; }

        /// <summary>
        /// Rhino object id of this item's parent's instance definition
        /// </summary>
        public Guid DefinitionParentId { get; set; }

        /// <summary>
        /// This item's transform matrix
        /// </summary>
        public Rhino.Geometry.Transform XForm { get; set; }

        /// <summary>
        /// This item's parent's transform matrix
        /// </summary>
        public Rhino.Geometry.Transform XFormParent { get; set; }

        /// <summary>
        /// Get a list of child/nested items
        /// </summary>
        public List<EditItem> Children => m_child_items;

        /// <summary>
        /// Get this item's final transform matrix
        /// </summary>
        public Rhino.Geometry.Transform DuplicateTransform => XFormParent * XForm;

        #endregion

        #region members
        /// <summary>
        /// Make this item a deep copy of the source
        /// </summary>
        /// <param name="source"></param>
        public void CopyFrom(EditItem source)
        {
            // Every stored field is copied, Id included, but DocSerialNumber, Expanded and Parent
            // are not.
            DefinitionName = source.DefinitionName;
            Id = source.Id;
            ParentId = source.ParentId;
            ReferenceId = source.ReferenceId;
            ReferenceIsUniformScale = source.ReferenceIsUniformScale;
            ReferenceParentIsUniformScale = source.ReferenceParentIsUniformScale;

            LinkStyleAllowsUpdating = source.LinkStyleAllowsUpdating;
            ParentLinkStyleAllowsUpdating = source.ParentLinkStyleAllowsUpdating;
            LinkedAndEmbedded = source.LinkedAndEmbedded;
            ParentLinkedAndEmbedded = source.ParentLinkedAndEmbedded;

            DefinitionId = source.DefinitionId;
            ReferenceParentId = source.ReferenceParentId;
            DefinitionParentId = source.DefinitionParentId;
            XForm = source.XForm;
            XFormParent = source.XFormParent;

            // destroy my current child list
            m_child_items.Clear();
            // Children are rebuilt recursively, so the copy shares no EditItem objects with the
            // source; each child copy takes the source's document serial number.
            foreach (EditItem child in source.m_child_items)
            {
                EditItem copy = new EditItem(source.DocSerialNumber);
                copy.CopyFrom(child);
                m_child_items.Add(copy);
            }
        }

        /// <summary>
        /// Get the RhinoObjects of this in-block item
        /// </summary>
        /// <param name="itemObjectsOut"></param>
        /// <returns></returns>
        public bool GetIDefObjects(ref List<RhinoObject> itemObjectsOut)
        {
            // A missing document or definition returns false and leaves the caller's list
            // untouched.
            RhinoDoc doc = Doc;
            if (null == doc)
                return false;

            InstanceDefinition idef = doc.InstanceDefinitions.Find(DefinitionId, true);
            if (null == idef)
                return false;

            // Objects are appended rather than replacing the list, and the result is true only if
            // the definition added at least one. Example: a list holding 3 objects plus a
            // definition with 2 objects gives 5 and returns true.
            int count0 = itemObjectsOut.Count;
            RhinoObject[] objs = idef.GetObjects();
            if (null != objs && objs.Length > 0)
                itemObjectsOut.AddRange(objs);

            return (itemObjectsOut.Count > count0);
        }

        /// <summary>
        /// Find an item with reference ID that matches
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public EditItem FindRefItem(Guid id)
        {
            // Searches descendants depth-first in child order, and the first match wins; this
            // item's own ReferenceId is never compared.
            foreach (EditItem child in Children)
            {
                if (child.ReferenceId == id)
                    return child;
                EditItem ei = child.FindRefItem(id);
                if (null != ei)
                    return ei;
            }
            return null;
        }

        /// <summary>
        /// Build my item list
        /// </summary>
        /// <returns>
        /// &lt;0 : error
        ///  0 : no objects
        /// &gt;0 : count in list
        /// </returns>
        public int RebuildNestedRefList()
        {
            // Children are cleared before any check, so every error return leaves the list empty.
            Children.Clear();

            RhinoDoc doc = Doc;
            // Negative codes say which lookup failed: -1 means no document, -2 means ReferenceId
            // is not an instance object, and -3 means the instance has no definition.
            if (null == doc)
                return -1;

            InstanceObject iobj = doc.Objects.Find(ReferenceId) as InstanceObject;
            if (null == iobj)
                return -2;

            InstanceDefinition idef = iobj.InstanceDefinition;
            if (null == idef)
                return -3;

            return RebuildNestedRefList(idef);
        }

        /// <summary>
        /// Build my item list
        /// </summary>
        /// <returns>
        /// 0 : no objects
        /// &gt;0 : count in list
        /// </returns>
        public int RebuildNestedRefList(InstanceDefinition definition)
        {
            // When the definition or the editor is missing, this returns 0 without clearing
            // Children.
            if (null == definition)
                return 0;

            Editor editor = Editor.Get(DocSerialNumber);
            if (null == editor)
                return 0;

            Children.Clear();

            RhinoObject[] objs = definition.GetObjects();
            // Only nested instance objects become children; any other object in the definition is
            // skipped.
            foreach (RhinoObject obj in objs)
            {
                if (null == obj)
                    continue;

                InstanceObject iobj = obj as InstanceObject;
                if (null == iobj)
                    continue;

                // Each nested instance receives this item's accumulated state. The scale and link
                // flags are true only if both this item and its parent have them, and the
                // transform is the parent transform times this item's, the same product that
                // DuplicateTransform gives. ProcessIObj appends the results to m_child_items.
                editor.ProcessIObj(this.Id, this.ReferenceId, this.DefinitionId,
                    this.ReferenceIsUniformScale && this.ReferenceParentIsUniformScale,
                    this.LinkStyleAllowsUpdating && this.ParentLinkStyleAllowsUpdating, 
                    this.ParentLinkedAndEmbedded,
                    this.XFormParent * this.XForm, iobj, ref m_child_items);
            }
            // The count is whatever ProcessIObj added during the loop.
            return Children.Count;
        }

        public bool Edit(ref bool needToEditLinkedBlock)
        {
            // Starts in-place editing of this item inside its parent, after checking the scale and
            // link flags of the item and of its parent.
            RhinoDoc doc = Doc;
            if (null == doc)
                return false;

            Editor editor = Editor.Get(DocSerialNumber);
            if (null == editor)
                return false;

            // An empty ParentId marks a top-level item, so the collection's root item stands in as
            // its parent.
            EditItem parent = (ParentId == Guid.Empty) ? editor.Collection.RootItem : editor.Collection.ItemFromUuid(ParentId);
            if (null == parent)
                return false;

            // The checks run in order and each failure overwrites prompt, so the last failing
            // reason is the one shown. Example: an item that is both non-uniformly scaled and
            // linked reports the linked message and sets needToEditLinkedBlock.
            bool editable = true;
            string prompt = string.Empty;
            if(!ReferenceIsUniformScale)
            {
                editable = false;
                prompt = String.Format(LOC.STR("Unable to edit non-uniformly scaled block instance \"{0}\""), DefinitionName);
            }
            if (!LinkStyleAllowsUpdating)
            {
                editable = false;
                prompt = String.Format(LOC.STR("Unable to edit linked block instance \"{0}\""), DefinitionName);
                // Only this item's own link style sets the flag. It is never reset to false here,
                // so callers must initialise it.
                needToEditLinkedBlock = true;
            }


            // This check uses this item's parent flag and both flags stored on the parent item, so
            // a restriction one or two levels up also blocks editing.
            if (!ReferenceParentIsUniformScale || !parent.ReferenceIsUniformScale || !parent.ReferenceParentIsUniformScale)
            {
                editable = false;
                prompt = String.Format(LOC.STR("Unable to edit non-uniformly scaled block instance \"{0}\"" +
                    ", the parent is not scaled uniformially"), DefinitionName);
            }
            if (!ParentLinkStyleAllowsUpdating || !parent.LinkStyleAllowsUpdating || !parent.ParentLinkStyleAllowsUpdating)
            {
                editable = false;
                prompt = String.Format(LOC.STR("Unable to edit linked block instance \"{0}\"" +
                    ", the parent is a linked block"), DefinitionName);
            }

            // Temporary instance objects are created only when every check passed.
            if (editable)
            {
                prompt = String.Format(LOC.STR("Block Editing part \"{0}\""), DefinitionName);
                editor.CreateTempInstanceObjects(parent, this);
            }

            if (!string.IsNullOrEmpty(prompt))
            {
                RhinoApp.WriteLine(prompt);
                RhinoApp.SetCommandPrompt(prompt + LOC.STR("  Command"));
            }

            // Model preparation and the Modified reset happen even when the item is not editable,
            // and the method still returns true. False means only that the document, the editor or
            // the parent could not be found.
            editor.PrepareModelForInPlaceEdit();
            editor.Modified = false;
            return true;
        }

        public bool DestroySourceArchive()
        {
            // Removes the source archive from this item's definition through the document's
            // instance definition table.
            RhinoDoc doc = Doc;
            if (null == doc)
                return false;

            InstanceObject iobj = doc.Objects.Find(ReferenceId) as InstanceObject;
            if (null == iobj)
                return false;

            InstanceDefinition idef = iobj.InstanceDefinition;
            // Only linked-and-embedded definitions can be converted; any other update type returns
            // false before an undo record is opened.
            if (null == idef || idef.UpdateType != InstanceDefinitionUpdateType.LinkedAndEmbedded)
                return false;

            // The conversion is wrapped in a single undo record, which is closed only when a
            // nonzero serial number came back.
            uint undo_sn = doc.BeginUndoRecord(LOC.STR("BlockEdit - Convert linked and embedded block to embedded block", this));
            bool rc = doc.InstanceDefinitions.DestroySourceArchive(idef, false);
            if (rc)
            {
                // On success the item counts as an updatable, non-linked block, and only its
                // direct children, not deeper descendants, have the parent link restriction
                // cleared.
                this.LinkedAndEmbedded = false;
                this.LinkStyleAllowsUpdating = true;
                foreach (EditItem child in Children)
                    child.ParentLinkStyleAllowsUpdating = true;
            }

            if (undo_sn > 0)
                doc.EndUndoRecord(undo_sn);

            return rc;
        }

        public bool EditLinked(bool bPromptToUpdate, out bool editEmbeddedBlock)
        {
            // The output starts as false, so every early return leaves it cleared.
            editEmbeddedBlock = false;

            RhinoDoc doc = Doc;
            // Only items whose link style blocks updating are edited externally; an updatable item
            // returns false at once.
            if (null == doc || LinkStyleAllowsUpdating)
                return false;

            InstanceObject iobj = doc.Objects.Find(ReferenceId) as InstanceObject;
            if (null == iobj)
                return false;

            InstanceDefinition idef = iobj.InstanceDefinition;
            bool rc = false;
            
            // External editing is offered only when the source archive is a Rhino file; otherwise
            // a message is shown if prompting is on.
            if( Editor.SourceArchiveIsRhinoFile(iobj.InstanceDefinition))
            {
                ShowMessageResult result = ShowMessageResult.Cancel;
                if (null != idef && idef.UpdateType == InstanceDefinitionUpdateType.LinkedAndEmbedded)
                {
                    // For linked-and-embedded blocks the user chooses which copy to edit. Choosing
                    // the embedded copy returns true with editEmbeddedBlock set, so the caller can
                    // edit it in place.
                    if (BlockEdit.UI.EditLinkedAndEmbeddedForm.ShowForm(null, doc, idef, out bool editLinkedFile) != Rhino.Commands.Result.Success)
                        return false;
                    editEmbeddedBlock = !editLinkedFile;

                    if(editEmbeddedBlock)
                        return true;
                }
                else if (bPromptToUpdate)
                {
                    result = Dialogs.ShowMessage(
                        Rhino.UI.LOC.STR("Do you want to launch another copy of Rhino\n" +
                            "to edit the selected, linked block?"),
                        Rhino.UI.LOC.STR("Edit Linked Block"),
                        ShowMessageButton.YesNo, ShowMessageIcon.Question);
                }

                // Another copy of Rhino is launched only after a Yes answer.
                if (result == ShowMessageResult.Yes)
                {
                    string strPath;
                    Editor editor = Editor.Get(DocSerialNumber);
                    if (null != editor && editor.EditLinkedInstanceObject(idef, false, out strPath))
                    {
                        // If the external session changed the linked file, the block is refreshed
                        // from that path and Modified is cleared.
                        if (null != idef && editor.LastLinkedEditFileModified)
                        {
                            editor.RefreshLinkedBlock(idef, strPath, null);
                            editor.Modified = false;
                        }
                        // rc becomes true whenever the external edit ran, whether or not the file
                        // changed.
                        rc = true;
                    }
                }
            }
            else if (bPromptToUpdate)
            {
                Editor.CantExternalEditNon3DmFilesMessage();
            }

            return rc;
        }

        public bool NestedIRefsDifferent(EditItem other)
        {
            // Child ReferenceIds are compared without regard to order, and the check only confirms
            // that each of this item's ids appears in other. Example: [A, A] against [A, B] has
            // equal counts and every A is found, so the result is false.
            bool different = (Children.Count != other.Children.Count);
            for (int i = 0; !different && (Children.Count == other.Children.Count) && i < Children.Count; i++)
            {
                int j = 0;
                // A linear scan for each child, so the cost grows with the square of the child
                // count.
                while (j < other.Children.Count && Children[i].ReferenceId != other.Children[j].ReferenceId)
                    j++;
                different = (j >= other.Children.Count);
            }
            return different;
        }

        public bool ModifyNestedIRefsList(EditItem modify)
        {
            // Children are replaced only when both items share an Id. The copies are deep and use
            // this item's document serial number, and the return value reports whether the Ids
            // matched.
            if (this.Id == modify.Id)
            {
                Children.Clear();
                foreach (EditItem child in modify.Children)
                {
                    EditItem copy = new EditItem(DocSerialNumber);
                    copy.CopyFrom(child);
                    Children.Add(copy);
                }
            }

            return (this.Id == modify.Id);
        }

        /// <summary>
        /// Debugging function
        /// </summary>
        internal void DebugDump()
        {
            // Writes each definition name to the command line, indented by one tab per nesting
            // level.
            DebugDumpHelper(String.Empty);
        }

        private void DebugDumpHelper(string tabs)
        {
            RhinoApp.WriteLine(tabs + "Definition name: " + DefinitionName);
            foreach (EditItem ei in m_child_items)
                ei.DebugDumpHelper(tabs + "\t");
        }
        #endregion

        // IO code.
        public bool WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions fileWriteOptions)
        {
            // "Root" object for this item, contains all the other chunks.
            if (!archive.BeginWrite3dmChunk(TCODE_SCH_ITEM_COMMON_CHUNK, 1, EditItem.ArchiveVersion)) { return false; }

            // Inside the outer chunk the layout is: the fields, then a children chunk holding one
            // item chunk per child (each wrapping that child's own outer chunk), then an
            // end-marker chunk whose value is the child count, then the four link flags.
            // ReadDocument expects this exact order.
            bool rc = true;
            try
            {
                archive.WriteString(DefinitionName);
                archive.WriteGuid(Id);
                archive.WriteGuid(ParentId);
                archive.WriteGuid(ReferenceId);
                archive.WriteBool(ReferenceIsUniformScale);
                archive.WriteBool(ReferenceParentIsUniformScale);
                archive.WriteGuid(DefinitionId);
                archive.WriteGuid(ReferenceParentId);
                archive.WriteGuid(DefinitionParentId);
                archive.WriteTransform(XForm);
                archive.WriteTransform(XFormParent);
            }
            catch (Exception)
            {
                // A writer exception becomes a false result, but the outer chunk is still ended
                // below.
                rc = false;
            }

            // Write children chunk
            if (rc && archive.BeginWrite3dmChunk(TCODE_SCH_ITEM_COMMON_CHUNK_ITEMS, 1, 0))
            {
                // A failed child stops the loop, but the end marker is still written and the
                // children chunk is still ended.
                foreach (EditItem child in Children)
                {
                    rc = archive.BeginWrite3dmChunk(TCODE_SCH_ITEM_COMMON_CHUNK_ITEM, 1);
                    if (!rc)
                        break;
                    rc = child.WriteDocument(doc, archive, fileWriteOptions);
                    if (!archive.EndWrite3dmChunk())
                    {
                        rc = false;
                    }
                    if (!rc)
                        break;
                }
                // END mark for archive
                if (archive.BeginWrite3dmChunk(TCODE_SCH_ITEM_COMMON_CHUNK_ITEM_END, Children.Count))
                {
                    if (!archive.EndWrite3dmChunk())
                    {
                        rc = false;
                    }
                }
                else
                {
                    rc = false;
                }
                // END of children chunk
                if (!archive.EndWrite3dmChunk())
                {
                    rc = false;
                }
            }

            try
            {
                // The flags are written even if earlier steps failed. ReadDocument reads the first
                // pair only for minor version 1 or above and the second pair only for 2 or above.
                archive.WriteBool(LinkStyleAllowsUpdating);
                archive.WriteBool(ParentLinkStyleAllowsUpdating);
                archive.WriteBool(LinkedAndEmbedded);
                archive.WriteBool(ParentLinkedAndEmbedded);
            }
            catch (Exception)
            {
                rc = false;
            }

            // end write overall chunk
            if (!archive.EndWrite3dmChunk())
                return false;

            return rc;
        }

        public bool ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions fileReadOptions)
        {
            int major, minor;
            // Root object
            if (!archive.BeginRead3dmChunk(TCODE_SCH_ITEM_COMMON_CHUNK, out major, out minor))
                return false;

            // Any minor version under major 1 is accepted. A different major version skips the
            // body, but the chunk is still ended below.
            bool rc = (major == 1 && minor >= 0);
            if (rc)
            {
                try
                {
                    DefinitionName = archive.ReadString();
                    // Id is replaced by the stored value, discarding the one Construct generated.
                    Id = archive.ReadGuid();
                    ParentId = archive.ReadGuid();
                    ReferenceId = archive.ReadGuid();
                    ReferenceIsUniformScale = archive.ReadBool();
                    ReferenceParentIsUniformScale = archive.ReadBool();
                    DefinitionId = archive.ReadGuid();
                    ReferenceParentId = archive.ReadGuid();
                    DefinitionParentId = archive.ReadGuid();
                    XForm = archive.ReadTransform();
                    XFormParent = archive.ReadTransform();
                }
                catch (Exception)
                {
                    rc = false;
                }

                if (rc)
                {
                    int major1, minor1;
                    // Children
                    rc = archive.BeginRead3dmChunk(TCODE_SCH_ITEM_COMMON_CHUNK_ITEMS, out major1, out minor1);
                    if (rc)
                    {
                        bool readingChildren = true;
                        while (rc && readingChildren)
                        {
                            uint id; long len;
                            // Each child slot is read as a chunk header and dispatched on its type
                            // code; an unrecognised code is ignored and its chunk is ended below.
                            rc = archive.BeginRead3dmChunk(out id, out len);
                            if (rc)
                            {
                                switch (id)
                                {
                                    // Reaching the end-of-file code returns true at once.
                                    case TCODE_END_OF_FILE:
                                        return true;
                                    case TCODE_SCH_ITEM_COMMON_CHUNK_ITEM_END:
                                        readingChildren = false;
                                        break;
                                    case TCODE_SCH_ITEM_COMMON_CHUNK_ITEM:
                                        {
                                            // Children are appended rather than replacing existing
                                            // ones, so this should run on a fresh item. A child is
                                            // added even if its own read failed, and the loop then
                                            // stops.
                                            EditItem eitem = new EditItem(DocSerialNumber);
                                            rc = eitem.ReadDocument(doc, archive, fileReadOptions);
                                            m_child_items.Add(eitem);
                                        }
                                        break;
                                }
                            }
                            if (!archive.EndRead3dmChunk(true))
                                rc = false;
                        }
                        // Archives written with a lower minor number lack the trailing flags, so
                        // those flags keep Construct's defaults. Example: minor 1 reads the
                        // link-style pair and leaves LinkedAndEmbedded and ParentLinkedAndEmbedded
                        // false.
                        if (rc && minor >= 1)
                        {
                            try
                            {
                                LinkStyleAllowsUpdating = archive.ReadBool();
                                ParentLinkStyleAllowsUpdating = archive.ReadBool();
                            }
                            catch (Exception)
                            {
                                rc = false;
                            }
                        }
                        if (rc && minor >= 2)
                        {
                            try
                            {
                                LinkedAndEmbedded = archive.ReadBool();
                                ParentLinkedAndEmbedded = archive.ReadBool();
                            }
                            catch (Exception)
                            {
                                rc = false;
                            }
                        }

                        // Ends the children chunk opened above.
                        if (!archive.EndRead3dmChunk(true))
                            rc = false;
                    }
                }
            }

            // Always MUST call this
            if (!archive.EndRead3dmChunk(true))
                rc = false;

            // A false result does not undo fields already read, so the item may be partly filled.
            return rc;
        }
    }
}
