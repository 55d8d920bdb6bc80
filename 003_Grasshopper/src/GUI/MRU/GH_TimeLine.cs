/*
 * Shows recently used files as a vertical, scrollable list grouped under date-range headings, with
 * a scroll bar in a strip on the right. SetupTimeline builds the ranges from now backwards, puts
 * each record into the first range whose dates contain it, and sorts each range newest first. It
 * then stacks the ranges from y 0 and sizes the scroll bar to their total height. Spans and
 * entries keep their bounds in content coordinates; painting subtracts the shared scroll Offset
 * and mouse hit tests add it back. Creating the window handle starts a file-existence check for
 * every entry and sets up the tooltip, and destroying the handle removes the tooltip.
 */
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

namespace Grasshopper.GUI.MRU
{
    /// <summary>
    /// Panel that owns every GH_TimeSpan and serves as the owner that spans and entries read for
    /// Offset, colours, font and ActiveEntry.
    /// </summary>
    public class GH_TimeLine : GH_DoubleBufferedPanel
    {
        /// <summary>
        /// The path passed is the FilePath of the entry that was clicked.
        /// </summary>
        public delegate void FileSelectedEventHandler(GH_TimeLine sender, string path);

        /// <summary>
        /// Width in pixels of the strip at the right edge of the client area that holds the scroll
        /// bar.
        /// </summary>
        public const int ScrollWidth = 12;

        #region Local storage
        /// <summary>
        /// Ordered newest range first; PopulateSpans relies on this order to pick the first match,
        /// and LayoutSpans stacks the spans in this order.
        /// </summary>
        private List<GH_TimeSpan> m_spans = new List<GH_TimeSpan>();

        private GH_ScrollBarVerticalBase m_scroll = new GH_ScrollBarVerticalBase();
        /// <summary>
        /// Set by a left press on the scroll thumb and cleared by mouse up or leave; MouseMove
        /// scrolls only while it is set.
        /// </summary>
        private bool m_scrollDrag = false;

        /// <summary>
        /// Entry under the cursor, which GH_FileEntry.PaintEntry draws with a highlight.
        /// </summary>
        private GH_FileEntry m_activeEntry = null;
        /// <summary>
        /// Exists only while the window handle exists; see CreateTooltip and DestroyTooltip.
        /// </summary>
        private GH_TooltipComponent m_tooltip = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Only wires events; the timeline stays empty until SetupTimeline is called.
        /// </summary>
        public GH_TimeLine()
        {
            this.MouseUp += new MouseEventHandler(GH_TimeLine_MouseUp);
            this.MouseMove += new MouseEventHandler(GH_TimeLine_MouseMove);
            this.MouseDown += new MouseEventHandler(GH_TimeLine_MouseDown);
            this.MouseLeave += new EventHandler(GH_TimeLine_MouseLeave);
            this.MouseEnter += new EventHandler(GH_TimeLine_MouseEnter);
            this.SizeChanged += new EventHandler(GH_TimeLine_SizeChanged);
            this.HandleDestroyed += new EventHandler(GH_TimeLine_HandleDestroyed);
            this.HandleCreated += new EventHandler(GH_TimeLine_HandleCreated);
        }


        #endregion
        #region Events
        /// <summary>
        /// Raised on a left mouse press over an entry, not on release.
        /// </summary>
        public event FileSelectedEventHandler FileSelected;
        #endregion
        #region Layout stuff

        public void SetupTimeline()
        { 
            IList<GH_MRU_Entry> entries = Instances.MruServer.Records;
            SetupTimeline(entries);
        }
        /// <summary>
        /// The order matters: spans must exist before entries are sorted into them, and layout
        /// needs each span's entry count to size it. Each call discards all previous spans and
        /// entries.
        /// </summary>
        public void SetupTimeline(IEnumerable<GH_MRU_Entry> entries)
        {
            CreateSpans();
            PopulateSpans(entries);
            LayoutSpans();
        }

