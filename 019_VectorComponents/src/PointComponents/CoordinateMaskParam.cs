/*
 * Provides the input parameter that holds a coordinate mask and lets the user pick a mask from the
 * context menu instead of typing one. AppendAdditionalMenuItems builds a "Set Mask" submenu with
 * fifteen entries and tags each entry with its CoordinateMask value. Menu_MaskClicked reads that
 * tag back, replaces the stored data with the chosen mask, records an undo step and starts a new
 * solution. The prompt overrides cancel at once, so the menu is the only way this class offers to
 * set a value by hand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;

namespace VectorComponents.PointComponents
{
    /// <summary>
    /// Values are stored as CoordinateMaskType items, while the menu and the components work with
    /// the CoordinateMask enum.
    /// </summary>
    public class CoordinateMaskParam : GH_PersistentParam<CoordinateMaskType>
    {
        #region Constructor

        public CoordinateMaskParam()
          : base(new GH_InstanceDescription("Coordinate Mask", "CMask", "Represents a list of point coordinate masks", "Vector", "Point")) { }

        #endregion

        #region UI methods

        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.CoordinateMaskParameter_24x24; }
        }

        /// <summary>
        /// The parameter is hidden from the toolbar; it appears only as an input built inside the
        /// point components.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        #endregion

        #region IGH_Param

        public override System.Guid ComponentGuid
        {
            get { return new System.Guid("{BC26BF46-E81B-429a-B168-16D50CC89BD7}"); }
        }

        #endregion

        #region Appearance

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            bool done = true;
            // The wire display and disconnect items make sense only for inputs that can take
            // wires.
            if (this.Kind == GH_ParamKind.output)
            {
                // Do not display Wires on output paremeters since we don't allow wires here anyway
                done = false;
            }
            else if (Attributes != null && !Attributes.HasInputGrip)
            {
                // Do not display wires if there is no input grip
                done = false;
            }

            if (done)
            {
                Menu_AppendWireDisplay(menu);
                Menu_AppendDisconnectWires(menu);
                Menu_AppendSeparator(menu);
            }

            // Unset is the starting value, so no menu entry is ticked unless exactly one mask is
            // stored.
            CoordinateMask currentMask = CoordinateMask.Unset;

            // A check mark is shown only when the parameter holds exactly one stored item; any
            // other count leaves every entry unticked.
            if (this.PersistentDataCount == 1)
            {
                currentMask = this.PersistentData.DataItem(0).Value;
            }

            // The submenu is enabled only when no wire feeds the parameter, because stored data is
            // used only when there are no sources.
            ToolStripMenuItem maskMenu = Menu_AppendItem(menu, "Set Mask", null, this.SourceCount == 0);

            // Every entry uses the same click handler, which tells the masks apart by the entry's
            // Tag.
            ToolStripMenuItem xMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "X", Menu_MaskClicked, true, currentMask == CoordinateMask.X);
            ToolStripMenuItem yMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "Y", Menu_MaskClicked, true, currentMask == CoordinateMask.Y);
            ToolStripMenuItem zMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "Z", Menu_MaskClicked, true, currentMask == CoordinateMask.Z);

            GH_DocumentObject.Menu_AppendSeparator(maskMenu.DropDown);

            ToolStripMenuItem xyMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "XY", Menu_MaskClicked, true, currentMask == CoordinateMask.XY);
            ToolStripMenuItem xzMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "XZ", Menu_MaskClicked, true, currentMask == CoordinateMask.XZ);
            ToolStripMenuItem yxMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "YX", Menu_MaskClicked, true, currentMask == CoordinateMask.YX);
            ToolStripMenuItem yzMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "YZ", Menu_MaskClicked, true, currentMask == CoordinateMask.YZ);
            ToolStripMenuItem zxMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "ZX", Menu_MaskClicked, true, currentMask == CoordinateMask.ZX);
            ToolStripMenuItem zyMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "ZY", Menu_MaskClicked, true, currentMask == CoordinateMask.ZY);

            GH_DocumentObject.Menu_AppendSeparator(maskMenu.DropDown);

            ToolStripMenuItem xyzMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "XYZ", Menu_MaskClicked, true, currentMask == CoordinateMask.XYZ);
            ToolStripMenuItem xzyMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "XZY", Menu_MaskClicked, true, currentMask == CoordinateMask.XZY);
            ToolStripMenuItem yxzMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "YXZ", Menu_MaskClicked, true, currentMask == CoordinateMask.YXZ);
            ToolStripMenuItem yzxMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "YZX", Menu_MaskClicked, true, currentMask == CoordinateMask.YZX);
            ToolStripMenuItem zxyMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "ZXY", Menu_MaskClicked, true, currentMask == CoordinateMask.ZXY);
            ToolStripMenuItem zyxMenu = GH_DocumentObject.Menu_AppendItem(maskMenu.DropDown, "ZYX", Menu_MaskClicked, true, currentMask == CoordinateMask.ZYX);

            // These tags are what Menu_MaskClicked reads back. An entry whose tag is missing or is
            // not a CoordinateMask does nothing when it is clicked.
            xMenu.Tag = CoordinateMask.X;
            yMenu.Tag = CoordinateMask.Y;
            zMenu.Tag = CoordinateMask.Z;
            xyMenu.Tag = CoordinateMask.XY;
            xzMenu.Tag = CoordinateMask.XZ;
            yxMenu.Tag = CoordinateMask.YX;
            yzMenu.Tag = CoordinateMask.YZ;
            zxMenu.Tag = CoordinateMask.ZX;
            zyMenu.Tag = CoordinateMask.ZY;
            xyzMenu.Tag = CoordinateMask.XYZ;
            xzyMenu.Tag = CoordinateMask.XZY;
            yxzMenu.Tag = CoordinateMask.YXZ;
            yzxMenu.Tag = CoordinateMask.YZX;
            zxyMenu.Tag = CoordinateMask.ZXY;
            zyxMenu.Tag = CoordinateMask.ZYX;

            GH_DocumentObject.Menu_AppendSeparator(menu);

            // These standard items let the user clear, internalise or extract the stored mask, as
            // they can for other persistent parameters.
            Menu_AppendDestroyPersistent(menu);
            Menu_AppendInternaliseData(menu);
            Menu_AppendExtractParameter(menu);
        }

        /// <summary>
        /// Fires when a mask entry is clicked, so sender is the clicked menu item.
        /// </summary>
        private void Menu_MaskClicked(Object sender, EventArgs e)
        {
            ToolStripMenuItem sentDropDown = sender as ToolStripMenuItem;

            if (sentDropDown == null)
            {
                return;
            }

            if (sentDropDown.Tag == null)
            {
                return;
            }

            // The type check protects the unboxing cast below from throwing on a tag of another
            // type.
            if (!(sentDropDown.Tag is CoordinateMask))
            {
                return;
            }

            CoordinateMask newMask = (CoordinateMask)(sentDropDown.Tag);

            // The undo record is made before the data changes, so undo brings back the earlier
            // mask; its label includes the enum name, such as "Coordinate Mask (XZ)".
            RecordPersistentDataEvent("Coordinate Mask (" + newMask + ")");

            // Clearing first means the parameter ends up holding only the new mask and does not
            // add it to older values.
            this.PersistentData.Clear();
            this.SetPersistentData(new object[] { newMask });

            // Expiring with true makes the document recompute at once, so the point components run
            // again with the new mask.
            ExpireSolution(true);
        }

        #endregion

        #region Destination prompt

        /// <summary>
        /// Both prompts return cancel, so the standard set-one and set-multiple prompts leave the
        /// stored mask unchanged.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref System.Collections.Generic.List<CoordinateMaskType> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref CoordinateMaskType value)
        {
            return GH_GetterResult.cancel;
        }

        #endregion

    }
}
