/*
 * Reads one brep per solve and outputs three integer trees: each face's distinct neighbouring
 * faces, each face's distinct edges, and each edge's distinct faces, each branched under the input
 * path plus the face or edge index. Each solve also stores a nested display object in m_preview,
 * and BeforeSolveInstance disposes all of them before the next solution. A display object builds
 * its geometry lazily, the first time its ClippingBox is read. It then draws coloured face meshes,
 * small circles at visible vertices, and edges with index tags placed on a ring around the
 * projected bounding box. The "Perspective only" menu flag limits drawing to perspective viewports
 * and is saved with the document.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Rhino.Geometry;
using Plane = Rhino.Geometry.Plane;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_BRepTopology : GH_Component
    {
        /// <summary>
        /// Preview helper for one brep, kept in m_preview by the component. All cached lists are
        /// null until CacheData runs, and ClippingBox is the only member that calls it.
        /// </summary>
        private class BrepTopologyDisplay : IGH_PreviewObject, IDisposable
        {
            Brep Brep;
            GH_Document Doc;

            BoundingBox BoundingBox;
            Mesh Mesh;
            List<Point3d> Vertices;
            List<Curve> Edges;
            List<Mesh> Faces;
            List<Point3d> EdgePoints;
            List<Point3d> FacePoints;

            List<Color> EdgeColours;
            List<Color> FaceColours;

            Circle m_lineBoundary;
            Circle m_tagBoundary;

            /// <summary>
            /// A null brep is rejected at once, so CacheData can rely on Brep until Dispose clears
            /// it.
            /// </summary>
            public BrepTopologyDisplay(Brep brep, GH_Document doc)
            {
                if (brep == null) { throw new ArgumentNullException("brep"); }

                Brep = brep;
                Doc = doc;
            }

            /// <summary>
            /// Frees the meshes and duplicated edge curves the helper owns. Brep is set to null, so
            /// a later CacheData call returns at once and does not rebuild anything.
            /// </summary>
            public void Dispose()
            {
                Brep = null;
                Doc = null;

                if (Faces != null) {
                    foreach (Mesh mesh in Faces) { mesh.Dispose(); }
                    Faces.Clear();
                    Faces = null;
                }

                if (Edges != null) {
                    foreach (Curve curve in Edges) { curve.Dispose(); }
                    Edges.Clear();
                    Edges = null;
                }

                if (Mesh != null) {
                    Mesh.Dispose();
                    Mesh = null;
                }

                EdgePoints = null;
                FacePoints = null;
                FaceColours = null;
                EdgeColours = null;
            }

            /// <summary>
            /// Mesh doubles as the "already cached" flag: once it exists, even empty after a failed
            /// meshing, later calls return at once.
            /// </summary>
            private void CacheData()
            {
                if (Mesh != null) { return; }
                if (Brep == null) { return; }

                Mesh = new Mesh();
                Edges = new List<Curve>();
                Faces = new List<Mesh>();
                Vertices = new List<Point3d>();

                EdgePoints = new List<Point3d>();
                FacePoints = new List<Point3d>();

                FaceColours = new List<Color>();
                EdgeColours = new List<Color>();

                // The bounding box is computed before the face data because CreateFaceData scales
                // its meshing tolerance from this diagonal. Vertices and edges come first, so edge
                // midpoints are ready before any meshing.
                BoundingBox = Brep.GetBoundingBox(true);

                CreateVertexData(Brep);
                CreateEdgeData(Brep);
                CreateFaceData(Brep);
            }

            private void CreateVertexData(Brep brep)
            {
                Vertices.AddRange(brep.DuplicateVertices());
            }

            private void CreateFaceData(Brep brep)
            {
                // Takes the minimal settings and tightens them. The minimum tolerance is 1% of the
                // brep's bounding-box diagonal, so a brep with a 200-unit diagonal meshes at 2
                // units.
                MeshingParameters mp = MeshingParameters.Minimal;
                mp.JaggedSeams = false;
                mp.GridMinCount = 100;
                mp.GridMaxCount = 10000;
                mp.RefineGrid = true;
                mp.SimplePlanes = true;
                mp.MinimumTolerance = 0.01 * BoundingBox.Diagonal.Length;

                // The whole-brep mesh goes into the shared Mesh, which IsVisible uses as the
                // occluder for vertex and edge-tag visibility tests.
                Mesh[] meshes = Mesh.CreateFromBrep(brep, mp);
                if (meshes == null) { return; }

                foreach (Mesh m in meshes) { Mesh.Append(m); }
                Mesh.Weld(Math.PI); // Weld all unwelded mesh edges

                // Trimmed and untrimmed faces advance separate counters through their own
                // 12-colour palettes and wrap to 0. The 13th untrimmed face reuses the first
                // untrimmed colour, whatever trimmed faces came between.
                int iTrimmed = 0;
                int iUntrimmed = 0;
                for (int i = 0; i <= brep.Faces.Count() - 1; i++) {
                    BrepFace face = brep.Faces[i];
                    Color colour = Color.White;

                    if (face.IsSurface) {
                        colour = m_untrimmed[iUntrimmed];
                        iUntrimmed++;
                        if (iUntrimmed >= m_untrimmed.Length) { iUntrimmed = 0; }
                    } else {
                        colour = m_trimmed[iTrimmed];
                        iTrimmed++;
                        if (iTrimmed >= m_trimmed.Length){iTrimmed = 0;}
                    }

                    FaceColours.Add(colour);

                    // Each face is meshed again on its own, so it can carry a single vertex
                    // colour. A null entry is added when meshing fails, which keeps Faces
                    // index-aligned with brep.Faces and FaceColours; DrawViewportMeshes skips the
                    // nulls.
                    Mesh[] smesh = Mesh.CreateFromBrep(face.DuplicateFace(false),mp);
                    if (smesh == null || smesh.Length == 0) {
                        Faces.Add(null);
                    } else {
                        smesh[0].VertexColors.CreateMonotoneMesh(colour);
                        Faces.Add(smesh[0]);
                    }
                }

                mp.Dispose();
            }

            /// <summary>
            /// Edges are visited in brep.Edges order, so list index i matches edge index i in the
            /// component's FE and EF outputs and in the drawn tag labels.
            /// </summary>
            private void CreateEdgeData(Brep brep)
            {
                foreach (BrepEdge edge in brep.Edges) {
                    Curve curve = edge.DuplicateCurve();
                    Edges.Add(curve);
                    EdgeColours.Add(Color.Black);
                    EdgePoints.Add(CurveMidPoint(curve));
                }
            }

            /// <summary>
            /// Picks a tag anchor on the curve. A single-span curve of degree 1 or 2 simply uses
            /// its half-length point. Other curves are sampled and the point chosen is the one
            /// whose summed distance to the two ends is largest.
            /// </summary>
            private Point3d CurveMidPoint(Curve crv)
            {
                int spanCount = crv.SpanCount;
                int degree = crv.Degree;
                Interval domain = crv.Domain;

                if (spanCount == 1 && degree < 3) { return crv.PointAtNormalizedLength(0.5); }

                // At least 8 intervals are used. A 4-span cubic gives 4*3*5 = 60 intervals, so 61
                // evenly spaced samples across the domain.
                int counts = Math.Max(8, crv.SpanCount * crv.Degree * 5);
                
                Point3d start = crv.PointAtStart;
                Point3d finish = crv.PointAtEnd;

                double t = domain.Mid;
                double w = double.MinValue;
                for (int i = 0;i <= counts;i++) {
                    double s = domain.ParameterAt(i / (double)counts);
                    Point3d point = crv.PointAt(s);

                    // d1 and d2 are squared distances to the start and end, and d3 is the sum of
                    // their roots. For a closed curve, where start equals finish, this finds the
                    // sample farthest from the seam.
                    double d1 = (point.X - start.X) * (point.X - start.X) + (point.Y - start.Y) * (point.Y - start.Y) + (point.Z - start.Z) * (point.Z - start.Z);
                    double d2 = (point.X - finish.X) * (point.X - finish.X) + (point.Y - finish.Y) * (point.Y - finish.Y) + (point.Z - finish.Z) * (point.Z - finish.Z);
                    double d3 = Math.Pow(d1,0.5) + Math.Pow(d2,0.5);

                    if (d3 > w) {
                        w = d3;
                        t = s;
                    }
                }


                return crv.PointAt(t);
            }

            /// <summary>
            /// Finds the midpoint of a BrepFace using a random method.
            /// </summary>
            /// <param name="brep">Brep</param>
            /// <param name="face">Face to find midpoint of</param>
            /// <param name="mesh">Mesh used to test midpoint on</param>
            /// <returns>Midpoint of the BrepFace</returns>
            private Point3d FaceMidPoint(Brep brep, BrepFace face, Mesh mesh)
            {
                // Joins the face's adjacent edges into boundary loops and fills a point tree with
                // their division points. It then samples random points on mesh triangles and keeps
                // the sample farthest from the nearest boundary point. The seed is fixed at 2, so
                // repeated calls on the same input give the same result.
                int[] edgeIndicies = face.AdjacentEdges();
                Curve[] edges = new Curve[edgeIndicies.Length];
                for (int i = 0; i <= edgeIndicies.Length - 1; i++) { edges[i] = brep.Edges[edgeIndicies[i]]; }
                edges = Curve.JoinCurves(edges);

                BoundingBox fbb = face.GetBoundingBox(true);
                Node3d<Point3d> boundaryTree = new Node3d<Point3d>(TreeDelegates.Point3dCoordinates, fbb, 50);

                foreach (Curve curve in edges) {
                    // The division length is the smaller of 20% of the curve length and 0.5% of
                    // the brep diagonal. Each curve therefore gives at least about five points,
                    // and long curves are divided more densely.
                    double max_div = Math.Min(curve.GetLength() * 0.2, 0.005 * BoundingBox.Diagonal.Length);
                    Point3d[] division;
                    curve.DivideByLength(max_div, true, out division);
                    boundaryTree.AddRange(division);
                }
                boundaryTree = boundaryTree.OptimizeTree();

                Random r = new Random(2);
                double d = double.MinValue;
                Point3d fmp = Point3d.Origin;

                // Runs min(500, 2*faceCount)+1 iterations, since the bound is inclusive, picking a
                // random mesh face each time.
                for (int i = 0;i <= Math.Min(500, 2 * mesh.Faces.Count());i++) {
                    int index = r.Next(mesh.Faces.Count());
                    MeshFace meshTri = mesh.Faces[index];
                    Point3d ptA, ptB, ptC;
                    ptA = ptB = ptC = new Point3d();
                    // A quad is split along its A–C diagonal and one of the two triangles is
                    // picked at random.
                    if (meshTri.IsQuad) {
                        if (r.NextDouble() < 0.5) {
                            ptA = mesh.Vertices[meshTri.A];
                            ptB = mesh.Vertices[meshTri.B];
                            ptC = mesh.Vertices[meshTri.C];
                        } else {
                            ptA = mesh.Vertices[meshTri.A];
                            ptB = mesh.Vertices[meshTri.C];
                            ptC = mesh.Vertices[meshTri.D];
                        }
                    } else {
                        ptA = mesh.Vertices[meshTri.A];
                        ptB = mesh.Vertices[meshTri.B];
                        ptC = mesh.Vertices[meshTri.C];
                    }
                    double u = r.NextDouble();
                    double v = r.NextDouble();
                    // Two nested linear blends of the triangle corners give a point inside that
                    // triangle; it is not uniformly distributed over the area.
                    Point3d test = u * ptA + (1 - u) * ptB;
                    test = v * test + (1 - v) * ptC;
                    var closest = boundaryTree.NearestItem(test);
                    ptA = closest.Item;
                    double dtest = ptA.DistanceTo(test);
                    if (dtest > d) {
                        d = dtest;
                        fmp = test;
                    }
                }
                return fmp;
            }

            /// <summary>
            /// Finds the minimum distance from a point to a set of curves.
            /// </summary>
            /// <param name="vertex">Start point</param>
            /// <param name="trims">List of trim curves</param>
            /// <returns>The infimum of distances between the point and the list of curves.</returns>
            private double Distance(Point3f vertex, IEnumerable<Curve> trims)
            {
                // Starts at double.MaxValue, so an empty sequence, or one where every ClosestPoint
                // fails, returns double.MaxValue.
                double distance = double.MaxValue;

                foreach (Curve trim in trims) {
                    double t = 0.0;
                    if (!trim.ClosestPoint(vertex, out t)) { continue; }
                    Point3d point = trim.PointAt(t);
                    double dist = point.DistanceTo(vertex);
                    distance = Math.Min(distance, dist);
                }

                return distance;
            }

            /// <summary>
            /// Reading this property is what triggers CacheData, so the host's clipping query
            /// builds all the preview geometry.
            /// </summary>
            public BoundingBox ClippingBox
            {
                get
                {
                    CacheData();
                    return BoundingBox;
                }
            }

            /// <summary>
            /// Palette for trimmed faces (IsSurface false); 12 entries, cycled by CreateFaceData.
            /// </summary>
            static Color[] m_trimmed = {
                Color.FromArgb(212, 0, 0),    Color.FromArgb(233, 169,   0), Color.FromArgb(255, 124,  44), Color.FromArgb(255, 112, 103), Color.FromArgb(255, 206, 103), 
                Color.FromArgb(236,  27, 102), Color.FromArgb(201,   0,  39), Color.FromArgb(246,  43,   0), Color.FromArgb(202, 114,   0), Color.FromArgb(255, 221,   0), 
                Color.FromArgb(255, 233,  91), Color.FromArgb(255, 165, 183) };

            /// <summary>
            /// Palette for untrimmed faces (IsSurface true); also 12 entries, cycled independently
            /// of the trimmed palette.
            /// </summary>
            static Color[] m_untrimmed = {
                Color.FromArgb(123, 129, 255), Color.FromArgb( 39,  47, 228), Color.FromArgb( 39, 156, 228), Color.FromArgb(  3, 111, 178), Color.FromArgb( 91, 193, 255), 
                Color.FromArgb( 91, 242, 255), Color.FromArgb(  0, 206, 224), Color.FromArgb( 47,   0, 224), Color.FromArgb(147, 135, 255), Color.FromArgb(  0, 146, 255), 
                Color.FromArgb(  0, 227, 236), Color.FromArgb(159, 190, 255) };

            public bool Hidden { get { return false; } set { } }

            public bool IsPreviewCapable { get { return true; } }

            /// <summary>
            /// DrawBoundingCircle has to run first, because DrawVertices and DrawEdges read the
            /// plane and radii of m_lineBoundary and m_tagBoundary that it sets for the current
            /// viewport.
            /// </summary>
            public void DrawViewportWires(IGH_PreviewArgs args)
            {
                args.Display.PushModelTransform(Transform.Identity);
                try {
                    DrawBoundingCircle(args);                    
                    DrawVertices(args);
                    DrawEdges(args);
                } finally {
                    args.Display.PopModelTransform();
                }
            }

            public void DrawViewportMeshes(IGH_PreviewArgs args)
            {
                args.Display.PushModelTransform(Transform.Identity);
                try {
                    for (int i = 0; i <= Faces.Count - 1; i++) {
                        if (Faces[i] == null) { continue; }
                        args.Display.DrawMeshFalseColors(Faces[i]);
                    }
                } finally {
                    args.Display.PopModelTransform();
                }
            }

            /// <summary>
            /// Only computes the two circles; nothing is drawn here. If the near plane cannot be
            /// obtained, it returns and the circles from the previous draw are kept.
            /// </summary>
            private void DrawBoundingCircle(IGH_PreviewArgs args)
            {
                Plane p = new Plane();

                if (!args.Viewport.GetFrustumNearPlane(out p)) { return; }

                var corners = new Point3d[8];
                
                Point2d p2d = Point2d.Origin;
                // Each of the eight bounding-box corners is projected onto the near plane through
                // a screen-point round trip. p2d is reset before each call, although
                // PointToNearPlane overwrites it anyway.
                PointToNearPlane(args.Viewport, BoundingBox.Corner(true, true, true), ref p2d, ref corners[0]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(false, true, true), ref p2d, ref corners[1]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(false, false, true), ref p2d, ref corners[2]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(true, false, true), ref p2d, ref corners[3]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(true, true, false), ref p2d, ref corners[4]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(false, true, false), ref p2d, ref corners[5]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(false, false, false), ref p2d, ref corners[6]);
                p2d = Point2d.Origin;
                PointToNearPlane(args.Viewport, BoundingBox.Corner(true, false, false), ref p2d, ref corners[7]);


                // The centre is the average of the eight projected corners, and the radius is the
                // farthest corner from it. The line ring is 3% larger and the tag ring 10% larger,
                // so a radius of 10 gives rings of 10.3 and 11.
                Point3d centre = new Point3d(0,0,0);
                for (int i = 0;i <= 7;i++) { centre += corners[i]; }

                centre.X /= 8.0;
                centre.Y /= 8.0;
                centre.Z /= 8.0;

                double radius = 0.0;
                for (int i = 0;i <= 7;i++) { radius = Math.Max(radius, centre.DistanceTo(corners[i])); }

                // Moving the near plane's origin to the centre keeps both circles parallel to the
                // screen.
                p.Origin = centre;
                m_lineBoundary = new Circle(p, radius * 1.03);
                m_tagBoundary = new Circle(p, radius * 1.1);
            }

            /// <summary>
            /// Vertices hidden behind the brep mesh are skipped. The rest are drawn as circles on
            /// the near plane, in the orientation of the line ring's plane.
            /// </summary>
            private void DrawVertices(IGH_PreviewArgs args)
            {
                for (int i = 0; i <= Vertices.Count - 1; i++) {
                    Point3d point = Vertices[i];

                    Point2d screenPoint = new Point2d();
                    Point3d frustumPoint = new Point3d();

                    if (!IsVisible(point, args.Viewport, ref screenPoint, ref frustumPoint)) { continue; }

                    Point3d nearPoint = new Point3d();
                    Point2d p2d = Point2d.Origin;
                    PointToNearPlane(args.Viewport, point, ref p2d, ref nearPoint);

                    double wts = 0.0;
                    args.Viewport.GetWorldToScreenScale(nearPoint, out wts);
                    // The world-to-screen scale converts a fixed 2-pixel radius into world units
                    // at the near-plane point. At 50 pixels per unit the circle radius is 0.04, so
                    // the marker keeps its screen size as the view zooms.
                    double size = 2.0 / wts;

                    Plane p = m_lineBoundary.Plane;
                    p.Origin = nearPoint;
                    Circle c = new Circle(p, size);
                    args.Display.DrawCircle(c, Color.Black, 3);
                }
            }

            private void DrawEdges(IGH_PreviewArgs args)
            {
                for (int i = 0; i <= Edges.Count - 1; i++) {
                    // The edge curve is drawn even when its midpoint is hidden. Only the leader
                    // and tag depend on IsVisible.
                    args.Display.DrawCurve(Edges[i], EdgeColours[i], 3);

                    Point2d p2d = new Point2d();
                    Point3d p3d = new Point3d();

                    if (!IsVisible(EdgePoints[i], args.Viewport, ref p2d, ref p3d)) { continue; }

                    Point3d ePlane = new Point3d();
                    Point2d ps2 = Point2d.Origin;
                    PointToNearPlane(args.Viewport, EdgePoints[i], ref ps2, ref ePlane);

                    // A leader runs from the projected midpoint to the nearest point on the line
                    // ring. That point is then snapped outward to the tag ring, which becomes the
                    // label position.
                    Point3d on_edge = m_lineBoundary.ClosestPoint(ePlane);
                    args.Display.DrawLine(ePlane, on_edge, Color.Black, 2);
                    on_edge = m_tagBoundary.ClosestPoint(on_edge);

                    Plane p = m_tagBoundary.Plane;
                    Vector3d v3dSmallShift = new Vector3d();
                    // The tag origin is moved 0.01 units off the ring point. In perspective views
                    // this is directly away from the camera location; in parallel views it is
                    // along the negative Z axis of the tag ring's plane.
                    if (args.Viewport.IsPerspectiveProjection) {
                        v3dSmallShift = args.Viewport.CameraLocation - on_edge;
                        v3dSmallShift.Unitize();
                        v3dSmallShift *= -0.01;
                    } else {
                        v3dSmallShift = -0.01 * p.ZAxis;
                    }

                    p.Origin = on_edge + v3dSmallShift;
                    // The label is the edge index, and its text height is 5% of the tag radius
                    // (0.55 for a radius of 11).
                    RenderString(args, p, i.ToString(), m_tagBoundary.Radius * 0.05, Color.Black);
                }
            }

            /// <summary>
            /// Converts a world point to client coordinates, then back into a world line through
            /// that pixel. It returns the line's To end as the near-plane point and always returns
            /// true.
            /// </summary>
            private bool PointToNearPlane(Rhino.Display.RhinoViewport viewport, Point3d point, ref Point2d screenPoint, ref Point3d nearPoint)
            {
                screenPoint = viewport.WorldToClient(point);
                Line nearLine = viewport.ClientToWorld(screenPoint);
                nearPoint = nearLine.To;
                return true;
            }

            /// <summary>
            /// Measures the text at WorldXY, then moves the origin back by half the width and half
            /// the height in the target plane's axes. This centres the string on the plane's
            /// original origin. The Text3d is disposed after drawing.
            /// </summary>
            private void RenderString(IGH_PreviewArgs args, Plane plane, string text, double size, Color colour)
            {
                Rhino.Display.Text3d textRender = new Rhino.Display.Text3d(text, Plane.WorldXY, size);
                BoundingBox stringBox = textRender.BoundingBox;
                double dx = stringBox.Max.X - stringBox.Min.X;
                double dy = stringBox.Max.Y - stringBox.Min.Y;
                plane.Origin = plane.PointAt(-0.5 * dx, -0.5 * dy);
                textRender.TextPlane = plane;
                args.Display.Draw3dText(textRender, colour);
                textRender.Dispose();
            }


            /// <summary>
            /// Determines if a point is visible
            /// </summary>
            private bool IsVisible(Point3d point, Rhino.Display.RhinoViewport viewport, ref Point2d screenPoint, ref Point3d frustumPoint)
            {
                // A point counts as visible while there is no occluder mesh, when the ray misses,
                // and when the hit is at zero or negative distance.
                if (Mesh == null) { return true; }

                screenPoint = viewport.WorldToClient(point);
                Rhino.Geometry.Line worldLine = viewport.ClientToWorld(screenPoint);
                frustumPoint = worldLine.To;

                // The ray starts at the projected point and runs opposite the pick line's
                // direction. The point is hidden only if the mesh hit is more than 0.1 units
                // closer to that start than the point itself, which tolerates points lying on the
                // surface.
                Ray3d r3d = new Ray3d(frustumPoint, -worldLine.Direction);
                double d = Rhino.Geometry.Intersect.Intersection.MeshRay(Mesh, r3d);

                if (!Rhino.RhinoMath.IsValidDouble(d)) { return true; }
                if (d <= 0.0) { return true; }

                Point3d point2 = r3d.PointAt(d);

                double worlddist = frustumPoint.DistanceTo(point);
                double meshdist = frustumPoint.DistanceTo(point2);

                if (meshdist < worlddist - 0.1) { return false; }

                return true;
            }

        }

        /// <summary>
        /// Holds one display helper per SolveInstance call in the current solution. With several
        /// input breps there are several helpers, and all are disposed and cleared in
        /// BeforeSolveInstance.
        /// </summary>
        private readonly List<BrepTopologyDisplay> m_preview = new List<BrepTopologyDisplay>();

        /// <summary>
        /// Default component constructor.
        /// </summary>
        public Component_BRepTopology() : base("Brep Topology", "Topology", "Get and display the topology of a brep.", "Surface", "Analysis")
        {
            // The component preview starts off; while it is hidden, ClippingBox returns an empty
            // box and no helper builds its geometry.
            Hidden = true;
        }


        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
            // Hides the input parameter's own preview so the brep is not drawn over the topology
            // display.
            pManager.HideParameter(0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Face|Face Adjacency", "FF", "For each face lists all faces that surround it.", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Face|Edge Adjacency", "FE", "For each face lists all edges that surround it.", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Edge|Face Adjacency", "EF", "for each edge lists all faces that surround it.", GH_ParamAccess.tree);
        }

        /// <summary>
        /// Prepare to solve an instance
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // Disposing the old helpers releases their meshes and curves before new ones are
            // created for this solution.
            foreach (BrepTopologyDisplay btd in m_preview) { btd.Dispose(); }

            m_preview.Clear();
        }


        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Declare placeholder variables and assign initial invalid data.
            // This way, if the input parameters fail to supply valid data, we know when to abort.
            Brep brep = null;

            // Attempt to fetch data.
            if (!DA.GetData(0, ref brep)) { return; }

            // Every output branch is this input path with one more index appended: the face index
            // for FF and FE, and the edge index for EF.
            GH_Path path = DA.ParameterTargetPath(0);

            GH_Structure<GH_Integer> facesoffaces = new GH_Structure<GH_Integer>();
            GH_Structure<GH_Integer> edgesoffaces = new GH_Structure<GH_Integer>();
            GH_Structure<GH_Integer> facesofedges = new GH_Structure<GH_Integer>();

            // The helper is stored before the adjacency loops; its geometry is built only later,
            // when ClippingBox is read.
            BrepTopologyDisplay btd = new BrepTopologyDisplay(brep, OnPingDocument());
            m_preview.Add(btd);

            // One set is reused and cleared before each list, so an index reported more than once
            // by an adjacency query is written only once per branch. A face or edge with no
            // neighbours gets no branch at all.
            HashSet<int> found = new HashSet<int>();
            for (int i = 0; i <= brep.Faces.Count - 1; i++) {
                BrepFace face = brep.Faces[i];
                GH_Path fpath = path.AppendElement(i);

                found.Clear();
                foreach (int fi in face.AdjacentFaces()) {
                    if (found.Contains(fi)) { continue; }
                    found.Add(fi);
                    facesoffaces.Append(new GH_Integer(fi),fpath);
                }

                found.Clear();
                foreach (int ei in face.AdjacentEdges()) {
                    if (found.Contains(ei)) { continue; }
                    found.Add(ei);
                    edgesoffaces.Append(new GH_Integer(ei),fpath);
                }
            }

            for (int i = 0; i <= brep.Edges.Count - 1; i++) {
                BrepEdge edge = brep.Edges[i];
                GH_Path fpath = path.AppendElement(i);

                found.Clear();
                foreach (int fi in edge.AdjacentFaces()) {
                    if (found.Contains(fi)) { continue; }
                    found.Add(fi);
                    facesofedges.Append(new GH_Integer(fi), fpath);
                }
            }

            DA.SetDataTree(0, facesoffaces);
            DA.SetDataTree(1, edgesoffaces);
            DA.SetDataTree(2, facesofedges);
        }

        /// <summary>
        /// Places the component in the secondary, obscure tier of its panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
        /// <summary>
        /// Grasshopper identifies the component by this GUID when loading documents, so it must
        /// stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{866EE39D-9EBF-4E1D-B209-324C56825605}"); } }
        protected override Bitmap Icon { get { return global::SurfaceComponents.Resources.BrepTopology_24x24; } }

        /// <summary>
        /// Returns an empty box while the component is hidden. Otherwise it unions every helper's
        /// box, which also builds each helper's cached geometry on first use.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                BoundingBox bb = BoundingBox.Empty;
                if (!Hidden) { foreach (BrepTopologyDisplay btd in m_preview) { bb.Union(btd.ClippingBox); } }
                return bb;
            }
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // With the flag on, parallel-projection viewports draw nothing from this component.
            if (DrawInPerspectiveOnly && !args.Viewport.IsPerspectiveProjection) { return; }

            foreach (BrepTopologyDisplay btd in m_preview) { btd.DrawViewportWires(args); }
        }

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            if (DrawInPerspectiveOnly && !args.Viewport.IsPerspectiveProjection) { return; }

            foreach (BrepTopologyDisplay btd in m_preview) { btd.DrawViewportMeshes(args); }
        }

        /// <summary>
        /// Held only in memory during a session; Write saves it and Read restores it.
        /// </summary>
        private bool DrawInPerspectiveOnly { get; set; }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The item shows a check mark when the flag is on, and it is moved next to the
            // standard Preview item.
            ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Perspective only", Menu_PerspectiveOnlyClicked, true, DrawInPerspectiveOnly);
            item.ToolTipText = "Only draw the topology preview in Perspective viewports";
            GH_DocumentObject.Menu_MoveItem(item, "Preview");
        }

        private void Menu_PerspectiveOnlyClicked(object sender, EventArgs e)
        {
            // The undo event is recorded before toggling so that undo restores the earlier value,
            // and the Rhino views redraw to apply it at once.
            RecordUndoEvent("Perspective Only");
            DrawInPerspectiveOnly = !DrawInPerspectiveOnly;
            Grasshopper.Instances.ActiveRhinoDoc.Views.Redraw();
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (!base.Write(writer)){return false;}

            // The base writer may already have stored "Hidden". The value is written here only
            // when no item with that name is present.
            bool hiddenWritten = false;
            foreach (var item in writer.Items) {
                if (item.Name == "Hidden") { hiddenWritten = true; break; }
            }

            if (!hiddenWritten) { writer.SetBoolean("Hidden", Hidden); }
            writer.SetBoolean("PerspectiveOnly", DrawInPerspectiveOnly);

            return true;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Files without the "PerspectiveOnly" item load with the flag off.
            DrawInPerspectiveOnly = false;
            if (reader.ItemExists("PerspectiveOnly")) { DrawInPerspectiveOnly = reader.GetBoolean("PerspectiveOnly"); }

            return base.Read(reader);
        }
    }
}
