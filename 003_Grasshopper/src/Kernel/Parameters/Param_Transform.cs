/*
 * Defines a persistent parameter that stores three-dimensional transformations as GH_Transform
 * items. Only a Rhino Transform value has a direct conversion, and viewport picking is declined
 * for both single and multiple values. Both menu entries for setting values are created disabled,
 * so persistent transforms cannot be typed in through the menu. The remaining members supply the
 * ribbon placement, the icon, the help page and the fixed component identifier.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Special;


namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// Transform Param represents a collection of Transform instances.
    /// </summary>
    public class Param_Transform : GH_PersistentParam<GH_Transform>
    {

        /// <summary>
        /// Initializes a new instance of the Transform Param class.
        /// </summary>
        public Param_Transform()
          : base(new GH_InstanceDescription("Transform", "Transform", "Contains a collection of three-dimensional transformations", "Params", "Geometry"))
        {
        }

        #region IGH_PreviewObject interface
        protected override GH_Transform InstantiateT()
        {
            return new GH_Transform();
        }

        protected override GH_Transform PreferredCast(object data)
        {
            // Only a boxed Transform is wrapped; any other input returns null, meaning this method
            // offers no conversion for it.
            if (data is Transform)
                return new GH_Transform((Transform)data);

            return null;
        }

        /// <summary>
        /// Returning cancel here and in Prompt_Plural means no interactive picking is offered.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Transform value)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Transform> values)
        {
            return GH_GetterResult.cancel;
        }

        public override GH_Exposure Exposure
        {
            // The flags are combined, so the parameter sits in the septenary group and appears in
            // a dropdown.
            get { return GH_Exposure.septenary | GH_Exposure.dropdown; }
        }

        protected override Bitmap Icon { get { return Resources.Res_ObjectIcons.Param_Transform_24x24; } }

        #endregion

        #region Resources


        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter(this);

            html.Title = "Transform parameter";
            html.Description = "Represents a collection of three-dimensional linear transforms. Transforms can consist of both affine transformations such as translation and rotations and non-affine transformations such as shearing and tapering.";
            html.ContactURI = "contact@vendor.example";

            html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

            return html.HtmlFormat();
        }


        #endregion

        #region UI methods

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            // Both menu items are created with Enabled set to false, so they show in the menu but
            // do nothing when clicked.
            return new ToolStripMenuItem("Set one Transform") { Enabled = false };
        }
        protected override ToolStripMenuItem Menu_CustomMultiValueItem()
        {
            return new ToolStripMenuItem("Set multiple Transforms") { Enabled = false };
        }

        #endregion

        #region De/serialization

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{28F40E48-E739-4211-91BD-F4AEFA5965F8}");
            }
        }
        #endregion


    }
}
