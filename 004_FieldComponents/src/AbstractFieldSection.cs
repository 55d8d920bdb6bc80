using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace FieldComponents
{
  /// <summary>
  /// Base of the section displays: samples a field over a rectangle into a mesh with one vertex
  /// per sample, lets the derived class colour the vertices, and previews the coloured meshes.
  /// </summary>
  public abstract class AbstractFieldSection : GH_Component
  {
    List<Mesh>  m_meshes;
    BoundingBox m_meshBox;

    protected AbstractFieldSection(string name, string nickname, string description)
      : base(name, nickname, description, "Vector", "Field")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddFieldParameter("Field", "F", "Field to evaluate", GH_ParamAccess.item);
      pManager.AddRectangleParameter("Section", "S", "Rectangle describing section", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Samples", "N", "Section sample count indicator", GH_ParamAccess.item, 1000);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary; }
    }

    /// <summary>
    /// Colours the vertices of the section mesh; the mesh comes with one colour per vertex.
    /// </summary>
    protected abstract void PopulateMesh(GH_Field field, Mesh mesh, IGH_DataAccess DA);

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Meshes from every iteration collect into one list, so it is reset only on the first
      // iteration of a solution.
      if (DA.Iteration == 0)
      {
        m_meshes  = new List<Mesh>();
        m_meshBox = BoundingBox.Empty;
      }

      GH_Field field = null;
      if (!DA.GetData(0, ref field))
        return;
      Rectangle3d section = Rectangle3d.Unset;
      if (!DA.GetData(1, ref section))
        return;
      int count = 0;
      if (!DA.GetData(2, ref count))
        return;
      if (count <= 0)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "A positive count is required");

      int Nx, Ny;
      ComputeWH(section, count, out Nx, out Ny);
      if (Nx == 0 || Ny == 0)
        return;

      // Nx by Ny samples are the vertices of (Nx-1) by (Ny-1) quads spanning the whole section.
      Mesh mesh = Mesh.CreateFromPlane(section.Plane, section.X, section.Y, Math.Max(Nx - 1, 1), Math.Max(Ny - 1, 1));
      if (mesh == null)
        return;
      mesh.VertexColors.CreateMonotoneMesh(System.Drawing.Color.Black);

      PopulateMesh(field, mesh, DA);
      m_meshes.Add(mesh);
      m_meshBox.Union(mesh.GetBoundingBox(false));
    }

    /// <summary>
    /// Splits the sample count over the width and height of a section so that the samples lie on
    /// a grid of nearly square cells; both are zero when the section or the count is empty.
    /// </summary>
    public static void ComputeWH(Rectangle3d section, int count, out int Nx, out int Ny)
    {
      Nx = 0;
      Ny = 0;
      double w = Math.Abs(section.Width);
      double h = Math.Abs(section.Height);
      if (count <= 0 || !(w > 0.0) || !(h > 0.0))
        return;

      Nx = Math.Max(1, (int)Math.Round(Math.Sqrt(count * w / h)));
      Ny = Math.Max(1, (int)Math.Round(count / (double)Nx));
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        BoundingBox bb = base.ClippingBox;
        bb.Union(m_meshBox);
        return bb;
      }
    }

    public override void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      base.DrawViewportMeshes(args);

      // The list is null until the first solve, so nothing is drawn before then.
      if (m_meshes != null)
      {
        foreach (Mesh mesh in m_meshes)
          args.Display.DrawMeshFalseColors(mesh);
      }
    }
  }
}
