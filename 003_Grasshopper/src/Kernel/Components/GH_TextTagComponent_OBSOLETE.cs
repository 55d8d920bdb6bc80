/*
 * Two text-tag components collect one point and string per solve iteration, draw each as
 * screen-space text at a pixel height, and bake each as a Rhino text dot. Each resets its tag list
 * and clipping box when iteration 0 begins, appends one tag per valid iteration, and reads that
 * list when drawing and baking. The tag height starts from the shared setting Text2DTagSize, can
 * be changed through TagHeight or the context menu, and is stored per instance under TagHeight in
 * the file. GH_TextTagComponent adds an optional colour per tag; GH_TextTagComponent_OBSOLETE has
 * none and is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Components
{
    public class GH_TextTagComponent_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Replaced with a new list at iteration 0 of each solution and emptied by ClearData;
        /// drawing and baking still guard against null.
        /// </summary>
        private List<GH_TextTag> m_tags = new List<GH_TextTag>();
        private BoundingBox m_clip_box = new BoundingBox();
        /// <summary>
        /// Read from the shared Text2DTagSize setting when the instance is created, or 12 if the
        /// setting is absent; later changes to the setting do not reach existing instances.
        /// </summary>
        private int m_height = Instances.Settings.GetValue("Text2DTagSize", 12);

        public GH_TextTagComponent_OBSOLETE()
          : base("Text Tag", "Tag", "Represents a list of text tags in a Rhino viewport", "Vector", "Point")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Location", "L", "Location of text tag", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "The text to display", GH_ParamAccess.item);

            pManager.HideParameter(0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Tags are baked as text dots
        }

        public override void ClearData()
        {
            base.ClearData();
            // Empties the list but leaves the clip box; SolveInstance replaces both at iteration 0
            // of the next solution.
            m_tags.Clear();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // There is no BeforeSolveInstance override here, so the first iteration does the
            // per-solution reset of the tag list and clip box.
            if (DA.Iteration == 0)
            {
                m_clip_box = BoundingBox.Empty;
                m_tags = new List<GH_TextTag>();
            }

            Point3d pt = Point3d.Unset;
            String txt = null;

            if (!DA.GetData(0, ref pt)) { return; }
            // Both location and text must resolve, else the iteration adds no tag.
            if (!DA.GetData(1, ref txt)) { return; }

            if (!pt.IsValid) { return; }
            // These mirror GH_TextTag's own checks, so its assertions are not reached from here.
            if (txt == null) { return; }
            if (txt.Length == 0) { return; }

            // Only the anchor point enters the clip box, because the text is drawn at a pixel
            // height and has no model-space extent.
            m_clip_box.Union(pt);
            m_tags.Add(new GH_TextTag(pt, txt));
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter(this);
            html.Title = "Text tags";
            html.Description = "A text tag component allows you to draw text in the viewport as feedback items. Text and location are specified as input parameters. When text tags are baked they turn into Text Dots.";
            html.ContactURI = "contact@tags.example";
            html.AddRemark("There is a bug in the TextTag component that sometimes results in incorrect text on the screen.", GH_HtmlFormatterPalette.Red, GH_HtmlFormatterPalette.White);
            return html.HtmlFormat();
        }

        /// <summary>
        /// Hidden exposure keeps this component off the toolbar tabs.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Grasshopper.Resources.Res_ObjectIcons.Obj_TextTag_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{4B3D38D3-0620-42e5-9AE8-0D4D9AD914CD}"); }
        }

        public override void BakeGeometry(Rhino.RhinoDoc doc, List<System.Guid> obj_ids)
        {
            // Base baking runs first; then each stored tag that passes the point and text checks
            // becomes a text dot with the document's default attributes.
            base.BakeGeometry(doc, obj_ids);

            Rhino.DocObjects.ObjectAttributes att = doc.CreateDefaultAttributes();

            if (m_tags != null)
            {
                foreach (GH_TextTag tag in m_tags)
                {
                    if (!tag.m_P.IsValid) { continue; }
                    if (tag.m_T == null) { continue; }
                    if (tag.m_T.Length == 0) { continue; }

                    obj_ids.Add(doc.Objects.AddTextDot(tag.m_T, tag.m_P));
                }
            }
        }

        public override bool IsPreviewCapable
        {
            get { return true; }
        }
        public override BoundingBox ClippingBox
        {
            get { return m_clip_box; }
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Nothing is drawn for a locked component, and the base preview is not called here.
            if (Locked) { return; }

            if (m_tags != null)
            {
                Color clr = args.WireColour;
                int height = m_height;

                if (Attributes.Selected)
                {
                    clr = args.WireColour_Selected;
                }

                foreach (GH_TextTag tag in m_tags)
                {
                    // Passing true centres the text on the point, and height is in screen pixels,
                    // so tags keep their on-screen size as the view zooms.
                    args.Display.Draw2dText(tag.m_T, clr, tag.m_P, true, height);
                }
            }
        }

        class GH_TextTag
        {
            public Point3d m_P;
            public string m_T;

            /// <summary>
            /// Holds one point and its text; invalid input is reported through Tracing.Assert, and
            /// the fields are assigned after those checks.
            /// </summary>
            public GH_TextTag(Point3d nPoint, string nText)
            {
                if (!nPoint.IsValid)
                {
                    Tracing.Assert(new Guid("{3B02374E-C942-452c-9343-BD3E49484028}"), "GH_TextTag cannot be constructed with an invalid Point parameter");
                }
                if (string.IsNullOrEmpty(nText))
                {
                    Tracing.Assert(new Guid("{E7CE30AF-7CED-489c-82B0-E347DCE99080}"), "GH_TextTag cannot be constructed with a null or zero-length String parameter");
                }

                m_P = nPoint;
                m_T = nText;
            }
        }

        /// <summary>
        /// The setter also writes the shared Text2DTagSize setting, so components created
        /// afterwards start at this height; the menu handlers below change only m_height and leave
        /// the setting alone.
        /// </summary>
        public int TagHeight
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
                Instances.Settings.SetValue("Text2DTagSize", value);
            }
        }
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // Each item is checked when m_height matches its size, so a height outside 8, 10, 12,
            // 14, 18 and 22, say 16 set through TagHeight, leaves no item checked.
            GH_DocumentObject.Menu_AppendItem(menu, "Titlin'", Menu_TitlinClicked, true, m_height == 8);
            GH_DocumentObject.Menu_AppendItem(menu, "Wee", Menu_WeeClicked, true, m_height == 10);
            GH_DocumentObject.Menu_AppendItem(menu, "Teensy", Menu_TeensyClicked, true, m_height == 12);
            GH_DocumentObject.Menu_AppendItem(menu, "Small", Menu_SmallClicked, true, m_height == 14);
            GH_DocumentObject.Menu_AppendItem(menu, "Medium", Menu_MediumClicked, true, m_height == 18);
            GH_DocumentObject.Menu_AppendItem(menu, "Large", Menu_LargeClicked, true, m_height == 22);
        }
        /// <summary>
        /// Sets this instance's height only, then redraws so viewports show the new size at once.
        /// </summary>
        private void Menu_TitlinClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 8;
            Instances.RedrawAll();
        }
        private void Menu_WeeClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 10;
            Instances.RedrawAll();
        }
        private void Menu_TeensyClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 12;
            Instances.RedrawAll();
        }
        private void Menu_SmallClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 14;
            Instances.RedrawAll();
        }
        private void Menu_MediumClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 18;
            Instances.RedrawAll();
        }
        private void Menu_LargeClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 22;
            Instances.RedrawAll();
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The height is written before the base data, under the TagHeight key that Read looks
            // for.
            writer.SetInt32("TagHeight", m_height);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetInt32 leaves the value untouched when the key is missing, so resetting to 12
            // first makes files without TagHeight load at 12 instead of the shared setting's
            // value.
            m_height = 12;
            reader.TryGetInt32("TagHeight", ref m_height);
            return base.Read(reader);
        }
    }

    public class GH_TextTagComponent : GH_Component
    {
        /// <summary>
        /// Static, so shared by every instance in the process: the message in Menu_TitlinClicked is
        /// printed only the first time any instance picks Titlin'.
        /// </summary>
        private static bool static_Menu_TitlinClicked_b_shrink = false;
        private List<GH_TextTag> m_tags = new List<GH_TextTag>();
        private BoundingBox m_clip_box = new BoundingBox();
        private int m_height = Instances.Settings.GetValue("Text2DTagSize", 12);

        public GH_TextTagComponent()
          : base("Text Tag", "Tag", "Represents a list of text tags in a Rhino viewport", "Display", "Dimensions")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Location", "L", "Location of text tag", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "The text to display", GH_ParamAccess.item);
            pManager.AddColourParameter("Colour", "C", "Optional colour for tag", GH_ParamAccess.item);

            pManager.HideParameter(0);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        public override void ClearData()
        {
            base.ClearData();
            m_tags.Clear();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Reset on the first iteration, as in the obsolete component, since there is no
            // BeforeSolveInstance override.
            if (DA.Iteration == 0)
            {
                m_clip_box = BoundingBox.Empty;
                m_tags = new List<GH_TextTag>();
            }

            Point3d pt = Point3d.Unset;
            String txt = null;
            // Transparent has alpha 0; if no colour arrives it stays so, and drawing and baking
            // then fall back to the wire colour and the attribute colour.
            Color col = Color.Transparent;

            if (!DA.GetData<Point3d>(0, ref pt)) { return; }
            if (!DA.GetData<String>(1, ref txt)) { return; }
            DA.GetData(2, ref col);

            if (!pt.IsValid) { return; }
            if (txt == null) { return; }
            if (txt.Length == 0) { return; }

            // As in the obsolete component, only the anchor point grows the clip box.
            m_clip_box.Union(pt);
            m_tags.Add(new GH_TextTag(pt, txt, col));
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter(this);
            html.Title = "Text tags";
            html.Description = "A text tag component allows you to draw little Strings in the viewport as feedback items. Text and location are specified as input parameters. When text tags are baked they turn into Text Dots.";
            html.ContactURI = "contact@tags.example";
            html.AddRemark("There is a bug in the TextTag component that sometimes results in incorrect text on the screen.", GH_HtmlFormatterPalette.Red, GH_HtmlFormatterPalette.White);
            return html.HtmlFormat();
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Grasshopper.Resources.Res_ObjectIcons.Obj_TextTag_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{3B220754-4114-4170-B6C3-B286B86ED524}"); }
        }

        public override void BakeGeometry(Rhino.RhinoDoc doc, List<System.Guid> obj_ids)
        {
            // Passing null attributes makes the overload below use the document defaults.
            BakeGeometry(doc, null, obj_ids);
        }

        public override void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
        {
            if (att == null)
            {
                att = doc.CreateDefaultAttributes();
            }

            if (m_tags != null)
            {
                foreach (GH_TextTag tag in m_tags)
                {
                    if (!tag.m_P.IsValid) { continue; }
                    if (tag.m_T == null) { continue; }
                    if (tag.m_T.Length == 0) { continue; }

                    // Duplicated per tag, so one tag's colour override does not change the
                    // caller's attributes or the next tag.
                    Rhino.DocObjects.ObjectAttributes oa = att.Duplicate();
                    // Only a colour with alpha above 0 overrides; otherwise the dot keeps the
                    // colour source of the given attributes.
                    if (tag.m_C.A > 0)
                    {
                        oa.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
                        oa.ObjectColor = tag.m_C;
                    }

                    // The id from AddTextDot is added to obj_ids as returned.
                    obj_ids.Add(doc.Objects.AddTextDot(tag.m_T, tag.m_P, oa));
                }
            }
        }
        public override bool IsPreviewCapable
        {
            get { return true; }
        }
        public override BoundingBox ClippingBox
        {
            get { return m_clip_box; }
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked) { return; }

            if (m_tags != null)
            {
                Color clr = args.WireColour;
                // Selection swaps in the selected wire colour, used for every tag without a colour
                // of its own.
                if (Attributes.Selected) { clr = args.WireColour_Selected; }

                int height = m_height;
                foreach (GH_TextTag tag in m_tags)
                {
                    Color t = new Color();
                    // Alpha 0 marks a tag with no colour of its own, such as one left Transparent
                    // because input C was empty.
                    if (tag.m_C.A == 0)
                    {
                        t = clr;
                    }
                    else
                    {
                        t = tag.m_C;
                    }
                    args.Display.Draw2dText(tag.m_T, t, tag.m_P, true, height);
                }
            }
        }

        /// <summary>
        /// Like the obsolete tag, plus the colour, which may be Transparent.
        /// </summary>
        class GH_TextTag
        {
            public Point3d m_P;
            public string m_T;
            public Color m_C;

            public GH_TextTag(Point3d nPoint, string nText, Color nColour)
            {
                if (!nPoint.IsValid)
                {
                    Tracing.Assert(new Guid("{3B02374E-C942-452c-9343-BD3E49484028}"), "GH_TextTag cannot be constructed with an invalid Point parameter");
                }
                if (String.IsNullOrEmpty(nText))
                {
                    Tracing.Assert(new Guid("{E7CE30AF-7CED-489c-82B0-E347DCE99080}"), "GH_TextTag cannot be constructed with a null or zero-length String parameter");
                }

                m_P = nPoint;
                m_T = nText;
                m_C = nColour;
            }
        }

        public int TagHeight
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
                Instances.Settings.SetValue("Text2DTagSize", value);
            }
        }
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendItem(menu, "Titlin'", Menu_TitlinClicked, true, m_height == 8);
            GH_DocumentObject.Menu_AppendItem(menu, "Wee", Menu_WeeClicked, true, m_height == 10);
            GH_DocumentObject.Menu_AppendItem(menu, "Teensy", Menu_TeensyClicked, true, m_height == 12);
            GH_DocumentObject.Menu_AppendItem(menu, "Small", Menu_SmallClicked, true, m_height == 14);
            GH_DocumentObject.Menu_AppendItem(menu, "Medium", Menu_MediumClicked, true, m_height == 18);
            GH_DocumentObject.Menu_AppendItem(menu, "Large", Menu_LargeClicked, true, m_height == 22);
        }
        /// <summary>
        /// Besides setting the height, the first Titlin' pick in the process prints a line to the
        /// Rhino command line, guarded by the static flag.
        /// </summary>
        private void Menu_TitlinClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 8;
            Instances.RedrawAll();
            if (!static_Menu_TitlinClicked_b_shrink)
            {
                Rhino.RhinoApp.WriteLine("I'll shrrrink you!");
            }
            static_Menu_TitlinClicked_b_shrink = true;
        }
        private void Menu_WeeClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 10;
            Instances.RedrawAll();
        }
        private void Menu_TeensyClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 12;
            Instances.RedrawAll();
        }
        private void Menu_SmallClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 14;
            Instances.RedrawAll();
        }
        private void Menu_MediumClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 18;
            Instances.RedrawAll();
        }
        private void Menu_LargeClicked(System.Object sender, System.EventArgs e)
        {
            m_height = 22;
            Instances.RedrawAll();
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetInt32("TagHeight", m_height);
            return base.Write(writer);
        }
        /// <summary>
        /// Same fallback to 12 as the obsolete component when TagHeight is absent.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            m_height = 12;
            reader.TryGetInt32("TagHeight", ref m_height);
            return base.Read(reader);
        }

    }
}
