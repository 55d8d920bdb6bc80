/*
 * Builds nested planar Voronoi diagrams inside a boundary rectangle. The rectangle's corners are
 * mapped into 2D on the rectangle's own plane and form the root cell. Each point input after the
 * boundary then splits every cell of the previous generation, using only the points that fall
 * inside that cell. Each generation's cells are mapped back to 3D and written to the output one
 * index below its input. The variable-parameter methods keep input i paired with output i-1, and
 * they keep the boundary fixed at input 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Geometry.Delaunay;
using Grasshopper.Kernel.Geometry.Voronoi;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Attributes;


namespace TriangulationComponents
{
    //Year 2017: This component is re-written to work with Gh 0.9 interfaces
    /// <summary>
    /// Component for a recursive set of voronoi cells
    /// </summary>
    public class Component_RecursivePlanarVoronoi : GH_Component, IGH_VariableParameterComponent
    {
        /// <summary>
        /// Initializes a new instance of the Component_RecursivePlanarVoronoi class.
        /// </summary>
        public Component_RecursivePlanarVoronoi()
            : base("Voronoi Groups", "VorGroup",
                "Compute a custom set of nested voronoi diagrams.",
                "Mesh", "Triangulation")
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.secondary | GH_Exposure.obscure;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{9D4854FE-70DB-4863-967B-4120D0B6D2E4}"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.VoronoiRecursive_24x24; }
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            Rectangle3d rec = Rectangle3d.Unset;
            if (!DA.GetData(0, ref rec))
                return;

            // A rectangle with zero width or height would give a root cell with no area, so the
            // solve stops here and sets no outputs.
            if (rec.Width == 0 || rec.Height == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Boundary must have a positive area");
                return;
            }


            // This one plane variable is passed to every later mapping, so the boundary and all
            // generations share the same 2D coordinates.
            Plane plane = rec.Plane;

            //
            // convert inputs to 2D space
            //
            Transform xform = Transform.Unset;
            Transform inv = Transform.Unset;

            Node2List bounds = null;

            // Corners 0 to 3 are taken in order so that they form the closed outline of the root
            // cell.
            List<Point3d> insert = new List<Point3d>();
            insert.Add(rec.Corner(0));
            insert.Add(rec.Corner(1));
            insert.Add(rec.Corner(2));
            insert.Add(rec.Corner(3));

            // The inverse transform from this call is the one later used to map every generation's
            // cells back to 3D.
            TwoDUtil.MapPointsToPlane(insert, ref plane, ref xform, ref inv, ref bounds);

            List<Cell2> cells = new List<Cell2>();
            // The root cell gets a default Node2 as its site and the mapped rectangle as its
            // contour.
            cells.Add(new Cell2(new Node2(), bounds));

            // Input i holds generation i and its diagram is written to output i-1.
            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                List<Point3d> points1 = new List<Point3d>();
                // A missing or empty generation is skipped. Its output is left unset, and the next
                // generation then splits the cells of the last generation that was solved.
                if (!DA.GetDataList(i, points1))
                    continue;

                if (points1.Count == 0)
                {
                    continue;
                }

                Node2List nodes2 = null;
                Transform x2 = Transform.Unset;
                Transform i2 = Transform.Unset;
                // The transforms from this mapping are discarded; only the 2D nodes are used.
                TwoDUtil.MapPointsToPlane(points1, ref plane, ref x2, ref i2, ref nodes2);

                List<Cell2> next = new List<Cell2>();

                for (int j = 0; j <= cells.Count - 1; j++)
                {
                    Region2 reg = new Region2(cells[j].C);
                    Node2List test = new Node2List();

                    for (int k = 0; k <= nodes2.Count - 1; k++)
                    {
                        // Each node goes to the first cell that contains it and is then nulled, so
                        // no other cell can claim it. For example, a node on the edge shared by
                        // cells 0 and 1 goes only to cell 0.
                        if (nodes2[k] == null)
                            continue;

                        if (reg.Contains(nodes2[k]))
                        {
                            test.Append(nodes2[k]);
                            nodes2[k] = null;
                        }
                    }

                    List<Cell2> sub = null;
                    // Below 20 points the brute-force solver is used. Otherwise a Delaunay
                    // connectivity is built first, with one tenth of the document tolerance, and
                    // the Voronoi cells are derived from it. In both cases the cells are clipped
                    // to the parent cell's contour.
                    if (test.Count < 20)
                    {
                        sub = Grasshopper.Kernel.Geometry.Voronoi.Solver.Solve_BruteForce(test, cells[j].C);

                    }
                    else
                    {
                        Connectivity con = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Connectivity(test, 0.1 * DocumentTolerance(), true);
                        sub = Grasshopper.Kernel.Geometry.Voronoi.Solver.Solve_Connectivity(test, con, cells[j].C);
                    }
                    // An unsolved cell adds nothing to the next list, so it has no child cells and
                    // no curves in the output.
                    if (sub == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, string.Format("Local diagram for {0} could not be solved", i));
                        continue;
                    }
                    next.AddRange(sub);
                }

                AddCells(DA, next, inv, i - 1);
                // The new cells replace the old ones and become the parents for the next
                // generation.
                cells = next;
            }
        }

        /// <summary>
        /// Turns each cell into a polyline, maps it with the given transform and wraps it as a
        /// curve. A null cell or a null polyline gives a null entry, so the output list keeps the
        /// same length and order as the cells.
        /// </summary>
        private void AddCells(IGH_DataAccess DA, List<Cell2> cells, Transform map, int parameterIndex)
        {
            List<GH_Curve> curves = new List<GH_Curve>();
            for (int i = 0; i <= cells.Count - 1; i++)
            {
                if (cells[i] == null)
                {
                    curves.Add(null);
                }
                else
                {
                    Polyline pl = cells[i].ToPolyline();
                    if (pl == null)
                        curves.Add(null);
                    else
                    {
                        pl.Transform(map);
                        PolylineCurve curve = new PolylineCurve(pl);
                        curves.Add(new GH_Curve(curve));
                    }
                }
            }
            DA.SetDataList(parameterIndex, curves);
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The default boundary is a 20 by 20 square centred on the world origin.
            pManager.AddRectangleParameter("Boundary", "B", "Diagram boundary", GH_ParamAccess.item, new Rectangle3d(Plane.WorldXY,
                new Interval(-10.0, 10.0), new Interval(-10.0, 10.0)));
            // Two generations exist by default. VariableParameterMaintenance later makes them
            // optional list inputs.
            pManager.AddPointParameter("Generation 1", "G1", "Points in generation 1", GH_ParamAccess.list);
            pManager.AddPointParameter("Generation 2", "G2", "Points in generation 2", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Diagram 1", "D1", "Voronoi diagram for generation 1", GH_ParamAccess.list);
            pManager.AddCurveParameter("Diagram 2", "D2", "Voronoi diagram for generation 2", GH_ParamAccess.list);

            // Sets the names and flags once the outputs exist, so that inputs and outputs start in
            // the same naming scheme as after any later edit.
            VariableParameterMaintenance();
        }

        /// <summary>
        /// Only inputs can be inserted, and never at index 0, which would push the boundary out of
        /// its place.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
                return false;

            if (index == 0)
                return false;//We should not insert before boundary 

            return true;
        }


        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
                return false;

            if (index == 0)
                return false;//We should not remove the boundary

            // At least one generation must remain next to the boundary.
            if (Params.Input.Count <= 2)
                return false;

            return true;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            Param_Curve oo = new Param_Curve();
            // The paired output is registered at index-1 before the point input is created. For
            // example, inserting an input at index 2 adds an output at index 1.
            base.Params.RegisterOutputParam(oo, index - 1);//This is an awkward implementation, but it works within the scope of the original Attribute 
            // Issue: Indexes of attributes in the attribute list is not updated, hence as soon as one adds a point -> attribute > count -> error

            Param_Point o = new Param_Point();
            return o;          
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
                return false;

            if (index == 0)
                return false;//We should not remove the boundary
       
            // Removes the output paired with the input being destroyed. Input 3, for example,
            // drops output 2.
            Params.UnregisterOutputParameter(Params.Output[index - 1]);
            return true;
        }
        
        /// <summary>
        /// Renumbers every parameter from its position. For example, input 3 becomes "G3", and
        /// output 2 becomes "D3", since outputs are numbered from 1.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                IGH_Param GH_Pram = Params.Input[i];

                GH_Pram.Name = string.Format("Generation {0}", i);
                GH_Pram.NickName = string.Format("G{0}", i);
                GH_Pram.Description = string.Format("Points in generation {0}", i);
                GH_Pram.MutableNickName = false;
                GH_Pram.Optional = true;
                GH_Pram.Access = GH_ParamAccess.list;
            }
            for (int i = 0; i <= Params.Output.Count - 1; i++)
            {
                IGH_Param GH_Pram = Params.Output[i];
                GH_Pram.Name = string.Format("Diagram {0}", i + 1);
                GH_Pram.NickName = string.Format("D{0}", i + 1);
                GH_Pram.Description = string.Format("Voronoi diagram for generation {0}", i + 1);
                GH_Pram.MutableNickName = false;
                GH_Pram.Access = GH_ParamAccess.list;
            }
        }


    }

}
