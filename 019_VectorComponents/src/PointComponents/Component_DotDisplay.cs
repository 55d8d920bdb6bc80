/*
 * Previews each input point as a coloured sphere of the given radius, all built into one combined
 * mesh. BeforeSolveInstance resets the state and gives the solution a fresh id, SolveInstance
 * collects one dot per iteration and grows the clipping box, and AfterSolveInstance meshes all
 * dots. In greedy mode that happens at full density on the solver thread; otherwise a coarse mesh
 * comes first and a full-density one follows from a low-priority background thread. Mesh builds
 * compare their id with the current one and stop when a newer solution has begun. The mesh is
 * drawn with its vertex colours and baked on request, and in displays without shading circles are
 * drawn instead.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Collections;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using System.Drawing.Drawing2D;

namespace VectorComponents.PointComponents
{
  public class Component_DotDisplay : GH_Component
  {
    class Dot
    {
      public Point3d Point;
      public Color Colour;
      public double Size;
    }

    /// <summary>
    /// Filled during a solution and replaced by a new list at the start of the next one.
    /// </summary>
    List<Dot> m_dots;
    BoundingBox m_clippingbox;

    /// <summary>
    /// Identifies the current solution; a mesh build holding a different id stops without replacing
    /// m_displayMesh.
    /// </summary>
    Guid m_processId;
    /// <summary>
    /// The mesh that is drawn and baked; in lazy mode it is the coarse one until the background
    /// build replaces it.
    /// </summary>
    Mesh m_displayMesh;

    public Component_DotDisplay()
      : base("Dot Display", "Dots", "Draw a collection of coloured dots", "Display", "Preview")
    {
      // Components start in lazy mode.
      Greedy = false;
      UpdateMessage();
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.DotDisplay_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary;
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{6B1BD8B2-47A4-4AA6-A471-3FD91C62A486}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Dot location", GH_ParamAccess.item);
      pManager.AddColourParameter("Colour", "C", "Dot colour", GH_ParamAccess.item, Color.Black);
      pManager.AddNumberParameter("Size", "S", "Dot size", GH_ParamAccess.item, 1.0);
      pManager.HideParameter(0);
      AssignMolecule1();
    }

    private void AssignMolecule1()
    {
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    protected override void BeforeSolveInstance()
    {
      // The id changes first, so builds still running for the previous solution notice it and
      // abandon their work.
      m_processId = Guid.NewGuid();

      if (m_displayMesh != null)
      {
        m_displayMesh.Dispose();
        m_displayMesh = null;
      }

      m_dots = new List<Dot>();
      m_clippingbox = BoundingBox.Empty;
    }

    protected override void AfterSolveInstance()
    {
      if (Greedy)
      {
        // Block thread and compute now
        CreateMesh(30, m_processId, false);
      }
      else
      {
        // Quick preview now
        CreateMesh(3, m_processId, false);
        // Off thread, non-blocking hi-res preview
        var thread = new System.Threading.Thread(CreateMesh);
        // A background thread does not keep the process alive on exit.
        thread.IsBackground = true;
        thread.Priority = System.Threading.ThreadPriority.Lowest;
        thread.Start();
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var position = new Point3d();
      if (!DA.GetData(0, ref position))
      {
        return;
      }
      var colour = new Color();
      if (!DA.GetData(1, ref colour))
      {
        return;
      }
      var size = 0.0;
      if (!DA.GetData(2, ref size))
      {
        return;
      }
      if (size <= 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Size must be larger than zero.");
        return;
      }
      var dot = new Dot();
      dot.Point = position;
      dot.Colour = colour;
      dot.Size = size;
      m_dots.Add(dot);
      // The box is the cube around the sphere, e.g. a dot at (0,0,0) with size 2 spans -2 to 2 on
      // each axis.
      var bBox = new BoundingBox(position - new Vector3d(size, size, size), position + new Vector3d(size, size, size));
      m_clippingbox.Union(bBox);
    }

    private void CreateMesh()
    {
      CreateMesh(30, m_processId, true);
    }

    private void CreateMesh(int density, Guid id, bool redraw)
    {
      if (m_processId != id)
        return;

      Mesh displayMesh = null;
      // A local reference keeps iterating the same list even if BeforeSolveInstance assigns a new
      // one meanwhile.
      var dots = m_dots;
      if (dots != null)
      {
        displayMesh = new Mesh();
        foreach (var dot in dots)
        {
          // The id is rechecked for every dot so a newer solution interrupts a long build, and the
          // partial mesh is disposed.
          if (m_processId != id)
          {
            displayMesh.Dispose();
            return;
          }

          var sphere = new Sphere(dot.Point, dot.Size);
          // density sets the sphere divisions to 2·density by density, e.g. 6×3 for the quick
          // preview at 3 and 60×30 at 30.
          var dotMesh = Mesh.CreateFromSphere(sphere, 2 * density, density);
          // One vertex colour per dot, which the false-colour draw call then shows.
          dotMesh.VertexColors.CreateMonotoneMesh(dot.Colour);
          displayMesh.Append(dotMesh);
          dotMesh.Dispose();
        }
      }

      m_displayMesh = displayMesh;
      // Only the background build asks for a redraw, since otherwise the viewport keeps showing
      // the coarse mesh.
      if (redraw)
      {
        Utility.Invoke(Instances.ActiveRhinoDoc.Views.Redraw);
      }
    }

    public bool Greedy { get; set; }

    private void UpdateMessage()
    {
      if (Greedy)
        Message = "Greedy";
      else
        Message = "Lazy";
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // The item is checked while lazy, and clicking it toggles Greedy either way.
      var item = Menu_AppendItem(menu, "Lazy", Menu_ImmediateClicked, true, !Greedy);
      item.ToolTipText = "Compute the high quality preview during the solution.";
    }

    private void Menu_ImmediateClicked(object sender, EventArgs e)
    {
      // The undo step is named after the mode being switched to.
      if (Greedy)
        RecordUndoEvent("Lazy");
      else
        RecordUndoEvent("Greedy");
      Greedy = !Greedy;
      UpdateMessage();
      // Update the draw call. This is mandatory.
      Instances.InvalidateCanvas();
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("ImmediatePreview", Greedy);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      Greedy = reader.GetBoolean("ImmediatePreview");
      UpdateMessage();
      return base.Read(reader);
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        return m_clippingbox;
      }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      if (!args.Display.SupportsShading && m_dots != null)
      {
        var plane = Plane.WorldXY;
        // The near frustum plane faces the camera, so each circle appears as a flat disc facing
        // the viewer.
        args.Viewport.GetFrustumNearPlane(out plane);
        foreach (var dot in m_dots)
        {
          var circle = new Circle(plane, dot.Point, dot.Size);
          args.Display.DrawCircle(circle, dot.Colour, args.DefaultCurveThickness);
        }
      }
    }

    public override void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      base.DrawViewportMeshes(args);

      if (args.Display.SupportsShading && m_displayMesh != null)
      {
        // args.Material returns a single colour - useless in this case.
        // Instead, we use false colours from the mesh itself to fake the shader.
        args.Display.DrawMeshFalseColors(m_displayMesh);
      }
    }

    public override void BakeGeometry(RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
    {
      if (m_displayMesh == null)
        return;

      // Bakes whichever mesh is current, which in lazy mode may still be the coarse one.
      var guid = doc.Objects.AddMesh(m_displayMesh, att);
      obj_ids.Add(guid);
    }

    public override void AppendRenderGeometry(GH_RenderArgs args)
    {
      base.AppendRenderGeometry(args);
      if (m_displayMesh == null)
        return;

      throw new GhNotImplementedException();
    }
  }
}
