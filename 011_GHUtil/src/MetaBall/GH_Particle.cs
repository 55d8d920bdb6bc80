/*
 * Models a 2D metaball field: GH_Context keeps a list of GH_Particle charges and sums their
 * contributions at a point through a replaceable FieldSolver, inverse-square by default.
 * SolveIsoSurfaces extracts contour lines at a threshold by marching squares on a grid of cell
 * size Accuracy, evaluating only the cells it visits. From each particle's cell it moves right
 * through cells fully above the threshold until one is crossed. TraceIsoSurface then walks cell to
 * cell, with MC_NextStep choosing each exit edge and __intrp placing the vertex on it. A sparse
 * history of visited cells keeps a contour from being traced again.
 */
using System;
using System.Collections.Generic;

namespace GH_Util.MetaBall
{
  /// <summary>
  /// Stores information about a single "particle" inside a <see cref="GH_Context"/>.
  /// </summary>
  public class GH_Particle
  {
    /// <summary>
    /// c multiplies each solver's contribution. r rescales distance in InverseSquareSolver and is
    /// the cut-off radius in SineFallOffSolver; it defaults to 1.
    /// </summary>
    public double x, y, z;
    public double c;
    public double r = 1.0;

    public GH_Particle()
    {
    }
    public GH_Particle(double nx, double ny, double nz, double nc, double nr)
    {
      x = nx;
      y = ny;
      z = nz;
      c = nc;
      r = nr;
    }
  }

  /// <summary>
  /// Contains all data necessary to evaluate MetaBall equations.
  /// </summary>
  public class GH_Context
  {
    /// <summary>
    /// Solvers receive the context so that static methods can read its particles and accuracy. The
    /// result is the field value at (x, y).
    /// </summary>
    public delegate double FieldSolver(GH_Context context, double x, double y);
    private FieldSolver m_solver;
    private List<GH_Particle> m_particle = new List<GH_Particle>();
    /// <summary>
    /// Grid cell size in world units and its reciprocal. The Accuracy setter updates both together:
    /// cell boxes and Potential(int, int) multiply by Accuracy, while SolveIsoSurfaces multiplies
    /// particle positions by the inverse.
    /// </summary>
    private double m_accuracy = 1;
    private double m_accuracy_inverse = 1;
    private double m_affinity = 1;

    public GH_Context()
    {
      m_solver = InverseSquareSolver;
    }

    public double Affinity
    {
      get { return m_affinity; }
      set { m_affinity = value; }
    }

    public double Accuracy
    {
      get { return m_accuracy; }
      set { m_accuracy = value; m_accuracy_inverse = 1 / value; }
    }

    public int ParticleCount
    {
      get { return m_particle.Count; }
    }
    public GH_Particle Particle(int index)
    {
      return m_particle[index];
    }
    public void AddParticle(double particle_x, double particle_y)
    {
      AddParticle(particle_x, particle_y, 1.0, 1.0);
    }
    /// <summary>
    /// Both short overloads default the charge and radius to 1, and this overload places the
    /// particle at z = 0.
    /// </summary>
    public void AddParticle(double particle_x, double particle_y, double particle_charge, double particle_radius)
    {
      AddParticle(particle_x, particle_y, 0.0, particle_charge, particle_radius);
    }
    public void AddParticle(double particle_x, double particle_y, double particle_z, double particle_charge, double particle_radius)
    {
      m_particle.Add(new GH_Particle(particle_x, particle_y, particle_z, particle_charge, particle_radius));
    }
    public void RemoveParticle(int index)
    {
      m_particle.RemoveAt(index);
    }

