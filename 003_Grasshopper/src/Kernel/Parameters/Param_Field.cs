/*
 * Holds vector field values (GH_Field) for preview. The clipping box is the union of the boxes of
 * all valid, non-null fields. Only wires are drawn, and the class adds no baking or persistent
 * data.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.Getters;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Field : GH_Param<GH_Field>, IGH_PreviewObject
    {
        #region Members
        /// <summary>
        /// Backing value for Hidden.
        /// </summary>
        private bool m_hidden = false;
        #endregion

        #region Constructors
        public Param_Field() : base(new GH_InstanceDescription("Field", "Field", "Contains a collection of vector fields", "Params", "Geometry")) { }
        #endregion

        #region Properties
        protected override Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Field_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.septenary | GH_Exposure.dropdown; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{3175E3EB-1AE0-4d0b-9395-53FD3E8F8A28}"); }
        }
        #endregion

        #region Preview interface
        public bool Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }
        public bool IsPreviewCapable
        {
            get { return true; }
        }
        public BoundingBox ClippingBox
        {
            get
            {
                // Starts empty, so a parameter without data or with only invalid fields reports
                // BoundingBox.Empty.
                var bbox = BoundingBox.Empty;

                if (m_data.IsEmpty)
                    return bbox;

                foreach (var f in m_data.NonNulls)
                {
                    // Invalid fields are skipped so their boxes cannot distort the union.
                    if (!f.IsValid) continue;
                    bbox.Union(f.ClippingBox);
                }

                return bbox;
            }
        }
        /// <summary>
        /// Meshes are not drawn for fields; wires are drawn below.
        /// </summary>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        { }
        public void DrawViewportWires(IGH_PreviewArgs args)
        { this.Preview_DrawWires(args); }
        #endregion


    }
}
