/*
 * Splits a matrix into its row count, its column count and a flat list of its values in row-major
 * order, the layout Construct Matrix reads, so the three outputs can rebuild the same matrix.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace MathComponents.MatrixComponents
{
  public class Component_DeconstructMatrix : GH_Component
  {
    public Component_DeconstructMatrix()
      : base("Deconstruct Matrix", "DeMatrix", "Deconstruct a matrix into its component parts", "Maths", "Matrix")
    {
    }
    
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.DecomposeMatrix_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{3AA2A080-E322-4be3-8C6E-BAF6C8000CF1}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMatrixParameter("Matrix", "M", "Matrix to deconstruct", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Rows", "R", "Number of rows in the matrix", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Columns", "C", "Number of columns in the matrix", GH_ParamAccess.item);
      pManager.AddNumberParameter("Values", "V", "Matrix values", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Matrix mat = null;
      if (!DA.GetData(0, ref mat)) return;

      int rows = mat.RowCount;
      int cols = mat.ColumnCount;
      var vals = new List<double>();
      // Values are listed row by row: a 2x2 matrix with rows [a, b] and [c, d] gives {a, b, c, d},
      // and the list always holds rows times columns entries.
      for (int r=0; r<rows; r++)
        for (int c=0; c<cols; c++)
          vals.Add( mat[r,c] );

      DA.SetData(0, rows);
      DA.SetData(1, cols);
      DA.SetDataList(2, vals);
    }
  }
}
