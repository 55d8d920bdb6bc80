/*
 * Spreads a given number of points evenly over a sphere by relaxing a random start under mutual
 * repulsion, and outputs the points with their outward unit normals. CreateCloud works on a unit
 * sphere at the origin using the struct P. Each pass copies the points, adds the carried motion,
 * pushes every pair apart, projects back onto the sphere, and stops once no point moves more than
 * a small amount. SolveInstance then scales the result to the given center and radius. Both random
 * generators use fixed seeds, so a given count always yields the same cloud.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
  [Obsolete]
  public class Component_PopulateSphere_OBSOLETE : GH_Component
  {
    public Component_PopulateSphere_OBSOLETE ()
      : base ("Spherical Cloud", "SphCloud", "Distribution of points on a sphere", "Vector", "Grid")
    { }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.SphericalDistribution_24x24; } }
    public override Guid ComponentGuid { get { return new Guid ("{FD68754E-6C60-44b2-9927-0A58146E0250}"); } }

    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter ("Center", "C", "Center of sphere", GH_ParamAccess.item, Point3d.Origin);
      pManager.AddNumberParameter ("Radius", "R", "Radius of sphere", GH_ParamAccess.item, 10.0);
      pManager.AddIntegerParameter ("Count", "N", "Number of particles to distribute", GH_ParamAccess.item, 20);
    }

    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter ("Cloud", "C", "Particle cloud", GH_ParamAccess.list);
      pManager.AddVectorParameter ("Normals", "N", "Particle normals", GH_ParamAccess.list);
    }
    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Point3d pCenter = Point3d.Unset;
      double dRadius = 0.0;
      int iCount = 0;

      if (!DA.GetData (0, ref pCenter)) return;
      if (!DA.GetData (1, ref dRadius)) return;
      if (!DA.GetData (2, ref iCount)) return;

      if (pCenter.IsValid == false) {
        AddRuntimeMessage (GH_RuntimeMessageLevel.Error, "Invalid center point");
        return;
      }
      if (dRadius <= 0.0) {
        AddRuntimeMessage (GH_RuntimeMessageLevel.Error, "Sphere radius must be larger than zero");
        return;
      }
      // At least two points are needed, since a single point has nothing to be pushed away from.
      if (iCount <= 1) {
        AddRuntimeMessage (GH_RuntimeMessageLevel.Error, "Cloud needs to have at least 2 particles");
        return;
      }

      P[] cloud = CreateCloud (iCount);
      if (cloud == null)
        return;

      List<GH_Point> points = new List<GH_Point> (iCount);
      List<GH_Vector> normals = new List<GH_Vector> (iCount);
      for (int i = 0; i < cloud.Length; i++) {
        // Unit-sphere coordinates are scaled by the radius and shifted to the center, e.g. (0, 0,
        // 1) with radius 10 about the origin becomes (0, 0, 10).
        Point3d pt = new Point3d (pCenter.X + dRadius * cloud [i].x, pCenter.Y + dRadius * cloud [i].y, pCenter.Z + dRadius * cloud [i].z);
        Vector3d v = pt - pCenter;
        v.Unitize ();

        points.Add (new GH_Point (pt));
        normals.Add (new GH_Vector (v));
      }

      DA.SetDataList (0, points);
      DA.SetDataList (1, normals);
    }

    P[] CreateCloud (int N)
    {
      P[] pts = new P[N];
      P[] vec = new P[N];
      // Start coordinates each lie in [-1, 1), filling a cube before ConstrainPoints moves them
      // onto the unit sphere.
      Random rnd = new Random (3456);

      //Populate
      for (int i = 0; i < N; i++) {
        pts [i].x = 2 * rnd.NextDouble () - 1.0;
        pts [i].y = 2 * rnd.NextDouble () - 1.0;
        pts [i].z = 2 * rnd.NextDouble () - 1.0;
      }

      ConstrainPoints (pts);

      // At most 10000 passes; vec starts as all zeros, so the first pass adds no motion.
      for (int iWest = 1; iWest <= 10000; iWest++) {
        // Clone copies the struct values, so changing NewPts leaves pts intact for the deviation
        // and motion measurements.
        P[] NewPts = (P[])pts.Clone ();

        for (int i = 0; i < NewPts.Length; i++)
          NewPts [i].Add (vec [i]);

        DispersePoints (NewPts);
        ConstrainPoints (NewPts);

        double deviation = MaxDeviation (pts, NewPts);

        // vec becomes half of old minus new position per point, and is added to the copy at the
        // start of the next pass.
        vec = Motion (pts, NewPts, 0.5);
        pts = NewPts;

        // Ends once the largest per-point move, summed over x, y and z, drops below 0.005.
        if (deviation < 0.005)
          break;
      }

      return pts;
    }
    /// <summary>
    /// For every pair, diff runs from point i to point j, and dividing by its squared length leaves
    /// length 1/distance; it is added to j and subtracted from i. Two points 0.5 apart get a push
    /// of 2, which becomes 1.6 after the 0.8 scaling.
    /// </summary>
    void DispersePoints (P[] cloud)
    {
      P[] dlt = new P[cloud.Length];
      Random rnd = new Random (54692);

      for (int i = 0; i <= cloud.Length - 2; i++) {
        for (int j = i + 1; j <= cloud.Length - 1; j++) {
          P diff = new P (cloud [i], cloud [j]);
          double ls = diff.LengthSquared ();

          // For nearly coincident points, only point i gets a random integer offset of -20 to 19
          // per axis, which avoids dividing by a near-zero length.
          if (ls < 1e-32) {
            //pick a random directional vector should two vectors overlap
            dlt [i].Add (rnd.Next (-20, 20), rnd.Next (-20, 20), rnd.Next (-20, 20));
          } else {
            diff.Div (ls);
            dlt [j].Add (diff);
            diff.Mul (-1.0);
            dlt [i].Add (diff);
          }
        }
      }

      for (int i = 0; i < cloud.Length; i++) { dlt [i].Mul (0.8); cloud [i].Add (dlt [i]); }
    }
    /// <summary>
    /// Projects each point onto the unit sphere; a point at the origin has no direction and is set
    /// to (1, 0, 0).
    /// </summary>
    void ConstrainPoints (P[] cloud)
    {
      for (int i = 0; i < cloud.Length; i++) {
        double l = cloud [i].Length ();

        if (l == 0) {
          cloud [i].x = 1;
          cloud [i].y = 0;
          cloud [i].z = 0;
        } else {
          cloud [i].Div (l);
        }
      }
    }
    double Deviation (P[] A, P[] B)
    {
      double rc = 0.0;
      for (int i = 0; i < A.Length; i++) {
        rc += Math.Abs (B [i].x - A [i].x);
        rc += Math.Abs (B [i].y - A [i].y);
        rc += Math.Abs (B [i].z - A [i].z);
      }
      return rc;
    }
    /// <summary>
    /// Returns the largest per-point sum of absolute x, y and z changes, e.g. a move of (0.002,
    /// -0.001, 0.001) counts as 0.004.
    /// </summary>
    double MaxDeviation (P[] A, P[] B)
    {
      double rc = 0.0;
      for (int i = 0; i < A.Length; i++) {
        double dif = 0;
        dif += Math.Abs (B [i].x - A [i].x);
        dif += Math.Abs (B [i].y - A [i].y);
        dif += Math.Abs (B [i].z - A [i].z);
        rc = Math.Max (rc, dif);
      }
      return rc;
    }
    /// <summary>
    /// Returns A[i] minus B[i] times dampen, since P(B, A) subtracts its first argument from its
    /// second.
    /// </summary>
    P[] Motion (P[] A, P[] B, double dampen)
    {
      P[] rc = new P[A.Length];
      for (int i = 0; i < A.Length; i++) {
        rc [i] = new P (B [i], A [i]);
        rc [i].Mul (dampen);
      }
      return rc;
    }

    /// <summary>
    /// Add, Mul and Div change the struct in place, which reaches array elements such as pts[i]
    /// directly because they are variables, not copies.
    /// </summary>
    public struct P
    {
      public double x, y, z;
      public P (double nx, double ny, double nz)
      {
        x = nx; y = ny; z = nz;
      }
      public P (P other)
      {
        x = other.x; y = other.y; z = other.z;
      }
      public P (P A, P B)
      {
        x = B.x - A.x; y = B.y - A.y; z = B.z - A.z;
      }
      public double Distance (P other)
      {
        double dx = x - other.x;
        double dy = y - other.y;
        double dz = z - other.z;
        return Math.Sqrt (dx * dx + dy * dy + dz * dz);
      }
      public double DistanceSquared (P other)
      {
        double dx = x - other.x;
        double dy = y - other.y;
        double dz = z - other.z;
        return dx * dx + dy * dy + dz * dz;
      }
      public double Length ()
      {
        return Math.Sqrt (x * x + y * y + z * z);
      }
      public double LengthSquared ()
      {
        return x * x + y * y + z * z;
      }
      public void Add (P other)
      {
        x += other.x; y += other.y; z += other.z;
      }
      public void Add (double ax, double ay, double az)
      {
        x += ax; y += ay; z += az;
      }
      public void Mul (double factor)
      {
        x *= factor; y *= factor; z *= factor;
      }
      /// <summary>
      /// Multiplies by the reciprocal, so a zero factor gives infinite or NaN parts; the callers
      /// check the length first.
      /// </summary>
      public void Div (double factor)
      {
        Mul (1.0 / factor);
      }
    }
  }
}
