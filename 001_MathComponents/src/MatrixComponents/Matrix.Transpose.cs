/*
 * Outputs the transpose of an input matrix, swapping rows and columns, working on a clone so the
 * incoming matrix stays as it was.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.MatrixComponents
{
  public class Component_TransposeMatrix : GH_Component
  {
    public Component_TransposeMatrix()
      : base("Transpose Matrix", "Transpose", "Transpose a matrix (swap rows and columns)", "Maths", "Matrix")
    {
    }

    protected override Bitmap Icon
    {
      get
      {
        return Properties.Resources.TransposeMatrix_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{0E90B1F3-B870-4e09-8711-4BF819675D90}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMatrixParameter("Matrix", "M", "A newly created matrix", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMatrixParameter("Matrix", "M", "Transposed matrix", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Matrix mat = null;
      if (!DA.GetData(0, ref mat)) return;

      // Transpose works in place on the clone; a 2x3 matrix comes out as 3x2, with the value at
      // (0,2) moved to (2,0).
      mat = GH_Matrix.CloneMatrix(mat);
      mat.Transpose();
      DA.SetData(0, mat);
    }
  }
}