    public int ClosestParticle(double sample_x, double sample_y, out double distance)
    {
      return ClosestParticle(sample_x, sample_y, 0, out distance);
    }
    /// <summary>
    /// Scans every particle comparing squared distances and takes one square root at the end. With
    /// no particles it returns -1 and distance NaN. On ties the lower index wins, because only a
    /// strictly smaller distance replaces the current best.
    /// </summary>
    public int ClosestParticle(double sample_x, double sample_y, double sample_z, out double distance)
    {
      distance = double.NaN;
      if (m_particle.Count == 0) return -1;
      double sq_dist = double.MaxValue;
      int closest = -1;
      for (int i = 0; i < m_particle.Count; i++)
      {
        double local_sq = (m_particle[i].x - sample_x) * (m_particle[i].x - sample_x) +
                          (m_particle[i].y - sample_y) * (m_particle[i].y - sample_y) +
                          (m_particle[i].z - sample_z) * (m_particle[i].z - sample_z);
        if (local_sq < sq_dist)
        {
          sq_dist = local_sq;
          closest = i;
        }
      }
      distance = Math.Sqrt(sq_dist);
      return closest;
    }

    public FieldSolver SolverDelegate
    {
      get { return m_solver; }
      set { m_solver = value; }
    }

    /// <summary>
    /// Maps a grid corner to world coordinates; corner (3, 4) at accuracy 0.5 samples (1.5, 2.0).
    /// </summary>
    private double Potential(int x, int y)
    {
      return Potential(x * m_accuracy, y * m_accuracy);
    }
    public double Potential(double x, double y)
    {
      return m_solver(this, x, y);
    }

    /// <summary>
    /// Sums c / d² over all particles, where d is the distance from (x, y, 0) to the particle, so a
    /// particle's z lifts it out of the sampling plane. When r is not 1 the distance is divided by
    /// r first: with c = 1 and r = 2, a sample 4 away gives (4 / 2)² = 4 and a contribution of
    /// 0.25. For r = 1 the branch is skipped because it would give the same value.
    /// </summary>
    public static double InverseSquareSolver(GH_Context context, double x, double y)
    {
      double delta_x, delta_y, delta_z, local_sq;

      double potential = 0.0;
      for (int i = 0; i < context.m_particle.Count; i++)
      {
        delta_x = x - context.m_particle[i].x;
        delta_y = y - context.m_particle[i].y;
        delta_z = context.m_particle[i].z;
        local_sq = delta_x * delta_x + delta_y * delta_y + delta_z * delta_z;
        if (context.m_particle[i].r != 1.0)
        {
          local_sq = Math.Sqrt(local_sq);
          local_sq /= context.m_particle[i].r;
          local_sq *= local_sq;
        }
        // Floors the squared term at 0.1 × accuracy, so a sample on top of a particle gives a
        // large finite value: with accuracy 1 that is 10 × c.
        local_sq = Math.Max(local_sq, 0.1 * context.m_accuracy);
        potential += context.m_particle[i].c * (1 / local_sq);
      }
      return potential;
    }

    /// <summary>
    /// Each particle adds c × (0.5 cos(π d / r) + 0.5) only inside its radius: c at the centre, 0.5
    /// c at d = r / 2 and nothing from d = r outward.
    /// </summary>
    public static double SineFallOffSolver(GH_Context context, double x, double y)
    {
      double delta_x, delta_y, delta_z, local_sq, local_normal;

      double potential = 0.0;
      for (int i = 0; i < context.m_particle.Count; i++)
      {
        delta_x = x - context.m_particle[i].x;
        delta_y = y - context.m_particle[i].y;
        delta_z = context.m_particle[i].z;
        local_sq = delta_x * delta_x + delta_y * delta_y + delta_z * delta_z;
        local_normal = Math.Sqrt(local_sq);
        if (local_normal >= context.m_particle[i].r) continue;
        local_normal = Math.PI * (local_normal / context.m_particle[i].r);
        potential += context.m_particle[i].c * (0.5 * Math.Cos(local_normal) + 0.5);
      }
      return potential;
    }

