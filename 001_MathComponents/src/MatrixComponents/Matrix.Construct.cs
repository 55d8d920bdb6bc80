/*
 * Builds a Rhino matrix from a row count, a column count and an optional flat list of numbers. An
 * empty list gives ones on the main diagonal, a single number fills every cell, and any longer
 * list must hold exactly rows times columns values, read row by row.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace MathComponents.MatrixComponents
{
  public class Component_ConstructMatrix : GH_Component
  {
    public Component_ConstructMatrix()
      : base("Construct Matrix", "Matrix",
      "Construct a matrix from initial values",
      "Maths", "Matrix")
    {
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.CreateMatrix_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{54AC80CF-74F3-43f7-834C-0E3FE94632C6}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Rows and columns both default to 3.
      pManager.AddIntegerParameter("Rows", "R", "Number of rows in the matrix", GH_ParamAccess.item, 3);
      pManager.AddIntegerParameter("Columns", "C", "Number of columns in the matrix", GH_ParamAccess.item, 3);
      pManager.AddNumberParameter("Values", "V", "Optional matrix values, if omitted, an identity matrix will be created", GH_ParamAccess.list);
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMatrixParameter("Matrix", "M", "A newly created matrix", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int rows = 0;
      int cols = 0;
      if (!DA.GetData(0, ref rows)) return;
      if (!DA.GetData(1, ref cols)) return;

      // Zero or negative sizes stop with a warning before any Matrix is constructed.
      if (rows <= 0)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Matrix must have at least one row");
        return;
      }
      if (cols <= 0)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Matrix must have at least one column");
        return;
      }

      var vals = new List<double>();
      DA.GetDataList(2, vals);

      // Counts of 0 and 1 pass for the two special cases below; a 3x3 matrix needs exactly 9
      // values, so 4 values warn and stop.
      if (vals.Count > 1 && vals.Count != rows * cols)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Amount of Matrix values must equal rows*columns");
        return;
      }

      var result = new Matrix(rows, cols);

      if (vals.Count == 0)
      {
        // The diagonal gets 1.0; with 2 rows and 3 columns that is cells (0,0) and (1,1).
        result.SetDiagonal(1.0);
      }
      else if (vals.Count == 1)
      {
        for (int r = 0; r <rows; r++)
          for (int c = 0; c < cols; c++)
            result[r, c] = vals[0];
      }
      else
      {
        // index starts at -1 and is incremented before use, so values fill row-major: 2 rows, 3
        // columns and values {1, 2, 3, 4, 5, 6} give row 0 as 1, 2, 3 and row 1 as 4, 5, 6.
        int index = -1;
        for (int r = 0; r < rows; r++)
          for (int c = 0; c < cols; c++)
          {
            index++;
            result[r, c] = vals[index];
          }
      }

      DA.SetData(0, result);
    }
  }
}
