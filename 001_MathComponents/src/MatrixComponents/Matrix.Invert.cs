/*
 * Inverts a matrix using an optional zero-tolerance and reports whether the inversion succeeded.
 * Matrix.Invert changes the matrix in place, so the input is cloned first.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.MatrixComponents
{
  public class Component_InvertMatrix : GH_Component
  {
    public Component_InvertMatrix()
      : base("Invert Matrix", "MInvert", "Invert a matrix", "Maths", "Matrix")
    {
    }
    protected override Bitmap Icon
    {
      get
      {
        return Properties.Resources.InvertMatrix_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F986E79A-1215-4822-A1E7-3311DBDEB851}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMatrixParameter("Matrix", "M", "Matrix to invert", GH_ParamAccess.item);
      // The tolerance defaults to 0 and is passed straight to Matrix.Invert.
      pManager.AddNumberParameter("Tolerance", "t", "Zero-tolerance for inversion", GH_ParamAccess.item, 0.0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMatrixParameter("Matrix", "M", "Inverted matrix", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Success", "S", "Boolean indicating inversion success", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Matrix mat = null;
      if (!DA.GetData<Matrix>(0, ref mat)) return;

      double tol = 0.0;
      DA.GetData(1, ref tol);

      // Cloning keeps the incoming matrix object unchanged for any other component that reads it.
      mat = GH_Matrix.CloneMatrix(mat);
      bool success = mat.Invert(tol);
      
      // The matrix is output whether or not inversion succeeded; the Success flag is the only sign
      // of failure.
      DA.SetData(0, mat);
      DA.SetData(1, success);

    }


  }
}
