using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rhino.Geometry;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Represent a field of forces.
  /// A field defines the force (or tensor) acting at every point in space.
  /// The most convenient way to represent a field is with maths, allowing use to define any field.
  /// A field can also be defined by a collection of discrete "elements" each setting forces that act in a small given region.
  /// </summary>
  public class GH_Field : IGH_Goo, IGH_PreviewData, GH_ISerializable
  {
    /// <summary>
    /// Runge-Kutta weights; the 2/3 weight in SolveRungeKutta3 is written as a literal.
    /// </summary>
    const double OneSixth = 1.0 / 6.0;
    const double OneThird = 1.0 / 3.0;
    /// <summary>
    /// Angle tolerance for the reversal test in SolveSteps.
    /// </summary>
    const double ParallelThreshold = Math.PI / 4.0; // 45 degrees

    #region members
    /// <summary>
    /// A field is the sum of these elements; the list order is also the serialization order.
    /// </summary>
    List<IGH_FieldElement> m_elements = new List<IGH_FieldElement>();
    #endregion

    #region constructors
    public GH_Field()
    {
    }
    public GH_Field(GH_Field other)
    {
      if (other == null)
        throw new ArgumentNullException("other");

      // A deep copy: every element is duplicated, so the two fields share no elements.
      foreach (IGH_FieldElement element in other.m_elements)
        m_elements.Add(element.Duplicate());
    }
    #endregion

    #region IGH_Goo implementation
    public IGH_Goo Duplicate()
    {
      return new GH_Field(this);
    }
    public IGH_GooProxy EmitProxy()
    {
      return null;
    }

    /// <summary>
    /// Returns the live list, so callers can add or remove elements directly.
    /// </summary>
    public List<IGH_FieldElement> Elements
    {
      get { return m_elements; }
    }

    public bool IsValid
    {
      get { return true; }
    }
    public string IsValidWhyNot
    {
      get { return null; }
    }

    public bool CastFrom(object source)
    {
      if (source == null) return false;

      return false;
    }
    public bool CastTo<T>(out T target)
    {
      target = default(T);
      return false;
    }
    public object ScriptVariable()
    {
      // A shallow copy of the list; the elements themselves are shared.
      return new List<IGH_FieldElement>(m_elements);
    }

    public string TypeDescription
    {
      get { return "Represent a field of forces"; }
    }
    public string TypeName
    {
      get { return "Field"; }
    }

    public override string ToString()
    {
      if (Elements == null)
        return "Empty Field";

      switch (Elements.Count)
      {
        case 0:
          return "Empty Field";
        case 1:
          return "Field with one element";
        default:
          return string.Format("Field with {0} elements", Elements.Count);
      }
    }
    #endregion

    #region methods
    /// <summary>
    /// Evaluate the tensor at a particular point in space.
    /// Note that tensors can only act on vectors. Flux/voltage is not a tensor.
    /// </summary>
    /// <param name="location">Point in world space.</param>
    /// <returns>Tensor at given point.</returns>
    public Vector3d TensorAt(Point3d location)
    {
      Vector3d tensor = Vector3d.Zero;
      foreach (IGH_FieldElement element in Elements)
      {
        // A limited element adds force only inside its Limits box; unlimited elements act
        // everywhere.
        if (element.IsLimited)
        {
          if (!element.Limits.Contains(location))
            continue;
        }

        tensor += element.Force(location);
      }

      return tensor;
    }

    /// <summary>
    /// Evaluate Curvature at a particular point in space.
    /// </summary>
    /// <param name="location">Point in world space.</param>
    /// <returns>Curvature at given point.</returns>
    public double CurvatureAt(Point3d location)
    {
      throw new NotImplementedException("CurvatureAt() hasn't been implemented yet");
    }

    /// <summary>
    /// Compute step size for a particular number solving method.
    /// </summary>
    /// <param name="location">Location in 3D space where a step is requested.</param>
    /// <param name="factor">In some solvers, this factor scales the resulting step.</param>
    /// <param name="method">Solver to use.</param>
    /// <returns>Step Vector for requested location.</returns>
    public Vector3d SolveStep(Point3d location, double factor, GH_DifferentialSolver method)
    {
      switch (method)
      {
        case GH_DifferentialSolver.Euler:
          return SolveEuler(location, factor);
        case GH_DifferentialSolver.RungeKutta2:
          return SolveRungeKutta2(location, factor);
        case GH_DifferentialSolver.RungeKutta3:
          return SolveRungeKutta3(location, factor);
        case GH_DifferentialSolver.RungeKutta4:
          return SolveRungeKutta4(location, factor);
        default:
          return Vector3d.Zero;
      }
    }

    /// <summary>
    /// Integrate the field along a discrete path.
    /// </summary>
    /// <param name="location">Start location.</param>
    /// <param name="accuracy">Accuracy.</param>
    /// <param name="count">Maximum amount of integrations.</param>
    /// <param name="method">Solver method.</param>
    /// <returns>Starting point, as well as all resulting points along the field lines.</returns>
    public Point3dList SolveSteps(Point3d location, double accuracy, int count, GH_DifferentialSolver method)
    {
      // An invalid start point gives an empty list; any other start point is always the first
      // entry.
      if (!location.IsValid)
        return new Point3dList();

      // Accuracy is the target step length; the 1e-6 floor keeps the 0.25/0.5/1.5/3x thresholds
      // above zero.
      accuracy = Math.Max(accuracy, 1e-6);
      // Count includes the start point and is the most points returned.
      count = Math.Max(count, 2);

      Point3dList list = new Point3dList(count + 1);
      list.Add(location);

      if (method == GH_DifferentialSolver.None)
        return list;

      Point3d work = location;
      Vector3d previous = Vector3d.Zero;
      // The step scale is adjusted on every pass so the step length stays roughly between 0.25 and
      // 1.5 times accuracy.
      double factor = 1.0;

      while (list.Count < count)
      {
        // Compute numerical step
        Vector3d delta = this.SolveStep(work, factor, method);

        // Test step validity / lengthiness
        if (delta.IsZero)
        {
          // Numerical method yielded bad results.
          if (factor >= 1.0)
            break; // Field might be too shallow or inactive.

          // Only reached while factor < 1, so it climbs back toward 1 and stops at a zero step
          // once factor >= 1.
          factor *= 2.0;
          continue;
        }

        // Determine the next path position.
        double delta_length = delta.Length;

        // #1:
        // Integration step was "gigantic"
        // Safeguard to prevent overshooting expected magnitude
        if (delta_length > (3.0 * accuracy))
        {
          // Halves the scale and retries without advancing; with accuracy 1, a step of length 4 is
          // rejected.
          factor *= 0.5;
          continue;
        }

        // #2:
        // Integration step was "large"
        // Tuned to settle in comfortable solving timeframe
        // Secondary condition will timeout progression.
        if (delta_length > (1.5 * accuracy))
          factor *= 0.9;

        // #3:
        // Integration step was "shortish"
        // Tuned to settle in comfortable solving timeframe
        // Slow down accumulation of oscillation
        if (delta_length < (0.25 * accuracy))
        {
          // Grows the scale and retries without advancing, so very short steps are never added to
          // the path.
          factor *= 1.5;
          continue;
        }

        // #4:
        // Integration step was "shorter" bus still acceptable
        // Tuned to settle in comfortable solving timeframe
        // Secondary condition will timeout progression.
        if (delta_length < (0.5 * accuracy))
          factor *= 1.25;

        // #5:
        // Check field line intersections.
        if (!previous.IsZero && previous.IsParallelTo(delta, ParallelThreshold) == -1)
        {
          // A break here only leaves this loop; the angle test below then runs either way.
          foreach (IGH_FieldElement element in this.Elements)
          {
            // Ignore current work point pole.
            if (element.IsCoincident(work, 2.0 * accuracy))
              break;
          }

          // If Force is not very aligned to current, bail.
          if (previous.IsParallelTo(delta, Math.PI / 16.0) == -1)
            break;
        }


        // Every step that reaches this point, including those in the 1.5x to 3x band, is added to
        // the path.
        Point3d next = work + delta;

        // Check whether the next step is sensible.
        // Can't resolve beyond this point on this path.
        if (work == next)
          break;

        list.Add(next);
        work = next;
        previous = delta;
      }

      return list;
    }
    #endregion

    #region diff solvers
    /// <summary>
    /// Returns a zero step for an invalid tensor, which SolveSteps takes as failure.
    /// </summary>
    private Vector3d SolveEuler(Point3d p0, double factor)
    {
      Vector3d t1 = this.TensorAt(p0);
      if (!t1.IsValid)
        return Vector3d.Zero;
      return t1 * factor;
    }
    private Vector3d SolveRungeKutta2(Point3d p0, double factor)
    {
      // k1 = h * tensor(p0)
      Vector3d t1 = this.TensorAt(p0);
      if (!t1.IsValid)
        return Vector3d.Zero;

      // A zero first slope means no step; SolveSteps reads the zero as a failed step.
      if (t1.IsZero)
        return Vector3d.Zero;
      t1 *= factor;

      // k2 = h * tensor(p0 + k1)
      Point3d p1 = p0 + t1;
      Vector3d t2 = this.TensorAt(p1);
      // If the second sample is invalid, the plain Euler step k1 is returned.
      if (!t2.IsValid)
        return t1;
      t2 *= factor;

      // return 1/2 * (k1 + k2)
      return 0.5 * (t1 + t2);
    }
    private Vector3d SolveRungeKutta3(Point3d p0, double factor)
    {
      // k1 = h * tensor(p0)
      Vector3d t1 = this.TensorAt(p0);
      if (!t1.IsValid)
        return Vector3d.Zero;

      if (t1.IsZero)
        return Vector3d.Zero;

      t1 *= factor;

      // k2 = h * tensor(p0 + 0.5 * k1)
      Point3d p1 = p0 + (0.5 * t1);
      Vector3d t2 = this.TensorAt(p1);
      // Invalid samples after k1 count as zero instead of stopping the step, which biases the
      // result toward k1.
      if (!t2.IsValid)
        t2 = Vector3d.Zero;
      t2 *= factor;

      // k3 = h * tensor(p0 + k2)
      Point3d p2 = p0 + t2;
      Vector3d t3 = this.TensorAt(p2);
      if (!t3.IsValid)
        t3 = Vector3d.Zero;
      t3 *= factor;

      // return 1/6 k1 + 2/3 k2 + 1/6 k3
      return OneSixth * t1 + 0.666666666666666 * t2 + OneSixth * t3;
    }
    private Vector3d SolveRungeKutta4(Point3d p0, double factor)
    {
      // k1 = h * tensor(p0)
      Vector3d t1 = this.TensorAt(p0);
      if (!t1.IsValid)
        return Vector3d.Zero;

      if (t1.IsZero)
        return Vector3d.Zero;

      t1 *= factor;

      // k2 = h * tensor(p0 + 0.5 * k1)
      Point3d p1 = p0 + (0.5 * t1);
      Vector3d t2 = this.TensorAt(p1);
      if (!t2.IsValid)
        t2 = Vector3d.Zero;
      t2 *= factor;

      // k3 = h * tensor(p0 + 0.5 * k2)
      Point3d p2 = p0 + (0.5 * t2);
      Vector3d t3 = this.TensorAt(p2);
      if (!t3.IsValid)
        t3 = Vector3d.Zero;
      t3 *= factor;

      // k4 = h * tensor(p0 + k3)
      Point3d p3 = p0 + (1.0 * t3);
      Vector3d t4 = this.TensorAt(p3);
      if (!t4.IsValid)
        t4 = Vector3d.Zero;
      t4 *= factor;

      // return 1/6 * (k1 + 2 * k2 + 2 * k3 + k4)
      return OneSixth * (t1 + 2.0 * t2 + 2.0 * t3 + t4);
    }
    #endregion

    #region (de)serialisation
    public bool Write(GH_IWriter writer)
    {
      // Every GUID is written in the parent and each element body in its own indexed chunk; Read
      // depends on this layout.
      writer.SetInt32("Count", m_elements.Count);

      for (int i = 0; i < m_elements.Count; i++)
      {
        writer.SetGuid("Id", i, m_elements[i].ElementGuid);
        GH_IWriter chunk = writer.CreateChunk("Element", i);
        m_elements[i].Write(chunk);
      }

      return true;
    }
    public bool Read(GH_IReader reader)
    {
      // Any earlier elements are dropped, even if the archive holds none.
      m_elements.Clear();

      int count = 0;
      reader.TryGetInt32("Count", ref count);

      if (count > 0)
      {
        SortedDictionary<Guid, Type> types = new SortedDictionary<Guid, Type>();
        // Element types are found only among public types of the calling assembly; each must have
        // a public parameterless constructor so its GUID can be read from an instance.
        Type[] typelist = Assembly.GetCallingAssembly().GetExportedTypes();
        Type iface = typeof(IGH_FieldElement);

        foreach (Type type in typelist)
        {
          if (!type.IsClass)
            continue;
          if (type.IsAbstract)
            continue;
          if (!iface.IsAssignableFrom(type))
            continue;

          try
          {
            IGH_FieldElement element = Activator.CreateInstance(type) as IGH_FieldElement;
            if (element != null)
              types.Add(element.ElementGuid, type);
          }
          catch (Exception ex)
          {
            Console.WriteLine(ex.Message);
          }
        }

        for (int i = 0; i < count; i++)
        {
          Guid guid = Guid.Empty;
          // Entries with a missing GUID, an unknown type, no chunk or a failed read are skipped,
          // so the loaded field can have fewer elements than Count.
          if (!reader.TryGetGuid("Id", i, ref guid))
            continue;
          if (!types.ContainsKey(guid))
            continue;

          IGH_FieldElement element = Activator.CreateInstance(types[guid]) as IGH_FieldElement;
          if (element == null)
            continue;

          GH_IReader chunk = reader.FindChunk("Element", i);
          if (chunk == null)
            continue;
          if (!element.Read(chunk))
            continue;

          m_elements.Add(element);
        } // for all field elements in archive
      }

      return true;
    }
    #endregion

    #region IGH_PreviewData Members

    public BoundingBox ClippingBox
    {
      get
      {
        // Starts empty; Union with each element's box grows it.
        BoundingBox bbox = BoundingBox.Empty;

        foreach (IGH_FieldElement element in m_elements)
          bbox.Union(element.ClippingBox);

        return bbox;
      }
    }

    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      foreach (IGH_FieldElement element in m_elements)
        element.DrawViewportMeshes(args);
    }

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      foreach (IGH_FieldElement element in m_elements)
        element.DrawViewportWires(args);
    }

    #endregion

  }
}
