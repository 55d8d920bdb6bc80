/*
 * Colours a mesh from a set of coloured spray points, using an algorithm chosen from the
 * component's context menu. SolveInstance checks that points and colours pair up and handles zero
 * or one point directly. Otherwise it paints the mesh white and dispatches on SprayModeAlgorithm
 * to either a nearest/furthest lookup through a spatial tree or an inverse-distance blend. The
 * mode is also shown as the component's Message, written to and read from saved files, and changed
 * only through the menu handlers. Each handler records undo and then expires the solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshColourSpray : GH_Component
    {
        /// <summary>
        /// Holds the current mode; set it through SprayModeAlgorithm so the displayed Message stays
        /// in step.
        /// </summary>
        private SprayMode m_mode = SprayMode.BlendSquare;
        public Component_MeshColourSpray() : base("Mesh Spray", "MSpray", "Assign colours to a mesh based on spray points.", "Mesh", "Primitive")
        {
            SprayModeAlgorithm = SprayMode.BlendSquare;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Base mesh", GH_ParamAccess.item);
            pManager.AddPointParameter("Points", "P", "Spray points", GH_ParamAccess.list);
            pManager.AddColourParameter("Colours", "C", "Colours of spray points", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Sprayed mesh", GH_ParamAccess.item);
        }

        public override Guid ComponentGuid { get { return new Guid("{EDCF10E1-02A0-48A4-AE2D-70C50D903DC8}"); } }
        /// <summary>
        /// The obscure flag is combined with primary.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override Bitmap Icon { get { return Resources.SprayMesh_24x24; } }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            List<Point3d> points = new List<Point3d>();
            List<Color> colours = new List<Color>();

            if (!DA.GetData(0, ref mesh)) return;
            if (!DA.GetDataList(1, points)) return;
            if (!DA.GetDataList(2, colours)) return;
            // Colour k belongs to point k, so the two lists must have equal length. Every spray
            // method indexes colours by point position.
            if (points.Count != colours.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal numbers of points and colours");
                return;
            }
            // With no spray points, the mesh is passed through unchanged.
            if (points.Count == 0)
            {
                DA.SetData(0, mesh);
                return;
            }
            if (points.Count == 1)
            {
                // With one point, every method would give that point's colour to all vertices, so
                // the mesh is coloured in one step.
                mesh.VertexColors.CreateMonotoneMesh(colours[0]);
                DA.SetData(0, mesh);
                return;
            }

            // Setting every vertex to white first makes the colour list match the vertex count.
            // The spray methods then assign by index with VertexColors[i] and never add entries.
            mesh.VertexColors.CreateMonotoneMesh(Color.White);
            switch (SprayModeAlgorithm)
            {
                case SprayMode.Nearest:
                    SprayNearest(mesh, points, colours);
                    break;
                case SprayMode.Furthest:
                    SprayFurthest(mesh, points, colours);
                    break;
                case SprayMode.Group:
                    SprayGroup(mesh, points, colours);
                    break;
                case SprayMode.BlendLinear:
                    SprayBlend(mesh, points, colours, 1.0);
                    break;
                case SprayMode.BlendSquare:
                    SprayBlend(mesh, points, colours, 2.0);
                    break;
                case SprayMode.BlendRoot:
                    SprayBlend(mesh, points, colours, 1.0/2.0);
                    break;
            }

            DA.SetData(0, mesh);
        }

        /// <summary>
        /// Builds a 3D tree over the spray points, then gives each vertex the colour of the closest
        /// point.
        /// </summary>
        private void SprayNearest(Mesh mesh, List<Point3d> points, List<Color> colours)
        {
            var box = new BoundingBox(points);
            // The tree's extent is the bounding box of the points themselves.
            var tree = new Node3d<Point3d>(TreeDelegates.Point3dCoordinates, box);
            for (int i = 0; i <= points.Count - 1; i++)
            {
                tree.Add(points[i]);
            }
            // OptimizeTree returns a tree, and the result replaces the original before any query.
            tree = tree.OptimizeTree();

            for (int i = 0; i <= mesh.Vertices.Count() - 1; i++)
            {
                Point3d v = mesh.Vertices[i];
                var item = tree.NearestItem(v);
                // GlobalIndex selects the colour at the same position as the matching point in the
                // points list.
                mesh.VertexColors[i] = colours[item.GlobalIndex];
            }
        }

        /// <summary>
        /// Same structure as SprayNearest, but each vertex takes the colour of the most distant
        /// spray point.
        /// </summary>
        private void SprayFurthest(Mesh mesh, List<Point3d> points, List<Color> colours)
        {
            var box = new BoundingBox(points);
            var tree = new Node3d<Point3d>(TreeDelegates.Point3dCoordinates, box);
            for (int i = 0; i <= points.Count - 1; i++)
            {
                tree.Add(points[i]);
            }
            tree = tree.OptimizeTree();

            for (int i = 0; i <= mesh.Vertices.Count() - 1; i++)
            {
                Point3d v = mesh.Vertices[i];
                var item = tree.FurthestItem(v);
                mesh.VertexColors[i] = colours[item.GlobalIndex];
            }
        }

        private void SprayGroup(Mesh mesh, List<Point3d> points, List<Color> colours)
        {
        }

        /// <summary>
        /// Inverse-distance weighting in which each spray point gets weight 1/d^decay. A decay of 1
        /// gives linear falloff, 2 gives square and 0.5 gives root. For example, with decay 2 a
        /// vertex at distance 1 from a red point (255) and distance 2 from a black one gets weights
        /// 1 and 0.25. The red channel is then 255*1/1.25 = 204.
        /// </summary>
        private void SprayBlend(Mesh mesh, List<Point3d> points, List<Color> colours, double decay)
        {
            for (int i = 0; i <= mesh.Vertices.Count() - 1; i++)
            {
                Point3d v = mesh.Vertices[i];
                var weights = new List<double>(points.Count);
                bool coincident = false;
                for (int j = 0; j <= points.Count - 1; j++)
                {
                    var dist = v.DistanceTo(points[j]);
                    // A vertex exactly on a spray point would need 1/0, so it takes that point's
                    // colour directly and the rest of the weights are abandoned.
                    if (dist == 0.0)
                    {
                        mesh.VertexColors[i] = colours[j];
                        coincident = true;
                        break;
                    }
                    weights.Add(1.0/Math.Pow(dist, decay));
                }
                if (coincident) continue;

                // The weight list has one entry per point here, which BlendColours needs because
                // it walks the colour list by index.
                mesh.VertexColors[i] = BlendColours(colours, weights);
            }
        }

        /// <summary>
        /// Each RGB channel is the weighted average of the colours, and alpha is not carried over.
        /// Higher weights pull the result toward that point's colour.
        /// </summary>
        private Color BlendColours(List<Color> colours, List<double> weights)
        {
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;
            double total = 0.0;
            for (int i = 0; i <= colours.Count - 1; i++)
            {
                Color col = colours[i];
                double weight = weights[i];
                red += (col.R*weight);
                green += (col.G*weight);
                blue += (col.B*weight);
                total += weight;
            }

            // Dividing by the weight total makes the weights sum to 1, so the average stays within
            // the input channel range.
            double t = 1.0/total;
            red *= t;
            green *= t;
            blue *= t;

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value.
            int r = Convert.ToInt32(red);
            int g = Convert.ToInt32(green);
            int b = Convert.ToInt32(blue);
            // The channels pass through LimitIntegers before Color.FromArgb, which throws for
            // channel values outside 0 to 255.
            GH_GraphicsUtil.LimitIntegers(ref r, ref g, ref b);

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Setting the mode also updates the component's Message, the text shown on the canvas
        /// under the component. An unrecognised value shows an empty message.
        /// </summary>
        public SprayMode SprayModeAlgorithm
        {
            get { return m_mode; }
            set
            {
                m_mode = value;

                switch (m_mode)
                {
                    case SprayMode.Nearest:
                        Message = "Nearest";
                        break;
                    case SprayMode.Furthest:
                        Message = "Furthest";
                        break;
                    case SprayMode.Group:
                        Message = "Group";
                        break;
                    case SprayMode.BlendLinear:
                        Message = "Linear";
                        break;
                    case SprayMode.BlendSquare:
                        Message = "Square";
                        break;
                    case SprayMode.BlendRoot:
                        Message = "Root";
                        break;
                    default:
                        Message = String.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one checked item per mode, ticking the one that matches the current mode.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            var nearest = Menu_AppendItem(menu, "Nearest", Menu_NearestClicked, true, SprayModeAlgorithm == SprayMode.Nearest);
            var furthest = Menu_AppendItem(menu, "Furthest", Menu_FurthestClicked, true, SprayModeAlgorithm == SprayMode.Furthest);
            var bl = Menu_AppendItem(menu, "Blend (linear)", Menu_BlendLinearClicked, true, SprayModeAlgorithm == SprayMode.BlendLinear);
            var bsq = Menu_AppendItem(menu, "Blend (square)", Menu_BlendSquareClicked, true, SprayModeAlgorithm == SprayMode.BlendSquare);
            var br = Menu_AppendItem(menu, "Blend (root)", Menu_BlendRootClicked, true, SprayModeAlgorithm == SprayMode.BlendRoot);

            nearest.ToolTipText = "Vertices inherit their colour from the nearest spray point";
            furthest.ToolTipText = "Vertices inherit their colour from the furthest spray point";
            bl.ToolTipText = "Vertices are affected by all spray points in an inverse linear fashion";
            bsq.ToolTipText = "Vertices are affected by all spray points in an inverse square fashion";
            br.ToolTipText = "Vertices are affected by all spray points in an inverse square-root fashion";
        }

        private void Menu_NearestClicked(object sender, EventArgs e)
        {
            if(SprayModeAlgorithm == SprayMode.Nearest) return;
            // Undo is recorded before the mode changes, so undo brings back the previous mode.
            // Clicking the mode that is already active returns early and records nothing.
            RecordUndoEvent("Spray Nearest");
            SprayModeAlgorithm = SprayMode.Nearest;
            // Expiring with recompute re-runs SolveInstance so the mesh reflects the new mode.
            ExpireSolution(true);
        }

        private void Menu_FurthestClicked(object sender, EventArgs e)
        {
            if (SprayModeAlgorithm == SprayMode.Furthest) return;
            RecordUndoEvent("Spray Furthest");
            SprayModeAlgorithm = SprayMode.Furthest;
            ExpireSolution(true);
        }

        private void Menu_GroupClicked(object sender, EventArgs e)
        {
            if (SprayModeAlgorithm == SprayMode.Group) return;
            RecordUndoEvent("Spray Group");
            SprayModeAlgorithm = SprayMode.Group;
            ExpireSolution(true);
        }

        private void Menu_BlendLinearClicked(object sender, EventArgs e)
        {
            if (SprayModeAlgorithm == SprayMode.BlendLinear) return;
            RecordUndoEvent("Blend Linear");
            SprayModeAlgorithm = SprayMode.BlendLinear;
            ExpireSolution(true);
        }

        private void Menu_BlendSquareClicked(object sender, EventArgs e)
        {
            if (SprayModeAlgorithm == SprayMode.BlendSquare) return;
            RecordUndoEvent("Blend Square");
            SprayModeAlgorithm = SprayMode.BlendSquare;
            ExpireSolution(true);
        }

        private void Menu_BlendRootClicked(object sender, EventArgs e)
        {
            if (SprayModeAlgorithm == SprayMode.BlendRoot) return;
            RecordUndoEvent("Blend Root");
            SprayModeAlgorithm = SprayMode.BlendRoot;
            ExpireSolution(true);
        }

        public override bool Write(GH_IWriter writer)
        {
            // The mode is stored as its integer value, so the explicit numbers in SprayMode are
            // what saved files contain.
            writer.SetInt32("SprayMode", (int) SprayModeAlgorithm);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // If the file has no SprayMode entry, the value stays 10, which is BlendLinear.
            int mode = 10;
            reader.TryGetInt32("SprayMode", ref mode);
            SprayModeAlgorithm = (SprayMode)mode;
            return base.Read(reader);
        }

        /// <summary>
        /// The enum values are fixed by number because they are written to files. Changing them
        /// would change which mode an existing file reopens with.
        /// </summary>
        public enum SprayMode
        {
            Nearest = 0,
            Furthest = 1,
            Group = 5,
            BlendLinear = 10,
            BlendSquare = 11,
            BlendRoot = 12,
        }
    }
}
