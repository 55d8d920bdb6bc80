using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
// ReSharper disable CompareOfFloatsByEqualityOperator

namespace Grasshopper.Kernel.Expressions
{
    /// <summary>
    /// GH_Variant is a data storage object for expression evaluation.
    /// </summary>
    public class GH_Variant
    {
        /// <summary>
        /// Internal variable storage.
        /// </summary>
        internal object _data = null;
        /// <summary>
        /// Internal variable type.
        /// </summary>
        internal GH_VariantType _type = GH_VariantType.@null;

        /// <summary>
        /// Initialises an empty variant.
        /// </summary>
        public GH_Variant()
        {
        }

        /// <summary>
        /// Initialises a new boolean variant.
        /// </summary>
        /// <param name="value">Bool to store.</param>
        public GH_Variant(bool value)
        {
            _data = value;
            _type = GH_VariantType.@bool;
        }
        /// <summary>
        /// Initialises a new integer variant.
        /// </summary>
        /// <param name="value">Integer to store.</param>
        public GH_Variant(int value)
        {
            _data = value;
            _type = GH_VariantType.@int;
        }
        /// <summary>
        /// Initialises a new double variant.
        /// </summary>
        /// <param name="value">Double to store.</param>
        public GH_Variant(double value)
        {
            _data = value;
            _type = GH_VariantType.@double;
        }
        /// <summary>
        /// Initialises a new string variant.
        /// </summary>
        /// <param name="value">String to store.</param>
        public GH_Variant(string value)
        {
            // Null is normalised to an empty string, so _String never returns null for a string
            // variant.
            if (value == null)
                _data = string.Empty;
            else
                _data = value;
            _type = GH_VariantType.@string;
        }
        /// <summary>
        /// Initialises a new complex number variant.
        /// </summary>
        /// <param name="value">Complex value to store.</param>
        public GH_Variant(Types.Complex value)
        {
            _data = value;
            _type = GH_VariantType.complex;
        }
        /// <summary>
        /// Initialises a new Rhino.Geometry.Point3d variant.
        /// </summary>
        /// <param name="value">Point to store.</param>
        public GH_Variant(Point3d value)
        {
            _data = value;
            _type = GH_VariantType.point;
        }
        /// <summary>
        /// Initialises a new point variant based on a vector.
        /// </summary>
        /// <param name="value">Vector to store.</param>
        public GH_Variant(Vector3d value)
        {
            // Vectors are stored as points, so Type reports point for them. _Vector and _Point
            // both read them back, and no separate vector type is ever stored.
            _data = new Point3d(value.X, value.Y, value.Z);
            _type = GH_VariantType.point;
        }
        /// <summary>
        /// Initialises a new Rhino.Geometry.Plane variant.
        /// </summary>
        /// <param name="value">Plane to store.</param>
        public GH_Variant(Plane value)
        {
            _data = value;
            _type = GH_VariantType.plane;
        }
        /// <summary>
        /// Initialise a new variant based on an existing variant.
        /// </summary>
        public GH_Variant(GH_Variant other)
        {
            // Shallow copy. Reference-type payloads are shared with the other variant.
            _data = other._data;
            _type = other._type;
        }

        /// <summary>
        /// Duplicates this variant.
        /// </summary>
        public GH_Variant Duplicate()
        {
            switch (_type)
            {
                case GH_VariantType.@null:
                    return new GH_Variant();
                case GH_VariantType.@bool:
                    return new GH_Variant(_Bool);
                case GH_VariantType.@int:
                    return new GH_Variant(_Int);
                case GH_VariantType.@double:
                    return new GH_Variant(_Double);
                case GH_VariantType.complex:
                    return new GH_Variant(_Complex);
                case GH_VariantType.@string:
                    return new GH_Variant(_String);
                case GH_VariantType.point:
                    return new GH_Variant(_Point);
                case GH_VariantType.plane:
                    return new GH_Variant(_Plane);
                case GH_VariantType.unknown:
                    // Unknown payloads are shared, not copied. The duplicate holds the same object
                    // reference as this variant.
                    return new GH_Variant() {_data = _data, _type = _type} ;
                default:
                    return new GH_Variant();
            }
        }

        /// <summary>
        /// Returns True if this variant contains a numerical type.
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                // Only int and double count as numeric. Bool and complex do not.
                if (_type == GH_VariantType.@double)
                    return true;
                if (_type == GH_VariantType.@int)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Type of variant stored.
        /// </summary>
        public GH_VariantType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Unwrap the variant in its native format.
        /// </summary>
        public T Data<T>()
        {
            // Plain unboxing cast: T must match the stored type exactly, so an int variant read as
            // Data<double>() throws InvalidCastException. Use _Double for numeric widening.
            return (T)_data;
        }

        /// <summary>
        /// Extract the value of this variant as a strict boolean.
        /// </summary>
        public bool _Bool
        {
            get
            {
                if (_type == GH_VariantType.@bool)
                    return (bool)_data;
                throw new InvalidCastException("Variant cannot be cast to Boolean");
            }
        }
        /// <summary>
        /// Extract the value of this variant as a strict integer.
        /// </summary>
        public int _Int
        {
            get
            {
                if (_type == GH_VariantType.@int)
                    return (int)_data;
                if (_type == GH_VariantType.@double)
                    return Convert.ToInt32((double)_data);
                throw new InvalidCastException("Variant cannot be cast to Integer");
            }
        }
        /// <summary>
        /// Extract the value of this variant as a strict double.
        /// </summary>
        public double _Double
        {
            get
            {
                if (_type == GH_VariantType.@double)
                    return (double)_data;
                if (_type == GH_VariantType.@int)
                    return ((int)_data);
                throw new InvalidCastException("Variant cannot be cast to Double");
            }
        }

