/*
 * Hosts a Windows Forms control that shows one document at a time and routes all user input to it.
 * Painting runs in OnPaint as fixed layers: background, then groups, wires, objects and overlay,
 * then widgets, then a finalize step. Public events fire around each layer and tag artists draw
 * once per channel. Thumbnails and tiled exports reuse the same middle-ground pass by temporarily
 * swapping the viewport, drawing mode and Graphics fields. Mouse and key events pass through a
 * priority chain: active interaction, active widget, active object, inactive widgets, inactive
 * objects, then a default behaviour. With no document loaded, recent-file panels fill the canvas,
 * and a single worker-thread timer marshals deferred Refresh calls back to the UI thread.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Grasshopper.GUI.Widgets;
using Grasshopper.GUI.Ribbon;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas.TagArtists;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.MRU;
using System.Drawing.Drawing2D;
using System.IO;
using Grasshopper.Resources;
using Rhino;
using Rhino.Runtime;
using Grasshopper.Plugin;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Undo;
using Rhino.UI;
using Grasshopper.Kernel.Components;
using MonoMac.AppKit;

namespace Grasshopper.GUI.Canvas
{
    /// <summary>
    /// Four fields decide where input goes: m_document, m_interaction, m_activeWidget and
    /// m_activeObject. The export and screen-buffer code temporarily replaces m_mode, m_viewport
    /// and m_graphics, and it must put them back before returning, because every paint path reads
    /// them.
    /// </summary>
    public class GH_Canvas : Control
    {
        #region constructor
        /// <summary>
        /// Null while the recent-file panels are showing. Assign it only through the Document
        /// property, which moves event subscriptions, viewport state and the panels along with it.
        /// </summary>
        private GH_Document m_document;
        private IGH_Widget m_activeWidget;
        private IGH_DocumentObject m_activeObject;
        /// <summary>
        /// Holds at most one interaction. Replace it through ActiveInteraction, which calls Destroy
        /// on the previous one, or through SynchInteractionState, which discards interactions whose
        /// Owner has become null.
        /// </summary>
        private IGH_MouseInteraction m_interaction;
        /// <summary>
        /// Read through DrawingMode. Widgets, the solver lock and abort overlays, and the
        /// recent-file panels are drawn only in Control mode. GetCanvasScreenBuffer and
        /// GenerateHiResImageTile override the mode and restore it in their finally blocks.
        /// </summary>
        private GH_CanvasMode m_mode;
        private readonly GH_Painter m_painter;
        /// <summary>
        /// Starts with a target of (10, 10). GenerateHiResImageTile replaces this reference for the
        /// length of one tile render, so code that needs the live view should read Viewport at the
        /// moment of use rather than keeping an earlier reference.
        /// </summary>
        private GH_Viewport m_viewport = new GH_Viewport(new Point(10, 10));
        /// <summary>
        /// This is a System.Threading timer, so its callback runs on a thread-pool thread. That is
        /// why ScheduleTimerTick hops back to the UI thread with BeginInvoke before it calls
        /// Refresh.
        /// </summary>
        private System.Threading.Timer m_scheduleTimer;

        /// <summary>
        /// Equals the literal -1 that m_scheduleDelay uses for "no refresh pending".
        /// </summary>
        public const int ScheduleInactive = -1;

        /// <summary>
        /// Wires every input, drag, focus, size and handle event to this class's own handlers, so
        /// all routing below starts from these subscriptions.
        /// </summary>
        public GH_Canvas()
        {
            m_painter = new GH_Painter(this);

            MouseDoubleClick += GH_Canvas_MouseDoubleClick;
            MouseMove += Canvas_MouseMove;
            MouseUp += Canvas_MouseUp;
            MouseDown += GH_Canvas_MouseDown;
            MouseLeave += GH_Canvas_MouseLeave;
            MouseEnter += GH_Canvas_MouseEnter;
            MouseWheel += Canvas_MouseWheel;
            DragDrop += Canvas_DragDrop;
            DragOver += Canvas_DragOver;
            DragLeave += Canvas_DragLeave;
            DragEnter += Canvas_DragEnter;
            KeyUp += Canvas_KeyUp;
            KeyDown += Canvas_KeyDown;
            VisibleChanged += GH_Canvas_VisibleChanged;
            SizeChanged += Canvas_SizeChanged;
            LostFocus += GH_Canvas_LostFocus;
            HandleDestroyed += GH_Canvas_HandleDestroyed;
            HandleCreated += GH_Canvas_HandleCreated;

            // Creates the tooltip component and points it at this control. Its PopulateTooltip
            // event is hooked through the Tooltip property setter.
            InitializeComponent();

            // Opaque together with AllPaintingInWmPaint stops a separate background erase, and
            // OnPaintBackground is also empty. OnPaint must therefore cover the whole client area
            // itself. Selectable lets Select() in the mouse-down handler take keyboard focus so
            // KeyDown and KeyUp reach this control.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Without AllowDrop, Windows Forms raises none of the DragEnter, DragOver and DragDrop
            // events handled in the drag-drop region.
            AllowDrop = true;

            // Widgets must exist before the first paint and before any mouse event, because both
            // iterate m_widgets.
            RecreateWidgetList();
            // Timeout.Infinite for both due time and period creates the timer stopped.
            // StartSchedule arms it only when a refresh is pending.
            m_scheduleTimer = new System.Threading.Timer(ScheduleTimerTick, null, Timeout.Infinite, Timeout.Infinite);
            // Tells the validator collection which canvas it now serves. GH_Canvas_HandleDestroyed
            // makes the matching RemovedFromCanvas call.
            m_validators.AddedToCanvas(this);
        }
        #endregion

        #region events
        public delegate void ViewportChangedEventHandler(object sender, GH_CanvasViewportChangedEventArgs e);
        public delegate void ModifiersChangedEventHandler(object sender, EventArgs e);

        public event ViewportChangedEventHandler ViewportChanged;
        public event ModifiersChangedEventHandler ModifiersChanged;

        /// <summary>
        /// Runs whenever the native window is created. It is paired with GH_Canvas_HandleDestroyed,
        /// which undoes each of these registrations.
        /// </summary>
        private void GH_Canvas_HandleCreated(object sender, EventArgs e)
        {
            // Lets the canvas react when the document it shows is removed from the server; see
            // DocumentRemoved.
            if (Instances.DocumentServer != null)
                Instances.DocumentServer.DocumentRemoved += DocumentRemoved;
            // An empty canvas shows the recent-file tiles as soon as it has a window to draw in.
            if (Document == null)
                CreateMRUPanels();

            // Registers the canvas in the shared list exposed through Canvases.
            // GH_Canvas_HandleDestroyed removes it again.
            _canvasList.Add(this);
        }

        /// <summary>
        /// Undoes what GH_Canvas_HandleCreated registered, and also disposes any recent-file panels
        /// and unsubscribes their record-count handler.
        /// </summary>
        void GH_Canvas_HandleDestroyed(object sender, EventArgs e)
        {
            if (Instances.DocumentServer != null)
                Instances.DocumentServer.DocumentRemoved -= DocumentRemoved;
            DestroyMRUPanels();

            // Balances the AddedToCanvas call in the constructor.
            m_validators.RemovedFromCanvas(this);

            _canvasList.Remove(this);
        }

        /// <summary>
        /// Static and shared by every canvas in the process. Canvases hands out this live list
        /// rather than a copy, so it changes whenever a canvas handle is created or destroyed.
        /// </summary>
        static readonly List<GH_Canvas> _canvasList = new List<GH_Canvas>();
        internal static IEnumerable<GH_Canvas> Canvases
        {
            get { return _canvasList; }
        }
        #endregion

        #region static events
        public delegate void WidgetListCreatedEventHandler(object sender, GH_CanvasWidgetListEventArgs e);
        /// <summary>
        /// Raised from RecreateWidgetList while each canvas builds its widget list. Subscribers add
        /// extra widgets to the event arguments, and those widgets are appended after the built-in
        /// five.
        /// </summary>
        public static event WidgetListCreatedEventHandler WidgetListCreated;
        #endregion

        #region Widgets
        private readonly List<IGH_Widget> m_widgets = new List<IGH_Widget>();
        private readonly List<IGH_TagArtist> m_artists = new List<IGH_TagArtist>();

        // ReSharper disable once ConvertToAutoProperty
        public List<IGH_Widget> Widgets
        {
            get { return m_widgets; }
        }

        /// <summary>
        /// Rebuilds m_widgets from scratch. Order matters: the list order is both paint order in
        /// Regen_DrawWidgets and, reversed, hit-test order in IsPointOnWidget, so later widgets
        /// paint on top and are tested first.
        /// </summary>
        private void RecreateWidgetList()
        {
            m_widgets.Clear();
            m_widgets.Add(new GH_CompassWidget());
            m_widgets.Add(new GH_AlignWidget());
            m_widgets.Add(new GH_MarkovWidget());
            m_widgets.Add(new GH_ProfilerWidget());
            m_widgets.Add(new GH_MessageWidget());
            
            var args = new GH_CanvasWidgetListEventArgs();
            // If a subscriber throws, the built-in widgets stay, and any widgets already placed in
            // args before the throw are still appended below.
            try
            {
                if (WidgetListCreated != null)
                    WidgetListCreated(this, args);
            }
            catch (Exception)
            {
                // we don't care. This should never ever happen.
            }

            // Every widget, built-in or added by a subscriber, gets this canvas as Owner before it
            // can be rendered or asked to respond to input.
            m_widgets.AddRange(args.m_widgets);

            // Prepare widget collection.
            foreach (var widget in m_widgets)
                widget.Owner = this;
        }

        /// <summary>
        /// Duplicates are not checked. An artist added twice paints twice per channel, and
        /// RemoveTagArtist then reports a count of 2.
        /// </summary>
        public void AddTagArtist(IGH_TagArtist artist)
        {
            if (artist == null) throw new ArgumentNullException("artist");
            m_artists.Add(artist);
        }

        /// <summary>
        /// Builds a new list on each call, in registration order, which is also paint order.
        /// Changing the returned list does not affect the artists.
        /// </summary>
        public List<Guid> TagArtistIDs
        {
            get
            {
                var ids = new List<Guid>(m_artists.Count);
                for (int i = 0; i <= m_artists.Count - 1; i++)
                    ids.Add(m_artists[i].ID);
                return ids;
            }
        }

        public void RemoveAllTagArtists()
        {
            m_artists.Clear();
        }

        /// <summary>
        /// Walks the list backwards so RemoveAt does not shift entries that have not been visited
        /// yet. Matching is by reference, and the result is the number of entries removed, for
        /// example 2 for an artist added twice.
        /// </summary>
        public int RemoveTagArtist(IGH_TagArtist artist)
        {
            if (artist == null) throw new ArgumentNullException("artist");

            int count = 0;
            for (int i = m_artists.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(m_artists[i], artist))
                {
                    m_artists.RemoveAt(i);
                    count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Matches by ID rather than by reference, so distinct artist instances that share an ID
        /// are all removed. Walks backwards for the same reason as the reference overload.
        /// </summary>
        public int RemoveTagArtist(Guid artistId)
        {
            int count = 0;
            for (int i = m_artists.Count - 1; i >= 0; i--)
            {
                if (m_artists[i].ID == artistId)
                {
                    m_artists.RemoveAt(i);
                    count += 1;
                }
            }
            return count;
        }
        #endregion

        #region navigation pane
        /// <summary>
        /// Does nothing without a document, or when the diagram painter reports failure, for
        /// example when there is nothing to draw.
        /// </summary>
        public void ShowNavigationPane()
        {
            if (Document == null) return;

            // The pane width comes from the settings store, defaulting to 350; the height passed
            // to PaintDiagram is a fixed 200.
            int width = Instances.Settings.GetValue("Canvas:NavPaneSize", 350);
            var paintManager = new GH_DocDiagramPainter();
            if (!paintManager.PaintDiagram(Document.Objects, width, 200))
                return;

            GH_NavigationPaneDialog dialog = new GH_NavigationPaneDialog();
            dialog.Canvas = this;
            dialog.Pane = paintManager;

            // The dialog is positioned on the cursor and shown modeless, owned by the form that
            // hosts this canvas.
            GH_WindowsFormUtil.CenterFormOnCursor(dialog, true);
            dialog.Show(FindForm());
        }
        #endregion

        #region viewport commands
        /// <summary>
        /// Writes the current zoom and target into the document's properties. The Document setter
        /// reads them back when that document is shown again, so each document returns to the view
        /// it had. Listeners are notified afterwards.
        /// </summary>
        public void OnViewportChanged()
        {
            var doc = Document;
            if (IsDocument)
            {
                doc.Properties.ZoomFactor = m_viewport.Zoom;
                doc.Properties.ViewTarget = m_viewport.Target;
            }

            if (ViewportChanged!=null)
                ViewportChanged(this, new GH_CanvasViewportChangedEventArgs(this));
        }

        /// <summary>
        /// Some interactions ask to end when the canvas loses focus. Clearing ActiveInteraction
        /// calls their Destroy and repaints.
        /// </summary>
        private void GH_Canvas_LostFocus(object sender, EventArgs e)
        {
            if (m_interaction != null && m_interaction.DeactivateOnFocusLoss)
                ActiveInteraction = null;
        }

        /// <summary>
        /// Panel positions depend on ClientSize, so they are laid out again before the immediate
        /// repaint.
        /// </summary>
        void Canvas_SizeChanged(object sender, EventArgs e)
        {
            LayoutMRUPanels();
            Refresh();
        }

        /// <summary>
        /// A control that becomes visible again needs a full repaint, because Opaque painting
        /// leaves no background erase to fall back on.
        /// </summary>
        private void GH_Canvas_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
        #endregion

        #region documents
        public delegate void DocumentChangedEventHandler(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e);
        public delegate void DocumentObjectMouseDownEventHandler(object sender, GH_CanvasObjectMouseDownEventArgs e);
        public delegate void DocumentObjectsDeletedEventHandler(GH_Document sender, GH_DocObjectEventArgs e);
        public delegate void Document_ModifiedChangedEventHandler(GH_Document sender, GH_DocModifiedEventArgs e);
        public delegate void Document_ObjectsAddedEventHandler(GH_Document sender, GH_DocObjectEventArgs e);
        public delegate void Document_ObjectsDeletedEventHandler(GH_Document sender, GH_DocObjectEventArgs e);
        public delegate void Document_SettingsChangedEventHandler(GH_Document sender, GH_DocSettingsEventArgs e);

        public event DocumentObjectMouseDownEventHandler DocumentObjectMouseDown;
        public event DocumentChangedEventHandler DocumentChanged;
        public event Document_SettingsChangedEventHandler Document_SettingsChanged;
        public event Document_ModifiedChangedEventHandler Document_ModifiedChanged;
        public event Document_ObjectsAddedEventHandler Document_ObjectsAdded;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event DocumentObjectsDeletedEventHandler DocumentObjectsDeleted;
        public event Document_ObjectsDeletedEventHandler Document_ObjectsDeleted;

        /// <summary>
        /// These forwarders re-raise the shown document's events as canvas events, so listeners do
        /// not have to follow document switches. RegisterDocument and UnregisterDocument move the
        /// subscriptions whenever Document changes.
        /// </summary>
        private void OnDocument_SettingsChanged(object sender, GH_DocSettingsEventArgs e)
        {
            if (Document_SettingsChanged!=null)
                Document_SettingsChanged((GH_Document)sender, e);
        }

        private void OnDocument_ModifiedChanged(object sender, GH_DocModifiedEventArgs e)
        {
            if (Document_ModifiedChanged != null)
                Document_ModifiedChanged((GH_Document)sender, e);
        }

        private void OnDocument_ObjectsAdded(object sender, GH_DocObjectEventArgs e)
        {
            if (Document_ObjectsAdded != null)
                Document_ObjectsAdded((GH_Document)sender, e);
        }

        /// <summary>
        /// A deletion raises both the hidden legacy event and Document_ObjectsDeleted with the same
        /// sender and arguments, in that order.
        /// </summary>
        private void OnDocument_ObjectsDeleted(object sender, GH_DocObjectEventArgs e)
        {
            if (DocumentObjectsDeleted != null)
                DocumentObjectsDeleted((GH_Document)sender, e);

            if (Document_ObjectsDeleted != null)
                Document_ObjectsDeleted((GH_Document)sender, e);
        }

        /// <summary>
        /// Must stay the exact mirror of UnregisterDocument. Otherwise a document that is no longer
        /// shown would keep raising this canvas's events.
        /// </summary>
        private void RegisterDocument(GH_Document doc)
        {
            doc.ModifiedChanged += OnDocument_ModifiedChanged;
            doc.SettingsChanged += OnDocument_SettingsChanged;
            doc.ObjectsAdded += OnDocument_ObjectsAdded;
            doc.ObjectsDeleted += OnDocument_ObjectsDeleted;
        }

        private void UnregisterDocument(GH_Document doc)
        {
            doc.ModifiedChanged -= OnDocument_ModifiedChanged;
            doc.SettingsChanged -= OnDocument_SettingsChanged;
            doc.ObjectsAdded -= OnDocument_ObjectsAdded;
            doc.ObjectsDeleted -= OnDocument_ObjectsDeleted;
        }

        /// <summary>
        /// Only reacts when the removed document is the one on screen. NextAvailableDocument may
        /// return null, in which case the Document setter switches to the recent-file panels.
        /// </summary>
        private void DocumentRemoved(GH_DocumentServer sender, GH_Document doc)
        {
            if (ReferenceEquals(Document, doc))
                Document = sender.NextAvailableDocument();
        }
        #endregion

        #region Navigation
        public void CenterPoint(PointF pt, bool smooth)
        {
        }
        #endregion

        #region interaction state
        /// <summary>
        /// Static, so all canvases share them. The values -1, -1.0 and Keys.NoName mean "not yet
        /// read"; each getter loads its value from the settings store on first use and caches it.
        /// </summary>
        static int m_panPixels = -1;
        static Keys m_panLeft = Keys.NoName;
        static Keys m_panRight = Keys.NoName;
        static Keys m_panUp = Keys.NoName;
        static Keys m_panDown = Keys.NoName;

        static double m_zoomFactor = -1.0;
        static Keys m_zoomIn = Keys.NoName;
        static Keys m_zoomOut = Keys.NoName;

        public delegate void NavigationSettingsChangedEventHandler();
        public static event NavigationSettingsChangedEventHandler NavigationSettingsChanged;

        /// <summary>
        /// The first get reads the setting, defaulting to 5, and clamps it to at least 1. The
        /// setter clamps too, so assigning 0 stores 1. Assigning the cached value does nothing: no
        /// settings write and no NavigationSettingsChanged event.
        /// </summary>
        public static int NavigationPanPixels
        {
            get
            {
                if (m_panPixels < 0)
                {
                    m_panPixels = Instances.Settings.GetValue("NavigationPanPixels", 5);
                    m_panPixels = Math.Max(m_panPixels, 1);
                }
                return m_panPixels;
            }

            set
            {
                value = Math.Max(value, 1);
                if (value == m_panPixels)
                    return;

                m_panPixels = value;
                Instances.Settings.SetValue("NavigationPanPixels", value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Keys are stored in the settings as int and cast back. The default is the Left arrow. The
        /// setter skips the write and the event when the value is unchanged, like the other
        /// navigation properties.
        /// </summary>
        public static Keys NavigationPanLeft
        {
            get
            {
                if (m_panLeft == Keys.NoName)
                {
                    int stored = Instances.Settings.GetValue("NavigationPanLeft", (int) Keys.Left);
                    m_panLeft = (Keys) stored;
                }

                return m_panLeft;
            }
            set
            {
                if (value == m_panLeft)
                    return;
                m_panLeft = value;
                Instances.Settings.SetValue("NavigationPanLeft", (int) value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Same lazy pattern as NavigationPanLeft, with Right arrow as the default.
        /// </summary>
        public static Keys NavigationPanRight
        {
            get
            {
                if (m_panRight == Keys.NoName)
                {
                    int stored = Instances.Settings.GetValue("NavigationPanRight", (int) Keys.Right);
                    m_panRight = (Keys) stored;
                }

                return m_panRight;
            }
            set
            {
                if (value == m_panRight)
                    return;
                m_panRight = value;
                Instances.Settings.SetValue("NavigationPanRight", (int) value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Same lazy pattern, defaulting to the Up arrow.
        /// </summary>
        public static Keys NavigationPanUp
        {
            get
            {
                if (m_panUp == Keys.NoName)
                {
                    int stored = Instances.Settings.GetValue("NavigationPanUp", (int) Keys.Up);
                    m_panUp = (Keys) stored;
                }
                return m_panUp;
            }
            set
            {
                if (value == m_panUp)
                    return;

                m_panUp = value;
                Instances.Settings.SetValue("NavigationPanUp", (int) value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Same lazy pattern, defaulting to the Down arrow.
        /// </summary>
        public static Keys NavigationPanDown
        {
            get
            {
                if (m_panDown == Keys.NoName)
                {
                    int stored = Instances.Settings.GetValue("NavigationPanDown", (int) Keys.Down);
                    m_panDown = (Keys) stored;
                }
                return m_panDown;
            }
            set
            {
                if (value == m_panDown)
                    return;
                m_panDown = value;
                Instances.Settings.SetValue("NavigationPanDown", (int) value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Navigate uses this as a percentage step per key press. Both the getter and the setter
        /// clamp it to at least 0.1, so a stored 0 becomes a 0.1 percent step.
        /// </summary>
        public static double NavigationZoomFactor
        {
            get
            {
                if (m_zoomFactor < 0.0)
                {
                    m_zoomFactor = Instances.Settings.GetValue("NavigationZoomFactor", 1.0);
                    m_zoomFactor = Math.Max(m_zoomFactor, 0.1);
                }
                return m_zoomFactor;
            }
            set
            {
                value = Math.Max(value, 0.1);
                if (value == m_zoomFactor)
                    return;

                m_zoomFactor = value;
                Instances.Settings.SetValue("NavigationZoomFactor", value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Same lazy pattern, defaulting to PageUp.
        /// </summary>
        public static Keys NavigationZoomIn
        {
            get
            {
                if (m_zoomIn == Keys.NoName)
                {
                    int stored = Instances.Settings.GetValue("NavigationZoomIn", (int) Keys.PageUp);
                    m_zoomIn = (Keys) stored;
                }

                return m_zoomIn;
            }
            set
            {
                if (value == m_zoomIn)
                    return;
                m_zoomIn = value;
                Instances.Settings.SetValue("NavigationZoomIn", (int) value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }

        /// <summary>
        /// Same lazy pattern, defaulting to PageDown.
        /// </summary>
        public static Keys NavigationZoomOut
        {
            get
            {
                if (m_zoomOut == Keys.NoName)
                {
                    int stored = Instances.Settings.GetValue("NavigationZoomOut", (int) Keys.PageDown);
                    m_zoomOut = (Keys) stored;
                }
                return m_zoomOut;
            }
            set
            {
                if (value == m_zoomOut)
                    return;
                m_zoomOut = value;
                Instances.Settings.SetValue("NavigationZoomOut", (int) value);

                if (NavigationSettingsChanged != null) NavigationSettingsChanged();
            }
        }
        #endregion

        #region modifiers

        bool m_modifiersEnabled = true;

        /// <summary>
        /// Pans or zooms one step, repaints at once, then calls OnViewportChanged so the document
        /// properties and ViewportChanged listeners see the new view.
        /// </summary>
        public void Navigate(GH_CanvasNavigation navigation)
        {
            switch (navigation)
            {
                case GH_CanvasNavigation.PanLeft:
                    {
                        // Moves the target by NavigationPanPixels. With the default of 5, PanLeft
                        // turns a target X of 10 into 5. The changed copy is assigned back to
                        // Viewport.Target.
                        var t = Viewport.Target;
                        t.X -= NavigationPanPixels;
                        Viewport.Target = t;
                        Refresh();
                        OnViewportChanged();
                        break;
                    }

                case GH_CanvasNavigation.PanRight:
                    {
                        var t = Viewport.Target;
                        t.X += NavigationPanPixels;
                        Viewport.Target = t;
                        Refresh();
                        OnViewportChanged();
                        break;
                    }

                case GH_CanvasNavigation.PanUp:
                    {
                        var t = Viewport.Target;
                        t.Y -= NavigationPanPixels;
                        Viewport.Target = t;
                        Refresh();
                        OnViewportChanged();
                        break;
                    }

                case GH_CanvasNavigation.PanDown:
                    {
                        var t = Viewport.Target;
                        t.Y += NavigationPanPixels;
                        Viewport.Target = t;
                        Refresh();
                        OnViewportChanged();
                        break;
                    }

                case GH_CanvasNavigation.ZoomIn:
                    {
                        float scale = Viewport.Zoom;
                        // The step is proportional to the current zoom. At zoom 1.0 and factor 1.0
                        // the delta is 0.01, so the zoom becomes 1.01; at zoom 4.0 the same key
                        // press adds 0.04.
                        float delta = scale * 0.01f * Convert.ToSingle(NavigationZoomFactor);
                        scale += delta;
                        // Zoom in is capped at 50.
                        scale = Math.Min(scale, 50f);
                        // When the cap leaves the zoom unchanged, the method returns before
                        // Refresh and before OnViewportChanged, so no viewport event is raised.
                        if (scale == Viewport.Zoom) return;
                        Viewport.Zoom = scale;
                        Refresh();
                        OnViewportChanged();
                        break;
                    }

                case GH_CanvasNavigation.ZoomOut:
                    {
                        float scale = Viewport.Zoom;
                        float delta = scale * 0.01f * Convert.ToSingle(NavigationZoomFactor);
                        scale -= delta;
                        // Zoom out is floored at 0.05. At the floor the comparison below returns
                        // early, as at the upper cap.
                        scale = Math.Max(scale, 0.05f);
                        if (scale == Viewport.Zoom) return;
                        Viewport.Zoom = scale;
                        Refresh();
                        OnViewportChanged();
                        break;
                    }
            }
        }

        /// <summary>
        /// When false, most input handlers return early and Regen_Finalize shades the canvas. The
        /// setter invalidates so the shading appears or disappears, and raises ModifiersChanged
        /// only on a real change.
        /// </summary>
        public bool ModifiersEnabled
        {
            get
            {
                return m_modifiersEnabled;
            }
            set
            {
                if (m_modifiersEnabled == value) return;
                m_modifiersEnabled = value;
                Invalidate();
                
                if (ModifiersChanged != null)
                    ModifiersChanged.Invoke(this, new EventArgs());
            }
        }
        /// <summary>
        /// Checks only direct child controls. ContainsFocus also covers focus held deeper inside a
        /// child, such as an editor within a panel control.
        /// </summary>
        public bool HasControlWithFocus
        {
            get
            {
                foreach (Control ctrl in Controls)
                {
                    if (ctrl.Focused)
                        return true;
                    if (ctrl.ContainsFocus)
                        return true;
                }

                return false;
            }
        }
        #endregion
        #region printing and clipboard

        /// <summary>
        /// Renders the control into a new 24-bit bitmap the size of the control, under a temporary
        /// drawing mode. Returns null if bitmap creation or rendering throws. The caller owns and
        /// disposes the bitmap.
        /// </summary>
        public Bitmap GetCanvasScreenBuffer(GH_CanvasMode modeOverride)
        {
            var cb = new Rectangle(0, 0, Width, Height);
            var storedMode = DrawingMode;
            // DrawToBitmap runs OnPaint, which reads DrawingMode. In Thumbnail mode that skips
            // widgets and recent-file panels.
            m_mode = modeOverride;
            try
            {
                var bmp = new Bitmap(cb.Width, cb.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                DrawToBitmap(bmp, cb);
                return bmp;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Restored in finally so a failed capture cannot leave the canvas painting in
                // thumbnail or export mode.
                m_mode = storedMode;
            }
        }
        #endregion
        #region graphics

        /// <summary>
        /// Non-null only while OnPaint runs or while GenerateHiResImageTile draws a tile. Both
        /// clear it when they finish.
        /// </summary>
        private Graphics m_graphics;
        [Browsable(false)]
        public Graphics Graphics
        {
            // Outside painting this asserts (except in the designer) and returns null, so drawing
            // helpers must only be called from paint-time code and events.
            get
            {
                if (m_graphics == null)
                {
                    if (!DesignMode)
                        Tracing.Assert(new Guid("{20539839-303C-4e88-8B85-3D2D31DC4BF8}"), "The Canvas Graphics object is only available during painting operations.");
                }

                return m_graphics;
            }
        }

        /// <summary>
        /// The caller owns the returned Graphics and must dispose it. With setupDisplayTransform
        /// the viewport projection is applied, so drawing uses canvas coordinates instead of
        /// control pixels.
        /// </summary>
        public Graphics GetGraphicsObject(bool setupDisplayTransform)
        {
            Graphics p = CreateGraphics();
            if (p == null) return null;

            if (setupDisplayTransform)
                m_viewport.ApplyProjection(p);

            return p;
        }

        public GH_CanvasMode DrawingMode
        {
            get { return m_mode; }
        }

        public GH_Painter Painter
        {
            [DebuggerStepThrough()]
            get { return m_painter; }
        }

        public GH_Viewport Viewport
        {
            [DebuggerStepThrough()]
            get { return m_viewport; }
        }

        public bool IsActiveInteraction
        {
            [DebuggerStepThrough()]
            get { return m_interaction != null; }
        }

        public bool IsActiveWidget
        {
            [DebuggerStepThrough()]
            get { return m_activeWidget != null; }
        }

        public bool IsActiveObject
        {
            [DebuggerStepThrough()]
            get { return m_activeObject != null; }
        }

        /// <summary>
        /// Setting the same instance again does nothing. Otherwise the old interaction is destroyed
        /// before the new one is stored, and the canvas repaints immediately so interaction visuals
        /// appear or disappear.
        /// </summary>
        public IGH_MouseInteraction ActiveInteraction
        {
            [DebuggerStepThrough()]
            get { return m_interaction; }

            set
            {
                if (ReferenceEquals(m_interaction, value)) return;

                if (m_interaction != null)
                {
                    m_interaction.Destroy();
                    m_interaction = null;
                }

                m_interaction = value;
                Refresh();
            }
        }

        /// <summary>
        /// Called at the start of mouse handlers. An interaction whose Owner has become null is
        /// destroyed and dropped, so input falls through to the rest of the chain.
        /// </summary>
        private void SynchInteractionState()
        {
            if (m_interaction != null)
            {
                if (m_interaction.Owner == null)
                {
                    m_interaction.Destroy();
                    m_interaction = null;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Setting a widget that is not in m_widgets adds it to the list and sets its Owner. From
        /// then on it paints and takes part in hit testing like the built-in widgets. Setting null
        /// only clears the active slot.
        /// </summary>
        public IGH_Widget ActiveWidget
        {
            [DebuggerStepThrough()]
            get { return m_activeWidget; }
            set
            {
                m_activeWidget = value;
                if (value == null) return;

                if (!m_widgets.Contains(value))
                {
                    m_widgets.Add(value);
                    value.Owner = this;
                }
            }
        }

        /// <summary>
        /// Plain storage. The input chains set it on Capture and clear it on Release or Handled
        /// responses.
        /// </summary>
        public IGH_DocumentObject ActiveObject
        {
            [DebuggerStepThrough()]
            get { return m_activeObject; }
            [DebuggerStepThrough()]
            set { m_activeObject = value; }
        }

        public bool IsDocument
        {
            [DebuggerStepThrough()]
            get { return m_document != null; }
        }

        /// <summary>
        /// Switching documents follows a fixed order. First capture the old document's thumbnail
        /// while it is still on screen. Then unregister and unload the old document. Then either
        /// reset to an empty view or register, activate and restore the new document. Finally
        /// invalidate and raise DocumentChanged.
        /// </summary>
        public GH_Document Document
        {
            [DebuggerStepThrough()]
            get
            {
                return m_document;
            }
            // Assigning the document already shown returns at once, without a thumbnail, events or
            // a new solution.
            set
            {
                //If the current canvas already contains 'value', we shouldn't do anything.
                if (ReferenceEquals(m_document, value)) return;

                //Destroy or display MRU panels when we change state.
                if (value != null) DestroyMRUPanels();

                //We are destroying the current document.
                UpdateDocumentPreview();
                // The argument object is built before m_document changes, so it carries the new
                // value and the previous document.
                var args = new GH_CanvasDocumentChangedEventArgs(value, m_document);

                // The old document stores its current view so it reopens at the same place. It is
                // then disabled, autosaved with the unload trigger, and marked Unloaded.
                GH_Document olddoc = m_document;
                if (olddoc!=null)
                {
                    UnregisterDocument(olddoc);

                    olddoc.Properties.ViewTarget = m_viewport.Target;
                    olddoc.Properties.ZoomFactor = m_viewport.Zoom;
                    olddoc.Enabled = false;
                    olddoc.AutoSave(GH_AutoSaveTrigger.doc_unload);

                    olddoc.Context = GH_DocumentContext.Unloaded;
                    m_document = null;
                }

                //Now switch to the new doc. Note that we set this to NULL in the case of MRU canvas.
                if (value == null)
                {
                    //Empty doc, dump MRU.
                    var named = new GH_NamedView(string.Empty, new PointF(10.0f, 10.0f), 1.0f, GH_NamedViewType.target);
                    // An empty canvas resets to target (10, 10) at zoom 1 before the panels are
                    // built.
                    named.SetToViewport(this);

                    CreateMRUPanels();
                }
                else
                {
                    // Hooks the new document's events, promotes it in the document server, and
                    // clears Nested on it.
                    RegisterDocument(value);
                    Instances.DocumentServer.PromoteDocument(value);
                    value.Enabled = true;
                    value.Nested = false;
                    value.ActiveDoc = true;

                    // Exactly one document in the server keeps ActiveDoc set after this loop: the
                    // one being shown.
                    foreach (GH_Document subdoc in Instances.DocumentServer)
                    {
                        if (subdoc.DocumentID != value.DocumentID)
                            subdoc.ActiveDoc = false;
                    }

                    m_document = value;
                    // Restores the view saved by OnViewportChanged or by a previous switch away
                    // from this document.
                    m_viewport.Target = m_document.Properties.ViewTarget;
                    m_viewport.Zoom = m_document.Properties.ZoomFactor;
                    m_document.Context = GH_DocumentContext.Loaded;
                    // Marking the document Loaded before NewSolution lets it compute in its loaded
                    // state.
                    m_document.NewSolution(false);
                }

                // The invalidate and the DocumentChanged event come last, so listeners see the
                // finished state.
                Invalidate();
                if (DocumentChanged != null)
                    DocumentChanged(this, args);
            }
        }
        #endregion

        #region cursor position
        /// <summary>
        /// The current cursor position in Control space. This is a simple utility property to
        /// acccess the Control.Cursor.Position property.
        /// </summary>
        public Point CursorControlPosition
        {
            // Converts the screen cursor position into this control's client pixels.
            get
            {
                Point p = Cursor.Position;
                return PointToClient(p);
            }
        }

        /// <summary>
        /// The current cursor position in Canvas space. This is a simple utility property to
        /// acccess the Control.Cursor.Position property.
        /// </summary>
        public PointF CursorCanvasPosition
        {
            // Converts that client position through the viewport's inverse projection into canvas
            // coordinates.
            get
            {
                Point p = CursorControlPosition;
                return Viewport.UnprojectPoint(p);
            }
        }
        #endregion

        #region mru
        /// <summary>
        /// Can be called repeatedly. Removing a handler that was not added does nothing, and with
        /// no panels the method stops after clearing the hidden flag.
        /// </summary>
        public void DestroyMRUPanels()
        {
            GH_MRU_Server.MRURecordCountChanged -= MRURecordCountChanged;

            // Cleared so the next set of panels starts on screen rather than in the slid-away
            // position.
            _mruHidden = false;

            if (_mruPanels.Count == 0)
                return;

            foreach (var panel in _mruPanels)
                panel.Dispose();

            _mruPanels.Clear();
            // A short scheduled repaint clears the area where the panels were drawn.
            ScheduleRegen(5);
        }

        private readonly List<GH_FilePanel> _mruPanels = new List<GH_FilePanel>();

        /// <summary>
        /// Starts from nothing so repeated calls never duplicate panels or the record-count
        /// subscription. Builds nothing in the designer or while a document is shown.
        /// </summary>
        public void CreateMRUPanels()
        {
            DestroyMRUPanels();

            if (DesignMode)
                return;
            if (IsDocument)
                return;

            GH_MRU_Server.MRURecordCountChanged += MRURecordCountChanged;

            Color col0 = Instances.Settings.GetValue("MRUTile0", Color.FromArgb(0, 120, 0));
            Color col1 = Instances.Settings.GetValue("MRUTile1", Color.FromArgb(40, 180, 40));
            // The fixed seed produces the same colour sequence on every rebuild, so each tile
            // keeps its colour. Next(min, max) excludes max, so with the default colours red falls
            // in 0..119, green in 120..179 and blue in 0..39.
            var rand = new Random(1);
            int redMin = Math.Min(col0.R, col1.R);
            int redMax = Math.Max(col0.R, col1.R);
            int grnMin = Math.Min(col0.G, col1.G);
            int grnMax = Math.Max(col0.G, col1.G);
            int bluMin = Math.Min(col0.B, col1.B);
            int bluMax = Math.Max(col0.B, col1.B);

            // A null record list becomes empty. Reverse then changes the order the entries are
            // visited in.
            List<GH_MRU_Entry> entries = Instances.MruServer.Records ?? new List<GH_MRU_Entry>();
            entries.Reverse();
            foreach (var entry in entries)
            {
                var panel = GH_FilePanel.NewPanel(entry.FilePath, entry.FileDate);
                if (panel != null)
                {
                    // NewPanel may return null for an entry, which is simply skipped. The
                    // nine-panel cap is checked after each entry either way.
                    panel.Color = Color.FromArgb(rand.Next(redMin, redMax),
                      rand.Next(grnMin, grnMax),
                      rand.Next(bluMin, bluMax));
                    _mruPanels.Add(panel);
                }

                if (_mruPanels.Count >= 9)
                    break;
            }

            // Tutorial files only fill the slots left after recent files, up to the same total of
            // nine, and all use one fixed blue.
            string[] tutorials = Folders.TutorialFiles;
            if (tutorials != null && _mruPanels.Count < 9)
            {
                foreach (string tutorial in tutorials)
                {
                    GH_FilePanel panel = GH_FilePanel.NewPanel(tutorial, DateTime.MinValue);
                    if (panel != null)
                    {
                        panel.Color = Color.FromArgb(0, 50, 200);
                        _mruPanels.Add(panel);
                    }

                    if (_mruPanels.Count >= 9)
                        break;
                }
            }

            // Positions are computed before the first paint, and the panels repaint shortly
            // afterwards.
            LayoutMRUPanels();
            ScheduleRegen(5);
        }

        /// <summary>
        /// Computes a 3x3 grid of slots, numbered 0 to 8 row by row, and fills a pattern of slots
        /// that depends on how many panels exist.
        /// </summary>
        private void LayoutMRUPanels()
        {
            if (_mruPanels.Count == 0) return;

            int dx = -1;
            int dy = -1;

            int xcenter = ClientRectangle.X + (ClientSize.Width / 2);
            int yinput = ClientRectangle.Y + (ClientSize.Height / 2);

            // With the 100-pixel thumbnail height, ThumbnailHeight * 0.82 * 1.724 converts to 141.
            // For an 800-pixel-high client the centre is 400 and the bottom limit is 659, so the
            // grid anchors at 659. For 250 pixels, 125 beats 109 and the grid stays centred.
            int ybottom = ClientRectangle.Bottom - Convert.ToInt32(ThumbnailHeight * (82.0 / 100.0) * 1.724);
            yinput = Math.Max(yinput, ybottom);

            // Hidden panels target a row 228 pixels below the client bottom, so they can slide off
            // screen.
            if (_mruHidden)
            {
                yinput = ClientRectangle.Bottom + (ThumbnailHeight + 128);
            }

            // dx cycles -1, 0, 1 and dy steps after each row. Columns are ThumbnailWidth + 6 = 156
            // pixels apart and rows 82 pixels apart, around the centre slot 4.
            var points = new Point[9];
            for (int i = 0; i <= 8; i++)
            {
                int xx = xcenter + (dx * (ThumbnailWidth + 6));
                int ii;

                ii = yinput + (dy * Convert.ToInt32(ThumbnailHeight * (82.0 / 100.0)));

                points[i] = new Point(xx, ii);

                if (dx == 1)
                {
                    dx = -1;
                    dy += 1;
                }
                else
                {
                    dx += 1;
                }
            }
            // Slot patterns by count: 1 uses the centre; 4 uses 1, 3, 5, 7, a diamond around the
            // empty centre; 8 fills everything except the centre. The default case covers nine,
            // the most CreateMRUPanels produces.
            int[] inds = null;
            switch (_mruPanels.Count)
            {
                case 0: return;
                case 1: inds = new[] { 4 }; break;
                case 2: inds = new[] { 1, 4 }; break;
                case 3: inds = new[] { 3, 4, 5 }; break;
                case 4: inds = new[] { 1, 3, 5, 7 }; break;
                case 5: inds = new[] { 1, 3, 4, 5, 7 }; break;
                case 6: inds = new[] { 0, 1, 2, 3, 4, 5 }; break;
                case 7: inds = new[] { 0, 1, 2, 3, 4, 5, 7 }; break;
                case 8: inds = new[] { 0, 1, 2, 3, 5, 6, 7, 8 }; break;
                default: inds = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }; break;
            }

            for (int i = 0; i <= inds.Length - 1; i++)
                _mruPanels[i].Location = points[inds[i]];
        }

        private bool _mruHidden;
        /// <summary>
        /// Sets the hidden flag first, so LayoutMRUPanels computes the off-screen row. Panels are
        /// visited last to first, passing j * 15 so each successive panel gets a value 15 larger.
        /// </summary>
        public void HideMRUPanels()
        {
            if (_mruHidden) return;
            if (_mruPanels.Count == 0) return;

            _mruHidden = true;
            int j = 0;
            for (int i = _mruPanels.Count - 1; i >= 0; i += -1)
            {
                _mruPanels[i].SetNewLocation(_mruPanels[i].Location, j * 15, ThumbnailHeight);
                j++;
            }

            LayoutMRUPanels();
        }

        /// <summary>
        /// Reverses the hide. The flag is cleared so layout returns to the on-screen grid, and
        /// panels are visited first to last with the same 15-step offsets.
        /// </summary>
        public void ShowMRUPanels()
        {
            if (!_mruHidden) return;
            if (_mruPanels.Count == 0) return;

            _mruHidden = false;
            int j = 0;
            for (int i = 0; i <= _mruPanels.Count - 1; i++)
            {
                _mruPanels[i].SetNewLocation(_mruPanels[i].Location, j * 15, ThumbnailHeight);
                j++;
            }

            LayoutMRUPanels();
        }

        /// <summary>
        /// Draws only in Control mode and outside the designer, so thumbnails and exports never
        /// include the tiles.
        /// </summary>
        private void RenderMRUPanels(Graphics graphics)
        {
            if (_mruPanels.Count == 0) return;
            if (DesignMode) return;
            if (DrawingMode != GH_CanvasMode.Control) return;

            // Panel bounds are in control pixels, so the zoom/pan transform is removed while
            // drawing and restored afterwards.
            Matrix m = graphics.Transform;
            graphics.ResetTransform();

            Rectangle cb = ClientRectangle;

            bool animating = false;
            // Drawn from last to first, so panel 0 is painted last and sits on top where tiles
            // overlap.
            for (int i = _mruPanels.Count - 1; i >= 0; i += -1)
            {
                var panel = _mruPanels[i];
                // Animation state is gathered before the visibility cull, so a panel sliding in
                // from off screen still keeps repaints coming.
                animating = animating || panel.IsAnimating;

                if (!cb.IntersectsWith(panel.Bounds)) continue;
                panel.RenderPanel(graphics);
            }

            graphics.Transform = m;

            // While any panel animates, each paint schedules the next one about 5 ms later, which
            // drives the animation.
            if (animating)
                ScheduleRegen(5);
        }

        private void MouseLeaveMRUPanels()
        {
            if (_mruPanels.Count == 0) return;

            foreach (var panel in _mruPanels)
            {
                if (panel.Hover)
                {
                    panel.Hover = false;
                    panel.MouseLeave();
                    ScheduleRegen(5);
                }
            }
        }

        /// <summary>
        /// Updates each panel's hover state and invalidates on any change. Canvas_MouseMove returns
        /// early when this reports a change, so hovering a tile does not also reach the document
        /// input chain.
        /// </summary>
        private bool MouseOverMRUPanels(Point point)
        {
            if (_mruPanels.Count == 0)
                return false;

            bool regenNeeded = false;
            foreach (var panel in _mruPanels)
            {
                bool inside = panel.Bounds.Contains(point);
                if (panel.Hover && !inside)
                {
                    panel.Hover = false;
                    panel.MouseLeave();
                    regenNeeded = true;
                }
                else if (!panel.Hover && inside)
                {
                    panel.Hover = true;
                    panel.MouseEnter();
                    regenNeeded = true;
                }
            }

            if (regenNeeded)
                Invalidate();

            return regenNeeded;
        }

        /// <summary>
        /// The first panel containing the click opens its file. Its path is read before
        /// DestroyMRUPanels disposes the panel. If the server cannot load the file, the tiles are
        /// rebuilt.
        /// </summary>
        private bool MouseDownMRUPanels(Point point)
        {
            if (_mruPanels.Count == 0)
                return false;

            foreach (var panel in _mruPanels)
            {
                if (panel.Bounds.Contains(point))
                {
                    string filename = panel.TargetFile;
                    DestroyMRUPanels();

                    GH_Document new_doc = Instances.DocumentServer.AddDocument(filename, false);
                    if (new_doc != null)
                    {
                        Document = new_doc;
                    }
                    else
                    {
                        CreateMRUPanels();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any change in the number of recent-file records rebuilds the tiles from the current
        /// records.
        /// </summary>
        private void MRURecordCountChanged(GH_MRU_Server sender, int count)
        {
            DestroyMRUPanels();
            CreateMRUPanels();
        }
        #endregion

        #region autosave
        /// <summary>
        /// Without a document this does nothing.
        /// </summary>
        public void AutoSaveDocument(GH_AutoSaveTrigger trigger)
        {
            if (IsDocument)
                Document.AutoSave(trigger);
        }
        #endregion
        #region Bitmap tile calculation

        /// <summary>
        /// Gets the current preview thumbnail size used by Grasshopper.
        /// </summary>
        public static Size ThumbnailSize
        {
            // Returns a new 150 x 100 Size on each call, used by UpdateDocumentPreview.
            get { return new Size(ThumbnailWidth, ThumbnailHeight); }
        }

        /// <summary>
        /// Besides sizing thumbnails, these constants act as pixel values elsewhere.
        /// ThumbnailHeight is the 100-pixel margin in GenerateHiResImage and CaptureInfoDialogs and
        /// the tile spacing base; ThumbnailWidth is the alpha of the invalid-surface wash.
        /// </summary>
        public const int ThumbnailWidth = 150;
        public const int ThumbnailHeight = 100;

        /// <summary>
        /// Creates a Preview object from the current buffer in the Canvas.
        /// </summary>
        /// <param name="size">Output size.</param>
        public Bitmap CreatePreview(Size size)
        {
            // Returns null for a non-positive size, for a failed screen capture, or for any
            // exception along the way.
            try
            {
                if (size.Width <= 0) return null;
                if (size.Height <= 0) return null;

                //Create an in-memory bitmap of the canvas.
                Bitmap screen = GetCanvasScreenBuffer(GH_CanvasMode.Thumbnail);
                if (screen == null) return null;

                // Fit scaled image into target
                double ar0 = (size.Width / (double)size.Height);
                // The capture is scaled to cover the target, then centred and cropped. For a 150 x
                // 100 target (ratio 1.5) and an 800 x 400 capture (ratio 2.0), the scale is
                // 100/400 = 0.25, giving 200 x 100 drawn at x0 = -25, which trims 25 pixels from
                // each side.
                double ar1 = (screen.Width / (double)screen.Height);
                int x0, y0, w, h;
                x0 = y0 = w = h = 0;
                if (ar0 < ar1)
                {
                    double scale0 = size.Height / (double)screen.Height;
                    w = Convert.ToInt32(scale0 * screen.Width);
                    h = size.Height;
                    x0 = Convert.ToInt32(-0.5 * ((scale0 * screen.Width) - size.Width));
                    y0 = 0;
                }
                else
                {
                    // When the target is relatively taller, width fits instead and the vertical
                    // overflow is split. A 100 x 100 target from an 800 x 400 capture scales by
                    // 0.125 to 100 x 50, with y0 = 25.
                    double scale0 = size.Width / (double)screen.Width;
                    w = size.Width;
                    h = Convert.ToInt32(scale0 * screen.Height);
                    x0 = 0;
                    y0 = Convert.ToInt32(-0.5 * ((scale0 * screen.Height) - size.Height));
                }

                // Crop to target bounds.
                var preview = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                // The white clear fills any area the scaled image does not cover before the image
                // is drawn.
                Graphics graphics = Graphics.FromImage(preview);
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.SmoothingMode = SmoothingMode.HighSpeed;
                graphics.DrawImage(screen, x0, y0, w, h);
                // A one-pixel black outer frame and a white inner frame are drawn over the image
                // edges.
                graphics.DrawRectangle(Pens.Black, 0, 0, size.Width - 1, size.Height - 1);
                graphics.DrawRectangle(Pens.White, 1, 1, size.Width - 3, size.Height - 3);

                screen.Dispose();

                return preview;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Called by the Document setter before switching away and before Ctrl+Tab cycling, so the
        /// stored thumbnail matches what was last on screen.
        /// </summary>
        public void UpdateDocumentPreview()
        {
            if (IsDocument)
                Document.Thumbnail = CreatePreview(ThumbnailSize);
        }
        #endregion
        #region exception handling

        /// <summary>
        /// Reports the exception, shows a dialog and turns ValidGraphics off. From then on OnPaint
        /// draws the red invalid surface instead of the document and widgets until something sets
        /// ValidGraphics back to true.
        /// </summary>
        private void DisplayDeathMessage(Exception ex)
        {
            HostUtils.ExceptionReport(ex);

            var msg = string.Format("An exception was thrown inside the drawing pipeline:\nSource: {0}\nType: {1}\n\nThe display of objects will be disabled to prevent\nthis from happening again. Please save the file under a \ndifferent name and close Rhino.\nWe'd appreciate it if you send the file in question to bugs@vendor.example", ex.Source, ex.Message);
            Dialogs.ShowMessage(msg, "Grasshopper display error", ShowMessageButton.OK, ShowMessageIcon.Error);
            ValidGraphics = false;
        }

        private bool m_validGraphics = true;

        [Browsable(false)]
        public bool ValidGraphics
        {
            get { return m_validGraphics; }
            set { m_validGraphics = value; }
        }
        #endregion
        #region redraw engine

        /// <summary>
        /// Exactly zoom 1.0 gets the crisp hint, and any other zoom gets the smooth hint. It must
        /// run while m_graphics is set, meaning during painting or export.
        /// </summary>
        public void SetSmartTextRenderingHint()
        {
            if (m_graphics == null)
                return;

            if (Viewport.Zoom == 1.0f)
                m_graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            else
                m_graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
        }
        /// <summary>
        /// True only between the start and the finally block of OnPaint. ScheduleRegen checks it so
        /// timer arming is deferred until painting ends.
        /// </summary>
        public bool Painting { get; private set; }

        /// <summary>
        /// Three fade animations with thresholds 0.6, 0.8 and the central ZUI zoom level. OnPaint
        /// evaluates them each paint and copies their alpha values into the static fields read by
        /// ZoomFadeLow, ZoomFadeMedium and ZoomFadeHigh.
        /// </summary>
        GH_FadeAnimation m_zuiFade00 = new GH_FadeAnimation(0.6f);
        GH_FadeAnimation m_zuiFade01 = new GH_FadeAnimation(0.8f);
        GH_FadeAnimation m_zuiFadeUI = new GH_FadeAnimation(CentralSettings.CanvasZuiZoomLevel);

        /// <summary>
        /// Static, so every canvas shares the alpha values of whichever canvas painted most
        /// recently. Outside painting, m_alpha00 and m_alpha01 are reset to fully opaque (255).
        /// </summary>
        static int m_alpha00 = 255;
        static int m_alpha01 = 255;
        static int m_alphaUI = 255;

        /// <summary>
        /// Set by reading the ZoomFade properties during a paint, and cleared again at the start of
        /// the next paint.
        /// </summary>
        static bool m_active00 = false;
        static bool m_active01 = false;
        static bool m_activeUI = false;

        /// <summary>
        /// The pending refresh delay in milliseconds, or -1 when none is pending. It is written by
        /// ScheduleRegen and OnPaint and read by the timer path.
        /// </summary>
        int m_scheduleDelay = -1;
        List<IGH_ObjectProxy> m_markovChain = new List<IGH_ObjectProxy>();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //We don't actually want to do anything here because of flicker.
        }

        /// <summary>
        /// A paint that returns early from any Regen step still runs the finally block. There the
        /// paint-end event fires, the graphics reference is dropped and any refresh requested
        /// during painting is armed.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Publishing the paint Graphics lets the Graphics property, tag artists and paint
            // events draw through the canvas.
            m_graphics = e.Graphics;
            Painting = true;

            try
            {
                // A paint satisfies any pending scheduled refresh, so the delay is cleared and the
                // timer stopped. Requests made during this paint re-arm it in finally.
                m_scheduleDelay = -1;
                if (m_scheduleTimer != null)
                    m_scheduleTimer.Change(Timeout.Infinite, Timeout.Infinite);

                //Evaluate ZUI fading here, so that overriders can use the alphaXX properties.
                if (CanvasPaintBegin != null) CanvasPaintBegin(this);
                // The UI fade threshold is refreshed from the central settings on every paint, so
                // a changed setting takes effect on the next redraw.
                m_zuiFadeUI.Threshold = CentralSettings.CanvasZuiZoomLevel;
                m_zuiFadeUI.Evaluate(this, true);
                m_zuiFade00.Evaluate(this, true);
                m_zuiFade01.Evaluate(this, true);
                // Active flags are cleared after evaluation, so only reads made during this
                // paint's drawing set them again.
                m_activeUI = false;
                m_active00 = false;
                m_active01 = false;
                // Copies the fade alphas into the static fields before any drawing, so paint code
                // reading ZoomFadeLow and the others sees this paint's values.
                m_alphaUI = m_zuiFadeUI.FadeAlpha;
                m_alpha00 = m_zuiFade00.FadeAlpha;
                m_alpha01 = m_zuiFade01.FadeAlpha;

                //Standard visibility flag for form.
                if (Visible)
                {
                    // Sets the viewport size, recomputes the projection and applies it to the
                    // paint Graphics. A client area smaller than 5 pixels in either direction
                    // stops painting here.
                    if (!Regen_Instantiate()) return;
                    if (!Regen_DrawBackGround()) return;

                    //Only paint standard content if not 'invalid'
                    if (ValidGraphics)
                    {
                        // Document layers and widgets are drawn only while ValidGraphics is true.
                        // After a drawing failure the invalid surface replaces both.
                        if (!Regen_DrawMiddleGround()) return;
                        if (!Regen_DrawWidgets()) return;
                    }
                    else
                    {
                        if (!Regen_DrawInvalidSurface()) return;
                    }

                    // Draws the disabled shading, the drag-drop overlay and the recent-file panels
                    // on top of everything else.
                    if (!Regen_Finalize()) return;
                }

                return;
                
            }
            catch (OverflowException)
            {
                // OverflowException is ignored without the error dialog, so this frame is simply
                // skipped and painting stays enabled.
                return;
            }
            catch (Exception ex)
            {
                // Any other exception stops auto-pan first, so the pan timer does not keep
                // triggering paints into the failure, and then shows the error dialog that
                // disables display.
                StopAutoPan();
                DisplayDeathMessage(ex);
                return;
            }
            finally
            {
                // CanvasPaintEnd fires even when painting failed or returned early, so listeners
                // can pair it with CanvasPaintBegin.
                if (CanvasPaintEnd != null) CanvasPaintEnd(this);
                Painting = false;
                m_graphics = null;

                // Only the two lower fade alphas are reset. m_alphaUI keeps the last painted
                // value.
                m_alpha00 = 255;
                m_alpha01 = 255;

                // Arms the timer for any ScheduleRegen call made during painting, for example by
                // animating recent-file panels.
                StartSchedule();

            }
        }

        [Obsolete("This method is obsolete, use Refresh() instead. Or better yet, use Invalidate().")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Regen()
        {
            // Forces an immediate synchronous repaint.
            Refresh();
        }

        private bool Regen_Instantiate()
        {
            return Regen_Instantiate(ClientSize);
        }

        /// <summary>
        /// Only the size checks use sizeOverride. The viewport is still sized from ClientSize.
        /// </summary>
        private bool Regen_Instantiate(Size sizeOverride)
        {
            if (sizeOverride.Width < 5) return false;
            if (sizeOverride.Height < 5) return false;
            if (m_viewport == null) return false;
            if (m_graphics == null) return false;

            // The projection must be recomputed after the size changes and before it is applied,
            // or drawing would use the previous size.
            m_viewport.Width = ClientSize.Width;
            m_viewport.Height = ClientSize.Height;
            m_viewport.ComputeProjection();
            m_viewport.ApplyProjection(m_graphics);

            return true;
        }

        /// <summary>
        /// Background plug-in drawing via CanvasPaintBackground happens only while graphics are
        /// valid, but the painter's own background is always drawn.
        /// </summary>
        private bool Regen_DrawBackGround()
        {
            m_painter.DrawBackground(Viewport);
            if (ValidGraphics && CanvasPaintBackground!=null)
                CanvasPaintBackground(this);

            return true;
        }

        /// <summary>
        /// Washes the entire client in translucent red in pixel space, then restores the canvas
        /// transform.
        /// </summary>
        private bool Regen_DrawInvalidSurface()
        {
            if (m_graphics == null) return false;
            if (m_viewport == null) return false;

            Matrix m = m_graphics.Transform;
            m_graphics.ResetTransform();
            // The first FromArgb argument is alpha, here ThumbnailWidth, so 150 out of 255.
            var brsh = new SolidBrush(Color.FromArgb(ThumbnailWidth, 255, 0, 0));
            // Extends one pixel past every edge so no unpainted border remains.
            m_graphics.FillRectangle(brsh, -1, -1, m_viewport.Width + 2, m_viewport.Height + 2);
            brsh.Dispose();
            m_graphics.Transform = m;

            return true;
        }

        /// <summary>
        /// Also used by GenerateHiResImageTile. It depends only on m_graphics, m_viewport, the
        /// document and the artists, not on control size or widgets.
        /// </summary>
        private bool Regen_DrawMiddleGround()
        {
            if (ValidGraphics)
            {
                if (IsDocument)
                {
                    if (CanvasPrePaintGroups != null)
                        CanvasPrePaintGroups(this);

                    // Each channel draws the painter's content, then every tag artist, then the
                    // post event. Channel order is First, Wires, Objects, Overlay, so wires sit
                    // under objects and overlays on top. The First channel is bracketed by the
                    // group events.
                    m_painter.DrawMiddleGround(Document, GH_CanvasChannel.First);
                    foreach (var artist in m_artists)
                        artist.Paint(this, GH_CanvasChannel.First);

                    if (CanvasPostPaintGroups != null)
                        CanvasPostPaintGroups(this);
                    if (CanvasPrePaintWires != null)
                        CanvasPrePaintWires(this);
                    m_painter.DrawMiddleGround(Document, GH_CanvasChannel.Wires);
                    foreach (var artist in m_artists)
                        artist.Paint(this, GH_CanvasChannel.Wires);

                    if (CanvasPostPaintWires != null)
                        CanvasPostPaintWires(this);
                    if (CanvasPrePaintObjects!=null)
                        CanvasPrePaintObjects(this);
                    m_painter.DrawMiddleGround(Document, GH_CanvasChannel.Objects);
                    foreach (var artist in m_artists)
                        artist.Paint(this, GH_CanvasChannel.Objects);

                    if (CanvasPostPaintObjects!=null)
                        CanvasPostPaintObjects(this);
                    if (CanvasPrePaintOverlay!=null)
                        CanvasPrePaintOverlay(this);
                    m_painter.DrawMiddleGround(Document, GH_CanvasChannel.Overlay);
                    foreach (var artist in m_artists)
                        artist.Paint(this, GH_CanvasChannel.Overlay);

                    if (CanvasPostPaintOverlay!=null)
                        CanvasPostPaintOverlay(this);
                }
                else
                {
                    // With no document, the painter's message replaces the four channels and no
                    // artists are called.
                    m_painter.DrawNoDocumentMessage();
                }
            }
            return true;
        }

        private bool Regen_DrawWidgets()
        {
            // Exports and thumbnails skip widgets and overlays entirely by returning here.
            if (DrawingMode != GH_CanvasMode.Control) return true;

            if (ValidGraphics)
            {
                if (CanvasPrePaintWidgets != null)
                    CanvasPrePaintWidgets(this);
                try
                {
                    if (m_widgets != null)
                    {
                        // Widgets are rendered in list order, so a later widget covers an earlier
                        // one. Hit testing walks the list in reverse to match.
                        foreach (var widget in m_widgets)
                        {
                            if (!widget.Visible) continue;
                            widget.Render(this);
                        }
                    }

                    // The solver lock is global, so any canvas paints the dark red 8-pixel frame
                    // and the lock icon (left edge, vertically centred) while solutions are
                    // disabled.
                    if (!GH_Document.EnableSolutions)
                    {
                        //Draw locked overlay.
                        Matrix m = Graphics.Transform;
                        Graphics.ResetTransform();
                        Graphics.SmoothingMode = SmoothingMode.None;

                        //Draw red border.
                        var penBorder = new Pen(Color.DarkRed, 8);
                        Graphics.DrawRectangle(penBorder, 0, 0, Width, Height);
                        penBorder.Dispose();

                        //Draw lock icon.
                        Bitmap lock_icon = Res_GUI.Locked_40x40;
                        Graphics.DrawImage(lock_icon, 10, (Height / 2) - (lock_icon.Height / 2), lock_icon.Width, lock_icon.Height);
                        lock_icon.Dispose();

                        Graphics.Transform = m;
                    }

                    //Draw aborted graphic.
                    m_abortRegion = Rectangle.Empty;
                    // m_abortRegion is recomputed every Control-mode paint. IsCursorOnAbortIcon
                    // therefore tests against the icon exactly as last drawn, and an empty
                    // rectangle means no icon.
                    if (IsDocument && Document.SolutionState == GH_ProcessStep.Aborted)
                    {
                        Matrix m = Graphics.Transform;
                        Graphics.ResetTransform();
                        Graphics.SmoothingMode = SmoothingMode.None;
                        Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

                        // The abort icon is centred in the control, for example at (376, 276) for
                        // an 800 x 600 client and a 48 x 48 icon.
                        m_abortRegion = new Rectangle(Width / 2 - s_abort_icon.Width / 2,
                                                      Height / 2 - s_abort_icon.Height / 2,
                                                      s_abort_icon.Width,
                                                      s_abort_icon.Height);
                        Graphics.DrawImage(s_abort_icon, m_abortRegion);

                        Graphics.Transform = m;
                    }

                    //Draw cluster graphic.
                    m_clusterRegion = Rectangle.Empty;
                    // A document with an Owner is shown with the cluster icon near the top-left
                    // corner. m_clusterRegion records where it was drawn, for hit testing and
                    // tooltips.
                    if (IsDocument && Document.Owner != null)
                    {
                        Matrix m = Graphics.Transform;
                        Graphics.ResetTransform();
                        Graphics.SmoothingMode = SmoothingMode.None;
                        Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

                        m_clusterRegion = new Rectangle(ClientRectangle.X + 5,
                                                        ClientRectangle.Y + 25,
                                                        s_cluster_icon.Width,
                                                        s_cluster_icon.Height);
                        // Moves the icon 12 pixels down when the Markov widget is docked top-left,
                        // so the two do not overlap.
                        if (GH_MarkovWidget.SharedVisible && GH_MarkovWidget.DockCorner==GH_MarkovWidgetDock.TopLeft)
                            m_clusterRegion.Y += 12;

                        Graphics.DrawImage(s_cluster_icon, m_clusterRegion);

                        Graphics.Transform = m;
                    }

                    
                }
                finally
                {
                    // Runs in finally, so the post-widget event fires even if a widget throws. The
                    // exception then reaches OnPaint's handler.
                    if (CanvasPostPaintWidgets != null)
                        CanvasPostPaintWidgets(this);
                }
            }
            return true;
        }

        /// <summary>
        /// Resets the transform without restoring it. The drag overlay and recent-file panels drawn
        /// afterwards in Regen_Finalize work in control pixels.
        /// </summary>
        private bool Regen_DrawLockedOverlay()
        {
            if (ValidGraphics)
            {
                Graphics.ResetTransform();
                Rectangle bounds = ClientRectangle;
                // Inflating by one pixel makes the shadow cover the client edges completely.
                bounds.Inflate(1, 1);
                GH_GraphicsUtil.ShadowRectangle(Graphics, bounds, 50, SystemColors.ControlLightLight);
            }
            return true;
        }

        private bool Regen_Finalize()
        {
            if (ValidGraphics)
            {
                // Uses the non-short-circuit '|', so both properties are read. The overlay is
                // drawn when either the control is disabled or ModifiersEnabled is false.
                if (!Enabled | !ModifiersEnabled)
                    Regen_DrawLockedOverlay();

                // A drag painter that reports it is no longer alive is dropped here, after its
                // closing animation has finished.
                if (m_dragPainter != null)
                {
                    if (m_dragPainter.IsAlive)
                        m_dragPainter.PaintDragDropOverlay();
                    else
                        m_dragPainter = null;
                }

                if (m_graphics != null && DrawingMode == GH_CanvasMode.Control)
                    RenderMRUPanels(m_graphics);
            }

            return true;
        }

        /// <summary>
        /// Reading any of these three during a paint also marks that fade level as used for this
        /// paint.
        /// </summary>
        public static int ZoomFadeLow
        {
            get
            {
                m_active00 = true;
                return m_alpha00;
            }
        }

        public static int ZoomFadeMedium
        {
            get
            {
                m_active01 = true;
                return m_alpha01;
            }
        }

        public static int ZoomFadeHigh
        {
            get
            {
                m_activeUI = true;
                return m_alphaUI;
            }
        }

        #region event signatures
        public delegate void CanvasPaintBeginEventHandler(GH_Canvas sender);
        public delegate void CanvasPaintBackgroundEventHandler(GH_Canvas sender);
        public delegate void CanvasPrePaintGroupsEventHandler(GH_Canvas sender);
        public delegate void CanvasPostPaintGroupsEventHandler(GH_Canvas sender);
        public delegate void CanvasPrePaintWiresEventHandler(GH_Canvas sender);
        public delegate void CanvasPostPaintWiresEventHandler(GH_Canvas sender);
        public delegate void CanvasPrePaintObjectsEventHandler(GH_Canvas sender);
        public delegate void CanvasPostPaintObjectsEventHandler(GH_Canvas sender);
        public delegate void CanvasPrePaintOverlayEventHandler(GH_Canvas sender);
        public delegate void CanvasPostPaintOverlayEventHandler(GH_Canvas sender);
        public delegate void CanvasPrePaintWidgetsEventHandler(GH_Canvas sender);
        public delegate void CanvasPostPaintWidgetsEventHandler(GH_Canvas sender);
        public delegate void CanvasPaintEndEventHandler(GH_Canvas sender);
        #endregion

        #region event declarations
        /// <summary>
        /// Paint order of these events: PaintBegin, PaintBackground, then Pre/Post pairs for
        /// Groups, Wires, Objects and Overlay, then Pre/PostPaintWidgets, and finally PaintEnd.
        /// </summary>
        public event CanvasPaintBeginEventHandler CanvasPaintBegin;
        public event CanvasPaintBackgroundEventHandler CanvasPaintBackground;
        public event CanvasPrePaintGroupsEventHandler CanvasPrePaintGroups;
        public event CanvasPostPaintGroupsEventHandler CanvasPostPaintGroups;
        public event CanvasPrePaintWiresEventHandler CanvasPrePaintWires;
        public event CanvasPostPaintWiresEventHandler CanvasPostPaintWires;
        public event CanvasPrePaintObjectsEventHandler CanvasPrePaintObjects;
        public event CanvasPostPaintObjectsEventHandler CanvasPostPaintObjects;
        public event CanvasPrePaintOverlayEventHandler CanvasPrePaintOverlay;
        public event CanvasPostPaintOverlayEventHandler CanvasPostPaintOverlay;
        public event CanvasPrePaintWidgetsEventHandler CanvasPrePaintWidgets;
        public event CanvasPostPaintWidgetsEventHandler CanvasPostPaintWidgets;
        public event CanvasPaintEndEventHandler CanvasPaintEnd;
        #endregion

        #endregion
        #region scheduled refreshes

        /// <summary>
        /// Schedule a Control's Refresh() call in a certain ammount of milliseconds. If a schedule is
        /// already registered, it will be delayed or ignored depending on the time remaining on the
        /// first registration.
        /// </summary>
        /// <param name="delay">Time in milleseconds to wait before triggering a Refresh.</param>
        public void ScheduleRegen(int delay)
        {
            // A non-positive delay cancels any pending refresh. If the timer still fires,
            // ScheduleTimerTick sees -1 and does nothing.
            if (delay <= 0)
            {
                m_scheduleDelay = -1;
                return;
            }

            // The shorter request wins, and each call re-arms the timer from now. With 50 pending
            // and a call of 30 at 40 ms, the refresh happens 30 ms after that call.
            if (m_scheduleDelay == -1)
            {
                m_scheduleDelay = delay;
            }
            else
            {
                m_scheduleDelay = Math.Min(m_scheduleDelay, delay);
            }

            // During OnPaint, arming is left to its finally block, because the paint start would
            // have stopped the timer anyway.
            if (!Painting)
                StartSchedule();
        }

        private void StartSchedule()
        {
            if (m_scheduleDelay <= 0) return;
            // The period equals the due time, but the tick handler stops the timer on its first
            // firing, so each arming yields at most one tick.
            m_scheduleTimer.Change(Math.Max(m_scheduleDelay, 1), Math.Max(m_scheduleDelay, 1));
        }

        /// <summary>
        /// Runs on a thread-pool thread. It cannot touch the control directly, so it checks
        /// disposal and the handle and then queues the real work on the UI thread.
        /// </summary>
        private void ScheduleTimerTick(object state)
        {
            // Stops the timer before anything else so no second tick queues a duplicate refresh.
            m_scheduleTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (m_scheduleDelay == -1)
                return;

            if (IsDisposed) return;
            if (!IsHandleCreated) return;

            // BeginInvoke needs a created handle, which the check above ensures, and it does not
            // block the worker thread.
            BeginInvoke(new Action(ScheduleTimerTick_ThreadSafe));
        }

        private void ScheduleTimerTick_ThreadSafe()
        {
            if (m_scheduleDelay == -1)
            {
                return;
            }

            // Re-checked on the UI thread because a paint between queueing and running would
            // already have cleared the delay, and the redundant refresh is skipped.
            m_scheduleDelay = -1;
            Refresh();
        }

        #endregion
        #region image export

        /// <summary>
        /// Renders the area rec, given in canvas coordinates, at settings.Zoom into PNG tiles in a
        /// new temporary folder. It returns the tile paths in row order and reports the full image
        /// size through totalSize.
        /// </summary>
        public List<string> GenerateHiResImage(Rectangle rec, GH_ImageSettings settings, ref Size totalSize)
        {
            // A missing settings object throws. A rectangle narrower or shorter than 2 units
            // returns null without creating the folder.
            if (settings == null) throw new ArgumentNullException("settings");
            if (rec.Width < 2) return null;
            if (rec.Height < 2) return null; //Sanity

            //Create new temp directory.
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // A fresh GUID-named folder under the temp path keeps exports from overwriting each
            // other. It is not deleted here.
            Directory.CreateDirectory(directory);

            // Scales position and size by the zoom. At zoom 2, a rectangle (0, 0, 500, 300)
            // becomes (0, 0, 1000, 600) in output pixels.
            var scaled = (RectangleF)rec;
            scaled.X *= settings.Zoom;
            scaled.Y *= settings.Zoom;
            scaled.Width *= settings.Zoom;
            scaled.Height *= settings.Zoom;

            Rectangle extents = GH_Convert.ToRectangle(scaled);
            // Adds a 100-pixel margin on every side, so (0, 0, 1000, 600) becomes (-100, -100,
            // 1200, 800) and totalSize is 1200 x 800.
            extents.Inflate(ThumbnailHeight, ThumbnailHeight);
            totalSize = extents.Size;

            int x = 0;
            int y = 0;

            var paths = new List<string>();
            Size tileSize = GH_ImageSettings.TileSize;
            // On OSX a single tile the size of the whole extents is rendered instead of 1000 x
            // 1000 tiles.
            if (HostUtils.RunningOnOSX)
                tileSize = extents.Size;
            // Rows and columns advance until the next tile origin reaches the extents' bottom or
            // right edge. For (-100, -100, 1200, 800) with 1000-pixel tiles, that gives one row
            // with tiles at x = -100 and x = 900.
            for (int j = 0; j <= int.MaxValue; j++)
            {
                y = extents.Y + (j * tileSize.Height);
                if (y >= extents.Bottom)
                    break;

                for (int i = 0; i <= int.MaxValue; i++)
                {
                    x = extents.X + (i * tileSize.Width);
                    if (x >= extents.Right)
                        break;

                    // Each tile copies the live viewport, then overrides its size, zoom and
                    // translation. Tx and Ty are the negated tile origin, so the tile's top-left
                    // maps to pixel (0, 0).
                    var vp = new GH_Viewport(Viewport);
                    vp.Width = tileSize.Width;
                    vp.Height = tileSize.Height;
                    vp.Zoom = settings.Zoom;
                    vp.Tx = -x;
                    vp.Ty = -y;
                    vp.ComputeProjection();
                    // A null tile is skipped, so the returned list can have gaps in its column and
                    // row numbering.
                    Bitmap bitmap = GenerateHiResImageTile(vp, settings.BackColour);
                    if (bitmap == null) continue;

                    // Tiles are named "column;row.png", for example "1;0.png" for the second tile
                    // of the first row.
                    string filename = Path.Combine(directory, string.Format("{0};{1}.png", i, j));
                    bitmap.Save(filename);

                    paths.Add(filename);
                    bitmap.Dispose();
                    bitmap = null;
                }
            }

            return paths;
        }

        /// <summary>
        /// Draws only the document layers into a new 32-bit bitmap, under Export mode and the given
        /// viewport. Widgets, panels and overlays are left out, and the bitmap is filled with bg
        /// first.
        /// </summary>
        public Bitmap GenerateHiResImageTile(GH_Viewport vp, Color bg)
        {
            // The live viewport and mode are saved so the finally block can restore them.
            // Regen_DrawMiddleGround reads only the fields, so they must be swapped in.
            GH_Viewport vp0 = Viewport;
            m_viewport = vp;
            Bitmap bmp = null;
            GH_CanvasMode mode = m_mode;
            m_mode = GH_CanvasMode.Export;
            try
            {
                bmp = new Bitmap(vp.Width, vp.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                m_graphics = Graphics.FromImage(bmp);
                m_graphics.Clear(bg);
                vp.ComputeProjection();
                vp.ApplyProjection(m_graphics);

                // Regen_DrawMiddleGround returns true in every shown path, so the early null
                // return is not reached from it.
                if (!Regen_DrawMiddleGround()) return null;

                m_graphics.Flush();
                m_graphics = null;
            }
            catch (Exception ex)
            {
                // After an exception the bitmap created so far is still returned, along with the
                // error dialog.
                HostUtils.ExceptionReport(ex);

                string msg = string.Format("An exception was thrown inside the drawing pipeline:\nSource: {0}\nType: {1}", ex.Source, ex.Message);
                Dialogs.ShowMessage(msg, "Grasshopper display error", ShowMessageButton.OK, ShowMessageIcon.Error);
            }
            finally
            {
                // The restore always runs, followed by a Refresh that repaints the control with
                // its real viewport.
                m_mode = mode;
                m_viewport = vp0;
                m_graphics = null;
                Refresh();
            }

            return bmp;
        }
        #endregion
        #region markov chain

        public List<IGH_ObjectProxy> MarkovSuggestions
        {
            get { return m_markovChain; }
        }

        /// <summary>
        /// Rebuilds up to 12 suggestions from the Markov chain's suggested IDs, replacing obsolete
        /// objects with their upgrades and dropping duplicates and anything that cannot be emitted.
        /// </summary>
        public void ReevaluateMarkovSuggestions()
        {
            // The previous list is cleared before being replaced, so anyone holding an older
            // MarkovSuggestions reference sees it empty.
            m_markovChain.Clear();
            m_markovChain = new List<IGH_ObjectProxy>(12);

            var events = Instances.MarkovChain.SuggestEvents();
            if (events == null) return;

            foreach (Guid id in events)
            {
                if (m_markovChain.Count >= 12)
                    break;

                // EmitObjectProxy can return null for an unknown ID, and such entries are skipped.
                IGH_ObjectProxy action = Instances.ComponentServer.EmitObjectProxy(id); //Try to emit a parameter or custom gh object.

                //Follow the upgrade chain of obsolete objects.
                while (action != null && action.Obsolete)
                {
                    // Follows upgrades until a non-obsolete proxy is found. A missing upgrader, or
                    // an upgrade that points back to the original ID, drops the entry, which also
                    // stops that one-step loop.
                    IGH_UpgradeObject upgrader = Instances.ComponentServer.FindUpgrader(action.Guid);
                    if (upgrader == null)
                    {
                        action = null;
                        break;
                    }

                    Guid up_id = upgrader.UpgradeTo;
                    if (up_id == id)
                    {
                        action = null;
                        break;
                    }
                    action = Instances.ComponentServer.EmitObjectProxy(up_id);
                }

                if (action == null) continue;

                // Duplicates are possible when two suggested IDs upgrade to the same object, so
                // membership is checked before adding.
                if (!m_markovChain.Contains(action))
                    m_markovChain.Add(action);
            }
        }
        #endregion
        #region component information dialogs
        List<Form> m_infoWindows = null;
        bool m_infoModeActive = false;

        /// <summary>
        /// Shows three marker forms for the object under pt: the object itself, its ribbon icon and
        /// its ribbon tab, plus any ribbon dropdown that had to open. It returns false, with
        /// nothing shown, if any lookup fails.
        /// </summary>
        private bool ShowInfoDialogs(PointF pt)
        {
            // Earlier markers are always removed first, so repeated clicks never stack windows.
            HideInfoDialogs();
            if (!m_infoModeActive) return false;
            if (!IsDocument)
                return false;

            // A 2-unit pick tolerance in canvas coordinates.
            var obj = Document.FindObject(pt, 2.0f);
            if (obj == null) return false;

            Rectangle rectMenu = Rectangle.Empty;
            Rectangle rectObject = Rectangle.Empty;
            Rectangle rectTab = Rectangle.Empty;
            // The top-level object's bounds are projected to control pixels, moved to screen space
            // and clipped to the visible canvas. An object scrolled fully out of view therefore
            // shows no markers.
            Rectangle rect0 = GH_Convert.ToRectangle(Viewport.ProjectRectangle(obj.Attributes.GetTopLevel.Bounds));
            rect0 = RectangleToScreen(rect0);

            Rectangle clip = RectangleToScreen(ClientRectangle);
            rect0 = Rectangle.Intersect(rect0, clip);

            if (rect0.IsEmpty)
                return false;

            GH_RibbonDropdown dropdown = null;
            // The ribbon locates the object's icon and tab and may open a dropdown, which is
            // returned through the ref parameter. That dropdown is added to the window list so it
            // is closed with the markers.
            if (!Instances.DocumentEditor.Ribbon.FindAndDisplayProxy(obj.ComponentGuid, ref rectMenu, ref rectTab, ref dropdown))
                return false;

            // Lets pending window messages run so the ribbon has finished showing before the
            // markers are placed against its rectangles.
            Application.DoEvents();

            m_infoWindows = new List<Form>();
            if (dropdown != null)
                m_infoWindows.Add(dropdown);

            var menu_form = new GH_ComponentInfoForm();
            menu_form.SetupMarker(this, rectTab, GH_MarkerType.RibbonIcon);
            m_infoWindows.Add(menu_form);

            var object_marker = new GH_ComponentInfoForm();
            object_marker.SetupMarker(this, rect0, GH_MarkerType.DocumentObject);
            m_infoWindows.Add(object_marker);

            var tab_marker = new GH_ComponentInfoForm();
            tab_marker.SetupMarker(this, rectMenu, GH_MarkerType.RibbonTab);
            m_infoWindows.Add(tab_marker);

            return true;
        }
        /// <summary>
        /// Hides, closes and disposes every info window, resets the list to null and brings the
        /// host window back to the front.
        /// </summary>
        private void HideInfoDialogs()
        {
            if (m_infoWindows == null)
                return;
            foreach (var wnd in m_infoWindows)
            {
                wnd.Hide();
                wnd.Close();
                wnd.Dispose();
            }
            m_infoWindows.Clear();
            m_infoWindows = null;

            GH_PluginUtil.BringRhinoToTop();
        }

        /// <summary>
        /// Captures the editor form plus the info windows into one image for the Shift+click
        /// screenshot. Returns null when info mode is off, no windows exist, or the editor form is
        /// unavailable or hidden.
        /// </summary>
        private Bitmap CaptureInfoDialogs()
        {
            if (!m_infoModeActive)
                return null;
            if (m_infoWindows == null)
                return null;
            if (m_infoWindows.Count == 0)
                return null;

            Form form = Instances.DocumentEditor;
            if (form == null) return null;
            if (form.IsDisposed) return null;
            if (!form.Visible) return null;

            var img0 = new Bitmap(form.Width, form.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var fort = new Rectangle(0, 0, form.Width, form.Height);
            form.DrawToBitmap(img0, fort);
            // Pads the form capture with 100 transparent pixels on each side, so dropdowns and
            // markers that extend past the form still fit.
            Bitmap img1 = GH_MemoryBitmap.PadBitmap(img0, new Padding(ThumbnailHeight), Color.Transparent);
            img0.Dispose();
            img0 = null;
            if (img1 == null)
                return null;

            var G = Graphics.FromImage(img1);
            G.InterpolationMode = InterpolationMode.NearestNeighbor;

            //Blit ribbon dropdowns
            foreach (var wnd in m_infoWindows)
            {
                var dropdown = wnd as GH_RibbonDropdown;
                if (dropdown == null) continue;
                // Converts a window's desktop position into the padded image. With the form at x =
                // 200 and a dropdown at x = 350, cx is -150 and the dropdown lands at 100 + 150 =
                // 250.
                int cx = form.DesktopLocation.X - dropdown.DesktopLocation.X;
                int cy = form.DesktopLocation.Y - dropdown.DesktopLocation.Y;
                Rectangle dst = dropdown.DesktopBounds;
                dst.X = ThumbnailHeight - cx;
                dst.Y = ThumbnailHeight - cy;
                var img2 = new Bitmap(dropdown.Width, dropdown.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                dropdown.DrawToBitmap(img2, new Rectangle(0, 0, dropdown.Width, dropdown.Height));
                G.DrawImage(img2, dst);
                img2.Dispose();
            }

            //Blit tooltips after the dropdowns.
            foreach (var wnd in m_infoWindows)
            {
                var tooltip = wnd as GH_ComponentInfoForm;
                if (tooltip == null) continue;
                int cx = form.DesktopLocation.X - tooltip.DesktopLocation.X;
                int cy = form.DesktopLocation.Y - tooltip.DesktopLocation.Y;
                Rectangle dst = tooltip.DesktopBounds;
                dst.X = ThumbnailHeight - cx;
                dst.Y = ThumbnailHeight - cy;

                Bitmap footer = null;
                // Markers are drawn after dropdowns, so they sit on top. Each is drawn as the
                // marker image for its type, scaled into that marker form's bounds.
                switch (tooltip.MarkerType)
                {
                    case GH_MarkerType.RibbonIcon:
                        footer = Res_GUI.IconMarker_72x72;
                        break;
                    case GH_MarkerType.RibbonTab:
                        footer = Res_GUI.TabMarker_96x96;
                        break;
                    case GH_MarkerType.DocumentObject:
                        footer = Res_GUI.ObjectMarker_96x96;
                        break;
                }
                if (footer == null)
                    continue;

                G.DrawImage(footer, dst);
                footer.Dispose();
            }

            // If shrinking fails, the full-size padded image is returned instead.
            Bitmap dwn = GH_MemoryBitmap.ShrinkBitmap(img1);
            if (dwn == null)
                return img1;
            img1.Dispose();

            return dwn;
        }
        #endregion
        #region key handling

        /// <summary>
        /// A KeyDown event-handler, that may be called to redirect incoming key signals to
        /// the Canvas Clients.
        /// </summary>
        private void Canvas_KeyDown(object sender, KeyEventArgs e)
        {
            // With modifiers disabled, no keys reach interactions, widgets or objects.
            if (!ModifiersEnabled)
                return;

            // While a .gh/.ghx drag overlay exists, the O, I, G, C and E keys pick the drop
            // action. Any other key keeps the current action, and in every case the key goes no
            // further.
            if (m_dragPainter != null)
            {
                //This code handles clicking on the dragdrop overlay, but only if the Alt/Ctrl keys are pressed.
                if (e.KeyCode == Keys.O)
                    m_dragdrop_action = GH_DragDropFileAction.Open;
                else if (e.KeyCode == Keys.I)
                    m_dragdrop_action = GH_DragDropFileAction.Insert;
                else if (e.KeyCode == Keys.G)
                    m_dragdrop_action = GH_DragDropFileAction.Group;
                else if (e.KeyCode == Keys.C)
                    m_dragdrop_action = GH_DragDropFileAction.Cluster;
                else if (e.KeyCode == Keys.E)
                    m_dragdrop_action = GH_DragDropFileAction.Examine;

                m_dragPainter.Action = m_dragdrop_action;
                Refresh();

                return;
            }

            // Despite the variable names, these test only that Alt and Control are both held,
            // whatever else is pressed. Holding both enters component-info mode, which
            // Canvas_KeyUp and the mouse handlers end.
            bool altOnly = (ModifierKeys & Keys.Alt) == Keys.Alt;
            bool ctrlOnly = (ModifierKeys & Keys.Control) == Keys.Control;
            if (altOnly && ctrlOnly)
            {
                //Mode switch - Show Component Info
                m_infoModeActive = true;
                Instances.CursorServer.AttachCursor(this, "GH_ComponentInfo");
                return;
            }
            // Keys go first to the interaction, then the active widget, then the active object.
            // The first handler that reports it took the key stops the chain.
            try
            {
                if (KeyDown_Interaction(e)) return;
                if (KeyDown_ActiveWidget(e)) return;
                if (KeyDown_ActiveObject(e)) return;

                // When nobody took the key and Ctrl or Shift is down, the cursor is updated to
                // preview the wire action under the pointer.
                if (e.Control || e.Shift)
                    AssignInteractionPreviewCursor();
            }
            catch (Exception ex)
            {
                Tracing.Assert(new Guid("{B060A308-E70E-4211-BC80-3C1789408CD9}"), "An error occured during GH_Canvas::KeyDown()." + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + "Please send a screen shot of this error to:" + Environment.NewLine + "bugs@vendor.example", ex);
            }
        }

        /// <summary>
        /// With an interaction active this returns true whatever it answers, so widgets and objects
        /// get no keys while it runs. A Release answer also ends the interaction.
        /// </summary>
        private bool KeyDown_Interaction(KeyEventArgs e)
        {
            if (m_interaction == null)
            {
                // Ctrl+Tab with no other modifier starts document cycling. The current thumbnail
                // is refreshed first so the cycle shows the current state.
                if (e.KeyCode == Keys.Tab && (ModifierKeys == Keys.Control)) //Ctrl+Tab
                {
                    UpdateDocumentPreview();
                    var cycle = new GH_CycleInteraction(this);
                    ActiveInteraction = cycle;
                    return true;
                }

                return false;
            }

            switch (ActiveInteraction.RespondToKeyDown(this, e))
            {
                case GH_ObjectResponse.Handled:
                    e.Handled = true;
                    break;
                case GH_ObjectResponse.Release:
                    ActiveInteraction = null;
                    e.Handled = true;
                    break;
            }

            return true;
        }

        /// <summary>
        /// The active widget consumes every answer it gives. Release and Handled also end its
        /// active state.
        /// </summary>
        private bool KeyDown_ActiveWidget(KeyEventArgs e)
        {
            if (ActiveWidget == null)
                return false;

            switch (ActiveWidget.RespondToKeyDown(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveWidget = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same answers as for widgets: the active object consumes the key, and Release or Handled
        /// clears ActiveObject.
        /// </summary>
        private bool KeyDown_ActiveObject(KeyEventArgs e)
        {
            if (ActiveObject == null)
                return false;

            switch (ActiveObject.Attributes.RespondToKeyDown(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveObject = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A KeyUp event-handler, that may be called to redirect incoming key signals to
        /// the Canvas Clients.
        /// </summary>
        private void Canvas_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Alt or Control while info mode is on closes the markers, leaves the mode
            // and resets the cursor. That key goes nowhere else.
            if (!ModifiersEnabled)
                return;

            if (m_infoModeActive)
            {
                bool altOnly = (ModifierKeys & Keys.Alt) == Keys.Alt;
                bool ctrlOnly = (ModifierKeys & Keys.Control) == Keys.Control;
                if (!altOnly || !ctrlOnly)
                {
                    HideInfoDialogs();
                    m_infoModeActive = false;
                    Instances.CursorServer.ResetCursor(this);
                    return;
                }
            }

            try
            {
                if (KeyUp_Interaction(e)) return;
                if (KeyUp_ActiveWidget(e)) return;
                if (KeyUp_ActiveObject(e)) return;
                // Reached when no receiver took the key. It refreshes the cursor, so releasing
                // Shift or Ctrl removes the wire-preview cursor.
                AssignInteractionPreviewCursor();
            }
            catch (Exception ex)
            {
                Tracing.Assert(new Guid("{B18D9669-F22F-41df-98C1-F2228764747D}"), "An error occured during GH_Canvas::KeyUp()." + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + "Please send a screen shot of this error to:" + Environment.NewLine + "bugs@vendor.example", ex);
            }
        }

        /// <summary>
        /// Unlike the key-down path, Release here ends the interaction and the key is still
        /// reported as taken.
        /// </summary>
        private bool KeyUp_Interaction(KeyEventArgs e)
        {
            if (m_interaction == null)
                return false;

            switch (ActiveInteraction.RespondToKeyUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;
                case GH_ObjectResponse.Release:
                    ActiveInteraction = null;
                    return true;
            }

            return false;
        }

        private bool KeyUp_ActiveWidget(KeyEventArgs e)
        {
            if (ActiveWidget == null)
                return false;

            switch (ActiveWidget.RespondToKeyUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveWidget = null;
                    return true;
            }

            return false;
        }

        private bool KeyUp_ActiveObject(KeyEventArgs e)
        {
            if (ActiveObject == null)
                return false;

            switch (ActiveObject.Attributes.RespondToKeyUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveObject = null;
                    return true;
            }

            return false;
        }


        #endregion
        #region drag drop

        /// <summary>
        /// Exists only while a .gh/.ghx drag is over the canvas or its close animation plays.
        /// Regen_Finalize drops it once it reports it is no longer alive.
        /// </summary>
        internal GH_DragDropPainter m_dragPainter;
        /// <summary>
        /// Stays the same between drags, so a new drag starts with the action picked last time.
        /// </summary>
        internal GH_DragDropFileAction m_dragdrop_action = GH_DragDropFileAction.Open;

        /// <summary>
        /// Decides the drop effect. Dragged text is accepted unless it parses as a non-empty GUID
        /// that the validators refuse. Dragged files are accepted, and any .gh or .ghx among them
        /// starts the overlay. Anything else is refused.
        /// </summary>
        private void Canvas_DragEnter(object sender, DragEventArgs e)
        {
            if (!ModifiersEnabled)
                return;

            // The recent-file tiles slide away so they don't sit under the drop.
            HideMRUPanels();
            Refresh();

            //Drop Text!
            if (e.Data.GetDataPresent(DataFormats.Text) || e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                //Drag-dropping a valid component or parameter guid?
                try
                {
                    // Text that is not a GUID throws here and is still accepted as Copy, because
                    // it can become a panel on drop.
                    var id = new Guid((string)e.Data.GetData(DataFormats.Text));
                    if (id != Guid.Empty && !m_validators.CanAcceptObject(id))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }
                catch (Exception)
                {
                }

                e.Effect = DragDropEffects.Copy;
                return;
            }

            //Drop Files!
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                try
                {
                    var files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    foreach (string file_path in files)
                    {
                        if (Path.GetExtension(file_path).Equals(".gh", StringComparison.OrdinalIgnoreCase) ||
                           Path.GetExtension(file_path).Equals(".ghx", StringComparison.OrdinalIgnoreCase))
                        {
                            //Start the dragdrop curl from here.
                            m_dragPainter = new GH_DragDropPainter(this, m_dragdrop_action);
                            // Starts the overlay in its small state. Canvas_DragOver enlarges it
                            // when the cursor reaches it.
                            m_dragPainter.TweenSmall();
                            Refresh();
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    //Do nothing.
                }

                // Files are accepted even when the overlay could not be created, so other file
                // types can still be dropped.
                e.Effect = DragDropEffects.Copy;
                return;
            }

            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Reverses DragEnter: tiles return and the overlay runs its closing animation.
        /// </summary>
        private void Canvas_DragLeave(object sender, EventArgs e)
        {
            ShowMRUPanels();
            if (m_dragPainter != null)
                m_dragPainter.TweenClose();

            Refresh();
        }

        /// <summary>
        /// Over the overlay it enlarges and works out the action under the cursor. Tooltips change
        /// only when that action differs from the painter's current one, so one hover doesn't pop
        /// the tooltip repeatedly.
        /// </summary>
        private void Canvas_DragOver(object sender, DragEventArgs e)
        {
            if (!ModifiersEnabled)
            {
                if (m_dragPainter != null)
                    m_dragPainter.TweenClose();

                return;
            }

            if (m_dragPainter != null)
            {
                if (m_dragPainter.IsPointOnCurl(PointToClient(Cursor.Position)))
                {
                    m_dragPainter.TweenBig();

                    GH_DragDropFileAction hover = m_dragPainter.ActionFromPoint(PointToClient(Cursor.Position));
                    // A None hover clears the tooltip but keeps m_dragdrop_action, so the painter
                    // goes back to showing the last chosen action.
                    if (hover != m_dragPainter.Action) //To avoid popping the tooltip multiple times.
                    {
                        switch (hover)
                        {
                            case GH_DragDropFileAction.None:
                                GH_Tooltip.Clear();
                                break;
                            case GH_DragDropFileAction.Open:
                                //Inform the painter that we need a reload.
                                m_dragdrop_action = hover;

                                //We make a manual tooltip call, because we do not build the master this tooltip is coming from.
                                GH_Tooltip.AssignTooltipFields("Open Files", "Open the files separately", null, Res_DragDrop.Open_Active_24x24, null);
                                GH_Tooltip.Show(this);
                                break;
                            case GH_DragDropFileAction.Examine:
                                //Inform the painter that we need a reload.
                                m_dragdrop_action = hover;

                                //We make a manual tooltip call, because we do not build the master this tooltip is coming from.
                                GH_Tooltip.AssignTooltipFields("Examine Files", "Examine the contents of the files with FileViewer.exe", null, Res_DragDrop.Examine_Active_24x24, null);
                                GH_Tooltip.Show(this);
                                break;
                            case GH_DragDropFileAction.Insert:
                                //Inform the painter that we need a reload.
                                m_dragdrop_action = hover;

                                //We make a manual tooltip call, because we do not build the master this tooltip is coming from.
                                GH_Tooltip.AssignTooltipFields("Insert Files", "Insert the files into the current document as loose components.", null, Res_DragDrop.Insert_Active_24x24, null);
                                GH_Tooltip.Show(this);
                                break;
                            case GH_DragDropFileAction.Group:
                                //Inform the painter that we need a reload.
                                m_dragdrop_action = hover;

                                //We make a manual tooltip call, because we do not build the master this tooltip is coming from.
                                GH_Tooltip.AssignTooltipFields("Group Files", "Insert the files into the current document as individual groups.", null, Res_DragDrop.Group_Active_24x24, null);
                                GH_Tooltip.Show(this);
                                break;
                            case GH_DragDropFileAction.Cluster:
                                //Inform the painter that we need a reload.
                                m_dragdrop_action = hover;

                                //We make a manual tooltip call, because we do not build the master this tooltip is coming from.
                                GH_Tooltip.AssignTooltipFields("Cluster Files", "Insert the files into the current document as individual clusters.", null, Res_DragDrop.Cluster_Active_24x24, null);
                                GH_Tooltip.Show(this);
                                break;
                        }

                        m_dragPainter.Action = m_dragdrop_action;
                    }
                }
                else
                {
                    // Off the overlay it shrinks back and the tooltip is cleared, while the chosen
                    // action is kept.
                    m_dragPainter.TweenSmall();
                    GH_Tooltip.Clear();
                }

                Refresh();
            }
        }

        /// <summary>
        /// Tries, in order: text as an object ID or panel, then for a single file an icon override,
        /// a file-drop target object and an image or reader component, then batch file handling. If
        /// nothing claims the drop, a message box appears.
        /// </summary>
        private void Canvas_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The drag tooltip is cleared before anything else, including when modifiers are
                // disabled.
                GH_Tooltip.Clear();

                if (!ModifiersEnabled)
                    return;

                //Was text dropped here?
                if (e.Data.GetDataPresent(DataFormats.Text) || e.Data.GetDataPresent(DataFormats.UnicodeText))
                {
                    if (Canvas_DragDrop_Text(e)) return;
                }

                //Was a file dropped here?
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // The overlay stops drawing at once, so it does not cover dialogs or documents
                    // opened by the drop.
                    if (m_dragPainter != null)
                        m_dragPainter.DrawOverlay = false;

                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                    // The single-file handlers run only when exactly one file was dropped. Several
                    // images, for example, skip them and go straight to batch handling.
                    if (files.Length == 1)
                    {
                        if (Canvas_DragDrop_IconOverride(files[0])) return;
                        if (Canvas_DragDrop_FileDropTarget(files[0])) return;
                        if (Canvas_DragDrop_SpecialDropTarget(files[0])) return;
                    }

                    if (Canvas_DragDrop_Files(files)) return;
                }

                MessageBox.Show("I have no idea what you want me to do.", "Drag+Drop confusion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // In finally, so the overlay closes even after an early return or an exception.
                if (m_dragPainter != null)
                    m_dragPainter.TweenClose();
            }
        }

        /// <summary>
        /// A GUID is first turned into that object at the drop point. If that does not happen, the
        /// same text goes into a panel. Returns false only when both attempts throw.
        /// </summary>
        private bool Canvas_DragDrop_Text(DragEventArgs e)
        {
            try
            {
                string id_str = (string)e.Data.GetData(DataFormats.Text);
                var id = new Guid(id_str);

                var screen = new Point(e.X, e.Y);
                var at = (PointF)PointToClient(screen);
                var canvas = Viewport.UnprojectPoint(at);
                // A validator refusal counts as handled: nothing is created and the panel fallback
                // is skipped.
                if (!m_validators.CanCreateObject(id, canvas))
                    return true;

                // A false result, for example an ID the component server cannot emit, falls
                // through to the panel fallback.
                if (InstantiateNewObject(id, canvas, true))
                {
                    Refresh();
                    return true;
                }
            }
            catch (Exception)
            {
                //Do nothing.
            }

            try
            {
                string txt = (string)e.Data.GetData(DataFormats.Text);

                var panel = new GH_Panel();
                panel.CreateAttributes();
                panel.SetUserText(txt);

                var screen = new Point(e.X, e.Y);
                var at = (PointF)PointToClient(screen);
                var canvas = Viewport.UnprojectPoint(at);

                // The text is passed as init code to a new panel placed at the drop point. The
                // method returns true whatever InstantiateNewObject reports.
                InstantiateNewObject(GH_Panel.PanelID, txt, canvas, false);
                Refresh();
                return true;
            }
            catch (Exception)
            {
                //Do nothing.
            }

            return false;
        }

        /// <summary>
        /// Replaces the icon of the object under the cursor with a dropped 24 x 24 image. A
        /// different size, empty space under the cursor or an object that is not a
        /// GH_DocumentObject return false, so the later handlers can still treat the file as an
        /// image.
        /// </summary>
        private bool Canvas_DragDrop_IconOverride(string file_path)
        {
            if (!IsDocument) return false;

            switch (Path.GetExtension(file_path.ToUpperInvariant()))
            {
                case ".PNG":
                case ".BMP":
                case ".JPG":
                case ".JPEG":
                case ".GIF":
                case ".TIF":
                case ".TIFF":
                case ".EXIF":

                    var pt = Viewport.UnprojectPoint((PointF)PointToClient(Cursor.Position));
                    // A tolerance of 0 means the cursor must be inside the object.
                    var obj = Document.FindObject(pt, 0.0f);
                    if (obj == null) return false;
                    if (!(obj is GH_DocumentObject)) return false;
                    var iobj = (GH_DocumentObject)obj;

                    try
                    {
                        var img0 = new Bitmap(file_path);
                        if (img0.Width != 24) return false;
                        if (img0.Height != 24) return false;

                        // Copies the image into a 32-bit ARGB 24 x 24 bitmap with
                        // nearest-neighbour sampling, so the pixels are reproduced unchanged.
                        var img1 = new Bitmap(24, 24, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        var gcc = System.Drawing.Graphics.FromImage(img1);
                        gcc.InterpolationMode = InterpolationMode.NearestNeighbor;
                        gcc.DrawImage(img0, 0, 0, 24, 24);
                        img0.Dispose();

                        // The undo record is pushed before the icon changes, so the action can
                        // capture the state before the change.
                        Document.UndoServer.PushUndoRecord("Icon Override", new GH_IconOverrideAction(iobj));
                        iobj.SetIconOverride(img1);
                        Refresh();

                        return true;
                    }
                    catch (Exception)
                    {
                        //Do nothing.
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Offers the file to the object under the cursor if it implements IGH_FileDropTarget and
        /// accepts the file. The object's HandleDrop result decides whether the drop counts as
        /// handled.
        /// </summary>
        private bool Canvas_DragDrop_FileDropTarget(string file_path)
        {
            var doc = Document;
            if (doc == null) return false;

            var pt = Viewport.UnprojectPoint((PointF)PointToClient(Cursor.Position));
            var att = doc.FindAttribute(pt, false);
            if (att == null) return false;

            var obj = att.DocObject;
            if (obj is IGH_FileDropTarget)
            {
                var target = (IGH_FileDropTarget)obj;
                if (target.AcceptableFile(file_path))
                    return target.HandleDrop(file_path, pt);
            }

            return false;
        }

        /// <summary>
        /// Creates a component at the cursor for a dropped image or for a file type the reader
        /// component accepts. Returns false when the file is neither, or when anything throws.
        /// </summary>
        private bool Canvas_DragDrop_SpecialDropTarget(string file_path)
        {
            try
            {
                var default_location = (PointF)PointToClient(Cursor.Position);
                var canvas_location = m_viewport.UnprojectPoint(default_location);

                string ext = Path.GetExtension(file_path);
                // The image check compares extensions case-insensitively and covers bmp, png, gif,
                // jpg and jpeg only, a smaller set than the icon override accepts.
                if (ext.Equals(".bmp", StringComparison.OrdinalIgnoreCase) ||
                   ext.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                   ext.Equals(".gif", StringComparison.OrdinalIgnoreCase) ||
                   ext.Equals(".jpg", StringComparison.OrdinalIgnoreCase) ||
                   ext.Equals(".jpeg", StringComparison.OrdinalIgnoreCase))
                {
                    //Dropping image.
                    GH_ImageSampler bmp_sampler = null;

                    try
                    {
                        bmp_sampler = new GH_ImageSampler(file_path);
                    }
                    catch (Exception)
                    {
                        // A load failure is reported and still counts as handled, so the confusion
                        // message is not shown as well.
                        MessageBox.Show("Image could not be loaded. Are you certain it is not corrupt?", "Image loading error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return true;
                    }

                    // The object overload does not consult the validators. ExpireSolution(true)
                    // makes the new component compute right away.
                    InstantiateNewObject(bmp_sampler, null, canvas_location, false);
                    bmp_sampler.ExpireSolution(true);
                    return true;
                }

                if (GH_ReadFileComponent.IsAcceptableFileFormat(file_path))
                {
                    var reader = new GH_ReadFileComponent(file_path);
                    InstantiateNewObject(reader, null, canvas_location, false);
                    reader.ExpireSolution(true);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Sorts the files by extension, then handles each group. Returns true if any recognised
        /// group was non-empty, even when every file in it failed, and false for unknown extensions
        /// only or on an exception.
        /// </summary>
        private bool Canvas_DragDrop_Files(string[] files)
        {
            try
            {
                var assemblies = new List<string>();
                var python_scripts = new List<string>();
                var definitions = new List<string>();
                var clusters = new List<string>();

                // Extensions are upper-cased first, so ".Gh" and ".gh" match the same case.
                foreach (string filepath in files)
                {
                    string ext = Path.GetExtension(filepath).ToUpperInvariant();
                    switch (ext)
                    {
                        case ".GH":
                        case ".GHX":
                            definitions.Add(filepath);
                            break;
                        case ".GHPY":
                            python_scripts.Add(filepath);
                            break;
                        case ".GHCLUSTER":
                            clusters.Add(filepath);
                            break;
                        case ".GHA":
                        case ".GHUSER":
                            assemblies.Add(filepath);
                            break;

                    }
                }

                //Process Grasshopper assemblies.
                bool result = false;
                if (assemblies.Count > 0)
                {
                    result = true;
                    //We have packages.
                    foreach (string filepath in assemblies)
                    {
                        // Each library file is copied into the component folders and loaded
                        // immediately. A null destination means the copy failed, and that file is
                        // skipped.
                        string dest = GH_ComponentServer.CopyFileToAppropriateFolder(filepath, true);
                        if (dest == null) continue;

                        var efile = new GH_ExternalFile(dest);
                        Instances.ComponentServer.LoadExternalFile(efile);
                    }

                    if (Instances.DocumentEditor != null)
                    {
                        // The ribbon is rebuilt once after all libraries load, so new components
                        // appear without a restart.
                        Instances.DocumentEditor.Ribbon.PopulateRibbon();
                    }
                }
                // Script files are only copied into the component folders; nothing is loaded here.
                if (python_scripts.Count > 0)
                {
                    result = true;
                    foreach (string filepath in python_scripts)
                    {
                        string dest = GH_ComponentServer.CopyFileToAppropriateFolder(filepath, true);
                    }
                }

                //Next, process Grasshopper documents.
                if (definitions.Count > 0)
                {
                    result = true;
                    // Definition files follow the action chosen on the overlay, either by hover or
                    // by key.
                    switch (m_dragdrop_action)
                    {
                        case GH_DragDropFileAction.Open:
                            Canvas_DragDrop_OpenFiles(definitions);
                            break;
                        case GH_DragDropFileAction.Examine:
                            Canvas_DragDrop_ExamineFiles(definitions);
                            break;
                        case GH_DragDropFileAction.Insert:
                            Canvas_DragDrop_InsertFiles(definitions);
                            break;
                        case GH_DragDropFileAction.Group:
                            Canvas_DragDrop_InsertFilesAsGroups(definitions);
                            break;
                        case GH_DragDropFileAction.Cluster:
                            Canvas_DragDrop_InsertFilesAsClusters(definitions);
                            break;
                    }
                }

                //Finally process Grasshopper clusters.
                if (clusters.Count > 0)
                {
                    // Cluster files are always inserted as cluster objects, independent of the
                    // drag action.
                    Canvas_DragDrop_InsertClusters(clusters);
                    result = true;
                }

                return result;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Opens each file as its own document and adds it to the server. The first one opened
        /// becomes the shown document; files that fail to open are skipped silently.
        /// </summary>
        private void Canvas_DragDrop_OpenFiles(IEnumerable<string> filepaths)
        {
            if (filepaths == null) return;

            bool first = true;
            foreach (string filename in filepaths)
            {
                try
                {
                    var io = new GH_DocumentIO();
                    if (!io.Open(filename)) continue;

                    Instances.DocumentServer.AddDocument(io.Document);
                    if (first)
                    {
                        Document = io.Document;
                        first = false;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Solves the shown document once after all files are processed.
            Document.NewSolution(true);
        }

        /// <summary>
        /// Launches the external viewer once per file, quoting each path so spaces survive. If the
        /// viewer is missing, a warning is shown and nothing starts.
        /// </summary>
        private void Canvas_DragDrop_ExamineFiles(IEnumerable<string> filepaths)
        {
            string path = Folders.FileViewerApplication;
            if (!File.Exists(path))
            {
                System.Windows.Forms.MessageBox.Show(
                        "We're terribly sorry but Grasshopper" + Environment.NewLine + "cannot find the viewer application." + Environment.NewLine + Environment.NewLine + "It should have been here:" + Environment.NewLine + path,
                        "Viewer missing",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            foreach (string file in filepaths)
            {
                try
                {
                    System.Diagnostics.Process.Start(path, string.Format("\"{0}\"", file));
                }
                catch (Exception)
                {
                    //Do nothing.
                }
            }
        }

        /// <summary>
        /// Merges every file into a scratch document centred on the drop point, then moves
        /// everything into the shown document as one undoable step. Files that fail to open are
        /// skipped.
        /// </summary>
        private void Canvas_DragDrop_InsertFiles(IEnumerable<string> filepaths)
        {
            if (filepaths == null) return;

            // The drop position is read from the live cursor, converted to client pixels, then to
            // canvas coordinates.
            var screen = new Point(Cursor.Position.X, Cursor.Position.Y);
            var dropped = (PointF)PointToClient(screen);
            var canvas = Viewport.UnprojectPoint(dropped);

            var DropTarget = new GH_Document(RhinoDoc.ActiveDoc);
            foreach (string filepath in filepaths)
            {
                try
                {
                    var io = new GH_DocumentIO();
                    if (!io.Open(filepath)) continue;

                    //Translate document.
                    io.Document.MutateAllIds();
                    // Regenerating every ID before this lets a file be inserted twice, or into the
                    // document it came from, without ID collisions.
                    var extents = io.Document.BoundingBox(false);
                    // Each file is moved so its bounding-box centre lands on the drop point. A
                    // file spanning (0, 0)-(200, 100) dropped at (500, 300) is shifted by (400,
                    // 250).
                    var center = new PointF((extents.Left + extents.Right) * 0.5f, (extents.Top + extents.Bottom) * 0.5f);
                    var delta = new SizeF(canvas.X - center.X, canvas.Y - center.Y);

                    io.Document.TranslateObjects(GH_Convert.ToSize(delta), false);
                    // Files are first merged into a scratch document, so the final merge, the undo
                    // record and the solution happen once.
                    DropTarget.MergeDocument(io.Document);
                }
                catch (Exception)
                {
                }
            }

            // If nothing could be read, the method returns without creating a document.
            if (DropTarget.ObjectCount == 0) return;

            // The scratch document is expired before merging so every object arrives in a clean
            // state.
            DropTarget.ExpireSolution(); //Ensure all objects are cast correctly.
            // Dropping onto an empty canvas first creates and shows a new document to receive the
            // objects.
            if (!IsDocument)
                Document = Instances.DocumentServer.AddNewDocument(); //Empty canvas fix.

            // The undo record lists the scratch objects before they move, so one undo removes the
            // whole insert.
            Document.UndoUtil.RecordAddObjectEvent("Insert Files", DropTarget.Objects);
            Document.MergeDocument(DropTarget);
            Document.NewSolution(false);
        }

        /// <summary>
        /// Works like Canvas_DragDrop_InsertFiles, but wraps each file's contents in its own group
        /// and skips files with no objects.
        /// </summary>
        private void Canvas_DragDrop_InsertFilesAsGroups(IEnumerable<string> filepaths)
        {
            if (filepaths == null) return;

            var screen = new Point(Cursor.Position.X, Cursor.Position.Y);
            var dropped = (PointF)PointToClient(screen);
            var canvas = Viewport.UnprojectPoint(dropped);

            var dropTarget = new GH_Document(RhinoDoc.ActiveDoc);
            // An unseeded Random, so group colours differ on each drop.
            var rand = new Random();
            foreach (string filepath in filepaths)
            {
                try
                {
                    var io = new GH_DocumentIO();
                    if (!io.Open(filepath)) continue;
                    if (io.Document.ObjectCount == 0) continue;

                    //Translate document.
                    io.Document.MutateAllIds();
                    var extents = io.Document.BoundingBox(false);
                    var center = new PointF((extents.Left + extents.Right) * 0.5f, (extents.Top + extents.Bottom) * 0.5f);
                    var delta = new SizeF(canvas.X - center.X, canvas.Y - center.Y);
                    io.Document.TranslateObjects(GH_Convert.ToSize(delta), false);

                    //Add group around it.
                    var group = new GH_Group();
                    group.NickName = Path.GetFileNameWithoutExtension(filepath);
                    // Alpha 120 with random RGB. Next(255) gives 0 to 254 for each channel.
                    group.Colour = Color.FromArgb(120, rand.Next(255), rand.Next(255), rand.Next(255));
                    foreach (IGH_DocumentObject obj in io.Document.Objects)
                        group.AddObject(obj.InstanceGuid);
                    // The group is added to the file's document after its members are listed, so
                    // the merge carries it along.
                    io.Document.AddObject(group, false, 0);

                    //Merge
                    dropTarget.MergeDocument(io.Document);
                }
                catch (Exception)
                {
                }
            }

            if (dropTarget.ObjectCount == 0) return;

            dropTarget.ExpireSolution(); //Ensure all objects are cast correctly.
            if (!IsDocument)
                Document = Instances.DocumentServer.AddNewDocument(); //Empty canvas fix.

            Document.UndoUtil.RecordAddObjectEvent("Insert Groups", dropTarget.Objects);
            Document.MergeDocument(dropTarget);
            Document.NewSolution(false);
        }

        /// <summary>
        /// Builds a cluster object from each file at the drop point. Only clusters the document
        /// accepted are recorded for undo.
        /// </summary>
        private void Canvas_DragDrop_InsertFilesAsClusters(IEnumerable<string> filepaths)
        {
            if (filepaths == null) return;

            var screen = new Point(Cursor.Position.X, Cursor.Position.Y);
            var dropped = (PointF)PointToClient(screen);
            var canvas = Viewport.UnprojectPoint(dropped);
            // Every cluster is anchored at the same converted drop point, so several files land on
            // top of each other.
            var drop = GH_Convert.ToPoint(canvas);
            if (Document == null)
                Document = Instances.DocumentServer.AddNewDocument(); //Empty canvas fix.

            var added = new List<IGH_DocumentObject>();
            foreach (string filepath in filepaths)
            {
                try
                {
                    var cluster = new GH_Cluster();
                    cluster.CreateFromFilePath(filepath, drop);
                    if (Document.AddObject(cluster, false, int.MaxValue))
                        added.Add(cluster);
                }
                catch (Exception)
                {
                }
            }

            Document.UndoUtil.RecordAddObjectEvent("Insert Clusters", added);
            Document.NewSolution(false);
        }

        /// <summary>
        /// Same as the previous method, except each cluster is recorded for undo whether or not
        /// AddObject accepted it.
        /// </summary>
        private void Canvas_DragDrop_InsertClusters(IEnumerable<string> filepaths)
        {
            if (filepaths == null) return;

            var screen = new Point(Cursor.Position.X, Cursor.Position.Y);
            var dropped = (PointF)PointToClient(screen);
            var canvas = Viewport.UnprojectPoint(dropped);
            if (!IsDocument)
                Document = Instances.DocumentServer.AddNewDocument(); //Empty canvas fix.

            var added = new List<IGH_DocumentObject>();
            foreach (string filepath in filepaths)
            {
                try
                {
                    var cluster = new GH_Cluster();
                    cluster.CreateFromFilePath(filepath, GH_Convert.ToPoint(canvas));
                    Document.AddObject(cluster, false, int.MaxValue);
                    added.Add(cluster);
                }
                catch (Exception)
                {
                }
            }

            Document.UndoUtil.RecordAddObjectEvent("Insert Clusters", added);
            Document.NewSolution(false);
        }



        #endregion

        #region voronoi warning
        /// <summary>
        /// Turned off by default. VoronoiOverdoseWarning does nothing while it is false.
        /// </summary>
        public static bool DisplayVoronoiWarning { get; set; } = false;
        #endregion

        #region mouse interaction

        /// <summary>
        /// Trackpad gestures pan the view by their scroll deltas, and a plain wheel zooms. Holding
        /// exactly Alt forces zooming even for trackpad gestures.
        /// </summary>
        private void Canvas_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                bool zoomIfNotMouseZoomOnly = true;

                // in OSX, 2 finger scroll in horizontal or vertical is considered mouse scroll.
                if (ModifierKeys != Keys.Alt)
                {
                    // That is what DirectionInvertedFromDevice really means, whether scrolling is in opposite direction
                    NSEvent evt = NSApplication.SharedApplication.CurrentEvent;
                    // A non-None phase or momentum phase marks a gesture scroll rather than a
                    // wheel notch.
                    if ((evt.MomentumPhase != NSEventPhase.None) || (evt.Phase != NSEventPhase.None))
                    {
                        double x = evt.ScrollingDeltaX;
                        double y = evt.ScrollingDeltaY;
                        // Deltas are negated unless the device reports an inverted direction, so
                        // content follows the fingers. The int cast truncates, so a delta of 2.7
                        // pans 2 units.
                        if (!evt.IsDirectionInvertedFromDevice)
                        {
                            x = -x;
                            y = -y;
                        }
                        var pt = Viewport.Target;
                        pt.X += (int)x;
                        pt.Y += (int)y;
                        Viewport.Target = pt;
                        zoomIfNotMouseZoomOnly = false;
                    }
                }

                // DollyZoom receives the mouse event wrapped with the viewport.
                if (zoomIfNotMouseZoomOnly)
                {
                    var ce = new GH_CanvasMouseEvent(Viewport, e);
                    Viewport.DollyZoom(ce);
                }
                // Document properties and listeners are updated before the synchronous repaint.
                OnViewportChanged();
                Refresh();
            }
            catch (Exception ex)
            {
                Tracing.Assert(new Guid("{2B0FB0EC-4EAF-4936-B8AA-D240EA2817F5}"), "An error occured during GH_Canvas::MouseWheel()." + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + "Please send a screen shot of this error to:" + Environment.NewLine + "bugs@vendor.example", ex);
            }
        }

        private void GH_Canvas_MouseEnter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The tiles return and any hover highlight is cleared, so nothing stays lit after the
        /// cursor leaves.
        /// </summary>
        private void GH_Canvas_MouseLeave(object sender, EventArgs e)
        {
            ShowMRUPanels();
            MouseLeaveMRUPanels();
        }

        public bool InstantiateNewObject(Guid id, PointF at, bool update)
        {
            return InstantiateNewObject(id, null, at, update);
        }

        /// <summary>
        /// The GUID overloads check the validators before asking the component server for the
        /// object. A refused or unknown ID returns false without creating anything.
        /// </summary>
        public bool InstantiateNewObject(Guid id, string init_code, PointF at, bool update)
        {
            if (!m_validators.CanCreateObject(id, at)) return false;
            return InstantiateNewObject(Instances.ComponentServer.EmitObject(id), init_code, at, update);
        }

        /// <summary>
        /// Does not consult the validators, so callers that build the object themselves must check
        /// first if they need to. Returns true only when the object was placed and recorded for
        /// undo.
        /// </summary>
        internal bool InstantiateNewObject(IGH_DocumentObject obj, string init_code, PointF at, bool update)
        {
            if (!ModifiersEnabled) return false;

            try
            {
                if (obj == null) return false;
                // Attributes are created on demand so layout and positioning below can run.
                if (obj.Attributes == null) obj.CreateAttributes();

                //Special voronoi dialog! :)
                VoronoiOverdoseWarning(obj.ComponentGuid);

                // With full names on, every object in the attribute tree gets its Name as
                // NickName, including child parameters.
                if (CentralSettings.CanvasFullNames)
                {
                    var atts = new List<IGH_Attributes>();
                    obj.Attributes.AppendToAttributeTree(atts);
                    foreach (var att in atts)
                        att.DocObject.NickName = att.DocObject.Name;
                }

                //Apply initcode to IGH_InitCodeAware objects.
                try
                {
                    // Init code is applied only to objects that implement IGH_InitCodeAware.
                    // Failures are ignored and the object is placed anyway.
                    if (!string.IsNullOrEmpty(init_code))
                    {
                        if (obj is IGH_InitCodeAware)
                        {
                            var init = (IGH_InitCodeAware)obj;
                            init.SetInitCode(init_code);
                        }
                    }
                }
                catch (Exception)
                {
                    //Do nothing.
                }


                //Set to default location, calculate bounds and position new object such that it's visually centered
                //on the mouse pointer.
                obj.Attributes.Pivot = new PointF(0, 0);
                // Layout runs at the origin only to measure the bounds.
                obj.Attributes.ExpireLayout();
                obj.Attributes.PerformLayout();
                var extents = obj.Attributes.Bounds;

                // Shifts the pivot so the bounds' centre lands on 'at'. Bounds from -20 to 80 in X
                // and 0 to 40 in Y, placed at (300, 200), give a shift of (270, 180).
                var dx = at.X - 0.5f * (extents.Left + extents.Right);
                var dy = at.Y - 0.5f * (extents.Top + extents.Bottom);
                obj.Attributes.Pivot += new SizeF(dx, dy);
                // The layout is expired again after moving, so the next layout uses the new pivot.
                obj.Attributes.ExpireLayout();

                //Extend Markov Chain history.
                Instances.MarkovChain.ExtendHistory(obj.ComponentGuid);
                // Recording this object first lets the suggestions react to it immediately.
                ReevaluateMarkovSuggestions();


                //Update canvas
                if (IsDocument)
                {
                    // The autosave runs before the add, so the saved copy is the state before this
                    // object.
                    Document.AutoSave(GH_AutoSaveTrigger.object_added);
                    Document.AddObject(obj, false, int.MaxValue); 
                }
                else
                {
                    // With no document, a new one takes the current view first. The Document
                    // setter restores the view from those properties, so the canvas does not jump.
                    GH_Document doc = Instances.DocumentServer.AddNewDocument();
                    doc.Properties.ViewTarget = Viewport.Target;
                    doc.Properties.ZoomFactor = Viewport.Zoom;
                    Document = doc;
                    doc.AddObject(obj, false, int.MaxValue);
                }

                //Record undo
                Document.UndoUtil.RecordAddObjectEvent("Add " + obj.Name, obj);

                // Adding does not solve by itself; callers pass update to solve immediately.
                // Dropped text does, while image and reader components call ExpireSolution
                // themselves.
                if (update)
                    Document.NewSolution(false);

                return true;
            }
            catch (Exception ex)
            {
                Tracing.Assert(new Guid("{D2593BEF-1047-4605-865F-90B9A3D7AB05}"), "An error occured during GH_Canvas::InstantiateNewObject()." + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + "Please send a screen shot of this error to:" + Environment.NewLine + "bugs@vendor.example", ex);
            }
            return false;
        }
        #endregion

        #region validators

        /// <summary>
        /// Exposes the whole collection as one validator. Every Can* check in this class goes
        /// through it.
        /// </summary>
        public IGH_CanvasValidator Validator { get { return m_validators; } }

        public void AddValidator(IGH_CanvasValidator validator)
        {
            m_validators.AddValidator(validator);
        }

        public void RemoveValidator(IGH_CanvasValidator validator)
        {
            m_validators.RemoveValidator(validator);
        }

        private readonly GH_CanvasValidatorCollection m_validators = new GH_CanvasValidatorCollection();
        #endregion

        #region easter egg

        /// <summary>
        /// Counts, in the settings store, how often one of four listed component IDs is created.
        /// The warning dialog opens on the 10th, 25th, 50th, 100th, 200th, 500th and 1000th
        /// creation.
        /// </summary>
        private void VoronoiOverdoseWarning(Guid id)
        {
            if (DisplayVoronoiWarning == false) return;
            // The ID list is built on first use and reused afterwards.
            if (static_VoronoiOverdoseWarning_voronoi == null)
            {
                static_VoronoiOverdoseWarning_voronoi = new List<Guid>();
                static_VoronoiOverdoseWarning_voronoi.Add(new Guid("{7B181BE1-30E7-4a97-915A-1B461741AEF8}"));
                static_VoronoiOverdoseWarning_voronoi.Add(new Guid("{BA9BB57A-61CF-4207-A1C4-994E371BA4F9}"));
                static_VoronoiOverdoseWarning_voronoi.Add(new Guid("{9D4854FE-70DB-4863-967B-4120D0B6D2E4}"));
                static_VoronoiOverdoseWarning_voronoi.Add(new Guid("{A4011BE0-1C91-45BD-8280-17DD3A9F46F1}"));
            }
            if (!static_VoronoiOverdoseWarning_voronoi.Contains(id)) return;

            // The count persists in the settings, so it carries over between sessions.
            int current = Instances.Settings.GetValue("VoronoiCount", 0) + 1;
            Instances.Settings.SetValue("VoronoiCount", current);

            switch (current)
            {
                case 10:
                case 25:
                case 50:
                case 100:
                case 200:
                case 500:
                case 1000:
                    //Trigger voronoi overdose warning.
                    GH_VoronoiWarningForm warning = new GH_VoronoiWarningForm();
                    GH_WindowsFormUtil.CenterFormOnCursor(warning, true);
                    warning.ShowDialog(FindForm());
                    break;
            }
        }

        private List<Guid> static_VoronoiOverdoseWarning_voronoi = null;
        #endregion
        #region auto pan
        /// <summary>
        /// At most one auto-panner exists. Repeated starts keep the existing one.
        /// </summary>
        public void StartAutoPan()
        {
            if (m_autopanner != null)
                return;

            m_autopanner = new GH_AutoPan(this);
            m_autopanner.Enabled = true;
        }

        /// <summary>
        /// Disables the auto-panner and drops it. A later start creates a fresh one.
        /// </summary>
        public void StopAutoPan()
        {
            if (m_autopanner == null)
                return;

            m_autopanner.Enabled = false;
            m_autopanner = null;
        }

        private GH_AutoPan m_autopanner;
        #endregion

        #region Widget

        /// <summary>
        /// Returns the index of the topmost visible widget containing the point, or -1. Widgets get
        /// both the control point and its canvas equivalent, and the list is walked in reverse to
        /// match paint order.
        /// </summary>
        private int IsPointOnWidget(Point pt)
        {
            var wt = Viewport.UnprojectPoint(pt);
            for (int i = m_widgets.Count - 1; i >= 0; i += -1)
            {
                if (!m_widgets[i].Visible)
                    continue;

                if (m_widgets[i].Contains(pt, wt)) 
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Picks a cursor from the grip near the pointer and the held modifiers. Exactly Alt, no
        /// grip, or no document gives the default cursor.
        /// </summary>
        private void AssignInteractionPreviewCursor()
        {
            string cursorName = null;

            //Info display keeps the default cursor.
            if (ModifierKeys != Keys.Alt)
            {
                var doc = Document;
                if (doc != null)
                {
                    Point c = PointToClient(Cursor.Position);
                    var cc = (PointF)c;
                    cc = Viewport.UnprojectPoint(cc);

                    // Looks for a parameter grip within 12 units of the pointer.
                    var att = doc.FindAttributeByGrip(cc, true, 12);
                    if (att != null)
                    {
                        //Ensure we have both Ctrl and Shift keys correctly pressed.
                        if (ModifierKeys == Keys.None)
                            cursorName = "GH_NewWire";
                        else if (ModifierKeys == Keys.Shift)
                            cursorName = "GH_AddWire";
                        else if (ModifierKeys == Keys.Control)
                            cursorName = "GH_RemoveWire";
                        else if (ModifierKeys == (Keys.Control | Keys.Shift) && (att.DocObject is IGH_Param))
                        {
                            var par = (IGH_Param)att.DocObject;
                            if (IsPointNearInput(cc, att))
                            {
                                //Near the input
                                if (par.SourceCount > 0)
                                    cursorName = "GH_Rewire";
                            }
                            else
                            {
                                //Near the output.
                                if (par.Recipients.Count > 0)
                                    cursorName = "GH_Rewire";
                            }
                        }
                    }
                }
            }

            // Cursor names are resolved by the cursor server. No name restores the standard arrow.
            if (cursorName == null)
                Cursor = Cursors.Default;
            else
                Instances.CursorServer.AttachCursor(this, cursorName);
        }

        /// <summary>
        /// Decides which grip of a parameter the point is nearer, using squared distances. A
        /// parameter with only an output grip returns false, and one with only an input grip
        /// returns true.
        /// </summary>
        internal static bool IsPointNearInput(PointF pt, IGH_Attributes atts)
        {
            if (!atts.HasInputGrip) return false;
            if (!atts.HasOutputGrip) return true;

            // With pt (10, 0), input (0, 0) and output (30, 0), the squared distances are 100 and
            // 400, so the point counts as near the input.
            double input_dist = Math.Pow(pt.X - atts.InputGrip.X, 2.0) + Math.Pow(pt.Y - atts.InputGrip.Y, 2.0);
            double output_dist = Math.Pow(pt.X - atts.OutputGrip.X, 2.0) + Math.Pow(pt.Y - atts.OutputGrip.Y, 2.0);

            return input_dist < output_dist;
        }




        #endregion

        #region cursor abort icon

        /// <summary>
        /// Static bitmaps shared by all canvases. Regen_DrawWidgets draws them, and their pixels
        /// serve as hit masks.
        /// </summary>
        private static Bitmap s_abort_icon = Res_GUI.Doc_Aborted_48x48;
        private static Bitmap s_cluster_icon = Res_GUI.OpenCluster_Empty_63x56;
        private Rectangle m_abortRegion = Rectangle.Empty;
        private Rectangle m_clusterRegion = Rectangle.Empty;
        /// <summary>
        /// A hit counts only where the icon pixel has an alpha above 30, so clicks on transparent
        /// corners pass through. An empty region means no icon was drawn in the last Control-mode
        /// paint.
        /// </summary>
        private bool IsCursorOnAbortIcon()
        {
            if (m_abortRegion.Width == 0 || m_abortRegion.Height == 0)
                return false;

            Point client = PointToClient(Cursor.Position);
            if (m_abortRegion.Contains(client))
            {
                // The client point is made relative to the icon and clamped into the bitmap, so
                // GetPixel stays in range.
                int ix = client.X - m_abortRegion.X;
                int iy = client.Y - m_abortRegion.Y;
                ix = Math.Max(ix, 0);
                ix = Math.Min(ix, s_abort_icon.Width - 1);
                iy = Math.Max(iy, 0);
                iy = Math.Min(iy, s_abort_icon.Height - 1);

                return s_abort_icon.GetPixel(ix, iy).A > 30;
            }

            return false;
        }

        /// <summary>
        /// Check if the cursor is touching the cluster icon.
        /// </summary>
        private bool IsCursorOnClusterIcon()
        {
            if (m_clusterRegion.Width == 0 || m_clusterRegion.Height == 0)
                return false;

            Point client = PointToClient(Cursor.Position);
            if (m_clusterRegion.Contains(client))
            {
                int ix = client.X - m_clusterRegion.X;
                int iy = client.Y - m_clusterRegion.Y;
                ix = Math.Max(ix, 0);
                ix = Math.Min(ix, s_cluster_icon.Width - 1);
                iy = Math.Max(iy, 0);
                iy = Math.Min(iy, s_cluster_icon.Height - 1);

                // The cluster icon uses a stricter threshold of 200, so only nearly opaque pixels
                // count.
                return s_cluster_icon.GetPixel(ix, iy).A > 200;
            }

            return false;
        }
        #endregion

        #region interaction methods
        /// <summary>
        /// Priority order: recent-file tiles, abort icon, cluster icon, info mode, middle-button
        /// radial menu, the document-object event, then the input chain and finally the default
        /// behaviour. Exceptions are swallowed here.
        /// </summary>
        private void GH_Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            // Stale interactions are cleared first, so a dead interaction cannot take this click.
            SynchInteractionState();
            if (!ClientRectangle.Contains(e.Location)) return;
            // Takes keyboard focus, so keys after a click reach this canvas.
            Select();

            try
            {
                //Check for any MRU bitmaps.
                if (e.Button == MouseButtons.Left)
                    if (MouseDownMRUPanels(e.Location))
                        return;

                //Check if the click was made on the cluster or abort icon.
                if (IsCursorOnAbortIcon())
                    return;

                // A click on the cluster icon opens its menu and is not processed further.
                if (IsCursorOnClusterIcon())
                {
                    // Show cluster button context menu.
                    GH_CanvasMenuStrip context = new GH_CanvasMenuStrip();
                    ToolStripMenuItem btn1 = Grasshopper.Kernel.GH_DocumentObject.Menu_AppendItem(context, "Save && Close", MenuSaveClusterReturnToParentClicked, Res_MainMenu.Save_20x20);
                    ToolStripMenuItem btn2 = Grasshopper.Kernel.GH_DocumentObject.Menu_AppendItem(context, "Discard && Close", MenuDiscardClusterReturnToParentClicked, Res_MainMenu.DiscardCluster_20x20);
                    ToolStripMenuItem btn3 = Grasshopper.Kernel.GH_DocumentObject.Menu_AppendItem(context, "Return To Parent", MenuClusterReturnToParentClicked, Res_MainMenu.Undo_20x20);

                    btn1.ToolTipText = "Save changes to this cluster and return to the parent document";
                    btn2.ToolTipText = "Discard all changes made to this cluster and return to the parent document";
                    btn3.ToolTipText = "Return to the parent document without saving or closing this cluster";

                    //Show menu.
                    context.Show(this, e.Location);
                    return;
                }

                // Wraps the event once, with control and canvas positions, for the rest of the
                // handlers.
                var ce = new GH_CanvasMouseEvent(Viewport, e);
                if (m_infoModeActive)
                {
                    // In info mode every click is consumed. A left click with a document shows
                    // markers, and Shift also saves a screenshot and leaves info mode.
                    if ((e.Button == MouseButtons.Left) && IsDocument)
                    {
                        //Freeze component info.
                        //Utilize shift key to save PNG.
                        ShowInfoDialogs(ce.CanvasLocation);
                        // The capture happens before the windows are hidden, because
                        // CaptureInfoDialogs needs them.
                        bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
                        if (shift)
                        {
                            var capture = CaptureInfoDialogs();
                            HideInfoDialogs();
                            m_infoModeActive = false;

                            if (capture != null)
                            {
                                var dialog = new SaveFileDialog();
                                dialog.Title = "Save Grasshopper screenshot";
                                dialog.Filter = "Portable Network Graphics (*.png)|*.png";

                                DialogResult result = dialog.ShowDialog(FindForm());
                                if (result == DialogResult.OK)
                                {
                                    try
                                    {
                                        capture.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                                    }
                                    catch (Exception)
                                    {
                                        //Do nothing.
                                    }
                                }

                                capture.Dispose();
                            }
                        }
                    }

                    return;
                }

                //Don't launch this interaction if a radial menu is already active.
                if (ModifiersEnabled && !(ActiveInteraction is GH_RadialMenuInteraction))
                {
                    // The middle button opens the radial menu, unless one is already running or
                    // modifiers are disabled.
                    if (e.Button == MouseButtons.Middle)
                    {
                        var doc = Document;
                        // With nothing selected, the object under the cursor is selected so the
                        // menu has a target. The host views are redrawn to show the selection.
                        if (IsDocument && doc.SelectedCount == 0)
                        {
                            GH_RelevantObjectData obj = doc.RelevantObjectAtPoint(Viewport.UnprojectPoint((PointF)e.Location));
                            if (obj != null)
                            {
                                obj.TopLevelObject.Attributes.Selected = true;
                                Instances.ActiveRhinoDoc.Views.Redraw();
                            }
                        }

                        //Attach the blank cursor since we're going to paint a radial menu centered around the mouse pointer.
                        Instances.CursorServer.ResetCursor(this);

                        // The validators can veto the menu. The canvas repaints either way.
                        if (m_validators.CanShowCanvasMenu(ce.CanvasLocation))
                            ActiveInteraction = new GH_RadialMenuInteraction(this, ce);
                        Invalidate();

                        return;
                    }
                }


                //Testing various interactions from highest to lowest.
                if (IsDocument && DocumentObjectMouseDown != null)
                {
                    // Listeners are told about an object under the click before any input handler
                    // runs. They are only informed and cannot stop the chain.
                    GH_RelevantObjectData data = Document.RelevantObjectAtPoint(ce.CanvasLocation, GH_RelevantObjectFilter.Attributes);
                    if (data != null)
                    {
                        var args = new GH_CanvasObjectMouseDownEventArgs(this, data);
                        if (DocumentObjectMouseDown != null)
                            DocumentObjectMouseDown(this, args);
                    }
                }

                // The first handler that reports it took the click ends the chain.
                if (MouseDown_Interaction(ce)) return;
                if (MouseDown_ActiveWidget(ce)) return;
                if (MouseDown_ActiveObject(ce)) return;
                if (MouseDown_InactiveWidget(ce)) return;
                if (MouseDown_InactiveObject(ce)) return;


                // Reached only when nothing captured the click. Its return value is ignored.
                MouseDown_DefaultBehaviour(ce);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Executes the Active Interaction's MouseDown response, if any.
        /// </summary>
        /// <param name="e">Canvas event.</param>
        /// <returns>True if the interaction has captured input, false otherwise.</returns>
        private bool MouseDown_Interaction(GH_CanvasMouseEvent e)
        {
            // The active interaction takes every click it does not release.
            if (m_interaction == null)
                return false;

            switch (m_interaction.RespondToMouseDown(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;

                case GH_ObjectResponse.Release:
                    // On Release, a still-active interaction consumes the click as it ends. An
                    // inactive one ends and lets the same click continue down the chain.
                    if (ActiveInteraction != null && ActiveInteraction.IsActive)
                    {
                        ActiveInteraction = null;
                        return true;
                    }
                    else
                    {
                        ActiveInteraction = null;
                        return false;
                    }
            }

            return false;
        }

        /// <summary>
        /// Executes the ActiveWidget's MouseDown response, if any.
        /// </summary>
        /// <param name="e">Canvas event.</param>
        /// <returns>True if the widget has captured input, false otherwise.</returns>
        private bool MouseDown_ActiveWidget(GH_CanvasMouseEvent e)
        {
            // The active widget consumes every answer; Release and Handled also end its active
            // state.
            if (ActiveWidget == null)
                return false;

            switch (ActiveWidget.RespondToMouseDown(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveWidget = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Finds and executes the MouseDown response of the first inactive widget that 'wants' the mouse inputs.
        /// </summary>
        /// <param name="e">Canvas event.</param>
        /// <returns>True if a widget has captured input, false otherwise.</returns>
        private bool MouseDown_InactiveWidget(GH_CanvasMouseEvent e)
        {
            // Each visible widget is asked in list order, without the Contains test the move and
            // double-click paths apply. The first widget that does not ignore the click ends the
            // search, and Capture also makes it active.
            if (!ModifiersEnabled)
                return false;

            foreach (IGH_Widget widget in m_widgets)
            {
                if (!widget.Visible)
                    continue;

                switch (widget.RespondToMouseDown(this, e))
                {
                    case GH_ObjectResponse.Ignore:
                        break;

                    case GH_ObjectResponse.Capture:
                        ActiveWidget = widget;
                        return true;

                    case GH_ObjectResponse.Release:
                    case GH_ObjectResponse.Handled:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Executes the ActiveObject's MouseDown response, if any.
        /// </summary>
        /// <param name="e">Canvas event.</param>
        /// <returns>True if the object has captured input, false otherwise.</returns>
        private bool MouseDown_ActiveObject(GH_CanvasMouseEvent e)
        {
            // The active object consumes every answer; only Release clears it.
            if (!ModifiersEnabled)
                return false;

            if (ActiveObject == null)
                return false;

            switch (ActiveObject.Attributes.RespondToMouseDown(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;

                case GH_ObjectResponse.Release:
                    ActiveObject = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Finds and executes the MouseDown response of the first inactive object that 'wants' the mouse inputs.
        /// </summary>
        /// <param name="e">Canvas event.</param>
        /// <returns>True if an object has captured input, false otherwise.</returns>
        private bool MouseDown_InactiveObject(GH_CanvasMouseEvent e)
        {
            // Only the object whose attributes lie under the click is asked. Capture makes it the
            // active object, and Ignore lets the default behaviour run.
            if (!ModifiersEnabled)
                return false;

            if (!IsDocument)
                return false;

            IGH_Attributes att = Document.FindAttribute(e.CanvasLocation, false);
            if (att == null)
                return false;

            switch (att.DocObject.Attributes.RespondToMouseDown(this, e))
            {
                case GH_ObjectResponse.Ignore:
                    return false;

                case GH_ObjectResponse.Capture:
                    ActiveObject = att.DocObject;
                    return true;

                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Executes the default canvas MouseDown response. No states/events have captured input at this point.
        /// This is called when all attempts to capture input fail.
        /// </summary>
        /// <param name="e">Canvas event.</param>
        /// <returns>
        /// False if no further actions should be taken. True if we shouldn't bother testing for options like Menu popups and
        /// tooltips anymore.
        /// </returns>
        private bool MouseDown_DefaultBehaviour(GH_CanvasMouseEvent e)
        {
            // The right button pans, or zooms with exactly Ctrl held. The left button depends on
            // what lies under the click.
            switch (e.Button)
            {
                case MouseButtons.Right:
                    if ((ModifierKeys == Keys.Control))
                        ActiveInteraction = new GH_ZoomInteraction(this, e);
                    else
                        ActiveInteraction = new GH_PanInteraction(this, e);
                    return true;

                case MouseButtons.Left:
                    if (!ModifiersEnabled)
                        return false;

                    // Without a document, a left drag still starts window selection.
                    if (!IsDocument)
                    {
                        //Clicked on Canvas without a document.
                        ActiveInteraction = new GH_WindowSelectInteraction(this, e);
                    }
                    else
                    {
                        // Exactly Alt starts a split interaction before hit testing.
                        if ((ModifierKeys == Keys.Alt))
                        {
                            ActiveInteraction = new GH_SplitInteraction(this, e);
                            return true;
                        }

                        // Empty space, away from any widget, starts window selection. The
                        // selection is cleared first unless Shift or Ctrl is held, and clicks on a
                        // widget's edge do nothing here.
                        var relevantObject = Document.RelevantObjectAtPoint(e.CanvasLocation);

                        //Clicked somewhere in the Document.
                        if (relevantObject == null)
                        {
                            //See if we fell on the edge of, or outside of the widget.
                            if (IsPointOnWidget(e.ControlLocation) < 0)
                            {
                                //Ctrl and Shift shouldn't get rid of selection.
                                if (((ModifierKeys & Keys.Shift) == Keys.Shift) || (ModifierKeys & Keys.Control) == Keys.Control) 
                                {
                                    //We don't want to deselect things.
                                }
                                else
                                {
                                    //Deselect all physical objects.
                                    if (Document.SelectedCount > 0)
                                    {
                                        // Host views are redrawn only when something was actually
                                        // deselected.
                                        Document.DeselectAll();
                                        Instances.RedrawAll();
                                    }
                                }

                                 //Activate window selection tool.
                                ActiveInteraction = new GH_WindowSelectInteraction(this, e);
                            }

                            return true;
                        }

                        // Clicking an object updates the selection and starts a drag while
                        // anything is selected. Clicking a grip starts a wire, or a rewire with
                        // exactly Shift+Ctrl.
                        switch (relevantObject.ObjectType)
                        {
                            case GH_ObjectSpecies.doc_object:
                            case GH_ObjectSpecies.parameter:
                            case GH_ObjectSpecies.component:
                            case GH_ObjectSpecies.group:
                                if (Document.Select(relevantObject) == GH_SelectionState.Changed)
                                    Instances.RedrawAll();
                                if (Document.SelectedCount > 0)
                                    ActiveInteraction = new GH_DragInteraction(this, e);
                                return true;

                            case GH_ObjectSpecies.grip_in:
                            case GH_ObjectSpecies.grip_out:
                            case GH_ObjectSpecies.grip:
                                if (ModifierKeys == (Keys.Shift | Keys.Control))
                                {
                                    //Rewire with Shift+Ctrl.
                                    var rewire = new GH_RewireInteraction(this, e, relevantObject.Parameter);
                                    // An invalid rewire, for example one with nothing to rewire,
                                    // consumes the click without starting anything.
                                    if (rewire.IsValid)
                                    {
                                        Instances.CursorServer.AttachCursor(this, "GH_Rewire");
                                        ActiveInteraction = rewire;
                                    }

                                    return true;
                                }

                                //Clicked on a GH_Grip! Create new wire.
                                ActiveInteraction = new GH_WireInteraction(this, e, relevantObject.Parameter);
                                return true;

                            case GH_ObjectSpecies.balloon:
                            case GH_ObjectSpecies.wire:
                                //Well, this shouldn't happen!
                                break;
                        }
                    }

                    break;
            }

            return true;
        }
        
        #region Callbacks from Cluster Menu
        /// <summary>
        /// Callback from Cluster button menu option "Save && Close"
        /// </summary>
        private void MenuSaveClusterReturnToParentClicked(object sender, EventArgs e)
        {
            // Pushes this cluster document's changes to its owner and closes it. Removing it from
            // the server triggers DocumentRemoved, which picks what the canvas shows next.
            var doc = Document;
            if (doc == null) return;
            var parent = doc.Owner;
            if (parent == null) return;

            // Subsidiary documents are updated and closed before the owner is told about the
            // change.
            doc.UpdateAllSubsidiaries();
            doc.CloseAllSubsidiaries();

            parent.DocumentModified(doc);
            // The owner's document is promoted before this one is removed.
            Instances.DocumentServer.PromoteDocument(parent.OwnerDocument());
            Instances.DocumentServer.RemoveDocument(doc);
        }

        /// <summary>
        /// Callback from Cluster button menu option "Discard && Close"
        /// </summary>
        private void MenuDiscardClusterReturnToParentClicked(object sender, EventArgs e)
        {
            // Closes the cluster document without pushing changes. The user may choose to save
            // instead or to cancel.
            var doc = Document;
            if (doc == null) return;
            var parent = doc.Owner;
            if (parent == null) return;
            var base_doc = parent.OwnerDocument();
            if (base_doc == null) return;

            //See if the base document has been saved, if not, ask to save first.
            switch (GH_DocumentIO.SubsidiaryDocumentSavePrompt(base_doc))
            {
                // Yes runs the save-and-close path, and Cancel leaves everything as it is. Any
                // other answer falls through to discard.
                case DialogResult.Yes:
                    MenuSaveClusterReturnToParentClicked(sender, e);
                    return;
                case DialogResult.Cancel:
                    return;
            }

            doc.CloseAllSubsidiaries();
            Instances.DocumentServer.PromoteDocument(parent.OwnerDocument());
            Instances.DocumentServer.RemoveDocument(doc);
        }

        /// <summary>
        /// Callback from Cluster button menu option "Return To Parent"
        /// </summary>
        private void MenuClusterReturnToParentClicked(object sender, EventArgs e)
        {
            // Shows the owner's document while the cluster document stays open in the server.
            var doc = Document;
            if (doc == null) return;
            var parent = doc.Owner;
            if (parent == null) return;
            var parent_doc = parent.OwnerDocument();
            if (parent_doc == null) return;

            Document = parent_doc;
        }
        #endregion

        /// <summary>
        /// Runs the input chain first. A right-click that reaches the end opens a context menu from
        /// the topmost widget under it, else from the object's menu region, else the canvas menu.
        /// </summary>
        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Releasing any button closes the info markers.
                SynchInteractionState();
                HideInfoDialogs();
                var ce = new GH_CanvasMouseEvent(Viewport, e);

                if (MouseUp_Interaction(ce)) return;
                if (MouseUp_ActiveWidget(ce)) return;
                if (MouseUp_ActiveObject(ce)) return;
                if (MouseUp_InactiveObject(ce)) return;

                //If we get this far, we've reached the right-click case.
                if (!ModifiersEnabled)
                    return;

                //Check if the click was made on the cluster or abort icon.
                if (IsCursorOnAbortIcon())
                    return;

                if (IsCursorOnClusterIcon())
                    return;

                //Handle right-click menus.
                if (ClientRectangle.Contains(e.Location) && e.Button == MouseButtons.Right)
                {
                    // Widgets are tested topmost first. The first one containing the point
                    // supplies the menu, and an empty menu shows nothing.
                    for (int i = m_widgets.Count - 1; i >= 0; i += -1)
                    {
                        if (!m_widgets[i].Visible)
                            continue;

                        if (!m_widgets[i].Contains(ce.ControlLocation, ce.CanvasLocation))
                            continue;

                        var ctx = new GH_CanvasMenuStrip();
                        m_widgets[i].AppendToMenu(ctx);

                        if (ctx.Items.Count > 0)
                        {
                            //If there are no menu items, don't show a menu!
                            ctx.Show(this, e.Location);
                        }

                        return;
                    }

                    if (IsDocument)
                    {
                        // A right-click on an object shows its menu only inside its menu region.
                        // Anywhere else on the object, no menu appears at all.
                        IGH_Attributes att = Document.FindAttribute(ce.CanvasLocation, false);
                        if (att != null)
                        {
                            if (att.IsMenuRegion(ce.CanvasLocation))
                            {
                                var ctx = new GH_CanvasMenuStrip();
                                att.DocObject.AppendMenuItems(ctx);
                                if (ctx.Items.Count > 0)
                                {
                                    // The interaction is cleared before the menu opens so it does
                                    // not linger behind the menu.
                                    ActiveInteraction = null;
                                    ctx.Show(this, e.Location);
                                }
                            }

                            return;
                        }
                    }

                    //How to disable the canvas context menu, and how to re-enable it.
                    if (m_validators.CanShowCanvasMenu(ce.CanvasLocation))
                    {
                        var ctx = CanvasOldSchoolMenu();
                        ctx.Show(this, e.Location);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the classic right-click menu. Selection commands are enabled only when a document
        /// has a selection; Recompute needs a document, and Navigate and Find need objects. Most
        /// items forward to the editor's main menu.
        /// </summary>
        public ToolStripDropDownMenu CanvasOldSchoolMenu()
        {
            GH_CanvasMenuStrip ctx = new GH_CanvasMenuStrip();
            bool enable_doc = IsDocument;
            bool enable_sel = enable_doc && Document.SelectedCount > 0;
            GH_DocumentObject.Menu_AppendItem(ctx, "Preview On", OldSkoolMenu_PreviewOnClicked, Res_WheelMenu.PreviewOn_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendItem(ctx, "Preview Off", OldSkoolMenu_PreviewOffClicked, Res_WheelMenu.PreviewOff_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendItem(ctx, "Enable", OldSkoolMenu_EnabledOnClicked, Res_WheelMenu.EnabledOn_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendItem(ctx, "Disable", OldSkoolMenu_EnabledOffClicked, Res_WheelMenu.EnabledOff_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendSeparator(ctx);
            GH_DocumentObject.Menu_AppendItem(ctx, "Bake", OldSkoolMenu_BakeClicked, Res_WheelMenu.Bake_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendItem(ctx, "Zoom", OldSkoolMenu_ZoomClicked, Res_WheelMenu.Zoom_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendSeparator(ctx);
            GH_DocumentObject.Menu_AppendItem(ctx, "Group", OldSkoolMenu_GroupClicked, Res_WheelMenu.Group_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendItem(ctx, "Cluster", OldSkoolMenu_ClusterClicked, Res_WheelMenu.Cluster_24x24, enable_sel, false);
            GH_DocumentObject.Menu_AppendSeparator(ctx);
            GH_DocumentObject.Menu_AppendItem(ctx, "Recompute", OldSkoolMenu_RecomputeClicked, Res_WheelMenu.Recompute_24x24, enable_doc, false);

            // The Lock Solver item is always enabled. Its last argument is false while solutions
            // run and true while the solver is locked.
            if (GH_Document.EnableSolutions)
                GH_DocumentObject.Menu_AppendItem(ctx, "Lock Solver", OldSkoolMenu_LockSolverClicked, Res_WheelMenu.SolverOn_24x24, true, false);
            else
                GH_DocumentObject.Menu_AppendItem(ctx, "Lock Solver", OldSkoolMenu_LockSolverClicked, Res_WheelMenu.SolverOff_24x24, true, true);

            GH_DocumentObject.Menu_AppendSeparator(ctx);
            GH_DocumentObject.Menu_AppendItem(ctx, "Preferences…", OldSkoolMenu_PreferencesClicked, Res_WheelMenu.Preferences_24x24);
            GH_DocumentObject.Menu_AppendItem(ctx, "Navigate", OldSkoolMenu_NavigateClicked, Res_WheelMenu.Navigate_24x24, (enable_doc && Document.ObjectCount > 0), false);
            GH_DocumentObject.Menu_AppendItem(ctx, "Find", OldSkoolMenu_FindClicked, Res_WheelMenu.Find_24x24, (enable_doc && Document.ObjectCount > 0), false);
            return ctx;
        }

        // callbacks from old skool menu.
        private void OldSkoolMenu_PreviewOnClicked(object sender, EventArgs e)
        {
            // These handlers do nothing when the canvas is not hosted in a GH_DocumentEditor.
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuPreviewOn.PerformClick();
        }

        private void OldSkoolMenu_PreviewOffClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuPreviewOff.PerformClick();
        }

        private void OldSkoolMenu_EnabledOnClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuEnableSelection.PerformClick();
        }

        private void OldSkoolMenu_EnabledOffClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuDisableSelection.PerformClick();
        }

        private void OldSkoolMenu_BakeClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuBakeSelected.PerformClick();
        }

        private void OldSkoolMenu_ZoomClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuRhinoZoomSelected.PerformClick();
        }

        private void OldSkoolMenu_GroupClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuGroupSelection.PerformClick();
        }

        private void OldSkoolMenu_ClusterClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuClusterSelection.PerformClick();
        }

        private void OldSkoolMenu_RecomputeClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuRecompute.PerformClick();
        }

        private void OldSkoolMenu_LockSolverClicked(object sender, EventArgs e)
        {
            // EnableSolutions is static, so toggling it here affects every document.
            GH_Document.EnableSolutions = !GH_Document.EnableSolutions;
        }

        private void OldSkoolMenu_PreferencesClicked(object sender, EventArgs e)
        {
            var editor = FindForm() as GH_DocumentEditor;
            if (editor == null) return;

            editor.mnuPreferences.PerformClick();
        }

        private void OldSkoolMenu_NavigateClicked(object sender, EventArgs e)
        {
            ShowNavigationPane();
        }

        private void OldSkoolMenu_FindClicked(object sender, EventArgs e)
        {
            ShowSearchDialog(true);
        }

        /// <summary>
        /// Same rules as the mouse-down version: the active interaction consumes every answer, and
        /// an inactive one that releases lets the event continue.
        /// </summary>
        private bool MouseUp_Interaction(GH_CanvasMouseEvent e)
        {
            if (ActiveInteraction == null)
                return false;

            switch (ActiveInteraction.RespondToMouseUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;
                case GH_ObjectResponse.Release:
                    // An interaction still active when it releases ends and consumes the event.
                    if (ActiveInteraction.IsActive)
                    {
                        ActiveInteraction = null;
                        return true;
                    }

                    ActiveInteraction = null;
                    return false;
            }

            return false;
        }

        private bool MouseUp_ActiveWidget(GH_CanvasMouseEvent e)
        {
            if (ActiveWidget == null)
                return false;

            switch (ActiveWidget.RespondToMouseUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveWidget = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The active object consumes every answer; Release and Handled also clear it.
        /// </summary>
        private bool MouseUp_ActiveObject(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            if (ActiveObject == null)
                return false;

            switch (ActiveObject.Attributes.RespondToMouseUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveObject = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the object under the pointer is asked. Capture makes it the active object.
        /// </summary>
        private bool MouseUp_InactiveObject(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            if (!IsDocument)
                return false;

            IGH_Attributes att = Document.FindAttribute(e.CanvasLocation, false);
            if (att == null)
                return false;

            switch (att.DocObject.Attributes.RespondToMouseUp(this, e))
            {
                case GH_ObjectResponse.Ignore:
                    return false;

                case GH_ObjectResponse.Capture:
                    ActiveObject = att.DocObject;
                    return true;

                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Gets the tooltip delay before a tooltip should appear.
        /// </summary>
        public int TooltipDelay
        {
            // In the designer this returns -1. Otherwise the setting is read on first use,
            // defaulting to 350.
            get
            {
                //For testing purposes.
                if (DesignMode) return -1;

                if (m_tooltipdelay<0)
                    m_tooltipdelay = Instances.Settings.GetValue("Canvas:TooltipDelay", 350);

                // A negative stored value yields 0, and it is read again from the settings on each
                // call.
                if (m_tooltipdelay < 0) return 0;
                return m_tooltipdelay;
            }
        }

        private int m_tooltipdelay = -1;

        /// <summary>
        /// Fills the tooltip for the point under the cursor. Checks run in order: cluster icon,
        /// abort icon, active interaction, widgets, then the document object. The first match wins.
        /// </summary>
        private void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            //Ignore tooltips during Ctrl+Alt (help mode switch)
            if ((ModifierKeys & Keys.Alt) == Keys.Alt) return;

            //Ignore tooltips during buttons aren't up.
            if (MouseButtons != MouseButtons.None) return;

            // The tooltip point arrives in control coordinates and is converted to canvas space
            // for the checks below.
            System.Drawing.PointF c = Viewport.UnprojectPoint(e.Point);

            if (IsCursorOnClusterIcon())
            {
                e.Title = "Cluster Document";
                e.Text = "You are currently editing a cluster document. " + Environment.NewLine + "Click here for some cluster related tools.";
                e.Icon = Res_ObjectIcons.Obj_Cluster_24x24;
                return;
            }

            if (IsCursorOnAbortIcon())
            {
                e.Title = "Solution Aborted";
                e.Text = "The most recent solution was aborted. " + Environment.NewLine + "This warning will disappear once a solution completes.";
                e.Icon = Res_SignalIcons.Error_24x24;
                return;
            }

            // While an interaction runs, only it may supply a tooltip, even if it supplies none.
            if (ActiveInteraction != null)
            {
                if (ActiveInteraction.TooltipEnabled && ActiveInteraction.IsTooltipRegion(c))
                    ActiveInteraction.SetupTooltip(c, e);
                return;
            }

            // The first visible widget with tooltips enabled whose tooltip region contains the
            // point fills it.
            foreach (var wdg in m_widgets)
            {
                if (!wdg.Visible) continue;
                if (!wdg.TooltipEnabled) continue;
                if (!wdg.IsTooltipRegion(c)) continue;

                wdg.SetupTooltip(c, e);
                return;
            }

            if (!IsDocument) return;
            var att = Document.FindAttribute(c, false);
            if (att == null || !att.TooltipEnabled) return;
            if (att.IsTooltipRegion(c))
            {
                att.SetupTooltip(c, e);
                if (e.Valid) return;
            }
        }

        /// <summary>
        /// Ignores moves outside the client area when no button is held, moves that only change
        /// tile hover, and all moves while a solution runs. It also toggles info mode before the
        /// input chain.
        /// </summary>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            SynchInteractionState();
            if (e.Button == MouseButtons.None)
            {
                if (!ClientRectangle.Contains(e.Location)) return;
            }

            if (e.Button == MouseButtons.None)
            {
                if (MouseOverMRUPanels(e.Location))
                    return;
            }

            if (IsDocument)
            {
                // During a solution, moves are dropped entirely, so hover and drag feedback pause
                // until it finishes.
                if (Document.SolutionState == GH_ProcessStep.Process)
                {
                    //We are currently solving. Don't process the mouse movement.
                    return;
                }
            }

            bool altOnly = (ModifierKeys & Keys.Alt) == Keys.Alt;
            bool ctlOnly = (ModifierKeys & Keys.Control) == Keys.Control;
            // Info mode ends as soon as a move arrives without Alt and Ctrl held together.
            if (m_infoModeActive)
            {
                if (altOnly && ctlOnly) return;
                HideInfoDialogs();
                m_infoModeActive = false;
                Instances.CursorServer.ResetCursor(this);
            }

            // Holding Alt and Ctrl together enters info mode from a mouse move as well as from a
            // key press.
            if (altOnly && ctlOnly)
            {
                m_infoModeActive = true;
                Instances.CursorServer.AttachCursor(this, "GH_ComponentInfo");
                return;
            }

            try
            {
                // The active object's layout runs before the chain, so tooltips and hit regions
                // use its current layout.
                GH_CanvasMouseEvent ce = new GH_CanvasMouseEvent(Viewport, e);

                //Simulate layout event if an attribute is selected to ensure tooltips and other stuff will work properly.
                ActiveObject?.Attributes?.PerformLayout();

                // The chain goes: interaction, active widget, active object, inactive widgets,
                // inactive objects, then an invalidate check by the document's attributes.
                if (MouseMove_Interaction(ce)) return;
                if (MouseMove_ActiveWidget(ce)) return;
                if (MouseMove_ActiveObject(ce)) return;
                if (MouseMove_InactiveWidget(ce)) return;
                if (MouseMove_InactiveObject(ce)) return;
                MouseMove_GenericInvalidate(ce);

                // Runs only when no handler stopped the chain, so the preview cursor does not
                // fight an interaction's own cursor.
                AssignInteractionPreviewCursor(); //The last possible place to put this function is here.
            }
            catch (Exception ex)
            {
                Tracing.Assert(new Guid("{AE519D08-EA10-4548-A4B9-9D4F94C95339}"), "An error occured during GH_Canvas::MouseMove()." + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + "Please send a screen shot of this error to:" + Environment.NewLine + "bugs@vendor.example", ex);
            }
        }

        /// <summary>
        /// An interaction whose Owner is null is dropped and the move continues down the chain.
        /// </summary>
        private bool MouseMove_Interaction(GH_CanvasMouseEvent e)
        {
            if (ActiveInteraction == null)
                return false;

            // This ownerless check duplicates SynchInteractionState, because an interaction can
            // lose its owner between the sync and this call.
            if (ActiveInteraction.Owner == null)
            {
                ActiveInteraction = null;
                return false;
            }

            switch (m_interaction.RespondToMouseMove(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;

                case GH_ObjectResponse.Release:
                    if (ActiveInteraction.IsActive)
                    {
                        ActiveInteraction = null;
                        return true;
                    }
                    else
                    {
                        ActiveInteraction = null;
                        return false;
                    }
            }
            return false;
        }

        /// <summary>
        /// The active widget consumes every move; only Release clears it, and Handled keeps it
        /// active.
        /// </summary>
        private bool MouseMove_ActiveWidget(GH_CanvasMouseEvent e)
        {
            if (ActiveWidget == null)
                return false;

            switch (ActiveWidget.RespondToMouseMove(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;

                case GH_ObjectResponse.Release:
                    ActiveWidget = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only visible widgets containing the pointer are asked. Capture makes the widget active.
        /// </summary>
        private bool MouseMove_InactiveWidget(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            foreach (IGH_Widget widget in m_widgets)
            {
                if (!widget.Visible)
                    continue;

                if (!widget.Contains(e.ControlLocation, e.CanvasLocation)) continue;
                switch (widget.RespondToMouseMove(this, e))
                {
                    case GH_ObjectResponse.Ignore:
                        break;

                    case GH_ObjectResponse.Capture:
                        ActiveWidget = widget;
                        return true;

                    case GH_ObjectResponse.Release:
                    case GH_ObjectResponse.Handled:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With an active object this consumes every move, whatever it answers. Release clears it,
        /// so the next move reaches inactive objects.
        /// </summary>
        private bool MouseMove_ActiveObject(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            if (ActiveObject == null)
                return false;

            switch (ActiveObject.Attributes.RespondToMouseMove(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    break;

                case GH_ObjectResponse.Release:
                    ActiveObject = null;
                    break;
            }

            //We need to return true so that Active Objects can steal focus from inactive objects.
            return true;
        }

        /// <summary>
        /// Only the object under the pointer is asked; Capture makes it the active object.
        /// </summary>
        private bool MouseMove_InactiveObject(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            if (!IsDocument)
                return false;

            IGH_Attributes att = Document.FindAttribute(e.CanvasLocation, false);
            if (att == null)
                return false;

            switch (att.DocObject.Attributes.RespondToMouseMove(this, e))
            {
                case GH_ObjectResponse.Ignore:
                    return false;

                case GH_ObjectResponse.Capture:
                    ActiveObject = att.DocObject;
                    return true;

                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Attributes are asked from last to first. The first one reporting that the canvas needs
        /// redrawing triggers one invalidate, and the loop stops.
        /// </summary>
        private bool MouseMove_GenericInvalidate(GH_CanvasMouseEvent e)
        {
            if (!IsDocument)
                return false;

            var attrs = Document.Attributes;
            if (attrs == null)
                return false;

            for (int i = attrs.Count - 1; i >= 0; i += -1)
            {
                var att = attrs[i];
                if (att.InvalidateCanvas(this, e))
                {
                    Invalidate();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A double-click passes through the input chain. If nothing takes a left double-click on
        /// empty canvas, the component search box opens there, subject to the validators.
        /// </summary>
        private void GH_Canvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SynchInteractionState();
            if (!ClientRectangle.Contains(e.Location)) return;
            if (!ModifiersEnabled) return;

            try
            {
                //Check if the click was made on the cluster or abort icon.
                if (IsCursorOnClusterIcon())
                    return;

                if (IsCursorOnAbortIcon())
                    return;

                var ce = new GH_CanvasMouseEvent(Viewport, e);
                // Whether an object lies under the double-click is decided before the chain runs,
                // because handlers can move or change objects.
                bool isdoc = false;
                IGH_Attributes atts = null;
                if (IsDocument)
                {
                    atts = Document.FindAttribute(ce.CanvasLocation, false);
                    isdoc = atts != null;
                    atts = null;
                }

                if (DoubleClick_Interaction(ce)) return;
                if (DoubleClick_ActiveWidget(ce)) return;
                if (DoubleClick_ActiveObject(ce)) return;
                if (DoubleClick_InactiveWidget(ce)) return;
                if (DoubleClick_InactiveObject(ce)) return;

                if (e.Button == MouseButtons.Left)
                {
                    // Opens the search box only when the double-click was not on an object.
                    if (!isdoc && m_validators.CanShowComponentSearchBox(ce.CanvasLocation))
                        ShowComponentSearchBox();
                }
            }
            catch (Exception ex)
            {
                HostUtils.DebugString(ex.ToString());
            }
        }

        /// <summary>
        /// An interaction that is no longer active is discarded first, so the double-click
        /// continues to widgets and objects.
        /// </summary>
        private bool DoubleClick_Interaction(GH_CanvasMouseEvent e)
        {
            if (ActiveInteraction == null)
                return false;

            if (!ActiveInteraction.IsActive)
            {
                ActiveInteraction = null;
                return false;
            }

            switch (m_interaction.RespondToMouseDoubleClick(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                case GH_ObjectResponse.Handled:
                    return true;

                case GH_ObjectResponse.Release:
                    if (ActiveInteraction.IsActive)
                    {
                        ActiveInteraction = null;
                        return true;
                    }

                    ActiveInteraction = null;
                    return false;
            }

            return false;
        }

        /// <summary>
        /// The active widget consumes every answer; Release and Handled also end its active state.
        /// </summary>
        private bool DoubleClick_ActiveWidget(GH_CanvasMouseEvent e)
        {
            if (ActiveWidget == null)
                return false;

            switch (ActiveWidget.RespondToMouseDoubleClick(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;

                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveWidget = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only visible widgets containing the pointer are asked; Capture makes the widget active.
        /// </summary>
        private bool DoubleClick_InactiveWidget(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            foreach (IGH_Widget widget in m_widgets)
            {
                if (!widget.Visible)
                    continue;

                if (!widget.Contains(e.ControlLocation, e.CanvasLocation)) continue;
                switch (widget.RespondToMouseDoubleClick(this, e))
                {
                    case GH_ObjectResponse.Ignore:
                        break;

                    case GH_ObjectResponse.Capture:
                        ActiveWidget = widget;
                        return true;

                    case GH_ObjectResponse.Release:
                    case GH_ObjectResponse.Handled:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The active object consumes every answer; Release and Handled also clear it.
        /// </summary>
        private bool DoubleClick_ActiveObject(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            if (ActiveObject == null)
                return false;

            switch (ActiveObject.Attributes.RespondToMouseDoubleClick(this, e))
            {
                case GH_ObjectResponse.Ignore:
                case GH_ObjectResponse.Capture:
                    return true;

                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    ActiveObject = null;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the object under the pointer is asked; Capture makes it the active object.
        /// </summary>
        private bool DoubleClick_InactiveObject(GH_CanvasMouseEvent e)
        {
            if (!ModifiersEnabled)
                return false;

            if (!IsDocument)
                return false;

            IGH_Attributes att = Document.FindAttribute(e.CanvasLocation, false);
            if (att == null)
                return false;

            switch (att.DocObject.Attributes.RespondToMouseDoubleClick(this, e))
            {
                case GH_ObjectResponse.Ignore:
                    return false;

                case GH_ObjectResponse.Capture:
                    ActiveObject = att.DocObject;
                    return true;

                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                    return true;
            }

            return false;
        }
        #endregion

        #region search dialogs

        /// <summary>
        /// Show a canvas search dialog with the current mouse position as the dialog location.
        /// </summary>
        public bool ShowComponentSearchBox()
        {
            // Uses the current cursor position in screen coordinates.
            return ShowComponentSearchBox(Cursor.Position);
        }

        /// <summary>
        /// Show a canvas search dialog with 'atScreen' as the global screen coordinate of the dialog.
        /// </summary>
        /// <param name="at">Screen point at which to position the dialog.</param>
        public bool ShowComponentSearchBox(Point at)
        {
            // Returns false without showing anything when modifiers are disabled or the validators
            // refuse.
            if (!ModifiersEnabled)
                return false;

            if (!m_validators.CanShowComponentSearchBox(at))
                return false;

            // The dialog is shown modeless and owned by the hosting form. BasePoint is a screen
            // position.
            var dialog = new GH_PopupSearchDialog();
            dialog.BasePoint = at;
            dialog.Canvas = this;
            dialog.Show(FindForm());

            return true;
        }

        /// <summary>
        /// Launches the Component Find dialog.
        /// </summary>
        /// <param name="centerOnCursor">If true, the dialog will be centered on the mouse pointer. If false, the dialog will be flush with Canvas in top-left corner.</param>
        public void ShowSearchDialog(bool centerOnCursor)
        {
            // One find dialog per canvas. A disposed one is forgotten so a new one can open, and a
            // live one makes this call do nothing.
            if (m_findDialog != null && m_findDialog.IsDisposed)
                m_findDialog = null;

            if (m_findDialog != null)
                return;

            // Placed either centred on the cursor or at the canvas's top-left corner in screen
            // coordinates.
            m_findDialog = new GH_FindObjectDialog();
            m_findDialog.Canvas = this;

            if (centerOnCursor)
            {
                GH_WindowsFormUtil.CenterFormOnCursor(m_findDialog, true);
            }
            else
            {
                m_findDialog.Location = PointToScreen(new Point(0, 0));
            }

            // When hosted in the document editor, the dialog is registered with the editor's form
            // manager before it is shown.
            var main = FindForm();
            if (main != null && main is GH_DocumentEditor)
                ((GH_DocumentEditor)main).FormShepard.RegisterForm(m_findDialog);

            m_findDialog.Show(main);
        }

        private GH_FindObjectDialog m_findDialog;
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs in finally, so control cleanup happens even if disposing the
            // components throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private GH_TooltipComponent withEventsField_Tooltip;
        internal GH_TooltipComponent Tooltip
        {
            get { return withEventsField_Tooltip; }
            // Moves the PopulateTooltip subscription from the old component to the new one, so
            // only the current component fills tooltips from this canvas.
            set
            {
                if (withEventsField_Tooltip != null)
                    withEventsField_Tooltip.PopulateTooltip -= Tooltip_PopulateTooltip;
                withEventsField_Tooltip = value;
                if (withEventsField_Tooltip != null)
                    withEventsField_Tooltip.PopulateTooltip += Tooltip_PopulateTooltip;
            }
        }
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.Tooltip = new GH_TooltipComponent();

            this.SuspendLayout();
            // 
            // Tooltip
            // 
            this.Tooltip.Tag = null;
            this.Tooltip.Target = this;
            //
            // GH_Canvas
            //
            this.Size = new System.Drawing.Size(372, 252);
            this.ResumeLayout(false);
        }
        #endregion

        #region Image Export settings
        /// <summary>
        /// Carries export settings. GenerateHiResImage reads only Zoom, BackColour and the static
        /// TileSize, and Folder, FileName and Extension are held for callers.
        /// </summary>
        public class GH_ImageSettings
        {
            string m_folder;
            string m_filename;
            string m_extension;
            /// <summary>
            /// Defaults give a transparent background at twice the canvas scale.
            /// </summary>
            Color m_backcolour = Color.Transparent;
            float m_zoom = 2.0f;

            public GH_ImageSettings()
            {
            }

            /// <summary>
            /// Splits a full path into folder, name without extension, and extension (including its
            /// leading dot) through the Path helpers.
            /// </summary>
            public GH_ImageSettings(string filePath)
                : this(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath), Path.GetExtension(filePath))
            {
            }

            public GH_ImageSettings(string folder, string filename, string extension)
            {
                this.m_folder = folder;
                this.m_filename = filename;
                this.m_extension = extension;
            }

            public string Folder
            {
                get { return m_folder; }
                set { m_folder = value; }
            }

            public string FileName
            {
                get { return m_filename; }
                set { m_filename = value; }
            }

            public string Extension
            {
                get { return m_extension; }
                set { m_extension = value; }
            }

            /// <summary>
            /// A fixed 1000 x 1000 tile size, returned as a new Size on each call.
            /// GenerateHiResImage uses the whole extents instead on OSX.
            /// </summary>
            public static Size TileSize
            {
                get { return new Size(1000, 1000); }
            }

            public float Zoom
            {
                get { return m_zoom; }
                set { m_zoom = value; }
            }

            public Color BackColour
            {
                get { return m_backcolour; }
                set { m_backcolour = value; }
            }
        }
        #endregion
    }
}
