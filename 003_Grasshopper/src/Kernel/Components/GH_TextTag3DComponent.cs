/*
 * Builds one Rhino Text3d per solve iteration from a plane, text, size, optional colour and a
 * justification code, then draws those tags in viewports and bakes them as text objects.
 * BeforeSolveInstance starts empty tag and colour lists and an empty clipping box. SolveInstance
 * appends to both lists and grows the box, while ClippingBox, DrawViewportWires and BakeGeometry
 * only read that state, and ClearData disposes the tags. GH_TextTag3DUpgrader swaps an older
 * component for this one and gives it the justification input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace Grasshopper.Kernel.Components
{
    public class GH_TextTag3DComponent : GH_Component
    {
        /// <summary>
        /// Parallel to m_tags: index i holds the colour for tag i, with alpha 0 meaning no colour
        /// was given; SolveInstance appends to both lists together.
        /// </summary>
        List<Color> m_colours;
        List<Text3d> m_tags;
        BoundingBox m_clip;
        public GH_TextTag3DComponent()
          : base("Text Tag 3D", "Tag", "Represents a list of 3D text tags in a Rhino viewport", "Display", "Dimensions")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Location", "L", "Location and orientation of text tag", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "The text to display", GH_ParamAccess.item);
            pManager.AddNumberParameter("Size", "S", "Size of text", GH_ParamAccess.item, 1.0);
            pManager.AddColourParameter("Colour", "C", "Optional colour of tag", GH_ParamAccess.item);
            // The default of 7 is Bottom Left, which both switches in SolveInstance leave at zero
            // offset, so the text is not shifted from the plane origin.
            pManager.AddIntegerParameter("Justification", "J", "Text justification", GH_ParamAccess.item, 7);
            pManager.HideParameter(0);
            // Text may be missing, but SolveInstance still drops an iteration whose text is null
            // or empty, so a missing text just yields no tag.
            pManager[1].Optional = true;
            pManager[3].Optional = true;

            // The cast relies on index 4 being the integer parameter added above; codes run row by
            // row: 1 to 3 top, 4 to 6 middle, 7 to 9 bottom.
            Param_Integer ip = (Param_Integer)pManager[4];
            ip.AddNamedValue("Top Left", 1);
            ip.AddNamedValue("Top Center", 2);
            ip.AddNamedValue("Top Right", 3);
            ip.AddNamedValue("Middle Left", 4);
            ip.AddNamedValue("Middle Center", 5);
            ip.AddNamedValue("Middle Right", 6);
            ip.AddNamedValue("Bottom Left", 7);
            ip.AddNamedValue("Bottom Center", 8);
            ip.AddNamedValue("Bottom Right", 9);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Geometry is baked as text object.
        }

        /// <summary>
        /// Text3d is disposable, so each tag is disposed before the list is emptied;
        /// BeforeSolveInstance creates new lists before the next solution.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            if (m_tags != null)
            {
                foreach (Text3d tag in m_tags)
                {
                    tag.Dispose();
                }
                m_tags.Clear();
            }
        }
        protected override void BeforeSolveInstance()
        {
            m_clip = BoundingBox.Empty;
            m_tags = new List<Text3d>();
            m_colours = new List<Color>();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane pln = Plane.Unset;
            string txt = null;
            double size = double.NaN;
            Color col = Color.Transparent;
            int just = 0;

            // Plane, size and justification must all resolve; text and colour need not, leaving
            // txt null and col Transparent, whose alpha of 0 later means "use the wire or
            // attribute colour".
            if (!DA.GetData(0, ref pln)) { return; }
            if (!DA.GetData(2, ref size)) { return; }
            if (!DA.GetData(4, ref just)) { return; }
            DA.GetData(1, ref txt);
            DA.GetData(3, ref col);

            // Check variables
            if (!pln.IsValid) { return; }
            if (string.IsNullOrEmpty(txt)) { return; }
            if (size <= 0) { return; }
            // A NaN or infinite size slips past size <= 0, so this check rejects those as well as
            // unset sizes.
            if (!RhinoMath.IsValidDouble(size)) { return; }

            // Build text
            Text3d tag = new Text3d(txt, Plane.WorldXY, size);

            // Get justification
            double dx = 0.0, dy = 0.0;
            // The vertical offset follows the row: top codes move down one full size, middle codes
            // half a size, and bottom codes not at all; with size 2 and code 5, dy is -1.
            switch (just)
            {
                case 1:
                case 2:
                case 3:
                    dy = -1.0 * size;
                    break;

                case 4:
                case 5:
                case 6:
                    dy = -0.5 * size;
                    break;

                default:
                    break;
            }
            // The horizontal offset uses the text's width as built on WorldXY: if its box reaches
            // X = 6, code 2 gives dx = -3 and code 3 gives dx = -6, while left-column codes keep
            // 0.
            switch (just)
            {
                case 2:
                case 5:
                case 8:
                    BoundingBox box = tag.BoundingBox;
                    dx = -0.5 * box.Max.X;
                    break;

                case 3:
                case 6:
                case 9:
                    BoundingBox box2 = tag.BoundingBox;
                    dx = -1.0 * box2.Max.X;
                    break;

                default:
                    break;
            }

            // Position text
            pln.Origin = pln.PointAt(dx, dy);
            // PointAt measured dx and dy along the plane's own axes, so justification turns with
            // the plane; the bounding box is read only after this assignment, so the clip box
            // covers the placed text.
            tag.TextPlane = pln;

            m_clip.Union(tag.BoundingBox);
            m_tags.Add(tag);
            m_colours.Add(col);
        }

        public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
            BakeGeometry(doc, null, obj_ids);
        }

        public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            if (m_tags == null) { return; }
            if (att == null) { att = doc.CreateDefaultAttributes(); }

            for (int i = 0; i <= m_tags.Count - 1; i++)
            {
                Text3d tag = m_tags[i];
                Color col = m_colours[i];
                // Each tag gets its own copy, so a colour override neither alters the caller's
                // attributes nor carries over to the next tag.
                ObjectAttributes oa = att.Duplicate();
                if (col.A > 0)
                {
                    oa.ColorSource = ObjectColorSource.ColorFromObject;
                    oa.ObjectColor = col;
                }

                Guid id = doc.Objects.AddText(tag, oa);
                // Objects that Rhino fails to add are skipped, so obj_ids lists only created
                // objects.
                if (id == Guid.Empty) { continue; }
                obj_ids.Add(id);
            }
        }
        public override bool IsPreviewCapable
        {
            get { return true; }
        }
        public override BoundingBox ClippingBox
        {
            get { return m_clip; }
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked) { return; }
            base.DrawViewportWires(args);
            if (m_tags == null) { return; }
            if (m_colours == null) { return; }

            // Draw text in viewport
            Color clr = args.WireColour;
            if (Attributes.Selected) { clr = args.WireColour_Selected; }
            for (int i = 0; i <= m_tags.Count - 1; i++)
            {
                Color t;
                // Alpha 0 means no colour was supplied, so the tag takes the wire colour chosen
                // above, which already reflects selection.
                if (m_colours[i].A == 0)
                {
                    t = clr;
                }
                else
                {
                    t = m_colours[i];
                }
                args.Display.Draw3dText(m_tags[i], t);
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override Bitmap Icon
        {
            get { return Grasshopper.Resources.Res_ObjectIcons.Obj_3DTextTag_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{5A41528B-12B9-40DC-A3F2-842034D267C4}"); }
        }
    }

    public class GH_TextTag3DUpgrader : IGH_UpgradeObject
    {
        public Guid UpgradeFrom
        {
            get { return new Guid("{18564C36-5652-4c63-BB6F-F0E1273666DD}"); }
        }

        public Guid UpgradeTo
        {
            get { return new Guid("{5A41528B-12B9-40DC-A3F2-842034D267C4}"); }
        }

        public DateTime Version
        {
            get { return new DateTime(2013, 9, 23, 12, 50, 0); }
        }

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            IGH_Component target_component = target as IGH_Component;
            if (target_component == null) { return null; }

            GH_TextTag3DComponent newComponent = new GH_TextTag3DComponent();
            // The justification input is taken from a throwaway instance of the new component and
            // detached from it before being registered on the swapped-in component.
            IGH_Param tag_param = newComponent.Params.Input[4];
            newComponent.Params.UnregisterInputParameter(tag_param, true);

            // Create new component
            IGH_Component new_component = GH_UpgradeUtil.SwapComponents(target_component, UpgradeTo);

            new_component.Params.RegisterInputParam(tag_param);

            return new_component;
        }
    }
}
