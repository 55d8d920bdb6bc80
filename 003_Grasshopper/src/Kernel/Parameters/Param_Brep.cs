/*
 * Wraps Rhino Brep geometry as a parameter that can hold user-set persistent data, draw a viewport
 * preview, bake into a Rhino document and supply render geometry. A Rhino.Geometry.Brep is wrapped
 * directly by PreferredCast. Interactive picking goes through GH_BrepGetter, and a null or empty
 * pick counts as a cancel. Preview, clipping-box and render calls forward to base-class helpers
 * over the stored data, while baking walks m_data item by item. The only state this class adds is
 * m_hidden, and it is read and written only through Hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Grasshopper.Getters;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// This class represents Brep data and implements the IGH_Param interface.
    /// </summary>
    public class Param_Brep : GH_PersistentGeometryParam<GH_Brep>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
    {
        /// <summary>
        /// Backing store for Hidden; this class never reads it for its own drawing, so any effect
        /// it has depends on the code that queries Hidden.
        /// </summary>
        private bool m_hidden;
        /// <summary>
        /// Initializes a new instance of the Param_Brep class.
        /// </summary>
        public Param_Brep()
          : base(new GH_InstanceDescription("Brep", "Brep", "Contains a collection of Breps (Boundary REPresentations)", "Params", "Geometry"))
        {
        }

        /// <summary>
        /// Supplies an empty item of this parameter's type whenever the base class needs a fresh
        /// instance.
        /// </summary>
        protected override GH_Brep InstantiateT()
        {
            return new GH_Brep();
        }
        /// <summary>
        /// Shortcut conversion that only accepts an actual Rhino.Geometry.Brep; any other object,
        /// even other geometry, gets null here, which means this shortcut declines it.
        /// </summary>
        protected override GH_Brep PreferredCast(object data)
        {
            if (data is Rhino.Geometry.Brep)
                return new GH_Brep((Rhino.Geometry.Brep)data);
            else
                return null;
        }
        /// <summary>
        /// A null result from the getter, such as an aborted pick, is reported as cancel and
        /// nothing is stored.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Brep value)
        {
            value = GH_BrepGetter.GetBrep();
            return (value == null) ? GH_GetterResult.cancel : GH_GetterResult.success;
        }
        /// <summary>
        /// A null list and an empty list are both treated as nothing picked; only a list with at
        /// least one Brep counts as success.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Brep> values)
        {
            values = GH_BrepGetter.GetBreps();
            return (values == null || values.Count == 0) ? GH_GetterResult.cancel : GH_GetterResult.success;
        }

        /// <summary>
        /// Gets the exposure of this parameter.
        /// This is value used for internal sorting.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Sorting rank used to group this parameter among others; it uses the same tertiary
            // value as Param_Box.
            get { return GH_Exposure.tertiary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Brep_24x24; }
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter format = new GH_HtmlFormatter(this);
            format.Title = "Brep parameter";
            format.Description = "Represents a collection of <a/ href=\"http://en.wikipedia.org/wiki/Boundary_representation\" target=\"_blank\">Brep geometry</a>. Brep stands for 'Boundary REPresentation' and all surfaces and polysurfaces in Rhino are Breps. If a Brep has only one face, it is considered a surface in Grasshopper.";
            format.ContactURI = "support@example.com";

            format.AddRemark("Brep data can either be inherited from other components inside the Grasshopper Network, or they can be referenced objects in the Rhino model. If you reference an existing (Poly)Surface, this Grasshopper Network becomes dependent to your current Rhino model.");
            format.AddRemark("Brep geometry can instantiate itself from other Breps, Surfaces, Spheres and Boxes.");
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
            // Recomputed from the current data on every read, so the box follows data changes
            // without any caching here.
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

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            this.Preview_DrawWires(args);
        }

        #endregion

        #region IGH_RenderAwareObject Members

        public void AppendRenderGeometry(GH_RenderArgs args)
        {
            this.Render_AppendGeometry(args);
        }

        /// <summary>
        /// True as soon as m_data holds anything, even if every item is null; null items are
        /// skipped during baking and add no ids.
        /// </summary>
        public bool IsBakeCapable
        {
            get { return !m_data.IsEmpty; }
        }
        /// <summary>
        /// Passing null attributes makes the other overload fall back to the document's default
        /// attributes.
        /// </summary>
        public void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
        {
            BakeGeometry(doc, null, obj_ids);
        }
        public void BakeGeometry(Rhino.RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            // The default attributes are created once and shared by every item baked in this call.
            if (att == null) { att = doc.CreateDefaultAttributes(); }

            foreach (IGH_BakeAwareData item in this.m_data)
            {
                if (item == null) { continue; }
                Guid id;
                // Only items that report a successful bake add their id, so obj_ids can end up
                // shorter than the data count; ids are appended after whatever the caller already
                // put in the list.
                if (item.BakeGeometry(doc, att, out id))
                { obj_ids.Add(id); }
            }
        }
        #endregion

        /// <summary>
        /// Gets the unique ID for this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            // A new Guid instance with the same constant value is built on each read.
            get { return new Guid("{919E146F-30AE-4aae-BE34-4D72F555E7DA}"); }
        }
    }
}
