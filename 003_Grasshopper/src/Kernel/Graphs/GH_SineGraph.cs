using System;
using System.Drawing;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Graphs
{
  /// <summary>
  /// Represents sine equations in the form Y(X) = Amplitude * -Cos(Frequency * (X - Shift)) + Offset, (for real numbers) 
  /// </summary>
  public class GH_SineEquation : GH_ISerializable
  {
    #region Equations

    public double amplitude; //Amplitude
    public double frequency; //Frequency
    public double offset; //Offset
    public double shift; //X-Axis Shift

    #endregion

    #region Grips

    /// <summary>
    /// Start X component of first grip.
    /// </summary>
    public double X0;
    /// <summary>
    /// Start Y component of first grip.
    /// </summary>
    public double Y0;
    /// <summary>
    /// End X component of last grip.
    /// </summary>
    public double X1=1D;
    /// <summary>
    /// End Y component of last grip.
    /// </summary>
    public double Y1=1D;

    #endregion

    /// <summary>
    /// The default grips (0,0) and (1,1) give a half wave that rises from 0 to 1 across the unit
    /// interval.
    /// </summary>
    public GH_SineEquation()
    {
      SetEquationFromGrips();
    }

    /// <summary>
    /// Evaluate thes sine graph at a given parameter.
    /// </summary>
    /// <param name="t">Input [0.0, 1.0]</param>
    /// <returns>Output</returns>
    public double ValueAt(double t)
    {
      // Frequency is NaN when both grips share the same X. In that case the graph is flat at the
      // mean of the two grip heights.
      if (double.IsNaN(frequency))
        return offset;

      return amplitude * -Math.Cos(frequency * (t - shift)) + offset;
    }

    /// <summary>
    /// Calculate new sine parameters based on grip content.
    /// </summary>
    public void SetEquationFromGrips()
    {
      double dX = X1 - X0;
      double dY = Y1 - Y0;

      // The grips mark the trough and the crest of the wave. With grips (0,0) and (1,1), the
      // offset is 0.5, the amplitude is 0.5 and the shift is 0. The cosine term is negated, so at
      // X0 the value is offset minus amplitude, which equals Y0.
      offset = 0.5 * (Y0 + Y1);
      amplitude = 0.5 * dY;
      shift = X0;

      // Half a period spans dX, so frequency is pi/dX. For dX = 1 this gives pi, and ValueAt(1) =
      // 0.5·-cos(pi) + 0.5 = 1. A negative dX gives a negative frequency, which still passes
      // through both grips.
      if (dX == 0)
        frequency = double.NaN; //Error state
      else
        frequency = (2 * Math.PI) * 0.5 / dX;
    }

    /// <summary>
    /// Only the grips are stored. Read rebuilds the amplitude, frequency, offset and shift from
    /// them.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      writer.SetDouble("px", 0, X0);
      writer.SetDouble("py", 0, Y0);
      writer.SetDouble("px", 1, X1);
      writer.SetDouble("py", 1, Y1);
      return true;
    }
    public bool Read(GH_IReader reader)
    {
      X0 = reader.GetDouble("px", 0);
      Y0 = reader.GetDouble("py", 0);
      X1 = reader.GetDouble("px", 1);
      Y1 = reader.GetDouble("py", 1);

      SetEquationFromGrips();
      return true;
    }
  }

  public class GH_SineGraph : GH_AbstractGraph
  {
    #region Privates
    protected GH_SineEquation m_eq; // Sine equation helper class.
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a new Sine Graph for default [0.0, 1.0] X, [0.0, 1.0] Y domain.
    /// </summary>
    public GH_SineGraph()
      : base("Sine", "Sine wave distribution")
    {
    }
    #endregion

    #region Duplication
    /// <summary>
    /// The derived fields and the grips are copied one by one. m_eq is assumed to have been created
    /// on the new graph by the time these assignments run.
    /// </summary>
    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      GH_SineGraph graph = new GH_SineGraph();
      graph.m_eq.amplitude = m_eq.amplitude;
      graph.m_eq.frequency = m_eq.frequency;
      graph.m_eq.offset = m_eq.offset;
      graph.m_eq.shift = m_eq.shift;

      graph.m_eq.X0 = m_eq.X0;
      graph.m_eq.Y0 = m_eq.Y0;
      graph.m_eq.X1 = m_eq.X1;
      graph.m_eq.Y1 = m_eq.Y1;

      return graph;
    }
    #endregion

    #region evaluation
    public override double ValueAt(double t)
    {
      return m_eq.ValueAt(t);
    }

    /// <summary>
    /// The equation is created lazily here, because the other members assume grips have been built
    /// before they use m_eq.
    /// </summary>
    protected override void CreateGrips()
    {
      ClearGrips();
      if (m_eq == null)
        m_eq = new GH_SineEquation();

      // Grip order matters: UpdateEquation reads index 0 as the start and index 1 as the end.
      AddGrip(new GH_GraphGrip(m_eq.X0, m_eq.Y0));
      AddGrip(new GH_GraphGrip(m_eq.X1, m_eq.Y1));
    }

    protected override void UpdateEquation()
    {
      m_eq.X0 = Grips[0].X;
      m_eq.Y0 = Grips[0].Y;
      m_eq.X1 = Grips[1].X;
      m_eq.Y1 = Grips[1].Y;

      m_eq.SetEquationFromGrips();
    }

    public override bool IsValid
    {
      get { return !double.IsNaN(m_eq.frequency); }
    }
    #endregion

    #region drawing
    public override PointF[] GDI_GraphPath(RectangleF reg)
    {
      if (double.IsNaN(m_eq.frequency))
        return null;

      // The sampling step scales with the region width divided by frequency, and it is never less
      // than one pixel. For example, a width of 200 and a frequency of pi gives about 3.18.
      double dt = 0.05 * (reg.Width / m_eq.frequency);
      dt = Math.Max(dt, 1.0); //Cap out at one evaluation per pixel.

      return this.GHGraphToPointArray(reg, dt);
    }
    #endregion

    #region properties
    public override Guid GraphTypeID
    {
      get { return new Guid("{7D54F77A-A866-49ed-95EB-B1F9FB25A1F1}"); }
    }

    public override Image Icon_16x16
    {
      get { return Resources.Res_ContextMenu.Graph_Sine_16x16; }
    }
    #endregion

    #region serialization
    public override bool Write(GH_IWriter writer)
    {
      return m_eq.Write(writer.CreateChunk("Equation"));
    }
    /// <summary>
    /// Returns false, with an error message, when the chunk is missing, and the existing equation
    /// is kept. After a successful read, the grips are rebuilt so they match the loaded values.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      GH_IReader chunk = reader.FindChunk("Equation");
      if (chunk != null)
        m_eq.Read(chunk);
      else
      {
        reader.AddMessage("Equation chunk is missing from Sine graph.", GH_Message_Type.error);
        return false;
      }

      CreateGrips();

      return true;
    }
    #endregion
  }
}
