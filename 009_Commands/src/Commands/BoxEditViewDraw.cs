/*
 * Draws an on-screen preview for a box-editing view model as an overlay in every view showing the
 * matching document. DrawOverlay reads the selected objects and either one shared point set and
 * transform or one per object, depending on local mode. It classifies the transformed points to
 * draw a dotted box or rectangle and a marker point, then draws each object moved by its
 * transform. The helpers share the pipeline and colour fields that DrawOverlay sets before calling
 * them, so they are only valid inside a draw pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.Display;
using Rhino.UI.Gumball;
using Rhino.Render;

namespace Commands.Commands
{
    class BoxEditViewDraw : Rhino.Display.DisplayConduit
    {
        BoxEditViewModel ViewModel { get; }

        public BoxEditViewDraw(BoxEditViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        /// <summary>
        /// Pipeline of the current draw pass, stored by SetDisplayPipeline so the helpers can draw
        /// without taking it as a parameter.
        /// </summary>
        DisplayPipeline m_dp;
        int m_n_cv_size = 2;
        PointStyle m_e_cv_style = PointStyle.ControlPoint;
        bool m_cp_single_color;
        readonly Color m_cp_color;
        bool m_cp_hide_points;
        bool m_cp_hidden;

        Color m_object_color;
        /// <summary>
        /// Set for each pass: true in local mode or when exactly one object is selected, so a
        /// single object's colour is never used for a mixed selection.
        /// </summary>
        bool m_use_object_color;

        /// <summary>
        /// Returns false on a null pipeline, and DrawOverlay then draws nothing.
        /// </summary>
        bool SetDisplayPipeline(DisplayPipeline dp)
        {
            if (null == dp)
                return false;
            this.m_dp = dp;
            if (null != m_dp.DisplayPipelineAttributes)
            {
            }
            return true;
        }

        /// <summary>
        /// The fixed colour wins whenever single-colour mode is on or object colour is off;
        /// otherwise the colour DrawOverlay last stored for the current object is used.
        /// </summary>
        Color DrawColor()
        {
            return (m_cp_single_color || !m_use_object_color) ? m_cp_color : m_object_color;
        }

        void DrawLine(Rhino.Geometry.Point3d pt0, Point3d p1)
        {
            if (!m_cp_hidden)
                m_dp.DrawDottedLine(new Rhino.Geometry.Line(pt0, p1), DrawColor());
        }

        void DrawPoint(Point3d pt)
        {
            if (!m_cp_hide_points)
                m_dp.DrawPoint(pt, m_e_cv_style, m_n_cv_size, DrawColor());
        }

        /// <summary>
        /// Expects at least eight corners in the order the first twelve lines assume: 0–3 one face
        /// loop, 4–7 the opposite loop, and i joined to i+4.
        /// </summary>
        void DrawBox(Point3dList corners)
        {
            if (corners.Count < 8 || m_cp_hidden)
                return;

            DrawLine(corners[0], corners[1]);
            DrawLine(corners[1], corners[2]);
            DrawLine(corners[2], corners[3]);
            DrawLine(corners[3], corners[0]);

            DrawLine(corners[4], corners[5]);
            DrawLine(corners[5], corners[6]);
            DrawLine(corners[6], corners[7]);
            DrawLine(corners[7], corners[4]);

            DrawLine(corners[0], corners[4]);
            DrawLine(corners[1], corners[5]);
            DrawLine(corners[2], corners[6]);
            DrawLine(corners[3], corners[7]);

            // Each group of four joins the midpoints of four parallel edges into a loop around the
            // box, giving three loops. For example, the midpoints of edges 0–4, 1–5, 2–6 and 3–7
            // form the first loop.
            DrawLine((corners[0] + corners[4]) * 0.5, (corners[1] + corners[5]) * 0.5);
            DrawLine((corners[1] + corners[5]) * 0.5, (corners[2] + corners[6]) * 0.5);
            DrawLine((corners[2] + corners[6]) * 0.5, (corners[3] + corners[7]) * 0.5);
            DrawLine((corners[3] + corners[7]) * 0.5, (corners[0] + corners[4]) * 0.5);
            DrawLine((corners[0] + corners[3]) * 0.5, (corners[1] + corners[2]) * 0.5);
            DrawLine((corners[1] + corners[2]) * 0.5, (corners[5] + corners[6]) * 0.5);
            DrawLine((corners[5] + corners[6]) * 0.5, (corners[4] + corners[7]) * 0.5);
            DrawLine((corners[4] + corners[7]) * 0.5, (corners[0] + corners[3]) * 0.5);
            DrawLine((corners[0] + corners[1]) * 0.5, (corners[4] + corners[5]) * 0.5);
            DrawLine((corners[4] + corners[5]) * 0.5, (corners[6] + corners[7]) * 0.5);
            DrawLine((corners[6] + corners[7]) * 0.5, (corners[2] + corners[3]) * 0.5);
            DrawLine((corners[2] + corners[3]) * 0.5, (corners[0] + corners[1]) * 0.5);
            // Each of these three lines joins the centres of opposite faces, as the midpoint of a
            // face diagonal. For example, (0+2)/2 is the centre of face 0123 and (4+6)/2 is the
            // centre of face 4567.
            DrawLine((corners[0] + corners[2]) * 0.5, (corners[4] + corners[6]) * 0.5);
            DrawLine((corners[1] + corners[6]) * 0.5, (corners[0] + corners[7]) * 0.5);
            DrawLine((corners[0] + corners[5]) * 0.5, (corners[3] + corners[6]) * 0.5);
        }

        void DrawRectangle(Point3dList corners)
        {
            if (corners.Count < 4 || m_cp_hidden)
                return;

            DrawLine(corners[0], corners[1]);
            DrawLine(corners[1], corners[2]);
            DrawLine(corners[2], corners[3]);
            DrawLine(corners[3], corners[0]);

            // Joins the midpoints of opposite sides, drawing a cross through the rectangle.
            DrawLine((corners[0] + corners[1]) * 0.5, (corners[2] + corners[3]) * 0.5);
            DrawLine((corners[1] + corners[2]) * 0.5, (corners[3] + corners[0]) * 0.5);
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            // Skips views of other open documents, so the preview appears only in the document the
            // view model belongs to.
            if (null == e.RhinoDoc || e.RhinoDoc.RuntimeSerialNumber != ViewModel.RuntimeSerialNumber)
                return;

            List<RhinoObject> rhinoObjects;
            if (ViewModel.GetObjects(out rhinoObjects) < 1)
                return;

            if (!SetDisplayPipeline(e.Display))
                return;

            m_use_object_color = ViewModel.GetLocalMode() || 1 == rhinoObjects.Count;

            // Global mode: one point set and one transform apply to the whole selection, and the
            // first object's colour is used.
            if (!ViewModel.GetLocalMode())
            {
                if (ViewModel.ShowBbox)
                {
                    var worldPoints = new Point3dList(ViewModel.Points);
                    worldPoints.Transform(ViewModel.Xform);

                    Point3dList plane;
                    // Pattern 0 draws the full box and pattern 1 draws the rectangle returned in
                    // plane; any other value draws no outline but still draws the marker point.
                    int pattern = BoxEditViewModel.ClassifyBox(worldPoints, out plane);
                    m_object_color = rhinoObjects[0].Attributes.DrawColor(e.RhinoDoc);
                    if (pattern == 0)
                        DrawBox(worldPoints);
                    else if (pattern == 1)
                        DrawRectangle(plane);

                    // Index 8 requires the point list to hold at least nine points.
                    DrawPoint(worldPoints[8]);
                }

                // Draw object geometry
                if (ViewModel.Xform.IsValid && ViewModel.Xform != Rhino.Geometry.Transform.Identity)
                {
                    // The identity check above keeps an unmoved preview from being drawn on top of
                    // the objects already in the document.
                    foreach (var rhinoObject in rhinoObjects)
                    {
                        if (null != rhinoObject)
                            e.Display.DrawObject(rhinoObject, ViewModel.Xform);
                    }
                }
            }
            else
            {
                // Local mode: each object has its own points and transform, looked up through
                // FindObject, and objects without an entry are skipped.
                foreach (var rhinoObject in rhinoObjects)
                {
                    if (null == rhinoObject)
                        continue;

                    var boxEditObject = ViewModel.FindObject(rhinoObject);
                    if (null == boxEditObject)
                        continue;

                    if (ViewModel.ShowBbox)
                    {
                        var worldPoints = new Point3dList(boxEditObject.Points);
                        worldPoints.Transform(boxEditObject.Xform);

                        Point3dList plane;
                        int pattern = BoxEditViewModel.ClassifyBox(worldPoints, out plane);
                        m_object_color = rhinoObject.Attributes.DrawColor(e.RhinoDoc);
                        if (pattern == 0)
                            DrawBox(worldPoints);
                        else if (pattern == 1)
                            DrawRectangle(plane);

                        DrawPoint(worldPoints[8]);
                    }

                    // Draw object geometry
                    if (boxEditObject.Xform.IsValid && boxEditObject.Xform != Rhino.Geometry.Transform.Identity)
                    {
                        e.Display.DrawObject(rhinoObject, boxEditObject.Xform);
                    }
                }
            }
        }
    }
}
