/*
 * A Grasshopper parameter holding LoftOptions values, whose right-click menu lets the user edit a
 * single set of options. On macOS the menu item opens LoftOptionsDialog modally. Elsewhere a
 * LoftOptionsUI panel is embedded in the menu's dropdown, where Return commits and Escape
 * restores. Both paths save duplicates of the current persistent data into m_old_options before
 * editing, so a cancel can put them back. A commit replaces all persistent data with one item, and
 * every commit or restore expires the solution so downstream components recompute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.GUI.Gradient;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Delaunay;
using Grasshopper.Kernel.Geometry.Voronoi;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;

namespace SurfaceComponents.SurfaceComponents
{
    public class Param_LoftOptions : GH_PersistentParam<LoftOptions>
    {
        /// <summary>
        /// Duplicated persistent values saved before an edit and restored on cancel. It is null
        /// until the custom menu item is first built.
        /// </summary>
        protected List<LoftOptions> m_old_options = null;

        public Param_LoftOptions()
            : base(new GH_InstanceDescription("Loft Options", "Loft", "Contains a collection of lofting options", "Surface", "Util"))
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Setting a single value through the prompt gives default loft options without any user
        /// interaction.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref LoftOptions value)
        {
            value = new LoftOptions();
            return GH_GetterResult.success;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<LoftOptions> values)
        {
            // Plural prompting is cancelled, keeping editing to a single value.
            return GH_GetterResult.cancel;
        }

        protected override System.Windows.Forms.ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            if (Rhino.Runtime.HostUtils.RunningOnOSX)  // eto dialog
            {
                var tsi2 = new System.Windows.Forms.ToolStripMenuItem("Loft options...");
                tsi2.Click += (sender, e) =>
                {
                    var dialog2 = new LoftOptionsDialog();
                    // The editor starts from the stored options only when there is exactly one.
                    // With zero or several, it starts from defaults.
                    if (this.PersistentDataCount == 1) dialog2.UI.SetArgs(this.PersistentData.DataItem(0));
                    else dialog2.UI.SetArgs(new LoftOptions());
                    Grasshopper.GUI.GH_EtoUtil.CenterFormOnCursor(dialog2, true);
                    // On macOS the snapshot is taken on each click, just before the dialog is
                    // shown.
                    m_old_options = new List<LoftOptions>();
                    foreach (LoftOptions lo in this.PersistentData)
                        m_old_options.Add(lo.DuplicateLoftOptions());
                    if (dialog2.ShowModal(Grasshopper.Instances.EtoDocumentEditor))
                    {
                        PersistentData.Clear();
                        PersistentData.Append(dialog2.UI.GetArgs());
                        ExpireSolution(true);
                    }
                    else
                    {
                        PersistentData.Clear();
                        // Cancelling clears and re-appends the duplicates, so even unchanged
                        // options still cause the solution to expire.
                        if (m_old_options != null) PersistentData.AppendRange(m_old_options);
                        ExpireSolution(true);
                    }
                };
                return tsi2;
            }

            var tsi = new System.Windows.Forms.ToolStripMenuItem("Loft options...");
            // On this path the panel and the snapshot are created when the menu is built, not when
            // the dropdown opens.
            var ui = new LoftOptionsUI();
            if (this.PersistentDataCount == 1) ui.SetArgs(this.PersistentData.DataItem(0));
            else ui.SetArgs(new LoftOptions());

            m_old_options = new List<LoftOptions>();
            foreach (var lo in this.PersistentData)
                m_old_options.Add(lo.DuplicateLoftOptions());

            Menu_AppendCustomItem(tsi.DropDown, ui.ToSwf(true), Menu_LoftOptionsKeyDown, true, 150, true);
            tsi.DropDownClosed += Menu_LoftOptionsClosed;

            return tsi;
        }

        /// <summary>
        /// Left empty, so this override adds no further prompt entries.
        /// </summary>
        protected override void Menu_AppendPromptMore(System.Windows.Forms.ToolStripDropDown menu)
        {
        }

        protected void Menu_LoftOptionsKeyDown(Grasshopper.GUI.GH_MenuCustomControl sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The hosted Windows Forms control is converted back to the Eto panel so its edited
            // options can be read.
            LoftOptionsUI control = sender.Control.ToEto() as LoftOptionsUI;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Return:
                    PersistentData.Clear();
                    PersistentData.Append(control.GetArgs());
                    ExpireSolution(true);
                    break;
                // Escape and Cancel both restore the snapshot. Keys other than these and Return
                // are ignored.
                case System.Windows.Forms.Keys.Escape:
                case System.Windows.Forms.Keys.Cancel:
                    PersistentData.Clear();
                    if (m_old_options != null) PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }

        /// <summary>
        /// Empties the snapshot once the dropdown closes. m_old_options stays non-null, so a later
        /// restore appends nothing until a new snapshot is taken.
        /// </summary>
        protected void Menu_LoftOptionsClosed(object sender, EventArgs e)
        {
            m_old_options.Clear();
        }

        public override Guid ComponentGuid => new Guid("{A8DA9901-F5FB-49ec-9CD1-DFA7B788263E}");

        protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.Parameter_LoftOptions_24x24;

    }
}
