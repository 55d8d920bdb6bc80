/*
 * Groups document objects and draws a coloured outline around them on the canvas. GH_Group stores
 * its members as a list of instance ids and resolves them to document objects only when asked,
 * caching the result. It also gathers their bounding boxes through ContentBoxes.
 * GH_GroupAttributes turns those boxes into a cached GraphicsPath (a plain box, a blob or filleted
 * rectangles), fills it, draws name tags along its top and answers picking and tooltip queries.
 * Each render compares the current boxes with a stored snapshot and rebuilds the path when they
 * differ. Changing membership or border calls ExpireCaches, which drops the resolved object list
 * and the attribute geometry together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Very basic group attributes. Simply renders the Group coloured box.
    /// </summary>
    public class GH_GroupAttributes : IGH_Attributes, GH_ISerializable, IGH_ResponsiveObject, IGH_TooltipAwareObject
    {
        #region Fields
        /// <summary>
        /// The group these attributes draw; identity, nickname, colour, border and members are all
        /// read from it, so the attributes hold only derived geometry and the selection flag.
        /// </summary>
        private GH_Group m_owner;
        private bool m_selected = false;
        /// <summary>
        /// Cached outline built lazily by Outline(); it stays null for a None border or an empty
        /// group, and ExpireLayout disposes it.
        /// </summary>
        private GraphicsPath m_outline = null;
        /// <summary>
        /// Snapshot of the owner's content boxes taken when the outline was built; IsOutlineValid
        /// compares it with the current boxes to tell whether any member moved or resized.
        /// </summary>
        private List<RectangleF> m_shapecache = null;
        /// <summary>
        /// Anchor points for name tags, one per closed figure of the outline (a single point for a
        /// box border); null until an outline exists.
        /// </summary>
        private List<PointF> m_points_top = null;
        private List<PointF> m_points_bottom = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the GH_GroupAttribtues class.
        /// </summary>
        /// <param name="owner">Owner of the attributes.</param>
        public GH_GroupAttributes(GH_Group owner)
        {
            // A null owner is rejected here because every member below dereferences m_owner
            // without a check.
            if (owner == null)
                throw new ArgumentNullException("owner");

            m_owner = owner;
        }
        #endregion

        #region IGH_Attributes Members
        public bool IsTopLevel
        {
            // Groups are never nested inside other attributes, so they report themselves as their
            // own top level and parent.
            get { return true; }
        }

        public IGH_Attributes GetTopLevel
        {
            get { return this; }
        }

        /// <summary>
        /// Identity is delegated to the owning group, so attribute and object always share one
        /// instance id.
        /// </summary>
        public Guid InstanceGuid
        {
            get { return m_owner.InstanceGuid; }
        }

        public void NewInstanceGuid()
        {
            m_owner.NewInstanceGuid();
        }

        public void NewInstanceGuid(Guid nUUID)
        {
            m_owner.NewInstanceGuid(nUUID);
        }

        public IGH_DocumentObject DocObject
        {
            get { return m_owner; }
        }

        public IGH_Attributes Parent
        {
            get { return this; }
            // Assigning a parent is refused through a trace assertion and the value is discarded;
            // Parent keeps returning this.
            set
            {
                Tracing.Assert(new Guid("{56FE3E2D-5F82-4653-A14C-5C91D34BAC0F}"), "You cannot set the parent of a GH_GroupAttributes instance");
            }
        }

        public string PathName
        {
            get
            {
                // A nickname equal to "Group" in any letter case is shown bare; anything else,
                // including an empty nickname, is wrapped, so "Walls" gives "Group (Walls)".
                if (m_owner.NickName.Equals("Group", StringComparison.OrdinalIgnoreCase))
                    return "Group";
                else
                    return string.Format("Group ({0})", m_owner.NickName);
            }
        }

        public bool Selected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }

        public bool TooltipEnabled
        {
            get { return true; }
        }

        public void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
        {
            // Unlike PathName, the title falls back to "Group" only when the nickname is null or
            // empty.
            if (string.IsNullOrEmpty(m_owner.NickName))
                e.Title = "Group";
            else
                e.Title = string.Format("Group ({0})", m_owner.NickName);

            // The count comes from Objects(), so member ids that no longer resolve to a document
            // object are not counted.
            e.Text = string.Format("Group containing {0} objects.", m_owner.Objects().Count);
            e.Icon = m_owner.Icon_24x24;
        }

        public RectangleF Bounds
        {
            get
            {
                // Bounds is the bounding box of the cached outline, including its inflation
                // margin, and is Empty when there is no outline; the setter ignores assignments
                // because the shape is derived from the members.
                GraphicsPath outline = this.Outline();
                if (outline != null)
                    return outline.GetBounds();
                else
                    return RectangleF.Empty;
            }
            set
            {
               
            }
        }

        public PointF Pivot
        {
            get
            {
                // A group has no pivot of its own, so this is always the empty point and
                // assignments are ignored.
                return PointF.Empty;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Groups take no wires, so both grips are absent and their locations are empty points.
        /// </summary>
        public bool HasInputGrip
        {
            get {  return false; }
        }

        public bool HasOutputGrip
        {
            get {  return false; }
        }

        public PointF InputGrip
        {
            get { return PointF.Empty; }
        }

        public PointF OutputGrip
        {
            get {return PointF.Empty; }
        }

        public bool IsTooltipPoint(PointF point)
        {
            // Tooltip and menu regions both reuse the pick test, so they cover the whole filled
            // outline.
            return IsPickRegion(point);
        }

        bool IGH_TooltipAwareObject.IsTooltipRegion(PointF point)
        {
            return IsTooltipPoint(point);
        }
        public bool IsMenuRegion(PointF point)
        {
            return IsPickRegion(point);
        }

        public bool IsPickRegion(PointF point)
        {
            // Hit testing uses the filled interior of the outline, not just its border; with no
            // outline nothing is hit.
            GraphicsPath outline = this.Outline();
            if (outline == null) return false;
            return outline.IsVisible(point);
        }
        public bool IsPickRegion(RectangleF box, GH_PickBox method)
        {
            GraphicsPath outline = this.Outline();
            if (outline == null) return false;

            // Window picking needs the whole outline bounds inside the box; Crossing defers to the
            // shared path/box test with a 1.0 tolerance; any other pick method never selects a
            // group.
            switch (method)
            {
                case GH_PickBox.Window:
                    return box.Contains(outline.GetBounds());

                case GH_PickBox.Crossing:
                    return GH_Attributes<GH_Group>.SolvePathBoxPick(outline, box, 1.0F, method);
            }

            return false;
        }
        public void AppendToAttributeTree(List<IGH_Attributes> attributes)
        {
            // Only the group attributes themselves are added, since they have no child attributes.
            attributes.Add(this);
        }

        /// <summary>
        /// Clears all derived geometry so the next Outline() call rebuilds the path, the shape
        /// snapshot and the title points from the current members.
        /// </summary>
        public void ExpireLayout()
        {
            // The GraphicsPath holds a GDI+ resource, so it is disposed before the reference is
            // dropped.
            if (m_outline != null)
            {
                m_outline.Dispose();
                m_outline = null;
            }
            if (m_shapecache != null)
            {
                m_shapecache.Clear();
                m_shapecache = null;
            }

            m_points_top = null;
            m_points_bottom = null;
        }

        public void Layout()
        {
            // We're dynamic, no need to do layout.
        }

        /// <summary>
        /// Layout is a no-op because geometry is rebuilt on demand in RenderToCanvas and Outline().
        /// </summary>
        void IGH_Attributes.PerformLayout()
        {
            this.Layout();
        }

        public void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel)
        {
            // Group outlines are drawn only in the Groups channel; other channels leave this
            // object alone.
            if (channel != GH_CanvasChannel.Groups) return;

            //First check if shape is still valid.
            if (!this.IsOutlineValid())
                this.ExpireLayout();

            //Get outline and draw.
            GraphicsPath path = Outline();
            // Fill and stroke draw m_outline, which Outline() has just filled in, so it is the
            // same object as path.
            if (path != null)
            {
                Color surface_colour = m_owner.Colour;
                // Selection swaps the hue for YellowGreen but keeps the group's alpha, so a
                // translucent group stays equally translucent when selected.
                if (this.Selected) surface_colour = Color.FromArgb(surface_colour.A, Color.YellowGreen);
                // The border is a darker shade of the fill (scaled by 0.25), and its alpha is then
                // halved, so an alpha of 200 in the scaled colour becomes 100.
                Color outline_colour = GH_GraphicsUtil.ScaleColour(surface_colour, 0.25);
                outline_colour = Color.FromArgb(outline_colour.A / 2, outline_colour);

                SolidBrush surface_brush = new SolidBrush(surface_colour);
                Pen outline_pen = new Pen(outline_colour, 1.0F);

                canvas.Graphics.FillPath(surface_brush, m_outline);
                canvas.Graphics.DrawPath(outline_pen, m_outline);

                surface_brush.Dispose();
                outline_pen.Dispose();

                // Name tags are drawn only above 50% zoom, where their text is legible.
                if (canvas.Viewport.Zoom > 0.5)
                {
                    RectangleF visibleRegion = new RectangleF();
                    // In Control mode tags are culled to the viewport; Export widens the region by
                    // 10000 units on every side so tags near or beyond the edge still draw;
                    // Thumbnail and any other mode leave the region empty, which suppresses tags.
                    switch (canvas.DrawingMode)
                    {
                        case GH_CanvasMode.Control: visibleRegion = canvas.Viewport.VisibleRegion; break;
                        case GH_CanvasMode.Export: 
                            visibleRegion = canvas.Viewport.VisibleRegion;
                            visibleRegion.Inflate(10000.0F, 10000.0F);
                            break;
                        case GH_CanvasMode.Thumbnail: visibleRegion = RectangleF.Empty; break;
                    }

                    if (!visibleRegion.IsEmpty)
                    {
                        // Tags need both computed top points and a non-empty nickname; a None
                        // border never computes points, so it gets no tags.
                        if (m_points_top != null && DocObject.NickName != null && DocObject.NickName.Length > 0)
                        {
                            foreach (PointF location in m_points_top)
                            {
                                // The per-point visibility test applies only in Control mode; in
                                // Export mode every point is drawn and only the inflated region is
                                // passed on for placement.
                                if (canvas.DrawingMode == GH_CanvasMode.Control && !visibleRegion.Contains(location))
                                    continue;

                                GH_GraphicsUtil.RenderBalloonTag(canvas.Graphics, this.DocObject.NickName, GH_FontServer.Standard, location, visibleRegion);
                            }
                        }
                    }
                }
            } //End outline
        }
        /// <summary>
        /// Mouse activity never requires a repaint for groups.
        /// </summary>
        public bool InvalidateCanvas(GH_Canvas canvas, GH_CanvasMouseEvent e)
        {
            return false;
        }
        #endregion

        #region Private methods of geometry
        /// <summary>
        /// Returns true only when the current content boxes equal the cached snapshot in count and
        /// in every position, so moving or resizing any member, or adding or removing one, forces a
        /// rebuild.
        /// </summary>
        private bool IsOutlineValid()
        {
            //If there is no cached geometry we'll need to recompute.
            if (m_shapecache == null) return false;

            //Check content boxes.
            List<RectangleF> content = m_owner.ContentBoxes();
            // A null content list is treated as changed so that geometry is rebuilt.
            if (content == null) return false;
            if (content.Count != m_shapecache.Count) return false;

            // Comparison is by index, so the same boxes in a different order also count as a
            // change.
            for (int i = 0; i <= content.Count - 1; i++)
                if (content[i] != m_shapecache[i])
                    return false;

            return true;
        }
        /// <summary>
        /// Builds the outline only when none is cached; the shape snapshot and title points are
        /// refreshed alongside so that all three describe the same member layout.
        /// </summary>
        private GraphicsPath Outline()
        {
            if (m_outline == null)
            {
                // A None border leaves m_outline null, so the whole block runs again on each call;
                // it only reads the member boxes and computes no path.
                switch (m_owner.Border)
                {
                    case GH_GroupBorder.None:
                        break;

                    case GH_GroupBorder.Box:
                        m_outline = CreateBoxOutline();
                        break;

                    case GH_GroupBorder.Blob:
                        m_outline = CreateBlobOutline();
                        break;

                    case GH_GroupBorder.Rectangles:
                        m_outline = CreateRoundBoxOutline();
                        break;
                }
                // The snapshot is taken after the path is built, so IsOutlineValid will compare
                // against exactly the boxes this outline was made from.
                m_shapecache = m_owner.ContentBoxes();
                // A box outline has a single rectangle, so its tag points come from its bounds;
                // blob and rectangle outlines may split into several figures and need a per-figure
                // scan.
                switch (m_owner.Border)
                {
                    case GH_GroupBorder.None: 
                        break;

                    case GH_GroupBorder.Box: 
                        DetermineBoxTitlePoints();
                        break;

                    default:
                        DetermineFreeformTitlePoints();
                        break;
                }
            }

            return m_outline;
        }
        /// <summary>
        /// Merges all member boxes into one rectangle and pads it by 10 on each side; boxes
        /// (0,0,50,20) and (100,40,30,30) union to (0,0,130,70), which becomes (-10,-10,150,90).
        /// </summary>
        private GraphicsPath CreateBoxOutline()
        {
            List<RectangleF> content = m_owner.ContentBoxes();
            // With no members there is no outline, so Bounds becomes Empty and picking always
            // fails.
            if (content == null) return null;
            if (content.Count == 0) return null;

            RectangleF merge = content[0];
            for (int i = 1; i <= content.Count - 1; i++)
                merge = RectangleF.Union(merge, content[i]);
            merge.Inflate(10.0F, 10.0F);

            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(merge);

            return path;
        }
        private GraphicsPath CreateBlobOutline()
        {
            List<RectangleF> content = m_owner.ContentBoxes();
            if (content == null) return null;
            if (content.Count == 0) return null;

            // The blob shape is produced by the shared GDI utility from the raw member boxes with
            // the settings 20 and 2.0.
            return GH_GDI_Util.Freeform_Blob(content, 20, 2.0);
        }
        private GraphicsPath CreateRoundBoxOutline()
        {
            List<RectangleF> content = m_owner.ContentBoxes();
            if (content == null) return null;
            if (content.Count == 0) return null;

            // Each member box is rounded to an integer Rectangle and grown by 30 units per side
            // before the boxes are merged and filleted, so neighbouring members closer than 60
            // units can share one outline.
            List<Rectangle> inflated = new List<Rectangle>(content.Count);
            for (int i = 0; i <= content.Count - 1; i++)
            {
                Rectangle rec = GH_Convert.ToRectangle(content[i]);
                rec.Inflate(30, 30);
                inflated.Add(rec);
            }

            List<Point[]> outline = GH_GDI_Util.BoxUnion(inflated);
            if (outline == null) return null;

            // The filleted outline is built from the inflated rectangles with a value of 20.
            return GH_GDI_Util.FilletBoxOutline(inflated, 20);
        }
        #endregion

        #region Title handling and drawing
        /// <summary>
        /// Places one tag anchor at the middle of the top edge of the outline bounds and one at the
        /// middle of the bottom edge.
        /// </summary>
        private void DetermineBoxTitlePoints()
        {
            if (m_outline == null) return;

            m_points_top = new List<PointF>();
            m_points_bottom = new List<PointF>();

            RectangleF bounds = m_outline.GetBounds();

            m_points_top.Add(new PointF(bounds.X + 0.5F * bounds.Width, bounds.Y));
            m_points_bottom.Add(new PointF(bounds.X + 0.5F * bounds.Width, bounds.Bottom));
        }
        /// <summary>
        /// For each figure in the path, records its highest on-curve point (smallest Y) as a top
        /// anchor and its lowest (largest Y) as a bottom anchor.
        /// </summary>
        private void DetermineFreeformTitlePoints()
        {
            if (m_outline == null) return;

            m_points_top = new List<PointF>();
            m_points_bottom = new List<PointF>();

            var points = m_outline.PathPoints;
            var types = m_outline.PathTypes;
            // The sentinels mark "no point seen yet in this figure"; they are reset whenever a new
            // figure starts.
            var y0 = float.MaxValue;
            var y1 = float.MinValue;
            PointF p0 = new PointF();
            PointF p1 = new PointF();

            for (int i = 0; i <= points.Length - 1; i++)
            {
                // A Start point begins a new figure, so the extremes found so far belong to the
                // previous figure and are stored before the tracking resets; the first Start finds
                // nothing to store.
                if (types[i] == (byte)PathPointType.Start)
                {
                    if (y0 < float.MaxValue) m_points_top.Add(p0);
                    if (y1 > float.MinValue) m_points_bottom.Add(p1);
                    y0 = float.MaxValue;
                    y1 = float.MinValue;
                }

                // Bezier points come in groups of three: two control points off the curve and
                // then an end point on it. Control points are skipped, so only on-curve points
                // take part in the extremes.
                if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Bezier)
                {
                    // Counts the Bezier points directly before this one; only a count where run %
                    // 3 == 2 marks a curve end point. For a Start at index 0 followed by Beziers
                    // at 1, 2 and 3, the counts are 0, 1 and 2, so only index 3 is kept.
                    int run = 0;
                    while (i - run > 0 && (types[i - run - 1] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Bezier) run++;
                    if (run % 3 != 2) continue;
                }

                if (points[i].Y < y0)
                {
                    y0 = points[i].Y;
                    p0 = points[i];
                }
                if (points[i].Y > y1)
                {
                    y1 = points[i].Y;
                    p1 = points[i];
                }
            }

            // The extremes of the last figure are stored here, since no further Start point
            // follows to store them.
            m_points_top.Add(p0);
            m_points_bottom.Add(p1);
        }
        /// <summary>
        /// Expose the computed anchors to other kernel code; both are null while no outline has
        /// been built.
        /// </summary>
        internal IList<PointF> TopPoints
        {
            get{ return m_points_top; }
        }
        internal IList<PointF> BottomPoints
        {
            get { return m_points_bottom; }
        }
        #endregion

        #region IGH_ResponsiveObject Members

        /// <summary>
        /// Groups ignore keys and single mouse events, so these go on to other objects.
        /// </summary>
        public GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
        {
            return GH_ObjectResponse.Ignore;
        }

        public GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
        {
            return GH_ObjectResponse.Ignore;
        }

        /// <summary>
        /// The undo record is taken before the border changes, so undo returns to the previous
        /// style.
        /// </summary>
        public GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            this.DocObject.RecordUndoEvent("Group Border");
            // Double-clicking cycles Box to Blob to Rectangles and back to Box; a None border
            // jumps straight to Box.
            switch (m_owner.Border)
            {
                case GH_GroupBorder.Box:
                    m_owner.Border = GH_GroupBorder.Blob;
                    break;

                case GH_GroupBorder.Blob:
                    m_owner.Border = GH_GroupBorder.Rectangles;
                    break;

                case GH_GroupBorder.None:
                case GH_GroupBorder.Rectangles:
                    m_owner.Border = GH_GroupBorder.Box;
                    break;
            }

            // The Border setter has already expired the owner's caches; the layout is cleared
            // again here before the canvas repaints.
            ExpireLayout();
            sender.Refresh();

            return GH_ObjectResponse.Handled;
        }

        public GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            return GH_ObjectResponse.Ignore;
        }

        public GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            return GH_ObjectResponse.Ignore;
        }

        public GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            return GH_ObjectResponse.Ignore;
        }


        #endregion

        #region GH_ISerializable Members

        /// <summary>
        /// Attributes write and read nothing, because colour, border and members are all persisted
        /// by GH_Group itself and the geometry is always rebuilt.
        /// </summary>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }

        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Groups never show message balloons.
        /// </summary>
        public bool AllowMessageBalloon
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Document object that stores group membership, colour and border style, and supplies the
    /// member boxes the attributes draw around.
    /// </summary>
    public class GH_Group : Grasshopper.Kernel.GH_DocumentObject, IGH_InstanceGuidDependent
    {
        #region PIDs and Fields

        static Guid m_groupId = new Guid("{C552A431-AF5B-46a9-A8A4-0FCBC27EF596}");
        /// <summary>
        /// Cached members resolved from m_guids; null means it must be resolved again, and
        /// ExpireCaches resets it whenever membership or border changes.
        /// </summary>
        private List<IGH_DocumentObject> m_objs;
        /// <summary>
        /// Authoritative membership as instance ids; it is what gets saved and what the undo and
        /// id-remapping logic act on.
        /// </summary>
        private List<Guid> m_guids = new List<Guid>();
        private Color m_colour;
        private GH_GroupBorder m_border = GH_GroupBorder.Box;
        private bool m_edit_mode;

        #endregion

        #region Constructors

        public GH_Group()
            : base("Group", "Group", "A group of Grasshopper objects", "Params", "Util")
        {
        }

        #endregion

        #region Overloads

        public override void CreateAttributes()
        {
            // Attributes are created only once; a second call raises a trace assertion and keeps
            // the existing instance.
            if (m_attributes != null)
            {
                Tracing.Assert(new Guid("{AACD37DA-6B79-4799-998F-0372F568370D}"), "Group Attributes already exist");
                return;
            }

            m_attributes = new GH_GroupAttributes(this);
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.Res_ObjectIcons.Obj_Group_24x24;
            }
        }

        /// <summary>
        /// Hidden exposure keeps groups off the component toolbar.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the live id list rather than a copy, so changing it directly skips the cache
        /// expiry done by AddObject and RemoveObject.
        /// </summary>
        public List<Guid> ObjectIDs
        {
            get
            {
                return m_guids;
            }
        }

        /// <summary>
        /// Resolves member ids to objects through the document, also searching inside nested
        /// objects, and caches the result until ExpireCaches.
        /// </summary>
        public List<IGH_DocumentObject> Objects()
        {
            if (m_objs != null)
                return m_objs;

            m_objs = new List<IGH_DocumentObject>(m_guids.Count);

            // Without a document the empty list is cached and returned, and it stays cached until
            // ExpireCaches runs.
            GH_Document doc = OnPingDocument();
            if (doc == null) return m_objs;
            for (int i = 0; i <= m_guids.Count - 1; i++)
            {
                // Ids that no longer resolve are skipped but stay in m_guids, so they are still
                // written to file and may resolve later.
                IGH_DocumentObject obj = doc.FindObject(m_guids[i], true);
                if (obj == null)
                    continue;
                m_objs.Add(obj);
            }

            return m_objs;
        }
        public List<IGH_DocumentObject> ObjectsRecursive()
        {
            List<IGH_DocumentObject> objs = new List<IGH_DocumentObject>();

            objs.AddRange(this.Objects());
            int count = objs.Count;
            // Only the direct members (the first count entries) are scanned; each nested group's
            // call has already expanded its own sub-groups, so the appended entries need no
            // further pass.
            for (int i = 0; i <= count - 1; i++)
            {
                if (objs[i] is GH_Group)
                {
                    GH_Group group = (GH_Group)objs[i];
                    List<IGH_DocumentObject> content = group.ObjectsRecursive();
                    objs.AddRange(content);
                }
            }

            return objs;
        }

        public Color Colour
        {
            get
            {
                return m_colour;
            }
            set
            {
                m_colour = value;
            }
        }

        public GH_GroupBorder Border
        {
            get
            {
                return m_border;
            }
            set
            {
                m_border = value;
                // A border change alters both the outline shape and how parent groups measure this
                // one in SolveContentBoxes, so the caches are cleared.
                this.ExpireCaches();
            }
        }

        public bool EditMode
        {
            get
            {
                return m_edit_mode;
            }
            set
            {
                m_edit_mode = value;
            }
        }

        /// <summary>
        /// Collects a bounding box for every member, flattening nested blob groups into their
        /// members' boxes.
        /// </summary>
        public List<RectangleF> ContentBoxes()
        {
            List<RectangleF> cloud = new List<RectangleF>();
            this.SolveContentBoxes(cloud, 0);
            return cloud;
        }
        private void SolveContentBoxes(List<RectangleF> cloud, int inflate)
        {
            foreach (IGH_DocumentObject obj in this.Objects())
            {
                if (obj == null) continue;

                // A nested Blob group contributes its members' boxes, each grown by a further 10
                // per nesting level, so a blob inside a blob inside this group pads its members by
                // 20; other nested groups contribute their own outline bounds.
                if (obj is GH_Group)
                {
                    GH_Group group = (GH_Group)obj;
                    if (group.Border == GH_GroupBorder.Blob)
                    {
                        group.SolveContentBoxes(cloud, inflate + 10);
                        continue;
                    }
                }

                RectangleF bounds = obj.Attributes.Bounds;
                // Members with empty bounds are skipped, which includes nested groups with a None
                // border or no members.
                if (bounds.IsEmpty) continue;
                bounds.Inflate(inflate, inflate);
                cloud.Add(bounds);
            }
        }

        #endregion

        #region IGH_InstanceGuidDependent Members

        /// <summary>
        /// Replaces each member id found as a key in the map with its mapped value; ids not in the
        /// map are left as they are.
        /// </summary>
        public void InstanceGuidsChanged(SortedDictionary<Guid, Guid> map)
        {
            for (int i = 0; i <= m_guids.Count - 1; i++)
            {
                Guid id = m_guids[i];
                if (map.ContainsKey(id) == true)
                    m_guids[i] = map[id];                
            }
        }

        #endregion

        #region GUIDs

        public static Guid GroupID
        {
            get
            {
                return m_groupId;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return GroupID;
            }
        }

        #endregion

        /// <summary>
        /// Clears both the resolved member cache and the attribute geometry, so the next render
        /// resolves members and rebuilds the outline from scratch.
        /// </summary>
        public void ExpireCaches()
        {
            m_objs = null;
            if (m_attributes != null)
                this.Attributes.ExpireLayout();
        }

        /// <summary>
        /// When the group is in a document, an id that does not resolve there throws; outside a
        /// document any id is accepted without a check.
        /// </summary>
        public void AddObject(Guid id)
        {
            GH_Document doc = OnPingDocument();
            if (doc != null)
            {
                IGH_DocumentObject obj = doc.FindObject(id, true);
                if (obj == null)
                    throw new System.NullReferenceException(string.Format("Object with id: {{{0}}} does not exist in the parent document", id));
            }

            // Duplicate ids and the group's own id are ignored without error, so a group never
            // lists itself or the same object twice.
            if (m_guids.Contains(id)) return;
            if (this.InstanceGuid == id) return;

            m_guids.Add(id);
            ExpireCaches();
        }
        /// <summary>
        /// Removes the first matching id and expires the caches; an unknown id does nothing.
        /// </summary>
        public void RemoveObject(Guid id)
        {
            int index = m_guids.IndexOf(id);
            if (index < 0) return;

            m_guids.RemoveAt(index);
            ExpireCaches();
        }

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendObjectName(menu);
            Menu_AppendSeparator(menu);

            Menu_AppendItem(menu, "Select all", Menu_SelectAllClicked);
            Menu_AppendSeparator(menu);

            // The last two arguments enable each border item and check the one that matches the
            // current border.
            Menu_AppendItem(menu, "Box outline", Menu_BoxOutlineClicked, Resources.Res_ContextMenu.Group_Rectangle_Outline_16x16, true, Border == GH_GroupBorder.Box);
            Menu_AppendItem(menu, "Blob outline", Menu_BlobOutlineClicked, Resources.Res_ContextMenu.Group_MetaBall_Outline_16x16, true, Border == GH_GroupBorder.Blob);
            Menu_AppendItem(menu, "Rectangle outline", Menu_RectangleOutlineClicked, Resources.Res_ContextMenu.Group_Boxes_Outline_16x16, true, Border == GH_GroupBorder.Rectangles);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Ungroup", Menu_Ungroup);

            ToolStripMenuItem mnu_Add = Menu_AppendItem(menu, "Add to group", Menu_AddToGroup);
            ToolStripMenuItem mnu_Remove = Menu_AppendItem(menu, "Remove from group", Menu_RemoveFromGroup);
            mnu_Add.ToolTipText = "Add all selected objects to this group";
            mnu_Remove.ToolTipText = "Remove all selected objects from this group";

            Menu_AppendSeparator(menu);
            ToolStripMenuItem mnu_Colour = Menu_AppendItem(menu, "Colour");
            // The picker starts from the current colour and reports picks to Menu_ColourChanged.
            Menu_AppendColourPicker(mnu_Colour.DropDown, m_colour, Menu_ColourChanged);
            Menu_AppendItem(menu, "Make Colour Default", Menu_DefaultFillClicked);

            return true;
        }

        private void Menu_SelectAllClicked(object sender, EventArgs e)
        {
            List<IGH_DocumentObject> objs = Objects();
            if (objs == null) return;

            foreach (IGH_DocumentObject obj in objs)
                obj.Attributes.Selected = true;
            Instances.RedrawAll();
        }
        private void Menu_BoxOutlineClicked(object sender, EventArgs e)
        {
            if (Border == GH_GroupBorder.Box) return;
            RecordUndoEvent("Group Border");
            Border = GH_GroupBorder.Box;
            this.Attributes.ExpireLayout();
            Instances.RedrawAll();
        }
        private void Menu_BlobOutlineClicked(object sender, EventArgs e)
        {
            if (Border == GH_GroupBorder.Blob) return;
            RecordUndoEvent("Group Border");
            Border = GH_GroupBorder.Blob;
            this.Attributes.ExpireLayout();
            Instances.RedrawAll();
        }
        private void Menu_RectangleOutlineClicked(object sender, EventArgs e)
        {
            if (Border == GH_GroupBorder.Rectangles) return;
            RecordUndoEvent("Group Border");
            Border = GH_GroupBorder.Rectangles;
            this.Attributes.ExpireLayout();
            Instances.RedrawAll();
        }
        private void Menu_ColourChanged(GH_ColourPicker sender, GH_ColourPickerEventArgs e)
        {
            // The colour is set without an undo record, and only a redraw follows because the
            // outline shape is unchanged.
            m_colour = e.Colour;
            Instances.RedrawCanvas();
        }
        private void Menu_DefaultFillClicked(object sender, EventArgs e)
        {
            // Stores this group's colour in the shared skin setting, leaving existing groups
            // unchanged.
            GH_Skin.group_back = m_colour;
        }

        private void Menu_Ungroup(object sender, EventArgs e)
        {
            GH_Document doc = OnPingDocument();
            if (doc != null)
            {
                // The removal is recorded before the group leaves the document, so undo can
                // restore it with all its members.
                doc.UndoUtil.RecordRemoveObjectEvent("Ungroup", this);
                doc.RemoveObject(this, false);
                Instances.InvalidateCanvas();
            }
        }
        private void Menu_AddToGroup(object sender, EventArgs e)
        {
            GH_Document doc = this.OnPingDocument();
            if (doc == null) return;

            // Candidates are gathered first so that one undo record covers the whole addition and
            // none is made when nothing would change.
            List<Guid> pending = new List<Guid>();
            foreach (IGH_DocumentObject item in doc.SelectedObjects())
            {
                Guid id = item.InstanceGuid;
                if (this.InstanceGuid == id) continue;
                if (m_guids.Contains(id)) continue;
                pending.Add(id);
            }
            if (pending.Count == 0) return;

            RecordUndoEvent("Add to group");
            foreach (Guid id in pending)
                AddObject(id);
            Instances.InvalidateCanvas();
        }
        private void Menu_RemoveFromGroup(object sender, EventArgs e)
        {
            GH_Document doc = this.OnPingDocument();
            if (doc == null) return;

            //Compile list of items to remove.
            List<Guid> pending = new List<Guid>();
            foreach (IGH_DocumentObject item in doc.SelectedObjects())
            {
                Guid id = item.InstanceGuid;
                if (this.InstanceGuid == id) continue;
                if (!m_guids.Contains(id)) continue;
                pending.Add(id);
            }
            if (pending.Count == 0) return;

            //Check against removing everything.
            if (pending.Count == m_guids.Count)
            {
                Menu_Ungroup(sender, e);
                return;
            }

            //Actually remove things.
            RecordUndoEvent("Remove from group");
            foreach (Guid id in pending)
                RemoveObject(id);
            Instances.InvalidateCanvas();
        }

        #region I/O

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDrawingColor("Colour", this.Colour);
            // Borders are saved as the codes 0 (None), 1 (Box), 3 (Blob) and 5 (Rectangles); Read
            // maps those same codes back.
            switch (this.Border)
            {
                case GH_GroupBorder.None     : writer.SetInt32("Border", 0); break;
                case GH_GroupBorder.Box      : writer.SetInt32("Border", 1); break;
                case GH_GroupBorder.Blob     : writer.SetInt32("Border", 3); break;
                case GH_GroupBorder.Rectangles: writer.SetInt32("Border", 5); break;
            }

            // Member ids are written as a count followed by indexed "ID" entries, the layout Read
            // expects.
            writer.SetInt32("ID_Count", m_guids.Count);
            for (int i = 0; i <= m_guids.Count - 1; i++)
                writer.SetGuid("ID", i, m_guids[i]);

            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Caches are cleared first so that no object list or outline from before the read
            // survives the new ids and border.
            this.ExpireCaches();

            this.Colour = reader.GetDrawingColor("Colour");
            //Some reading code to support the 5.0.0.0 BetaRc1 file format.
            switch (reader.GetInt32("Border"))
            {
                case 0: this.Border = GH_GroupBorder.None; break;
                case 1: this.Border = GH_GroupBorder.Box; break;
                case 2: this.Border = GH_GroupBorder.Blob; break;
                case 3: this.Border = GH_GroupBorder.Blob; break;
                case 5: this.Border = GH_GroupBorder.Rectangles; break;
                // Any code Read does not know, including a missing value read as another number,
                // falls back to a Box border.
                default: this.Border = GH_GroupBorder.Box; break;
            }

            // The saved ids replace the current membership rather than being merged with it.
            m_guids.Clear();
            int count = reader.GetInt32("ID_Count");
            for (int i = 0; i <= count - 1; i++)
                m_guids.Add(reader.GetGuid("ID", i));

            return base.Read(reader);
        }
        #endregion
    }
}
