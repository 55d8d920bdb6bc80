/*
 * Drives a mouse interaction that moves every wire on one side of a parameter over to another
 * parameter. The constructor picks which side is being rewired, records the connected parameters
 * and their grip points, and hooks an overlay painter that draws provisional wires from those
 * grips to a shared point. Mouse moves update that point and the drop target, and mouse up records
 * undo actions, changes the wiring and starts a new solution. Destroy undoes the constructor's
 * auto-pan and overlay hook.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Undo;

namespace Grasshopper.GUI.Canvas.Interaction
{

    /// <summary>
    /// Allows for interactive wire replacement on the GH canvas.
    /// </summary>
    public class GH_RewireInteraction : GH_AbstractInteraction
    {

        IGH_Param m_target;
        IGH_Param m_source;
        /// <summary>
        /// True when the source's incoming wires are moved, false when its outgoing wires are
        /// moved.
        /// </summary>
        bool m_input;
        /// <summary>
        /// NaN means no position yet, so the overlay draws nothing until the first mouse move.
        /// </summary>
        PointF m_point = new PointF(Single.NaN, Single.NaN);
        /// <summary>
        /// Index-aligned with m_grips, and filled only once, at construction.
        /// </summary>
        List<IGH_Param> m_params = new List<IGH_Param>();
        List<PointF> m_grips = new List<PointF>();

        /// <summary>
        /// Creates a Rewiring user interaction.
        /// </summary>
        /// <param name="iParent">Owner canvas.</param>
        /// <param name="mEvent">Initial event.</param>
        /// <param name="Source">Wire holder.</param>
        public GH_RewireInteraction(GH_Canvas iParent, GH_CanvasMouseEvent mEvent, IGH_Param Source)
          : base(iParent, mEvent, true)
        {
            iParent.StartAutoPan();
            iParent.CanvasPostPaintObjects += Canvas_DrawOverlay;

            m_source = Source;

            // For floating params the side comes from available grips, then from proximity. For
            // example, with the output grip at X=100, the input grip at X=20 and a click at X=90,
            // the distances are 10 and 70, so the output side is chosen.
            switch (Source.Kind)
            {
                case GH_ParamKind.input:
                    m_input = true;
                    break;
                case GH_ParamKind.output:
                    m_input = false;
                    break;
                case GH_ParamKind.floating:
                    if (Source.Attributes.HasInputGrip == false) { m_input = false; }
                else if (Source.Attributes.HasOutputGrip == false) { m_input = true; }
                else if (Math.Abs(Source.Attributes.OutputGrip.X - mEvent.CanvasX) < Math.Abs(Source.Attributes.InputGrip.X - mEvent.CanvasX)) { m_input = false; }
                else { m_input = true; }
                    break;
            }

            // Without a document both lists stay empty and IsValid reports false.
            GH_Document d = Canvas.Document;
            if (d != null)
            {
                if (m_input)
                {
                    // Input side: the wires start at each upstream parameter's output grip.
                    foreach (IGH_Param p in m_source.Sources)
                    {
                        m_params.Add(p);
                        m_grips.Add(p.Attributes.OutputGrip);
                    }
                }
                else
                {
                    // Output side: the wires end at each downstream parameter's input grip.
                    foreach (IGH_Param p in m_source.Recipients)
                    {
                        m_params.Add(p);
                        m_grips.Add(p.Attributes.InputGrip);
                    }
                }

            }
        }

        public override void Destroy()
        {
            m_canvas.StopAutoPan();
            Instances.CursorServer.ResetCursor(m_canvas);
            m_canvas.CanvasPostPaintObjects -= Canvas_DrawOverlay;
            Canvas.Refresh();
            base.Destroy();
        }

        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            base.RespondToMouseMove(sender, e);

            m_point = e.CanvasLocation;
            // Cleared on every move so that a release away from any grip leaves the wiring
            // unchanged.
            m_target = null;

            if (m_active == false) { return GH_ObjectResponse.Ignore; }

            GH_Document doc = sender.Document;
            if (doc == null) { return GH_ObjectResponse.Ignore; }

            // Searches within 20 canvas units, with flags derived from m_input, which matches the
            // grip kind the point snaps to below.
            IGH_Attributes att = doc.FindAttributeByGrip(e.CanvasLocation, false, m_input, !m_input, 20);
            if (att == null)
            {
                Canvas.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (att.DocObject is IGH_Param == false)
            {
                Canvas.Refresh();
                return GH_ObjectResponse.Handled;
            }

            // The wire end snaps to the found grip rather than following the cursor.
            m_target = (IGH_Param)att.DocObject;
            if (m_input)
            {
                m_point = m_target.Attributes.InputGrip;
            }
            else
            {
                m_point = m_target.Attributes.OutputGrip;
            }

            Instances.CursorServer.AttachCursor(Canvas, "GH_Rewire");
            Canvas.Refresh();
            return GH_ObjectResponse.Handled;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            Instances.CursorServer.ResetCursor(sender);

            if (m_active == false) { return GH_ObjectResponse.Release; }
            if (Canvas.IsDocument == false) { return GH_ObjectResponse.Release; }

            GH_Document doc = Canvas.Document;

            if (m_target == null) { return GH_ObjectResponse.Release; }
            // Dropping back onto the source changes no wires, though a new solution still runs.
            if (!ReferenceEquals(m_target, m_source))
            {
                Canvas.Document.AutoSave(GH_AutoSaveTrigger.wire_event);

                if (m_input)
                {
                    List<IGH_UndoAction> undos = new List<IGH_UndoAction>();
                    // Undo state for both parameters is captured before either one changes, since
                    // the source loses wires and the target gains them.
                    undos.AddRange(doc.UndoUtil.CreateWireEvent("rewire_source", m_source).Actions);
                    undos.AddRange(doc.UndoUtil.CreateWireEvent("rewire_target", m_target).Actions);
                    doc.UndoUtil.RecordEvent("Rewire", undos);
                    // The sources are copied to the target before they are removed from the
                    // source, because removing first would leave nothing to copy.
                    foreach (IGH_Param p in m_source.Sources)
                    {
                        m_target.AddSource(p);
                    }
                    m_source.RemoveAllSources();
                }
                else
                {
                    List<IGH_UndoAction> undos = new List<IGH_UndoAction>();
                    // Uses the recipients recorded at construction. Each one swaps m_source for
                    // m_target in its own source list, and its prior state is captured first.
                    foreach (IGH_Param p in m_params)
                    {
                        undos.AddRange(doc.UndoUtil.CreateWireEvent("rewire_source", p).Actions);
                        p.ReplaceSource(m_source, m_target);
                    }
                    doc.UndoUtil.RecordEvent("Rewire", undos);
                }
            }
            sender.Document.NewSolution(false);
            return GH_ObjectResponse.Release;

        }

        public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
        {
            // A key release ends the interaction unless both Ctrl and Shift are still held.
            if (Control.ModifierKeys != (Keys.Control | Keys.Shift)) { return GH_ObjectResponse.Release; }
            return base.RespondToKeyUp(sender, e);
        }

        public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
        {
            // Escape or Cancel aborts without rewiring, and any other key is swallowed.
            switch (e.KeyCode)
            {
                case Keys.Escape:
                case Keys.Cancel:
                    Instances.CursorServer.ResetCursor(sender);
                    return GH_ObjectResponse.Release;
                default:
                    return GH_ObjectResponse.Handled;
            }
        }

        public bool IsValid
        {
            // True only when at least one wire was attached to the rewired side.
            get { return m_params.Count > 0; }
        }

        void Canvas_DrawOverlay(GH_Canvas sender)
        {
            if (Single.IsNaN(m_point.X)) { return; }
            if (Single.IsNaN(m_point.Y)) { return; }

            try
            {
                GH_WireDirection output = GH_WireDirection.left;
                GH_WireDirection input = GH_WireDirection.left;
                // Wire ends are oriented so that rewired inputs approach from the right of the
                // fixed output grips.
                if (m_input)
                {
                    output = GH_WireDirection.left;
                    input = GH_WireDirection.right;
                }
                else
                {
                    output = GH_WireDirection.right;
                    input = GH_WireDirection.left;
                }

                sender.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                // One provisional wire is drawn from each recorded grip to the current point.
                foreach (PointF p in m_grips)
                {
                    sender.Painter.DrawConnection(p, m_point, input, output, false, false, GH_WireType.dynamic);
                }
            }
            catch (Exception) { }
        }

    }

}
