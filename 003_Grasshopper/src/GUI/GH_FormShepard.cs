/*
 * Keeps a set of child forms placed relative to an owner form. The constructor hooks the owner's
 * move, resize and visibility events. RegisterForm records, for each child, which child edge sits
 * nearest which owner edge and the signed gap between them. When the owner moves or resizes,
 * LayoutSheep rebuilds every child's position from that record and clamps it to the screen's
 * working area. If Ctrl is held during the move or resize, the records are re-captured instead, so
 * the children stay where they are.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using System.Drawing;
using Rhino;

namespace Grasshopper.GUI
{
    /// <summary>
    /// <para>Manager class for parent-child form relationships.</para>
    /// <para>A <see cref="GH_FormShepard"/> instance keeps track of a parent "owner" forms
    /// and all its child forms. When the parent form is moved or resized, the shepard will
    /// move all its children to to a new location relative to the parent.
    /// </para>
    /// </summary>
    public class GH_FormShepard
    {
        /// <summary>
        /// Per the alignment constructor, Near means the Left or Top edge and Far means the Right
        /// or Bottom edge, depending on the axis.
        /// </summary>
        enum GH_Relation
        {
            /// <summary>
            /// Unset
            /// </summary>
            Unset = 0,

            /// <summary>
            /// Child.Near <-> Parent.Near
            /// </summary>
            ChildNearToParentNear = 1,

            /// <summary>
            /// Child.Near -> Parent.Far
            /// </summary>
            ChildNearToParentFar = 2,

            /// <summary>
            /// Child.Far -> Parent.Near
            /// </summary>
            ChildFarToParentNear = 3,

            /// <summary>
            /// Child.Far <-> Parent.Far
            /// </summary>
            ChildFarToParentFar = 4,
        }

        /// <summary>
        /// Holds, for each axis, which edge pair links child to parent plus the signed distance
        /// between those two edges.
        /// </summary>
        class GH_FormAlignment
        {
            public GH_Relation horizontal;
            public GH_Relation vertical;

            /// <summary>
            /// Offsets are signed distances from the chosen parent edge to the chosen child edge;
            /// LayoutSheep adds them back onto the parent edge.
            /// </summary>
            public int horizontal_offset;
            public int vertical_offset;

            /// <summary>
            /// Leaves both relations Unset, which LayoutSheep's switches do not handle, so that
            /// axis of the child is not moved.
            /// </summary>
            public GH_FormAlignment()
            {
            }

            public GH_FormAlignment(Rectangle parent, Rectangle child)
            {
                // Picks the edge pair with the smallest gap. Example: parent Left=100, Right=500,
                // child Left=510, Right=700 gives hn=410, hm=10, hf=600, hg=200, so
                // ChildNearToParentFar with offset +10.
                int hn = Math.Abs(child.Left - parent.Left);
                int hm = Math.Abs(child.Left - parent.Right);
                int hf = Math.Abs(child.Right - parent.Left);
                int hg = Math.Abs(child.Right - parent.Right);

                if (hn < hm && hn < hf && hn < hg)
                {
                    horizontal = GH_Relation.ChildNearToParentNear;
                    horizontal_offset = child.Left - parent.Left;
                }
                else if (hm < hn && hm < hf && hm < hg)
                {
                    horizontal = GH_Relation.ChildNearToParentFar;
                    horizontal_offset = child.Left - parent.Right;
                }
                else if (hf < hm && hf < hn && hf < hg)
                {
                    horizontal = GH_Relation.ChildFarToParentNear;
                    horizontal_offset = child.Right - parent.Left;
                }
                else
                {
                    // Reached by ties as well as by a genuine Far-Far minimum, because every test
                    // above uses strict less-than.
                    horizontal = GH_Relation.ChildFarToParentFar;
                    horizontal_offset = child.Right - parent.Right;
                }

                int vn = Math.Abs(child.Top - parent.Top);
                int vm = Math.Abs(child.Top - parent.Bottom);
                int vf = Math.Abs(child.Bottom - parent.Top);
                int vg = Math.Abs(child.Bottom - parent.Bottom);

                if (vn < vm && vn < vf && vn < vg)
                {
                    vertical = GH_Relation.ChildNearToParentNear;
                    vertical_offset = child.Top - parent.Top;
                }
                else if (vm < vn && vm < vf && vm < vg)
                {
                    vertical = GH_Relation.ChildNearToParentFar;
                    vertical_offset = child.Top - parent.Bottom;
                }
                else if (vf < vm && vf < vn && vf < vg)
                {
                    vertical = GH_Relation.ChildFarToParentNear;
                    vertical_offset = child.Bottom - parent.Top;
                }
                else
                {
                    vertical = GH_Relation.ChildFarToParentFar;
                    vertical_offset = child.Bottom - parent.Bottom;
                }
            }
        }

        private Form m_owner;
        /// <summary>
        /// m_forms and m_align are parallel lists: m_align[i] always describes m_forms[i], so they
        /// are added and removed together.
        /// </summary>
        private List<Form> m_forms = new List<Form>();
        private List<GH_FormAlignment> m_align = new List<GH_FormAlignment>();
        /// <summary>
        /// Owner bounds at the last completed layout; LayoutSheep does nothing while the owner's
        /// bounds still equal this.
        /// </summary>
        private Rectangle m_owner_prev_size;
        private Rectangle m_owner_new_size;
        /// <summary>
        /// True only while LayoutSheep is repositioning children, so their own move and resize
        /// events don't overwrite alignments.
        /// </summary>
        private bool m_ignore_dialog_events;

        /// <summary>
        /// Creates a new GH_FormShepard instance
        /// </summary>
        /// <param name="nOwner">Owner form of all child forms.</param>
        public GH_FormShepard(Form nOwner)
        {
            if (nOwner == null) throw new ArgumentNullException("nOwner");
            m_owner = nOwner;
            // Captures the starting owner bounds so the first layout can detect a change.
            m_owner_prev_size = this.OwnerDimensions();
            m_owner_new_size = this.OwnerDimensions();

            m_owner.LocationChanged += Owner_LocationChanged;
            m_owner.SizeChanged += Owner_SizeChanged;
            m_owner.VisibleChanged += Owner_VisibleChanged;

            // A document editor's fold state also hides children, so collapse and expand are
            // routed through the same visibility handler.
            if (nOwner is GH_DocumentEditor)
                ((GH_DocumentEditor)m_owner).EditorFoldStateChanged += Owner_VisibleChanged;
        }

        private Rectangle OwnerDimensions()
        {
            return new Rectangle(m_owner.Location, m_owner.Size);
        }
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            // With Ctrl held, the owner moves alone: each child's alignment is recomputed against
            // the new owner bounds, and the children are not moved.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                //Update everything else.
                foreach (Form form in m_forms)
                    UpdateFormAlignment(form);
            }
            else
            {
                LayoutSheep();
            }
        }
        private void Owner_SizeChanged(object sender, EventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                //Update everything else.
                foreach (Form form in m_forms)
                    UpdateFormAlignment(form);
            }
            else
            {
                LayoutSheep();
            }
        }
        private void Owner_VisibleChanged(object sender, EventArgs e)
        {
            // Children follow the owner's visibility but are also hidden while a document editor
            // owner is collapsed.
            bool vis = m_owner.Visible;

            if (m_owner is GH_DocumentEditor)
            {
                GH_DocumentEditor ed = m_owner as GH_DocumentEditor;
                if (ed.Collapsed)
                    vis = false;
            }

            foreach (Form form in m_forms)
                form.Visible = vis;
        }

        private void RegisterFormEvents(Form dialog)
        {
            dialog.LocationChanged += DialogLocationChanged;
            dialog.SizeChanged += DialogSizeChanged;
            dialog.FormClosed += DialogClosed;
        }
        private void UnregisterFormEvents(Form dialog)
        {
            dialog.LocationChanged -= DialogLocationChanged;
            dialog.SizeChanged -= DialogSizeChanged;
            dialog.FormClosed -= DialogClosed;
        }

        /// <summary>
        /// Registers a new child form.
        /// </summary>
        /// <param name="dialog">Dialog (child form) to register.</param>
        public void RegisterForm(Form dialog)
        {
            if (dialog == null) throw new ArgumentNullException("dialog");
            // Registering the same form twice is a no-op, which keeps the two lists in step.
            if (m_forms.Contains(dialog))
                return;

            m_forms.Add(dialog);
            // The alignment is taken from where the child is right now, so position the dialog
            // before registering it.
            m_align.Add(new GH_FormAlignment(OwnerDimensions(), new Rectangle(dialog.Location, dialog.Size)));
            RegisterFormEvents(dialog);
        }

        /// <summary>
        /// Unregisters a child form.
        /// </summary>
        /// <param name="dialog">Dialog (child form) to unregister.</param>
        public void UnregisterForm(Form dialog)
        {
            if (dialog == null) throw new ArgumentNullException("dialog");
            int index = m_forms.IndexOf(dialog);
            if (index < 0)
                return; //Form has not been registered.

            // Handlers are detached before removal, and both lists drop the same index to stay
            // parallel.
            this.UnregisterFormEvents(dialog);
            m_forms.RemoveAt(index);
            m_align.RemoveAt(index);
        }

        private void DialogLocationChanged(object sender, EventArgs e)
        {
            if (m_ignore_dialog_events)
                return;
            // A user dragging a child changes its stored relation, so later owner moves keep the
            // new relative placement.
            UpdateFormAlignment((Form)sender);
        }
        private void DialogSizeChanged(object sender, EventArgs e)
        {
            if (m_ignore_dialog_events)
                return;
            UpdateFormAlignment((Form)sender);
        }
        private void DialogClosed(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            // Closing a child unregisters it automatically; no explicit UnregisterForm call is
            // needed.
            this.UnregisterForm(form);
        }

        private void UpdateFormAlignment(Form dialog)
        {
            int index = m_forms.IndexOf(dialog);
            if (index < 0)
                return; //Form has not been registered.

            m_align[index] = new GH_FormAlignment(this.OwnerDimensions(), new Rectangle(dialog.Location, dialog.Size));
        }

        /// <summary>
        /// Returns a list of child forms.
        /// </summary>
        public IEnumerable<Form> Sheep
        {
            // Returns a copy, so callers can enumerate while forms close and unregister, and
            // cannot alter the internal list.
            get { return new List<Form>(m_forms); }
        }

        private void LayoutSheep()
        {
            m_owner_new_size = this.OwnerDimensions();
            // Moves and resizes that leave the owner bounds unchanged skip the whole layout.
            if (m_owner_new_size == m_owner_prev_size)
                return;

            // SetBounds raises LocationChanged and SizeChanged on each child; without this flag
            // those handlers would re-capture alignments mid-layout.
            m_ignore_dialog_events = true;
            for (int i = 0; i <= m_forms.Count - 1; i++)
            {
                Rectangle fr = new Rectangle(m_forms[i].Location, m_forms[i].Size);
                Rectangle or = this.OwnerDimensions();

                switch (m_align[i].horizontal)
                {
                    case GH_Relation.ChildNearToParentNear:
                        fr.X = or.X + m_align[i].horizontal_offset;
                        break;
                    case GH_Relation.ChildNearToParentFar:
                        fr.X = or.Right + m_align[i].horizontal_offset;
                        break;
                    case GH_Relation.ChildFarToParentNear:
                        // Far relations store the offset from the child's right edge, so the width
                        // is subtracted to get X. Example: owner Right=500, offset -10, width 200
                        // under ChildFarToParentFar gives X=290, right edge 490.
                        fr.X = or.X + m_align[i].horizontal_offset - fr.Width;
                        break;
                    case GH_Relation.ChildFarToParentFar:
                        fr.X = or.Right + m_align[i].horizontal_offset - fr.Width;
                        break;
                }
                switch (m_align[i].vertical)
                {
                    case GH_Relation.ChildNearToParentNear:
                        fr.Y = or.Y + m_align[i].vertical_offset;
                        break;
                    case GH_Relation.ChildNearToParentFar:
                        fr.Y = or.Bottom + m_align[i].vertical_offset;
                        break;
                    case GH_Relation.ChildFarToParentNear:
                        fr.Y = or.Y + m_align[i].vertical_offset - fr.Height;
                        break;
                    case GH_Relation.ChildFarToParentFar:
                        fr.Y = or.Bottom + m_align[i].vertical_offset - fr.Height;
                        break;
                }

               // The working area is that of the screen containing the proposed rectangle. Because
               // the right and bottom checks run last, a child larger than that area ends up
               // aligned to its right or bottom edge.
               Rectangle wa = Screen.GetWorkingArea(fr);

                if (fr.X < wa.X)
                    fr.X = wa.X;
                if (fr.Right > wa.Right)
                    fr.X = wa.Right - fr.Width;
                if (fr.Y < wa.Y)
                    fr.Y = wa.Y;
                if (fr.Bottom > wa.Bottom)
                    fr.Y = wa.Bottom - fr.Height;

                m_forms[i].SetBounds(fr.X, fr.Y, fr.Width, fr.Height);
            }
            m_ignore_dialog_events = false;
            // Recorded only after every child is placed; the next call compares against these
            // bounds.
            m_owner_prev_size = m_owner_new_size;
        }
    }
}
