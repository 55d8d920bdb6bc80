using System;
using System.Collections.Generic;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Grasshopper.Getters;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// This class represents box data and implements the IGH_Param interface.
    /// </summary>
    public class Param_Box : GH_PersistentGeometryParam<GH_Box>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
    {
        private bool m_hidden;
        /// <summary>
        /// Initializes a new instance of the Param_Box class.
        /// </summary>
        public Param_Box()
          : base(new GH_InstanceDescription("Box", "Box", "Contains a collection of boxes", "Params", "Geometry"))
        {
        }

        protected override GH_Box InstantiateT()
        {
            return new GH_Box();
        }
        protected override GH_Box PreferredCast(object data)
        {
            // Only a Rhino Box is wrapped directly; any other input returns null here and is left
            // to the general casting path, so this is a fast path rather than the only accepted
            // form.
            if (data is Rhino.Geometry.Box)
                return new GH_Box((Rhino.Geometry.Box)data);
            else
                return null;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_Box value)
        {
            // A null result from the getter means the user backed out, which is reported as cancel
            // so no persistent data is changed.
            value = GH_BoxGetter.GetBox();
            return (value == null) ? GH_GetterResult.cancel : GH_GetterResult.success;
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Box> values)
        {
            values = GH_BoxGetter.GetBoxes();
            // An empty list is treated the same as a null one, so picking nothing never clears the
            // stored boxes.
            return (values == null || values.Count == 0) ? GH_GetterResult.cancel : GH_GetterResult.success;
        }

        /// <summary>
        /// Gets the exposure of this parameter.
        /// This is value used for internal sorting.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Box_24x24; }
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter format = new GH_HtmlFormatter(this);
            format.Title = "Box parameter";
            format.Description = "Represents a collection of oriented Box geometry. Box parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
            format.ContactURI = "support@example.com";

            format.AddRemark("Box geometry is a primitive 3D data type. Unlike the ON_BoundingBox class in OpenNurbs, box primitives can have any orientation in world space. A Box is defined by a Plane and three numeric domains.");
            format.AddRemark("Box parameters accept data in multiple formats. When confronted with any kind of non-box geometry, the world boundingbox of that geometry will be used to instantiate a new Box");
            format.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion");

            return format.HtmlFormat();
        }


        #region IGH_PreviewObject Members

        /// <summary>
        /// Gets or sets the hidden value of the object in the Rhino scene.
        /// </summary>
        public bool Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is previewable.
        /// </summary>
        public bool IsPreviewCapable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the clipping box for all visible previewable data.
        /// </summary>
        public Rhino.Geometry.BoundingBox ClippingBox
        {
            // The box is recomputed from the current data on every read, so it follows any change
            // to the stored boxes without a cached value to invalidate.
            get { return this.Preview_ComputeClippingBox(); }
        }

        /// <summary>
        /// Draw all shaded meshes.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            this.Preview_DrawMeshes(args);
        }
        /// <summary>
        /// Draw all wires and points.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            this.Preview_DrawWires(args);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether there is any data to bake.
        /// </summary>
        public bool IsBakeCapable
        {
            // Baking is offered only while the volatile data holds at least one item; an empty
            // tree disables it.
            get { return !this.m_data.IsEmpty; }
        }

        /// <summary>
        /// Bake all geometry in this object.
        /// </summary>
        /// <param name="doc">RhinoDoc to bake into.</param>
        /// <param name="obj_ids">Guids of baked objects.</param>
        public void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
        {
            // Null attributes are resolved to the document defaults by the overload below.
            BakeGeometry(doc, null, obj_ids);
        }
        /// <summary>
        /// Bake all geometry in this object using a set of custom attributes.
        /// </summary>
        /// <param name="doc">RhinoDoc to bake into.</param>
        /// <param name="obj_ids">Guids of baked objects.</param>
        public void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
        {
            // Default attributes are created once and shared by every baked item, so all boxes
            // land with the same layer and display settings.
            if (att == null) { att = doc.CreateDefaultAttributes(); }

            foreach (IGH_BakeAwareData item in this.m_data)
            {
                // Null entries in the data tree are skipped rather than failing the whole bake.
                if (item == null) { continue; }
                Guid id;
                // An id is recorded only when the item reports success, so obj_ids can hold fewer
                // entries than the tree has items.
                if (item.BakeGeometry(doc, att, out id))
                { obj_ids.Add(id); }
            }
        }

        /// <summary>
        /// Append all geometry to a specific Rendering pipeline.
        /// </summary>
        /// <param name="args">Render arguments to append geometry to.</param>
        public void AppendRenderGeometry(GH_RenderArgs args)
        {
            this.Render_AppendGeometry(args);
        }

        /// <summary>
        /// Gets the unique ID for this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            // This id identifies the parameter type in saved files, so changing it breaks loading
            // of existing definitions.
            get { return new Guid("{C9482DB6-BEA9-448d-98FF-FED6D69A8EFC}"); }
        }
    }
}
