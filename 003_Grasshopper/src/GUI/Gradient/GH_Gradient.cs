/*
 * Stores a colour gradient as a list of grips, each with a parameter and separate left and right
 * colours, and works out the colour at any parameter by blending the two grips on either side. The
 * list is kept in GH_Grip's own sort order, and the lookup and drawing code treat that order as
 * ascending parameter. The same list backs drawing, hit-testing and mouse editing. A drag runs
 * MouseDown, then any number of MouseMove calls, then MouseUp or MouseDragAbort, and the drag
 * fields carry state between those calls. GradientChanged reports edits, flagged as intermediate
 * while a drag or live colour pick is under way. SelectionChanged reports changes to which single
 * grip is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using GH_IO;
using GH_IO.Serialization;
namespace Grasshopper.GUI.Gradient
{

    public class GH_Gradient : GH_ISerializable
    {
        #region Class for grip colour pickers

        /// <summary>
        /// Pops up a colour picker under the cursor for one grip and writes the chosen colour into
        /// that grip while the picker is open.
        /// </summary>
        private class GH_GradientGripColourPicker
        {
            protected GH_Gradient m_gradient;
            protected GH_Grip m_grip;

            public GH_GradientGripColourPicker(GH_Gradient gradient, GH_Grip grip)
            {
                m_gradient = gradient;
                m_grip = grip;
            }
            public void Show()
            {
                if (m_gradient == null)
                    return;
                // Invalid grips get no picker at all.
                if (!m_grip.IsValid)
                    return;

                GH_ColourPicker picker = new GH_ColourPicker();
                picker.AllowNumericInput = false;
                picker.Colour = m_grip.ColourLeft;
                picker.BackColor = SystemColors.Window;
                picker.Width = 200;
                picker.Height = picker.DesiredHeight;
                // Each pick is applied at once, so the gradient repaints live while the menu is
                // open.
                picker.ColourChanged += Picker_ColourChanged;

                // A canvas menu strip disposes itself once closed, picker and all.
                ToolStripDropDownMenu menu = new Canvas.GH_CanvasMenuStrip();
                menu.Width = 200;
                // Live picks only raise intermediate notifications, so closing the menu raises the
                // single final change notification.
                menu.Closed += (s, args) => m_gradient.OnGradientChanged();
                GH_DocumentObject.Menu_AppendCustomItem(menu, picker, Menu_ColourPickerKeyDown, true, 200, true);
                menu.Show(Cursor.Position);
            }

            private void Picker_ColourChanged(object sender, GH_ColourPickerEventArgs e)
            {
                // Both sides get the same colour, so a grip that had two colours becomes a single
                // solid colour once anything is picked.
                m_grip.ColourLeft = e.Colour;
                m_grip.ColourRight = e.Colour;
                m_gradient.OnGradientChangedIntermediate();
            }

            private void Menu_ColourPickerKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        return;
                    case Keys.Escape:
                    case Keys.Cancel:
                        return;
                }
            }
        }

        #endregion

        #region Events

        public delegate void GradientChangedEventHandler(object sender, GH_GradientChangedEventArgs e);
        public delegate void SelectionChangedEventHandler(object sender, GH_GradientChangedEventArgs e);
        /// <summary>
        /// Raised with the intermediate flag set during drags and live colour picking, and with it
        /// cleared once an edit is complete.
        /// </summary>
        public event GradientChangedEventHandler GradientChanged = null;
        public event SelectionChangedEventHandler SelectionChanged = null;

        public void OnGradientChanged()
        {
            if (GradientChanged != null)
                GradientChanged(this, new GH_GradientChangedEventArgs(this, false));
        }
        /// <summary>
        /// Passes true as the second event argument; called on every drag step and live colour
        /// pick, before the final OnGradientChanged.
        /// </summary>
        public void OnGradientChangedIntermediate()
        {
            if (GradientChanged != null)
                GradientChanged(this, new GH_GradientChangedEventArgs(this, true));
        }
        public void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new GH_GradientChangedEventArgs(this, false));
        }

        #endregion

        #region Drag mode helper
        /// <summary>
        /// Drag means a grip is being moved and is in the list. Delete means the grip being dragged
        /// has been taken out of the list because the cursor is over the delete button or too far
        /// away. It goes back in if the cursor returns.
        /// </summary>
        private enum DragMode
        {
            None,
            Drag,
            Delete
        }
        #endregion

        #region Fields
        private bool m_locked = false;
        private List<GH_Grip> m_grips = new List<GH_Grip>(5);
        /// <summary>
        /// The default blend mode comes from the application settings; false means cosine-eased
        /// blending rather than straight linear blending.
        /// </summary>
        private bool m_linear = Instances.Settings.GetValue("Gradient:LinearDefault", false);
        /// <summary>
        /// The drag fields are set by MouseDown, read by MouseMove, and reset by MouseUp or
        /// MouseDragAbort.
        /// </summary>
        private DragMode m_dragMode = DragMode.None;
        private int m_dragStartX = 0;
        private int m_dragStartY = 0;
        private GH_Grip m_dragGrip = null;
        /// <summary>
        /// Holds a copy of an existing grip as it was at mouse-down, so an aborted drag can put it
        /// back. It stays null when the drag created a new grip.
        /// </summary>
        private GH_Grip m_dragGripCache = null;
        /// <summary>
        /// Shared add-grip button image, drawn at the top-left corner of the gradient area.
        /// </summary>
        private static Bitmap grip = Resources.Res_GUI.Gradient_AddGrip_16x16;
        #endregion

        #region Public members

        public GH_Gradient()
        {
        }

        /// <summary>
        /// Creates a deep-copy clone of a gradient.
        /// </summary>
        /// <param name="other">Gradient to clone.</param>
        public GH_Gradient(GH_Gradient other)
        {
            // Grips are copied through GH_Grip's copy constructor, so editing the clone leaves the
            // source grips untouched. The events AddGrip raises reach no one, because a new
            // instance has no subscribers yet.
            m_locked = other.m_locked;
            m_linear = other.m_linear;
            foreach (GH_Grip grip in other.m_grips)
                AddGrip(new GH_Grip(grip));
        }

        /// <summary>
        /// Creates a new gradient using specified parameters and colours.
        /// </summary>
        /// <param name="parameters">Collection of paramters.</param>
        /// <param name="colours">Collection of colours.</param>
        public GH_Gradient(IEnumerable<double> parameters, IEnumerable<Color> colours)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (colours == null)
                throw new ArgumentNullException("colours");

            // Both sequences are copied into lists first, so each is enumerated only once and
            // their counts can be compared. Two empty sequences give an empty gradient.
            List<double> t = new List<double>(parameters);
            List<Color> c = new List<Color>(colours);
            if (t.Count != c.Count)
                throw new InvalidOperationException("parameter and colour collections must be of equal size");

            // Grips are added in the given order; AddGrip sorts only when a grip arrives out of
            // order.
            for (int i = 0; i < t.Count; i++)
                AddGrip(t[i], c[i]);
        }

        /// <summary>
        /// Gets the number of grips in this gradient.
        /// </summary>
        public int GripCount
        {
            get { return m_grips.Count; }
        }

        /// <summary>
        /// Gets or sets the gradient grip at a specified index.
        /// </summary>
        public GH_Grip this[int index]
        {
            get
            {
                #region check stuff
                if (index < 0)
                    throw new IndexOutOfRangeException("Index must be larger than or equal to zero");
                if (index >= GripCount)
                    throw new IndexOutOfRangeException("index must be smaller than GripCount");
                #endregion

                return m_grips[index];
            }
            set
            {
                #region check stuff
                if (index < 0)
                    throw new IndexOutOfRangeException("Index must be larger than or equal to zero");
                if (index >= GripCount)
                    throw new IndexOutOfRangeException("index must be smaller than GripCount");
                #endregion

                // Assigning null removes the grip at that index, with the same notifications as
                // RemoveGrip.
                if (value == null)
                {
                    bool selectionChanged = m_grips[index].Selected;
                    m_grips.RemoveAt(index);
                    if (selectionChanged)
                        OnSelectionChanged();
                    OnGradientChanged();
                }
                else
                {
                    // Only one grip may be selected, so a selected replacement clears all the
                    // others first.
                    if (value.Selected)
                    {
                        foreach (GH_Grip g in m_grips)
                            g.Selected = false;
                    }

                    m_grips[index] = value;
                    if (value.Selected)
                        OnSelectionChanged();
                }
            }
        }
        private GH_Grip FirstGrip
        {
            // FirstGrip and LastGrip both throw on an empty list, so callers check GripCount
            // first.
            get { return m_grips[0]; }
        }
        private GH_Grip LastGrip
        {
            get { return m_grips[GripCount - 1]; }
        }

        /// <summary>
        /// Gets or sets whether or not the Gradient is in read-only mode.
        /// If true, graphical interaction is disabled.
        /// </summary>
        public bool Locked
        {
            get { return m_locked; }
            set
            {
                if (m_locked == value)
                    return;
                m_locked = value;

                // Locking clears any selection, which raises SelectionChanged if a grip was
                // selected.
                if (m_locked)
                    SelectedGrip = null;
            }
        }

        public bool Linear
        {
            get { return m_linear; }
            set
            {
                if (m_linear == value)
                    return;
                m_linear = value;
                // Changing the blend mode changes every colour between grips, so listeners are
                // told.
                OnGradientChanged();
            }
        }

        /// <summary>
        /// Gets the currently selected gradient grip, or null if none is selected.
        /// </summary>
        public GH_Grip SelectedGrip
        {
            get
            {
                // Returns the first selected grip in list order. The setters keep at most one grip
                // selected.
                foreach (GH_Grip g in m_grips)
                {
                    if (g.Selected)
                        return g;
                }

                return null;
            }
            set
            {
                bool changed = false;
                // Null, or a grip not in this gradient, clears every selection. Otherwise exactly
                // the given grip (matched by reference) ends up selected.
                if (value == null || !m_grips.Contains(value))
                {
                    for (int i = 0; i < GripCount; i++)
                    {
                        if (m_grips[i].Selected)
                        {
                            changed = true;
                            m_grips[i].Selected = false;
                        }
                    }
                }
                else
                {
                    foreach (GH_Grip g in m_grips)
                    {
                        if (object.ReferenceEquals(g, value))
                        {
                            if (!g.Selected)
                            {
                                g.Selected = true;
                                changed = true;
                            }
                        }
                        else
                        {
                            if (g.Selected)
                            {
                                g.Selected = false;
                                changed = true;
                            }
                        }
                    }
                }

                // The event fires only when some grip's Selected flag really changed, so selecting
                // the grip that is already selected raises nothing.
                if (changed)
                    OnSelectionChanged();
            }
        }

        /// <summary>
        /// Adds a new, uncoloured grip to the gradient.
        /// </summary>
        /// <param name="t">The grip's parameter must be between 0.0 and 1.0.</param>
        public GH_Grip AddGrip(double t)
        {
            GH_Grip g = new GH_Grip();
            g.Parameter = t;

            // Finds the closest grip at or before t and the closest at or after t. A grip sitting
            // exactly at t is returned by both lookups.
            int indexL = NearestGrip(t, GH_GripSide.Left);
            int indexR = NearestGrip(t, GH_GripSide.Right);

            // With no grip to the left, the new grip copies the left colour of its right
            // neighbour. With no grips at all it is white.
            if (indexL < 0) // Use values from index on the Right side
            {
                if (indexR < 0)
                {
                    g.ColourLeft = Color.White;
                    g.ColourRight = Color.White;
                }
                else
                {
                    g.ColourLeft = m_grips[indexR].ColourLeft;
                    g.ColourRight = m_grips[indexR].ColourLeft;
                }
            }
            else if (indexR < 0) // Use values from indexL
            {
                g.ColourLeft = m_grips[indexL].ColourRight;
                g.ColourRight = m_grips[indexL].ColourRight;
            }
            else // Blend values from both sides
            {
                // Example: left grip at 0.2 with right colour red, right grip at 0.6 with left
                // colour blue, t = 0.3. Then delta = 0.4, w = 0.25, and the new grip gets
                // Blend(red, blue, 0.25).
                double delta = (m_grips[indexR].Parameter - m_grips[indexL].Parameter);
                // Delta is zero when both lookups found grips at the same parameter, for example
                // an existing grip exactly at t. The weight 0.5 avoids dividing by zero.
                if (delta == 0.0)
                {
                    g.ColourLeft = GH_Grip.Blend(m_grips[indexL].ColourRight, m_grips[indexR].ColourLeft, 0.5);
                    g.ColourRight = g.ColourLeft;
                }
                else
                {
                    double w = (t - m_grips[indexL].Parameter) / delta;

                    g.ColourLeft = GH_Grip.Blend(m_grips[indexL].ColourRight, m_grips[indexR].ColourLeft, w);
                    g.ColourRight = g.ColourLeft;
                }
            }

            // The grip is finished before it is inserted, so the sort and the notifications see
            // its final state.
            AddGrip(g);
            return g;
        }

        /// <summary>
        /// Adds a new grip with a solid colour to the gradient.
        /// </summary>
        /// <param name="t">Parameter must be between 0.0 and 1.0.</param>
        /// <param name="c">Solid grip colour.</param>
        public GH_Grip AddGrip(double t, Color c)
        {
            GH_Grip g = new GH_Grip(t, c);
            AddGrip(g);
            return g;
        }

        /// <summary>
        /// Adds a new grip to the gradient.
        /// </summary>
        /// <param name="t">Parameter must be between 0.0 and 1.0.</param>
        /// <param name="c0">Grip colour as seen from the left.</param>
        /// <param name="c1">Grip colour as seen from the right.</param>
        public GH_Grip AddGrip(double t, Color c0, Color c1)
        {
            GH_Grip g = new GH_Grip(t, c0, c1);
            AddGrip(g);
            return g;
        }

        /// <summary>
        /// Adds a new grip to the gradient.
        /// </summary>
        /// <param name="grip">Grip to add.</param>
        public void AddGrip(GH_Grip grip)
        {
            if (grip == null)
                throw new ArgumentNullException("grip");

            // A new grip that does not sort before the current last grip can simply be appended,
            // so sorting is skipped when grips are added in ascending order.
            bool shouldSort = false;
            if (GripCount > 0)
            {
                if (LastGrip.CompareTo(grip) > 0)
                    shouldSort = true;
            }

            // A selected newcomer takes the selection from every existing grip.
            if (grip.Selected)
            {
                for (int i = 0; i < GripCount; i++)
                    m_grips[i].Selected = false;
            }

            m_grips.Add(grip);
            if (shouldSort)
                m_grips.Sort();

            if (grip.Selected)
                OnSelectionChanged();
            // GradientChanged is raised on every call, whatever the grip's selection state.
            OnGradientChanged();
        }

        /// <summary>
        /// Removes a gradient grip from the gradient at a specified index.
        /// </summary>
        public void RemoveGrip(int index)
        {
            if (index < 0) throw new IndexOutOfRangeException("index");
            if (index >= GripCount) throw new IndexOutOfRangeException("index");

            // SelectionChanged is raised only when the removed grip was the selected one.
            bool changedSelection = m_grips[index].Selected;
            m_grips.RemoveAt(index);

            if (changedSelection) OnSelectionChanged();
            OnGradientChanged();
        }

        /// <summary>
        /// Removes a specified grip from the gradient.
        /// </summary>
        /// <param name="grip">Grip to remove.</param>
        public void RemoveGrip(GH_Grip grip)
        {
            int index = m_grips.IndexOf(grip);
            // A grip that is not in the list is ignored rather than treated as an error.
            if (index < 0) return;
            RemoveGrip(index);
        }

        /// <summary>
        /// Normalizes all parameters so the Left grip has parameter 0.0 and the right grip has parameter 1.0.
        /// </summary>
        public void NormalizeGrips()
        {
            if (GripCount == 0) return; // Can't do anything
            if (GripCount == 1)
            {
                // Sigh. One grip!
                m_grips[0].Parameter = 0.5;
                return;
            }

            double minT = double.MaxValue;
            double maxT = double.MinValue;
            foreach (GH_Grip g in m_grips)
            {
                minT = Math.Min(minT, g.Parameter);
                maxT = Math.Max(maxT, g.Parameter);
            }

            // When every grip has the same parameter there is no range to divide by, so all of
            // them are centred at 0.5 instead.
            if (Math.Abs(maxT - minT) < 1.0e-256)
            {
                foreach (GH_Grip g in m_grips)
                    g.Parameter = 0.5;
            }
            else
            {
                foreach (GH_Grip g in m_grips)
                    g.Parameter = (g.Parameter - minT) / (maxT - minT);
            }
        }
        #endregion

        #region Graphical methods

        /// <summary>
        /// A 10 by 10 hit box inset 3 units from the top-left corner of the gradient area. Clicking
        /// it starts dragging a new grip.
        /// </summary>
        public static RectangleF NewGripRegion(RectangleF destination)
        {
            RectangleF rec = destination;
            rec.Width = 10.0f;
            rec.Height = 10.0f;
            rec.X = rec.X + 3.0f;
            rec.Y = rec.Y + 3.0f;
            return rec;
        }
        public static RectangleF DeleteGripRegion(RectangleF destination)
        {
            RectangleF rec = destination;
            rec.Width = 10.0f;
            rec.Height = 10.0f;
            // Mirrors the add box at the top-right corner. The right edge minus 13 leaves the same
            // 3-unit margin once the 10-unit width is counted.
            rec.X = destination.Right - 13.0f;
            rec.Y = rec.Y + 3.0f;
            return rec;
        }
        #endregion

        #region Graphical mouse interrogation
        /// <summary>
        /// Returns true when a drag starts. Drag state is reset before the Locked check, so a
        /// locked gradient also clears any leftover drag.
        /// </summary>
        public bool MouseDown(RectangleF dest, PointF pt)
        {
            m_dragMode = DragMode.None;
            // The start position comes from the screen cursor rather than pt, and MouseMove
            // compares it with the screen cursor to ignore tiny movements.
            m_dragStartX = Cursor.Position.X;
            m_dragStartY = Cursor.Position.Y;
            m_dragGripCache = null;
            m_dragGrip = null;

            #region Create new grip
            if (Locked)
                return false;

            if (NewGripRegion(dest).Contains(pt))
            {
                Random r = new Random();
                // The new grip starts at parameter 0 with a random colour and becomes the selected
                // grip. The first real move sets its parameter. It has no cached copy, so aborting
                // removes it.
                m_dragGrip = new GH_Grip(0.0, Color.FromArgb(r.Next(255), r.Next(255), r.Next(255)));
                m_dragGrip.Selected = true;
                m_dragMode = DragMode.Drag;
                m_grips.Add(m_dragGrip);
                m_grips.Sort();

                OnSelectionChanged();
                OnGradientChangedIntermediate();

                return true;
            }
            #endregion

            if (GripCount == 0)
                return false;

            // Only grips whose drawn centre is within 10 units of the click can be picked. A click
            // on empty track clears the selection.
            int nearest = NearestGrip(dest, pt, 10.0f);
            if (nearest < 0)
            {
                SelectedGrip = null;
                return false;
            }

            // The grip is snapshotted before anything changes, so MouseDragAbort can restore it.
            // The live grip object itself is the one that gets dragged.
            m_dragGripCache = new GH_Grip(m_grips[nearest]);
            m_dragGrip = m_grips[nearest];
            m_dragMode = DragMode.Drag;
            SelectedGrip = m_grips[nearest];

            return true;
        }
        public bool MouseMove(RectangleF dest, PointF pt)
        {
            if (Locked)
                return false;
            if (m_dragMode == DragMode.None)
                return false;
            if (m_dragGrip == null)
                return false;

            #region sanity check on mouse-down events
            // The grip does not move until the cursor has travelled at least 4 screen pixels
            // horizontally from the mouse-down point. After that, int.MinValue marks the threshold
            // as passed so later moves are not rechecked.
            if (m_dragStartX != int.MinValue)
            {
                int diff = Math.Abs(m_dragStartX - Cursor.Position.X);
                if (diff < 4) return false;
                m_dragStartX = int.MinValue;
            }
            #endregion

            // The area that keeps a drag alive extends 200 units left and right and 50 units above
            // and below the gradient. Leaving it works like dropping the grip on the delete
            // button.
            RectangleF sensitive = RectangleF.Inflate(dest, 200.0f, 50.0f);

            bool dragged = false;
            switch (m_dragMode)
            {
                case DragMode.Drag:

                    #region Delete grip if needed
                    bool onDeleteButton = DeleteGripRegion(dest).Contains(pt);
                    bool isInsensitive = !sensitive.Contains(pt);
                    if (onDeleteButton || isInsensitive)
                    {
                        // The grip is taken out of the list but kept in m_dragGrip, so moving back
                        // into range can reinsert that same object.
                        m_grips.Remove(m_dragGrip);
                        m_dragMode = DragMode.Delete;
                        OnGradientChangedIntermediate();
                        return true;
                    }
                    #endregion

                    #region Calculate parameter
                    // The horizontal position maps to a parameter clamped to 0..1. Example: dest.X
                    // = 10, width 200, pt.X = 60 gives t = 0.25.
                    double t = (double)(pt.X - dest.X) / (double)(dest.Width);
                    t = Math.Max(t, 0.0);
                    t = Math.Min(t, 1.0);
                    #endregion

                    if (m_dragGrip.Parameter != t)
                    {
                        m_dragGrip.Parameter = t;
                        // The list is re-sorted on every move, because a grip dragged past a
                        // neighbour changes its place in the order.
                        m_grips.Sort();
                        OnGradientChangedIntermediate();
                    }

                    return true;

                case DragMode.Delete:

                    onDeleteButton = DeleteGripRegion(dest).Contains(pt);
                    isInsensitive = !sensitive.Contains(pt);
                    // The grip stays removed while the cursor is still on the delete button or
                    // outside the drag area.
                    if (onDeleteButton || isInsensitive)
                        return false;

                    #region Calculate parameter
                    t = (double)(pt.X - dest.X) / (double)(dest.Width);
                    t = Math.Max(t, 0.0);
                    t = Math.Min(t, 1.0);
                    #endregion

                    // Coming back into range reinserts the grip at the cursor's parameter as the
                    // only selected grip, and the drag carries on in Drag mode.
                    foreach (GH_Grip g in m_grips)
                        g.Selected = false;
                    m_dragGrip.Parameter = t;
                    m_dragGrip.Selected = true;
                    m_grips.Add(m_dragGrip);
                    m_grips.Sort();
                    m_dragMode = DragMode.Drag;

                    OnSelectionChanged();
                    OnGradientChangedIntermediate();
                    return true;
            }
            return false;
        }
        public bool MouseUp(RectangleF dest, PointF pt)
        {
            if (Locked)
                return false;

            // Releasing always clears the selection. A grip released in Delete mode stays removed,
            // and the final non-intermediate change is raised.
            SelectedGrip = null;
            switch (m_dragMode)
            {
                case DragMode.Drag:
                    OnGradientChanged();
                    break;
                case DragMode.Delete:
                    OnGradientChanged();
                    break;
            }

            m_dragMode = DragMode.None;
            m_dragGripCache = null;
            m_dragGrip = null;
            m_dragStartX = 0;
            m_dragStartY = 0;
            return true;
        }
        /// <summary>
        /// Puts the grip list back as it was before the drag. This does not check Locked, and while
        /// a drag is active it always raises both events, even if nothing moved.
        /// </summary>
        public bool MouseDragAbort()
        {
            if (m_dragMode == DragMode.None)
                return false;

            if (m_dragGripCache == null)
            {
                // A grip created by this drag is simply dropped.
                m_grips.Remove(m_dragGrip);
            }
            else
            {
                // The dragged grip is replaced by the snapshot copy, so the restored grip is a
                // different object from the one that was dragged.
                m_grips.Remove(m_dragGrip);
                m_grips.Add(m_dragGripCache);
                m_grips.Sort();
            }

            OnSelectionChanged();
            OnGradientChanged();

            m_dragMode = DragMode.None;
            m_dragGripCache = null;
            m_dragGrip = null;
            m_dragStartX = 0;
            m_dragStartY = 0;
            return true;
        }
        #endregion

        #region Public Gradient Edit Forms
        public void DisplayGripColourPicker(GH_Grip grip)
        {
            GH_GradientGripColourPicker form = new GH_GradientGripColourPicker(this, grip);
            form.Show();
        }
        public void DisplayGradientEditor()
        {
            throw new GhNotImplementedException();
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Hit-test: the point's x picks the grip nearest in parameter, which is then accepted only
        /// if its drawn centre on the vertical midline lies within maxRadius. Squared distances are
        /// compared, so a radius of 10 allows 100.
        /// </summary>
        public int NearestGrip(RectangleF dest, PointF pt, double maxRadius)
        {
            if (GripCount == 0) return -1;
            // Narrow areas of 1 unit or less are rejected, so the x-to-parameter division never
            // uses a tiny or zero width.
            if (dest.Width <= 1.0f) return -1;

            double t = (double)(pt.X - dest.X) / (double)(dest.Width);
            int index = NearestGrip(t);
            if (index < 0) return -1;

            double x = (dest.X + m_grips[index].Parameter * dest.Width);
            double y = (dest.Top + 0.5 * dest.Height);

            double rr = Math.Pow((x - pt.X), 2.0) + Math.Pow((y - pt.Y), 2.0);

            if (rr > Math.Pow(maxRadius, 2.0))
                return -1;

            return index;
        }
        public int NearestGrip(double t)
        {
            #region special boundary cases
            if (GripCount == 0) return -1;
            // A single grip counts as nearest at any distance. With several, ties go to the lower
            // index because only a strictly smaller distance replaces the best one.
            if (GripCount == 1) return 0;
            #endregion

            double minDist = double.MaxValue;
            int index = -1;
            for (int i = 0; i < GripCount; i++)
            {
                double d = Math.Abs(m_grips[i].Parameter - t);
                if (d < minDist)
                {
                    minDist = d;
                    index = i;
                }
            }
            return index;
        }
        /// <summary>
        /// Left finds the closest grip with a parameter at or below t, and Right the closest at or
        /// above t. Either returns -1 when no grip lies on that side.
        /// </summary>
        public int NearestGrip(double t, GH_GripSide side)
        {
            double minDist = double.MaxValue;
            int index = -1;
            switch (side)
            {
                case GH_GripSide.Both:
                    return NearestGrip(t);
                case GH_GripSide.Left:
                    for (int i = 0; i < GripCount; i++)
                    {
                        if (m_grips[i].Parameter > t) continue;
                        double d = t - m_grips[i].Parameter;
                        if (d < minDist)
                        {
                            minDist = d;
                            index = i;
                        }
                    }
                    return index;
                case GH_GripSide.Right:
                    for (int i = 0; i < GripCount; i++)
                    {
                        if (m_grips[i].Parameter < t) continue;
                        double d = m_grips[i].Parameter - t;
                        if (d < minDist)
                        {
                            minDist = d;
                            index = i;
                        }
                    }
                    return index;
            }
            return index;
        }
        /// <summary>
        /// Outside the grip range the colour is held flat: the first grip's left colour below it
        /// and the last grip's right colour above it. An empty gradient is white everywhere.
        /// </summary>
        public Color ColourAt(double t)
        {
            int max = m_grips.Count - 1;
            if (max < 0)
                return Color.White;
            if (t <= m_grips[0].Parameter)
                return m_grips[0].ColourLeft;
            if (t >= m_grips[max].Parameter)
                return m_grips[max].ColourRight;

            // The first pair whose upper grip is at or past t brackets it. Earlier pairs were
            // skipped because their upper grip is below t, and t is above the first grip, so t0 <
            // t <= t1 and the division cannot be by zero.
            for (int i = 0; i < max; i++)
            {
                if (m_grips[i + 1].Parameter < t) continue;

                double t0 = m_grips[i].Parameter;
                double t1 = m_grips[i + 1].Parameter;
                double w = (t - t0) / (t1 - t0);

                // Non-linear mode eases the weight with a half cosine, which slows the change near
                // both grips. Example: w = 0.25 becomes 0.5 - 0.5 cos(π/4) ≈ 0.146.
                if (!m_linear) w = -0.5 * Math.Cos(w * Math.PI) + 0.5;

                // The left grip's right colour and the right grip's left colour are blended, which
                // is why a grip can show different colours on each side.
                return GH_Grip.Blend(m_grips[i].ColourRight, m_grips[i + 1].ColourLeft, w);
            }

            return Color.White;
        }
        /// <summary>
        /// Maps a parameter span to a full-height slice of dest. Example: dest.X = 0, width 200, t
        /// from 0.25 to 0.5 gives x from 50 to 100.
        /// </summary>
        private RectangleF GradientBlock(RectangleF dest, double t0, double t1)
        {
            if (dest.Width <= 0.0f)
                return dest;
            float x0 = dest.X + (Convert.ToSingle(t0) * dest.Width);
            float x1 = dest.X + (Convert.ToSingle(t1) * dest.Width);
            return RectangleF.FromLTRB(x0, dest.Top, x1, dest.Bottom);
        }
        private PointF GripPoint(GH_Grip grip, RectangleF dest)
        {
            // Uses the full width, the same mapping as NearestGrip's hit-test, and places the
            // point on the vertical midline.
            float x = Convert.ToSingle(dest.X + grip.Parameter * dest.Width);
            float y = 0.5f * (dest.Top + dest.Bottom);
            return new PointF(x, y);
        }
        private double DistanceTo(GH_Grip grip, RectangleF dest, PointF pt)
        {
            PointF p = GripPoint(grip, dest);
            float dx = p.X - pt.X; float dy = p.Y - pt.Y;
            return Convert.ToSingle(Math.Sqrt((dx * dx) + (dy * dy)));
        }
        #endregion

        #region Graphical rendering
        public void Render_Background(Graphics g, RectangleF dest)
        {
            if (dest.Width <= 0.0f || dest.Height <= 0.0f)
                return;

            // The checkerboard shows through colours that are partly transparent.
            var hatch = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.FromArgb(255, 255, 255), Color.FromArgb(240, 240, 240));
            g.FillRectangle(hatch, dest);
            hatch.Dispose();
        }
        public void Render_Gradient(Graphics g, RectangleF dest)
        {
            if (dest.Width <= 0.0f || dest.Height <= 0.0f)
                return;

            int max = m_grips.Count - 1;
            if (max < 0)
                return;

            SmoothingMode prev = g.SmoothingMode;
            // Antialiasing is off while the blocks are filled, so neighbouring blocks meet on
            // whole pixels. The previous mode is restored at the end.
            g.SmoothingMode = SmoothingMode.None;

            // Space before the first grip and after the last is filled solid, matching the flat
            // values ColourAt returns there.
            if (m_grips[0].Parameter > 0.0)
            {
                var region = GradientBlock(dest, 0.0, m_grips[0].Parameter);
                g.FillRectangle(new SolidBrush(m_grips[0].ColourLeft), region);
            }

            for (int i = 0; i < max; i++)
            {
                double t0 = m_grips[i].Parameter;
                double t1 = m_grips[i + 1].Parameter;

                // Pairs with no width between them are skipped. Grips at the same parameter then
                // give a hard step in colour.
                if (t1 <= t0) continue;

                var region = GradientBlock(dest, t0, t1);

                if (m_linear)
                {
                    var brush = new LinearGradientBrush(region, m_grips[i].ColourRight, m_grips[i + 1].ColourLeft, LinearGradientMode.Horizontal);
                    // Flip tiling stops the brush from wrapping back to its start colour on the
                    // block's last pixel column.
                    brush.WrapMode = WrapMode.TileFlipXY;
                    g.FillRectangle(brush, region);
                    brush.Dispose();
                }
                else
                {
                    // The brush spans twice the block's width, and its bell shape peaks at the
                    // midpoint of that span, which is the block's right edge. The visible half
                    // therefore runs from the left colour to the right colour along an S-shaped
                    // curve, similar to the cosine easing in ColourAt.
                    var model = region;
                    model.Width *= 2.0f;

                    var brush = new LinearGradientBrush(model, m_grips[i].ColourRight, m_grips[i + 1].ColourLeft, LinearGradientMode.Horizontal);
                    brush.WrapMode = WrapMode.TileFlipXY;
                    brush.SetSigmaBellShape(0.5f);
                    g.FillRectangle(brush, region);
                    brush.Dispose();
                }

            }

            if (m_grips[max].Parameter < 1.0)
            {
                var region = GradientBlock(dest, m_grips[max].Parameter, 1.0);
                g.FillRectangle(new SolidBrush(m_grips[max].ColourRight), region);
            }

            g.SmoothingMode = prev;
        }
        public void Render_Grips(Graphics g, RectangleF dest)
        {
            if (dest.Width <= 0.0f || dest.Height <= 0.0f)
                return;

            // Grips and track lines share this vertical centre line.
            int y = Convert.ToInt32(0.5 * (dest.Top + dest.Bottom));

            // Draw bitmap button
            if (!m_locked)
            {
                int x = Convert.ToInt32(dest.X);
                int py = Convert.ToInt32(dest.Y);

                int w = grip.Width;
                int h = grip.Height;

                g.DrawImage(grip, x, py, w, h);
            }


            g.SmoothingMode = SmoothingMode.None;
            // Elements[0] is the horizontal scale of the transform. The light and dark track lines
            // are drawn only above a scale of 0.5, with an alpha that GH_GraphicsUtil.BlendInteger
            // works out from that scale.
            if (g.Transform.Elements[0] > 0.5f)
            {
                int alph = GH_GraphicsUtil.BlendInteger(0.5, 1.0, 0, 100, g.Transform.Elements[0]);
                int alpl = GH_GraphicsUtil.BlendInteger(0.5, 1.0, 0, 120, g.Transform.Elements[0]);

                var peni = new Pen(Color.FromArgb(alph, Color.Black), 1.0f);
                var penl = new Pen(Color.FromArgb(alpl, Color.White), 1.0f);

                g.DrawLine(peni, dest.Left + 1.0f, y - 1, dest.Right - 1.0f, y - 1);
                g.DrawLine(penl, dest.Left + 1.0f, y + 1, dest.Right - 1.0f, y + 1);

                peni.Dispose();
                penl.Dispose();
            }

            var pen = new Pen(Color.FromArgb(25, Color.Black), 1.0f);
            g.DrawLine(pen, dest.Left, y, dest.Right, y);
            pen.Dispose();
            #region draw grip outline
            if (!m_locked)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                foreach (GH_Grip grip in m_grips)
                {
                    // Width - 1 makes a grip at parameter 1.0 land on the last pixel column, not
                    // just past the edge.
                    int x = Convert.ToInt32(dest.X + grip.Parameter * (dest.Width - 1.0f));
                    // Each grip is a black disc with a smaller white disc on top. All black discs
                    // are drawn before any white one, so overlapping grips keep their white
                    // centres. A selected grip is 12 across with an 8 centre, and any other grip
                    // is 8 with a 4 centre.
                    if (grip.Selected)
                        g.FillEllipse(Brushes.Black, x - 6, y - 6, 12, 12);
                    else
                        g.FillEllipse(Brushes.Black, x - 4, y - 4, 8, 8);
                }
                foreach (GH_Grip grip in m_grips)
                {
                    int x = Convert.ToInt32(dest.X + grip.Parameter * (dest.Width - 1.0f));
                    if (grip.Selected)
                        g.FillEllipse(Brushes.White, x - 4, y - 4, 8, 8);
                    else
                        g.FillEllipse(Brushes.White, x - 2, y - 2, 4, 4);
                }
                foreach (GH_Grip grip in m_grips)
                {
                    if (!grip.Selected)
                        continue;

                    int x = Convert.ToInt32(dest.X + grip.Parameter * (dest.Width - 1.0f));
                    // Only the selected grip gets a percentage tag, rounded to a whole number.
                    // Example: parameter 0.256 shows as "26%".
                    string tag = string.Format("{0:0}%", grip.Parameter * 100.0);

                    GH_GraphicsUtil.RenderBalloonTag(g, tag, GH_FontServer.Small, new Point(x, y), dest);
                }
            }
            #endregion
        }
        #endregion

        #region IO methods
        public bool Write(GH_IWriter writer)
        {
            writer.SetBoolean("Locked", m_locked);
            writer.SetBoolean("Linear", m_linear);
            // Grips go into chunks named "Grip", indexed 0 to GripCount - 1. Read looks them up by
            // the same name and index.
            writer.SetInt32("GripCount", m_grips.Count);

            for (int i = 0; i < m_grips.Count; i++)
            {
                GH_IWriter chunk = writer.CreateChunk("Grip", i);
                m_grips[i].Write(chunk);
            }

            return true;
        }
        public bool Read(GH_IReader reader)
        {
            m_locked = reader.GetBoolean("Locked");
            m_linear = reader.GetBoolean("Linear");
            int gc = reader.GetInt32("GripCount");
            // Existing grips are discarded before loading. Each loaded grip goes through AddGrip,
            // which re-sorts it and raises change events one grip at a time.
            m_grips.Clear();
            for (int i = 0; i < gc; i++)
            {
                GH_IReader chunk = reader.FindChunk("Grip", i);
                // A missing chunk is logged as an error and skipped, so the gradient ends up with
                // fewer grips than GripCount rather than failing to load.
                if (chunk == null)
                {
                    reader.AddMessage("Gradient Grip chunk missing at: " + i, GH_Message_Type.error);
                    continue;
                }

                GH_Grip g = new GH_Grip();
                g.Read(chunk);
                AddGrip(g);
            }

            return true;
        }
        #endregion

        #region Presets
        /// <summary>
        /// The two grips sit inside the range, so the gradient is solid below 0.15 and above 0.85.
        /// </summary>
        public static GH_Gradient SoGay()
        {
            GH_Gradient gradient = new GH_Gradient();
            gradient.AddGrip(0.15, Color.FromArgb(255, 130, 160));
            gradient.AddGrip(0.85, Color.FromArgb(220, 0, 40));
            return gradient;
        }
        public static GH_Gradient GreyScale()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0.0, Color.White);
            g.AddGrip(1.0, Color.Black);
            return g;
        }
        public static GH_Gradient Traffic()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0.0, Color.Green);
            g.AddGrip(0.5, Color.Yellow);
            g.AddGrip(1.0, Color.Red);
            return g;
        }
        /// <summary>
        /// The first and last grips have the same colour, so the two ends of the gradient match.
        /// </summary>
        public static GH_Gradient Spectrum()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0.0, Color.FromArgb(243, 57, 0));
            g.AddGrip(0.1, Color.FromArgb(236, 27, 60));
            g.AddGrip(0.2, Color.FromArgb(210, 0, 118));
            g.AddGrip(0.3, Color.FromArgb(103, 0, 120));
            g.AddGrip(0.4, Color.FromArgb(39, 72, 161));
            g.AddGrip(0.5, Color.FromArgb(1, 192, 229));
            g.AddGrip(0.6, Color.FromArgb(18, 178, 90));
            g.AddGrip(0.7, Color.FromArgb(79, 186, 8));
            g.AddGrip(0.8, Color.FromArgb(220, 237, 32));
            g.AddGrip(0.9, Color.FromArgb(247, 159, 20));
            g.AddGrip(1.0, Color.FromArgb(243, 57, 0));
            return g;
        }
        /// <summary>
        /// Each grip has different left and right colours, so every span has one colour at both
        /// ends. For example, from 0.1 to 0.2 the span runs from black to black and stays solid
        /// black, and from 0.2 to 0.3 it stays solid white. The result is hard-edged stripes, white
        /// below 0.1 and black above 0.9.
        /// </summary>
        public static GH_Gradient Zebra()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0.100, Color.White, Color.Black);
            g.AddGrip(0.200, Color.Black, Color.White);
            g.AddGrip(0.300, Color.White, Color.Black);
            g.AddGrip(0.400, Color.Black, Color.White);
            g.AddGrip(0.500, Color.White, Color.Black);
            g.AddGrip(0.600, Color.Black, Color.White);
            g.AddGrip(0.700, Color.White, Color.Black);
            g.AddGrip(0.800, Color.Black, Color.White);
            g.AddGrip(0.900, Color.White, Color.Black);
            return g;
        }

        /// <summary>
        /// Three evenly spaced grips, each a single solid colour, so ColourAt blends only between
        /// neighbouring pairs.
        /// </summary>
        public static GH_Gradient EarthlyBrown()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0.0, Color.FromArgb(80, 55, 25));
            g.AddGrip(0.5, Color.FromArgb(159, 65, 29));
            g.AddGrip(1.0, Color.FromArgb(174, 166, 129));
            return g;
        }

        public static GH_Gradient Heat()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0.0, Color.FromArgb(234, 38, 0));
            g.AddGrip(0.25, Color.FromArgb(234, 126, 0));
            g.AddGrip(0.5, Color.FromArgb(254, 244, 84));
            g.AddGrip(0.75, Color.FromArgb(173, 203, 249));
            g.AddGrip(1.0, Color.FromArgb(75, 107, 169));
            return g;
        }

        public static GH_Gradient Forest()
        {
            GH_Gradient g = new GH_Gradient();
            g.AddGrip(0, Color.FromArgb(0, 98, 0));
            g.AddGrip(0.25, Color.FromArgb(81, 175, 17));
            g.AddGrip(0.5, Color.FromArgb(159, 198, 146));
            g.AddGrip(0.75, Color.FromArgb(170, 235, 41));
            g.AddGrip(1.0, Color.FromArgb(221, 255, 53));
            return g;
        }

        #endregion


    }
}
