/*
 * Stores a parameter's geometry in the active Rhino document and loads it back, keyed by the
 * parameter's nickname. Every cached Rhino object carries a user string whose key is "Cache(name)"
 * and whose value is the item's data path and index, such as "{0;2}(3)". CurrentCacheAction
 * chooses bake when inputs are wired, and load when there are no sources. It chooses neither when
 * the cache is locked, unnamed or wired at both ends, and the menu handlers check it again before
 * calling WriteGeometryCache or ReadGeometryCache. Loading only fills m_loadedData; a solution
 * expiry then lets OnVolatileDataCollected merge that structure into the parameter's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using GH_IO;
using GH_IO.Serialization;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Cache objects as Rhino geometry.
    /// </summary>
    public class GH_GeometryCache : GH_Param<IGH_GeometricGoo>, IGH_PreviewObject
    {
        /// <summary>
        /// Backing store for Hidden, the preview flag this cache exposes through IGH_PreviewObject.
        /// </summary>
        private bool m_hidden;
        /// <summary>
        /// When true, loading builds goo that refers to the Rhino objects by Id; when false, it
        /// builds goo from the objects' geometry. It is toggled from the menu and saved with the
        /// file.
        /// </summary>
        private bool m_maintainReferences;
        /// <summary>
        /// Structure built by ReadGeometryCache. It is merged into the data during collection only
        /// while the collected data is empty, and it is dropped as soon as the parameter has
        /// sources.
        /// </summary>
        private GH_Structure<IGH_GeometricGoo> m_loadedData;

        /// <summary>
        /// Operations a cache can perform on the Rhino document.
        /// </summary>
        internal enum CacheAction : int
        {
            /// <summary>
            /// None means neither Bake nor Load is available; CurrentCacheAction decides which
            /// value applies.
            /// </summary>
            None = 0,
            Write = 1,
            Read = 2,
        }

        #region Properties+Methods

        /// <summary>
        /// Each implementation of GH_Param must provide a public contructor without any arguments.
        /// Category represents the primary category, subCategory the second.
        /// </summary>
        public GH_GeometryCache()
          : base(new GH_InstanceDescription("Geometry Cache", string.Empty, "Bake or Load geometry to and from the Rhino document", "Params", "Geometry"))
        {
        }
        /// <summary>
        /// Exposure determines where in the Toolbar a component should be displayed.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.septenary | GH_Exposure.dropdown;

        /// <summary>
        /// Unique identifier of this object type.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{F91778CA-2700-42fc-8EE6-74049A2292B5}");
        protected override Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Param_Cache_24x24;

        public override bool IconCapableUI { get { return false; } }

        /// <summary>
        /// This region overrides typical component functions.
        /// </summary>
        protected override IGH_GeometricGoo InstantiateT()
        {
            // Default instances are wrappers; OnVolatileDataCollected later swaps each wrapper for
            // the goo it holds.
            return new GH_GeometricGooWrapper();
        }
        protected override IGH_GeometricGoo PreferredCast(object data)
        {
            // Null input stays null rather than being handed to the converter.
            if (data == null) return null;

            // The choice of goo type is left entirely to GH_Convert; no wrapper is created here.
            IGH_GeometricGoo goo = GH_Convert.ToGeometricGoo(data);

            return goo;
        }

        public override void CreateAttributes()
        {
            // Attributes are built only once; later calls keep the existing attributes and the
            // current nickname.
            if (m_attributes != null) return;

            // A fresh cache starts without a name, so CurrentCacheAction reports None and no bake
            // or load can run until the user names it.
            NickName = string.Empty;
            m_attributes = new GH_GeometryCacheAttributes(this);
        }

        #endregion Properties+Methods

        public override string TypeName => "Geometry";

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // The editable name box sits at the top of the menu. Its Tag keeps the name as it was
            // when the menu opened, so Escape can restore it.
            var nameitem = new ToolStripTextBox(NickName);
            nameitem.KeyDown += Menu_NameItemKeyEvent;
            nameitem.TextChanged += Menu_NameItemTextChanged;
            nameitem.Text = NickName;
            nameitem.Tag = NickName;
            menu.Items.Add(nameitem);

            // The preview toggle is offered only when the cache sits at top level on the canvas.
            if (IsPreviewCapable && this.Attributes.IsTopLevel)
                Menu_AppendPreviewItem(menu);

            // The enable toggle is offered only for floating parameters, not for ones attached to
            // a component.
            bool enableable = false;
            if (Kind == GH_ParamKind.floating)
                enableable = true;
            if (enableable)
                Menu_AppendEnableItem(menu);

            Menu_AppendSeparator(menu);
            Menu_AppendRuntimeMessages(menu);

            Menu_AppendSeparator(menu);
            // Wire display, disconnect and data-tree options are left out for output parameters.
            if (Kind != GH_ParamKind.output)
            {
                Menu_AppendWireDisplay(menu);
                Menu_AppendDisconnectWires(menu);
                Menu_AppendSeparator(menu);
                Menu_AppendReverseParameter(menu);
                Menu_AppendFlattenParameter(menu);
                Menu_AppendGraftParameter(menu);
                Menu_AppendSeparator(menu);
            }

            Menu_AppendSeparator(menu);
            // Bake and Load are enabled only when CurrentCacheAction matches them, so at most one
            // of the two can be used at a time.
            ToolStripMenuItem writeItem = Menu_AppendItem(menu, "Bake Geometry", Menu_WriteGeometry, CurrentCacheAction == CacheAction.Write, false);
            ToolStripMenuItem readItem = Menu_AppendItem(menu, "Load Geometry", Menu_ReadGeometry, CurrentCacheAction == CacheAction.Read, false);
            writeItem.Font = GH_FontServer.NewFont(writeItem.Font.FontFamily, writeItem.Font.SizeInPoints, FontStyle.Bold);
            readItem.Font = GH_FontServer.NewFont(readItem.Font.FontFamily, readItem.Font.SizeInPoints, FontStyle.Bold);
            writeItem.ToolTipText = "Cache the geometry inside this object as Rhino geometry";
            readItem.ToolTipText = "Load all relevant geometry from the Rhino document";

            ToolStripMenuItem deleteItem = Menu_AppendItem(menu, "Delete Geometry", Menu_DeleteGeometry);
            // The item's check mark mirrors m_maintainReferences.
            ToolStripMenuItem refsItem = Menu_AppendItem(menu, "Maintain References", Menu_MaintainReferences, m_maintainReferences, false);
            deleteItem.ToolTipText = "Delete all objects in the Rhino document that are linked with this cache";

            Menu_AppendSeparator(menu);
            Menu_AppendObjectHelp(menu);

            return true;
        }
        private void Menu_NameItemKeyEvent(object sender, KeyEventArgs e)
        {
            try
            {
                var item = (ToolStripTextBox)sender;
                // Return keeps the typed name and Escape puts back the name saved in Tag. Both
                // hide the menu and expire the layout so the object resizes to the name.
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        NickName = item.Text;
                        OnObjectChanged(GH_ObjectEventType.NickNameAccepted);
                        item.Owner.Hide();

                        this.Attributes.GetTopLevel.ExpireLayout();
                        Instances.InvalidateCanvas();
                        break;
                    case Keys.Escape:
                        NickName = (string)item.Tag;
                        OnObjectChanged(GH_ObjectEventType.NickNameAccepted);
                        item.Owner.Hide();

                        this.Attributes.GetTopLevel.ExpireLayout();
                        Instances.InvalidateCanvas();
                        break;
                }
            }
            catch (Exception)
            {
                //ignored
            }
        }
        private void Menu_NameItemTextChanged(object sender, EventArgs e)
        {
            try
            {
                var item = (ToolStripTextBox)sender;

                // Every text change records its own undo step and applies the name at once, so the
                // nickname follows the box while typing. Return or Escape then only confirm or
                // revert.
                RecordUndoEvent("Name change", new GH_NickNameAction(this));
                NickName = item.Text;
                OnObjectChanged(GH_ObjectEventType.NickName);

                this.Attributes.GetTopLevel.ExpireLayout();
                Instances.InvalidateCanvas();
            }
            catch (Exception)
            {
                //ignored
            }
        }

        private void Menu_WriteGeometry(object sender, EventArgs e)
        {
            // The action is checked again before baking, because the state may have changed since
            // the menu was built.
            if (CurrentCacheAction != CacheAction.Write) return;

            WriteGeometryCache();
            Instances.RedrawAll();
        }
        private void Menu_ReadGeometry(object sender, EventArgs e)
        {
            if (CurrentCacheAction != CacheAction.Read) return;

            // Loading only fills m_loadedData; expiring the solution makes the parameter collect
            // again, and that is where the loaded structure enters the data.
            ReadGeometryCache();
            ExpireSolution(true);
        }
        private void Menu_DeleteGeometry(object sender, EventArgs e)
        {
            // Removes every Rhino object tagged with this cache's name.
            DestroyGeometryCaches();
            Instances.RedrawAll();
        }
        private void Menu_MaintainReferences(object sender, EventArgs e)
        {
            // The undo record is taken before the toggle, so undo restores the previous setting.
            RecordUndoEvent("Cache change");
            m_maintainReferences = !m_maintainReferences;
        }

        /// <summary>
        /// Gets or sets whether the preview of this cache is hidden.
        /// </summary>
        public bool Hidden
        {
            get => m_hidden;
            set => m_hidden = value;
        }

        /// <summary>
        /// Allow previews of course.
        /// </summary>
        public bool IsPreviewCapable => true;

        /// <summary>
        /// Forward preview method to base implementation.
        /// </summary>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        /// <summary>
        /// Mesh drawing provider.
        /// </summary>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Wire drawing provider.
        /// </summary>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }

        #region cache i/o

        /// <summary>
        /// Analyses the current component state to determine which operation should be carried out.
        /// </summary>
        internal CacheAction CurrentCacheAction
        {
            get
            {
                // The checks run in order, so a locked cache reports None even when it is named
                // and wired. For a named cache: two sources and no recipients give Write; no
                // sources give Read, however many recipients there are; one source and one
                // recipient give None.
                if (Locked) return CacheAction.None; // Locked!
                if (NickName.Length == 0) return CacheAction.None; // No name!
                if (SourceCount > 0 && Recipients.Count > 0) return CacheAction.None; // Both ends in use!
                if (Sources.Count > 0) return CacheAction.Write; // Writing
                return CacheAction.Read; // Reading
            }
        }

        /// <summary>
        /// The name is validated first; an invalid name stops collection with an error before
        /// loaded data is merged or wrappers are unwrapped.
        /// </summary>
        protected override void OnVolatileDataCollected()
        {
            if (NickName.Length == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply a unique name for this object");
                return;
            }

            if (NickName.Contains('?'))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Question marks (?) are not allowed in Geometry Cache names");
                return;
            }

            if (NickName.Contains('*'))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Asterisks (*) are not allowed in Geometry Cache names");
                return;
            }

            // Wired input takes precedence: any source discards the structure loaded earlier.
            if (SourceCount > 0) m_loadedData = null;
            // Loaded data is merged only into an empty collection, so after a load it fills the
            // outputs of a cache with no sources.
            if (m_loadedData != null && VolatileData.IsEmpty)
            {
                m_data.MergeStructure(m_loadedData);
            }

            // Replaces each wrapper with the goo it holds; other items, null items and null
            // branches are left as they are.
            for (int i = 0; i <= m_data.PathCount - 1; i++)
            {
                List<IGH_GeometricGoo> branch = m_data.Branches[i];
                if (branch == null) continue;
                for (int j = 0; j <= branch.Count - 1; j++)
                {
                    if (branch[j] == null) continue;

                    if (branch[j] is GH_GeometricGooWrapper)
                    {
                        var wrapper = (GH_GeometricGooWrapper)branch[j];
                        branch[j] = wrapper.InternalGoo;
                    }
                }
            }
        }

        /// <summary>
        /// Register all IDs.
        /// </summary>
        public override void RegisterRemoteIDs(GH_GuidTable id_list)
        {
            RegisterRemoteIDsUtil(id_list);
        }

        /// <summary>
        /// Key of the user string on every cached Rhino object; for the nickname "Walls" it is
        /// "Cache(Walls)". It is null when the cache has no name.
        /// </summary>
        private string CacheTag
        {
            get
            {
                if (NickName.Length == 0) return null;
                return string.Format("Cache({0})", NickName);
            }
        }
        /// <summary>
        /// Returns null instead of an empty array when there is no name, no active document or no
        /// tagged object, so callers only test for null.
        /// </summary>
        private RhinoObject[] CachedObjects()
        {
            string tag = CacheTag;
            if (string.IsNullOrEmpty(tag)) return null; // Invalid naming

            var doc = Instances.ActiveRhinoDoc;
            if (doc == null) return null; // No Rhino!

            // Looks for objects that carry the tag as a user-string key, with "*" standing for any
            // value.
            RhinoObject[] objects = doc.Objects.FindByUserString(tag, "*", false, false, true, ObjectType.None);
            if (objects == null) return null; // No objects at all, not likely.

            if (objects.Length == 0) return null; // Nothing found!
            return objects;
        }

        internal void DestroyGeometryCaches()
        {
            var doc = Instances.ActiveRhinoDoc;
            if (doc == null) return; // Nothing to do on.

            RhinoObject[] objects = CachedObjects();
            if (objects != null)
            {
                // All deletions share one Rhino undo record, so a single undo brings back the
                // whole cache.
                uint sn = doc.BeginUndoRecord("Delete Cache");
                foreach (var obj in objects)
                    doc.Objects.Delete(obj, true);
                doc.EndUndoRecord(sn);
            }
        }
        /// <summary>
        /// Brings the Rhino document in line with the current data inside one undo record. Existing
        /// tagged objects are indexed by their path string. Each data item then either replaces the
        /// matching object in place or is baked as a new tagged object, and tagged objects left
        /// unmatched are deleted at the end.
        /// </summary>
        public void WriteGeometryCache()
        {
            var doc = Instances.ActiveRhinoDoc;
            if (doc == null) return; // Nothing to do on.

            string tag = CacheTag;
            if (string.IsNullOrEmpty(tag)) return; // Invalid naming

            // Maps path strings such as "{0;1}(4)" to the existing Rhino object. An entry set to
            // null has been reused and must not be deleted.
            var cache = new SortedList<string, RhinoObject>();

            uint undo = doc.BeginUndoRecord("Update Cache");
            var objects = CachedObjects();
            if (objects != null)
            {
                foreach (var record in objects)
                {
                    string data = record.Attributes.GetUserString(tag);
                    // A second object with the same path value is left out of the map, so this run
                    // neither replaces nor deletes it.
                    if (cache.ContainsKey(data))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "A non-unique data index has been found: " + data);
                        continue;
                    }

                    cache.Add(data, record);
                }
            }

            for (int i = 0; i <= m_data.PathCount - 1; i++)
            {
                List<IGH_GeometricGoo> branch = m_data.Branches[i];
                for (int j = 0; j <= branch.Count - 1; j++)
                {
                    if (branch[j] == null) continue;
                    // The path string is the data path followed by the item index in parentheses,
                    // the same form ReadGeometryCache parses; item 4 of branch {0;1} gives
                    // "{0;1}(4)".
                    string path = string.Format("{0}({1})", m_data.Path(i), j);

                    if (cache.ContainsKey(path))
                    {
                        try
                        {
                            // A successful replace keeps the object and marks its entry null. A
                            // failed or throwing replace falls through, so a new object is baked
                            // and the old one is deleted in the final loop.
                            if (ReplaceGeometry(doc, cache[path], branch[j]))
                            {
                                cache[path] = null;
                                continue;
                            }
                        }
                        catch (Exception)
                        {
                            //ignored
                        }
                    }

                    // Items that cannot bake themselves are skipped and get no Rhino object.
                    if (!(branch[j] is IGH_BakeAwareData record)) continue;

                    var attributes = new ObjectAttributes();
                    // The new object's attributes carry the cache tag with the path as its value,
                    // which is what CachedObjects and ReadGeometryCache look for later.
                    attributes.SetUserString(tag, path);
                    record.BakeGeometry(doc, attributes, out _);
                }
            }

            // Any entry still set is an object whose path no longer exists or could not be
            // replaced, so it is removed.
            foreach (var record in cache.Values)
            {
                if (record == null) continue;
                doc.Objects.Delete(record, true);
            }

            doc.EndUndoRecord(undo);
        }

        /// <summary>
        /// Updates an existing Rhino object for one item. Listed Grasshopper value types replace
        /// the object's geometry in place, keeping its Id; rectangles go in as polylines and boxes
        /// as breps. An invalid or null value, or an unlisted type, falls back to baking with the
        /// old object's attributes, so the new object keeps the same cache tag, and then the old
        /// object is deleted. Returns false when neither a replace nor a bake took place.
        /// </summary>
        private bool ReplaceGeometry(RhinoDoc doc, RhinoObject obj, IGH_GeometricGoo geo)
        {
            // GH Geometry types
            if (geo is GH_Point)
            {
                var point = ((GH_Point)geo).Value;
                if (point.IsValid) return doc.Objects.Replace(obj.Id, point);
            }
            else if (geo is GH_Line)
            {
                var line = ((GH_Line)geo).Value;
                if (line.IsValid) return doc.Objects.Replace(obj.Id, line);
            }
            else if (geo is GH_Rectangle)
            {
                var rectangle = ((GH_Rectangle)geo).Value;
                if (rectangle.IsValid) return doc.Objects.Replace(obj.Id, rectangle.ToPolyline());
            }
            else if (geo is GH_Circle)
            {
                var circle = ((GH_Circle)geo).Value;
                if (circle.IsValid) return doc.Objects.Replace(obj.Id, circle);
            }
            else if (geo is GH_Arc)
            {
                var arc = ((GH_Arc)geo).Value;
                if (arc.IsValid) return doc.Objects.Replace(obj.Id, arc);
            }
            else if (geo is GH_Curve)
            {
                var curve = ((GH_Curve)geo).Value;
                if (curve != null) return doc.Objects.Replace(obj.Id, curve);
            }
            else if (geo is GH_Box)
            {
                var box = ((GH_Box)geo).Value;
                if (box.IsValid) return doc.Objects.Replace(obj.Id, box.ToBrep());
            }
            else if (geo is GH_Surface)
            {
                var brep = ((GH_Surface)geo).Value;
                if (brep != null) return doc.Objects.Replace(obj.Id, brep);
            }
            else if (geo is GH_Brep)
            {
                var brep = ((GH_Brep)geo).Value;
                if (brep != null) return doc.Objects.Replace(obj.Id, brep);
            }
            else if (geo is GH_Mesh)
            {
                var mesh = ((GH_Mesh)geo).Value;
                if (mesh != null) return doc.Objects.Replace(obj.Id, mesh);
            }

            if (!(geo is IGH_BakeAwareData data)) return false;

            var guid = new Guid();
            if (!data.BakeGeometry(doc, obj.Attributes, out guid)) return false;

            // The old object is deleted only after the bake succeeds; a failed bake leaves it in
            // place and returns false to the caller.
            doc.Objects.Delete(obj, true);

            return true;
        }

        /// <summary>
        /// Reads the information found in Rhino and puts it in a the output structure.<br/>
        /// To do this, this function inspects all objects in the Rhino document that are tagged with the name of this cache.<br/>
        /// The internal storage variable will also be reset by this method.
        /// </summary>
        public void ReadGeometryCache()
        {
            // Reset first, so any early exit leaves an empty structure rather than the previous
            // load.
            m_loadedData = new GH_Structure<IGH_GeometricGoo>();

            string tag = CacheTag;
            if (tag == null) return;

            RhinoObject[] objects = CachedObjects();
            if (objects == null) return;

            // Each object's tag value is parsed into a path and an index; a malformed value or any
            // exception skips just that object.
            foreach (var record in objects)
            {
                try
                {
                    string tag2 = record.Attributes.GetUserString(tag);
                    if (tag2 == null) continue;
                    if (tag2.Length == 0) continue;

                    // Trace for "{0;2}(3)": i=0, j=4, k=5 and z=7, so the path text is "{0;2}" and
                    // the index text is "3".
                    int i = tag2.IndexOf('{');
                    if (i < 0) continue;

                    int j = tag2.IndexOf('}', i + 1);
                    if (j < 0) continue;

                    int k = tag2.IndexOf('(', j + 1);
                    if (k < 0) continue;

                    int z = tag2.IndexOf(')', k + 1);
                    if (z < 0) continue;

                    string data_pth = tag2.Substring(i, j - i + 1);
                    string data_idx = tag2.Substring(k + 1, z - k - 1);

                    var path = new GH_Path();
                    IGH_GeometricGoo geometry = null;
                    int index = 0;

                    if (!path.FromString(data_pth)) continue; // Gah!
                    if (!int.TryParse(data_idx, out index)) continue; // Gah!

                    // With references on, the goo is built from the object's Id; otherwise it is
                    // built from the object's geometry.
                    if (m_maintainReferences)
                        geometry = GH_Convert.ToGeometricGoo(record.Id);
                    else
                        geometry = GH_Convert.ToGeometricGoo(record.Geometry);

                    // Items are placed at the index recorded when baking, so the branch layout
                    // follows the stored paths and not the order in which the document returns
                    // objects.
                    m_loadedData.Insert(geometry, path, index);
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }

        #endregion

        #region (de)serialization
        public override bool Write(GH_IWriter writer)
        {
            writer.SetBoolean("MaintainReferences", m_maintainReferences);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // Reset before reading, so a file without this key loads as false.
            m_maintainReferences = false;
            reader.TryGetBoolean("MaintainReferences", ref m_maintainReferences);
            return base.Read(reader);
        }
        #endregion
    }
}
