/*
 * Shows each list of points in the viewport as index labels joined by dotted lines, and can bake
 * them as text dots and lines. Every SolveInstance call turns one input list into a GH_PointList
 * and adds it to m_lists. Iteration 0 first clears m_lists and the cached clipping box.
 * DrawViewportWires and BakeGeometry both go over m_lists later, and ClippingBox builds the union
 * of the list boxes on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.UI;

using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters.Hints;

namespace Grasshopper.Kernel.Components
{
    /// <summary>
    /// Component to display a point list as indexed floating labels
    /// </summary>
    public class GH_PointListComponent : GH_Component
    {

        /// <summary>
        /// Internal class to store list information
        /// </summary>
        internal class GH_PointList
        {
            /// <summary>
            /// Only the valid input points are stored, in input order. m_idx is kept parallel to
            /// it.
            /// </summary>
            internal List<Point3d> m_pts = new List<Point3d>();
            /// <summary>
            /// Input index of each stored point, offset by i0. Skipped points leave gaps: input [A,
            /// null, C] gives points [A, C] and indices [0, 2].
            /// </summary>
            internal List<Int32> m_idx = new List<Int32>();
            internal Boolean m_draw_idx;
            internal Boolean m_draw_lns;
            /// <summary>
            /// A value of 0 or less selects screen-space 2D labels. A positive value is the height
            /// of 3D labels in model units.
            /// </summary>
            internal Double m_draw_size;
            /// <summary>
            /// Bounding box of the stored points only. It stays Empty when every input point was
            /// null or invalid.
            /// </summary>
            internal BoundingBox m_clip;

            internal GH_PointList(List<GH_Point> pts, Int32 i0, Boolean drawIndices, Boolean drawLines, Double drawSize)
            {
                m_clip = BoundingBox.Empty;
                for (Int32 i = 0; i < pts.Count; i++)
                {
                    // Null and invalid points are dropped. Their numbers are still counted by i,
                    // so later labels keep their original index.
                    if (pts[i] == null || !pts[i].IsValid) continue;
                    m_pts.Add(pts[i].Value);
                    m_idx.Add(i + i0);
                    m_clip.Union(pts[i].Value);
                }
                m_draw_idx = drawIndices;
                m_draw_lns = drawLines;
                m_draw_size = drawSize;
            }

            internal void Draw(DisplayPipeline pipeline, Color col)
            {
                // Lines are drawn before labels so the labels end up on top.
                if (m_draw_lns) DrawLines(pipeline, col);
                if (m_draw_idx)
                {
                    if (m_draw_size <= 0.0) DrawText2dMode(pipeline, col);
                    else DrawText3dMode(pipeline, col);
                }
            }

            void DrawLines(DisplayPipeline pipeline, Color col)
            {
                // Joins neighbours among the stored points, so a skipped point is bridged: for [A,
                // null, C] one line runs from A to C. Fewer than two points draw nothing.
                for (Int32 i = 0; i < m_pts.Count - 1; i++)
                {
                    pipeline.DrawDottedLine(m_pts[i], m_pts[i + 1], col);
                }
            }

            void DrawText2dMode(DisplayPipeline pipeline, Color col)
            {
                for (Int32 i = 0; i < m_pts.Count; i++)
                {
                    pipeline.Draw2dText(m_idx[i].ToString(), col, m_pts[i], true, 12);
                }
            }

            void DrawText3dMode(DisplayPipeline pipeline, Color col)
            {
                Plane near_plane = Plane.Unset;
                // Without a near plane for the frustum no 3D labels are drawn at all.
                if (!pipeline.Viewport.GetFrustumNearPlane(out near_plane)) return;
                // One Text3d object is reused for every label. The "A" text and the first plane
                // are replaced inside the loop.
                Rhino.Display.Text3d lbl = new Rhino.Display.Text3d("A");
                lbl.Height = m_draw_size;
                lbl.TextPlane = near_plane;

                for (Int32 i = 0; i < m_pts.Count; i++)
                {
                    lbl.Text = m_idx[i].ToString();
                    // Each label lies on a plane through its point with the near plane's axes, so
                    // it faces the camera.
                    lbl.TextPlane = new Plane(m_pts[i], near_plane.XAxis, near_plane.YAxis);
                    pipeline.Draw3dText(lbl, col);
                }
            }

        }

        /// <summary>
        /// Null until the first solve. Replaced by a new list at iteration 0 and filled by the
        /// later iterations of the same solution.
        /// </summary>
        List<GH_PointList> m_lists;
        /// <summary>
        /// Cached union of all list boxes. It is reset at iteration 0 and filled lazily by
        /// ClippingBox.
        /// </summary>
        BoundingBox m_clip = BoundingBox.Empty;

        /// <summary>
        /// Required public constructor
        /// </summary>
        public GH_PointListComponent()
          : base("Point List", "Points", "Displays the indices in lists of points", "Display", "Vector")
        {
        }

        /// <summary>
        /// Data input parameter definitions
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Points are read as a whole list, so each branch becomes one GH_PointList and indices
            // restart at 0 per branch.
            pManager.AddPointParameter("Points", "P", "Points to display", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Tags", "T", "Draw point index numbers", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Lines", "L", "Draw connecting lines", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Size", "S", "Optional Font size (in units)", GH_ParamAccess.item);

            // Hides the plain point preview of P, so only this component's labels and lines are
            // shown.
            pManager.HideParameter(0);
            pManager[0].Optional = true;
            // Size has no default. When nothing is connected, draw_size keeps its 0.0 and 2D
            // labels are used.
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Data output parameter definitions
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// This component should not be exposed in UI
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps the component out of the toolbar, while existing instances
            // still load and run.
            get { return GH_Exposure.hidden; }
        }

        /// <summary>
        /// The icon for this component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Grasshopper.Resources.Res_ObjectIcons.Obj_PointList_24x24;
            }
        }

        /// <summary>
        /// Component GUID
        /// </summary>
        public override Guid ComponentGuid
        {
            // Fixed identity for this component type. It must not change, or saved files would no
            // longer find it.
            get { return new Guid(0x1F18E802, 0x4AB9, 0x444f, 0xBF, 0x3C, 0x3E, 0x7E, 0x42, 0x1A, 0x2A, 0xCF); }
        }

        /// <summary>
        /// To work together with GH, this method has to be overriden in the
        /// derived classes in a CONST way (cannot change the object, and cannot
        /// rely on non-deterministic methods) that takes all inputs from the
        /// DataAccess parameter and sets all outputs accordingly.
        /// </summary>
        /// <param name="DA">DataAccess pointer</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The first iteration of each solution throws away the lists and bounds of the
            // previous solution.
            if (DA.Iteration == 0)
            {
                m_lists = new List<GH_PointList>();
                m_clip = BoundingBox.Empty;
            }

            List<GH_Point> pts = new List<GH_Point>();

            Boolean draw_idx = true;
            Boolean draw_lns = true;
            Double draw_size = 0.0;

            // When no point data can be collected, a warning is put on the P parameter and this
            // iteration adds nothing.
            if (!DA.GetDataList(0, pts))
            {
                Params.Input[0].AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter P failed to collect data");
                return;
            }
            // If Tags or Lines cannot be read, the iteration stops without a message and adds no
            // list.
            if (!DA.GetData(1, ref draw_idx)) return;
            if (!DA.GetData(2, ref draw_lns)) return;
            DA.GetData(3, ref draw_size);
            // Negative sizes are clamped to 0, which selects 2D label mode in Draw.
            if (draw_size < 0.0) draw_size = 0.0;

            // An empty list gets the same warning as a failed read.
            if (pts.Count == 0)
            {
                Params.Input[0].AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter P failed to collect data");
                return;
            }

            // Offset 0 makes the labels count from zero within this branch, so different branches
            // can show the same numbers.
            GH_PointList list = new GH_PointList(pts, 0, draw_idx, draw_lns, draw_size);
            m_lists.Add(list);

        }

        /// <summary>
        /// This region handles the construction of the HTML help.
        /// </summary>
        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter tag = new GH_HtmlFormatter(this);
            tag.Title = "Point List";
            tag.Description = "This component will draw a list of points as a collection of floating index numbers with connecting lines. The indices represent the index of a point within its own data branch. Thus, it is possible to have more than one point with the same index inside a single parameter. <BR><BR> You can disable/enable index numbers and connector lines via the component menu.";
            tag.ContactURI = "support@components.example";
            return tag.HtmlFormat();
        }

        /// <summary>
        /// This is a preview capable component
        /// </summary>
        public override bool IsPreviewCapable
        {
            get { return true; }
        }

        /// <summary>
        /// Override the preview clipping box
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                // Once valid, the cached box is returned until the next iteration 0 resets it. If
                // every list is empty the box stays invalid and is rebuilt on each call.
                if (m_clip.IsValid) return m_clip;
                if (m_lists != null)
                {
                    foreach (GH_PointList list in m_lists)
                    {
                        m_clip.Union(list.m_clip);
                    }
                }
                return m_clip;
            }
        }

        /// <summary>
        /// Called by the canvas when the preview needs to be drawn
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Locked components draw nothing. So does a component that has never been solved.
            if (this.Locked) return;
            if (m_lists == null) return;

            // The colour depends on whether the component is selected; every list uses the same
            // colour.
            if (this.Attributes.Selected)
            {
                foreach (GH_PointList list in m_lists)
                {
                    list.Draw(args.Display, args.WireColour_Selected);
                }
            }
            else
            {
                foreach (GH_PointList list in m_lists)
                {
                    list.Draw(args.Display, args.WireColour);
                }
            }
        }

        /// <summary>
        /// Called by the canvas when the component is baked
        /// </summary>
        public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            // Base baking runs first; the dots and lines below are added to the same obj_ids.
            base.BakeGeometry(doc, att, obj_ids);
            try
            {
                if (m_lists != null)
                {
                    foreach (GH_PointList list in m_lists)
                    {
                        if (list == null) continue;

                        // Baking follows the Tags and Lines flags but not the size: indices always
                        // become text dots.
                        if (list.m_draw_idx)
                        {
                            for (Int32 i = 0; i < list.m_pts.Count; i++)
                            {
                                Guid id = doc.Objects.AddTextDot(list.m_idx[i].ToString(), list.m_pts[i], att);
                                obj_ids.Add(id);
                            }
                        }

                        if (list.m_draw_lns)
                        {
                            // Like DrawLines, this adds one line between each pair of neighbouring
                            // stored points.
                            for (Int32 i = 0; i < list.m_pts.Count - 1; i++)
                            {
                                Guid id = doc.Objects.AddLine(list.m_pts[i], list.m_pts[i + 1], att);
                                obj_ids.Add(id);
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
