/*
 * Produces a smooth one-dimensional noise curve shaped by five parameters that are edited through
 * six grips. ValueAt shifts t by x_offset and scales it by 1/frequency. It then adds up to six
 * octaves of cubic-interpolated lattice noise to y_offset, each octave 1.7 times faster, shifted
 * by 5, and weighted by the previous weight times decay. CreateGrips places the grips from the
 * parameters, Internal_GripChanged keeps paired grips mirrored about the centre, and
 * UpdateEquation reads the parameters back from grip positions. Write and Read persist the five
 * parameters, and Read rebuilds the grips.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Graphs
{
  public class GH_PerlinGraph : GH_AbstractGraph
  {
    protected double x_offset = 0.5;
    protected double y_offset = 0.5;
    protected double frequency = 0.1;
    protected double amplitude = 0.3;
    protected double decay = 0.3;

    public GH_PerlinGraph()
      : base("Perlin", "Perlin noise distribution")
    {

    }

    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      GH_PerlinGraph pn = new GH_PerlinGraph();
      pn.x_offset = x_offset;
      pn.y_offset = y_offset;
      pn.frequency = frequency;
      pn.amplitude = amplitude;
      pn.decay = decay;
      return pn;
    }
    public override double ValueAt(double t)
    {
      t -= x_offset;
      double sfreq = frequency;
      // A zero frequency becomes 0.001 so the scale factor below stays finite.
      if (sfreq == 0.0) sfreq = 0.001;
      t *= 1.0 / sfreq;

      double result = y_offset;
      double sampleAmplitude = this.amplitude;
      for (int i = 0; i <= 5; i++)
      {
        // A zero weight ends the sum early; with amplitude 0.3 and decay 0.3 the weights run 0.3,
        // 0.09, 0.027 and so on.
        if (sampleAmplitude == 0.0) break;
        result += Smooth(t) * sampleAmplitude;
        t *= 1.7;
        t += 5.0;
        sampleAmplitude *= decay;
      }
      return result;
    }

    protected double Smooth(double x)
    {
      // Floor picks the lower lattice point even for negatives: x = -0.5 gives bi = -1 and
      // fraction 0.5.
      int bi = Convert.ToInt32(Math.Floor(x));
      double v0 = Noise(bi - 1);
      double v1 = Noise(bi);
      double v2 = Noise(bi + 1);
      double v3 = Noise(bi + 2);
      return Interpolate(v0, v1, v2, v3, x - bi);
    }
    protected double Noise(int i)
    {
      // Every table sample is shifted down by 0.5 before use.
      return GH_NoiseTable.Sample(i) - 0.5;
    }
    protected double Interpolate(double v0, double v1, double v2, double v3, double a)
    {
      // Cubic through four neighbours that gives v1 at a = 0 and v2 at a = 1, since P + Q + R + S
      // reduces to v2.
      double P = (v3 - v2) - (v0 - v1);
      double Q = (v0 - v1) - P;
      double R = v2 - v0;
      double S = v1;
      return P * Math.Pow(a, 3) + Q * Math.Pow(a, 2) + R * a + S;
    }

    /// <summary>
    /// Grip order is fixed: 0 centre, 1 and 2 right and left at plus or minus frequency, 3 and 4
    /// top and bottom at plus or minus amplitude, 5 decay at x 0.9; UpdateEquation and
    /// Internal_GripChanged rely on these indices.
    /// </summary>
    protected override void CreateGrips()
    {
      ClearGrips();
      AddGrip(new GH_GraphGrip(x_offset, y_offset));
      AddGrip(new GH_GraphGrip(x_offset + frequency, y_offset, GH_GripConstraint.horizontal));
      AddGrip(new GH_GraphGrip(x_offset - frequency, y_offset, GH_GripConstraint.horizontal));
      AddGrip(new GH_GraphGrip(x_offset, y_offset + amplitude, GH_GripConstraint.vertical));
      AddGrip(new GH_GraphGrip(x_offset, y_offset - amplitude, GH_GripConstraint.vertical));
      AddGrip(new GH_GraphGrip(0.9, decay, GH_GripConstraint.vertical));
    }
    protected override void UpdateEquation()
    {
      x_offset = Grips[0].X;
      y_offset = Grips[0].Y;
      // Frequency comes from the left grip and amplitude from the bottom grip, so the mirrored
      // grips must be in place before this runs.
      frequency = Math.Abs(Grips[0].X - Grips[2].X);
      amplitude = Math.Abs(Grips[0].Y - Grips[4].Y);
      decay = Grips[5].Y;
    }

    public override bool IsValid
    {
      get { return true; }
    }

    protected override void Internal_GripChanged(GH_GraphGrip grip, bool bIntermediate)
    {
      // The moved grip is clamped to the unit square before its partner is mirrored.
      grip.LimitToUnitDomain(true, true);
      switch (grip.Index)
      {
        case 0: // Center 
          Grips[1].X = grip.X + frequency;
          Grips[1].Y = grip.Y;
          Grips[2].X = grip.X - frequency;
          Grips[2].Y = grip.Y;
          Grips[3].X = grip.X;
          Grips[3].Y = grip.Y + amplitude;
          Grips[4].X = grip.X;
          Grips[4].Y = grip.Y - amplitude;
          break;
        case 1: // Right
          // Mirrors the right grip through the centre: centre 0.5 and right 0.6 put the left grip
          // at 0.4.
          Grips[2].X = Grips[0].X + (Grips[0].X - Grips[1].X);
          break;
        case 2: // Left
          Grips[1].X = Grips[0].X - (Grips[2].X - Grips[0].X);
          break;
        case 3: // Top
          Grips[4].Y = Grips[0].Y - (Grips[3].Y - Grips[0].Y);
          break;
        case 4: // Bottom
          Grips[3].Y = Grips[0].Y + (Grips[0].Y - Grips[4].Y);
          break;
      }
      // Runs for every grip, including the decay grip 5, which has no mirror partner.
      UpdateEquation();
    }

    public override Guid GraphTypeID
    {
      get { return new Guid("{3507A8F5-041D-4e91-94D1-2C309EFC6450}"); }
    }

    public override System.Drawing.Image Icon_16x16
    {
      get
      {
        return Grasshopper.Resources.Res_ContextMenu.Graph_Perlin_16x16;
      }
    }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetDouble("x_offset", x_offset);
      writer.SetDouble("y_offset", y_offset);
      writer.SetDouble("frequency", frequency);
      writer.SetDouble("amplitude", amplitude);
      writer.SetDouble("decay", decay);
      return true;
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Grips are cleared first and rebuilt from the values just read.
      ClearGrips();
      x_offset = reader.GetDouble("x_offset");
      y_offset = reader.GetDouble("y_offset");
      frequency = reader.GetDouble("frequency");
      amplitude = reader.GetDouble("amplitude");
      decay = reader.GetDouble("decay");
      CreateGrips();
      return true;
    }
  }
}
