/*
 * Sorts a point list into an octree and outputs one box per leaf and the points held by each leaf.
 * The points go into a Node3List through TwoDUtil using the world XY plane. A Node3Tree is built
 * from that list with the Square and Group inputs, and the tree is walked twice with two leaf
 * actions. One action collects the leaf boxes, and the other collects each leaf's points into
 * numbered branches. Both actions write into DataTrees passed in at construction, and those trees
 * become the outputs.
 */
using System;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace TriangulationComponents
{
    public class Component_OcTree : GH_Component
    {
        #region Constructor

        public Component_OcTree()
          : base("OcTree", "OcT",
            "A three-dimensional oc-tree structure",
            "Mesh", "Triangulation")
        {
        }

        #endregion

        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Input points", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Square", "S", "Square leafs", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Group", "G", "Permitted content per leaf", GH_ParamAccess.item, 5);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBoxParameter("Boxes", "B", "Oc-tree leave boxes", GH_ParamAccess.tree);
            pManager.AddPointParameter("Points", "P", "Points per box", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Collect input points
            List<GH_Point> pts = new List<GH_Point>();
            if (!DA.GetDataList(0, pts)) return;
            bool square = false;
            // If Square or Group cannot be read, the solve stops without a message.
            if (!DA.GetData(1, ref square)) return;
            int group = 0;
            if (!DA.GetData(2, ref group)) return;

            // Test non-null refs
            if (DA.Util_CountNonNullRefs(pts) < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for quadtree. You need at least 1.");
                return;
            }

            // Put points into a node3 list (this acs as our raw inout data)
            Transform PtoW = Transform.Unset, WtoP = Transform.Unset;
            Node3List node_list = null;
            // The plane is fixed to world XY, since this component has no plane input.
            Plane base_plane = Plane.WorldXY;
            if (!TwoDUtil.MapPointsToPlane(pts, ref base_plane, ref PtoW, ref WtoP, ref node_list))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
                return;
            }

            // Create an octree from the point list
            Node3Tree qtree = node_list.CreateTree(0.0, square, group);
            // A null tree ends the solve without any runtime message, which leaves both outputs
            // empty.
            if (qtree == null) return;

            // Perform actions to extract bounding boxes
            DataTree<GH_Box> boxes = new DataTree<GH_Box>();
            LeafAction_Box outline_action = new LeafAction_Box(boxes);
            qtree.PerformAction(outline_action, false);
            DA.SetDataTree(0, boxes);

            // Perform actions to extract points
            DataTree<GH_Point> outpts = new DataTree<GH_Point>();
            LeafAction_Points pts_action = new LeafAction_Points(node_list, outpts);
            qtree.PerformAction(pts_action, false);
            DA.SetDataTree(1, outpts);
        }

        #endregion

        #region Special members

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{A59A68AD-FDD6-41dd-88F0-D7A6FB8D2E16}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.OcTree_24x24;
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Leaf action that turns each visited leaf's bounds into a box aligned with the world axes
        /// and appends it to the shared box tree.
        /// </summary>
        public class LeafAction_Box : Node3Leaf.ILeafAction
        {
            DataTree<GH_Box> boxes;

            public LeafAction_Box(DataTree<GH_Box> box_list)
            {
                this.boxes = box_list;
            }

            #region Node3Leaf.ILeafAction Interface

            public Node3Leaf.VorLeafRecursionResult LeafAction(Node3Leaf Leaf)
            {
                Plane plane = new Plane(new Point3d(Leaf.x_mid, Leaf.y_mid, Leaf.z_mid), Vector3d.XAxis, Vector3d.YAxis);
                // These are half extents around the leaf centre. A leaf spanning x 2 to 6 gives x
                // = 2 and an interval of -2 to 2 about x_mid, so when x_mid is the midpoint the
                // box matches the leaf bounds.
                double x = 0.5 * (Leaf.x_max - Leaf.x_min);
                double y = 0.5 * (Leaf.y_max - Leaf.y_min);
                double z = 0.5 * (Leaf.z_max - Leaf.z_min);
                Box B = new Box(plane, new Interval(-x, x), new Interval(-y, y), new Interval(-z, z));
                boxes.Add(new GH_Box(B));
                // Returning Continue for every leaf keeps the traversal from stopping early.
                return Node3Leaf.VorLeafRecursionResult.Continue;
            }
            #endregion
        }
        /// <summary>
        /// Leaf action that copies the coordinates of each leaf's nodes into the point tree, with
        /// one branch per non-empty leaf.
        /// </summary>
        public class LeafAction_Points : Node3Leaf.ILeafAction
        {
            DataTree<GH_Point> points;
            Node3List nodes;

            /// <summary>
            /// Starts at -1 so the first leaf with nodes is written to branch {0}. A new path
            /// replaces this one for each such leaf.
            /// </summary>
            GH_Path m_path = new GH_Path(-1);

            public LeafAction_Points(Node3List nodelist, DataTree<GH_Point> point_list)
            {
                this.nodes = nodelist;
                this.points = point_list;
            }

            #region Node3Leaf.ILeafAction Interface

            public Node3Leaf.VorLeafRecursionResult LeafAction(Node3Leaf Leaf)
            {
                // Leaves with a null Nodes list are skipped and do not use up a branch number. For
                // example, leaves with nodes, without nodes, then with nodes give branches {0} and
                // {1}.
                if (Leaf.Nodes != null)
                {
                    m_path = new GH_Path(m_path[0] + 1);
                    foreach (int k in Leaf.Nodes)
                    {
                        Node3 n = nodes[k];
                        // Points are rebuilt from the node coordinates rather than looked up in
                        // the input list.
                        Point3d p = new Point3d(n.x, n.y, n.z);
                        points.Add(new GH_Point(p), m_path);
                    }
                }
                return Node3Leaf.VorLeafRecursionResult.Continue;
            }
            #endregion
        }
        #endregion
    }
}
