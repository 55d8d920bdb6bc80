/*
 * Computes nested planar Voronoi diagrams on a given plane. This type is marked Obsolete and
 * hidden, and it adds parameters through the IGH_VarParamComponent interface. The root boundary is
 * not an input here: it is the 2D bounding rectangle of the generation 1 points. Each input from 1
 * on splits every contour of the previous generation, using the points that lie inside that
 * contour. The resulting cells are written to the output one index below their input.
 * ParametersModified keeps one curve output for each point input after the plane.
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
using Grasshopper.Kernel.Parameters;

namespace TriangulationComponents
{
    //Year 2017: Component only relevant in Grasshopper version 0.9, updated the original 0.8 component
    /// <summary>
    /// Component for a recursive set of voronoi cells
    /// </summary>
    [Obsolete]
    public class Component_RecursivePlanarVoronoi_OBSOLETE : GH_Component, IGH_VarParamComponent
    {
        /// <summary>
        /// Initializes a new instance of the Component_RecursivePlanarVoronoi_OBSOLETE class.
        /// </summary>
        public Component_RecursivePlanarVoronoi_OBSOLETE() : base("Voronoi Groups", "VorGroup",
                "Compute a custom set of nested voronoi diagrams.",
                "Mesh", "Triangulation")
        {
        }


        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{AB454A50-DEBF-46d1-9BD1-82648416A802}"); }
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
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Plane for diagram", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddPointParameter("Generation 1", "G1", "Points in generation 1", GH_ParamAccess.list);
            pManager.AddPointParameter("Generation 2", "G2", "Points in generation 2", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Diagram 1", "D1", "Voronoi diagram for generation 1 points", GH_ParamAccess.list);
            pManager.AddCurveParameter("Diagram 2", "D2", "Voronoi diagram for generation 2 points", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane plane = Plane.Unset;
            if (!DA.GetData(0, ref plane))
                return;

            // Generation 1 is read here only to derive the root boundary. The loop below reads it
            // again to build the first diagram.
            List<GH_Point> points1 = new List<GH_Point>();
            if (!DA.GetDataList(1, points1))
                return;

            // Null entries are removed before the count is checked, so a list of nulls only counts
            // as empty.
            if (DA.Util_CountNullRefs(points1) > 0)
                points1 = DA.Util_RemoveNullRefs(points1);

            if (points1.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Insufficient points for Voronoi solution, you need at least 1");
                return;
            }

            //
            // convert inputs to 2D space
            //
            Node2List nodes2 = null;
            Transform xform = Transform.Unset;
            Transform inv = Transform.Unset;

            // Mapping failure reports TwoDUtil.LastError and stops the solve.
            if (!TwoDUtil.MapPointsToPlane(points1, ref plane, ref xform, ref inv, ref nodes2))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, TwoDUtil.LastError);
                return;
            }

            double minx = 0, maxx = 0;
            double miny = 0, maxy = 0;

            // The bounds of the mapped generation 1 nodes give the extent of the root rectangle.
            if (!nodes2.BoundingBox(2.0, false, ref minx, ref maxx, ref miny, ref maxy))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Boundingbox could not be solved");
                return;
            }

            // The four corners are added in order from (minx, miny) around the box, so they form a
            // closed outline.
            Node2List bounds = new Node2List();
            bounds.Append(new Node2(minx, miny));
            bounds.Append(new Node2(maxx, miny));
            bounds.Append(new Node2(maxx, maxy));
            bounds.Append(new Node2(minx, maxy));

            // Holds the contour of each surviving cell of the previous generation. It starts with
            // the bounding rectangle alone.
            List<Node2List> ceils = new List<Node2List>();
            ceils.Add(bounds);

            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                List<Cell2> cells = new List<Cell2>();

                // The list is cleared because GetDataList appends to the same list that was used
                // above.
                points1.Clear();
                if (!DA.GetDataList(i, points1))
                    continue;

                points1 = DA.Util_RemoveNullRefs(points1);

                // A missing input only skips its generation. An input that is empty after null
                // removal stops the whole solve, but the outputs already set remain.
                if (points1.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Insufficient points for voronoi diagram.");
                    return;
                }

                nodes2 = null;
                // xform and inv are reassigned on every pass, so AddCells always maps back with
                // the transform from the current generation's mapping.
                if (!TwoDUtil.MapPointsToPlane(points1, ref plane, ref xform, ref inv, ref nodes2))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, TwoDUtil.LastError);
                    return;
                }
                if (nodes2 == null || nodes2.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Insufficient points for Voronoi diagram");
                    return;
                }

                for (int j = 0; j <= ceils.Count - 1; j++)
                {
                    Region2 reg = new Region2(ceils[j]);
                    Node2List test = new Node2List();

                    for (int k = 0; k <= nodes2.Count - 1; k++)
                    {
                        // Nodes are nulled once claimed, so each node belongs to only the first
                        // contour that contains it.
                        if (nodes2[k] == null)
                            continue;

                        if (reg.Contains(nodes2[k]))
                        {
                            test.Append(nodes2[k]);
                            nodes2[k] = null;
                        }
                    }

                    List<Cell2> sub = null;
                    // Fewer than 20 points use the brute-force solver. Larger sets use a Delaunay
                    // connectivity at one tenth of the document tolerance, and the Voronoi cells
                    // are derived from it. Both results are clipped to the current contour.
                    if (test.Count < 20)
                    {
                        sub = Grasshopper.Kernel.Geometry.Voronoi.Solver.Solve_BruteForce(test, ceils[j]);

                    }
                    else
                    {
                        Connectivity con = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Connectivity(test, 0.1 * DocumentTolerance(), true);
                        sub = Grasshopper.Kernel.Geometry.Voronoi.Solver.Solve_Connectivity(test, con, ceils[j]);
                    }
                    // The failed contour contributes no cells, so the next generation has no
                    // contour to split there.
                    if (sub == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Local diagram could not be solved");
                        continue;
                    }
                    cells.AddRange(sub);
                    sub = null;
                }

                AddCells(DA, cells, inv, i - 1);

                // The contours are rebuilt from the non-null cells, each copied into a new
                // Node2List, before the next generation is processed.
                ceils.Clear();
                foreach (Cell2 h in cells)
                {
                    if (h == null)
                        continue;

                    ceils.Add(new Node2List(h.C));
                }
            }
        }

        /// <summary>
        /// Maps each cell's polyline back with the given transform. A null cell or polyline stays a
        /// null entry, so the curve list lines up one-to-one with the cells.
        /// </summary>
        private void AddCells(IGH_DataAccess DA, List<Cell2> cells, Transform map, int out_param_index)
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
                    {
                        curves.Add(null);
                    }
                    else
                    {
                        pl.Transform(map);
                        PolylineCurve curve = new PolylineCurve(pl);
                        curves.Add(new GH_Curve(curve));
                    }
                }
            }
            DA.SetDataList(out_param_index, curves);
        }

        #region VarParam interface

        /// <summary>
        /// Inputs can be added and removed by the user, while outputs change only through
        /// ParametersModified.
        /// </summary>
        public bool IsInputVariable
        {
            get
            {
                return true;
            }
        }

        public bool IsOutputVariable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Can the specified <paramref name="Index"/> be varied?
        /// </summary>
        /// <returns>True if the parameter on <paramref name="Index"/> can be varied, false otherwise.</returns>
        public bool IsVariableParam(GH_VarParamEventArgs e)
        {
            if (e.Side != GH_VarParamSide.Input)
                return false;

            // Only inputs above index 2 can be varied, so the plane and the first two generations
            // always stay.
            return e.Index > 2;
        }

        /// <summary>
        /// The new point input is named from its index and is an optional list, like the fixed
        /// generations.
        /// </summary>
        public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
        {
            Param_Point param = new Param_Point();

            param.Name = "Generation " + e.Index;
            param.NickName = "G" + e.Index;
            param.Description = "Points in generation " + e.Index;
            param.Optional = true;
            param.Access = GH_ParamAccess.list;

            return param;
        }

        public void ManagerConstructed(GH_VarParamSide side, Grasshopper.GUI.GH_VariableParameterManager manager)
        {
            GH_IncrementalParamNameConstructor constructor = new GH_IncrementalParamNameConstructor("G{0}", 0);
            manager.NameConstructor = constructor;
        }

        /// <summary>
        /// Renames every input from its position and appends a curve output for any input that
        /// lacks its paired output at i-1.
        /// </summary>
        public void ParametersModified(GH_VarParamSide side)
        {
            //Rename parameters
            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                Params.Input[i].Name = "Generation " + i;
                Params.Input[i].NickName = "G" + i;
                Params.Input[i].Description = "Point in generation " + i;
                Params.Input[i].Access = GH_ParamAccess.list;
                Params.Input[i].Optional = true;

                int k = i - 1;
                if (k >= Params.Output.Count)
                {
                    Param_Curve oo = new Param_Curve();
                    oo.Name = "Diagram " + i;
                    oo.NickName = "D" + i;
                    oo.Description = "Voronoi diagram for generation " + i + " points";
                    oo.Access = GH_ParamAccess.list;
                    Params.RegisterOutputParam(oo);
                }
            }

            // Removes outputs from the end down to index Input.Count-1, so there is one output per
            // generation. For example, with 4 inputs and 5 outputs, outputs 4 and 3 are removed,
            // leaving 3.
            for (int i = Params.Output.Count - 1; i >= Params.Input.Count - 1; i += -1)
            {
                Params.UnregisterOutputParameter(Params.Output[i]);
            }
        }

        #endregion
    }
}
