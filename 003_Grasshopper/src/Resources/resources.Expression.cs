/*
 * Loads PNG icons embedded under the Grasshopper.Images.Expression prefix and returns them as
 * System.Drawing (GDI+) bitmaps. Each public property passes a fixed file name to the private
 * Resource helper. Resource builds the full manifest name, opens the stream from the assembly that
 * holds this class, and constructs a new Bitmap from it. Nothing is cached, so every property read
 * decodes the image again and returns a distinct object, and the getters can be read in any order.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Resources {
  /// <summary>
  /// Provides access to the icon images kept in he Grasshopper.Images.Expression namespace
  /// </summary>
  internal static class Res_Expression {
    /// <summary>
    /// Provides the single path from a file name to an image. All getters below depend on it, so
    /// the namespace prefix lives only in the format string that follows.
    /// </summary>
    private static Bitmap Resource(string name) {
      // Dots separate namespace segments in manifest names, so "Operator_Power.png" becomes
      // "Grasshopper.Images.Expression.Operator_Power.png", and the match is case-sensitive.
      name = string.Format("Grasshopper.Images.Expression.{0}", name);
      // Using the defining type's assembly keeps the lookup independent of which assembly calls
      // the property. When no resource matches, GetManifestResourceStream returns null, and
      // System.Drawing.Bitmap rejects a null stream with an ArgumentException.
      var stream = typeof(Res_Expression).Assembly.GetManifestResourceStream(name);
      // A GDI+ bitmap may read from its source stream for as long as it lives, so the stream is
      // left open here and stays with the returned bitmap.
      return new Bitmap(stream);
    }

    /// <summary>
    /// Every getter in this class is the same one-liner and differs only in the literal file name.
    /// Each access returns a new Bitmap, so a caller that keeps one for repeated painting avoids
    /// decoding it again.
    /// </summary>
    public static Bitmap Constant_E {
      get {
        return Resource("Constant_E.png");
      }
    }

    public static Bitmap Constant_OneOverFour {
      get {
        return Resource("Constant_OneOverFour.png");
      }
    }

    public static Bitmap Constant_OneOverThree {
      get {
        return Resource("Constant_OneOverThree.png");
      }
    }

    public static Bitmap Constant_OneOverTwo {
      get {
        return Resource("Constant_OneOverTwo.png");
      }
    }

    public static Bitmap Constant_Phi {
      get {
        return Resource("Constant_Phi.png");
      }
    }

    public static Bitmap Constant_Pi {
      get {
        return Resource("Constant_Pi.png");
      }
    }

    /// <summary>
    /// The lower-case f in Constant_ThreeOverfour matches the embedded file name. Because resource
    /// lookup is case-sensitive, changing the case of this literal without renaming the resource
    /// makes the getter fail at run time.
    /// </summary>
    public static Bitmap Constant_ThreeOverfour {
      get {
        return Resource("Constant_ThreeOverfour.png");
      }
    }

    public static Bitmap Constant_UnitXVector {
      get {
        return Resource("Constant_UnitXVector.png");
      }
    }

    public static Bitmap Constant_UnitYVector {
      get {
        return Resource("Constant_UnitYVector.png");
      }
    }

    public static Bitmap Constant_UnitZVector {
      get {
        return Resource("Constant_UnitZVector.png");
      }
    }

    /// <summary>
    /// The Function_ getters use the same scheme as the Constant_ ones, and only the file name
    /// changes.
    /// </summary>
    public static Bitmap Function_ArithmeticMean {
      get {
        return Resource("Function_ArithmeticMean.png");
      }
    }

    public static Bitmap Function_Conditional {
      get {
        return Resource("Function_Conditional.png");
      }
    }

    public static Bitmap Function_GeometricMean {
      get {
        return Resource("Function_GeometricMean.png");
      }
    }

    public static Bitmap Function_HarmonicMean {
      get {
        return Resource("Function_HarmonicMean.png");
      }
    }

    public static Bitmap Function_List {
      get {
        return Resource("Function_List.png");
      }
    }

    public static Bitmap Function_NAryProduct {
      get {
        return Resource("Function_NAryProduct.png");
      }
    }

    public static Bitmap Function_NArySummation {
      get {
        return Resource("Function_NArySummation.png");
      }
    }

    /// <summary>
    /// The Operator_ getters form the largest group. Adding an operator icon means embedding a PNG
    /// whose manifest name starts with the prefix above and adding a getter whose literal matches
    /// that name exactly.
    /// </summary>
    public static Bitmap Operator_Addition {
      get {
        return Resource("Operator_Addition.png");
      }
    }

    public static Bitmap Operator_Concatenation {
      get {
        return Resource("Operator_Concatenation.png");
      }
    }

    public static Bitmap Operator_CrossProduct {
      get {
        return Resource("Operator_CrossProduct.png");
      }
    }

    public static Bitmap Operator_Cube {
      get {
        return Resource("Operator_Cube.png");
      }
    }

    public static Bitmap Operator_DegreeSymbol {
      get {
        return Resource("Operator_DegreeSymbol.png");
      }
    }

    public static Bitmap Operator_Distance {
      get {
        return Resource("Operator_Distance.png");
      }
    }

    public static Bitmap Operator_Division {
      get {
        return Resource("Operator_Division.png");
      }
    }

    public static Bitmap Operator_DotProduct {
      get {
        return Resource("Operator_DotProduct.png");
      }
    }

    public static Bitmap Operator_Equality {
      get {
        return Resource("Operator_Equality.png");
      }
    }

    public static Bitmap Operator_Factorial {
      get {
        return Resource("Operator_Factorial.png");
      }
    }

    public static Bitmap Operator_ImaginaryComponent {
      get {
        return Resource("Operator_ImaginaryComponent.png");
      }
    }

    public static Bitmap Operator_ImaginaryCreate {
      get {
        return Resource("Operator_ImaginaryCreate.png");
      }
    }

    public static Bitmap Operator_Inequality {
      get {
        return Resource("Operator_Inequality.png");
      }
    }

    public static Bitmap Operator_IntegerDivision {
      get {
        return Resource("Operator_IntegerDivision.png");
      }
    }

    public static Bitmap Operator_LargerThan {
      get {
        return Resource("Operator_LargerThan.png");
      }
    }

    public static Bitmap Operator_LargerThanOrEqual {
      get {
        return Resource("Operator_LargerThanOrEqual.png");
      }
    }

    public static Bitmap Operator_Multiplication {
      get {
        return Resource("Operator_Multiplication.png");
      }
    }

    public static Bitmap Operator_NearEquality {
      get {
        return Resource("Operator_NearEquality.png");
      }
    }

    public static Bitmap Operator_OComponent {
      get {
        return Resource("Operator_OComponent.png");
      }
    }

    public static Bitmap Operator_Power {
      get {
        return Resource("Operator_Power.png");
      }
    }

    public static Bitmap Operator_Precedence {
      get {
        return Resource("Operator_Precedence.png");
      }
    }

    public static Bitmap Operator_RealComponent {
      get {
        return Resource("Operator_RealComponent.png");
      }
    }

    public static Bitmap Operator_SmallerThan {
      get {
        return Resource("Operator_SmallerThan.png");
      }
    }

    public static Bitmap Operator_SmallerThanOrEqual {
      get {
        return Resource("Operator_SmallerThanOrEqual.png");
      }
    }

    public static Bitmap Operator_Square {
      get {
        return Resource("Operator_Square.png");
      }
    }

    public static Bitmap Operator_Subtraction {
      get {
        return Resource("Operator_Subtraction.png");
      }
    }

    public static Bitmap Operator_Unitize {
      get {
        return Resource("Operator_Unitize.png");
      }
    }

    public static Bitmap Operator_VectorAngle {
      get {
        return Resource("Operator_VectorAngle.png");
      }
    }

    public static Bitmap Operator_VectorCreate {
      get {
        return Resource("Operator_VectorCreate.png");
      }
    }

    public static Bitmap Operator_XComponent {
      get {
        return Resource("Operator_XComponent.png");
      }
    }

    public static Bitmap Operator_YComponent {
      get {
        return Resource("Operator_YComponent.png");
      }
    }

    public static Bitmap Operator_ZComponent {
      get {
        return Resource("Operator_ZComponent.png");
      }
    }

    /// <summary>
    /// The fontfamily_ names are all lower case. The literals keep that case so that the composed
    /// manifest name, for example "Grasshopper.Images.Expression.fontfamily_comic.png", finds the
    /// resource.
    /// </summary>
    public static Bitmap fontfamily_comic {
      get {
        return Resource("fontfamily_comic.png");
      }
    }

    public static Bitmap fontfamily_courier {
      get {
        return Resource("fontfamily_courier.png");
      }
    }

    public static Bitmap fontfamily_mssansserif {
      get {
        return Resource("fontfamily_mssansserif.png");
      }
    }

    public static Bitmap fontfamily_timesnewroman {
      get {
        return Resource("fontfamily_timesnewroman.png");
      }
    }

    /// <summary>
    /// fontfamily_trebuchet closes the list. Like the rest, it builds a fresh bitmap on each read
    /// through Resource.
    /// </summary>
    public static Bitmap fontfamily_trebuchet {
      get {
        return Resource("fontfamily_trebuchet.png");
      }
    }
  }
}
