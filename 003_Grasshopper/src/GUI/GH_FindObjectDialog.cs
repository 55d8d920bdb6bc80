/*
 * Implements a floating search window tied to one canvas. Each edit of the search box splits the
 * query on spaces, asks the canvas document for at most 15 matching objects, and stacks them as
 * fixed-height rows in a scrolling list. While hits exist, the canvas paints a translucent white
 * veil over everything except a blob around the hits. Each row draws an arrow from the list toward
 * its object's on-screen position. Hovering picks a row and clicking moves the view to that
 * object. Setting Canvas hooks the canvas, its parent form and document events, and closing the
 * form unhooks them, so results only appear once Canvas is assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Delaunay;
using System.Linq;

namespace Grasshopper.GUI
{

  public class GH_FindObjectDialog : Form
  {

    /// <summary>
    /// Null until Canvas is set; searching returns no results and the overlay is not painted while
    /// it is null.
    /// </summary>
    private GH_Canvas m_canvas;
    /// <summary>
    /// Rebuilt from scratch by every NewSearch; row order is the order the document search
    /// returned.
    /// </summary>
    private List<GH_SearchHit> m_hits = new List<GH_SearchHit>();
    /// <summary>
    /// Index into m_hits of the hovered row, -1 for none; a later search can shrink m_hits, which
    /// is why the click handler range-checks it.
    /// </summary>
    private int m_selected = -1;
    /// <summary>
    /// Pixel height of one row; SetBox also uses it as the side of the square icon and arrow cells.
    /// </summary>
    private const int ItemHeight = 27;

    public GH_FindObjectDialog()
    {
      this.LocationChanged += GH_FindObjectDialog_LocationChanged;
      this.FormClosed += GH_FindObjectDialog_FormClosed;
      this.Load += GH_FindObjectDialog_Load;
      InitializeComponent();
    }

    void GH_FindObjectDialog_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
      txtSearch.Select();
    }

    void GH_FindObjectDialog_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Once unhooked, Canvas_PaintOverlay no longer runs, so this refresh repaints the canvas
      // without the veil.
      UnregisterAllEvents();
      if (m_canvas != null)
        m_canvas.Refresh();
    }

    public GH_Canvas Canvas
    {
      get { return m_canvas; }
      set
      {
        // The old canvas is unhooked before the swap so its events stop calling into this dialog;
        // assigning null ends in NewSearch showing no results.
        if (m_canvas != null)
        {
          UnregisterAllEvents();
          m_canvas = null;
        }

        m_canvas = value;

        RegisterAllEvents();
        NewSearch();
      }
    }

    private void RegisterAllEvents()
    {
      if (m_canvas != null)
      {
        // Moving the parent window moves the canvas on screen, which changes where each row's
        // arrow must point.
        Form parentForm = m_canvas.FindForm();
        if (parentForm != null)
          parentForm.LocationChanged += RemoteControl_LayoutChanged;

        m_canvas.SizeChanged += RemoteControl_LayoutChanged;
        // Paints the veil and hit outline on every canvas redraw.
        m_canvas.CanvasPrePaintWidgets += Canvas_PaintOverlay;
        m_canvas.Document_ObjectsAdded += DocumentObjectsChanged;
        m_canvas.Document_ObjectsDeleted += DocumentObjectsChanged;
      }
    }

    private void UnregisterAllEvents()
    {
      if (m_canvas != null)
      {
        Form parentForm = m_canvas.FindForm();
        if (parentForm != null)
          parentForm.LocationChanged -= RemoteControl_LayoutChanged;

        m_canvas.SizeChanged -= RemoteControl_LayoutChanged;
        m_canvas.CanvasPrePaintWidgets -= Canvas_PaintOverlay;
        m_canvas.Document_ObjectsAdded -= DocumentObjectsChanged;
        m_canvas.Document_ObjectsDeleted -= DocumentObjectsChanged;
      }
    }

    /// <summary>
    /// Added or deleted objects can invalidate the current hits, so the query is run again.
    /// </summary>
    private void DocumentObjectsChanged(GH_Document sender, EventArgs e)
    {
      NewSearch();
    }

    private void NewSearch()
    {
      //Extract search terms from query string
      m_hits.Clear();
      // Any of these leaves the hit list empty and shows the no-results icon instead.
      if (m_canvas == null || m_canvas.IsDocument == false || txtSearch.TextLength == 0) { SetNoResults(); return; }

      List<string> search_texts = new List<string>();
      // RemoveEmptyEntries drops runs of spaces, so "  add   number " yields the two terms "add"
      // and "number".
      search_texts.AddRange(txtSearch.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

      // search document for hits (in order of relevance) and return a maximum of n hits
      List<IGH_DocumentObject> hits = m_canvas.Document.FindObjects(search_texts, 15);
      // A null or empty result is handled the same as an empty query.
      if (hits == null || hits.Count == 0) { SetNoResults(); return; }

      // create searchhit items for each hit that consist out of the doc object [different namings] and the box size
      foreach(IGH_DocumentObject obj in hits)
      {
        m_hits.Add(new GH_SearchHit(obj));
      }

      // Boxes must be assigned before the list height is read from the last row; for three hits
      // the last Bottom is 81, giving a height of 81 + 27 = 108.
      LayoutHits();

      // set height of panellist
      pnlList.Height = m_hits[m_hits.Count - 1].m_box.Bottom + ItemHeight;

      // remove the no-results image from the panel background
      pnlContent.BackgroundImage = null;
      pnlList.Refresh();

      // Redraws the canvas so the veil and outline follow the new hits.
      Instances.RedrawCanvas();
    }

    private void SetNoResults()
    {
      // Collapsing the list reveals the content panel's centered error image; with m_hits empty,
      // HitOutline returns null and the redraw removes the veil.
      pnlList.Height = 0;
      pnlContent.BackgroundImageLayout = ImageLayout.Center;
      pnlContent.BackgroundImage = Resources.Res_SignalIcons.Error_40x40;
      Instances.RedrawCanvas();
    }

    private void LayoutHits()
    {
      if (m_hits == null)
        return;

      // Rows stack top to bottom across the full list width: row 2 spans y 54 to 81.
      int y = 0;
      for (int i = 0; i <= m_hits.Count - 1; i++)
      {
        m_hits[i].SetBox(new Rectangle(0, y, pnlList.Width, ItemHeight));
        y = m_hits[i].m_box.Bottom;
      }
    }

    /// <summary>
    /// One search result: the document object plus its row rectangle and the icon, text and arrow
    /// cells inside it.
    /// </summary>
    private class GH_SearchHit
    {
      public IGH_DocumentObject DocObject;
      public Rectangle m_box;
      public Rectangle m_boxIcon, m_boxText, m_boxDirection;
      public string m_text;

      public GH_SearchHit(IGH_DocumentObject obj)
      {
        this.DocObject = obj;
      }

      /// <summary>
      /// For a 193 x 27 row: icon cell x 3 to 30, arrow cell x 166 to 193, text cell x 30 to 166.
      /// </summary>
      public void SetBox(Rectangle box)
      {
        m_box = box;
        m_boxIcon = box;
        m_boxIcon.X += 3;
        m_boxIcon.Width = m_boxIcon.Height;

        m_boxDirection = box;
        m_boxDirection.Width = m_boxDirection.Height;
        m_boxDirection.X = box.Right - m_boxDirection.Width;

        // text box lies between the icon and the directional image
        m_boxText = Rectangle.FromLTRB(m_boxIcon.Right, box.Top, m_boxDirection.Left, box.Bottom);
      }
    }

    private void txtSearch_TextChanged(object sender, EventArgs e)
    {
      NewSearch();
    }

    private void GH_FindObjectDialog_LocationChanged(object sender, EventArgs e)
    {
      // Arrows aim at screen positions, so moving the dialog changes their direction.
      pnlList.Refresh();
    }

    private void RemoteControl_LayoutChanged(object sender, EventArgs e)
    {
      pnlList.Refresh();
    }

    private GraphicsPath HitOutline()
    {
      // Returning null tells Canvas_PaintOverlay to skip the veil.
      if (m_hits == null) { return null; }
      if (m_hits.Count == 0) { return null; }

      List<RectangleF> boxes = new List<RectangleF>(m_hits.Count);
      for (int i = 0; i <= m_hits.Count - 1; i++)
      {
        // Bounds are in canvas coordinates, matching the graphics the overlay draws with.
        boxes.Add(m_hits[i].DocObject.Attributes.Bounds);
      }

      return GH_GDI_Util.Freeform_Blob(boxes, 20, 3.0);
    }

    private GraphicsPath RemotePoints()
    {
      if (m_hits == null) { return null; }
      // Fewer than three hit centers cannot form a face, so nothing is built.
      if (m_hits.Count < 3) { return null; }

      Node2List vertices = new Node2List();
      foreach (GH_SearchHit hit in m_hits)
      {
        RectangleF bnds = hit.DocObject.Attributes.Bounds;
        double x = 0.5 * (bnds.Left + bnds.Right);
        double y = 0.5 * (bnds.Top + bnds.Bottom);
        vertices.Append(new Node2(x, y));
      }

      // Collects the faces built over the hit centers and draws a 6-pixel circle at each face's
      // center.
      List<Face> faces = Solver.Solve_Faces(vertices, 2.0);
      if (faces == null) { return null; }
      if (faces.Count == 0) { return null; }

      GraphicsPath path = new GraphicsPath();
      foreach (FaceEx face in faces)
      {
        path.AddEllipse(Convert.ToSingle(face.center.x) - 3.0f, Convert.ToSingle(face.center.y) - 3.0f, 6.0f, 6.0f);
      }

      return path;
    }

    private void Canvas_PaintOverlay(GH_Canvas sender)
    {
      GraphicsPath path = HitOutline();
      if (path == null) { return; }

      // The veil covers the visible canvas minus the blob, so only the hits stay clear; alpha 150
      // of 255 keeps the rest faintly visible.
      Region region = new Region(sender.Viewport.VisibleRegion);
      region.Exclude(path);

      SolidBrush shade_brush = new SolidBrush(Color.FromArgb(150, Color.White));
      sender.Graphics.FillRegion(shade_brush, region);
      shade_brush.Dispose();
      region.Dispose();

      Pen pen = new Pen(Color.Black, 1.5f);
      pen.DashPattern = new float[] { 3, 2 };
      pen.DashCap = DashCap.Round;
      sender.Graphics.DrawPath(pen, path);
      pen.Dispose();

      path.Dispose();

      // The canvas redraws on pan and zoom, so refreshing the list here keeps the arrows aimed at
      // the objects.
      pnlList.Refresh();
    }

    public int SelectedHit
    {
      get { return m_selected; }
      set
      {
        // Skipping unchanged values avoids repainting the list on every mouse move inside the same
        // row.
        if (m_selected == value)
        return;

        m_selected = value;
        pnlList.Refresh();
      }
    }

    private void pnlList_MouseClick(object sender, MouseEventArgs e)
    {
      if (SelectedHit < 0 || SelectedHit >= m_hits.Count) return;
      IGH_DocumentObject obj = m_hits[SelectedHit].DocObject;
      RectangleF box = GH_Convert.ToRectangle(obj.Attributes.Bounds);

      Rectangle client_box = m_canvas.RectangleToClient(this.pnlContent.RectangleToScreen(m_hits[SelectedHit].m_box));
      Point screen_pos = new Point();
      PointF world;
      // The row's edge distances to the canvas edges pick a side: the object's right edge is
      // placed 15 px left of the row, otherwise its left edge 15 px right of it, at the row's
      // vertical center.
      if (Math.Abs(client_box.Left - m_canvas.Left) > Math.Abs(client_box.Right - m_canvas.Right))
      {
        // right part of screen is more visible
        screen_pos = new Point(client_box.Left - 15, client_box.Top + client_box.Height / 2);
        world = new PointF(box.Right, 0.5f * (box.Top + box.Bottom));
      }
      else
      {
        // left part of screen is more visible
        screen_pos = new Point(client_box.Right + 15, client_box.Top + client_box.Height / 2);
        world = new PointF(box.X , 0.5f * (box.Top + box.Bottom));
      }

      // Pairs that screen point with the chosen world point of the object's bounds and applies the
      // result to the canvas.
      GH_NamedView fov = new GH_NamedView(m_canvas.Viewport, screen_pos, world);
      fov.SetToViewport(m_canvas, 200);

    }

    private void pnlList_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_hits == null || m_hits.Count == 0)
      {
        SelectedHit = -1;
        return;
      }

      // If the pointer is below every row, no row matches and the previous selection stays.
      for (int i = 0; i <= m_hits.Count - 1; i++)
      {
        if (m_hits[i].m_box.Contains(e.Location))
        {
          SelectedHit = i;
          return;
        }
      }
    }

    private void pnlList_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.Clear(this.BackColor);

      if (m_hits == null)
        return;
      if (m_hits.Count == 0)
        return;

      // Layout is redone on each paint so rows follow width changes of the list panel.
      LayoutHits();

      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

      for (int i = 0; i <= m_hits.Count - 1; i++)
      {
        if (i == SelectedHit) { continue; }
        RenderHit(e.Graphics, i);
      }

      // The selected row is drawn last so its shadows lie over its neighbours.
      if (SelectedHit >= 0)
      {
        RenderHit(e.Graphics, SelectedHit);
      }

    }

    private T Q<T>(bool exp, T true_part, T false_part)
    {
      return (exp ? true_part : false_part);
    }

    private void RenderHit(Graphics G, int index)
    {
      if (index >= m_hits.Count) { return; }

      Color bg_color = BackColor;
      // Unselected text is drawn at alpha 150, full ForeColor only for the hovered row.
      Color fg_color = Color.FromArgb(150, ForeColor);

      if (index == SelectedHit)
      {
        bg_color = GH_GraphicsUtil.ScaleColour(BackColor, 1.15);
        fg_color = ForeColor;
      }
      else if ((index % 2) == 1)
        bg_color = GH_GraphicsUtil.ScaleColour(BackColor, 0.85);

      // Objects selected on the canvas get their row blended halfway toward green.
      if (m_hits[index].DocObject.Attributes.Selected)
        bg_color = GH_GraphicsUtil.BlendColour(bg_color, Color.LawnGreen, 0.5);

      SolidBrush bgbrush = new SolidBrush(bg_color);
      SolidBrush fgbrush = new SolidBrush(fg_color);
      StringFormat stringformat = new StringFormat();

      stringformat.Alignment = StringAlignment.Near;
      stringformat.LineAlignment = StringAlignment.Center;
      stringformat.Trimming = StringTrimming.EllipsisCharacter;
      stringformat.FormatFlags = StringFormatFlags.NoWrap;
      
      // draw background
      Rectangle box = m_hits[index].m_box;
      if (index == SelectedHit)
      {
        // Shadows above and below the hovered row span the whole dialog width, followed by black
        // edge lines.
        GH_GraphicsUtil.ShadowHorizontal(G, 0, this.Width, box.Y, 15, false, 80);
        GH_GraphicsUtil.ShadowHorizontal(G, 0, this.Width, box.Bottom, 15, true, 80);
        G.FillRectangle(bgbrush, box);
        G.DrawLine(Pens.Black, 0, box.Y, this.Width, box.Y);
        G.DrawLine(Pens.Black, 0, box.Bottom, this.Width, box.Bottom);
      }
      else
      {
        G.FillRectangle(bgbrush, box);
      }

      // draw icon from object type
      Rectangle iconbox = m_hits[index].m_boxIcon;
      iconbox.Y += 1;
      Bitmap icon = m_hits[index].DocObject.Icon_24x24;
      // Objects without their own icon get the generic unknown-object icon.
      if (icon == null) { icon = Resources.Res_ObjectIcons.Obj_Unknown_24x24; }
      GH_GraphicsUtil.RenderCenteredIcon(G, iconbox, icon);

      // write description of object, first the actual name of the object, and if different, its nickname
      Rectangle textbox = m_hits[index].m_boxText;
      textbox.Inflate(-2, -1);
      string nickname = m_hits[index].DocObject.NickName;
      string name = m_hits[index].DocObject.Name;
      // The nickname is shown in brackets only when it differs from the name ignoring case:
      // "Addition" with "A" gives "Addition [A]", with "addition" just "Addition".
      if (string.IsNullOrEmpty(nickname) || nickname.Equals(name, StringComparison.OrdinalIgnoreCase))
      { G.DrawString(string.Format("{0}", name), Font, fgbrush, textbox, stringformat); }
      else
      { G.DrawString(string.Format("{0} [{1}]", name, nickname), Font, fgbrush, textbox, stringformat); }

      // draw a directional arrow towards searched item
      Rectangle arrowbox = m_hits[index].m_boxDirection;
      // The object's bounds go from canvas coordinates to canvas pixels, then to screen, then to
      // list-panel coordinates, so the arrow can point at objects outside the panel.
      RectangleF target = m_hits[index].DocObject.Attributes.Bounds;
      target = m_canvas.Viewport.ProjectRectangle(target);
      target = m_canvas.RectangleToScreen(GH_Convert.ToRectangle(target));
      target = pnlList.RectangleToClient(GH_Convert.ToRectangle(target));
      DrawDirArrow(G, arrowbox, target);
    }

    private void DrawDirArrow(Graphics G, RectangleF arrow_box, RectangleF target_box)
    {
      float tx = arrow_box.X + 0.5f * arrow_box.Width;
      float ty = arrow_box.Y + 0.5f * arrow_box.Height;
      PointF tail = new PointF(tx, ty);
      // The head lies on the target box at the point nearest the arrow cell center.
      PointF head = GH_GraphicsUtil.BoxClosestPoint(tail, target_box);
      DrawDirArrow(G, new PointF(tx, ty), head);

      return;
    }

    private void DrawDirArrow(Graphics G, PointF tail, PointF head)
    {
      float dx = head.X - tail.X;
      float dy = head.Y - tail.Y;
      double angle = Math.Atan2(dy, dx);
      Matrix xform = G.Transform;
      xform.Translate(tail.X, tail.Y);
      // The arrow shape points along +Y, hence the 90-degree offset: a target straight to the
      // right gives angle 0, a rotation of -90 degrees, and maps (0, 1) to (1, 0).
      xform.Rotate(Convert.ToSingle(180.0 * angle / Math.PI) - 90.0f);
      G.Transform = xform;
      DrawDirArrow(G);
      G.ResetTransform();
      return;
    }

    private void DrawDirArrow(Graphics G)
    {
      GraphicsPath path = new GraphicsPath();
      int n = 3;
      // With n = 3 the tip is at (0, 9), the head's wings at x = ±6 on y = 0 and the shaft 6 px
      // wide down to y = -9.
      path.AddLines(new Point[] { new Point(0, 3 * n), new Point(2 * n, 0), new Point(n, 0), new Point(n, -3 * n), new Point(-1 * n, -3 * n), new Point(-1 * n, 0), new Point(-2 * n, 0) });
      path.CloseAllFigures();
      LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 3 * n), new Point(0, -2 * n), Color.FromArgb(80, 80, 80), Color.FromArgb(0, 0, 0));
      brush.WrapMode = WrapMode.TileFlipXY;
      G.FillPath(brush, path);
      G.DrawPath(Pens.Black, path);
      path.Dispose();
      brush.Dispose();
      return;
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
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

    /// <summary>
    /// The search box and a 10 px spacer are docked at the top and the content panel fills the
    /// rest; pnlList is docked inside the auto-scrolling content panel, so the Height NewSearch
    /// sets controls the scroll range.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.txtSearch = new TextBox();
      this.pnlContent = new Panel();
      this.pnlList = new GH_DoubleBufferedPanel();
      this.Panel2 = new Panel();
      this.pnlContent.SuspendLayout();
      this.SuspendLayout();

      this.txtSearch.BorderStyle = BorderStyle.FixedSingle;
      this.txtSearch.Dock = DockStyle.Top;
      this.txtSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
      this.txtSearch.Location = new Point(0, 0);
      this.txtSearch.Name = "txtSearch";
      this.txtSearch.Size = new Size(197, 22);
      this.txtSearch.TabIndex = 3;
      this.txtSearch.TextAlign = HorizontalAlignment.Center;
      this.pnlContent.AutoScroll = true;
      this.pnlContent.BackgroundImageLayout = ImageLayout.Center;
      this.pnlContent.BorderStyle = BorderStyle.Fixed3D;
      this.pnlContent.Controls.Add(this.pnlList);
      this.pnlContent.Dock = DockStyle.Fill;
      this.pnlContent.Location = new Point(0, 32);
      this.pnlContent.Name = "pnlContent";
      this.pnlContent.Size = new Size(197, 218);
      this.pnlContent.TabIndex = 4;
      this.pnlList.Dock = DockStyle.Top;
      this.pnlList.Location = new Point(0, 0);
      this.pnlList.Name = "pnlList";
      this.pnlList.Size = new Size(193, 41);
      this.pnlList.TabIndex = 0;
      this.Panel2.Dock = DockStyle.Top;
      this.Panel2.Location = new Point(0, 22);
      this.Panel2.Name = "Panel2";
      this.Panel2.Size = new Size(197, 10);
      this.Panel2.TabIndex = 5;
      this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(197, 250);
      this.Controls.Add(this.pnlContent);
      this.Controls.Add(this.Panel2);
      this.Controls.Add(this.txtSearch);
      this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_FindObjectDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.StartPosition = FormStartPosition.Manual;
      this.Text = "Find…";
      this.pnlContent.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    private TextBox withEventsField_txtSearch;
    /// <summary>
    /// Replacing the text box moves the TextChanged handler along with it, so the assignment in
    /// InitializeComponent is what starts searching on each edit.
    /// </summary>
    internal TextBox txtSearch
    {
      get { return this.withEventsField_txtSearch; }
      set
      {
        if (this.withEventsField_txtSearch != null)
        {
          this.withEventsField_txtSearch.TextChanged -= this.txtSearch_TextChanged;
        }
        this.withEventsField_txtSearch = value;
        if (this.withEventsField_txtSearch != null)
        {
          this.withEventsField_txtSearch.TextChanged += this.txtSearch_TextChanged;
        }
      }
    }
    internal Panel pnlContent;
    private GH_DoubleBufferedPanel withEventsField_pnlList;
    /// <summary>
    /// Same rewiring for the list's click, hover and paint handlers.
    /// </summary>
    internal GH_DoubleBufferedPanel pnlList
    {
      get { return this.withEventsField_pnlList; }
      set
      {
        if (this.withEventsField_pnlList != null)
        {
          this.withEventsField_pnlList.MouseClick -= this.pnlList_MouseClick;
          this.withEventsField_pnlList.MouseMove -= this.pnlList_MouseMove;
          this.withEventsField_pnlList.Paint -= this.pnlList_Paint;
        }
        this.withEventsField_pnlList = value;
        if (this.withEventsField_pnlList != null)
        {
          this.withEventsField_pnlList.MouseClick += this.pnlList_MouseClick;
          this.withEventsField_pnlList.MouseMove += this.pnlList_MouseMove;
          this.withEventsField_pnlList.Paint += this.pnlList_Paint;
        }
      }
    }
    internal Panel Panel2;
    private System.ComponentModel.IContainer components;
  }
}
