/*
 * Undoes a change to one document object by swapping its whole serialized form and its wire
 * connections with a snapshot. The constructor records the object's id, its connections and its
 * archive. Each undo first captures the current form as the next snapshot, tears down the present
 * wires, restores the stored data and wires, then expires the object and redoes its layout.
 * Because every call swaps the snapshots, redo simply runs undo again.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Undo.Actions
{
    /// <summary>
    /// Represents a generic undo action for arbitrary components.
    /// This undo object is not very efficient. Only use this one if making the undo more precise fails.
    /// </summary>
    public class GH_GenericObjectAction : GH_ArchivedUndoAction
    {
        private Guid m_object_id;
        private GH_WireTopologyDiagram m_wires = new GH_WireTopologyDiagram();
        public GH_GenericObjectAction(IGH_DocumentObject obj)
        {
            if (obj== null) throw new ArgumentNullException("obj");
            m_object_id = obj.InstanceGuid;

            m_wires = new GH_WireTopologyDiagram();
            m_wires.AppendDiagram(obj);
            Serialize(obj);
        }

        public override bool ExpiresSolution
        {
            get { return true; }
        }
        protected override void Internal_Undo(GH_Document doc)
        {
            IGH_DocumentObject obj = doc.FindObject(m_object_id, false);
            if (obj.Attributes == null) throw new GH_UndoException("Object attributes must exist for the GH_UndoAction_ChangeObject event");

            // The current state is captured before anything changes, so the next call can reverse
            // this one.
            GH_WireTopologyDiagram redo_wires = new GH_WireTopologyDiagram();
            redo_wires.AppendDiagram(obj);
            byte[] redo_data = SerializeToByteArray(obj);

            // The existing wires are removed first, so the connections restored from m_wires are
            // not added on top of them.
            redo_wires.DestroyConnections(doc, true);
            try
            {
                Deserialize(obj);

                //Clear any proxy sources.
                List<IGH_Attributes> search = new List<IGH_Attributes>();
                // After loading, proxy sources are cleared on every parameter found in the
                // object's attribute tree, which for a component includes its own inputs and
                // outputs.
                obj.Attributes.AppendToAttributeTree(search);
                foreach (IGH_Attributes attr in search)
                {
                    if (attr.DocObject is IGH_Param)
                    {
                        IGH_Param p = (IGH_Param)attr.DocObject;
                        p.ClearProxySources();
                    }
                }


                m_wires.EnsureConnections(doc, true);
            }
            catch (Exception ex)
            {
                
                Tracing.Assert(new Guid("{CC49BADA-D4FB-4014-8410-6D9D9AFC01D7}"), "An error occured in the GH_UndoAction_GenericObjectChange class: " + Environment.NewLine + ex.Message, ex);
                
                // Error occured during de-serialization or attribute copy.
                // This is a serious error situation.
            }
            finally
            {
                // The swap sits in finally, so it happens even when restoring throws; the next
                // call then restores what the object was at this call.
                m_data = redo_data;
                m_wires = redo_wires;
            }

            // For an output parameter, its owner is also expired, through a method called by name.
            if (obj is IGH_Param && ((IGH_Param)obj).Kind == GH_ParamKind.output)
                Grasshopper.Utility.InvokeMethodSafe(obj, "ExpireOwner");

            // A component's input parameters are expired as well as the object itself.
            obj.ExpireSolution(false);
            if (obj is IGH_Component)
            {
                foreach (IGH_Param p in ((IGH_Component)obj).Params.Input)
                {
                    p.ExpireSolution(false);
                }
            }
            
            obj.Attributes.GetTopLevel.ExpireLayout();
            obj.Attributes.GetTopLevel.PerformLayout();
        }
        protected override void Internal_Redo(GH_Document doc)
        {
            Internal_Undo(doc);
        }
    }
}