        /// <summary>
        /// Extract the value of this variant as a strict string.
        /// </summary>
        public string _String
        {
            get
            {
                if (_type == GH_VariantType.@string)
                    return (string)_data;
                if (_type == GH_VariantType.@null)
                    return string.Empty;
                if (_type == GH_VariantType.@double)
                {
                    // Doubles are rounded to 12 decimals before formatting, which hides
                    // floating-point noise. The text uses the current culture's number format.
                    return Math.Round((double)_data, 12).ToString();
                }
                if (_type == GH_VariantType.@int)
                {
                    return ((int)_data).ToString();
                }
                if (_type == GH_VariantType.@bool)
                {
                    return ((bool)_data).ToString();
                }
                if (_type == GH_VariantType.point)
                {
                    Point3d pt = (Point3d)_data;
                    return string.Format("{{{0}, {1}, {2}}}", pt.X, pt.Y, pt.Z);
                }
                if (_type == GH_VariantType.plane)
                {
                    Plane pl = (Plane)_data;
                    // Plane components are rounded to 3 decimals (0.12345 gives 0.123), while
                    // point components in the branch above are printed unrounded.
                    string org = string.Format("{{{0}, {1}, {2}}}", R(pl.Origin.X), R(pl.Origin.Y), R(pl.Origin.Z));
                    string xax = string.Format("{{{0}, {1}, {2}}}", R(pl.XAxis.X), R(pl.XAxis.Y), R(pl.XAxis.Z));
                    string yax = string.Format("{{{0}, {1}, {2}}}", R(pl.YAxis.X), R(pl.YAxis.Y), R(pl.YAxis.Z));
                    string zax = string.Format("{{{0}, {1}, {2}}}", R(pl.ZAxis.X), R(pl.ZAxis.Y), R(pl.ZAxis.Z));
                    return string.Format("{0};{1};{2};{3}", org, xax, yax, zax);
                }
                if (_type == GH_VariantType.complex)
                {
                    Types.Complex cmp = (Types.Complex)_data;
                    return GH_Format.FormatComplexNumber(cmp);
                }
                // Any type without a text form, including unknown, yields an empty string rather
                // than throwing.
                return string.Empty;
            }
        }

        private double R(double num)
        {
            return Math.Round(num, 3);
        }

        /// <summary>
        /// Extract the value of this variant as a strict complex number.
        /// </summary>
        public Types.Complex _Complex
        {
            get
            {
                if (_type == GH_VariantType.complex)
                    return (Types.Complex)_data;
                throw new InvalidCastException("Variant cannot be cast to Complex");
            }
        }
        /// <summary>
        /// Extract the value of this variant as a strict point.
        /// </summary>
        public Point3d _Point
        {
            get
            {
                if (_type == GH_VariantType.point)
                    return (Point3d)_data;
                throw new InvalidCastException("Variant cannot be cast to Point");
            }
        }
        /// <summary>
        /// Extract the value of this variant as a strict vector.
        /// </summary>
        public Vector3d _Vector
        {
            get
            {
                if (_type == GH_VariantType.point)
                    return new Vector3d((Point3d)_data);
                throw new InvalidCastException("Variant cannot be cast to Vector");
            }
        }
        /// <summary>
        /// Extract the value of this variant as a strict plane.
        /// </summary>
        public Plane _Plane
        {
            get
            {
                if (_type == GH_VariantType.plane)
                    return (Plane)_data;
                throw new InvalidCastException("Variant cannot be cast to Plane");
            }
        }

        /// <summary>
        /// Returns a string representation for this variant.
        /// </summary>
        public override string ToString()
        {
            return _String;
        }

        /// <summary>
        /// Cast this variant to a GH_Goo object.
        /// </summary>
        public Types.IGH_Goo ToGoo()
        {
            // Null and unrecognised types both give a null goo, so callers must handle a null
            // result.
            if (_type == GH_VariantType.@null)
                return null;
            if (_type == GH_VariantType.unknown)
                return new Types.GH_ObjectWrapper(_data);
            if (_type == GH_VariantType.@bool)
                return new Types.GH_Boolean((bool)_data);
            if (_type == GH_VariantType.@int)
                return new Types.GH_Integer((int)_data);
            if (_type == GH_VariantType.@double)
                return new Types.GH_Number((double)_data);
            if (_type == GH_VariantType.@string)
                return new Types.GH_String((string)_data);
            if (_type == GH_VariantType.point)
                return new Types.GH_Point((Point3d)_data);
            if (_type == GH_VariantType.plane)
                return new Types.GH_Plane((Plane)_data);
            if (_type == GH_VariantType.complex)
                return new Types.GH_ComplexNumber((Types.Complex)_data);
            return null;
        }

        /// <summary>
        /// Attempt to convert this varaint if it is a string to a non-string type using the parser.
        /// </summary>
        /// <returns>True if the evaluation succeeded, false otherwise.</returns>
        public bool Evaluate()
        {
            // Only string variants are re-parsed. Any other type leaves this variant unchanged and
            // reports false.
            if (_type != GH_VariantType.@string)
                return false;

            GH_Variant result = GH_Convert.ParseExpression(_String, true);
            if (result == null)
                return false;
            // A parse that yields a null variant is treated as a failure, so the original string
            // is kept.
            if (result.Type == GH_VariantType.@null)
                return false;
            // Data and type are replaced together to keep the pair consistent.
            _data = result._data;
            _type = result._type;
            return true;
        }
    }
}
