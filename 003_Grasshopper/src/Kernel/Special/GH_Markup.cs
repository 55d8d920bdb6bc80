using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Grasshopper;
using Grasshopper.GUI.HTML;


namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// The GH_Markup class provides the object proxy for the Markup object.
  /// </summary>
  public class GH_MarkupAttributes : GH_Attributes<GH_Markup>
  {
    /// <summary>
    /// Defines the style of a grasshopper markup.
    /// This enumerator had to be introduced because System.Drawing.Drawing2D.DashStyle
    /// has a Custom style that cannot be serialized and transferred to the interface.
    /// </summary>
    public enum GH_MarkupDashPattern
    {
      /// <summary>Solid pattern</summary>
      Solid,
      /// <summary>[ . . . ]</summary>
      Dot,
      /// <summary>[ — — ]</summary>
      Dash,
      /// <summary>[ — ∙— ]</summary>
      DashDot,
      /// <summary>[ ∙— ∙— ]</summary>
      DoubleDash,
    }

    /// <summary>
    /// Stores width of the line. The actual pen distribution takes place right
    /// inside the Render method, according to canvas status.
    /// For display simplicity.
    /// </summary>
    protected float m_width = 3.0f;
    /// <summary>
    /// Stores line colour.
    /// </summary>
    protected Color m_color = Color.Black;
    /// <summary>
    /// Stores dash pattern of the line.
    /// </summary>
    protected GH_MarkupDashPattern m_pattern;
    /// <summary>
    /// Draws the vertices instead of the lines.
    /// </summary>
    protected bool m_vertices = false;
    private GraphicsPath m_path; // Used for faster rendering of strokes.

        /// <summary>
        /// Initializes a new instance of the GH_MarkupAttributes class.
        /// </summary>
        /// <param name="owner">Owner to attribute.</param>
    public GH_MarkupAttributes( GH_Markup owner )
      : base( owner )
    { }

        /// <summary>
        /// Overridden from GH_Attributes.
        /// </summary>
    public override bool HasInputGrip
    {
      get { return false; }
    }
        /// <summary>
        /// Overridden from GH_Attributes.
        /// </summary>
    public override bool HasOutputGrip
    {
      get { return false; }
    }
        /// <summary>
        /// Overridden from GH_Attributes.
        /// </summary>
    public override string PathName
    {
      get { return "Sketch"; }
    }
        /// <summary>
        /// Overridden from GH_Attributes.
        /// </summary>
    public override bool TooltipEnabled
    {
      get { return false; }
    }
        /// <summary>
        /// Overridden from GH_Attributes.
        /// </summary>
    public override bool AllowMessageBalloon
    {
      get { return false; }
    }

    /// <summary>
    /// Gets or sets the width of the stroke.
    /// </summary>
    public float Width
    {
      get { return m_width; }
      set { m_width = value; }
    }
    /// <summary>
    /// Gets or sets the colour of the stroke.
    /// </summary>
    public Color Colour
    {
      get { return m_color; }
      set { m_color = value; }
    }
    /// <summary>
    /// Gets or sets the dash pattern for the stroke.
    /// </summary>
    public GH_MarkupDashPattern DashPattern
    {
      get { return m_pattern; }
      set { m_pattern = value; }
    }
    /// <summary>
    /// Sets the dash pattern for the stroke, using an integer as input.
    /// </summary>
    /// <param name="pattern">The dash pattern as integer: 0 = Solid, 1 = Dot, 2 = Dash, 3 = DashDot, 4 = DoubleDash. Any other value yields Solid.</param>
    public void SetDashPattern(int pattern)
    {
      // Every value outside 1 to 4, including negatives, falls to Solid.
      switch (pattern)
      {
        default:
          m_pattern = GH_MarkupDashPattern.Solid;
          break;
        case (1):
          m_pattern = GH_MarkupDashPattern.Dot;
          break;
        case (2):
          m_pattern = GH_MarkupDashPattern.Dash;
          break;
        case (3):
          m_pattern = GH_MarkupDashPattern.DashDot;
          break;
        case (4):
          m_pattern = GH_MarkupDashPattern.DoubleDash;
          break;
      }
    }

    /// <summary>
    /// Gets or sets whether the vertices are drawn instead of the strokes.
    /// </summary>
    public bool DrawVertices
    {
      get
      {
        return m_vertices;
      }
      set
      {
        m_vertices = value;
      }
    }
    /// <summary>
    /// Overridden from GH_Attributes.
    /// </summary>
    public override bool IsPickRegion( PointF pt )
    {
      RectangleF bounds = this.Bounds;
      // This is a cheap rejection against the inflated bounds before the per-stroke closest point
      // search.
      bounds.Inflate( 5.0f, 5.0f );
      if ( !bounds.Contains( pt ) ) { return false; }

      Point3d p = new Point3d( pt.X, pt.Y, 0.0 );
      foreach ( Polyline mark in Owner.Marks )
      {
        double t = mark.ClosestParameter( p );
        // The hit tolerance is 6 units or half the stroke width, whichever is larger. For example,
        // width 20 allows 10 units from the centre line.
        if ( ( mark.PointAt( t ).DistanceTo( p ) < Math.Max( 6.0f, 0.5f * m_width ) ) )
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Overridden from GH_Attributes.
    /// </summary>
    public override bool IsPickRegion( RectangleF rec,
                                       GH_PickBox method )
    {
      switch ( method )
      {
                case GH_PickBox.Crossing: return BoxRelation_Crossing( rec );
                case GH_PickBox.Window: return BoxRelation_Window( rec );
        default: break;
      }

      return false;
    }

    /// <summary>
    /// Tests whether the strokes are entirely contained in the box.
    /// </summary>
    protected bool BoxRelation_Window( RectangleF box )
    {
      // A null path means either no stroke has two distinct points or the layout was expired and
      // not yet rendered; in both cases the box selection misses.
      if ( m_path == null ) return false;

      RectangleF bounds = m_path.GetBounds();
      // The path holds only centre lines, so half the width is added on each side to cover the
      // drawn ink.
      bounds.Inflate( 0.5f * Width, 0.5f * Width );

      return box.Contains( bounds );
    }

    /// <summary>
    /// Tests whether the strokes cross the box.
    /// </summary>
    protected bool BoxRelation_Crossing( RectangleF box )
    {
      if ( m_path == null ) return false;

      RectangleF bounds = m_path.GetBounds();
      bounds.Inflate( 0.5f * Width, 0.5f * Width );
      if ( !box.IntersectsWith( bounds ) ) return false;

      GraphicsPath alt = (GraphicsPath)m_path.Clone();
      // The path is widened with the selection pen, which is 6 units wider than the stroke, so a
      // crossing box hits the same area that is highlighted on screen.
      Pen penalt = this.Pen_Selected;
      alt.Widen( penalt );
      penalt.Dispose();


      Region region = new Region( alt );
      region.Intersect( box );
      
      // Region.IsEmpty needs a Graphics to evaluate against, so one is borrowed from the active
      // canvas and disposed right after.
      Graphics gr = Instances.ActiveCanvas.GetGraphicsObject( true );
      bool visible = !region.IsEmpty( gr );
      gr.Dispose();

      alt.Dispose();
      region.Dispose();

      return visible;
    }

    /// <summary>
    /// Overridden from GH_Attributes.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDoubleClick( GH_Canvas sender,
                                                                 GH_CanvasMouseEvent e )
    {
      switch ( e.Button )
      {
        case ( MouseButtons.Left ):
          Owner.Menu_AttributesClicked( null, null );
          return GH_ObjectResponse.Handled;
      }

      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Overridden from GH_Attributes.
    /// </summary>
    public override void ExpireLayout()
    {
      base.ExpireLayout();

      if ( m_path != null )
      {
        m_path.Dispose();
        m_path = null;
      }
    }

    /// <summary>
    /// Layout function. Overridden for the Markup object so that we get the new top left corner for the markup.
    /// </summary>
    protected override void Layout()
    {
     
        // recompute the bounding box
      BoundingBox bbox = Owner.Marks.BoundingBox;

      // With no strokes the box is invalid, so the bounds fall back to a 1x1 rectangle at the
      // pivot and the strokes are not moved.
      if (!bbox.IsValid)
      {
        this.Bounds = new RectangleF(this.Pivot, new SizeF(1, 1));
        return;
      }

      // The strokes are shifted so that their box minimum lands on the pivot, which is how moving
      // the pivot drags the strokes along. For example, pivot (100,50) and box minimum (80,40)
      // give a shift of (20,10).
      double deltaX, deltaY;
      deltaX = Pivot.X - bbox.Min.X;
      deltaY = Pivot.Y - bbox.Min.Y;

      Transform translation = Transform.Translation(deltaX, deltaY, 0);

      // after recomputing the deltas, adjust the underlying markup geometry
      Owner.Marks.Transform(translation);

      // The size comes from the box taken before the shift, which is correct because a translation
      // does not change width or height.
      Bounds = new RectangleF(Pivot.X, Pivot.Y, Convert.ToSingle(bbox.Max.X - bbox.Min.X), Convert.ToSingle(bbox.Max.Y - bbox.Min.Y));

    }

    /// <summary>
    /// Updates the attribute to accurately represent the new state of the underlying Markup object.
    /// </summary>
    public void UpdateUIData()
    {
      // Pull bounding box
      BoundingBox bbox = Owner.Marks.BoundingBox;

      if (!bbox.IsValid)
      {
        return;
      }

      // Convert.ToInt32 rounds to the nearest integer, with halves going to even, so the bounds
      // snap to whole canvas units.
      Bounds = Rectangle.FromLTRB(Convert.ToInt32(bbox.Min.X), Convert.ToInt32(bbox.Min.Y), Convert.ToInt32(bbox.Max.X), Convert.ToInt32(bbox.Max.Y));
      // The pivot is set to the box corner so that the next Layout call finds a shift of about
      // zero and leaves the strokes where they are.
      Pivot = this.Bounds.Location;
    }

    /// <summary>
    /// Overridden from GH_Attributes.
    /// </summary>
    protected override void PrepareForRender( GH_Canvas canvas )
    {
      if ( m_path != null ) return; // Didn't EXPIRE
      // The path is cached and rebuilt only after ExpireLayout has disposed it and set it to null,
      // so any change to the strokes or the width must be followed by ExpireLayout or the canvas
      // keeps drawing the old path.
      m_path = Owner.Marks.ToGraphicsPath();
    }

        /// <summary>
        /// Renders specified GH_markup object.
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="graphics">Graphics interface to render to.</param>
        /// <param name="channel"></param>
    protected override void Render( GH_Canvas canvas,
                                    Graphics graphics,
                                    GH_CanvasChannel channel )
    {

      switch ( channel )
      {
        case GH_CanvasChannel.Objects:
          if ( m_path == null ) return;

          RectangleF vb = Bounds;
          // The visibility margin is the width plus 10, so thick strokes near the edge of the view
          // are not culled too early.
          if ( !canvas.Viewport.IsVisible( ref vb, m_width + 10f ) ) { return; }

          if ( m_vertices || m_path == null )
          {
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            foreach ( Polyline mark in Owner.Marks )
            {
              for ( int i = 0; i <= mark.Count - 1; i++ )
              {
                RectangleF bounds = new RectangleF( Convert.ToSingle( mark[i].X ), Convert.ToSingle( mark[i].Y ), 10, 10 );
                graphics.FillEllipse( Brushes.Black, bounds );
              }
            }
            graphics.SmoothingMode = SmoothingMode.HighQuality;
          }
          else
          {
            if ( Selected )
            {
              // The selection pen is drawn first so that the normal stroke lies on top of the
              // yellow halo.
              var penS = this.Pen_Selected;
              graphics.DrawPath( penS, m_path );
              penS.Dispose();
            }

            var penA = this.Pen_Enabled( canvas );
            graphics.DrawPath( penA, m_path );
            penA.Dispose();
          }
          break;
        default:
          break;
      }
    }

        /// <summary>
        /// Gets a pen suitable for drawing a selected Markup object.
        /// Dispose after use.
        /// </summary>
    public Pen Pen_Selected
    {
      get
      {
        // The pen is 6 units wider than the stroke, giving a 3 unit yellow halo on each side. The
        // caller owns the pen and must dispose it.
        return new Pen( Color.FromArgb( 200, 255, 255, 000 ), m_width + 6.0f )
        {
          EndCap = LineCap.Round,
          StartCap = LineCap.Round,
          LineJoin = LineJoin.Round,
          MiterLimit = 2.0f
        };
      }
    }

    /// <summary>
    /// Gets a pen suitable for drawing an active Markup object.
    /// Dispose after use.
    /// </summary>
    public Pen Pen_Enabled( GH_Canvas iCanvas )
    {
      var penA = new Pen( m_color, m_width );
      penA.LineJoin = LineJoin.Round;
      penA.StartCap = LineCap.Round;
      penA.EndCap = LineCap.Round;
      penA.MiterLimit = 2.0f;

      AssignDashProperties( penA, m_pattern, iCanvas );

      return penA;
    }
    /// <summary>
    /// Gets a pen suitable for drawing a non-active Markup object.
    /// Dispose after use.
    /// </summary>
    public Pen Pen_Disabled
    {
      get
      {
        return new Pen( Color.FromArgb( 100, 000, 000, 000 ), m_width )
        {
          LineJoin = LineJoin.Round,
          StartCap = LineCap.Round,
          EndCap = LineCap.Round,
          MiterLimit = 2.0f
        };
      }
    }

    /// <summary>
    /// Assigns dash style properties to a pen.
    /// </summary>
    /// <param name="iPen">Pen to which you want to assign dash pattern properties.</param>
    /// <param name="iPattern">Pattern to assign.</param>
    /// <param name="iCanvas">Canvas on which the pen is being used.</param>
    public static void AssignDashProperties( Pen iPen,
                                             GH_MarkupDashPattern iPattern,
                                             GH_Canvas iCanvas )
    {

      // Plen is the pen width in screen pixels. For example, zoom 0.25 with width 3 gives 0.75,
      // which is below 0.9, so the line is drawn solid because dashes that thin would not show.
      float plen = iCanvas.Viewport.Zoom * iPen.Width;

      if ( plen < 0.9f )
      {
        iPen.DashStyle = DashStyle.Solid;
        return;
      }

      switch ( iPattern )
      {
        case ( GH_MarkupDashPattern.Solid ):
          iPen.DashStyle = DashStyle.Solid;
          break;
        case ( GH_MarkupDashPattern.Dot ):
          // GDI+ reads dash pattern entries as multiples of the pen width, so the dashes grow with
          // the width. With width 3, a Dot is a 3 pixel mark followed by a 3 pixel gap.
          iPen.DashPattern = new float[]
          {
            1,
            1
          };
          break;
        case ( GH_MarkupDashPattern.Dash ):
          iPen.DashPattern = new float[]
          {
            2,
            1.5f
          };
          break;
        case ( GH_MarkupDashPattern.DashDot ):
          iPen.DashPattern = new float[]
          {
            2,
            1,
            1,
            1
          };
          break;
        case ( GH_MarkupDashPattern.DoubleDash ):
          iPen.DashPattern = new float[]
          {
            2,
            1f,
            2f,
            4f
          };
          break;
      }
    }

    /// <summary>
    /// Before reading / writing, make sure you call the base method.
    /// Overridden from GH_Attributes.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public override bool Write( GH_IWriter writer )
    {
      bool rc = base.Write( writer );

      GH_IWriter chunk = writer.CreateChunk( "SketchProperties" );
      chunk.SetSingle( "Width", m_width );
      chunk.SetDrawingColor( "Color", m_color );

      // These integer codes are the file format, so they must not be tied to enum order.
      // Renumbering the enum must leave them unchanged.
      switch ( m_pattern )
      {
        case GH_MarkupDashPattern.Solid:
          chunk.SetInt32( "Pattern", 0 );
          break;
        case GH_MarkupDashPattern.Dot:
          chunk.SetInt32( "Pattern", 1 );
          break;
        case GH_MarkupDashPattern.Dash:
          chunk.SetInt32( "Pattern", 2 );
          break;
        case GH_MarkupDashPattern.DashDot:
          chunk.SetInt32( "Pattern", 3 );
          break;
        case GH_MarkupDashPattern.DoubleDash:
          chunk.SetInt32( "Pattern", 4 );
          break;
      }
      return rc;
    }

        /// <summary>
        /// Before reading / writing, make sure you call the base method.
        /// Overridden from GH_Attributes.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
    public override bool Read( GH_IReader reader )
    {
      if ( !base.Read( reader ) ) { return false; }
      GH_IReader chunk = reader.FindChunk( "SketchProperties" );
      // A missing properties chunk fails the read, while the base attributes have already been
      // read.
      if ( chunk == null ) { reader.AddMessage( "Sketch properties chunk is missing, archive is corrupt.", GH_Message_Type.error ); return false; }

      m_width = chunk.GetSingle( "Width" );
      m_color = chunk.GetDrawingColor( "Color" );

      // An unknown pattern code leaves the current pattern in place. The codes 0 to 4 must stay in
      // step with Write and SetDashPattern.
      switch ( chunk.GetInt32( "Pattern" ) )
      {
        case 0:
          m_pattern = GH_MarkupDashPattern.Solid;
          break;
        case 1:
          m_pattern = GH_MarkupDashPattern.Dot;
          break;
        case 2:
          m_pattern = GH_MarkupDashPattern.Dash;
          break;
        case 3:
          m_pattern = GH_MarkupDashPattern.DashDot;
          break;
        case 4:
          m_pattern = GH_MarkupDashPattern.DoubleDash;
          break;
      }
      return true;
    }

  }

  /// <summary>
    /// GH_Markup defines the sketch object that may or may not live on a 
    /// Grasshopper Document. The sketch object can live without attributes.
    /// </summary>
    public class GH_Markup : GH_DocumentObject
    {
        private GH_MarkupCollection m_marks = new GH_MarkupCollection();
        /// <summary>
        /// Defines a Polyline Reduction Manager for Simplification Options. 
        /// </summary>
        private GH_PolylineReductionSetManager m_ReductionManager;

        /// <summary>
        /// Initializes a new instance of the GH_Markup class.
        /// </summary>
        public GH_Markup() : base(new GH_InstanceDescription("Sketch", "Sketch", "A series of doodles", "Params", "Util"))
        {

        }

        /// <summary>
        /// Overridden from GH_DocumentObject.
        /// </summary>
        public override void CreateAttributes()
        {
            this.m_attributes = new GH_MarkupAttributes(this);
        }

        /// <summary>
        /// Gets the GH_Marks collection.
        /// </summary>
        public GH_MarkupCollection Marks
        {
            get
            {
                return m_marks;
            }
        }
        
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{2844FEC5-142D-4381-BD5D-4CBCEF6D6FED}"); }
        }
        protected override Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Obj_Markup_24x24; }
        }

        public void UpdateAttributeData()
        {
            ((GH_MarkupAttributes)Attributes).UpdateUIData();
        }

        #region Source based records
        /// <summary>
        /// Provides an unparsed HTML encoded help record that can be formatted and displayed in user interface elements.
        /// <para>Use the HtmlFormatter to produce the help record.</para>
        /// </summary>
        /// <since>5.0</since>
        protected internal override string HtmlHelp_Source()
        {
            var f = new GH_HtmlFormatter(this, "Sketch Object", "A sketch object is a collection of freehand strokes on the Canvas."
                                            + " You can only make a new Sketch object through the Main window menu or the Canvas toolbar."
                                            + " All the strokes in one Sketch object share their display properties (line width, colour and pattern). <BR> <BR> "
                                            + Environment.NewLine
                                            + "You can change these properties while you draw the sketch, or you can modify Sketch attributes after the fact"
                                            + " through the menu or by double clicking a sketch object.");
            f.ContactURI = "sketch.support@contact.example";
            f.AddRemark("Sketch objects can translate themselves to and from Rhino curves. This allows you to use Rhino commands to draw sketch objects: <BR>"
                                            + Environment.NewLine
                                            + "1. make a new sketch in Grasshopper. <BR>"
                                            + Environment.NewLine
                                            + "2. send the sketch curves to Rhino. This gives you an indication of size and position. <BR>"
                                            + Environment.NewLine
                                            + "3. make some curves in Rhino and place them in the same general area as the sketch curves. <BR>"
                                            + Environment.NewLine
                                            + "4. load the Rhino curves. The curves in the Sketch object will be replaced. <BR>",
                                             GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            
            return f.HtmlFormat();
        }
        #endregion


        /// <summary>
        /// Creates a new collection of menu items for users to select from.
        /// </summary>
        /// <returns>True if the menu items were successfully appended.</returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Attributes", Menu_AttributesClicked, GH_GraphicsUtil.CreateColourIcon(16, 16, Color.Black));
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Send to Rhino", Menu_SendToRhinoClicked);
            Menu_AppendItem(menu, "Load from Rhino", Menu_LoadFromRhinoClicked);
            Menu_AppendSeparator(menu);
            ToolStripMenuItem smoothingItem = Menu_AppendItem(menu, "Simplify");
            {
                if (m_ReductionManager != null)
                {
                    m_ReductionManager = null;
                }
                // A new reduction set is built from the current strokes every time the menu opens,
                // so the slider always simplifies from what is drawn now.
                m_ReductionManager = new GH_PolylineReductionSetManager(m_marks.m_list);

                TrackBar bar = new TrackBar();
                bar.SetRange(0, 30);
                bar.Value = 0;
                bar.BackColor = System.Drawing.SystemColors.Window;
                bar.ValueChanged += TrackBack_ValueChanged;
                Menu_AppendCustomItem(smoothingItem.DropDown, bar, TrackBar_KeyDown, true, 200, true);
            }
            ToolStripMenuItem colouringItem = Menu_AppendItem(menu, "Colour");
            {
                Menu_AppendColourPicker(colouringItem.DropDown, ((GH_MarkupAttributes)Attributes).Colour, ColourPicker_ColourChanged);
            }
            Menu_AppendSeparator(menu);
            Menu_AppendObjectHelp(menu);
            return true;
        }
        /// <summary>
        /// Menu handler.
        /// </summary>
        public void Menu_AttributesClicked(object sender, EventArgs e)
        {
            // An autosave is triggered before the dialog opens, so the state from before the edit
            // is kept.
            TriggerAutoSave();
            var dialog = new GH_MarkupAttributesDialog();
            dialog.Attributes.ReadAttributes((GH_MarkupAttributes)Attributes);
            dialog.Attributes.AttributesChanged += Menu_AttributesChanged;
            dialog.Attributes.AttributesAccepted += Menu_AttributesAccepted;
            dialog.Attributes.AttributesDenied += Menu_AttributesDenied;
            GH_EtoUtil.CenterFormOnCursor(dialog, true);
            dialog.ShowModal(Instances.DocumentEditor.ToEto());
            
        }
        private void Menu_AttributesChanged(GH_MarkupAttributesPanel sender)
        {
            // Changes are written back live while the dialog is open, so the canvas previews each
            // edit.
            sender.WriteAttributes((GH_MarkupAttributes)Attributes);
            Instances.RedrawCanvas();
        }
        private void Menu_AttributesAccepted(GH_MarkupAttributesPanel sender)
        {
            // Only the accept and deny handlers are removed here. The changed handler stays on the
            // panel.
            sender.AttributesDenied -= new GH_MarkupAttributesPanel.AttributesDeniedEventHandler(this.Menu_AttributesDenied);
            sender.AttributesAccepted -= new GH_MarkupAttributesPanel.AttributesAcceptedEventHandler(this.Menu_AttributesAccepted);
        }
        private void Menu_AttributesDenied(GH_MarkupAttributesPanel sender)
        {
            sender.AttributesDenied -= new GH_MarkupAttributesPanel.AttributesDeniedEventHandler(this.Menu_AttributesDenied);
            sender.AttributesAccepted -= new GH_MarkupAttributesPanel.AttributesAcceptedEventHandler(this.Menu_AttributesAccepted);
        }

        /// <summary>
        /// Menu handler.
        /// </summary>
        private void Menu_SendToRhinoClicked(object sender, EventArgs e)
        {
            var doc = Instances.ActiveRhinoDoc;
            // The canvas Y axis points down, so the strokes are mirrored across the XZ plane and
            // then scaled by 0.1. For example, canvas point (50,20) becomes (5,-2,0) in Rhino.
            Transform mir = Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0));
            Transform scale = Transform.Scale(Plane.WorldXY, 0.1, 0.1, 0.1);
            ObjectAttributes attribs = new ObjectAttributes();
            attribs.LayerIndex = doc.Layers.CurrentLayerIndex;

            foreach (Polyline p in m_marks)
            {
                Polyline q = new Polyline(p);
                q.Transform(mir);
                q.Transform(scale);
                doc.Objects.AddPolyline(q);
            }
            doc.Views.Redraw();
        }
        /// <summary>
        /// Menu handler.
        /// </summary>
        private void Menu_LoadFromRhinoClicked(object sender, EventArgs e)
        {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Curves to convert to Sketch strokes");
            go.GeometryFilter = ObjectType.Curve | ObjectType.EdgeFilter;
            go.AcceptNothing(true);
            go.EnablePreSelect(false, true);
            // GetMultiple(1, 0) asks for at least one curve with no upper limit. Cancelling, or
            // accepting nothing, leaves the sketch untouched.
            if (go.GetMultiple(1, 0) != GetResult.Object) { return; }

            var doc = this.OnPingDocument();
            // The undo record is taken before Clear, so undo brings back the strokes that were
            // replaced.
            if (doc != null) doc.UndoUtil.RecordGenericObjectEvent("Import Sketch", this);

            // Extract curves
            List<Rhino.Geometry.Curve> curves = new List<Rhino.Geometry.Curve>();
            for (int i = 0; i < go.ObjectCount; i++)
            {
                var curve = go.Object(i).Curve();
                if (curve != null)
                {
                    curves.Add(curve.DuplicateCurve());
                }
            }

            // Let's turn the curves into double precision polylines.
            Transform scale = Transform.Scale(Plane.WorldXY, 10.0, 10.0, 0.0);
            Transform mir = Transform.Mirror(new Point3d(0, 0, 0), Vector3d.YAxis);
            foreach (Curve crv in curves)
            {
                crv.Transform(scale);
                crv.Transform(mir);
            }

            // Replace markup with geometry.
            m_marks.Clear();
            foreach (Curve crv in curves)
            {
                // Curves are sampled with an 18 degree angle tolerance and 0.5 length tolerances.
                // If TryGetPolyline does not give a polyline, pl stays null and Add drops it, so
                // such curves are lost without a message.
                var polyline = crv.ToPolyline(0, 0, Rhino.RhinoMath.ToRadians(18), 0.5, 0, 0.5, 0.5, 0, true);
                Polyline pl = null;
                polyline.TryGetPolyline(out pl);
                m_marks.Add(pl);
            }
            UpdateAttributeData();
            Attributes.ExpireLayout();
            Instances.RedrawCanvas();
        }
        /// <summary>
        /// Menu handler.
        /// </summary>
        private void Menu_VerticesClicked(object sender, EventArgs e)
        {
            GH_MarkupAttributes gh_at = (GH_MarkupAttributes)Attributes;
            gh_at.DrawVertices = !gh_at.DrawVertices;
            // The cached path is expired along with the vertex toggle so that the next render
            // rebuilds it.
            Attributes.ExpireLayout();
            Instances.RedrawCanvas();
        }

        void TrackBack_ValueChanged(object sender, EventArgs e)
        {
            TrackBar button = (TrackBar)sender;
            int tolerance = button.Value;

            // The Tag marks the trackbar once an undo record exists, so dragging it through many
            // values gives a single undo entry rather than one per tick.
            if (button.Tag == null)
            {
                var doc = OnPingDocument();
                if (doc != null)
                {
                    doc.UndoUtil.RecordGenericObjectEvent("Smooth Sketch", this);
                    button.Tag = true; // Flag to prevent repetative records of same event.
                }
            }

            // Get simplifed polylines and replace the markup with them.
            List<Polyline> markup = m_ReductionManager[tolerance];
            if (markup == null) return;

            // Assigning the list directly skips Add, so the cached box has to be reset here by
            // hand or BoundingBox would keep returning the stale extents.
            m_marks.m_list = markup;
            m_marks.m_box = BoundingBox.Empty;
            UpdateAttributeData();
            Attributes.ExpireLayout();
            Instances.RedrawCanvas();
        }
        private void TrackBar_KeyDown( GH_MenuCustomControl sender, KeyEventArgs e )
        {
            switch ( e.KeyCode )
            {
                case Keys.Return:
                    { break; }
                case Keys.Escape:
                case Keys.Cancel:
                {
                    // Escape puts back the level 0 reduction from the manager and re-lays out at
                    // once, discarding the slider change.
                    m_marks.m_list = m_ReductionManager[0];
                    m_marks.m_box = BoundingBox.Empty;
                    UpdateAttributeData();
                    Attributes.PerformLayout();
                    Instances.RedrawCanvas();
                    break;
                }
            }
        }

        private void ColourPicker_ColourChanged(GH_ColourPicker sender, Grasshopper.GUI.Base.GH_ColourPickerEventArgs e)
        {
            ((GH_MarkupAttributes)Attributes).Colour = e.Colour;
            Instances.RedrawCanvas();
        }

        /// <summary>
        /// Called when the object is being serialized to file. Write your custom data tags into the chunk.
        /// </summary>
        /// <param name="writer">Writer to write GUID tags into. Don't write your own chunk, since
        /// it will be created for you before the method is called.</param>
        /// <returns>True on success, false on any error.</returns>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            bool rc = base.Write(writer);
            // The mark count is written first because Read uses it to know how many indexed Mark
            // chunks to look for. Only X and Y are stored, so Z is lost.
            writer.SetInt32("MarkCount", this.m_marks.Count);
            for (int i = 0; i <= this.m_marks.Count - 1; i++)
            {
                GH_IWriter chunk = writer.CreateChunk("Mark", i);
                chunk.SetInt32("VertexCount", this.m_marks[i].Count());
                for (int j = 0; j <= this.m_marks[i].Count() - 1; j++)
                {
                    chunk.SetPoint2D("V", j, new GH_IO.Types.GH_Point2D(this.m_marks[i][j].X, this.m_marks[i][j].Y));
                }
            }
            return rc;
        }

        /// <summary>
        /// Implementation of GH_ISerializable interface
        /// </summary>
        /// <param name="reader">Reader to read GUID tags from. Don't read your own chunk, it will
        /// be passed in directly.</param>
        /// <returns></returns>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool rc = base.Read(reader);

            //Grab a new list for our loaded markup.
            m_marks = new GH_MarkupCollection();
            int marks = reader.GetInt32("MarkCount");
            for (int j = 0; j <= marks - 1; j++)
            {
                GH_IReader chunk = reader.FindChunk("Mark", j);

                // A missing mark chunk is reported and skipped, so the loaded sketch can have
                // fewer strokes than MarkCount.
                if (chunk == null) { reader.AddMessage("Sketch mark chunk is missing, archive is corrupt.", GH_Message_Type.error); continue; }

                int vertices = chunk.GetInt32("VertexCount");
                Polyline pl = new Polyline();
                for (int i = 0; i <= vertices - 1; i++)
                {
                    GH_IO.Types.GH_Point2D p = chunk.GetPoint2D("V", i);

                    pl.Add(p.x, p.y, 0);
                }

                //Now add our mark to the sketch
                m_marks.Add(pl);
            }
            
            return rc;
        }

    }

  /// <summary>
  /// GH_MarkupCollection defines a collection class for Grasshopper curves.
  /// </summary>
  public class GH_MarkupCollection : IEnumerable<Polyline>
  {
        internal List<Polyline> m_list = new List<Polyline>();
    internal BoundingBox m_box;

    /// <summary>
    /// Initializes a new instance of the GH_MarkupCollection class.
    /// </summary>
    public GH_MarkupCollection()
    {
    }

    /// <summary>
    /// Appends a polyline to the curve collection.
    /// </summary>
    public void Add(Polyline mark)
    {
      // Null strokes are ignored, which is what lets failed curve conversions pass through without
      // a check.
      if ( mark == null ) return;

      m_list.Add(mark);
      m_box = BoundingBox.Empty;
    }

    /// <summary>
    /// Clears the collection of all objects in it
    /// </summary>
    public void Clear()
    {
      m_list.Clear();
      m_box = BoundingBox.Empty;
    }

    // Additional convenience methods.

    /// <summary>
    /// Transform all geometry in a sketch by a specified transform.
    /// </summary>
    /// <param name="X">Transform to evaluate.</param>
    public void Transform(Transform X)
    {
      foreach (Polyline mark in m_list)
      {
        mark.Transform(X);
      }
      m_box = BoundingBox.Empty;
    }
    /// <summary>
    /// Access the raw strokes strokes in a Markup object.
    /// </summary>
    /// <param name="index">Stroke index.</param>
    public Polyline this[int index]
    {
      get
      {
        return m_list[index];
      }
      set
      {
        m_list[index] = value;
      }
    }

    /// <summary>
    /// Gets the amount of strokes in this sketch.
    /// </summary>
    public int Count
    {
      get
      {
        return m_list.Count;
      }
    }
    /// <summary>
    /// Gets the boundingbox of this sketch object.
    /// </summary>
    public BoundingBox BoundingBox
    {
      get
      {
        // An empty list always gives an empty box, which Layout and UpdateUIData treat as invalid.
        if ((m_list.Count == 0)) { return BoundingBox.Empty; }
        // The box is cached. Add, Clear and Transform reset it to Empty so that it is recomputed
        // here on the next read.
        if ( !m_box.IsValid )
        {
          m_box = BoundingBox.Empty;
          foreach ( Polyline mark in m_list )
          {
            m_box.Union( mark.BoundingBox );
          }
        }
        return m_box;
      }
    }

    /// <summary>
    /// Generates a new GraphicsPath from the Markup object.
    /// Don't forget to dispose the GraphicsPath after use.
    /// </summary>
    public GraphicsPath ToGraphicsPath()
    {
      if ( m_list.Count == 0) return null;
      var path = new GraphicsPath();

      foreach ( Polyline mark in m_list )
      {
        // Strokes with fewer than two vertices cannot form a line and are skipped.
        if ( mark.Count() < 2 ) { continue; }
        PointF[] points = new PointF[mark.Count()];
        int pcounter = 0;
        int lastKept = 0;
        float x = Convert.ToSingle(mark[0].X);
        float y = Convert.ToSingle(mark[0].Y);
        points[pcounter] = new PointF( x, y );

        for ( int i = 1; i <= mark.Count() - 1; i++ )
        {

          if (mark[i].DistanceTo(mark[lastKept]) < 0.5) { continue; } // Weed out really small segments.

          x = Convert.ToSingle(mark[i].X);
          y = Convert.ToSingle(mark[i].Y);
          lastKept = i;
          pcounter += 1;
          points[pcounter] = new PointF( x, y );
        }
        // If every later vertex was weeded out, only the start point is left and the stroke is
        // dropped.
        if ( pcounter == 0 ) { continue; } // Weed out single point polies.

        if (pcounter < mark.Count()-1)
        {
            // The array is trimmed so that AddLines does not receive the unused default (0,0)
            // points at the end.
            Array.Resize(ref points, pcounter+1);
        }

        // StartFigure keeps each stroke separate, so the last point of one stroke is not joined to
        // the first point of the next.
        path.StartFigure();
        path.AddLines( points );
      }

      // If every stroke was weeded out, null is returned instead of an empty path, so callers only
      // ever test for null.
      if ( path.PointCount == 0 )
      {
        path.Dispose();
        return null;
      }
      return path;
    }

    #region IEnumerable Members
    /// <summary>
    /// Gets an enumerator for this collection.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<Polyline> GetEnumerator() {
        return m_list.GetEnumerator();
    }
    /// <summary>
    /// Gets an enumerator for this collection.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator1() {
        return m_list.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator1();
    }
    #endregion

  }

}
