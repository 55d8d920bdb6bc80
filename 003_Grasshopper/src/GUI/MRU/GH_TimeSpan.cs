/*
 * Defines the two kinds of item the timeline paints. A GH_TimeSpan is one labelled date range that
 * holds the GH_FileEntry rows whose dates fall inside it, and a GH_FileEntry is one file with an
 * icon, a name and an existence state. Both store bounds in content coordinates and subtract the
 * owner's scroll Offset only when painting. A span places its entries as fixed 40-pixel rows to
 * the right of a TextColumnWidth column that holds its label, and sizes its height from the
 * label's text width or its row count, whichever is larger. Each entry starts Unresolved;
 * ResolveFileState checks on a background thread whether the file exists and asks the owner to
 * repaint, which changes its icon and text colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Grasshopper.Kernel;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Grasshopper.GUI.MRU
{
    /// <summary>
    /// One labelled range of the timeline together with its file rows.
    /// </summary>
    public class GH_TimeSpan
    {
        #region Constants
        /// <summary>
        /// Text column is 16 pixels wide.
        /// </summary>
        public const int TextColumnWidth = 16;
        #endregion

        #region Private fields
        // Time span/period.
        private DateTime m_start = new DateTime();
        /// <summary>
        /// SpanStart and SpanEnd are both inclusive in ContainsDate.
        /// </summary>
        private DateTime m_end = new DateTime();
        private string m_text;

        /// <summary>
        /// GH_TimeLine fills and sorts this list directly, newest first; Layout assigns rows in
        /// list order.
        /// </summary>
        private List<GH_FileEntry> m_entries = new List<GH_FileEntry>();

        // Bounds, owner, etc.
        private GH_TimeLine m_owner = null;
        /// <summary>
        /// Content coordinates, not shifted by scrolling.
        /// </summary>
        private Rectangle m_bounds = new Rectangle();
        #endregion

        #region Constructor + destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GH_TimeSpan"/> class.
        /// </summary>
        /// <param name="owner">Timeline owner for this time span. Cannot be null.</param>
        public GH_TimeSpan(GH_TimeLine owner)
        {
            // The owner is required because every paint reads its Offset, colours and font.
            if (owner == null) { throw new ArgumentNullException("owner"); }
            m_owner = owner;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets and sets the lower time span of this time span instance.
        /// </summary>
        public DateTime SpanStart
        {
            get { return m_start; }
            set { m_start = value; }
        }

        /// <summary>
        /// Gets and sets the upper time span of this time span instance.
        /// </summary>
        public DateTime SpanEnd
        {
            get { return m_end; }
            set { m_end = value; }
        }

        /// <summary>
        /// Gets and sets a time span text.
        /// </summary>
        public string SpanText
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// Layout bounds of the time span.
        /// </summary>
        public Rectangle Bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }

        /// <summary>
        /// Gets the file entries associated with this time span.
        /// </summary>
        public List<GH_FileEntry> Entries
        {
            // Returns the live list rather than a copy.
            get { return m_entries; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Determines whether this span contains the specified date.
        /// </summary>
        /// <param name="d">Date to test.</param>
        /// <returns>True if d is included within this span (inclusive), False if not.</returns>
        public bool ContainsDate(DateTime d)
        {
            // Both ends are inclusive, so a date on a boundary shared by adjacent spans matches
            // both, and the caller decides by order.
            return (d >= m_start) && (d <= m_end);
        }

        /// <summary>
        /// Calculates bounds for this time span.
        /// </summary>
        /// <param name="y">Y-offset to layout this item at.</param>
        /// <param name="width">Width of the timeline.</param>
        public void Layout(int y, int width)
        {
            // Height comes from the label's text width plus 10, or from the rows if taller. A
            // 60-px label with 3 entries gives max(70, 120) = 120; with no entries it gives 70, so
            // an empty span still has room for its label.
            int h = GH_FontServer.StringWidth(this.SpanText, SystemFonts.DefaultFont);
            h += 10;
            h = Math.Max(h, Entries.Count * GH_FileEntry.EntryHeight);
            // The span spans the full timeline width; its rows start at x 16 and are 16 px
            // narrower.
            m_bounds = new Rectangle(0, y, width, h);

            // Rows stack from the span's top at 40 px each; when the label makes the span taller,
            // the space below the last row is left empty.
            for (int i = 0; i <= m_entries.Count - 1; i++)
            {
                m_entries[i].Bounds = new Rectangle(
                TextColumnWidth, y,
                width - TextColumnWidth, GH_FileEntry.EntryHeight);
                y += GH_FileEntry.EntryHeight;
            }
        }
        /// <summary>
        /// Calculates bounds for this time span.
        /// </summary>
        /// <param name="width">Total width of the timeline.</param>
        public void LayoutWidth(int width)
        {
            // Nothing happens when the width is unchanged; otherwise only widths change, and y and
            // heights keep their Layout values.
            if (Bounds.Width == width) return;

            m_bounds.Width = width;
            foreach (GH_FileEntry entry in Entries)
                entry.LayoutWidth(width - TextColumnWidth);
        }

        /// <summary>
        /// Render this span with the specified Graphics object.
        /// </summary>
        /// <param name="graphics">Graphics target.</param>
        public void PaintSpan(Graphics graphics)
        {
            // Background first, then the label, then the rows on top.
            PaintSpanBackground(graphics);
            PaintSpanText(graphics);

            foreach (GH_FileEntry entry in Entries)
                entry.PaintEntry(graphics);
        }

        private void PaintSpanBackground(Graphics graphics)
        {
            Rectangle r = Bounds;
            r.Y -= m_owner.Offset;

            // Background
            SolidBrush backer = new SolidBrush(m_owner.BackColor);
            graphics.FillRectangle(backer, r);
            backer.Dispose();
            // Highlight unused area.
            if (Entries.Count == 0)
            {
                // Empty spans get a faint diagonal hatch (alpha 10 black over transparent) right
                // of the label column.
                Rectangle rh = r;
                rh.X += TextColumnWidth;
                rh.Width -= TextColumnWidth;

                HatchBrush noEntries = new HatchBrush(HatchStyle.DarkUpwardDiagonal,
                Color.FromArgb(10, 0, 0, 0), Color.FromArgb(0, 0, 0, 0));
                graphics.FillRectangle(noEntries, rh);
                noEntries.Dispose();
            }

            // Render Shadow
            Rectangle shade = r;
            // The shadow and the solid line drawn next both run down the right edge of the label
            // column, separating it from the rows.
            shade.Width = GH_TimeSpan.TextColumnWidth;
            GH_GraphicsUtil.ShadowVertical(graphics, shade.Right, shade.Top, shade.Bottom, 48, true, 30);

            // Main border
            Pen border = new Pen(m_owner.ForeColor);
            graphics.DrawLine(border, shade.Right, shade.Top, shade.Right, shade.Bottom);
            border.Dispose();

            // Bottom
            Pen b2 = new Pen(Color.FromArgb(60, m_owner.ForeColor));
            b2.DashPattern = new float[] { 2.0f, 2.0f };
            graphics.DrawLine(b2, r.Left + TextColumnWidth, r.Bottom - 1, r.Right, r.Bottom - 1);
            b2.Dispose();
        }
        /// <summary>
        /// The label is clipped to the visible part of the span and centred there, so it stays on
        /// screen while the span is partly scrolled away.
        /// </summary>
        private void PaintSpanText(Graphics graphics)
        {
            // Do not paint text unless we have any.
            if (string.IsNullOrEmpty(m_text)) return;

            // Calculate visible region of the span.
            Rectangle r = Bounds;
            r.Y -= m_owner.Offset;
            r = Rectangle.Intersect(r, m_owner.ClientRectangle);
            // Skipped when less than 10 px of the span is visible, e.g. when only its bottom 6 px
            // show.
            if (r.Height < 10) return;

            // Setup text layout area.
            r.Width = GH_TimeSpan.TextColumnWidth;

            // Setup graphics transform.
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            // Setup Text format.
            StringFormat format = new StringFormat();
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;

            // Create text font.
            Font font = GH_FontServer.NewFont(m_owner.Font.FontFamily, m_owner.Font.Size + 2, FontStyle.Bold);
            Color Tc = GH_GraphicsUtil.BlendColour(m_owner.BackColor, Color.FromArgb(100, m_owner.ForeColor));

            GH_GraphicsUtil.RenderVerticalString(graphics, m_text, font, Tc, r, format);

            // The font and format are created on every paint, so they are disposed here.
            font.Dispose();
            format.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// One file row; CompareTo orders entries by file date.
    /// </summary>
    public class GH_FileEntry : IComparable<GH_FileEntry>
    {
        #region Constants
        /// <summary>
        /// Each file entry is 40 pixels tall.
        /// </summary>
        public const int EntryHeight = 40;
        #endregion

        #region Private fields
        /// <summary>
        /// Starts Unresolved; the check thread writes it and painting on the UI thread reads it.
        /// </summary>
        private GH_FileResolveState m_state;
        private string m_path = string.Empty;
        private string m_name = string.Empty;
        private DateTime m_date = DateTime.MinValue;
        private GH_TimeLine m_owner;
        private Rectangle m_bounds;
        #endregion

        #region Private Static Constructor

        /// <summary>
        /// Icons are loaded once per type and shared by every entry; Icon picks among them.
        /// </summary>
        private static Bitmap m_iconGh = Resources.Res_FileIcons.MRU_GH_32x36;
        private static Bitmap m_iconGhMissing = Resources.Res_FileIcons.MRU_GH_Missing_32x36;
        private static Bitmap m_iconGhx = Resources.Res_FileIcons.MRU_GHX_32x36;
        private static Bitmap m_iconGhxMissing = Resources.Res_FileIcons.MRU_GHX_Missing_32x36;
        private static Bitmap m_iconUnknown = Resources.Res_FileIcons.MRU_Unknown_32x36;
        private static Bitmap m_iconScript = Resources.Res_FileIcons.MRU_ScriptCache_32x36;
        #endregion

        #region Constructor + Destructor
        /// <summary>
        /// The path must not be null because Icon and the existence check call methods on it; the
        /// name is not checked.
        /// </summary>
        public GH_FileEntry(GH_TimeLine owner, string path, DateTime date, string name)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (path == null) { throw new ArgumentNullException("path"); }

            m_owner = owner;
            m_path = path;
            m_name = name;
            m_date = date;
            m_state = GH_FileResolveState.Unresolved;
        }
        #endregion
        #region Public properties
        public string FilePath
        {
            get { return m_path; }
        }

        public DateTime FileDate
        {
            get { return m_date; }
        }

        public string FileName
        {
            get { return m_name; }
        }

        /// <summary>
        /// Unresolved shows the normal icon and Invalid the missing variant; both treat any path
        /// not ending in ".ghx" as .gh. Valid also tells apart .gh, .ghx and .cache. All checks
        /// ignore case, so an invalid "Tower.GHX" shows the missing GHX icon.
        /// </summary>
        public Bitmap Icon
        {
            get
            {
                switch (m_state)
                {
                    case GH_FileResolveState.Unresolved:
                        if (m_path.EndsWith(".ghx", StringComparison.OrdinalIgnoreCase))
                        { return m_iconGhx; }
                        else
                        { return m_iconGh; }

                    case GH_FileResolveState.Invalid:
                        if (m_path.EndsWith(".ghx", StringComparison.OrdinalIgnoreCase))
                        { return m_iconGhxMissing; }
                        else
                        { return m_iconGhMissing; }

                    case GH_FileResolveState.Valid:
                        if (m_path.EndsWith(".gh", StringComparison.OrdinalIgnoreCase) == true)
                        { return m_iconGh; }

                        if (m_path.EndsWith(".ghx", StringComparison.OrdinalIgnoreCase) == true)
                        { return m_iconGhx; }

                        if (m_path.EndsWith(@".cache", StringComparison.CurrentCultureIgnoreCase) == true)
                        { return m_iconScript; }

                        return m_iconUnknown;
                }

                // Reached for any state not listed in the switch.
                return m_iconUnknown;
            }
        }

        public GH_FileResolveState ResolvedState
        {
            get { return m_state; }
        }

        public Rectangle Bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Only the width changes; x, y and height stay as Layout set them.
        /// </summary>
        public void LayoutWidth(int width)
        {
            m_bounds.Width = width;
        }

        /// <summary>
        /// Returns at once on a new low-priority background thread for each call, so the check
        /// never keeps the process alive; the state changes later.
        /// </summary>
        public void ResolveFileState()
        {
            Thread t = new Thread(ResolveFileState_Threaded);
            t.Priority = ThreadPriority.Lowest;
            t.IsBackground = true;
            t.Start();
        }
        /// <summary>
        /// Any exception is ignored, including one from Invoke when the owner has no window handle;
        /// in that case the state may be set without a repaint.
        /// </summary>
        private void ResolveFileState_Threaded()
        {
            try
            {
                if (System.IO.File.Exists(m_path) == true)
                    m_state = GH_FileResolveState.Valid;
                else
                    m_state = GH_FileResolveState.Invalid;

                // Invalidate runs on the owner's UI thread through Invoke, so the new icon appears
                // on the next paint.
                Action invalidate = new Action(m_owner.Invalidate);
                m_owner.Invoke(invalidate);
            }
            catch (Exception)
            {
                // Don't handle exceptions
            }
        }
        /// <summary>
        /// The row is shifted by the owner's Offset and highlighted only while it is the owner's
        /// ActiveEntry.
        /// </summary>
        public void PaintEntry(Graphics graphics)
        {
            Rectangle r = Bounds;
            r.Y -= m_owner.Offset;

            // Paint highlight if cursor within bounds
            if (object.ReferenceEquals(m_owner.ActiveEntry, this))
            {
                Rectangle rh = r;
                // The highlight is 16 px narrower than the row and inset 2 px on every side.
                rh.Width -= 16;
                rh.Inflate(-2, -2);
                
                if (ResolvedState == GH_FileResolveState.Invalid)
                { 
                    // Paint missing highlight
                    GraphicsPath path = GH_GDI_Util.FilletRectangle(rh, 2);
                    // The border alpha is EntryHeight's value, 40, so changing EntryHeight also
                    // changes this opacity.
                    Pen border = new Pen(Color.FromArgb(GH_FileEntry.EntryHeight, m_owner.ForeColor));
                    SolidBrush backer = new SolidBrush(Color.FromArgb(20, m_owner.ForeColor));
                    graphics.FillPath(backer, path);
                    graphics.DrawPath(border, path);
                    backer.Dispose();
                    border.Dispose();
                    path.Dispose();
                }
                else
                {
                    // Paint normal highlight.
                    GH_GraphicsUtil.RenderHighlightBox(graphics, rh, 2);
                }
            }
           
            // Paint icon
            Rectangle ri = r;
            // The icon sits in a square EntryHeight cell at the left of the row.
            ri.Width = GH_FileEntry.EntryHeight;

            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            GH_GraphicsUtil.RenderCenteredIcon(graphics, ri, this.Icon);

            // PaintFilename
            Rectangle rn = r;
            // The name starts after the icon cell and is 60 px narrower than the row; for a 284-px
            // row that is x + 40, width 224. Long names end in an ellipsis.
            rn.X += GH_FileEntry.EntryHeight;
            rn.Width -= 60;

            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;

            // Create brush.
            Brush text = null;
            // Names of missing files are dimmed to alpha 100; unresolved and present files use
            // full opacity.
            if (ResolvedState == GH_FileResolveState.Invalid)
            { text = new SolidBrush(Color.FromArgb(100, m_owner.ForeColor)); }
            else
            { text = new SolidBrush(Color.FromArgb(255, m_owner.ForeColor)); }

            // Create font.
            Font font = GH_FontServer.NewFont(
            m_owner.Font.FontFamily, m_owner.Font.Size - 1, FontStyle.Regular);

            graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            graphics.DrawString(FileName, font, text, rn, sf);

            // The font, brush and format are made fresh on each paint and disposed here.
            font.Dispose();
            text.Dispose();
            sf.Dispose();
        }
        #endregion

        #region IComparable<GH_FileEntry> Members
        /// <summary>
        /// Compares this instance to the specified GH_FileEntry instance.
        /// Comparison is based on <see cref="FileDate"/> instances.
        /// </summary>
        /// <param name="other">GH_FileEntry to compare to.</param>
        /// <returns>The result of comparing the file dates of both instances.</returns>
        public int CompareTo(GH_FileEntry other)
        {
            // A null entry sorts before any entry.
            if (other == null) { return 1; }

            // Ascending by date; GH_TimeLine reverses the sorted list to show the newest first.
            return m_date.CompareTo(other.m_date);
        }
        #endregion
    }
}
