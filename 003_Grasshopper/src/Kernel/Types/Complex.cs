using System;
using Rhino;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Basic complex value class wrapper.
  /// </summary>
  public struct Complex
  {
    /// <summary>
    /// Mutable value type: Real, Imaginary and Argument setters change a copy when used on a value
    /// returned by a property or method.
    /// </summary>
    private double m_real;
    private double m_imag;

    /// <summary>
    /// Construct a complex number with given real component and zero for imaginary.
    /// </summary>
    /// <param name="real_component">Real value of new complex number.</param>
    public Complex(double real_component)
    {
      m_real = real_component;
      m_imag = 0.0;
    }

    /// <summary>
    /// Construct a complex number and assign values to real and imaginary components.
    /// </summary>
    /// <param name="real_component">Real value of new complex number.</param>
    /// <param name="imaginary_component">Imaginary value of new complex number.</param>
    public Complex(double real_component, double imaginary_component)
    {
      m_real = real_component;
      m_imag = imaginary_component;
    }


    /// <summary>
    /// Override of GetHashCode.
    /// </summary>
    /// <returns>Hashcode of this instance.</returns>
    public override int GetHashCode()
    {
      // XOR of the parts means z and its swap (a,b)/(b,a) hash alike, as do equal parts which give
      // 0.
      return m_real.GetHashCode() ^ m_imag.GetHashCode();
    }

    #region Operators
    /// <summary>
    /// Evaluate summation on one complex number.
    /// </summary>
    /// <param name="summand">Complex number.</param>
    /// <returns>The specified complex number.</returns>
    public static Complex operator +(Complex summand)
    {
      return summand;
    }
    /// <summary>
    /// Evaluate negation of complex number.
    /// </summary>
    /// <param name="subtrahend">Complex number.</param>
    /// <returns>The negated complex number.</returns>
    public static Complex operator -(Complex subtrahend)
    {
      return new Complex(-subtrahend.m_real, -subtrahend.m_imag);
    }

    /// <summary>
    /// Evaluate summation on two complex numbers.
    /// </summary>
    /// <param name="A">Complex number (left side).</param>
    /// <param name="B">Complex number (right side).</param>
    /// <returns>Result of A + B.</returns>
    public static Complex operator +(Complex A, Complex B)
    {
      return new Complex(A.m_real + B.m_real, A.m_imag + B.m_imag);
    }
    /// <summary>
    /// Evaluate subtraction of two complex numbers.
    /// </summary>
    /// <param name="A">Complex number (left side).</param>
    /// <param name="B">Complex number (right side).</param>
    /// <returns>Result of A - B.</returns>
    public static Complex operator -(Complex A, Complex B)
    {
      return new Complex(A.m_real - B.m_real, A.m_imag - B.m_imag);
    }

    /// <summary>
    /// Evaluate summation of a complex and a real number.
    /// </summary>
    /// <param name="A">Complex number (left side).</param>
    /// <param name="B">Number (right side).</param>
    /// <returns>Result of A + B.</returns>
    public static Complex operator +(Complex A, double B)
    {
      return new Complex(A.m_real + B, A.m_imag);
    }
    /// <summary>
    /// Evaluate subtraction of a complex and a real number.
    /// </summary>
    /// <param name="A">Complex number (left side).</param>
    /// <param name="B">Number (right side).</param>
    /// <returns>Result of A - B.</returns>
    public static Complex operator -(Complex A, double B)
    {
      return new Complex(A.m_real - B, A.m_imag);
    }

    /// <summary>
    /// Evaluate summation of a real number and a complex number.
    /// </summary>
    /// <param name="A">Number (left side).</param>
    /// <param name="B">Complex number (right side).</param>
    /// <returns>Result of A + B.</returns>
    public static Complex operator +(double A, Complex B)
    {
      return new Complex(B.m_real + A, B.m_imag);
    }
    /// <summary>
    /// Evaluate subtraction of a real number and a complex number.
    /// </summary>
    /// <param name="A">Number (left side).</param>
    /// <param name="B">Complex number (right side).</param>
    /// <returns>Result of A - B.</returns>
    public static Complex operator -(double A, Complex B)
    {
      return new Complex(A - B.m_real, -B.m_imag);
    }

    /// <summary>
    ///  Evaluate multiplication on two complex numbers.
    /// </summary>
    /// <param name="A">Complex number (left side).</param>
    /// <param name="B">Complex number (right side).</param>
    /// <returns>Result of A * B.</returns>
    public static Complex operator *(Complex A, Complex B)
    {
      return new Complex(A.m_real * B.m_real - A.m_imag * B.m_imag, A.m_real * B.m_imag + A.m_imag * B.m_real);
    }

    /// <summary>
    ///  Evaluate multiplication of a complex number and a real number.
    /// </summary>
    /// <param name="A">Complex number (left side).</param>
    /// <param name="B">Number (right side).</param>
    /// <returns>Result of A * B.</returns>
    public static Complex operator *(Complex A, double B)
    {
      return new Complex(A.m_real * B, A.m_imag * B);
    }

    /// <summary>
    ///  Evaluate multiplication of a real number and a complex number.
    /// </summary>
    /// <param name="A">Number (left side).</param>
    /// <param name="B">Complex number (right side).</param>
    /// <returns>Result of A * B.</returns>
    public static Complex operator *(double A, Complex B)
    {
      return new Complex(B.m_real * A, B.m_imag * A);
    }

    /// <summary>
    ///  Evaluate division of one complex number by another.
    /// </summary>
    /// <param name="dividend">Complex number (left side).</param>
    /// <param name="divisor">Complex number (right side).</param>
    /// <returns>Result of A / B.</returns>
    public static Complex operator /(Complex dividend, Complex divisor)
    {
      // Division by zero returns Infinity, both parts +inf, instead of raising.
      if (divisor.IsZero)
        return Infinity;

      // Multiply by the conjugate and scale by 1/|divisor|^2, e.g. (1+2i)/(3+4i) = (11+2i)/25.
      double mod = 1.0 / divisor.ModulusSquared();
      return new Complex(
          (dividend.m_real * divisor.m_real + dividend.m_imag * divisor.m_imag) * mod,
          (dividend.m_imag * divisor.m_real - dividend.m_real * divisor.m_imag) * mod);
    }
    /// <summary>
    /// Evaluate division of one complex number by a real number.
    /// </summary>
    /// <param name="dividend">Complex number (left side).</param>
    /// <param name="divisor">Number (right side).</param>
    /// <returns>Result of A / B.</returns>
    public static Complex operator /(Complex dividend, double divisor)
    {
      // Real zero divisor also returns Infinity; a signed or NaN result never comes from this
      // path.
      if (divisor == 0.0)
        return Infinity;

      return new Complex(dividend.m_real / divisor, dividend.m_imag / divisor);
    }
    /// <summary>
    ///  Evaluate division of one real number by a complex.
    /// </summary>
    /// <param name="dividend">Number (left side).</param>
    /// <param name="divisor">Complex number (right side).</param>
    /// <returns>Result of A / B.</returns>
    public static Complex operator /(double dividend, Complex divisor)
    {
      if (divisor.IsZero)
        return Infinity;

      double mod = divisor.ModulusSquared();
      return new Complex(dividend * divisor.m_real / mod, -dividend * divisor.m_imag / mod);
    }

    #endregion

    /// <summary>
    /// Static instance of NaN complex number.
    /// </summary>
    public static Complex NaN
    {
      get { return new Complex(double.NaN, double.NaN); }
    }

    /// <summary>
    /// Get a static instance of a zero number.
    /// </summary>
    public static Complex Zero
    {
      get { return new Complex(0.0, 0.0); }
    }

    /// <summary>
    /// Get a static instance of the imaginary unit.
    /// </summary>
    public static Complex ComplexUnit
    {
      get { return new Complex(0.0, 1.0); }
    }

    /// <summary>
    /// Get a static instance of a complex number at infinity.
    /// </summary>
    public static Complex Infinity
    {
      get { return new Complex(double.PositiveInfinity, double.PositiveInfinity); }
    }

    /// <summary>
    /// Get a static instance of a complex number at negative infinity.
    /// </summary>
    public static Complex NegativeInfinity
    {
      get { return new Complex(double.NegativeInfinity, double.NegativeInfinity); }
    }

    /// <summary>
    /// Gets or sets the Real component of this complex number.
    /// </summary>
    public double Real
    {
      get { return m_real; }
      set { m_real = value; }
    }

    /// <summary>
    /// Gets or sets the Imaginary component of this complex number.
    /// </summary>
    public double Imaginary
    {
      get { return m_imag; }
      set { m_imag = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this number is valid or not.
    /// </summary>
    public bool IsValid
    {
      get { return RhinoMath.IsValidDouble(m_real) && RhinoMath.IsValidDouble(m_imag); }
    }

    public bool IsZero
    {
      get { return m_real == 0.0 && m_imag == 0.0; }
    }
    public bool IsReal
    {
      get { return m_imag == 0.0; }
    }
    public bool IsRealNonNegative
    {
      get { return m_imag == 0.0 && m_real >= 0.0; }
    }


    public double Argument
    {
      get
      {
        // Negative reals return exactly pi, so the log and root branch cut puts the negative real
        // axis at +pi.
        if (IsReal && m_real < 0.0) return Math.PI;
        if (IsRealNonNegative) return 0.0;
        return Math.Atan2(m_imag, m_real);
      }
      set
      {
        // Setting the argument keeps the modulus and rotates the number; a zero number stays zero.
        double modulus = Modulus();
        m_real = Math.Cos(value) * modulus;
        m_imag = Math.Sin(value) * modulus;
      }
    }

    public double Modulus()
    {
      return Math.Sqrt(ModulusSquared());
    }
    public double ModulusSquared()
    {
      return m_real * m_real + m_imag * m_imag;
    }

    /// <summary>
    /// Evaluate the sine of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Sin()
    {
      // Real inputs take the shortcut so no rounding from Cosh/Sinh enters the result.
      if (IsReal)
        return new Complex(Math.Sin(m_real), 0.0);

      return new Complex(Math.Sin(m_real) * Math.Cosh(m_imag), Math.Cos(m_real) * Math.Sinh(m_imag));
    }
    public Complex ASin()
    {
      // asin(z) = -i ln(sqrt(1 - z^2) + iz), on the principal branches of SquareRoot and Log.
      return -ComplexUnit * ((1.0 - Square()).SquareRoot() + ComplexUnit * this).Log();
    }
    /// <summary>
    /// Evaluate the secant of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Secant()
    {
      if (IsReal)
        return new Complex(1.0 / Math.Cos(m_real), 0.0);

      double A = Math.Cos(m_real);
      double B = Math.Sinh(m_imag);
      // Equals |cos z|^2 = cos^2 x + sinh^2 y; it is zero only at real zeros of cos, which the
      // real branch above handles.
      double mod = A * A + B * B;

      return new Complex(A * Math.Cosh(m_imag) / mod, Math.Sin(m_real) * B / mod);
    }

    /// <summary>
    /// Evaluate the cosine of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Cos()
    {
      if (IsReal)
        return new Complex(Math.Cos(m_real));

      return new Complex(Math.Cos(m_real) * Math.Cosh(m_imag), -Math.Sin(m_real) * Math.Sinh(m_imag));
    }
    public Complex ACos()
    {
      // acos(z) = -i ln(z + i sqrt(1 - z^2)).
      return -ComplexUnit * (this + ComplexUnit * (1.0 - Square()).SquareRoot()).Log();
    }
    /// <summary>
    /// Evaluate the cosecant of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Cosecant()
    {
      if (IsReal)
        return new Complex(1.0 / Math.Sin(m_real), 0.0);

      double A = Math.Sin(m_real);
      double B = Math.Sinh(m_imag);
      double mod = A * A + B * B;

      return new Complex(A * Math.Cosh(m_imag) / mod, -Math.Cos(m_real) * B / mod);
    }

    /// <summary>
    /// Evaluate the tangent of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Tan()
    {
      if (IsReal)
        return new Complex(Math.Tan(m_real), 0.0);

      double A = Math.Cos(m_real);
      double B = Math.Sinh(m_imag);
      double mod = A * A + B * B;

      return new Complex(Math.Sin(m_real) * A / mod, B * Math.Cosh(m_imag) / mod);
    }
    public Complex ATan()
    {
      Complex iz = new Complex(-m_imag, m_real);
      // atan(z) = (i/2)(ln(1 - iz) - ln(1 + iz)); iz is formed directly as (-imag, real).
      return new Complex(0, 0.5) * ((1.0 - iz).Log() - (1.0 + iz).Log());
    }
    /// <summary>
    /// Evaluate the co-tangent of this number.
    /// </summary>
    /// <returns></returns>
    public Complex CoTan()
    {
      if (IsReal)
        return new Complex(1.0 / Math.Tan(m_real), 0.0);

      double A = Math.Sin(m_real);
      double B = Math.Sinh(m_imag);
      double mod = A * A + B * B;

      return new Complex(A * Math.Cos(m_real) / mod, -B * Math.Cosh(m_imag) / mod);
    }

    /// <summary>
    /// Evaluate the exponetial of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Exponential()
    {
      double exp = Math.Exp(m_real);

      if (IsReal)
        return new Complex(exp);

      return new Complex(exp * Math.Cos(m_imag), exp * Math.Sin(m_imag));
    }
    /// <summary>
    /// Evaluate the logarithm of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Log()
    {
      // Real zero gives Log real part -infinity via Math.Log(0).
      if (IsRealNonNegative)
        return new Complex(Math.Log(m_real));

      return new Complex(0.5 * Math.Log(ModulusSquared()), Argument);
    }
    public Complex Log10()
    {
      if (IsRealNonNegative)
        return new Complex(Math.Log10(m_real));

      // Both parts are divided by ln 10; the real part uses Log10 of |z|^2 halved, e.g.
      // log10(-100) = 2 + 1.364i.
      return new Complex(0.5 * Math.Log10(ModulusSquared()), Argument / Math.Log(10.0));
    }

    /// <summary>
    /// Evaluate exponentiation of this number by a specified exponent.
    /// </summary>
    /// <param name="exponent">Exponent.</param>
    /// <returns></returns>
    public Complex Power(Complex exponent)
    {
      // Zero base is handled apart because Log of zero is not finite: 0^0 = 1, positive real
      // exponent gives 0, negative gives infinity, purely imaginary gives NaN.
      if (IsZero)
      {
        if (exponent.IsZero)
          return new Complex(1.0);
        if (exponent.m_real > 0.0)
          return Zero;
        if (exponent.m_real < 0.0)
        {
          if (exponent.m_imag == 0.0)
            return new Complex(double.PositiveInfinity, 0.0);
          return Infinity;
        }
        return NaN;
      }
      // z^w = exp(w ln z) on the principal branch, e.g. (-1)^0.5 = i up to rounding.
      return (exponent * Log()).Exponential();
    }
    /// <summary>
    /// Evaluate a specified root of this number.
    /// </summary>
    /// <param name="rootexponent">Root to be evaluated.</param>
    /// <returns></returns>
    public Complex Root(Complex rootexponent)
    {
      // A zero root exponent makes 1/0 return Infinity, then Power raises to that.
      return Power(1.0 / rootexponent);
    }

    /// <summary>
    /// Evaluate the square of this number.
    /// </summary>
    /// <returns></returns>
    public Complex Square()
    {
      if (IsReal)
        return new Complex(m_real * m_real);
      else
        return new Complex(m_real * m_real - m_imag * m_imag, 2.0 * m_real * m_imag);
    }
    /// <summary>
    /// Evaluate the square root of this number.
    /// </summary>
    /// <returns></returns>
    public Complex SquareRoot()
    {
      if (IsRealNonNegative)
        return new Complex(Math.Sqrt(m_real));

      double modulus = Modulus();
      // Branch chooses the sign of the imaginary part to match the input, giving the principal
      // root; negative reals give +i sqrt|x|, e.g. sqrt(-4) = 2i.
      if (m_imag > 0.0 || (m_imag == 0.0 && m_real < 0.0))
        return new Complex(Math.Sqrt(0.5) * Math.Sqrt(modulus + m_real), Math.Sqrt(0.5) * Math.Sqrt(modulus - m_real));
      else
        return new Complex(Math.Sqrt(0.5) * Math.Sqrt(modulus + m_real), -Math.Sqrt(0.5) * Math.Sqrt(modulus - m_real));
    }
  }
}
