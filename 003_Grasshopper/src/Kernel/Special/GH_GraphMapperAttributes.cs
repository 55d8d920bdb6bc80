/*
 * Gives the graph mapper a resizable canvas box whose inner region hosts Owner.Container, the
 * editable graph. Left-button drags go to the container while it captures them, and m_dragmode
 * tracks whether the current drag has made its undo record yet. Layout fits the container's region
 * inside the sizing border, and Render draws the capsule plus either the graph or an empty
 * background. A double-click opens a modal editor on the container and swaps in the edited graph
 * if the dialog is accepted.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Graphs;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Provides the Grasshopper GUI implementation for <see cref="GH_GraphMapper"/> annotation component.
  /// </summary>
  public class GH_GraphMapperAttributes : GH_ResizableAttributes<GH_GraphMapper>
  {
      /// <summary>
      /// Default constructor.
      /// </summary>
      /// <param name="owner"></param>
      public GH_GraphMapperAttributes(GH_GraphMapper owner) : base(owner)
      {
          // Default size; Layout raises it to MinimumSize when smaller.
          Bounds = new Rectangle(0, 0, 150, 150);
      }

      public override string PathName
      {
          get
          {
              return "GraphMapper";
          }
      }

      protected override Size MinimumSize
      {
          get
          {
              return new Size(100, 100);
          }
      }

      protected override Padding SizingBorders
      {
          get
          {
              return new Padding(6);
          }
      }
      private bool m_draw_domain_tags = true;
      public bool DrawDomainTags
      {
          get
          {
              return m_draw_domain_tags;
          }
          set
          {
              m_draw_domain_tags = value;
          }
      }

      /// <summary>
      /// Mode 1 means the container holds the mouse but no undo record exists yet. The first move
      /// raises it to 2, so a click without movement records nothing.
      /// </summary>
      private int m_dragmode = 0; //0 = undone, 1 = don't record, 2 = record

      public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
      {
          m_dragmode = 0;

          if (e.Button == MouseButtons.Left)
          {
              if (Owner.Graph != null)
              {
                  // Only a capture by the container claims the event; anything else falls to base,
                  // for example to move or resize the component.
                  GH_ObjectResponse rc = Owner.Container.RespondToMouseDown(sender, e);
                  if (rc == GH_ObjectResponse.Capture)
                  {
                      m_dragmode = 1;
                      sender.Cursor = System.Windows.Forms.Cursors.Default;
                      return GH_ObjectResponse.Capture;
                  }
              }
          }

          return base.RespondToMouseDown(sender, e);
      }
      public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
      {
          if (e.Button == MouseButtons.Left)
          {
              // Autosave and the undo record happen once per drag, before the first change reaches
              // the container.
              if (m_dragmode == 1) { Owner.TriggerAutoSave(); Owner.RecordUndoEvent("Graph Change"); m_dragmode = 2; }

              if (m_dragmode == 2)
              {
                  if (Owner.Graph != null)
                  {
                      // Capture, Handled and Ignore are all reported as Handled so the drag keeps
                      // coming here; any other response goes to base.
                      switch (Owner.Container.RespondToMouseMove(sender, e))
                      {
                          case GH_ObjectResponse.Capture: return GH_ObjectResponse.Handled;
                          case GH_ObjectResponse.Handled: return GH_ObjectResponse.Handled;
                          case GH_ObjectResponse.Ignore: return GH_ObjectResponse.Handled;
                      }
                  }
              }
          }
          return base.RespondToMouseMove(sender, e);
      }
      public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
      {
          if (m_dragmode > 0)
          {
              if (Owner.Graph != null)
              {
                  switch (Owner.Container.RespondToMouseUp(sender, e))
                  {
                      // The container still wants the mouse, so the mode drops back to 1 and the
                      // next move records a fresh undo.
                      case GH_ObjectResponse.Capture:
                          m_dragmode = 1;
                          sender.Cursor = System.Windows.Forms.Cursors.Default;
                          return GH_ObjectResponse.Capture;

                      case GH_ObjectResponse.Handled:
                          m_dragmode = 0;
                          sender.Cursor = System.Windows.Forms.Cursors.Default;
                          return GH_ObjectResponse.Handled;

                      // Release ends the drag and repaints the canvas to show the final graph.
                      case GH_ObjectResponse.Release:
                          m_dragmode = 0;
                          sender.Refresh();
                          return GH_ObjectResponse.Release;
                  }
              }
          }
          return base.RespondToMouseUp(sender, e);
      }
      /// <summary>
      /// With no graph the click is swallowed. Otherwise the edited graph replaces Owner.Container
      /// only if the dialog is accepted, keeping the current LockGrips setting, and the editor is
      /// disposed afterwards.
      /// </summary>
      public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
      {
          if (Owner.Graph == null) return GH_ObjectResponse.Handled;
          
          GH_GraphEditor editor = new GH_GraphEditor();
          
              editor.SetGraph(Owner.Container);
              
              GH_EtoUtil.CenterFormOnCursor(editor, true);
              if (editor.ShowModal(Grasshopper.Instances.EtoDocumentEditor))
              {
                  editor.Graph.LockGrips = Owner.Container.LockGrips;
                  Owner.Container = editor.Graph;
              }
          
          editor.Dispose();
          return GH_ObjectResponse.Handled;
      }



      /// <summary>
      /// Moves the bounds to Pivot, rounds them to whole units and enforces MinimumSize. The
      /// container then gets those bounds shrunk by SizingBorders on each side, so a 150 by 150 box
      /// leaves a 138 by 138 region.
      /// </summary>
      protected override void Layout()
      {
          RectangleF r_bound = Bounds;
          r_bound.Location = Pivot;
          r_bound = GH_Convert.ToRectangle(r_bound); //Round is broken on 64 bit XP

          if (r_bound.Width < MinimumSize.Width) r_bound.Width = MinimumSize.Width;
          if (r_bound.Height < MinimumSize.Height) r_bound.Height = MinimumSize.Height;

          Bounds = r_bound;


          r_bound.Inflate(-SizingBorders.Left, -SizingBorders.Top);
          if (Owner.Container != null) Owner.Container.Region = r_bound;
      }
      protected override void Render(GH_Canvas canvas, System.Drawing.Graphics graphics, GH_CanvasChannel channel)
      {
          if (channel == GH_CanvasChannel.Wires)
          {
              if (Owner.SourceCount > 0)
              {
                  RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
              }
          }
          else if (channel == GH_CanvasChannel.Objects)
          {
              RectangleF eBox = Bounds;
              // The objects pass is skipped when the box, widened by 10, is outside the viewport.
              if (!canvas.Viewport.IsVisible(ref eBox, 10)) return;

              GH_Capsule capsule;

              // An error-level runtime message switches the capsule to the Error palette.
              if (Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error)
                  capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Error, 5, 30);
              else
                  capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Hidden, 5, 30);

              capsule.AddInputGrip(base.InputGrip.Y);
              capsule.AddOutputGrip(base.OutputGrip.Y);
              capsule.Render(graphics, Selected, Owner.Locked, true);
              capsule.Dispose();
              // Without a graph only the empty background fills the inner region. With a graph the
              // container draws itself, with domain tags when DrawDomainTags is set.
              if (Owner.Graph == null)
              {
                  RectangleF windowRegion = Bounds;
                  windowRegion.Inflate(-SizingBorders.Left, -SizingBorders.Top);
                  GH_GraphContainer.Render_GraphBackground(graphics, windowRegion, false);
              }
              else { Owner.Container.Render(graphics, m_draw_domain_tags, Owner.m_samples); }
          }
      }
  }
}
