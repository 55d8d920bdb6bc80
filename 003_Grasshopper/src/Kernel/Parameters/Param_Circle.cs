using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.DocObjects;
using Rhino.Geometry;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Getters;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// This class represents circle data and implements the IGH_Param interface.
    /// </summary>
    public class Param_Circle : GH_PersistentParam<GH_Circle>, IGH_PreviewObject, IGH_BakeAwareObject
    {
        /// <summary>
        /// Circle derives from GH_PersistentParam rather than the geometry base and implements no
        /// render interface, so it never takes part in render output.
        /// </summary>
        private bool m_hidden;
        /// <summary>
        /// Initializes a new instance of the Param_Circle class.
        /// </summary>
        public Param_Circle()
          : base(new GH_InstanceDescription("Circle", "Circle", "Contains a collection of circles", "Params", "Geometry"))
        {
        }

        protected override GH_Circle InstantiateT()
        {
            return new GH_Circle();
        }
        protected override GH_Circle PreferredCast(object data)
        {
            // Only a Rhino Circle struct is wrapped here; circular curves and other inputs return
            // null and are handled by the general casting path.
            if (data is Rhino.Geometry.Circle)
                return new GH_Circle((Rhino.Geometry.Circle)data);
            else
                return null;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_Circle value)
        {
            // A null result from the getter is reported as cancel and leaves the data unchanged.
            value = GH_CircleGetter.GetCircle();
            return (value == null) ? GH_GetterResult.cancel : GH_GetterResult.success;
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Circle> values)
        {
            values = GH_CircleGetter.GetCircles();
            // An empty list is treated like a cancelled prompt.
            return (values == null || values.Count == 0) ? GH_GetterResult.cancel : GH_GetterResult.success;
        }

        /// <summary>
        /// Gets the exposure of this parameter.
        /// This is value used for internal sorting.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Circle_24x24; }
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter format = new GH_HtmlFormatter(this);
            format.Title = "Circle parameter";
            format.Description = "Represents a collection of Circle primitives. Circles are stored as parametric (non-nurbs) curves internally and can thus not be linked to circular curve objects in the Rhino model since circles in Rhino are not guaranteed to remain circles; both linear transforms and morphs might turn them into ellipses or nurbs curves. <BR> <BR> " + Environment.NewLine + "Circle parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
            format.ContactURI = "support@example.com";

            format.AddRemark("Circles always have a domain from zero to two times pi (0.0 ~ 2.0*Pi).");
            format.AddRemark("Circles can instantiate themselves from other parametric circles and from circular curves. Although Circle parameters do not accept Rhino object references, they are able to recognize circular nurbs curves when they are offered as input. This means you can sometimes feed circles through components that accept and output curve geometry and still end up with valid circles on the other end.");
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
        public BoundingBox ClippingBox
        {
            // Recomputed from the current circles on every read.
            get { return this.Preview_ComputeClippingBox(); }
        }

        /// <summary>
        /// Draw all shaded meshes.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }

        /// <summary>
        /// Draw all wires and points.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Circles have no shaded surface, so only the wires are drawn and the mesh pass stays
            // empty.
            this.Preview_DrawWires(args);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether there is any data to bake.
        /// </summary>
        public bool IsBakeCapable
        {
            // Baking is offered only while there is at least one item in the data tree.
            get { return !this.m_data.IsEmpty; }
        }

        /// <summary>
        /// Bake all geometry in this object.
        /// </summary>
        /// <param name="doc">RhinoDoc to bake into.</param>
        /// <param name="obj_ids">Guids of baked objects.</param>
        public void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
        {
            BakeGeometry(doc, null, obj_ids);
        }
        /// <summary>
        /// Bake all geometry in this object using a set of custom attributes.
        /// </summary>
        /// <param name="doc">RhinoDoc to bake into.</param>
        /// <param name="att">Custom ObjectAttributes to apply to all created objects.</param>
        /// <param name="obj_ids">Guids of baked objects.</param>
        public void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
        {
            // One set of default attributes is shared by every baked circle.
            if (att == null) { att = doc.CreateDefaultAttributes(); }

            foreach (IGH_BakeAwareData item in this.m_data)
            {
                // Null entries are skipped rather than aborting the bake.
                if (item == null) { continue; }
                Guid id;
                // An id is added only when the item reports a successful bake.
                if (item.BakeGeometry(doc, att, out id))
                { obj_ids.Add(id); }
            }
        }

        /// <summary>
        /// Gets the unique ID for this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions refer to this id, so it must stay fixed.
            get { return new Guid("{D1028C72-FF86-4057-9EB0-36C687A4D98C}"); }
        }
    }
}
