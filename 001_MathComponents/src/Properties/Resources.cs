using System.Drawing;

namespace MathComponents.Properties
{
  /// <summary>
  /// Static class used to access the component icons within the assembly's resources.
  /// </summary>
  static class Resources
  {
    private static Bitmap Resource(string name)
    {
      // Icons are embedded under the MathComponents.Images prefix; a new Bitmap is made on every read.
      name = string.Format("MathComponents.Images.{0}", name);
      System.IO.Stream str = typeof(Resources).Assembly.GetManifestResourceStream(name);
      return new Bitmap(str);
    }

    public static Bitmap AHSV_24x24 { get { return Resource("AHSV_24x24.png"); } }
    public static Bitmap Absolute_24x24 { get { return Resource("Absolute_24x24.png"); } }
    public static Bitmap Addition_24x24 { get { return Resource("Addition_24x24.png"); } }
    public static Bitmap ArcCosine_24x24 { get { return Resource("ArcCosine_24x24.png"); } }
    public static Bitmap ArcSine_24x24 { get { return Resource("ArcSine_24x24.png"); } }
    public static Bitmap ArcTangent_24x24 { get { return Resource("ArcTangent_24x24.png"); } }
    public static Bitmap BlurNumbers_24x24 { get { return Resource("BlurNumbers_24x24.png"); } }
    public static Bitmap BooleanSplit_24x24 { get { return Resource("BooleanSplit_24x24.png"); } }
    public static Bitmap BoxPlot_24x24 { get { return Resource("BoxPlot_24x24.png"); } }
    public static Bitmap CMYK_24x24 { get { return Resource("CMYK_24x24.png"); } }
    public static Bitmap Calendar_24x24 { get { return Resource("Calendar_24x24.png"); } }
    public static Bitmap CarthesianProduct_24x24 { get { return Resource("CarthesianProduct_24x24.png"); } }
    public static Bitmap CieLAB_24x24 { get { return Resource("CieLAB_24x24.png"); } }
    public static Bitmap CieLCH_24x24 { get { return Resource("CieLCH_24x24.png"); } }
    public static Bitmap Clock_24x24 { get { return Resource("Clock_24x24.png"); } }
    public static Bitmap CoSecant_24x24 { get { return Resource("CoSecant_24x24.png"); } }
    public static Bitmap CoTangent_24x24 { get { return Resource("CoTangent_24x24.png"); } }
    public static Bitmap CombineDateTime_24x24 { get { return Resource("CombineDateTime_24x24.png"); } }
    public static Bitmap Compose2DIntervalNumeric_24x24 { get { return Resource("Compose2DIntervalNumeric_24x24.png"); } }
    public static Bitmap Compose2DInterval_24x24 { get { return Resource("Compose2DInterval_24x24.png"); } }
    public static Bitmap ComposeDateCalendar_24x24 { get { return Resource("ComposeDateCalendar_24x24.png"); } }
    public static Bitmap ComposeDate_24x24 { get { return Resource("ComposeDate_24x24.png"); } }
    public static Bitmap ComposeInterval_24x24 { get { return Resource("ComposeInterval_24x24.png"); } }
    public static Bitmap ComposeTime_24x24 { get { return Resource("ComposeTime_24x24.png"); } }
    public static Bitmap ConsecutiveIntervals_24x24 { get { return Resource("ConsecutiveIntervals_24x24.png"); } }
    public static Bitmap CoordinateBounds_24x24 { get { return Resource("CoordinateBounds_24x24.png"); } }
    public static Bitmap Cosine_24x24 { get { return Resource("Cosine_24x24.png"); } }
    public static Bitmap CreateMatrix_24x24 { get { return Resource("CreateMatrix_24x24.png"); } }
    public static Bitmap CreateSet_24x24 { get { return Resource("CreateSet_24x24.png"); } }
    public static Bitmap CreateTimeSmooth_24x24 { get { return Resource("CreateTimeSmooth_24x24.png"); } }
    public static Bitmap CubeRoot_24x24 { get { return Resource("CubeRoot_24x24.png"); } }
    public static Bitmap Cube_24x24 { get { return Resource("Cube_24x24.png"); } }
    public static Bitmap CullIndex_24x24 { get { return Resource("CullIndex_24x24.png"); } }
    public static Bitmap CullNth_24x24 { get { return Resource("CullNth_24x24.png"); } }
    public static Bitmap CullPattern_24x24 { get { return Resource("CullPattern_24x24.png"); } }
    public static Bitmap DataTreeBranch_24x24 { get { return Resource("DataTreeBranch_24x24.png"); } }
    public static Bitmap DataTreeItem_24x24 { get { return Resource("DataTreeItem_24x24.png"); } }
    public static Bitmap DataTreeStatistics_24x24 { get { return Resource("DataTreeStatistics_24x24.png"); } }
    public static Bitmap DateRange_24x24 { get { return Resource("DateRange_24x24.png"); } }
    public static Bitmap Decompose2DIntervalNumeric_24x24 { get { return Resource("Decompose2DIntervalNumeric_24x24.png"); } }
    public static Bitmap Decompose2DInterval_24x24 { get { return Resource("Decompose2DInterval_24x24.png"); } }
    public static Bitmap DecomposeDate_24x24 { get { return Resource("DecomposeDate_24x24.png"); } }
    public static Bitmap DecomposeInterval_24x24 { get { return Resource("DecomposeInterval_24x24.png"); } }
    public static Bitmap DecomposeMatrix_24x24 { get { return Resource("DecomposeMatrix_24x24.png"); } }
    public static Bitmap DegreesToRadians_24x24 { get { return Resource("DegreesToRadians_24x24.png"); } }
    public static Bitmap DisjointSets_24x24 { get { return Resource("DisjointSets_24x24.png"); } }
    public static Bitmap Divide2DInterval_24x24 { get { return Resource("Divide2DInterval_24x24.png"); } }
    public static Bitmap DivideInterval_24x24 { get { return Resource("DivideInterval_24x24.png"); } }
    public static Bitmap Division_24x24 { get { return Resource("Division_24x24.png"); } }
    public static Bitmap DomainIncludes_24x24 { get { return Resource("DomainIncludes_24x24.png"); } }
    public static Bitmap Duplicate_24x24 { get { return Resource("Duplicate_24x24.png"); } }
    public static Bitmap Duplicate_Safe_24x24 { get { return Resource("Duplicate_Safe_24x24.png"); } }
    public static Bitmap Entwine_24x24 { get { return Resource("Entwine_24x24.png"); } }
    public static Bitmap Epsilon_24x24 { get { return Resource("Epsilon_24x24.png"); } }
    public static Bitmap EvaluateExpression_24x24 { get { return Resource("EvaluateExpression_24x24.png"); } }
    public static Bitmap Expression_24x24 { get { return Resource("Expression_24x24.png"); } }
    public static Bitmap Extremes_24x24 { get { return Resource("Extremes_24x24.png"); } }
    public static Bitmap Factorial_24x24 { get { return Resource("Factorial_24x24.png"); } }
    public static Bitmap Fibonacci_24x24 { get { return Resource("Fibonacci_24x24.png"); } }
    public static Bitmap FindInterval_24x24 { get { return Resource("FindInterval_24x24.png"); } }
    public static Bitmap FindKeyValue_24x24 { get { return Resource("FindKeyValue_24x24.png"); } }
    public static Bitmap FindNearestMember_24x24 { get { return Resource("FindNearestMember_24x24.png"); } }
    public static Bitmap FormatString_24x24 { get { return Resource("FormatString_24x24.png"); } }
    public static Bitmap InsertItem_24x24 { get { return Resource("InsertItem_24x24.png"); } }
    public static Bitmap IntegerDivision_24x24 { get { return Resource("IntegerDivision_24x24.png"); } }
    public static Bitmap InterpolateColours_24x24 { get { return Resource("InterpolateColours_24x24.png"); } }
    public static Bitmap InterpolateData_24x24 { get { return Resource("InterpolateData_24x24.png"); } }
    public static Bitmap InterpolateTime_24x24 { get { return Resource("InterpolateTime_24x24.png"); } }
    public static Bitmap InvertMatrix_24x24 { get { return Resource("InvertMatrix_24x24.png"); } }
    public static Bitmap IsNull_24x24 { get { return Resource("IsNull_24x24.png"); } }
    public static Bitmap ItemIndex_24x24 { get { return Resource("ItemIndex_24x24.png"); } }
    public static Bitmap ItemReplace_24x24 { get { return Resource("ItemReplace_24x24.png"); } }
    public static Bitmap JoinStrings_24x24 { get { return Resource("JoinStrings_24x24.png"); } }
    public static Bitmap LehvensteinDistance_24x24 { get { return Resource("LehvensteinDistance_24x24.png"); } }
    public static Bitmap ListIndex_24x24 { get { return Resource("ListIndex_24x24.png"); } }
    public static Bitmap ListLength_24x24 { get { return Resource("ListLength_24x24.png"); } }
    public static Bitmap LogarithmNBase_24x24 { get { return Resource("LogarithmNBase_24x24.png"); } }
    public static Bitmap Logarithm_24x24 { get { return Resource("Logarithm_24x24.png"); } }
    public static Bitmap LongestList_24x24 { get { return Resource("LongestList_24x24.png"); } }
    public static Bitmap MassAddition_24x24 { get { return Resource("MassAddition_24x24.png"); } }
    public static Bitmap MassMultiplication_24x24 { get { return Resource("MassMultiplication_24x24.png"); } }
    public static Bitmap MatchString_24x24 { get { return Resource("MatchString_24x24.png"); } }
    public static Bitmap MatrixSwapColumns_24x24 { get { return Resource("MatrixSwapColumns_24x24.png"); } }
    public static Bitmap MatrixSwapRows_24x24 { get { return Resource("MatrixSwapRows_24x24.png"); } }
    public static Bitmap Maximum_24x24 { get { return Resource("Maximum_24x24.png"); } }
    public static Bitmap MemberIndex_24x24 { get { return Resource("MemberIndex_24x24.png"); } }
    public static Bitmap MergeValid_24x24 { get { return Resource("MergeValid_24x24.png"); } }
    public static Bitmap Merge_24x24 { get { return Resource("Merge_24x24.png"); } }
    public static Bitmap Minimum_24x24 { get { return Resource("Minimum_24x24.png"); } }
    public static Bitmap Modulus_24x24 { get { return Resource("Modulus_24x24.png"); } }
    public static Bitmap Multiplication_24x24 { get { return Resource("Multiplication_24x24.png"); } }
    public static Bitmap NaturalLogarithm_24x24 { get { return Resource("NaturalLogarithm_24x24.png"); } }
    public static Bitmap Negative_24x24 { get { return Resource("Negative_24x24.png"); } }
    public static Bitmap NumericBounds_24x24 { get { return Resource("NumericBounds_24x24.png"); } }
    public static Bitmap OneOverX_24x24 { get { return Resource("OneOverX_24x24.png"); } }
    public static Bitmap PartitionList_24x24 { get { return Resource("PartitionList_24x24.png"); } }
    public static Bitmap PathCompose_24x24 { get { return Resource("PathCompose_24x24.png"); } }
    public static Bitmap PathDecompose_24x24 { get { return Resource("PathDecompose_24x24.png"); } }
    public static Bitmap PhiConstant_24x24 { get { return Resource("PhiConstant_24x24.png"); } }
    public static Bitmap PiConstant_24x24 { get { return Resource("PiConstant_24x24.png"); } }
    public static Bitmap PickNChoose_24x24 { get { return Resource("PickNChoose_24x24.png"); } }
    public static Bitmap PowerOfTen_24x24 { get { return Resource("PowerOfTen_24x24.png"); } }
    public static Bitmap Power_24x24 { get { return Resource("Power_24x24.png"); } }
    public static Bitmap RadiansToDegrees_24x24 { get { return Resource("RadiansToDegrees_24x24.png"); } }
    public static Bitmap RandomReduce_24x24 { get { return Resource("RandomReduce_24x24.png"); } }
    public static Bitmap Random_24x24 { get { return Resource("Random_24x24.png"); } }
    public static Bitmap Random_Safe__24x24 { get { return Resource("Random_Safe__24x24.png"); } }
    public static Bitmap Range_24x24 { get { return Resource("Range_24x24.png"); } }
    public static Bitmap RelativeDifference_24x24 { get { return Resource("RelativeDifference_24x24.png"); } }
    public static Bitmap RelativeItem2_24x24 { get { return Resource("RelativeItem2_24x24.png"); } }
    public static Bitmap RelativeItem_24x24 { get { return Resource("RelativeItem_24x24.png"); } }
    public static Bitmap RemapNumbers_24x24 { get { return Resource("RemapNumbers_24x24.png"); } }
    public static Bitmap RemoveConsecutive_24x24 { get { return Resource("RemoveConsecutive_24x24.png"); } }
    public static Bitmap Repeat_24x24 { get { return Resource("Repeat_24x24.png"); } }
    public static Bitmap ReplaceMember_24x24 { get { return Resource("ReplaceMember_24x24.png"); } }
    public static Bitmap ReplaceNulls_24x24 { get { return Resource("ReplaceNulls_24x24.png"); } }
    public static Bitmap ReplaceString_24x24 { get { return Resource("ReplaceString_24x24.png"); } }
    public static Bitmap Secant_24x24 { get { return Resource("Secant_24x24.png"); } }
    public static Bitmap Sequence_24x24 { get { return Resource("Sequence_24x24.png"); } }
    public static Bitmap Series_24x24 { get { return Resource("Series_24x24.png"); } }
    public static Bitmap SetDifference_24x24 { get { return Resource("SetDifference_24x24.png"); } }
    public static Bitmap SetIntersection_24x24 { get { return Resource("SetIntersection_24x24.png"); } }
    public static Bitmap SetMajority_24x24 { get { return Resource("SetMajority_24x24.png"); } }
    public static Bitmap SetUnion_24x24 { get { return Resource("SetUnion_24x24.png"); } }
    public static Bitmap ShortestList_24x24 { get { return Resource("ShortestList_24x24.png"); } }
    public static Bitmap SiftPattern_24x24 { get { return Resource("SiftPattern_24x24.png"); } }
    public static Bitmap Sinc_24x24 { get { return Resource("Sinc_24x24.png"); } }
    public static Bitmap Sine_24x24 { get { return Resource("Sine_24x24.png"); } }
    public static Bitmap SortString_24x24 { get { return Resource("SortString_24x24.png"); } }
    public static Bitmap Sort_24x24 { get { return Resource("Sort_24x24.png"); } }
    public static Bitmap SplitAHSV_24x24 { get { return Resource("SplitAHSV_24x24.png"); } }
    public static Bitmap SplitARGB_24x24 { get { return Resource("SplitARGB_24x24.png"); } }
    public static Bitmap SquareRoot_24x24 { get { return Resource("SquareRoot_24x24.png"); } }
    public static Bitmap Square_24x24 { get { return Resource("Square_24x24.png"); } }
    public static Bitmap Stack_24x24 { get { return Resource("Stack_24x24.png"); } }
    public static Bitmap StringCasing_24x24 { get { return Resource("StringCasing_24x24.png"); } }
    public static Bitmap StringConcatenation_24x24 { get { return Resource("StringConcatenation_24x24.png"); } }
    public static Bitmap StringLength_24x24 { get { return Resource("StringLength_24x24.png"); } }
    public static Bitmap StringSplit_24x24 { get { return Resource("StringSplit_24x24.png"); } }
    public static Bitmap StringToChars_24x24 { get { return Resource("StringToChars_24x24.png"); } }
    public static Bitmap StringTrim_24x24 { get { return Resource("StringTrim_24x24.png"); } }
    public static Bitmap SubSet_24x24 { get { return Resource("SubSet_24x24.png"); } }
    public static Bitmap SubString_24x24 { get { return Resource("SubString_24x24.png"); } }
    public static Bitmap Subtraction_24x24 { get { return Resource("Subtraction_24x24.png"); } }
    public static Bitmap SymmetricDifference_24x24 { get { return Resource("SymmetricDifference_24x24.png"); } }
    public static Bitmap Tangent_24x24 { get { return Resource("Tangent_24x24.png"); } }
    public static Bitmap TransposeMatrix_24x24 { get { return Resource("TransposeMatrix_24x24.png"); } }
    public static Bitmap TwoPower_24x24 { get { return Resource("TwoPower_24x24.png"); } }
    public static Bitmap Weave_24x24 { get { return Resource("Weave_24x24.png"); } }
    public static Bitmap XYZColor_24x24 { get { return Resource("XYZColor_24x24.png"); } }
    public static Bitmap eConstant_24x24 { get { return Resource("eConstant_24x24.png"); } }
    public static Bitmap ePower_24x24 { get { return Resource("ePower_24x24.png"); } }
  }
}
