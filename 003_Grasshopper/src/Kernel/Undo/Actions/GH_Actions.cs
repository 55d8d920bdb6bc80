using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Undo.Actions
{
    /// <summary>
    /// Defines an undo action that records the Pivot of an object.
    /// The pivot will be restored when the undo action is invoked.
    /// </summary>
    public class GH_PivotAction : GH_ObjectUndoAction
    {
        private PointF m_pivot;

        /// <summary>
        /// Snapshot the object Pivot.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_PivotAction(IGH_DocumentObject obj)
          : base(obj.InstanceGuid)
        {
            // Only the pivot is recorded; the instance GUID lets undo find the object again after
            // it was recreated.
            m_pivot = obj.Attributes.Pivot;
        }

        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            // Undo and redo swap the stored and current values, so one method serves both
            // directions.
            PointF old_pivot = obj.Attributes.Pivot;

            obj.Attributes.Pivot = m_pivot;
            // Layout is expired on the top-level attributes so that parent attributes are rebuilt
            // around the change.
            obj.Attributes.GetTopLevel.ExpireLayout();
            obj.Attributes.GetTopLevel.PerformLayout();

            m_pivot = old_pivot;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the Pivot and Bounds of an object.
    /// The pivot and bounds will be restored when the undo action is invoked.
    /// </summary>
    public class GH_LayoutAction : GH_ObjectUndoAction
    {
        private PointF m_pivot;
        private RectangleF m_bounds;

        /// <summary>
        /// Snapshot the object Pivot and Bounds.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_LayoutAction(IGH_DocumentObject obj)
          : base(obj.InstanceGuid)
        {
            m_pivot = obj.Attributes.Pivot;
            m_bounds = obj.Attributes.Bounds;
        }

        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            PointF old_pivot = obj.Attributes.Pivot;
            RectangleF old_bounds = obj.Attributes.Bounds;

            obj.Attributes.Pivot = m_pivot;
            obj.Attributes.Bounds = m_bounds;
            obj.Attributes.GetTopLevel.ExpireLayout();
            obj.Attributes.GetTopLevel.PerformLayout();

            m_pivot = old_pivot;
            m_bounds = old_bounds;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the nick name of an object.
    /// The nick name will be restored when the undo action is invoked.
    /// </summary>
    public class GH_NickNameAction : GH_ObjectUndoAction
    {
        private string m_nickname;
        private GH_IconDisplayMode m_iconmode;

        /// <summary>
        /// Snapshot the object nick name.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_NickNameAction(IGH_DocumentObject obj)
          : base(obj.InstanceGuid)
        {
            m_nickname = obj.NickName;
            // The icon display mode is recorded alongside the nick name because both change how
            // the object's label is drawn.
            m_iconmode = obj.IconDisplayMode;
        }

        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            string old_nick = obj.NickName;
            GH_IconDisplayMode old_mode = obj.IconDisplayMode;

            obj.NickName = m_nickname;
            obj.IconDisplayMode = m_iconmode;
            obj.Attributes.GetTopLevel.ExpireLayout();
            obj.Attributes.GetTopLevel.PerformLayout();

            m_nickname = old_nick;
            m_iconmode = old_mode;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the locked status of an object.
    /// The locked status will be restored when the undo action is invoked
    /// and the solution will expire.
    /// </summary>
    public class GH_LockedAction : GH_ObjectUndoAction
    {
        private bool m_locked;

        /// <summary>
        /// Snapshot the object locked status.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_LockedAction(IGH_ActiveObject obj)
          : base(obj.InstanceGuid)
        {
            m_locked = obj.Locked;
        }

        public override bool ExpiresSolution
        {
            get { return true; }
        }

        /// <summary>
        /// Restore the old Locked state.
        /// </summary>
        /// <param name="doc">Ignored.</param>
        /// <param name="obj">Object to modify.</param>
        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            // The constructor only accepts IGH_ActiveObject, so any other type means the GUID now
            // resolves to a different object.
            if (!(obj is IGH_ActiveObject)) { throw new GH_UndoException("Object is not of type IGH_ActiveObject"); }
            IGH_ActiveObject active = (IGH_ActiveObject)obj;

            bool old_locked = active.Locked;

            active.Locked = m_locked;
            // Only the layout is expired here; the solution is expired through ExpiresSolution.
            active.Attributes.GetTopLevel.ExpireLayout();

            m_locked = old_locked;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the hidden status of an object.
    /// The hidden status will be restored when the undo action is invoked
    /// and the display will expire.
    /// </summary>
    public class GH_HiddenAction : GH_ObjectUndoAction
    {
        private bool m_hidden;

        /// <summary>
        /// Snapshot the object hidden status.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_HiddenAction(IGH_ActiveObject obj)
          : base(obj.InstanceGuid)
        {
            // Objects without preview are recorded as hidden; undo later skips them anyway.
            if (obj is IGH_PreviewObject) { m_hidden = ((IGH_PreviewObject)obj).Hidden; }
            else { m_hidden = true; }
        }
        public override bool ExpiresDisplay { get { return true; } }
        /// <summary>
        /// Restore the old Hidden state.
        /// </summary>
        /// <param name="doc">Ignored.</param>
        /// <param name="obj">Object to modify.</param>
        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            if (!(obj is IGH_PreviewObject)) { return; }
            IGH_PreviewObject active = (IGH_PreviewObject)obj;

            bool old_hidden = active.Hidden;

            active.Hidden = m_hidden;
            obj.Attributes.GetTopLevel.ExpireLayout();

            m_hidden = old_hidden;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the icon display mode setting of an object.
    /// Note that this action does NOT record the actual icon.
    /// If the icon mode is "custom", the custom icon will be ignored.
    /// </summary>
    public class GH_IconDisplayAction : GH_ObjectUndoAction
    {
        private GH_IconDisplayMode m_display;

        /// <summary>
        /// Snapshot the object icon display mode.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_IconDisplayAction(IGH_DocumentObject obj)
          : base(obj.InstanceGuid)
        {
            m_display = obj.IconDisplayMode;
        }

        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            GH_IconDisplayMode old_mode = obj.IconDisplayMode;

            obj.IconDisplayMode = m_display;
            obj.Attributes.GetTopLevel.ExpireLayout();
            obj.Attributes.GetTopLevel.PerformLayout();

            m_display = old_mode;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that snapshots the custom icon of an object.
    /// </summary>
    public class GH_IconOverrideAction : GH_ObjectUndoAction
    {
        private Bitmap m_icon;

        /// <summary>
        /// Snapshot the object icon.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_IconOverrideAction(IGH_DocumentObject obj)
          : base(obj.InstanceGuid)
        {
            if (obj is GH_DocumentObject)
            {
                GH_DocumentObject grasshopperObject = (GH_DocumentObject)obj;
                if (grasshopperObject.m_icon_override != null)
                {
                    // Both the stored and the restored icon are clones, so neither the action nor
                    // the object shares a bitmap with the other.
                    m_icon = (Bitmap)grasshopperObject.m_icon_override.Clone();
                }
            }
        }

        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            if (!(obj is GH_DocumentObject)) { return; }
            GH_DocumentObject active = (GH_DocumentObject)obj;
            Bitmap old_icon = active.m_icon_override;

            if (old_icon != null) { old_icon = (Bitmap)old_icon.Clone(); }

            // A null m_icon restores the state where no override was set.
            active.SetIconOverride(m_icon);

            m_icon = old_icon;
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the data match method of a component.
    /// The data match method will be restored when the undo action is invoked.
    /// </summary>
    public class GH_DataMatchingAction : GH_ObjectUndoAction
    {
        private GH_DataComparison m_match;

        /// <summary>
        /// Snapshot the invocation method.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_DataMatchingAction(IGH_Component obj)
          : base(obj.InstanceGuid)
        {
            m_match = obj.DataComparison;
        }

        public override bool ExpiresSolution
        {
            get { return true; }
        }

        /// <summary>
        /// Restore the old match method.
        /// </summary>
        /// <param name="doc">Ignored.</param>
        /// <param name="obj">Object to modify.</param>
        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            if (!(obj is IGH_Component)) { throw new InvalidCastException("Undo object must be of type IGH_Component"); }

            IGH_Component component = (IGH_Component)obj;

            GH_DataComparison old = component.DataComparison;
            component.DataComparison = m_match;
            m_match = old;

            // The new match method only takes effect after the component solves again.
            component.ExpireSolution(false);
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the data modifications of a parameter.
    /// The data settings will be restored when the undo action is invoked.
    /// </summary>
    public class GH_DataModificationAction : GH_ObjectUndoAction
    {
        private bool m_simplify;
        private bool m_reverse;
        private GH_DataMapping m_mapping;

        /// <summary>
        /// Snapshot the data modification settings.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_DataModificationAction(IGH_Param obj)
          : base(obj.InstanceGuid)
        {
            m_reverse = obj.Reverse;
            m_simplify = obj.Simplify;
            m_mapping = obj.DataMapping;
        }

        public override bool ExpiresSolution
        {
            get { return true; }
        }

        /// <summary>
        /// Restore the old data modification settings.
        /// </summary>
        /// <param name="doc">Ignored.</param>
        /// <param name="obj">Object to modify.</param>
        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            if (!(obj is IGH_Param)) { throw new InvalidCastException("Undo object must be of type IGH_Param"); }
            IGH_Param param = (IGH_Param)obj;

            bool old_rev = param.Reverse;
            bool old_simp = param.Simplify;
            GH_DataMapping old_map = param.DataMapping;

            param.Reverse = m_reverse;
            param.Simplify = m_simplify;
            param.DataMapping = m_mapping;

            m_reverse = old_rev;
            m_simplify = old_simp;
            m_mapping = old_map;

            param.ExpireSolution(false);
            // An output parameter's data comes from its owner component, which must therefore
            // re-solve; the method is invoked by name.
            if (param.Kind == GH_ParamKind.output) { Grasshopper.Utility.InvokeMethodSafe(param, "ExpireOwner"); }
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action that records the wire display of a parameter.
    /// The display options will be restored when the undo action is invoked.
    /// </summary>
    public class GH_WireDisplayAction : GH_ObjectUndoAction
    {
        private GH_ParamWireDisplay m_display;

        /// <summary>
        /// Snapshot the wire display options.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_WireDisplayAction(IGH_Param obj)
          : base(obj.InstanceGuid)
        {
            m_display = obj.WireDisplay;
        }

        /// <summary>
        /// Restore the old wire display options.
        /// </summary>
        /// <param name="doc">Ignored.</param>
        /// <param name="obj">Object to modify.</param>
        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            if (obj is IGH_Param)
            {
                IGH_Param param = (IGH_Param)obj;
                GH_ParamWireDisplay old_mode = param.WireDisplay;
                param.WireDisplay = m_display;
                m_display = old_mode;
            }
        }
        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
    /// <summary>
    /// Defines an undo action for a parameter that records the
    /// sources of a parameter. The sources will be restored 
    /// when the undo action is invoked.
    /// </summary>
    public class GH_WireAction : GH_UndoAction
    {
        private Guid m_param = Guid.Empty;
        private GH_WireTopologyDiagram m_wires = new GH_WireTopologyDiagram();

        /// <summary>
        /// Snapshot the sources of the parameter.
        /// </summary>
        /// <param name="param">Parameter to snapshot.</param>
        public GH_WireAction(IGH_Param param)
        {
            // Note that the exception names "m_param", not the argument.
            if (param == null) { throw new ArgumentNullException("m_param"); }
            m_param = param.InstanceGuid;

            // One topology entry is recorded for each source index, in source order.
            for (int i = 0; i <= param.SourceCount - 1; i++)
            {
                m_wires.Add(new GH_WireTopology(param, i));
            }
        }

        public override bool ExpiresSolution
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Restore the old sources.
        /// </summary>
        /// <param name="doc">Document to use for looking up sources.</param>
        protected override void Internal_Undo(GH_Document doc)
        {
            IGH_Param param = doc.FindParameter(m_param);
            if (param == null) { throw new GH_UndoException("Parameter could not be found"); }

            //Record and remove all current sources.
            GH_WireTopologyDiagram old_wires = new GH_WireTopologyDiagram();

            // The current wiring is captured before removal so that the next call restores it,
            // making undo and redo the same swap.
            for (int i = 0; i <= param.SourceCount - 1; i++)
            {
                old_wires.Add(new GH_WireTopology(param, i));
            }

            param.RemoveAllSources();

            //Restore all old sources.
            m_wires.EnsureConnections(doc, false);
            m_wires = old_wires;
        }
        protected override void Internal_Redo(GH_Document doc)
        {
            Internal_Undo(doc);
        }
    }
    /// <summary>
    /// Defines an undo action that records an object that has been added to a document.
    /// When the undo operation is invoked the object will be removed from the document.
    /// </summary>
    public class GH_AddObjectAction : GH_UndoAction
    {
        private Guid m_object_id;
        private Guid m_type_id;
        private byte[] m_object_data;
        private GH_WireTopologyDiagram m_wire_data;

        /// <summary>
        /// Snapshot the instance GUID and type GUID of the object.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_AddObjectAction(IGH_DocumentObject obj)
        {
            if (obj == null) { throw new ArgumentNullException("obj"); }
            m_object_id = obj.InstanceGuid;
            m_type_id = obj.ComponentGuid;
        }

        public override bool ExpiresSolution
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Remove the added object from the document.
        /// The object will be serialized during this operation.
        /// </summary>
        /// <param name="doc">Document owner.</param>
        protected override void Internal_Undo(GH_Document doc)
        {
            // Removal serializes the object first, because redo has to rebuild it from these bytes
            // and wires rather than from a reference.
            IGH_DocumentObject obj = doc.FindObject(m_object_id, true);
            if (obj == null) { throw new NullReferenceException("Object could not be found"); }

            GH_IO.Serialization.GH_LooseChunk chunk = new GH_IO.Serialization.GH_LooseChunk("data");
            obj.Write(chunk);
            m_object_data = chunk.Serialize_Binary();

            m_wire_data = new GH_WireTopologyDiagram();
            m_wire_data.AppendDiagram(obj);

            doc.RemoveObject(obj, false);
        }
        /// <summary>
        /// Restores the object as it was when last deleted by the Undo manager.
        /// </summary>
        /// <param name="doc">Document owner.</param>
        protected override void Internal_Redo(GH_Document doc)
        {
            // Redo is only valid after an undo has filled m_object_data and m_wire_data.
            if (m_object_data == null) { throw new NullReferenceException("Redo data is missing"); }

            GH_IO.Serialization.GH_LooseChunk chunk = new GH_IO.Serialization.GH_LooseChunk("data");
            chunk.Deserialize_Binary(m_object_data);

            IGH_DocumentObject obj = Instances.ComponentServer.EmitObject(m_type_id);
            if (obj == null) { throw new GH_UndoException("Objetc ID is unknown"); }
            // Attributes must exist before Read so that layout data in the chunk has somewhere to
            // go.
            if (obj.Attributes == null) { obj.CreateAttributes(); }

            obj.Read(chunk);

            // int.MaxValue as index appends the object at the end of the document's object list.
            doc.AddObject(obj, false, int.MaxValue);
            // Proxy sources are resolved before wires are restored, so connections point at real
            // objects.
            doc.RepairProxySources();

            m_wire_data.EnsureConnections(doc, true);
        }
    }
    /// <summary>
    /// Defines an undo action that manages the deletion of an object.
    /// When the undo operation is invoked the object will be added to the document again.
    /// The object will be added to the document at the location it was deleted from.
    /// </summary>
    public class GH_RemoveObjectAction : GH_ArchivedUndoAction
    {
        private Guid m_object_id;
        private Guid m_type_id;

        private GH_WireTopologyDiagram m_wires = new GH_WireTopologyDiagram();
        private int m_object_index = int.MaxValue;

        // Don't use weak references here because ourselves, as an Undo
        // Action, could be the very last thing referencing our object,
        // with the consequence that the Garbage Collector will destroy
        // it. This means that Redo/Undo should rely on DocumentObject
        // GUID lookups, not on direct references.

        /// <summary>
        /// Snapshot the GUID of and object.
        /// This object must be part of a document.
        /// </summary>
        /// <param name="obj">Object to snapshot.</param>
        public GH_RemoveObjectAction(IGH_DocumentObject obj)
        {
            if (obj == null) { throw new ArgumentNullException("obj"); }

            GH_Document doc = obj.OnPingDocument();
            if (doc != null)
            {
                // Remembered so that undo reinserts the object at the same position in the draw
                // order; it stays int.MaxValue, meaning append, when there is no document.
                m_object_index = doc.Objects.IndexOf(obj);
            }

            m_object_id = obj.InstanceGuid;
            m_type_id = obj.ComponentGuid;

            //Serialize object and save wire data.
            Serialize(obj);

            m_wires.AppendDiagram(obj);
        }

        public override bool ExpiresSolution
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Restores the object as it was when last deleted by the Undo manager.
        /// </summary>
        protected override void Internal_Undo(GH_Document doc)
        {
            //Construct a matching object...
            IGH_DocumentObject obj = Instances.ComponentServer.EmitObject(m_type_id);
            if (obj == null) { throw new NullReferenceException("Object type could not be reconstructed"); }
            if (obj.Attributes == null) { obj.CreateAttributes(); }

            Deserialize(obj);

            // The object is added before wiring because EnsureConnections looks sources up through
            // the document.
            doc.AddObject(obj, false, m_object_index);

            System.Collections.Generic.List<IGH_Attributes> aa = new System.Collections.Generic.List<IGH_Attributes>();
            obj.Attributes.AppendToAttributeTree(aa);
            foreach (IGH_Attributes att in aa)
            {
                if (att.DocObject is IGH_Param)
                {
                    IGH_Param prm = (IGH_Param)att.DocObject;
                    // Deserialized proxy sources on the object and its child parameters are
                    // cleared; the recorded wire diagram then restores the real connections.
                    prm.ClearProxySources();
                }
            }

            {
                m_wires.EnsureConnections(doc, false);
            }
            obj.Attributes.ExpireLayout();
            obj.ExpireSolution(false);
        }
        /// <summary>
        /// Removes an object again that has been reinstated by "Undo".
        /// </summary>
        protected override void Internal_Redo(GH_Document doc)
        {
            IGH_DocumentObject obj = doc.FindObject(m_object_id, true);
            if (obj == null) { throw new GH_UndoException("Object cannot be deleted again because it cannot be found"); }

            // The object is serialized again so that the next undo restores its latest state, not
            // the state at first deletion.
            Serialize(obj);
            m_wires.Clear();
            m_wires.AppendDiagram(obj);

            doc.RemoveObject(obj, false);
        }
    }
}
