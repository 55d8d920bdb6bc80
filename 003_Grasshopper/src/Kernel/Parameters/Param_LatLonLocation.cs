/*
 * Defines a parameter holding latitude-longitude coordinates, reported under the type name
 * Location and marked obsolete with hidden exposure. It has no Rhino picking, so both prompts
 * cancel without touching the values. Its menu supplies the multi-line text editor as the
 * multi-value item.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using WinLinkLabel = System.Windows.Forms.LinkLabel;
using WinSaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WinOpenFileDialog = System.Windows.Forms.OpenFileDialog;

using GH_IO.Serialization;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    [Obsolete("It would appear no-one is really using this Parameter.")]
    public class Param_LatLonLocation : GH_PersistentParam<GH_LonLatCoordinate>
    {
        public Param_LatLonLocation() :
            base(new GH_InstanceDescription("Location", "Loc", "Contains a collection of latitude-longitude coordinates", "Params", "Geometry"))
        {
        }

        protected override GH_LonLatCoordinate InstantiateT()
        {
            return new GH_LonLatCoordinate();
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure, unlike the primary or secondary exposure the other parameters
                // here return.
                return GH_Exposure.hidden;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{87391AF3-35FE-4A40-B001-2BD4547CCD45}"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Grasshopper.Resources.Res_ObjectIcons.Param_Location_24x24;
            }
        }

        public override string TypeName
        {
            get
            {
                // The type name is fixed to Location rather than taken from the coordinate type.
                return "Location";
            }
        }

        /// <summary>
        /// Both prompts return cancel and leave the passed values untouched.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_LonLatCoordinate> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_LonLatCoordinate value)
        {
            return GH_GetterResult.cancel;
        }

        protected override ToolStripMenuItem Menu_CustomMultiValueItem()
        {
            return Menu_CreateMultilineTextEditItem();
        }
    } // class
} // namespace
