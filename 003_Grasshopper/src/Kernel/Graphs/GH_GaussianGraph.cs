using System;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
using Grasshopper.GUI;
using System.Drawing;

namespace Grasshopper.Kernel.Graphs
{
  /// <summary>
  /// Implements a gaussian graph.
  /// </summary>
  public class GH_GaussianGraph : GH_AbstractGraph
  {
    #region Variables
    double mean = 0.5; // Mean value of distribution. This is the X location where the curve should peak.
    double sdev = 0.1; // Standard deviation of distribution from the mean. This is essentially the 'steepness' of the curve.
    double f = 0.2; // Factor. This is what Y should peak at.
    /// <summary>
    /// Constant √(2π) used by the normal density formula.
    /// </summary>
    double static_ValueAt_sr2pi = Math.Sqrt(2.0 * Math.PI);
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the GH_GaussianGraph class.
    /// </summary>
    public GH_GaussianGraph()
      : base("Gaussian", "Gaussian (normal) distribution")
    {
    }
    #endregion

    #region Lifetime Management
    /// <summary>
    /// Gets a duplicate of this graph.
    /// </summary>
    /// <returns>A graph instance.</returns>
    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      GH_GaussianGraph graph = new GH_GaussianGraph();
      graph.mean = this.mean;
      graph.sdev = this.sdev;
      graph.f = this.f;
      return graph;
    }
    #endregion

    #region Implementation of GH_Graph Interface
    // Calculate the Y value with given sdev, mean and f at our X coordinate
    public override double ValueAt(double t)
    {
      // NaN or zero deviation, or a zero factor, give a flat zero line instead of a division by
      // zero or NaN propagating.
      if (double.IsNaN(sdev))
        return 0.0;

      if (sdev == 0.0)
        return 0.0;

      if (f == 0.0)
        return 0.0;

      double A = 1.0 / (sdev * static_ValueAt_sr2pi);
      double B = -1.0 * (Math.Pow((t - mean), 2.0) / (2.0 * Math.Pow(sdev, 2.0)));
      // f scales the normal density, so the peak height at the mean is f/(sdev·√(2π)), not f.
      // Example: with the defaults f=0.2 and sdev=0.1, the peak is about 0.798.
      return f * (A * Math.Pow(Math.E, B));
    }
	
    /// <summary>
    /// Project this graph's grips. This will mainly reset the graph into a starting configuration.
    /// </summary>
    protected override void CreateGrips()
    {
      // Grip order is fixed and UpdateEquation and Internal_GripChanged rely on it: 0 is the mean,
      // 1 is the factor, and 2 and 3 are mean∓sdev.
      ClearGrips();
      this.AddGrip(new GH_GraphGrip(mean, 0.5, GH_GripConstraint.horizontal)); //Mean
      // The factor grip is shown at X 0.1 with Y equal to f, and it moves only vertically.
      this.AddGrip(new GH_GraphGrip(0.1, f, GH_GripConstraint.vertical)); //Factor

      this.AddGrip(new GH_GraphGrip(mean - sdev, 0.0, GH_GripConstraint.horizontal));
      this.AddGrip(new GH_GraphGrip(mean + sdev, 0.0, GH_GripConstraint.horizontal)); //SDEV
    }

    protected override void UpdateEquation()
    {
      this.mean = this.Grips[0].X;
      this.f = this.Grips[1].Y;

      double x1 = this.Grips[2].X;
      double x2 = this.Grips[3].X;
      // Half the distance between the deviation grips, so it stays correct even if the two grips
      // swap sides.
      this.sdev = 0.5 * Math.Abs(x1 - x2);
    }

    public override bool IsValid
    {
      get { return true; }
    }
	#endregion

	#region Implementation of GH_AbstractGraph Interface
	protected override void Internal_GripChanged(GH_GraphGrip grip, bool bIntermediate)
	{
	   // Clamping happens before mirroring, but mirrored partner grips are not clamped again here.
	   grip.LimitToUnitDomain(true, true); // Make sure grips remain on canvas

	   switch (grip.Index)
	   {
		  case 0: // Came from mean grip
			 // Keeps the deviation grips at the same signed spread around the new mean.
			 double d = 0.5 * (Grips[2].X - Grips[3].X); // half of current distance between deviation grips
			 Grips[2].X = Grips[0].X - d;
			 Grips[3].X = Grips[0].X + d;
			 break;
		  case 2:
			 // Mirrors the partner grip through the mean so the curve stays symmetric.
			 Grips[3].X = Grips[0].X + (Grips[0].X - grip.X);
			 break;
		  case 3:
			 Grips[2].X = Grips[0].X + (Grips[0].X - grip.X);
			 break;
	   }

	   UpdateEquation();
	}
    #endregion

    #region Specialist Events/Properties
    /// <summary>
    /// Gets a Gaussian Graph Type ID
    /// </summary>
    public override Guid GraphTypeID
    {
      get { return new Guid("{FC8A272C-7C77-4916-90D8-926409E00B74}"); }
    }
    /// <summary>
    /// Gets the Gaussian graph icon (16x16 pixels)
    /// </summary>
    public override System.Drawing.Image Icon_16x16
    {
      get { return Grasshopper.Resources.Res_ContextMenu.Graph_Gaussian_16x16; }
    }
    #endregion

    #region IO methods
    /// <summary>
    /// Writes the Gaussian graph to a GH_IO.Serialization.GH_IWriter object.
    /// </summary>
    /// <param name="writer">GH_IO.Serialization.GH_IWriter object use for serialization.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetDouble("mean", mean);
      writer.SetDouble("sdev", sdev);
      writer.SetDouble("factor", f);

      return true;
    }

    /// <summary>
    /// Reads the Gaussian graph from a GH_IO.Serialization.GH_IReader object.
    /// </summary>
    /// <param name="reader">GH_IO.Serialization.GH_IReader object used for de-serialization.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Grips are rebuilt from the stored values; the grip state itself is never saved.
      ClearGrips();
      mean = reader.GetDouble("mean");
      sdev = reader.GetDouble("sdev");
      f = reader.GetDouble("factor");
      CreateGrips();

      return true;
    }
    #endregion
  }
}
