/*
 * Turns Grasshopper and Rhino values into short display strings and diagnostic messages, and
 * shortens file paths for display. The unit helpers read the active Rhino document's model unit
 * system on every call, and the line, circle and arc formatters append that unit to lengths. Each
 * validity formatter returns an empty string for a valid value; otherwise it returns a message for
 * the first failing part it finds. It builds that message by handing a longer identifier down to
 * smaller checks, from plane to point and vector, then to single doubles. The type formatters
 * unwrap Grasshopper wrapper objects into their value overloads, and most numeric text goes
 * through FormatDouble, which follows the CentralSettings formatting options. The class holds no
 * instance state; the only shared state is a cached half-pi value and a lazily filled format
 * provider.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using System.Drawing;
using Grasshopper.GUI;
using System.IO;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Utility class used to format Grasshopper data into human-understandable strings.
  /// </summary>
  public sealed class GH_Format
  {
    /// <summary>
    /// The constructor is private, so the class is used only through its static members.
    /// </summary>
    private GH_Format()
    {
    }

    /// <summary>
    /// Reads Instances.ActiveRhinoDoc on every call, so the label follows whichever document is
    /// active at that moment. CustomUnits maps to "??", and any unit system not listed maps to an
    /// empty string.
    /// </summary>
    public static string RhinoUnitName()
    {
      switch (Instances.ActiveRhinoDoc.ModelUnitSystem)
      {
        case UnitSystem.CustomUnits: return "??";
        case UnitSystem.Angstroms: return "Å";
        case UnitSystem.AstronomicalUnits: return "AU";
        case UnitSystem.Centimeters: return "cm";
        case UnitSystem.Decimeters: return "dm";
        case UnitSystem.Dekameters: return "Dm";
        case UnitSystem.Feet: return "ft";
        case UnitSystem.Gigameters: return "Gm";
        case UnitSystem.Hectometers: return "Hm";
        case UnitSystem.Inches: return "in";
        case UnitSystem.Kilometers: return "km";
        case UnitSystem.LightYears: return "ly";
        case UnitSystem.Megameters: return "Mm";
        case UnitSystem.Meters: return "m";
        case UnitSystem.Microinches: return "min";
        case UnitSystem.Microns: return "μ";
        case UnitSystem.Miles: return "M";
        case UnitSystem.Millimeters: return "mm";
        case UnitSystem.Mils: return "mil";
        case UnitSystem.Nanometers: return "nm";
        case UnitSystem.NauticalMiles: return "NM";
        case UnitSystem.Parsecs: return "ParSec";
        case UnitSystem.PrinterPicas: return "pica";
        case UnitSystem.PrinterPoints: return "pt";
        case UnitSystem.Yards: return "y";
        default: return string.Empty;
      }
    }

    /// <summary>
    /// This is the unit label that the line, circle and arc formatters append to lengths. Some
    /// entries differ from RhinoUnitName, for example Kilometers gives "Km" here and "km" there,
    /// and Miles gives "mi" here and "M" there.
    /// </summary>
    public static string RhinoUnitSymbol()
    {
      switch (Instances.ActiveRhinoDoc.ModelUnitSystem)
      {
        case UnitSystem.Angstroms: return "Å";
        case UnitSystem.AstronomicalUnits: return "AU";
        case UnitSystem.Centimeters: return "cm";
        case UnitSystem.Decimeters: return "dm";
        case UnitSystem.Dekameters: return "Dm";
        case UnitSystem.Feet: return "ft";
        case UnitSystem.Gigameters: return "Gm";
        case UnitSystem.Hectometers: return "Hm";
        case UnitSystem.Inches: return "in";
        case UnitSystem.Kilometers: return "Km";
        case UnitSystem.LightYears: return "ly";
        case UnitSystem.Megameters: return "Mm";
        case UnitSystem.Meters: return "m";
        case UnitSystem.Microinches: return "μ inch";
        case UnitSystem.Microns: return "μ";
        case UnitSystem.Miles: return "mi";
        case UnitSystem.Millimeters: return "mm";
        case UnitSystem.Mils: return "mils";
        case UnitSystem.Nanometers: return "nm";
        case UnitSystem.NauticalMiles: return "nmi";
        case UnitSystem.Parsecs: return "parsec";
        case UnitSystem.PrinterPicas: return "pica";
        case UnitSystem.PrinterPoints: return "pt";
        case UnitSystem.Yards: return "yd";
        // CustomUnits has no case here, so it falls through to RhinoUnitName and yields "??". A
        // unit unknown to both methods yields an empty string.
        default: return RhinoUnitName();
      }
    }

    /// <summary>
    /// Test whether <para>obj</para> is a collection (i.e. enumerable) but not a string.
    /// </summary>
    /// <param name="obj">Object to test/</param>
    /// <returns>True if <para>obj</para> is a non-null object that can be iterated, but is not a string.</returns>
    public static bool TreatAsCollection(object obj)
    {
      if (obj == null) return false;        // Nothing is not a collection
      
      // Strings are enumerable as characters, so they must be rejected before the IEnumerable test
      // or each string would count as a collection.
      if (obj is String) return false;      // Many strings exist, but we don't want to iterate them, also it's silly
      // Matrix and Polyline are rejected before the enumerable test, so callers treat them as
      // single values whether or not they can be iterated.
      if (obj is Matrix) return false;
      if (obj is Polyline) return false;
      
      // Data trees and structures are excluded only after this test, so a tree is never reported
      // as a plain collection even when it can be enumerated.
      if (!(obj is System.Collections.IEnumerable)) return false; // Ignore non-enumerable things
      
      if (obj is IGH_DataTree) return false;
      if (obj is IGH_Structure) return false;

      return true;
    }

    /// <summary>
    /// Formats a <see cref="Keys"/> enumerated value in a human-readable way.
    /// </summary>
    /// <param name="keys">Key data.</param>
    /// <returns>Human-readable format.</returns>
    public static string FormatKeys(Keys keys)
    {
      // With no key and no modifier the result is empty. Every other path ends at the join below,
      // which puts " + " between the parts.
      if (keys == Keys.None) return string.Empty;

      // The modifier flags are read before they are masked off, so the remaining value can be
      // matched as one key code. For example, Control|Shift|S sets two flags, leaves S, and yields
      // "Ctrl + Shift + S".
      bool bAlt = ((keys & Keys.Alt) == Keys.Alt);
      bool bShift = ((keys & Keys.Shift) == Keys.Shift);
      bool bControl = ((keys & Keys.Control) == Keys.Control);

      keys = keys & ~Keys.Alt;
      keys = keys & ~Keys.Shift;
      keys = keys & ~Keys.Control;

      // Modifiers are always listed in the order Ctrl, Shift, Alt, whatever the bit order of the
      // input.
      var sModifiers = new List<string>();
      if (bControl) sModifiers.Add("Ctrl");
      if (bShift) sModifiers.Add("Shift");
      if (bAlt) sModifiers.Add("Alt");

      // A bare modifier key is cleared so it isn't printed twice. Keys.ControlKey|Keys.Control has
      // already yielded "Ctrl" from the flag, so the key code becomes None and the output stays
      // "Ctrl".
      switch (keys)
      {
        case Keys.LControlKey:
        case Keys.RControlKey:
        case Keys.ControlKey:
          keys = Keys.None;
          break;
        case Keys.LShiftKey:
        case Keys.RShiftKey:
        case Keys.ShiftKey:
          keys = Keys.None;
          break;
        case Keys.LMenu:
        case Keys.RMenu:
        case Keys.Menu:
          keys = Keys.None;
          break;
      }

      // Digit keys and arrows get readable text; any other key uses its enum name. Each branch
      // jumps to the None case, which does the join, so a value that is already None joins the
      // modifiers alone.
      switch (keys)
      {
        case Keys.D1:
          sModifiers.Add("1");
          goto case Keys.None;
        case Keys.D0:
          sModifiers.Add("0");
          goto case Keys.None;
        case Keys.D2:
          sModifiers.Add("2");
          goto case Keys.None;
        case Keys.D3:
          sModifiers.Add("3");
          goto case Keys.None;
        case Keys.D4:
          sModifiers.Add("4");
          goto case Keys.None;
        case Keys.D5:
          sModifiers.Add("5");
          goto case Keys.None;
        case Keys.D6:
          sModifiers.Add("6");
          goto case Keys.None;
        case Keys.D7:
          sModifiers.Add("7");
          goto case Keys.None;
        case Keys.D8:
          sModifiers.Add("8");
          goto case Keys.None;
        case Keys.D9:
          sModifiers.Add("9");
          goto case Keys.None;
        case Keys.Down:
          sModifiers.Add("↓");
          goto case Keys.None;
        case Keys.Up:
          sModifiers.Add("↑");
          goto case Keys.None;
        case Keys.Left:
          sModifiers.Add("←");
          goto case Keys.None;
        case Keys.Right:
          sModifiers.Add("→");
          goto case Keys.None;
        default:
          sModifiers.Add(keys.ToString());
          goto case Keys.None;

        case Keys.None:
          return string.Join(" + ", sModifiers.ToArray());
      }
    }

    #region geometry validity formatting

    /// <summary>
    /// Checks NaN and both infinities first, so those cases get their own wording.
    /// RhinoMath.IsValidDouble then catches the remaining invalid values. Every structured check
    /// below is built on this one, and each passes a longer identifier. For example, a plane whose
    /// origin X is +∞ produces "Plane origin X-coordinate is equal to positive infinity."
    /// </summary>
    public static string FormatDoubleValidity(double val, string identifier = "Number")
    {
      if (double.IsNaN(val)) return identifier + " is equal to the NaN constant.";
      if (double.IsNegativeInfinity(val)) return identifier + " is equal to negative infinity.";
      if (double.IsPositiveInfinity(val)) return identifier + " is equal to positive infinity.";
      if (!RhinoMath.IsValidDouble(val)) return identifier + " is equal to the RhinoMath.UnsetValue constant.";

      return string.Empty;
    }

    /// <summary>
    /// The real part is checked first, so when both parts are bad only the real part is reported.
    /// </summary>
    public static string FormatComplexValidity(Complex val, string identifier = "Complex")
    {
      string rc = null;
      
      rc = FormatDoubleValidity(val.Real, identifier + " real part");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatDoubleValidity(val.Imaginary, identifier + " imaginary part");
      if (!string.IsNullOrEmpty(rc)) return rc;

      return string.Empty;
    }

    /// <summary>
    /// A valid interval returns at once. Unset is compared before the component checks so that it
    /// gets its own message. The singleton and decreasing tests are opt-in; the rectangle and box
    /// checks turn on only the decreasing test, and the arc check turns on both. When nothing
    /// specific is found, the generic message is returned.
    /// </summary>
    public static string FormatIntervalValidity(Interval val, string identifier = "Domain", bool testSingleton = false, bool testDecreasing = false)
    {
      if (val.IsValid) return string.Empty;
      if (val == Interval.Unset) return identifier + " is equal to the Unset constant.";
      
      string rc = null;
      rc = FormatDoubleValidity(val.T0, identifier + " domain start");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatDoubleValidity(val.T1, identifier + " domain end");
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (testSingleton && val.IsSingleton) return identifier + " is singleton (i.e. it has no length).";
      if (testDecreasing && val.IsDecreasing) return identifier + " is decreasing.";

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Coordinates are checked in X, Y, Z order, and the first bad one is reported.
    /// </summary>
    public static string FormatPointValidity(Point3d val, string identifier = "Point")
    {
      if (val.IsValid) return string.Empty;
      if (val == Point3d.Unset) return identifier + " is equal to the Point3d.Unset constant.";

      string rc = null;
      rc = FormatDoubleValidity(val.X, identifier + " X-coordinate");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatDoubleValidity(val.Y, identifier + " Y-coordinate");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatDoubleValidity(val.Z, identifier + " Z-coordinate");
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// The zero-length test (IsTiny) and the unit-length test (|length − 1| &gt; 1e-12) run only
    /// after IsValid has returned false, so they refine the message for an already invalid vector.
    /// A valid zero-length vector still returns an empty string. For example, length 1.0000001 with
    /// testUnit set gives "does not have unit-length".
    /// </summary>
    public static string FormatVectorValidity(Vector3d val, string identifier = "Vector", bool testZero = false, bool testUnit = false)
    {
      if (val.IsValid) return string.Empty;
      if (val == Vector3d.Unset) return identifier + " is equal to the Vector3d.Unset constant.";

      string rc = null;
      rc = FormatDoubleValidity(val.X, identifier + " X-component");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatDoubleValidity(val.Y, identifier + " Y-component");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatDoubleValidity(val.Z, identifier + " Z-component");
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (testZero && val.IsTiny()) return identifier + " is too short.";
      if (testUnit && Math.Abs(val.Length - 1.0) > 1.0e-12) return identifier + " does not have unit-length.";

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Checks the origin first, then each axis with the zero-length test always on and the unit
    /// test optional, then the four coefficients of the plane equation (a, b, c, d in
    /// ax+by+cz+d=0). If every part passes, the remaining cause is the axis frame itself, so the
    /// last message names perpendicularity and handedness.
    /// </summary>
    public static string FormatPlaneValidity(Plane val, string identifier = "Plane", bool testUnitAxes = false)
    {
      if (val.IsValid) return string.Empty;
      if (val == Plane.Unset) return identifier + " is equal to the Plane.Unset constant.";

      string rc = null;
      rc = FormatPointValidity(val.Origin, identifier + " origin");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatVectorValidity(val.XAxis, identifier + " X-axis", true, testUnitAxes);
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatVectorValidity(val.YAxis, identifier + " Y-axis", true, testUnitAxes);
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatVectorValidity(val.ZAxis, identifier + " Z-axis", true, testUnitAxes);
      if (!string.IsNullOrEmpty(rc)) return rc;

      // GetPlaneEquation returns four coefficients, and each one is tested as a plain double with
      // its own index in the message.
      double[]eqn = val.GetPlaneEquation();

      rc = FormatDoubleValidity(eqn[0], identifier + " equation(0)");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(eqn[1], identifier + " equation(1)");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(eqn[2], identifier + " equation(2)");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(eqn[3], identifier + " equation(3)");
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " does not have perpendicular, right hand oriented axes.";
    }

    /// <summary>
    /// Checks the plane first, then the X and Y domains with the decreasing test on, so a reversed
    /// domain is reported as "X-domain is decreasing".
    /// </summary>
    public static string FormatRectangleValidity(Rectangle3d val, string identifier = "Rectangle")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(Rectangle3d.Unset)) return identifier + " is equal to the Rectangle3d.Unset constant.";

      string rc = null;
      rc = FormatPlaneValidity(val.Plane, identifier + " plane");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatIntervalValidity(val.X, identifier + " X-domain", false, true);
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatIntervalValidity(val.Y, identifier + " Y-domain", false, true);
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Follows the same order as the rectangle check, with a third, Z domain.
    /// </summary>
    public static string FormatBoxValidity(Box val, string identifier = "Box")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(Box.Unset)) return identifier + " is equal to the Box.Unset constant.";

      string rc = null;
      rc = FormatPlaneValidity(val.Plane, identifier + " plane");
      if (!string.IsNullOrEmpty(rc)) return rc;

      rc = FormatIntervalValidity(val.X, identifier + " X-domain", false, true);
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatIntervalValidity(val.Y, identifier + " Y-domain", false, true);
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatIntervalValidity(val.Z, identifier + " Z-domain", false, true);
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Both Unset and Empty are compared before the corner points, so those constants get their own
    /// message. The per-axis tests then report the first axis where Min exceeds Max; for example,
    /// Min.X = 5 and Max.X = 2 gives "Bounding Box X-size is negative."
    /// </summary>
    public static string FormatBoundingBoxValidity(BoundingBox val, string identifier = "Bounding Box")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(BoundingBox.Unset)) return identifier + " is equal to the BoundingBox.Unset constant.";
      if (val.Equals(BoundingBox.Empty)) return identifier + " is equal to the BoundingBox.Empty constant.";

      string rc = null;
      rc = FormatPointValidity(val.Min, identifier + " Min point");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatPointValidity(val.Max, identifier + " Max point");
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (val.Min.X > val.Max.X) return identifier + " X-size is negative.";
      if (val.Min.Y > val.Max.Y) return identifier + " Y-size is negative.";
      if (val.Min.Z > val.Max.Z) return identifier + " Z-size is negative.";

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Checks both endpoints; a line under 1e-12 long is reported as too short, which covers a line
    /// whose endpoints coincide.
    /// </summary>
    public static string FormatLineValidity(Line val, string identifier = "Line")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(Line.Unset)) return identifier + " is equal to the Line.Unset constant.";

      string rc = null;
      rc = FormatPointValidity(val.From, identifier + " start point");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatPointValidity(val.To, identifier + " end point");
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (val.Length < 1.0e-12) return identifier + " is too short.";

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// The near-zero test comes before the sign test, so a radius of -1e-13 is reported as "too
    /// small" rather than "negative". The plane is checked last.
    /// </summary>
    public static string FormatCircleValidity(Circle val, string identifier = "Circle")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(Circle.Unset)) return identifier + " is equal to the Circle.Unset constant.";

      string rc = null;
      rc = FormatDoubleValidity(val.Radius, identifier + " radius");
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (Math.Abs(val.Radius) < 1.0e-12) return identifier + " radius is too small.";
      if (val.Radius < 0.0) return identifier + " radius is negative.";

      rc = FormatPlaneValidity(val.Plane, identifier + " plane");
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Radius checks match those of the circle. The angle domain is then checked with the singleton
    /// and decreasing tests on, followed by the angle range, and last the plane.
    /// </summary>
    public static string FormatArcValidity(Arc val, string identifier = "Arc")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(Arc.Unset)) return identifier + " is equal to the Arc.Unset constant.";

      string rc = null;
      rc = FormatDoubleValidity(val.Radius, identifier + " radius");
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (Math.Abs(val.Radius) < 1.0e-12) return identifier + " radius is too small.";
      if (val.Radius < 0.0) return identifier + " radius is negative.";

      rc = FormatIntervalValidity(val.AngleDomain, identifier + " angle domain", true, true);
      if (!string.IsNullOrEmpty(rc)) return rc;

      if (val.Angle < 1.0e-12) return identifier + " angle is too small.";
      // The upper limit is 2π, one full turn, so an arc sweeping more than a full circle is
      // reported as too large.
      if (val.Angle > 6.283185307180586) return identifier + " angle is too large.";

      rc = FormatPlaneValidity(val.Plane, identifier + " plane");
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Scans all sixteen entries row by row and reports the first bad one with its row and column,
    /// for example "Transform[2,3] is equal to the NaN constant."
    /// </summary>
    public static string FormatTransformValidity(Transform val, string identifier = "Transform")
    {
      if (val.IsValid) return string.Empty;
      if (val.Equals(Transform.Unset)) return identifier + " is equal to the Transform.Unset constant.";

      string rc = null;
      rc = FormatDoubleValidity(val.M00, identifier + "[0,0]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M01, identifier + "[0,1]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M02, identifier + "[0,2]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M03, identifier + "[0,3]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M10, identifier + "[1,0]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M11, identifier + "[1,1]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M12, identifier + "[1,2]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M13, identifier + "[1,3]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M20, identifier + "[2,0]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M21, identifier + "[2,1]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M22, identifier + "[2,2]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M23, identifier + "[2,3]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M30, identifier + "[3,0]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M31, identifier + "[3,1]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M32, identifier + "[3,2]");
      if (!string.IsNullOrEmpty(rc)) return rc;
      rc = FormatDoubleValidity(val.M33, identifier + "[3,3]");
      if (!string.IsNullOrEmpty(rc)) return rc;

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// Negative indices are reported before duplicates. Duplicate pairs are tested in a fixed
    /// order; C and D are not compared with each other.
    /// </summary>
    public static string FormatMeshFaceValidity(MeshFace val, string identifier = "MeshFace")
    {
      if (val.IsValid()) return string.Empty;

      if (val.A < 0) return identifier + " first corner index is negative.";
      if (val.B < 0) return identifier + " second corner index is negative.";
      if (val.C < 0) return identifier + " third corner index is negative.";
      if (val.D < 0) return identifier + " fourth corner index is negative.";

      if (val.A == val.B) return identifier + " first and second corner indices are identical.";
      if (val.A == val.C) return identifier + " first and third corner indices are identical.";
      if (val.A == val.D) return identifier + " first and fourth corner indices are identical.";
      if (val.B == val.C) return identifier + " second and third corner indices are identical.";
      if (val.B == val.D) return identifier + " second and fourth corner indices are identical.";

      return identifier + " is not valid, but I don't know why.";
    }

    /// <summary>
    /// The null test comes first, because reading IsValid on a null reference would throw.
    /// IsValidWithLog fills rc with Rhino's own diagnostic text, which follows the identifier after
    /// a colon. The surface, Brep and mesh checks below use the same pattern.
    /// </summary>
    public static string FormatCurveValidity(Curve val, string identifier = "Curve")
    {
      if (val == null) return identifier + " is a null reference.";
      if (val.IsValid) return string.Empty;

      string rc = null;
      val.IsValidWithLog(out rc);
      return identifier + ": " + rc;
    }

    public static string FormatSurfaceValidity(Surface val, string identifier = "Surface")
    {
      if (val == null) return identifier + " is a null reference.";
      if (val.IsValid) return string.Empty;

      string rc = null;
      val.IsValidWithLog(out rc);
      return identifier + ": " + rc;
    }

    public static string FormatBrepValidity(Brep val, string identifier = "Brep")
    {
      if (val == null) return identifier + " is a null reference.";
      if (val.IsValid) return string.Empty;

      string rc = null;
      val.IsValidWithLog(out rc);
      return identifier + ": " + rc;
    }

    public static string FormatMeshValidity(Mesh val, string identifier = "Mesh")
    {
      if (val == null) return identifier + " is a null reference.";
      if (val.IsValid) return string.Empty;

      string rc = null;
      val.IsValidWithLog(out rc);
      return identifier + ": " + rc;
    }

    #endregion geometry validity formatting

    /// <summary>
    /// Cached π/2, the step FormatDouble uses to detect multiples of π.
    /// </summary>
    private static double FormatDouble_halfPi = RhinoMath.HalfPI;
    /// <summary>
    /// Filled on the first DefaultCulture call and reused afterwards.
    /// </summary>
    private static System.IFormatProvider FormatDouble_culture;
    #region type formatters

    /// <summary>
    /// Get the <see cref="IFormatProvider"/> used by the Grasshopper format functions.
    /// You can also use this value in your own plug-ins to pass to conversion/formatting
    /// functions that require you to supply an <see cref="IFormatProvider"/>.
    /// </summary>
    /// <returns>A culture invariant format provider for floating point values.</returns>
    public static IFormatProvider DefaultCulture()
    {
      // Lazy initialization: the first call stores NumberFormatInfo.InvariantInfo, and later calls
      // return the stored instance.
      if (FormatDouble_culture != null) return FormatDouble_culture;

      FormatDouble_culture = System.Globalization.NumberFormatInfo.InvariantInfo;
      return FormatDouble_culture;
    }

    /// <summary>
    /// Returns fixed English words rather than culture-dependent text.
    /// </summary>
    public static string FormatBoolean(bool data)
    {
      if (data)
        return "True";
      else
        return "False";
    }

    public static string FormatInteger(int data)
    {
      return data.ToString();
    }

    /// <summary>
    /// A null wrapper gets its own text; otherwise the wrapped matrix is formatted.
    /// </summary>
    public static string FormatMatrix(GH_Matrix data)
    {
      if (data == null)
        return "Null Matrix";
      else
        return FormatMatrix(data.Value);
    }

    /// <summary>
    /// Shows only the dimensions, never the values, for example "matrix[3,4]".
    /// </summary>
    public static string FormatMatrix(Matrix data)
    {
      if (data == null)
        return "Null Matrix";
      else
        return string.Format("matrix[{0},{1}]", data.RowCount, data.ColumnCount);
    }

    /// <summary>
    /// Special float values get names. Ordinary values are widened to double and formatted by
    /// FormatDouble, so they follow the same settings as doubles.
    /// </summary>
    public static string FormatSingle(float data)
    {
      if (float.IsPositiveInfinity(data))
        return "+Infinity";
      else if (float.IsNegativeInfinity(data))
        return "-Infinity";
      else if (float.IsNaN(data))
        return "NaN";
      else if (data == -1.234321e+38f)
        return "NaN";
      else if (data == float.MinValue)
        return "MinValue";
      else if (data == float.MaxValue)
        return "MaxValue";
      else if (data == float.Epsilon)
        return "Epsilon";
      else
        return FormatDouble(data);
    }

    public static string FormatDouble(GH_Number data)
    {
      if (data == null)
        return "Null Number";
      else
        return FormatDouble(data.Value);
    }

    /// <summary>
    /// The tests run in a fixed order and the first match returns. Infinities come first; any
    /// remaining value that Rhino treats as invalid, including NaN, prints as "NaN". Exact zero
    /// prints as "0.0", then come the extremes, and only after that the setting-driven branches.
    /// </summary>
    public static string FormatDouble(double data)
    {
      if (double.IsPositiveInfinity(data))
        return "+Infinity";
      else if (double.IsNegativeInfinity(data))
        return "-Infinity";
      else if (!RhinoMath.IsValidDouble(data))
        return "NaN";
      else if (data == 0.0)
        return "0.0";
      else if (data == double.MinValue)
        return "MinValue";
      else if (data == double.MaxValue)
        return "MaxValue";
      else if (data == double.Epsilon)
        return "Epsilon";

      //Multiples of 1
      if (CentralSettings.FormatMultiplesOfOne)
      {
        // When the setting is on, a value within 1e-12 of an integer prints with one decimal. For
        // example, 42 gives "42.0", and -3.0000000000001 also gives "-3.0". string.Format without
        // a provider uses the current culture's decimal separator.
        double trunc = Math.Truncate(data);
        double diff = Math.Abs(data - trunc);

        if (diff < 1.0e-12)
          return string.Format("{0:0.0}", data);
      }

      // The multiples-of-π test is limited to values under 1000π. It runs only after the integer
      // branch, so values that are also close to an integer never reach it.
      if (CentralSettings.FormatMultiplesOfPi && Math.Abs(data) < 1000.0 * Math.PI)
      {
        // IEEERemainder can return a small negative remainder for a value just below a multiple,
        // so its absolute value is used to accept near misses on either side.
        double rem = Math.Abs(Math.IEEERemainder(data, FormatDouble_halfPi));
        if (rem < 1.0e-12)
        {
          // Counts half-π steps, rounding away from zero. For example, 3π/2 gives 3, which prints
          // "1.5 * Pi"; π/2 gives "0.5 * Pi"; 2π gives "2.0 * Pi". A count of ±2 prints as "Pi" or
          // "-Pi". A count of zero falls through to the general formatting below.
          int halfPi = Convert.ToInt32(Math.Round(data / FormatDouble_halfPi, MidpointRounding.AwayFromZero));
          if (halfPi == 2)
            return "Pi";
          else if (halfPi == -2)
            return "-Pi";
          else if (halfPi != 0)
          {
            double halfPiD = halfPi * 0.5;
            return string.Format("{0:0.0} * Pi", halfPiD);
          }
        }
      }

      //Use scientific notation...
      if (Math.Abs(data) > CentralSettings.FormatENotationUpperThreshold)
        return data.ToString("0.0" + new string('#', CentralSettings.FormatENotationDigits - 1) + "e+0");
      else if (Math.Abs(data) < CentralSettings.FormatENotationLowerThreshold && Math.Abs(data) > 1.0e-64)
        return data.ToString("0.0" + new string('#', CentralSettings.FormatENotationDigits - 1) + "e+0");
      else
      {
        //Create a string which ends up looking like this: "0.0###..."
        //With the number of # characters equal to the required decimal digits minus the fixed .0 part
        double rnd = Math.Round(data, CentralSettings.FormatDecimalDigits, MidpointRounding.AwayFromZero);
        // Very large values, and very small ones above 1e-64, have already used E notation, with
        // FormatENotationDigits setting the mantissa digits. Here the value is rounded away from
        // zero to FormatDecimalDigits, and "0.0" is followed by digits − 1 optional places. For
        // example, with 4 digits, 2.34567 becomes 2.3457 under "0.0###" and prints "2.3457", while
        // 2.5 prints "2.5".
        return string.Format("{0:0.0" + new string('#', CentralSettings.FormatDecimalDigits - 1) + "}", rnd);
      }
    }

    /// <summary>
    /// A null wrapper gets its own text; otherwise the value overload is used.
    /// </summary>
    public static string FormatComplexNumber(GH_ComplexNumber data)
    {
      if (data == null)
        return "Null Complex";
      else
        return FormatComplexNumber(data.Value);
    }

    /// <summary>
    /// The doubled braces print literal braces, giving "{real, imaginary}", with each part passed
    /// through FormatDouble.
    /// </summary>
    public static string FormatComplexNumber(Complex num)
    {
      return string.Format("{{{0}, {1}}}", FormatDouble(num.Real), FormatDouble(num.Imaginary));
    }

    /// <summary>
    /// Named colours show their name. Others show R,G,B, and alpha is added in parentheses only
    /// when the colour is not fully opaque, for example "255,0,0 (128)".
    /// </summary>
    public static string FormatColour(Color data)
    {
      if (data.IsNamedColor) return data.Name;
      if (data.A < 255) return string.Format("{0},{1},{2} ({3})", data.R, data.G, data.B, data.A);
      return string.Format("{0},{1},{2}", data.R, data.G, data.B);
    }

    /// <summary>
    /// Tries to format a <see cref="System.DateTime"/> value in
    /// a smart (read: human-readable) fashion.
    /// </summary>
    /// <param name="data">Value to format.</param>
    /// <returns>A formatted string or <see cref="string.Empty"/>.</returns>
    public static string FormatDate(DateTime data)
    {
      // A pure time value is treated as a duration. Its ticks are turned into a TimeSpan and whole
      // days are counted in front of the clock part; for example, one day and two hours gives "1
      // day + 02:00:00".
      if (GH_Convert.IsPureTime(data))
      {
        var ts = new TimeSpan(data.Ticks);
        int days = Convert.ToInt32(Math.Floor(ts.TotalDays));

        switch (days)
        {
          case 0:
            return data.ToString("HH:mm:ss");
          case 1:
            return string.Format("{0} day + ", days) + data.ToString("HH:mm:ss");
          default:
            return string.Format("{0} days + ", days) + data.ToString("HH:mm:ss");
        }
      }
      else
      {
        // Picks the ordinal suffix for the day. Days 11 to 13 always take "th"; other days use
        // their last digit, so 21 gives "st", 22 gives "nd", 23 gives "rd" and 25 gives "th".
        string suffix = string.Empty;
        if (data.Day >= 11 && data.Day <= 13)
          suffix = "th";
        else
          switch (data.Day.ToString().Last())
          {
            case '1': suffix = "st"; break;
            case '2': suffix = "nd"; break;
            case '3': suffix = "rd"; break;
            default: suffix = "th"; break;
          }

        // The suffix and year are placed in quotes so the formatter prints them literally; without
        // quotes, letters such as "t", "h" and "d" would be read as format specifiers. Day and
        // month names follow the current culture. A mixed date and time appends the clock time in
        // parentheses.
        if (GH_Convert.IsPureDate(data))
          return data.ToString(string.Format("dddd, MMMM d\"{0}\" \"{1}\"", suffix, data.Year));

        // mixed
        return data.ToString(string.Format("dddd, MMMM d\"{0}\" \"{1}\" (HH:mm:ss)", suffix, data.Year));
      }
    }

    /// <summary>
    /// Format a <see cref="GH_Interval"/> value into a human-readable form.
    /// </summary>
    public static string FormatInterval(GH_Interval data)
    {
      // A null wrapper gets its own text; otherwise the interval is formatted from its two ends.
      if (data == null) return "Null Domain";
      return FormatInterval(data.Value);
    }

    /// <summary>
    /// Format a <see cref="Interval"/> value into a human-readable form.
    /// </summary>
    public static string FormatInterval(Interval data)
    {
      return FormatInterval(data.T0, data.T1);
    }

    /// <summary>
    /// Format an ordered pair of floating point values into a human-readable form.
    /// </summary>
    public static string FormatInterval(double t0, double t1)
    {
      // Both ends go through FormatDouble, so the interval from 0 to π prints as "0.0 To Pi" when
      // the multiples-of-π setting is on.
      string left = FormatDouble(t0);
      string right = FormatDouble(t1);
      return string.Format("{0} To {1}", left, right);
    }

    /// <summary>
    /// Format a <see cref="GH_Interval2D"/> value into a human-readable form.
    /// </summary>
    public static string FormatInterval(GH_Interval2D data)
    {
      // Null and invalid values get their own text. Otherwise each direction is formatted as a
      // single interval inside braces, giving "u:{a To b} v:{c To d}".
      if (data == null) return "Null Domain²";
      if (!data.IsValid) return "Invalid Domain²";

      string left = FormatInterval(data.Value.U.T0, data.Value.U.T1);
      string right = FormatInterval(data.Value.V.T0, data.Value.V.T1);
      return string.Format("u:{{{0}}} v:{{{1}}}", left, right);
    }

    public static string FormatPoint(GH_Point data)
    {
      if (data == null)
        return "Null Point";
      else if (data.IsReferencedGeometry)
      {
        // A referenced point is described by the kind of reference, not by its coordinates. For
        // curve references, a negative index prints "Point on Curve" and a non-negative one prints
        // "Point on Edge".
        switch (data.ReferenceData.m_RefType)
        {
          case GH_PointRefType.point_object:
            return "Referenced Point";
          case GH_PointRefType.curve_dist_end:
          case GH_PointRefType.curve_dist_start:
          case GH_PointRefType.curve_ratio:
            if (data.ReferenceData.m_RefIndex < 0)
              return "Point on Curve";
            else
              return "Point on Edge";
          case GH_PointRefType.srf_param:
            return "Point on Surface";
          default:
            return "Invalid Reference";
        }
      }
      else
        return FormatPoint(data.Value);
    }

    /// <summary>
    /// An invalid point prints the same "Null Point" text as a null wrapper.
    /// </summary>
    public static string FormatPoint(Point3d data)
    {
      if (!data.IsValid)
        return "Null Point";
      else
        return string.Format("{{{0}, {1}, {2}}}", FormatDouble(data.X), FormatDouble(data.Y), FormatDouble(data.Z));
    }

    /// <summary>
    /// Converts a pointcloud to a textual statement (text used in the param viewer).
    /// </summary>
    public static string FormatPointCloud(PointCloud data)
    {
      // Count() here is the LINQ extension, which enumerates the points to count them.
      if (data == null) return "Null Pointcloud";

      return string.Format("Pointcloud (P:{0})", data.Count());
    }

    public static string FormatVector(GH_Vector data)
    {
      if (data == null)
        return "Null Vector";
      else
        return FormatVector(data.Value);
    }

    /// <summary>
    /// Unlike points, vector components have no space after the commas.
    /// </summary>
    public static string FormatVector(Vector3d data)
    {
      if (!data.IsValid)
        return "Null Vector";
      else
        return string.Format("{{{0},{1},{2}}}", FormatDouble(data.X), FormatDouble(data.Y), FormatDouble(data.Z));
    }

    public static string FormatPlane(GH_Plane data)
    {
      if (data == null)
        return "Null Plane";

      return FormatPlane(data.Value);
    }

    /// <summary>
    /// Named world planes are recognised only when the origin lies at the world origin. "World XZ"
    /// is matched by its X axis along world X and its Y axis along world Z. All other planes print
    /// their origin and normal with two fixed decimals, for example "O(1.00,2.00,0.00)
    /// Z(0.00,0.00,1.00)", without using FormatDouble.
    /// </summary>
    public static string FormatPlane(Plane data)
    {
      if (!data.IsValid)
        return "Null Plane";

      if (data.Origin == Point3d.Origin)
      {
        if (data == Plane.WorldXY) return "World XY";
        if (data == Plane.WorldYZ) return "World YZ";
        if (data == Plane.WorldZX) return "World ZX";
        if (data.XAxis == Vector3d.XAxis && data.YAxis == Vector3d.ZAxis) return "World XZ";
      }

      return string.Format("O({0:0.00},{1:0.00},{2:0.00}) Z({3:0.00},{4:0.00},{5:0.00})", data.OriginX, data.OriginY, data.OriginZ, data.ZAxis.X, data.ZAxis.Y, data.ZAxis.Z);
    }

    public static string FormatLine(GH_Line data)
    {
      if (data == null)
        return "Null Line";
      else
        return FormatLine(data.Value);
    }

    /// <summary>
    /// Prints the length with two to six decimals and the document unit symbol, for example
    /// "Line(L:3.50 mm)".
    /// </summary>
    public static string FormatLine(Line data)
    {
      if (!data.IsValid)
        return "Invalid Line";
      else
        return string.Format("Line(L:{0:0.00####} {1})", data.Length, RhinoUnitSymbol());
    }

    public static string FormatCircle(GH_Circle data)
    {
      if (data == null)
        return "Null Circle";
      else
        return FormatCircle(data.Value);
    }

    /// <summary>
    /// The radius uses the same two-to-six-decimal pattern and unit symbol as the line length.
    /// </summary>
    public static string FormatCircle(Circle data)
    {
      if (!data.IsValid)
        return "Invalid Circle";
      else
        return string.Format("Circle(R:{0:0.00####} {1})", data.Radius, RhinoUnitSymbol());
    }

    public static string FormatArc(GH_Arc data)
    {
      if (data == null)
        return "Null Arc";
      else
        return FormatArc(data.Value);
    }

    /// <summary>
    /// Prints the radius with its unit and the angle in degrees with two decimals, for example
    /// "Arc(R:2.00 mm  A:90.00°)".
    /// </summary>
    public static string FormatArc(Arc data)
    {
      if (!data.IsValid)
        return "Invalid Arc";
      else
        return string.Format("Arc(R:{0:0.00####} {1}  A:{2:0.00}°)", data.Radius, RhinoUnitSymbol(), data.AngleDegrees);
    }

    /// <summary>
    /// Formats a <see cref="GH_Curve"/> object through the basic <see cref="Curve"/> format.
    /// If <paramref name="data"/> points out a curve edge, then 'Edge' term is used.
    /// </summary>
    public static string FormatCurve(GH_Curve data)
    {
      // A non-negative reference edge index renames the curve "Edge", and referenced geometry gets
      // a "Referenced " prefix. Both strings are passed to the Curve overload.
      if (data == null) return "Null Curve";

      string crvname = "Curve";
      if (data.ReferenceEdge >= 0) crvname = "Edge";

      string preifx = string.Empty;
      if (data.IsReferencedGeometry) preifx = "Referenced ";
      return FormatCurve(data.Value, preifx, crvname);
    }

    /// <summary>
    /// Formats a <see cref="Curve"/> object into a textual form.
    /// </summary>
    /// <param name="data">Curve to format.</param>
    /// <param name="CrvPrefix">Prefix string.</param>
    /// <param name="CrvName">
    /// The term that will be used to describe the curve.
    /// The 'Curve' term is used by default.
    /// </param>
    /// <returns></returns>
    public static string FormatCurve(Curve data, string CrvPrefix = "", string CrvName = "Curve")
    {
      // The shape tests run in a fixed order and the first match wins: arc (closed arcs print as
      // "Circular"), ellipse, linear, polyline, and last a general description.
      if (data == null) return string.Format("Null {0}", CrvName);
      if (!data.IsValid) return string.Format("Invalid {0}", CrvName);

      if (data.IsArc())
      {
        if (data.IsClosed)
        {
          return string.Format("{0}Circular {1}", CrvPrefix, CrvName);
        }
        else
        {
          return string.Format("{0}Arc-like {1}", CrvPrefix, CrvName);
        }
      }
      else if (data.IsEllipse())
      {
        return string.Format("{0}Elliptical {1}", CrvPrefix, CrvName);
      }
      else if (data.IsLinear())
      {
        // A linear curve that converts to a two-point polyline prints as "Line-like"; other linear
        // curves, such as a collinear polyline with more points, print as "Linear".
        Polyline pline;
        if (data.TryGetPolyline(out pline) && pline.Count == 2)
          return string.Format("{0}Line-like {1}", CrvPrefix, CrvName);
        else
          return string.Format("{0}Linear {1}", CrvPrefix, CrvName);
      }
      else if (data.IsPolyline())
      {
        return string.Format("{0}Polyline {1}", CrvPrefix, CrvName);
      }
      else
      {
        // Periodic overrides closed because it is assigned second, and planarity is tested with a
        // 0.001 tolerance. For example, a referenced closed planar curve gives "Referenced Closed
        // Planar Curve".
        string sClosed = string.Empty;
        string sPlanar = string.Empty;

        if (data.IsClosed) sClosed = "Closed ";
        if (data.IsPeriodic) sClosed = "Periodic ";
        if (data.IsPlanar(0.001)) sPlanar = "Planar ";

        return string.Format("{0}{1}{2}{3}", CrvPrefix, sClosed, sPlanar, CrvName);
      }
    }

    public static string FormatSurface(GH_Surface data)
    {
      if (data == null)
        return "Null Surface";
      else if (data.IsReferencedGeometry)
      {
        // Referenced surfaces print a fixed label without inspecting the geometry.
        return "Referenced Surface";
      }
      else
        return FormatSurface(data.Value);
    }

    public static string FormatSurface(Brep data)
    {
      if (data == null)
        return "Null Surface";
      else if (!data.IsValid)
        return "Invalid Surface";
      else if (data.Faces.Count() == 1)
      {
        // A single-face Brep is described as untrimmed when IsSurface is true and as trimmed
        // otherwise, for example "Untrimmed Surface". Breps with more faces print "PolySurface".
        string sTrimmed = string.Empty;
        string sPlanar = string.Empty;

        string sSurfaceType = string.Empty;
        if (data.IsSurface)
          sTrimmed = "Untrimmed ";
        else
          sTrimmed = "Trimmed ";

        return string.Format("{0}{1}{2}Surface", sTrimmed, sPlanar, sSurfaceType);
      }
      else
        return "PolySurface";
    }

    public static string FormatBrep(GH_Brep data)
    {
      if (data == null)
        return "Null Brep";
      else if (data.IsReferencedGeometry)
      {
        return "Referenced Brep";
      }
      else
        return FormatBrep(data.Value);
    }

    /// <summary>
    /// A single-face Brep is handed to FormatSurface. Breps with more faces are labelled closed or
    /// open according to IsSolid.
    /// </summary>
    public static string FormatBrep(Brep data)
    {
      if (data == null)
        return "Null Brep";
      else if (!data.IsValid)
        return "Invalid Brep";
      else if (data.Faces.Count() == 1)
        return FormatSurface(data);
      else if (data.IsSolid)
        return "Closed Brep";
      else
        return "Open Brep";
    }

    public static string FormatBox(GH_Box data)
    {
      if (data == null)
        return "Null Box";
      else if (data.IsReferencedGeometry)
      {
        return "Referenced Box";
      }
      else
        return FormatBox(data.Value);
    }

    public static string FormatBox(Box data)
    {
      if (!data.IsValid)
        return "Invalid Box";

      // Counts zero-size dimensions: three gives "Singular Box", any two give "Linear Box", one
      // gives "Flat Box", and none gives "Box".
      bool Xs = data.X.IsSingleton;
      bool Ys = data.Y.IsSingleton;
      bool Zs = data.Z.IsSingleton;

      if (Xs && Ys && Zs)
        return "Singular Box";
      else if (Xs && Ys)
        return "Linear Box";
      else if (Xs && Zs)
        return "Linear Box";
      else if (Ys && Zs)
        return "Linear Box";
      else if (Xs || Ys || Zs)
        return "Flat Box";
      else
        return "Box";
    }

    public static string FormatMesh(GH_Mesh data)
    {
      if (data == null) return "Null Mesh";

      // A referenced mesh gets a prefix, which the Mesh overload prints before "Mesh".
      string sPrefix = string.Empty;
      if (data.IsReferencedGeometry) sPrefix = "Referenced ";

      return FormatMesh(data.Value, sPrefix);
    }

    public static string FormatMesh(Mesh data, string sPrefix = "")
    {
      if (data == null) return "Null Mesh";
      if (!data.IsValid) return "Invalid Mesh";

      // Prints the vertex and face counts, for example "Mesh (V:8  F:6)".
      return string.Format("{0}Mesh (V:{1}  F:{2})", sPrefix, data.Vertices.Count(), data.Faces.Count());
    }

    public static string FormatMeshFace(GH_MeshFace data)
    {
      if (data == null) return "Null face";
      if (data.IsValid)
      {
        // A triangle prints three indices and a quad prints four, for example "T{0;1;2}" or
        // "Q{0;1;2;3}". An invalid face shows all four indices under "Invalid".
        if (data.Value.IsTriangle)
          return string.Format("T{{{0};{1};{2}}}", data.Value.A, data.Value.B, data.Value.C);
        else
          return string.Format("Q{{{0};{1};{2};{3}}}", data.Value.A, data.Value.B, data.Value.C, data.Value.D);
      }
      else
        return string.Format("Invalid{{{0};{1};{2};{3}}}", data.Value.A, data.Value.B, data.Value.C, data.Value.D);
    }

    /// <summary>
    /// The reference test comes before the validity test, so a referenced object is labelled
    /// "Referenced" even when it is invalid.
    /// </summary>
    public static string FormatGeometry(IGH_GeometricGoo data)
    {
      if (data == null)
        return "Null Geometry";
      else if (data.IsReferencedGeometry)
        return "Referenced " + data.TypeName;
      else if (!data.IsValid)
        return "Invalid " + data.TypeName;

      return data.TypeName;
    }
    #endregion type formatters

    /// <summary>
    /// Format a filepath for persentation. This simply keeps the filename and as many
    /// preceeding parts of the directory path as will fit.
    /// </summary>
    /// <param name="path">File path to format.</param>
    /// <param name="maxLength">Maximum number of allowable characters.</param>
    /// <returns>Formmated filepath.</returns>
    public static string FormatFilePath(string path, int maxLength)
    {
      try
      {
        // GetFullPath resolves a relative path against the current directory. Any exception in
        // this method returns the input unchanged.
        string full = System.IO.Path.GetFullPath(path);
        string name = System.IO.Path.GetFileName(full);

        // When the file name alone already fills the limit, only the file name is returned.
        if (name.Length >= maxLength)
        {
          return name;
        }
        else
        {
          List<string> parts = new List<string>(full.Split(System.IO.Path.DirectorySeparatorChar));
          // Every part except the last gets its separator back, so the part lengths add up to the
          // length of the full path.
          for (int i = 0; i <= parts.Count - 2; i++) parts[i] += System.IO.Path.DirectorySeparatorChar;

          bool bTruncated = false;
          // Removes the second part again and again, keeping the first part and the file name.
          // Once a part has been removed, two extra characters are counted for the ellipsis and
          // its separator. For example, "C:\a\bb\file.txt" with a limit of 14: 16 > 14 removes
          // "a\", then 14 + 2 = 16 > 14 removes "bb\", and with two parts left the loop stops.
          for (; ; )
          {
            if (parts.Count <= 2) break;
            int curLength = 0;
            foreach (string part in parts) curLength += part.Length;

            if (bTruncated) curLength += 2;
            if (curLength <= maxLength) break;

            parts.RemoveAt(1);
            bTruncated = true;
          }


          string result = string.Empty;
          for (int i = 0; i <= parts.Count - 1; i++)
          {
            result += parts[i];
            // The ellipsis goes right after the first part, so the example above becomes
            // "C:\…\file.txt", which is 13 characters.
            if (i == 0 && bTruncated) result = result + "…" + System.IO.Path.DirectorySeparatorChar;
          }
          return result;
        }
      }
      catch (Exception)
      {
        return path;
      }
    }
    /// <summary>
    /// Format a filepath for persentation, This simply keeps the filename and as many
    /// following parts of the directory path as will fit.
    /// </summary>
    /// <param name="path">File path to format.</param>
    /// <param name="maxWidth">Maximum pixel width.</param>
    /// <param name="font">Font for measurement of string width.</param>
    /// <returns>Formatted filepath.</returns>
    public static string FormatFilePath(string path, int maxWidth, Font font)
    {
      try
      {
        // The first separator marks where shortening starts. Each pass keeps everything up to that
        // separator, drops the next two characters and inserts one ellipsis. The net loss is one
        // character per pass, so the directory is trimmed from its front until the measured width
        // fits. For example, "C:\abc\f.txt" becomes "C:\…c\f.txt" and then "C:\…\f.txt".
        int ix = path.IndexOf(Path.DirectorySeparatorChar);

        while (GH_FontServer.StringWidth(path, font) > maxWidth)
        {
          string a = path.Substring(0, ix + 1);
          string b = path.Substring(ix + 3);
          path = string.Format("{0}…{1}", a, b);
        }
        
        return path;
      }
      catch (Exception)
      {
        // Returns path as it stood when the exception was thrown, which may already be partly
        // shortened.
        return path;
      }
    }
  }
}
