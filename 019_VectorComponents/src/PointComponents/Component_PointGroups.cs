/*
 * Splits a list of points into groups, where a proximity query with the distance input finds a
 * point's neighbours and groups grow through chains of such finds. SolveInstance wraps each valid
 * point in a node tagged with its input index and builds one search tree over them. It then
 * repeatedly takes a seed from the end of the pending list and grows its group breadth-first.
 * Every node found is removed from both the pending list and the tree, so no point joins two
 * groups. Each group becomes one branch of both outputs: points in one, input indices in the
 * other.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Data;

using Rhino.Geometry;
using Rhino;


namespace VectorComponents.PointComponents
{
    public class Component_PointGroups : GH_Component
    {
        #region Constructors
        public Component_PointGroups() : base("Point Groups", "PGroups", "Create groups from nearby points", "Vector", "Point") { }
        #endregion

        #region Auxiliaries
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.PointGroups_24x24;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.tertiary | GH_Exposure.obscure;
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{81F6AFC9-22D9-49f0-8579-1FD7E0DF6FA6}");
            }
        }
        #endregion

        #region Registering
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Points to group", GH_ParamAccess.list);
            pManager.AddNumberParameter("Distance", "D", "Distance threshold for group inclusion", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Groups", "G", "Point groups", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Indices", "I", "Group indices", GH_ParamAccess.tree);
        }
        #endregion

        #region Solving
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Extract data from Grasshopper
            List<GH_Point> pts = new List<GH_Point>();
            double dist = double.NaN;

            if (!DA.GetDataList(0, pts)) return;
            if (!DA.GetData(1, ref dist)) return;

            // Negative, NaN or infinite distances raise a warning and fall back to 1e-12 rather
            // than stopping the solve.
            if (dist < 0.0 || !RhinoMath.IsValidDouble(dist))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Distance threshold must be a positive value");
                dist = 0.000000000001;
            }

            // Zero and tiny positive values are raised to the same 1e-12 floor without a warning,
            // so the proximity query always gets a positive bound.
            if (dist < 0.000000000001)
                dist = 0.000000000001;


            //If no input then quit
            if (pts.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply at least one point");
                return;
            }

            //Setup containers
            Node3List inputNodes = new Node3List();
            // processingList holds the nodes not yet assigned to a group; inputNodes is the list
            // the tree was built from and is passed to every tree removal.
            Node3List processingList = new Node3List();

            for (int i = 0; i <= pts.Count - 1; i++)
            {
                // Null and invalid points are skipped, but each node keeps its original list index
                // i as its tag, so the Indices output refers to the input list: for inputs A,
                // null, B the nodes are tagged 0 and 2.
                if (pts[i] == null) continue;
                if (!pts[i].IsValid) continue;

                Node3 N = new Node3(pts[i].Value, i);
                inputNodes.Append(N);
                processingList.Append(N);
            }


            // Built once over all valid nodes; later removals edit this tree in place rather than
            // rebuilding it.
            Node3Tree tree = inputNodes.CreateTree(0.1, false, 25);

            int removalCount = 0;

            // One Node3List per group, in the order the groups are started.
            List<Node3List> outputLists = new List<Node3List>();

            while(processingList.Count > 0)
            {
                Node3List output = new Node3List();
                outputLists.Add(output);

                Node3List check = new Node3List();


                // The seed is the last pending node, so groups are started from the end of the
                // input.
                int back = processingList.Count - 1;
                Node3 N = processingList[back];

                output.Append(N);
                check.Append(N);

                processingList.RemoveAt(back);

                // The seed leaves both the pending list and the tree so later queries cannot
                // return it again.
                tree.Root.RemoveNode(inputNodes, N);
                removalCount += 1;

                // When the seed was the last pending node, it forms a group of its own and no
                // search is run.
                if(processingList.Count == 0) break;


                // Each pass searches around the nodes found in the previous pass (check) and
                // collects the newly found nodes in node.
                while(true)
                {
                    Node3List node = new Node3List();

                    for (int i = 0; i <= check.Count - 1; i++)
                    {
                        // A fresh query is made for each frontier node, passing inputNodes.Count
                        // and dist; an empty result skips that node.
                        Node3Proximity proximity = new Node3Proximity(check[i], -1, inputNodes.Count, 0.0, dist);
                        tree.SolveProximity(proximity);

                        if (proximity.CurrentCount == 0) continue;

                        List<int> indexList = new List<int>(proximity.IndexList);
                        // Indices are sorted and walked from highest to lowest, so removing a
                        // found node cannot shift the positions of the indices still to be read.
                        indexList.Sort();

                        for (int ix = indexList.Count - 1; ix >= 0; ix += -1)
                        {
                            int index = indexList[ix];

                            Node3 n = inputNodes[index];

                            // Each hit leaves the pending list and the tree at once, which keeps a
                            // point from being found twice or placed in two groups.
                            processingList.Remove(n);
                            tree.Root.RemoveNode(inputNodes, n);

                            node.Append(n);
                            output.Append(n);


                        }

                        if (inputNodes.Count == 0) break;

                    }

                    if (inputNodes.Count == 0) break;
                    // A pass that finds no new nodes means the group is complete.
                    if (node.Count == 0) break;

                    check.Clear();
                    check.AppendRange(node.InternalList);

                    // Once more than 25 seeds have been removed since the last trim, the tree root
                    // is trimmed and the count restarts; hits from the inner loop do not add to
                    // this count.
                    if (removalCount > 25)
                    {
                        tree.Root.TrimExcess();
                        removalCount = 0;
                    }
                   
                }



            }

            GH_Structure<GH_Point> result = new GH_Structure<GH_Point>();
            GH_Structure<GH_Integer> indices = new GH_Structure<GH_Integer>();

            // Branches nest under the path the points came from, so group i goes to that path plus
            // element i: for input path {0}, the groups land at {0;0}, {0;1} and so on.
            GH_Path origin = DA.ParameterTargetPath(0);

            for (int i = 0; i <= outputLists.Count - 1; i++)
            {
                GH_Path addPath = origin.AppendElement(i);

                List<GH_Point> ptList = new List<GH_Point>();
                List<GH_Integer> intList = new List<GH_Integer>();

                Node3List outList = outputLists[i];

                for (int k = 0; k <= outList.Count - 1; k++)
                {
                    // Points are rebuilt from node coordinates, and the tag supplies the input
                    // index; both follow the order in which nodes joined the group, seed first.
                    ptList.Add(new GH_Point(new Point3d(outList[k].x, outList[k].y, outList[k].z)));
                    intList.Add(new GH_Integer(outList[k].tag));
                }

                result.AppendRange(ptList, addPath);
                indices.AppendRange(intList, addPath);
            }

            DA.SetDataTree(0, result);
            DA.SetDataTree(1, indices);
        }
        #endregion
    }
}
