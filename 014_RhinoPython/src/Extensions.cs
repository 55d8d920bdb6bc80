/*
 * Gives IronPython scripts Python-style indexing on Rhino planes and len() on Rhino point and
 * vector structs. The assembly-level ExtensionType attributes pair each geometry type with one of
 * the two static classes below, whose methods named __getitem__ and __len__ act as the Python
 * protocol methods. Host.Engine loads this assembly into the runtime, and that is how these
 * attributes reach the engine.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Scripting.Runtime;
using Microsoft.Scripting.Hosting;
using IronPython.Runtime.Operations;
using IronPython.Runtime.Types;
using IronPython;
using IronPython.Runtime;
using IronPython.Compiler;

using Microsoft.Scripting;

// The engine applies these classes to the geometry types when it loads this assembly.
[assembly: ExtensionType(typeof(Rhino.Geometry.Plane), typeof(IterExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Point2d), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Point2f), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Point3d), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Point3f), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Point4d), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Vector2d), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Vector2f), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Vector3d), typeof(LengthExtension))]
[assembly: ExtensionType(typeof(Rhino.Geometry.Vector3f), typeof(LengthExtension))]


/// <summary>
/// Indexes a plane as four parts: pl[0] is the origin and pl[1] to pl[3] are the X, Y and Z axes.
/// Any other index, including a negative one such as -1, throws IndexOutOfRangeException rather
/// than counting from the end as Python lists do.
/// </summary>
public class IterExtension {
	[ SpecialName, ImplicitConversionMethod ]
	public static object __getitem__( Rhino.Geometry.Plane pl, int index) {
        if (index == 0)
			return pl.Origin;
		if (index == 1)
			return pl.XAxis;
		if (index == 2)
			return pl.YAxis;
		if (index == 3)
			return pl.ZAxis;
		throw new IndexOutOfRangeException();
	}
}

/// <summary>
/// Each overload returns a fixed component count for its struct type and never reads the value, so
/// len() of any Point3d is 3 and a Point4d counts its W component, giving 4.
/// </summary>
public class LengthExtension {
    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Point2d pt) {
        return 2;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Point2f pt) {
        return 2;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Point3d pt) {
        return 3;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Point3f pt) {
        return 3;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Point4d pt) {
        return 4;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Vector2d pt) {
        return 2;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Vector2f pt) {
        return 2;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Vector3d pt) {
        return 3;
    }

    [SpecialName, ImplicitConversionMethod]
    public static int __len__(Rhino.Geometry.Vector3f pt) {
        return 3;
    }

}
