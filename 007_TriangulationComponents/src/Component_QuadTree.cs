/*
 * Sorts a point list into a two-dimensional quadtree in a base plane and outputs one closed
 * rectangle per leaf and the points held by each leaf. The points are mapped onto the plane into a
 * Node2List, and a Node2Tree is built from them with the Square and Group inputs. Two leaf actions
 * then walk the tree, and each converts leaf coordinates back through a change-of-basis transform
 * built from the base plane. Both actions are created after the mapping, so they use the plane in
 * the state the mapping left it.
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
    public class Component_QuadTree : GH_Component
    {
        public Component_QuadTree()
          : base("QuadTree", "QT",
            "A two-dimensional quadtree structure",
            "Mesh", "Triangulation")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Input points", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "Pl", "Optional base plane. If omitted, the best fit plane is used", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddBooleanParameter("Square", "S", "Square leafs", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Group", "G", "Permitted content per leaf", GH_ParamAccess.item, 5);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Quads", "Q", "Quad tree leaves", GH_ParamAccess.tree);
            pManager.AddPointParameter("Points", "P", "Points per quad", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Collect input points
            List<GH_Point> pts = new List<GH_Point>();
            // Starts as Unset. The plane input is optional, so the result of GetData is not
            // checked, and whatever value follows the call is handed to the mapping.
            Plane base_plane = Plane.Unset;
            bool square = false;
            int group = 0;

            if (!DA.GetDataList(0, pts)) return;
            DA.GetData(1, ref base_plane);
            // Square and Group are required, and a failed read of either stops the solve without a
            // message.
            if (!DA.GetData(2, ref square)) return;
            if (!DA.GetData(3, ref group)) return;

            // Test non-null refs
            if (DA.Util_CountNonNullRefs(pts) < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for quadtree. You need at least 1.");
                return;
            }

            // Transform points onto the plane we want
            Transform PtoW = Transform.Unset, WtoP = Transform.Unset;
            Node2List point_list = null;
            // base_plane is passed by reference, and the same variable is later handed to both
            // leaf actions, so they see any change the mapping makes to it.
            if (!TwoDUtil.MapPointsToPlane(pts, ref base_plane, ref PtoW, ref WtoP, ref point_list))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
                return;
            }

            // A null tree ends the solve silently, which leaves both outputs empty.
            Node2Tree qtree = point_list.CreateTree(0.0, square, group);
            if (qtree == null) return;

            DataTree<GH_Curve> boxes = new DataTree<GH_Curve>();
            LeafAction_Outline outline_action = new LeafAction_Outline(boxes, base_plane);
            qtree.PerformAction(outline_action, false);
            DA.SetDataTree(0, boxes);

            DataTree<GH_Point> outpts = new DataTree<GH_Point>();
            LeafAction_Points pts_action = new LeafAction_Points(point_list, outpts, base_plane);
            qtree.PerformAction(pts_action, false);
            DA.SetDataTree(1, outpts);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{8102032B-9699-4949-AB12-3017A31D1062}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.QuadTree_24x24;
            }
        }

        #region Actions
        /// <summary>
        /// Leaf action that draws each leaf as a closed rectangle and appends it to the shared
        /// curve tree.
        /// </summary>
        public class LeafAction_Outline : Node2Leaf.ILeafAction
        {
            private DataTree<GH_Curve> boxes;
            private Transform x_form;

            public LeafAction_Outline(DataTree<GH_Curve> box_list, Plane plane)
            {
                this.boxes = box_list;
                // The transform is built once per action rather than once per leaf, because every
                // leaf uses the same plane.
                this.x_form = Transform.ChangeBasis(plane, Plane.WorldXY);
            }

            #region Node2Leaf.ILeafAction Interface

            public Node2Leaf.VorLeafRecursionResult LeafAction(Node2Leaf Leaf)
            {
                Polyline D = new Polyline();
                // Five corners, the last repeating the first, close the rectangle. For example,
                // bounds x 0 to 2 and y 0 to 1 give (0,0), (2,0), (2,1), (0,1), (0,0) at z = 0
                // before the transform.
                D.Add(Leaf.x_min, Leaf.y_min, 0.0);
                D.Add(Leaf.x_max, Leaf.y_min, 0.0);
                D.Add(Leaf.x_max, Leaf.y_max, 0.0);
                D.Add(Leaf.x_min, Leaf.y_max, 0.0);
                D.Add(Leaf.x_min, Leaf.y_min, 0.0);
                PolylineCurve pline = new PolylineCurve(D);
                // Leaf bounds are in the two-dimensional coordinates of the mapped nodes, so the
                // outline is moved through the plane-based transform before output.
                pline.Transform(x_form);
                GH_Curve gh_pline = new GH_Curve(pline);
                boxes.Add(gh_pline);
                return Node2Leaf.VorLeafRecursionResult.Continue;
            }
            #endregion
        }
        public class LeafAction_Points : Node2Leaf.ILeafAction
        {
            private DataTree<GH_Point> points;
            private Node2List nodes;
            private Transform x_form;

            /// <summary>
            /// Starts at -1 so the first non-empty leaf's points go to branch {0}. Leaves with a
            /// null Nodes list are skipped and take no branch number.
            /// </summary>
            GH_Path m_path = new GH_Path(-1);

            public LeafAction_Points(Node2List nodelist, DataTree<GH_Point> point_list, Plane plane)
            {
                this.nodes = nodelist;
                this.points = point_list;
                this.x_form = Transform.ChangeBasis(plane, Plane.WorldXY);
            }

            #region Node2Leaf.ILeafAction Interface

            public Node2Leaf.VorLeafRecursionResult LeafAction(Node2Leaf Leaf)
            {
                if (Leaf.Nodes != null)
                {
                    m_path = new GH_Path(m_path[0] + 1);
                    foreach (int k in Leaf.Nodes)
                    {
                        Node2 n = nodes[k];
                        // Nodes hold only x and y, so each point is placed at z = 0 in plane
                        // coordinates and then moved by the same transform the outlines use.
                        Point3d p = new Point3d(n.x, n.y, 0.0);
                        p.Transform(x_form);
                        points.Add(new GH_Point(p), m_path);
                    }
                }
                return Node2Leaf.VorLeafRecursionResult.Continue;
            }
            #endregion
        }
        #endregion
    }
}
