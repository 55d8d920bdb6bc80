using System;

namespace Galapagos.GUI.Particles
{
	/// <summary>
	/// A position of a particle in the plane.
	/// </summary>
	public struct GP_Vector
	{
		/// <summary>
		/// Mutable value type: a copy has its own X and Y, and the operators return new vectors.
		/// </summary>
		public double X;
		public double Y;

		public GP_Vector(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double Length
		{
			get { return Math.Sqrt(X * X + Y * Y); }
		}

		public static GP_Vector operator +(GP_Vector a, GP_Vector b)
		{
			return new GP_Vector(a.X + b.X, a.Y + b.Y);
		}
		public static GP_Vector operator -(GP_Vector a, GP_Vector b)
		{
			return new GP_Vector(a.X - b.X, a.Y - b.Y);
		}
		public static GP_Vector operator *(GP_Vector a, double f)
		{
			return new GP_Vector(a.X * f, a.Y * f);
		}
	}
}