    /// <summary>
    /// Evaluates all four corners, va at (x, y), vb at (x + 1, y), vc at (x + 1, y + 1) and vd at
    /// (x, y + 1), then refreshes the mask and the world box.
    /// </summary>
    private  void LocalConditions(double threshold, GH_CellInfo cell)
    {
      cell.va = Potential(cell.x, cell.y);
      cell.vb = Potential(cell.x + 1, cell.y);
      cell.vc = Potential(cell.x + 1, cell.y + 1);
      cell.vd = Potential(cell.x, cell.y + 1);
      cell.DetermineMask(threshold);
      cell.DetermineRealBox(m_accuracy);
    }
    /// <summary>
    /// Moves the cell one step and reuses the two corners it shares with its old position, so only
    /// two new potentials are computed. The cell must already hold valid corner values, which the
    /// first overload provides.
    /// </summary>
    private  void LocalConditions(double threshold, GH_CellInfo cell, GH_Direction cell_shift)
    {
      switch (cell_shift)
      {
        case GH_Direction.invalid:
          throw new InvalidOperationException("Cannot shift cell in [invalid] direction.");

        case GH_Direction.left:
          cell.x--;
          cell.vb = cell.va;
          cell.vc = cell.vd;
          cell.va = Potential(cell.x, cell.y);
          cell.vd = Potential(cell.x, cell.y + 1);
          break;

        case GH_Direction.right:
          cell.x++;
          cell.va = cell.vb;
          cell.vd = cell.vc;
          cell.vb = Potential(cell.x + 1, cell.y);
          cell.vc = Potential(cell.x + 1, cell.y + 1);
          break;

        case GH_Direction.up:
          cell.y++;
          cell.va = cell.vd;
          cell.vb = cell.vc;
          cell.vc = Potential(cell.x + 1, cell.y + 1);
          cell.vd = Potential(cell.x, cell.y + 1);
          break;

        case GH_Direction.down:
          cell.y--;
          cell.vc = cell.vb;
          cell.vd = cell.va;
          cell.va = Potential(cell.x, cell.y);
          cell.vb = Potential(cell.x + 1, cell.y);
          break;
      }
      cell.DetermineMask(threshold);
      cell.DetermineRealBox(m_accuracy);
    }

    public List<GH_IsoSurface> SolveIsoSurfaces(double threshold)
    {
      GH_2DSparseArray<bool> dummy_history;
      return SolveIsoSurfaces(threshold, out dummy_history);
    }
    /// <summary>
    /// history receives every visited cell, marked true, and the caller can inspect it afterwards.
    /// The list is sized to the particle count because each particle adds at most one contour.
    /// </summary>
    public List<GH_IsoSurface> SolveIsoSurfaces(double threshold, out GH_2DSparseArray<bool> history)
    {
      history = new GH_2DSparseArray<bool>();
      List<GH_IsoSurface> surfaces = new List<GH_IsoSurface>(this.m_particle.Count);
      for (int i = 0; i < m_particle.Count; i++)
      {
        // Rounds down to a cell index. Example: x 2.7 with accuracy 0.5 gives cell 5.
        int ox = (int)Math.Floor(m_particle[i].x * m_accuracy_inverse);
        int oy = (int)Math.Floor(m_particle[i].y * m_accuracy_inverse);
        // A particle whose cell was already visited, by an earlier walk or trace, starts no new
        // search. This keeps a contour shared by several particles from being traced again.
        if (history.ContainsIndex(ox, oy)) continue;
        GH_CellInfo cell = new GH_CellInfo(ox, oy);
        LocalConditions(threshold, cell);

        while (true)
        {
          history[cell.x, cell.y] = true;
          // All corners above threshold means the particle is inside a blob, so the search steps
          // right toward its boundary; reaching a visited cell ends it. All corners below ends the
          // search with no contour.
          if (cell.mask == GH_Mask._1111)
          {
            LocalConditions(threshold, cell, GH_Direction.right);
            if (history.ContainsIndex(cell.x, cell.y)) break;
          }
          else if (cell.mask == GH_Mask._0000) break;
          else
          {
            // Mixed corners mean the contour crosses this cell, so it is traced once and the
            // search stops. A failed trace returns null and is dropped.
            GH_IsoSurface surface = TraceIsoSurface(history, cell.x, cell.y, threshold);
            if (surface != null) surfaces.Add(surface);
            break;
          }
        }
      }
      surfaces.TrimExcess();
      return surfaces;
    }
    /// <summary>
    /// Follows one contour from the given cell. MC_FirstStep seeds two vertices and the direction
    /// of travel. Each pass then moves the cell one step, marks it visited and asks MC_NextStep for
    /// the exit direction and the vertex on the exit edge. Any step with no exit discards the whole
    /// contour by returning null.
    /// </summary>
    private GH_IsoSurface TraceIsoSurface(GH_2DSparseArray<bool> history, int initial_x, int initial_y, double threshold)
    {
      if (history == null) return null;

      GH_CellInfo cell = new GH_CellInfo(initial_x, initial_y);
      LocalConditions(threshold, cell);
      GH_IsoSurface surface = new GH_IsoSurface(1000);
      GH_Direction dir = GH_Direction.invalid;
      if (!MC_FirstStep(cell, threshold, surface, out dir)) return null;
      if (dir == GH_Direction.invalid) return null;
      while (true)
      {
        if (dir == GH_Direction.invalid) return null;

        LocalConditions(threshold, cell, dir);
        // The walk stops only back in the starting cell and once the last vertex matches the first
        // within GH_Vertex's tolerance, so a finished contour ends with a repeat of its first
        // point.
        if (cell.x == initial_x && cell.y == initial_y && surface.IsClosed) break;
        history[cell.x, cell.y] = true;
        GH_Direction new_dir = GH_Direction.invalid; GH_Vertex vertex;
        if (!MC_NextStep(cell, threshold, dir, out new_dir, out vertex)) return null;
        if (new_dir == GH_Direction.invalid) return null;
        if (vertex == null) return null;
        dir = new_dir;
        surface.Add(vertex);
        // The walk is capped at one million vertices; if the cap is reached, the contour is
        // returned open.
        if (surface.Count > 1000000) break;
      }
      return surface;
    }