        /// <summary>
        /// Builds the ranges backwards in time, with t1 as the start and t0 as the end of the next
        /// span, so each span ends where the older one begins.
        /// </summary>
        private void CreateSpans()
        {
            m_spans.Clear();

            DateTime t1 = DateTime.Today;
            DateTime t0 = DateTime.Now;

            // A "Just now" span is added only after 3:00 and covers the last hour with seconds
            // dropped. At 14:25:40 it is 13:25:00–14:25:40, and Today is 00:00–13:25:00; at 02:00
            // only Today is added, 00:00–02:00.
            if ((t0-t1).TotalHours>3.0)
            {
                // Heading starting right now or earlier
                t1 = new DateTime(t0.Year, t0.Month, t0.Day, t0.Hour - 1, t0.Minute, 0);
                AddSpan("Just now", t1, t0);

                t0 = t1;
                t1 = DateTime.Today;
            }

            AddSpan("Today", t1, t0);

            // Create this week's day names
            while (t1.DayOfWeek != DayOfWeek.Monday)
            {
                // Steps back one day at a time until t1 reaches Monday midnight, labelling each
                // span with the enum name of its day. On a Thursday this adds Wednesday, Tuesday
                // and Monday; on a Monday it adds none.
                t0 = t1;
                t1 = t1 - new TimeSpan(24, 0, 0);
                AddSpan(string.Format("{0}", t1.DayOfWeek), t1, t0);
            }

            t0 = t1;
            // Last week covers the seven days before this week's Monday.
            t1 = t1 - new TimeSpan(7, 0, 0, 0);
            AddSpan("Last week", t1, t0);

            // Create month names
            t0 = t1;
            // This span runs from the first of the month that contains last week's start up to
            // that start. If that start is itself the 1st, the span is empty and AddSpan skips it.
            t1 = new DateTime(t1.Year, t1.Month, 1);
            AddSpan("This month", t1, t0);
            // Adds six whole calendar months before that, each named by ToString("MMMM") in the
            // current culture.
            for (int i = 1; i <= 6; i++)
            {
                t0 = t1;
                // January steps back to December of the previous year.
                if (t1.Month <= 1)
                    t1 = new DateTime(t1.Year - 1, 12, 1);
                else
                    t1 = new DateTime(t1.Year, t1.Month - 1, 1);

                AddSpan(t1.ToString("MMMM"), t1, t0);
            }

            // Catches everything older, down to DateTime.MinValue.
            AddSpan("Time immemorial", DateTime.MinValue, t1);
        }
        /// <summary>
        /// Adds nothing and returns false when the end is not after the start.
        /// </summary>
        private bool AddSpan(string text, DateTime t0, DateTime t1)
        {
            if (t1 <= t0) return false;

            GH_TimeSpan result = new GH_TimeSpan(this);
            result.SpanStart = t0;
            result.SpanEnd = t1;
            result.SpanText = text;

            m_spans.Add(result);
            return true;
        }
        /// <summary>
        /// Records with an empty or null path are skipped. A date that no span contains, such as
        /// one later than now, is dropped. Because ContainsDate includes both ends, a date that
        /// falls exactly on a shared boundary goes to the newer span, which comes first.
        /// </summary>
        private void PopulateSpans(IEnumerable<GH_MRU_Entry> entries)
        {
            if (entries == null) return;
            if (entries.Count() == 0) return;

            List<GH_MRU_Entry> samples = entries.ToList();
            for (int i = 0; i <= samples.Count - 1; i++)
            {
                DateTime fileDate = samples[i].FileDate;
                string filePath = samples[i].FilePath;
                string fileName = samples[i].FileName;

                if (string.IsNullOrEmpty(filePath)) continue;

                foreach (GH_TimeSpan span in m_spans)
                {
                    if (span.ContainsDate(fileDate))
                    {
                        span.Entries.Add(new GH_FileEntry(this, filePath, fileDate, fileName));
                        break;
                    }
                }
            }

            // CompareTo sorts by date ascending, and Reverse then puts the newest file at the top
            // of each span.
            foreach (GH_TimeSpan span in m_spans)
            {
                span.Entries.Sort();
                span.Entries.Reverse();
            }
        }
        /// <summary>
        /// Stacks the spans from y 0, each starting at the previous Bottom, then gives the scroll
        /// bar the visible height and the content height and scrolls back to the top.
        /// </summary>
        private void LayoutSpans()
        {
            int y = 0;
            foreach (GH_TimeSpan span in m_spans)
            {
                span.Layout(y, this.ClientSize.Width);
                y = span.Bounds.Bottom;
            }

            m_scroll.Display = ClientSize.Height;
            m_scroll.Content = y;
            m_scroll.Minimum = 20;
            m_scroll.OffsetNormalised = 0.0;

            LayoutWidth();
        }
        /// <summary>
        /// Only the first span's width is checked, since every span is always given the same width.
        /// </summary>
        private void LayoutWidth()
        {
            // Cannot perform layout width operation on empty Timeline.
            if (m_spans.Count == 0) return;

            // No need to perform layout width operation if no change has occurred.
            if (m_spans[0].Bounds.Width == ClientRectangle.Width) return;

            // Update the size of every time span.
            foreach (GH_TimeSpan span in m_spans)
                span.LayoutWidth(ClientSize.Width);

            // Invalidate the entire client region.
            Invalidate();
        }
        #endregion
        #region Properties
        /// <summary>
        /// The setter repaints only when the entry actually changes, so moving the mouse within one
        /// entry does not trigger redraws.
        /// </summary>
        public GH_FileEntry ActiveEntry
        {
            get
            {
                return m_activeEntry;
            }
            set
            {
                if (object.ReferenceEquals(m_activeEntry, value)) { return; }

                m_activeEntry = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Does nothing if a tooltip already exists. The tooltip calls PopulateTooltip to fill in
        /// content for the point under the cursor.
        /// </summary>
        private void CreateTooltip()
        {
            if (m_tooltip != null) { return; }

            m_tooltip = new GH_TooltipComponent();
            m_tooltip.Enabled = true;
            m_tooltip.Target = this;
            m_tooltip.PopulateTooltip += new GH_TooltipComponent.PopulateTooltipEventHandler(PopulateTooltip);
        }

        /// <summary>
        /// Unhooks, disables and disposes the tooltip; calling it again after that does nothing.
        /// </summary>
        private void DestroyTooltip()
        {
            if (m_tooltip == null) { return; }

            m_tooltip.PopulateTooltip -= new GH_TooltipComponent.PopulateTooltipEventHandler(PopulateTooltip);
            m_tooltip.Enabled = false;
            m_tooltip.Dispose();
            m_tooltip = null;
        }

        /// <summary>
        /// Leaves the tooltip empty when no entry is under the point. Any failure while reading the
        /// thumbnail is ignored, so the name, path and icon still show.
        /// </summary>
        private void PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            GH_FileEntry entry = FindEntryAt(e.Point);
            if (entry == null) { return; }

            e.Title = entry.FileName;
            e.Text = entry.FilePath;
            e.Icon = entry.Icon;

            try
            {
                Bitmap thumb = GH_DocumentIO.GetDocumentThumbnail(entry.FilePath);
                if (thumb != null)
                {
                    e.Diagram = thumb;
                }
            }
            catch (Exception)
            {
                // Don't handle exceptions.
            }
        }

        /// <summary>
        /// The full-height strip at the right edge; with a client width of 300 it is X 288, width
        /// 12.
        /// </summary>
        private Rectangle ScrollRegion
        {
            get
            {
                Rectangle region = ClientRectangle;
                region.X = region.Right - ScrollWidth;
                region.Width = ScrollWidth;
                return region;
            }
        }
        private GH_ScrollBarVerticalBase ScrollBar
        {
            get
            {
                return m_scroll;
            }
        }
        /// <summary>
        /// Thumb rectangle that m_scroll computes inside ScrollRegion; painting skips it when its
        /// height is 0.
        /// </summary>
        private Rectangle ScrollBarShape
        {
            get
            {
                return m_scroll.ScrollBar(ScrollRegion);
            }
        }
        /// <summary>
        /// Stacked content height minus one; spans of height 80 and 40 give 120 − 0 − 1 = 119.
        /// </summary>
        private int SpanHeight
        {
            get
            {
                if (m_spans == null) return 0;
                int c = m_spans.Count;
                if (c == 0) return 0;
                return m_spans[c - 1].Bounds.Bottom - m_spans[0].Bounds.Top - 1;
            }
        }
        /// <summary>
        /// Content pixels scrolled past the top; painting subtracts this value and FindEntryAt adds
        /// it.
        /// </summary>
        public int Offset
        {
            get { return m_scroll.Offset; }
        }
        #endregion
        #region Events + Callbacks


        /// <summary>
        /// Waits for the handle because each check thread finishes with Control.Invoke, which needs
        /// a created handle. Each entry starts its own thread, and the tooltip is created here too.
        /// </summary>
        private void GH_TimeLine_HandleCreated(object sender, EventArgs e)
        {
            foreach (GH_TimeSpan span in m_spans)
            {
                foreach (GH_FileEntry entry in span.Entries)
                { entry.ResolveFileState(); }
            }
            CreateTooltip();
        }
        private void GH_TimeLine_HandleDestroyed(object sender, EventArgs e)
        {
            DestroyTooltip();
        }
        /// <summary>
        /// Only widths change; heights, and so the content height, stay the same, while the scroll
        /// bar gets the new visible height.
        /// </summary>
        private void GH_TimeLine_SizeChanged(object sender, EventArgs e)
        {
            LayoutWidth();
            m_scroll.Display = this.ClientSize.Height;
        }


        /// <summary>
        /// Left empty so that the base painting adds nothing over OnPaintBackground.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Do nothing in OnPaint, all painting happens in OnPaintBackground.
        }
        /// <summary>
        /// Clears the panel, paints the spans in order, then draws the thumb last so it sits on
        /// top, inset 2 px and rounded.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);

