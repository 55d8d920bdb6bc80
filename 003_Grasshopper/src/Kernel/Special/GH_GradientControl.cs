/*
 * Gradient component that turns a number t into a colour by normalising it against the domain L0
 * to L1 and sampling its gradient. The gradient object is shared with the canvas attributes, which
 * edit it directly; its change and selection events come back here to recompute or just redraw.
 * Document files keep the gradient in a chunk named "Gradient" and state snapshots keep it as an
 * XML string. The user's default gradient and preset list live in a settings store as XML strings
 * keyed "default" and "preset:0", "preset:1" and so on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Gradient;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;

namespace Grasshopper.Kernel.Special
{
    public class GH_GradientControl : GH_Component, IGH_StateAwareObject
    {
        #region members
        /// <summary>
        /// Shared with the attributes and menus; set through the Gradient property so its event
        /// hooks stay attached to the current object.
        /// </summary>
        protected GH_Gradient m_gradient;
        #endregion

        #region constructor/destructor
        public GH_GradientControl()
          : base("Gradient", "Gradient", "Represents a multiple colour gradient", "Params", "Input")
        {
            // A new control starts from the user's stored default, or from a built-in gradient
            // when none is stored.
            Gradient = DefaultGradient;
        }
        #endregion

        #region interface
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Lower limit", "L0", "Lower limit of gradient range", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Upper limit", "L1", "Upper limit of gradient range", GH_ParamAccess.item, 1.0);
            // Unlike the limits, t has no default, so the component produces nothing until t is
            // supplied.
            pManager.AddNumberParameter("Parameter", "t", "Parameter along gradient range", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Colour along gradient at parameter", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number L0 = null;
            GH_Number L1 = null;
            GH_Number t = null;

            // Any missing or invalid input ends the solve without setting the output.
            if (!DA.GetData<GH_Number>(0, ref L0)) return;
            if (!DA.GetData<GH_Number>(1, ref L1)) return;
            if (!DA.GetData<GH_Number>(2, ref t)) return;

            if (!L0.IsValid) return;
            if (!L1.IsValid) return;
            if (!t.IsValid) return;

            // Example: L0 = 2, L1 = 6, t = 3 gives length 4 and ct = (3 - 2) / 4 = 0.25. Reversed
            // limits give a negative length and flip the gradient: L0 = 1, L1 = 0, t = 0.25 gives
            // ct = 0.75.
            double length = L1.Value - L0.Value;
            // Dividing by a zero length would give infinity or NaN, so the component warns and
            // outputs the colour at the gradient's start instead.
            if (length == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot evaluate a gradient with a zero-length range");
                DA.SetData(0, Gradient.ColourAt(0.0));
                return;
            }

            // Values of t outside the limits give ct outside 0 to 1; how those are coloured is
            // left to ColourAt.
            double ct = (t.Value - L0.Value) / length;
            DA.SetData(0, Gradient.ColourAt(ct));
        }
        public override void CreateAttributes()
        {
            // Swaps in the custom attributes that draw and edit the gradient on the canvas.
            m_attributes = new GH_GradientControlAttributes(this);
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{6DA9F120-3AD0-4b6e-9FE0-F8CDE3A649B7}");
            }
        }
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.tertiary;
            }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Res_ObjectIcons.Obj_Gradient_24x24;
            }
        }
        protected internal override string HtmlHelp_Source()
        {
            var html = new GH_HtmlFormatter(this);
            html.Title = "Gradient Control";
            html.Description = "Gradient controls allow you to define a colour gradient within a numeric domain. By default the unit domain (0.0 ~ 1.0) is used, but this can be adjusted via the L0 and L1 input parameters.";
            html.ContactURI = "contact@plugin-support.example";

            html.AddRemark("You can activate the Gradient Editor by double clicking on a Gradient control. The Gradient Editor allows you to alter the colours and position of each grip.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

            html.AddRemark("By default, colours between grips are interpolated smoothly. If you change the Gradient type to <i>Linear</i>, the colour transitions across grips will become sharp.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            html.AddRemark("If you lock a gradient, you will no longer be able to drag the grips. If you want to change a locked gradient, you can either unlock it temporarily or use the Gradient Editor, which is never locked.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            html.AddRemark("You can alter the position of a grip without the Gradient Editor by dragging it along the Gradient rail.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            html.AddRemark("You can alter the colour of a grip without the Gradient Editor by right clicking <b>on</b> the grip.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            html.AddRemark("You can add new grips by clicking and dragging from the spectrum icon in the upper left corner. New grips are assigned a random colour, but once you place it on the rail, a colour menu will pop up automatically.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            html.AddRemark("You can remove grips by dragging them off the gradient area. You have to drag them well beyond the gradient extents.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

            return html.HtmlFormat();
        }
        /// <summary>
        /// Builds the context menu; the Presets submenu is filled from GradientPresets each time
        /// this runs, so it reflects the stored list at that moment.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendObjectName(menu);

            Menu_AppendSeparator(menu);

            Menu_AppendItem(menu, "Locked", Menu_LockedClicked, true, Gradient.Locked);
            Menu_AppendItem(menu, "Linear Interpolation", Menu_LinearInterpolationClicked, Resources.Res_ContextMenu.Graph_Linear_16x16, true, Gradient.Linear);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Set As Default", Menu_SetDefaultClicked);
            var togg = Menu_AppendItem(menu, "Presets");
            if (togg.DropDown is ToolStripDropDownMenu) ((ToolStripDropDownMenu)(togg.DropDown)).ShowImageMargin = false;
            var presets = GradientPresets;
            for (int i = 0; i < presets.Count; i++)
            {
                // Each preset item carries its gradient and its position in the list just read;
                // the MouseDown handler uses that position to delete the matching entry.
                var itm = new GH_GradientMenuItem();
                itm.DisplayStyle = ToolStripItemDisplayStyle.None;
                itm.Text = "GRADIENT PRESET";
                itm.Margin = new System.Windows.Forms.Padding(1);
                itm.Gradient = presets[i];
                itm.Index = i;
                itm.MouseDown += Menu_SetPresetClicked;
                togg.DropDownItems.Add(itm);
            }
            Menu_AppendItem(togg.DropDown, "Add Current Gradient", Menu_AddPresetClicked);
            Menu_AppendSeparator(menu);
            Menu_AppendRuntimeMessages(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendObjectHelp(menu);

            return true;
        }
        /// <summary>
        /// Toggles the grip lock and only redraws, recording no undo event and leaving the solution
        /// alone.
        /// </summary>
        private void Menu_LockedClicked(object sender, System.EventArgs e)
        {
            Gradient.Locked = !Gradient.Locked;
            Instances.RedrawCanvas();
        }
        private void Menu_LinearInterpolationClicked(object sender, System.EventArgs e)
        {
            // The undo record is taken before the flag flips so undoing restores the previous
            // interpolation mode.
            RecordUndoEvent("Gradient Mode");
            Gradient.Linear = !Gradient.Linear;
        }
        private void Menu_SetDefaultClicked(object sender, System.EventArgs e)
        {
            // Serialises the current gradient into the settings store as the default for new
            // controls; later edits to this control do not change the stored copy.
            DefaultGradient = m_gradient;
        }
        private void Menu_AddPresetClicked(object sender, System.EventArgs e)
        {
            // When nothing is stored the getter returns the built-in presets, so the first added
            // gradient is saved together with those eight.
            var presets = GradientPresets;
            if(presets==null)
                presets = new List<GH_Gradient>();
            presets.Add(m_gradient);
            GradientPresets = presets;
        }
        private void Menu_SetPresetClicked(object sender, MouseEventArgs e)
        {
            GH_GradientMenuItem itm = sender as GH_GradientMenuItem;
            // An item flagged for deletion: after a Yes answer the entry at the item's index is
            // removed and the whole list rewritten; No or Cancel leave it alone, and either way
            // the click does not apply the preset.
            if (itm.DeleteRequested)
            {
                if (System.Windows.Forms.MessageBox.Show("Are you sure you want to delete the Gradient Preset?", "Delete Preset", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3) == System.Windows.Forms.DialogResult.Yes)
                {
                    var presets = GradientPresets;
                    presets.RemoveAt(itm.Index);
                    GradientPresets = presets;
                }
                return;
            }
            // Undo is recorded first; the assignment then moves the event hooks onto the preset,
            // and the explicit expire is needed because the setter itself raises no change.
            RecordUndoEvent("Set Gradient");
            Gradient = itm.Gradient;
            ExpireSolution(true);
        }
        /// <summary>
        /// A null value is ignored, so the field keeps its current gradient; otherwise the change
        /// and selection handlers move from the old object to the new one, so only the current
        /// gradient can expire or redraw this component.
        /// </summary>
        public GH_Gradient Gradient
        {
            get
            {
                return m_gradient;
            }
            set
            {
                if (value == null) return;

                if (m_gradient != null)
                {
                    // Remove event hooks.
                    m_gradient.GradientChanged -= GradientChanged;
                    m_gradient.SelectionChanged -= SelectionChanged;
                    m_gradient = null;
                }

                if (value != null)
                {
                    m_gradient = value;
                    m_gradient.GradientChanged += GradientChanged;
                    m_gradient.SelectionChanged += SelectionChanged;
                }
            }
        }
        /// <summary>
        /// Grip colour or position changes alter the output, so the solution is expired and
        /// recomputed.
        /// </summary>
        private void GradientChanged(Object sender, GH_GradientChangedEventArgs e)
        {
            ExpireSolution(true);
        }
        /// <summary>
        /// A selection change alters only the drawing, so the canvas is redrawn without
        /// recomputing.
        /// </summary>
        private void SelectionChanged(Object sender, GH_GradientChangedEventArgs e)
        {
            Instances.RedrawCanvas();
        }
        public override bool Write(GH_IWriter writer)
        {
            // The gradient chunk is written before the base component data; Read looks it up by
            // the same name.
            GH_IWriter gradient_chunk = writer.CreateChunk("Gradient");
            Gradient.Write(gradient_chunk);

            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // When the chunk is found, its data is read into the existing gradient object, so the
            // event hooks stay in place.
            GH_IReader gradient_chunk = reader.FindChunk("Gradient");
            if (gradient_chunk == null)
            {
                // A missing chunk is reported as an error but the load continues with the default
                // gradient.
                reader.AddMessage("Gradient chunk is missing, archive is corrupt", GH_Message_Type.error);
                Gradient = DefaultGradient;
            }
            else
                Gradient.Read(gradient_chunk);

            return base.Read(reader);
        }

        #endregion

        #region defaults and presets
        /// <summary>
        /// Falls back to a built-in gradient whenever the store is empty, has no "default" key,
        /// holds an empty string, or holds XML that fails to read.
        /// </summary>
        public static GH_Gradient DefaultGradient
        {
          get
          {
            var server = new GH_SettingsServer("grasshopper_gradients");
            if (server.Count == 0)
              return GH_Gradient.SoGay();

            if (!server.ConstainsEntry("default"))
              return GH_Gradient.SoGay();

            string xml = server.GetValue("default", string.Empty);
            if (string.IsNullOrEmpty(xml))
              return GH_Gradient.SoGay();

            GH_Gradient grad = Xml2Gradient(xml);
            if (grad == null)
              return GH_Gradient.SoGay();

            return grad;
          }
          // A null value stores a gradient with one white grip at 0.5 instead; anything else is
          // converted to XML and written to the persistent settings straight away.
          set
          {
            if (value == null)
            {
              value = new GH_Gradient();
              value.AddGrip(0.5, System.Drawing.Color.White);
            }

            var server = new GH_SettingsServer("grasshopper_gradients");
            server.SetValue("default", Gradient2Xml(value));
            server.WritePersistentSettings();
          }
        }
        public static List<GH_Gradient> GradientPresets
        {
          get
          {
            var server = new GH_SettingsServer("grasshopper_gradients");

            var rc = new List<GH_Gradient>();
            if (server.Count > 0)
            {
              // Reads keys in order and stops at the first missing index, so a gap hides every
              // later preset; empty strings and gradients that fail to read are skipped, so list
              // positions need not match key numbers.
              for (int i = 0; i < int.MaxValue; i++)
              {
                string key = "preset:" + i;
                if (!server.ConstainsEntry(key)) break;
                string xml = server.GetValue(key, string.Empty);
                if (string.IsNullOrEmpty(xml)) continue;
                GH_Gradient grad = Xml2Gradient(xml);
                if (grad != null)
                  rc.Add(grad);
              }
            }

            // With nothing usable stored, the eight built-in gradients are returned instead,
            // without being written back.
            if (rc.Count == 0)
            {
              rc.Add(GH_Gradient.SoGay());
              rc.Add(GH_Gradient.GreyScale());
              rc.Add(GH_Gradient.EarthlyBrown());
              rc.Add(GH_Gradient.Forest());
              rc.Add(GH_Gradient.Traffic());
              rc.Add(GH_Gradient.Heat());
              rc.Add(GH_Gradient.Spectrum());
              rc.Add(GH_Gradient.Zebra());
            }

            return rc;
          }
          set
          {
            var server = new GH_SettingsServer("grasshopper_gradients");

            // Deletes the old run of keys from "preset:0" up to the first gap before writing, so a
            // shorter list leaves no stale entries behind.
            for (int i = 0; i < int.MaxValue; i++)
            {
              string key = "preset:" + i;
              if (!server.ConstainsEntry(key)) break;
              server.DeleteValue(key);
            }

            if (value == null || value.Count == 0)
            {
              server.WritePersistentSettings();
              return;
            }

            // Example: a three-item list is written to "preset:0" through "preset:2", in list
            // order.
            for (int i = 0; i < value.Count; i++)
            {
              string key = "preset:" + i;
              server.SetValue(key, Gradient2Xml(value[i]));
            }

            server.WritePersistentSettings();
          }
        }
        /// <summary>
        /// Returns null when the gradient fails to write, otherwise the XML of a loose chunk named
        /// "gradient".
        /// </summary>
        private static string Gradient2Xml(GH_Gradient grad)
        {
          var grad_chunk = new GH_LooseChunk("gradient");
          if (!grad.Write(grad_chunk))
            return null;

          return grad_chunk.Serialize_Xml();
        }
        /// <summary>
        /// Inverse of Gradient2Xml; a gradient whose Read reports failure yields null, which the
        /// callers treat like a missing entry.
        /// </summary>
        private static GH_Gradient Xml2Gradient(string xml)
        {
          var grad_chunk = new GH_LooseChunk("gradient");
          grad_chunk.Deserialize_Xml(xml);

          var grad = new GH_Gradient();
          if (!grad.Read(grad_chunk))
            return null;

          return grad;
        }
        #endregion
        #region state

        /// <summary>
        /// Captures the current gradient as XML in the same chunk format as the stored presets.
        /// </summary>
        public string SaveState()
        {
            GH_LooseChunk chunk = new GH_LooseChunk("gradient");
            m_gradient.Write(chunk);
            return chunk.Serialize_Xml();
        }

        /// <summary>
        /// Reads the XML back into the existing gradient object, keeping its event hooks, then
        /// marks the solution expired.
        /// </summary>
        public void LoadState(string state)
        {
            GH_LooseChunk chunk = new GH_LooseChunk("gradient");
            chunk.Deserialize_Xml(state);
            m_gradient.Read(chunk);
            ExpireSolution(false);
        }

        #endregion
    }
}
