/*
 * Base class for single-input math components that apply one function to whatever value arrives,
 * dispatching on the value's quick-cast type to a per-type virtual hook. BeforeSolveInstance
 * copies the input parameter's degrees flag into m_degrees, and SolveInstance then reads it to
 * convert every numeric part to radians before the hook runs. Text input is first passed through
 * AbstractGenericOperator.StringToQC. Subclasses override only the hooks they support. Each hook
 * left alone adds an error and returns null, and a null result leaves the output unset.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using MathComponents.OperatorComponents;
using Rhino;
using Rhino.Geometry;

namespace MathComponents.FunctionComponents
{
  /// <summary>
  /// Derived classes supply the name, icon, GUID and hook overrides; input and output are each a
  /// single generic item.
  /// </summary>
  public abstract class AbstractGenericFunction : GH_Component, IGH_InitCodeAware
  {
    public AbstractGenericFunction(string name, string abb, string desc, string cat, string subcat)
      : base(name, abb, desc, cat, subcat)
    { }

    protected abstract override Bitmap Icon { get; }

    public abstract override Guid ComponentGuid { get; }

    /// <summary>
    /// Assigns initialization text to the component's only input, index 0.
    /// </summary>
    public void SetInitCode(string code) { AssignInitCodeToInputParameter(0, code); }

    /// <summary>
    /// True when the input parameter is set to degrees. It is refreshed once before each solve, so
    /// it holds for every item in that solve.
    /// </summary>
    private bool m_degrees;

    /// <summary>
    ///     Registers all input parameters for this instance.
    /// </summary>
    /// <param name="pManager">Input parameter manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Value", "x", "Input value", GH_ParamAccess.item);
    }

    /// <summary>
    ///     Registers all output parameters for this instance.
    /// </summary>
    /// <param name="pManager">Output parameter manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Result", "y", "Output value", GH_ParamAccess.item);
    }

    /// <summary>
    ///     This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    ///     The DA object can be used to retrieve data from input parameters and to store data in output
    ///     parameters.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_QuickCast input = null;
      // Nothing is produced when input 0 has no item for this iteration.
      if (!DA.GetData(0, ref input)) return;
      if (input == null) return;
      object result = null;

      // Text is handed to StringToQC and the returned value replaces the input, so the switch
      // below dispatches on the parsed type. A null return ends the solve with an error.
      if (input.QC_Type == GH_QuickCastType.text)
      {
        input = AbstractGenericOperator.StringToQC(input.QC_Text());
        if (input == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Text");
          return;
        }
      }

      switch (input.QC_Type)
      {
        // Booleans share the integer path through QC_Int. In degrees mode the radian value is
        // fractional, so it goes to Func_Num instead of Func_Int; 180 becomes about 3.14159.
        // Func_Int is therefore only reached in radian mode.
        case GH_QuickCastType.@bool:
        case GH_QuickCastType.@int:
          if (m_degrees)
            result = Func_Num(RhinoMath.ToRadians(input.QC_Int()));
          else
            result = Func_Int(input.QC_Int());
          break;

        case GH_QuickCastType.num:
          if (m_degrees)
            result = Func_Num(RhinoMath.ToRadians(input.QC_Num()));
          else
            result = Func_Num(input.QC_Num());
          break;

        // Both parts of the complex number are scaled by the degree-to-radian factor, so 90+180i
        // becomes about 1.5708+3.1416i.
        case GH_QuickCastType.complex:
          Complex complex = input.QC_Complex();
          if (m_degrees)
          {
            complex.Real = RhinoMath.ToRadians(complex.Real);
            complex.Imaginary = RhinoMath.ToRadians(complex.Imaginary);
          }
          result = Func_Cpx(complex);
          break;

        case GH_QuickCastType.pt:
          Point3d point = input.QC_Pt();
          if (m_degrees)
          {
            point.X = RhinoMath.ToRadians(point.X);
            point.Y = RhinoMath.ToRadians(point.Y);
            point.Z = RhinoMath.ToRadians(point.Z);
          }
          result = Func_Pt(point);
          break;

        case GH_QuickCastType.vec:
          Vector3d vector = input.QC_Vec();
          if (m_degrees)
          {
            vector.X = RhinoMath.ToRadians(vector.X);
            vector.Y = RhinoMath.ToRadians(vector.Y);
            vector.Z = RhinoMath.ToRadians(vector.Z);
          }
          result = Func_Vec(vector);
          break;

        // Both ends are converted, and their order is kept.
        case GH_QuickCastType.interval:
          Interval interval = input.QC_Interval();
          if (m_degrees)
          {
            interval.T0 = RhinoMath.ToRadians(interval.T0);
            interval.T1 = RhinoMath.ToRadians(interval.T1);
          }
          result = Func_Dom(interval);
          break;

        // Any quick-cast type not listed above is rejected. The message uses the plural of the
        // value's type name.
        default:
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
            Name + " is not defined for " + GH_Convert.ToPlural(((IGH_Goo)input).TypeName));
          return;
      }
      // Hooks that fail return null after adding their own message, and skipping SetData then
      // leaves this item's output empty.
      if (result == null) return;
      DA.SetData(0, result);
    }

    /// <summary>
    /// Default hooks: each reports that the function is undefined for its type and returns null,
    /// which SolveInstance treats as no output.
    /// </summary>
    protected virtual object Func_Int(int x)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Integers");
      return null;
    }

    protected virtual object Func_Num(double x)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Numbers");
      return null;
    }

    protected virtual object Func_Cpx(Complex x)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Complex Numbers");
      return null;
    }

    protected virtual object Func_Pt(Point3d x)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Points");
      return null;
    }

    protected virtual object Func_Vec(Vector3d x)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Vectors");
      return null;
    }

    protected virtual object Func_Dom(Interval x)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for Domains");
      return null;
    }

    /// <summary>
    /// Runs once before the per-item solve calls. The cast relies on input 0 being the
    /// Param_GenericObject that AddGenericParameter creates in RegisterInputParams.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      base.BeforeSolveInstance();
      m_degrees = ((Param_GenericObject)Params.Input[0]).UseDegrees;
    }
  }
}