    /// <summary>
    /// Each case handles a mask together with its complement, since they share the same crossed
    /// edges. Two MC_NextStep calls with chosen entry directions yield one vertex per crossed edge,
    /// and dir keeps the exit of the second call. For mask 0001, entering downward gives a
    /// left-edge vertex; entering rightward gives a top-edge vertex with exit up, so tracing
    /// continues upward.
    /// </summary>
    private bool MC_FirstStep(GH_CellInfo cell, double threshold, GH_IsoSurface surface, out GH_Direction dir)
    {
      switch (cell.mask)
      {
        case GH_Mask._0000:
        case GH_Mask._1111:
          // A uniform mask has no crossing to start from; TraceIsoSurface is only reached for
          // cells with mixed corners.
          throw new InvalidOperationException("Iso-surface tracing must begin on a sparse-array cell which intersects the desired iso-surface");

        case GH_Mask._0001: case GH_Mask._1110:
          GH_Vertex vertex; MC_NextStep(cell, threshold, GH_Direction.down, out dir, out vertex); GH_Vertex vertex2; MC_NextStep(cell, threshold, GH_Direction.right, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._0010: case GH_Mask._1101:
          MC_NextStep(cell, threshold, GH_Direction.down, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.left, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._0100: case GH_Mask._1011:
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.up, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._0111: case GH_Mask._1000:
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.right, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._0011: case GH_Mask._1100:
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.right, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._0110: case GH_Mask._1001:
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.down, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._0101:
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.right, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;

        case GH_Mask._1010:
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out vertex); MC_NextStep(cell, threshold, GH_Direction.up, out dir, out vertex2);
          surface.Add(vertex); surface.Add(vertex2);
          return true;
      }
      throw new InvalidOperationException("Iso-surface tracing start could not find a valid case.");
    }
    /// <summary>
    /// dir_in is the direction of travel that entered the cell. The table pairs it with the other
    /// crossed edge, sets dir_out to the move that leaves through that edge and puts vertex_out on
    /// it. For mask 1000 (only va above), moving up enters through the bottom edge, so the exit is
    /// the left edge, with y interpolated between va and vd. Returns false for uniform masks and
    /// for entry directions the mask has no pairing for.
    /// </summary>
    private bool MC_NextStep(GH_CellInfo cell, double threshold, GH_Direction dir_in, out GH_Direction dir_out, out GH_Vertex vertex_out)
    {
      dir_out = GH_Direction.invalid;
      vertex_out = null;
      if (cell.mask == GH_Mask._0000) return false;
      if (cell.mask == GH_Mask._1111) return false; //If we can't find an exit we give up
      vertex_out = new GH_Vertex();

      switch (cell.mask)
      {
        case GH_Mask._0111: case GH_Mask._1000:
          if (dir_in == GH_Direction.up) { dir_out = GH_Direction.left; vertex_out.X = cell.edge_l; vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.right) { dir_out = GH_Direction.down; vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_b; return true; }
          break;

        case GH_Mask._0100: case GH_Mask._1011:
          if (dir_in == GH_Direction.up) { dir_out = GH_Direction.right; vertex_out.X = cell.edge_r; vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.left) { dir_out = GH_Direction.down; vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_b; return true; }
          break;

        case GH_Mask._0010: case GH_Mask._1101:
          if (dir_in == GH_Direction.down) { dir_out = GH_Direction.right; vertex_out.X = cell.edge_r; vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.left) { dir_out = GH_Direction.up; vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_t; return true; }
          break;

        case GH_Mask._0001: case GH_Mask._1110:
          if (dir_in == GH_Direction.down) { dir_out = GH_Direction.left; vertex_out.X = cell.edge_l; vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.right) { dir_out = GH_Direction.up; vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_t; return true; }
          break;

        case GH_Mask._0011: case GH_Mask._1100:
          if (dir_in == GH_Direction.left) { dir_out = GH_Direction.left; vertex_out.X = cell.edge_l; vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.right) { dir_out = GH_Direction.right; vertex_out.X = cell.edge_r; vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t); return true; }
          break;

        case GH_Mask._0110: case GH_Mask._1001:
          if (dir_in == GH_Direction.up) { dir_out = GH_Direction.up; vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_t; return true; }
          if (dir_in == GH_Direction.down) { dir_out = GH_Direction.down; vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_b; return true; }
          break;

        // Saddle masks are crossed twice, so all four entry directions are listed, each with a
        // fixed exit edge.
        case GH_Mask._0101:
          if (dir_in == GH_Direction.up) { dir_out = GH_Direction.left; vertex_out.X = cell.edge_l; vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.right) { dir_out = GH_Direction.down; vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_b; return true; }
          if (dir_in == GH_Direction.left) { dir_out = GH_Direction.up; vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_t;  return true; }
          if (dir_in == GH_Direction.down) { dir_out = GH_Direction.right; vertex_out.X = cell.edge_r; vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t); return true; }
          break;

        case GH_Mask._1010:
          if (dir_in == GH_Direction.up) { dir_out = GH_Direction.right; vertex_out.X = cell.edge_r; vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t); return true; }
          if (dir_in == GH_Direction.right) { dir_out = GH_Direction.up; vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_t; return true; }
          if (dir_in == GH_Direction.left) { dir_out = GH_Direction.down; vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r); vertex_out.Y = cell.edge_b; return true; }
          if (dir_in == GH_Direction.down) { dir_out = GH_Direction.left; vertex_out.X = cell.edge_l; vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t); return true; }
          break;
      }
      return false;
    }
    /// <summary>
    /// Linear interpolation of where the field equals threshold between two corners. Values 0 and 4
    /// with threshold 1 give alpha 0.25, so an edge from 0 to 2 yields 0.5. Equal corner values
    /// fall back to the midpoint.
    /// </summary>
    private static double __intrp(double val_0, double val_1, double threshold, double physical_0, double physical_1)
    {
      double alpha = 0.5;
      if (val_0 != val_1) alpha = (threshold - val_0) / (val_1 - val_0);
      return physical_0 + alpha * (physical_1 - physical_0);
    }
  }
}
