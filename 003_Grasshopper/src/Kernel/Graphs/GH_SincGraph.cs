/*
 * Models a sinc curve, amplitude * sin(u) / u + y_shift with u = pi * frequency * (t - x_shift),
 * fitted to two grips. UpdateEquation turns grip 0 into the peak and grip 1 into the first zero
 * crossing. Only the four grip coordinates are saved; Read restores them, and CreateGrips rebuilds
 * the grips and recomputes the parameters.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Rhino.Collections;
using GH_IO.Serialization;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Graphs
{
  public class GH_SincGraph : GH_AbstractGraph
  {
    #region fields
    protected double x_shift;
    protected double y_shift;
    protected double amplitude = 1.0;
    protected double frequency = 1.0;

    protected double X0 = 0.5;
    protected double Y0 = 0.8;
    protected double X1 = 0.6;
    protected double Y1 = 0.3;
    #endregion

    #region constructors
    public GH_SincGraph() : base("Sinc", "Sinus Cardinalis distribution")
    {
    }
    #endregion

    #region abstract implementations
    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      return new GH_SincGraph()
      {
        amplitude = this.amplitude,
        frequency = this.frequency,
        x_shift = this.x_shift,
        y_shift = this.y_shift,

        X0 = this.X0,
        Y0 = this.Y0,
        X1 = this.X1,
        Y1 = this.Y1
      };
    }
    /// <summary>
    /// A NaN frequency gives a flat curve at y_shift. At u = 0 the limit of sin(u)/u, which is 1,
    /// is used to avoid dividing by zero. With the default grips, frequency is 10, amplitude 0.5,
    /// x_shift 0.5 and y_shift 0.3: t = 0.5 gives 0.8, which is grip 0, and t = 0.6 gives u = pi
    /// and so about 0.3, which is grip 1.
    /// </summary>
    public override double ValueAt(double t)
    {
      if (double.IsNaN(this.frequency)) return y_shift;

      t -= x_shift;
      t *= frequency;
      t *= Math.PI;

      double mu = 0.0;
      if(t==0.0)mu = amplitude;
      else mu = amplitude * (Math.Sin(t) / (t));

      return mu + y_shift;
    }
    protected override void CreateGrips()
    {
      ClearGrips();

      AddGrip(new GH_GraphGrip(X0, Y0));
      AddGrip(new GH_GraphGrip(X1, Y1));

      // Recomputes the parameters from the stored coordinates, so the grips and the equation agree
      // after construction or Read.
      UpdateEquation();
    }

    #region UI
    protected override void UpdateEquation()
    {
      X0 = Grips[0].X;
      Y0 = Grips[0].Y;
      X1 = Grips[1].X;
      Y1 = Grips[1].Y;

      // deltaX is the distance from the peak to the first zero, so frequency is its reciprocal.
      // Equal X values give NaN, which IsValid, ValueAt and GDI_GraphPath all check for. A
      // negative deltaY turns the peak into a trough.
      double deltaX = X1 - X0;
      double deltaY = Y0 - Y1;
      amplitude = deltaY;
      x_shift = X0;
      y_shift = Y1;

      if (deltaX == 0)
        frequency = double.NaN;
      else
        frequency = 1.0 / (deltaX);

    }
    public override bool IsValid
    {
      get
      {
        return !double.IsNaN(frequency);
      }
    }
    public override PointF[] GDI_GraphPath(RectangleF reg)
    {
      if (double.IsNaN(frequency)) return null;
      // With width 200 and frequency 10 this gives 1; higher frequencies fall to the floor of 1.
      double accu = 0.05 * (reg.Width / frequency);
      accu = Math.Max(accu, 1.0);
      return GHGraphToPointArray(reg, accu);
    }
    #endregion

    #region GUID
    public override Guid GraphTypeID
    {
      get
      {
        return new Guid("{DAA9ECB9-8839-4be7-B0CC-00324C695249}");
      }
    }
    #endregion

    #region icon
    public override Image Icon_16x16
    {
      get
      {
        return Grasshopper.Resources.Res_ContextMenu.Graph_Sinc_16x16;
      }
    }
    #endregion

    #region serialization
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      var chunk = writer.CreateChunk("Equation");
      chunk.SetDouble("X0", this.X0);
      chunk.SetDouble("Y0", this.Y0);
      chunk.SetDouble("X1", this.X1);
      chunk.SetDouble("Y1", this.Y1);

      return true;
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      var chunk = reader.FindChunk("Equation");
      if (chunk != null)
      {
        this.X0 = chunk.GetDouble("X0");
        this.Y0 = chunk.GetDouble("Y0");
        this.X1 = chunk.GetDouble("X1");
        this.Y1 = chunk.GetDouble("Y1");
      }
      else
      {
        // Without the chunk, an error is logged and false is returned, leaving the current
        // coordinates and grips untouched.
        reader.AddMessage("Equation chunk is missing from Sinc graph.", GH_Message_Type.error);
        return false;
      }

      CreateGrips();
      return true;
    }
    #endregion
    #endregion
  }
}