            // Paint the time spans.
            foreach (GH_TimeSpan span in m_spans)
                span.PaintSpan(e.Graphics);

            // Paint scroll bar
            Rectangle sbar = ScrollBarShape;

            if (sbar.Height > 0)
            {
                sbar.Inflate(-2, -2);
                GraphicsPath path = GH_CapsuleRenderEngine.CreateRoundedRectangle(sbar, 10);
                e.Graphics.FillPath(SystemBrushes.ControlDarkDark, path);
                path.Dispose();
            }
        }
        /// <summary>
        /// Tests span bounds first and then the entries inside the matching span. Entries start at
        /// x = TextColumnWidth, so a point over a span's label column matches no entry.
        /// </summary>
        private GH_FileEntry FindEntryAt(Point pt)
        {
            // Converts the client point to content coordinates; with Offset 120, a client y of 30
            // becomes 150.
            pt.Y += Offset;
            foreach (GH_TimeSpan span in m_spans)
            {
                if (span.Bounds.Contains(pt))
                {
                    foreach (GH_FileEntry entry in span.Entries)
                    {
                        if (entry.Bounds.Contains(pt))
                        {
                            return entry;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears any stale highlight and gives this control focus.
        /// </summary>
        private void GH_TimeLine_MouseEnter(object sender, EventArgs e)
        {
            this.ActiveEntry = null;
            this.Select();
        }
        /// <summary>
        /// Drops the highlight and ends any thumb drag in progress.
        /// </summary>
        private void GH_TimeLine_MouseLeave(object sender, EventArgs e)
        {
            this.ActiveEntry = null;
            m_scrollDrag = false;
        }
        /// <summary>
        /// A press on the thumb takes priority over entries; a press on the track outside the thumb
        /// falls through to the entry lookup.
        /// </summary>
        private void GH_TimeLine_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Check the scroll bar
                if (ScrollBarShape.Contains(e.Location))
                {
                    m_scrollDrag = true;
                    m_scroll.BeginDrag(ScrollRegion, e.Y);
                }
                else
                {
                    // Find entry under cursor
                    GH_FileEntry entry = FindEntryAt(e.Location);
                    if (entry != null)
                    {
                        if (FileSelected != null)
                            FileSelected(this, entry.FilePath);
                    }
                }
            }
        }
        /// <summary>
        /// Hover highlighting is tracked only while no button is held. Dragging needs the left
        /// button plus an earlier press on the thumb, and Refresh repaints at once only when
        /// ContinueDrag reports a change.
        /// </summary>
        private void GH_TimeLine_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.None)
                this.ActiveEntry = FindEntryAt(e.Location);

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_scrollDrag)
                {
                    if (m_scroll.ContinueDrag(e.Y))
                    {
                        this.Refresh();
                    }
                }
            }
        }
        /// <summary>
        /// Releasing any button ends a thumb drag.
        /// </summary>
        private void GH_TimeLine_MouseUp(object sender, MouseEventArgs e)
        {
            m_scrollDrag = false;
        }
        #endregion


    }

}
