/*
 * Makes a persistent parameter that holds any kind of data as IGH_Goo, collecting from upstream
 * sources and offering text-based manual entry. During a solution, CollectVolatileData_FromSources
 * gathers every source's tree into m_data, and OnVolatileDataCollected then runs
 * GenericDataCleanup to unwrap GH_ObjectWrapper items into more specific goo. The menu handlers
 * parse typed text with GH_Convert.ParseExpression, replace PersistentData and expire the
 * solution. Preview, render and bake calls are forwarded to base helpers or walk m_data directly.
 * Serialization stores the degrees flag and unwraps wrappers again after base.Read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI;
using Rhino.Display;
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using System.Linq;
using Grasshopper.GUI.HTML;
using System.Collections;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
    {
        /// <summary>
        /// Backing store for Hidden, the preview visibility flag required by IGH_PreviewObject.
        /// </summary>
        private bool m_hidden;

        public Param_GenericObject()
            : base(new GH_InstanceDescription("Data", "Data", "Contains a collection of generic data", "Params", "Primitive"))
        {
        }

        /// <summary>
        /// New empty items are GH_ObjectWrapper instances, the most general goo type.
        /// </summary>
        protected override IGH_Goo InstantiateT()
        {
            return new GH_ObjectWrapper();
        }
        protected override IGH_Goo PreferredCast(object data)
        {
           // Any input that GH_Convert.ToGoo can wrap is accepted; a null result means the cast
           // fails.
           IGH_Goo result = GH_Convert.ToGoo(data);
           if (null != result)
                return result;
           return null;
        }

        protected override void CollectVolatileData_FromSources()
        {
            // Clearing first means a parameter with no sources ends up with an empty tree rather
            // than stale data.
            VolatileData.Clear();
            if (SourceCount == 0)
                return;

            foreach (IGH_Param source in Sources)
            {
                source.CollectData();
                // Sources that did not reach the Collected or Computed phase add nothing, so their
                // paths are absent from the result.
                if (source.Phase != GH_SolutionPhase.Collected && source.Phase != GH_SolutionPhase.Computed) continue;

                // True when the source's runtime type is Param_GenericObject or a base type of it;
                // its tree is then merged whole rather than copied branch by branch.
                if (source.GetType().IsAssignableFrom(typeof(Param_GenericObject)))
                {
                    //This one is a generic parameter itself, we can have faster data merging.
                    m_data.MergeStructure((GH_Structure<IGH_Goo>)source.VolatileData);
                }
                else
                {
                    for (int p = 0; p < source.VolatileData.PathCount; p++)
                    {
                        GH_Path path = source.VolatileData.Path(p);
                        IList branch = source.VolatileData.Branch(p);

                        // An empty branch still gets its path created, so empty branches survive
                        // in the merged tree.
                        if (branch.Count == 0)
                        {
                            m_data.EnsurePath(path);
                        }
                        else
                        {
                            // Each item is cast to IGH_Goo as the branch is enumerated and the
                            // list is appended to the same path it had in the source.
                            List<IGH_Goo> data = new List<IGH_Goo>(branch.Count);
                            foreach (IGH_Goo datum in branch)
                                data.Add(datum);

                            m_data.AppendRange(data, path);
                        }
                    }
                }
            }
            m_data.TrimExcess();
        }

        protected override void OnVolatileDataCollected()
        {
            // Runs after collection so unwrapping applies to the merged data from all sources.
            GenericDataCleanup(m_data);
        }
        /// <summary>
        /// Public and static so other code can apply the same unwrapping to any goo tree. Items are
        /// replaced in place; paths and item counts never change, so indices stay aligned. Example:
        /// a wrapper holding a GH_Number becomes that GH_Number, a wrapper holding null becomes a
        /// null slot, and a wrapper whose value ToGoo cannot convert is left as it was.
        /// </summary>
        public static void GenericDataCleanup(GH_Structure<IGH_Goo> data)
        {
            if (null == data)
                return;

            // A null tree is ignored; null items are skipped, and goo that is not a wrapper is
            // left untouched.
            for (int p = 0; p < data.PathCount; p++)
            {
                for (int i = 0; i < data.Branches[p].Count; i++)
                {
                    IGH_Goo goo = data.Branches[p][i];
                    if (null == goo)
                        continue;

                    if (goo is GH_ObjectWrapper)
                    {
                        GH_ObjectWrapper wrapper = (GH_ObjectWrapper)goo;
                        if (null == wrapper.Value)
                        {
                            data.Branches[p][i] = null;
                            continue;
                        }
                        if (wrapper.Value is IGH_Goo)
                        {
                            data.Branches[p][i] = (IGH_Goo)wrapper.Value;
                            continue;
                        }

                        // This converts the wrapped value. The slot is only overwritten when the
                        // conversion yields something.
                        IGH_Goo wrapped = GH_Convert.ToGoo(wrapper.Value);
                        if (null != wrapped)
                            data.Branches[p][i] = wrapped;
                    }
                }
            }
        }

        public override string TypeName
        {
            get { return "Generic Data"; }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
        }
        protected override Bitmap Icon
        {
            get { return Grasshopper.Resources.Res_ObjectIcons.Param_Generic_24x24; }
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter(this);
            html.Title = "Object parameter";
            html.Description = "Represents a collection of... well, anything really. " +
                "This parameter type will happily eat whatever you decide to feed it. " +
                "As a result, the preview of this parameter may be incomplete as it might " +
                "fail to recognize some data types that could -under ideal circumstances- have " +
                "been displayed in the viewport.";
            html.ContactURI = "contact@support.example";

            html.AddRemark(
                "This is the only parameter type that does not duplicate its input data. " +
                "If the data is a primitive type such as Double, Integer, String or any other Structure or MarshalByRef type, a copy will be made automatically, " +
                "but all class instances will simply be referenced. Only after the data has been converted back into specific types can copies once more be made. <BR>" + Environment.NewLine +
                "This is only really a problem with components that operate on the actual data of Object parameters. The standard library that ships with this plugin has no such components.",
                GH_HtmlFormatterPalette.Red, GH_HtmlFormatterPalette.White);
            return html.HtmlFormat();
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            // The Degrees toggle appears only on parameters flagged as angles.
            if (AngleParameter)
            {
                ToolStripMenuItem item = Menu_AppendItem(menu, "Degrees", Menu_DegreesClicked, Grasshopper.Resources.Res_ContextMenu.Modifier_Degrees_16x16, true, UseDegrees);
                // Places the Degrees item relative to the Simplify, Graft, Flatten and Reverse
                // items.
                Menu_MoveItem(item, "Simplify", "Graft", "Flatten", "Reverse");
            }
        }
        /// <summary>
        /// The undo record is taken before the flag flips so undo restores the previous unit. The
        /// word in Description is swapped to match, and expiring the solution recomputes with the
        /// new unit.
        /// </summary>
        private void Menu_DegreesClicked(object sender, EventArgs e)
        {
            if (UseDegrees == true)
            {
                RecordUndoEvent("Use Radians");
                Description = Description.Replace("degrees", "radians");
            }
            else
            {
                RecordUndoEvent("Use Degrees");
                Description = Description.Replace("radians", "degrees");
            }

            UseDegrees = !UseDegrees;

            ExpireSolution(true);
        }

        /// <summary>
        /// Both flags are plain auto-properties; AngleParameter has to be set from outside for the
        /// Degrees menu, the state tag and serialization of UseDegrees to take effect.
        /// </summary>
        public bool AngleParameter { get; set; }
        public bool UseDegrees { get; set; }

        public override GH_StateTagList StateTags
        {
            get
            {
                GH_StateTagList tags = base.StateTags;
                // The degrees tag is shown only when the parameter is an angle and degrees are on.
                if (AngleParameter == true && UseDegrees == true)
                {
                    GH_StateTag_Degrees tag = new GH_StateTag_Degrees();
                    tags.Add(tag);
                }
                return tags;
            }
        }

        /// <summary>
        /// Both interactive prompts always return cancel; persistent values are entered only
        /// through the text menu items below.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<IGH_Goo> values)
        {
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Singular(ref IGH_Goo value)
        {
            return GH_GetterResult.cancel;
        }
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            String text = String.Empty;
            // The text box is pre-filled only when there is exactly one persistent item; with zero
            // or several it starts empty.
            if (1 == PersistentDataCount)
            {
                IGH_Goo first_item = PersistentData.FirstItem(false);
                if (null != first_item)
                    text = first_item.ToString();
            }

            ToolStripMenuItem item = new ToolStripMenuItem("Set Data Item");
            ToolStripTextBox text_box = Menu_AppendTextItem(item.DropDown, text, Menu_SingleGenericValueKeyDown, Menu_SingleGenericValueTextChanged, true, 200, true);

            return item;
        }
        /// <summary>
        /// Gives live feedback only: text is red while ParseExpression yields null or a null
        /// variant, and an empty box is shown as valid.
        /// </summary>
        protected void Menu_SingleGenericValueTextChanged(GH_MenuTextBox sender, string iText)
        {
            if (iText.Length == 0)
            {
                sender.TextBoxItem.ForeColor = SystemColors.WindowText;
                return;
            }

            GH_Variant val = GH_Convert.ParseExpression(iText, false);
            if (null == val || val.Type == GH_VariantType.@null)
                sender.TextBoxItem.ForeColor = Color.Red;
            else
                sender.TextBoxItem.ForeColor = SystemColors.WindowText;
        }
        protected void Menu_SingleGenericValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    sender.CloseEntireMenuStructure();
                    break;

                // Return always clears PersistentData first, so empty or unparsable text leaves
                // the parameter with no persistent values.
                case Keys.Return:
                    e.Handled = true;
                    
                    PersistentData.Clear();
                    string input = sender.Text;
                    if (input.Length > 0)
                    {
                        GH_Variant val = GH_Convert.ParseExpression(input, false);
                        if (val != null && val.Type != GH_VariantType.@null)
                            PersistentData.Append(val.ToGoo());
                    }
                    OnObjectChanged(GH_ObjectEventType.PersistentData);

                    // The menu closes only when exactly Shift or exactly Control is held; plain
                    // Return, or Shift and Control together, keep it open for more edits.
                    if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
                        sender.CloseEntireMenuStructure();

                    ExpireSolution(true);
                    break;
            }
        }

        /// <summary>
        /// Each persistent item becomes one text line in the editor, with the tree's paths kept.
        /// Null items and items whose proxy is missing or not parsable become null entries, so item
        /// positions in each branch stay the same.
        /// </summary>
        protected override ToolStripMenuItem Menu_CustomMultiValueItem()
        {
            GH_MultilineGooEditor text_box = new GH_MultilineGooEditor();
            var gooStrings = new GH_Structure<GH_String>();
            for (int p = 0; p < PersistentData.PathCount; p++)
            {
                GH_Path path = PersistentData.Path(p);
                List<IGH_Goo> branch = PersistentData.Branches[p];

                gooStrings.EnsurePath(path);

                if (null != branch)
                {
                    for (int i = 0; i < branch.Count; i++)
                    {
                        IGH_Goo item = branch[i];
                        if (null == item)
                        {
                            gooStrings.Append(null, path);
                        }
                        else if (item is GH_String)
                        {
                            var strItem = item as GH_String;
                            // String items are shown inside double quotes, marking them as string
                            // values in the editor.
                            gooStrings.Append(new GH_String("\"" + strItem.Value + "\"" ), path);
                        }
                        else
                        {
                            IGH_GooProxy proxy = item.EmitProxy();
                            if (null == proxy || !proxy.IsParsable)
                                gooStrings.Append(null, path);
                            else
                                gooStrings.Append(new GH_String(proxy.FormatInstance()), path);
                        }
                    }
                }
            }
            text_box.SetDataTree(gooStrings);

            ToolStripMenuItem menuItem = new ToolStripMenuItem("Set Multiple Data Items");
            Menu_AppendCustomItem(menuItem.DropDown, text_box, Menu_MultiValueKeyDown);

            return menuItem;
        }
        /// <summary>
        /// On Return every line in the editor is parsed back into goo, and the resulting tree
        /// replaces PersistentData. Null or empty lines become null items, and text ParseExpression
        /// cannot read is kept as a plain GH_String, so no line is dropped.
        /// </summary>
        protected void Menu_MultiValueKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    sender.CloseEntireMenuStructure();
                    break;

                case Keys.Return:
                    GH_MultilineGooEditor ctrl = sender.Control as GH_MultilineGooEditor;
                    if (null == ctrl)
                        return;

                    // Recorded before PersistentData is cleared so undo can restore the previous
                    // values.
                    RecordPersistentDataEvent("Set Multiple Data Items");

                    GH_Structure<GH_String> input = ctrl.GetDataTree<GH_String>();

                    GH_Structure<IGH_Goo> output = new GH_Structure<IGH_Goo>();
                    for (int p = 0; p < input.PathCount; p++)
                    {
                        GH_Path path = input.Path(p);
                        List<GH_String> branch = input.Branches[p];

                        output.EnsurePath(path);

                        for (int i = 0; i < branch.Count; i++)
                        {
                            if (null == branch[i])
                            {
                                output.Append(null, path);
                                continue;
                            }

                            string text = branch[i].Value;
                            if (null == text || text.Length == 0)
                            {
                                output.Append(null, path);
                                continue;
                            }

                            GH_Variant val = GH_Convert.ParseExpression(text, false);
                            if (null == val || val.Type == GH_VariantType.@null)
                                output.Append(new GH_String(text), path);
                            else
                                output.Append(val.ToGoo(), path);
                        }
                    }

                    // The new tree is built fully before the old data is cleared, so
                    // PersistentData is modified only after all lines have been parsed.
                    PersistentData.Clear();
                    PersistentData.MergeStructure(output);
                    OnObjectChanged(GH_ObjectEventType.PersistentData);

                    if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
                        sender.CloseEntireMenuStructure();

                    ExpireSolution(true);
                    break;
            }
        }

        public bool Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }
        public bool IsPreviewCapable
        {
            get { return true; }
        }
        /// <summary>
        /// The box comes from the base preview helper, which the viewport uses to fit clipping
        /// planes around drawn data.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get { return Preview_ComputeClippingBox(); }
        }

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }
        
        public void AppendRenderGeometry(GH_RenderArgs args)
        {
            Render_AppendGeometry(args);
        }
        /// <summary>
        /// True whenever volatile data exists, even if none of it can be baked.
        /// </summary>
        public bool IsBakeCapable
        {
            get { return !m_data.IsEmpty; }
        }
        public void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
        {
            BakeGeometry(doc, null, obj_ids);
        }
        /// <summary>
        /// Default document attributes are used when none are given. Only items that implement
        /// IGH_BakeAwareData are baked, and an id is added only when that item reports success.
        /// </summary>
        public void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
        {
            if (null == att)
                att = doc.CreateDefaultAttributes();

            foreach (object value in m_data)
            {
                if (null == value)
                    continue;

                if (value is IGH_BakeAwareData)
                {
                    Guid id;
                    IGH_BakeAwareData baker = (IGH_BakeAwareData)value;
                    if (baker.BakeGeometry(doc, att, out id))
                        obj_ids.Add(id);
                }
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{8ec86459-bf01-4409-baee-174d0d2b13d0}"); }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // UseDegrees is written only for angle parameters.
            if (AngleParameter == true)
                writer.SetBoolean("UseDegrees", UseDegrees);

            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A missing entry resets UseDegrees to false, so a value from earlier use does not
            // remain.
            if (reader.ItemExists("UseDegrees"))
                UseDegrees = reader.GetBoolean("UseDegrees");
            else
                UseDegrees = false;

            // The unwrapping below needs the persistent data loaded by base.Read, so it has to
            // come after that call.
            bool rc = base.Read(reader);

            // unwrap ObjectWrapper items
            for (int p = 0; p < PersistentData.PathCount; p++)
            {
                GH_Path path = PersistentData.Path(p);
                List<IGH_Goo> branch = PersistentData.Branches[p];

                for (int i = 0; i < branch.Count; i++)
                {
                    if (null == branch[i])
                        continue;

                    if (!(branch[i] is GH_ObjectWrapper))
                        continue;

                    GH_ObjectWrapper wrapper = (GH_ObjectWrapper)branch[i];
                    if (null == wrapper.Value)
                    { 
                        branch[i] = null;
                        continue;
                    }
                    
                    IGH_Goo goo = wrapper.Value as IGH_Goo;
                    if (null == goo)
                        continue;

                    branch[i] = goo;
                }
            }

            return rc;
        }
    }
}
