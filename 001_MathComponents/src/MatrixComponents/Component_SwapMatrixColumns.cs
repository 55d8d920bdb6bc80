/*
 * Grasshopper component that exchanges two columns of a matrix. It reads a matrix and two column
 * indices, and stops with an error message for any index outside 0 to ColumnCount-1. Otherwise it
 * swaps the columns on the matrix returned by GH_Matrix.CloneMatrix rather than on the incoming
 * one.
 */
using System;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.MatrixComponents {
    public class Component_SwapMatrixColumns : GH_Component {
        public Component_SwapMatrixColumns()
          : base("Swap Columns", "SwapC",
              "Swap two columns in a matrix",
              "Maths", "Matrix") {
        }

        #region Properties

        protected override System.Drawing.Bitmap Icon {
            get { return MathComponents.Properties.Resources.MatrixSwapColumns_24x24; }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{4CEBCAF7-9A6A-435b-8F8F-95A62BACB0F2}"); }
        }
        #endregion

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddMatrixParameter("Matrix", "M", "Matrix for column swap", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Column A", "A", "First column index", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Column B", "B", "Second column index", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddMatrixParameter("Matrix", "M", "Matrix with swapped rows", GH_ParamAccess.item);
        }

        /// <summary>
        /// If any input is missing, GetData returns false and the method leaves without setting an
        /// output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) {
            Matrix M = null;
            if (!DA.GetData(0, ref M)) return;
            int A = -1, B = -1;
            if (!DA.GetData(1, ref A)) return;
            if (!DA.GetData(2, ref B)) return;

            if (A < 0 || B < 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Column index must be larger than or equal to zero");
                return;
            }

            // Indices are zero-based, so for a 3x4 matrix (ColumnCount 4) A=1, B=3 passes while
            // B=4 is rejected.
            if (A >= M.ColumnCount || B >= M.ColumnCount) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Column index must be smaller than the matrix column count");
                return;
            }

            // Swapping a column with itself changes nothing, so the input matrix is passed on
            // without cloning.
            if (A == B) {
                DA.SetData(0, M);
                return;
            }

            // SwapColumns changes the matrix it is called on, so the swap is done on a clone to
            // leave the upstream matrix, which other components may share, unchanged.
            M = GH_Matrix.CloneMatrix(M);
            M.SwapColumns(A, B);
            DA.SetData(0, M);
        }
    }
}
