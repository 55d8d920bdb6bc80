using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using static Tests.ComponentDoc;

namespace Tests;

/// <summary>
/// The components of MathComponents.gha, loaded from bin/Components by the component server, placed
/// in a document, wired, solved, and read from their outputs.
/// </summary>
public class MathTests
{
  static Guid Proxy(string path)
  {
    var parts = path.Split('/');
    var proxies = Instances.ComponentServer.ObjectProxies
      .Where(p => p.Desc.Category == parts[0] && p.Desc.SubCategory == parts[1] && p.Desc.Name == parts[2]).ToList();
    // Where an obsolete (hidden) component shares the name, the one on the toolbar is meant.
    return (proxies.Count == 1 ? proxies[0] : proxies.Single(p => p.Exposure != GH_Exposure.hidden)).Guid;
  }

  /// <summary>
  /// Places the component "Category/Subcategory/Name" from the component server in the document of
  /// the parameters it is wired to (or a new enabled one) and feeds input i from inputs[i]: a
  /// parameter is wired in; a tree, a list (branch {0}) or a single value is held by a floating
  /// Data parameter wired in; null leaves the input as registered. Then solves the document.
  /// </summary>
  static IGH_Component Solve(string path, params object[] inputs)
  {
    var doc = inputs.OfType<IGH_Param>().Select(p => p.OnPingDocument()).FirstOrDefault(d => d != null)
      ?? new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var component = (IGH_Component)Instances.ComponentServer.EmitObject(Proxy(path));
    doc.AddObject(component, false);
    for (int i = 0; i < inputs.Length; i++)
    {
      if (inputs[i] == null) continue;
      var source = inputs[i] as IGH_Param;
      if (source == null)
      {
        var data = new Param_GenericObject();
        if (inputs[i] is GH_Structure<IGH_Goo> tree)
          data.SetPersistentData(tree);
        else
          foreach (var v in inputs[i] is Array list ? list.Cast<object>() : new[] { inputs[i] })
            data.PersistentData.Append(v == null ? null : GH_Convert.ToGoo(v), new GH_Path(0));
        source = data;
      }
      if (source.OnPingDocument() == null) doc.AddObject(source, false);
      component.Params.Input[i].AddSource(source);
    }
    doc.NewSolution(false);
    return component;
  }

  [Fact]
  public void RemapNumbersMapsAndClipsAndCentresOnASingletonSource()
  {
    var remap = Solve("Maths/Domain/Remap Numbers", new[] { 0.5, 2.0, -1.0 }, new Interval(0, 1), new Interval(10, 20));
    Assert.Equal(new object[] { 15.0, 30.0, 0.0 }, Out(remap, 0));
    Assert.Equal(new object[] { 15.0, 20.0, 10.0 }, Out(remap, 1));

    // A zero-length source domain would divide by zero: every value goes to the target's middle.
    var singleton = Solve("Maths/Domain/Remap Numbers", new[] { 0.5, 2.0 }, new Interval(3, 3), new Interval(10, 20));
    Assert.Equal(new object[] { 15.0, 15.0 }, Out(singleton, 0));
    Assert.Empty(Out(singleton, 1));
  }
  [Fact]
  public void MatrixIsBuiltInvertedAndTakenApartRowByRow()
  {
    var construct = Solve("Maths/Matrix/Construct Matrix", 2, 2, new[] { 4.0, 7.0, 2.0, 6.0 });
    var invert = Solve("Maths/Matrix/Invert Matrix", construct.Params.Output[0]);
    var parts = Solve("Maths/Matrix/Deconstruct Matrix", invert.Params.Output[0]);
    Assert.Equal(new object[] { true }, Out(invert, 1));
    Assert.Equal(new object[] { 2 }, Out(parts, 0));
    Assert.Equal(new[] { 0.6, -0.7, -0.2, 0.4 }, Out(parts, 2).Select(v => Math.Round((double)v, 9)));

    // Three values cannot fill 2x2 cells.
    var wrong = Solve("Maths/Matrix/Construct Matrix", 2, 2, new[] { 1.0, 2.0, 3.0 });
    Assert.Empty(Out(wrong, 0));
    Assert.Contains("Amount of Matrix values must equal rows*columns", wrong.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
  }

  [Fact]
  public void OperatorsDivideRefuseZeroAndAddColoursWithinRange()
  {
    var divide = Solve("Maths/Operators/Division", new object[] { 7, 6.0, 1.5 }, new object[] { 2, 0.0, 0.5 });
    Assert.Equal(new object[] { 3.5, 3.0 }, Out(divide, 0));
    Assert.Contains("Division by zero", divide.RuntimeMessages(GH_RuntimeMessageLevel.Error));

    // Channel sums above 255 stay at 255.
    var add = Solve("Maths/Operators/Addition", Color.FromArgb(255, 200, 100, 0), Color.FromArgb(255, 100, 100, 0));
    Assert.Equal(Color.FromArgb(255, 255, 200, 0).ToArgb(), ((Color)Out(add, 0).Single()).ToArgb());

    // True counts as 1 with a complex number too.
    var product = (Complex)Out(Solve("Maths/Operators/Multiplication", true, new Complex(1, 2)), 0).Single();
    Assert.Equal((1.0, 2.0), (product.Real, product.Imaginary));
  }

  [Fact]
  public void SquareRootTakesNumbersNegativesAndTextButNotWords()
  {
    var root = Solve("Maths/Polynomials/Square Root", (object)new object[] { 16.0, -4.0, "9", "abc" });
    var results = Out(root, 0);
    Assert.Equal(3, results.Length);
    Assert.Equal(4.0, results[0]);
    var imaginary = (Complex)results[1];
    Assert.Equal(0.0, imaginary.Real, 9);
    Assert.Equal(2.0, imaginary.Imaginary, 9);
    Assert.Equal(3.0, Convert.ToDouble(results[2]));
    Assert.NotEmpty(root.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  [Fact]
  public void ExpressionAndEvaluateParseTheirTextPerItemAndRejectBadNames()
  {
    var expression = Solve("Maths/Script/Expression", new[] { 1, 2, 3 }, 10);
    Assert.Equal(new object[] { "1, 10", "2, 10", "3, 10" }, Out(expression, 0));
    ((dynamic)expression).Expression = "x*y+1";
    expression.ExpireSolution(false);
    expression.OnPingDocument().NewSolution(false);
    Assert.Equal(new[] { 11.0, 21.0, 31.0 }, Out(expression, 0).Select(Convert.ToDouble));

    var evaluate = Solve("Maths/Script/Evaluate", "x^2 + y", new[] { 2.0, 3.0 }, 1.0);
    Assert.Equal(new[] { 5.0, 10.0 }, Out(evaluate, 0).Select(Convert.ToDouble));

    // A variable name that starts with a digit cannot be used in an expression.
    evaluate.Params.Input[2].NickName = "1y";
    evaluate.ExpireSolution(false);
    evaluate.OnPingDocument().NewSolution(false);
    Assert.Empty(Out(evaluate, 0));
    Assert.Contains(evaluate.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains("invalid name"));
  }

  [Fact]
  public void EvaluateFunctionsAndOperatorsGiveTheirDocumentedResults()
  {
    // Int keeps the integer portion, Atan2(x, y) is the angle of the point (x, y), SubString stops
    // at the end of the text, and an int squared past int.MaxValue is exact.
    var evaluate = Solve("Maths/Script/Evaluate", new[] { "Int(x)", "Atan2(y, 0)", "SubString(\"abc\", y, 5)", "50000²" }, 2.7, 1);
    Assert.Equal(new object[] { 2, 0.0, "bc", 2500000000.0 }, Out(evaluate, 0));

    // Pull gives the point's coordinates in the plane, the inverse of push.
    var plane = new Plane(new Point3d(10, 0, 0), Vector3d.YAxis, -Vector3d.XAxis);
    evaluate = Solve("Maths/Script/Evaluate", new[] { "x↓y", "(x↓y)↑y" }, new Point3d(11, 2, 3), plane);
    Assert.Equal(new[] { new Point3d(2, -1, 3), new Point3d(11, 2, 3) }, Out(evaluate, 0).Select(p => ((Point3d)p)));
  }

  [Fact]
  public void RenamingAnEvaluateVariableSolvesItAgain()
  {
    var evaluate = Solve("Maths/Script/Evaluate", "a+1", 5);
    Assert.Empty(Out(evaluate, 0));
    // The new name is typed into the variable's menu box and accepted with Return.
    var menu = new ToolStripDropDown();
    evaluate.Params.Input[1].AppendMenuItems(menu);
    var box = menu.Items.OfType<ToolStripTextBox>().First();
    box.Text = "a";
    typeof(ToolStripControlHost).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
    Assert.Equal(new[] { 6.0 }, Out(evaluate, 0).Select(Convert.ToDouble));
  }

  static string EditorAnswer;

  static MathTests()
  {
    // The expression editor, once loaded, takes the answer the running test gives and presses OK.
    Eto.Style.Add<GH_ExpressionEditor>(null, editor => editor.Load += (s, e) =>
    {
      if (EditorAnswer == null) return;
      editor.Expression = EditorAnswer;
      editor.DefaultButton.PerformClick();
    });
  }

  [Fact]
  public void ExpressionEditorResultBecomesTheExpression()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var expression = Solve("Maths/Script/Expression", new[] { 2, 3 }, 4);
    // Evaluate's expression input is left unwired: its text is edited in place.
    var evaluate = Solve("Maths/Script/Evaluate", null, new[] { 2, 3 }, 4);
    Assert.Empty(Out(evaluate, 0));
    try
    {
      EditorAnswer = "x*y";
      ((dynamic)expression).ShowExpressionEditor();
      EditorAnswer = "x+y";
      ((dynamic)evaluate.Params.Input[0]).DisplayExpressionEditor();
    }
    finally
    {
      EditorAnswer = null;
    }
    Assert.Equal(new[] { 8.0, 12.0 }, Out(expression, 0).Select(Convert.ToDouble));
    Assert.True(expression.OnPingDocument().UndoServer.UndoCount > 0);
    Assert.Equal(new[] { 6.0, 7.0 }, Out(evaluate, 0).Select(Convert.ToDouble));
  }

  [Fact]
  public void ArcSineSnapsRoundingJustPastOne()
  {
    var asin = Solve("Maths/Trig/ArcSine", new[] { 0.5, 1.0004 });
    Assert.Equal(new[] { Math.Round(Math.PI / 6, 12), Math.Round(Math.PI / 2, 12) }, Out(asin, 0).Select(v => Math.Round((double)v, 12)));
  }

  [Fact]
  public void BlurNumbersAveragesNeighboursAndRefusesNegativeIterations()
  {
    var blur = Solve("Maths/Util/Blur Numbers", new[] { 0.0, 8.0, 2.0, 10.0 });
    Assert.Equal(new object[] { 0.0, 4.5, 5.5, 10.0 }, Out(blur, 0));

    var negative = Solve("Maths/Util/Blur Numbers", new[] { 0.0, 8.0, 2.0, 10.0 }, null, -1);
    Assert.Equal(new object[] { 0.0, 8.0, 2.0, 10.0 }, Out(negative, 0));
    Assert.Contains("Iterations must be a positive integer", negative.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  [Fact]
  public void ClockAndCalendarCombineAndDatesAreChecked()
  {
    var clock = (IGH_Param)Instances.ComponentServer.EmitObject(Proxy("Params/Input/Clock"));
    var calendar = (IGH_Param)Instances.ComponentServer.EmitObject(Proxy("Params/Input/Calendar"));
    // The clock keeps only the time of day, the calendar only the date.
    ((dynamic)clock).LocalTime = new DateTime(1, 1, 2, 10, 30, 15);
    ((dynamic)calendar).LocalDate = new DateTime(2024, 2, 29, 18, 0, 0);
    var combine = Solve("Maths/Time/Combine Date & Time", calendar, clock);
    Assert.Equal(new object[] { new DateTime(2024, 2, 29, 10, 30, 15) }, Out(combine, 0));

    // A time and a date cannot be interpolated.
    var interpolate = Solve("Maths/Time/Interpolate Date", clock, calendar, 0.5);
    Assert.Empty(Out(interpolate, 0));
    Assert.NotEmpty(interpolate.RuntimeMessages(GH_RuntimeMessageLevel.Error));

    var dates = Solve("Maths/Time/Construct Date", 2023, new[] { 1, 2 }, new[] { 31, 29 }, 8, 0, 0);
    Assert.Equal(new object[] { new DateTime(2023, 1, 31, 8, 0, 0) }, Out(dates, 0));
    Assert.Contains("2023 is not a leap year.", dates.RuntimeMessages(GH_RuntimeMessageLevel.Error));

    // A negative time is refused and gives no time.
    Assert.Empty(Out(Solve("Maths/Time/Construct Time", -1, 0, 0), 0));
  }

  [Fact]
  public void SortListSortsValuesAlongAndWarnsOnUnequalLengths()
  {
    var sort = Solve("Sets/List/Sort List", new[] { 3.0, 1.0, 2.0 }, new[] { "c", "a", "b" });
    Assert.Equal(new object[] { 1.0, 2.0, 3.0 }, Out(sort, 0));
    Assert.Equal(new object[] { "a", "b", "c" }, Out(sort, 1));

    var unequal = Solve("Sets/List/Sort List", new[] { 3.0, 1.0, 2.0 }, new[] { "c", "a" });
    Assert.Equal(new object[] { 1.0, 2.0, 3.0 }, Out(unequal, 0));
    Assert.Empty(Out(unequal, 1));
    Assert.NotEmpty(unequal.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
  }

  [Fact]
  public void SequencesRangeSeriesFibonacciAndSeededRandom()
  {
    Assert.Equal(new object[] { 0.0, 2.0, 4.0, 6.0, 8.0, 10.0 }, Out(Solve("Sets/Sequence/Range", new Interval(0, 10), 5), 0));
    Assert.Equal(new object[] { 1.0, 4.0, 7.0, 10.0 }, Out(Solve("Sets/Sequence/Series", 1.0, 3.0, 4), 0));
    Assert.Equal(new object[] { 0.0, 1.0, 1.0, 2.0 }, Out(Solve("Sets/Sequence/Fibonacci", 0.0, 1.0, 4), 0));

    // A reversed range is made increasing; the same seed gives the same numbers.
    var random = Out(Solve("Sets/Sequence/Random", new Interval(5, 1), 3, 7, true), 0).Cast<double>().ToArray();
    Assert.Equal(3, random.Length);
    Assert.All(random, v => Assert.True(v >= 1 && v <= 5 && v == Math.Round(v)));
    Assert.Equal(random, Out(Solve("Sets/Sequence/Random", new Interval(1, 5), 3, 7, true), 0).Cast<double>());

    var negative = Solve("Sets/Sequence/Series", 1.0, 1.0, -1);
    Assert.Empty(Out(negative, 0));
    Assert.Contains("Series with negative count ignored.", negative.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
  }

  [Fact]
  public void ItemIndexFindsEqualNumbersAndText()
  {
    Assert.Equal(new object[] { 1 }, Out(Solve("Sets/List/Item Index", new[] { 10.0, 20.0, 30.0 }, 20.0), 0));
    Assert.Equal(new object[] { 2 }, Out(Solve("Sets/List/Item Index", new[] { "a", "b", "c" }, "c"), 0));
  }

  [Fact]
  public void FindSimilarMemberMeasuresVectorsAgainstEachMember()
  {
    var similar = Solve("Sets/Sets/Find similar member", new Vector3d(0, 0, 9), new[] { new Vector3d(1, 0, 0), new Vector3d(0, 0, 10), new Vector3d(0, 5, 0) });
    Assert.Equal(new object[] { new Vector3d(0, 0, 10) }, Out(similar, 0));
    Assert.Equal(new object[] { 1 }, Out(similar, 1));
  }

  [Fact]
  public void CreateSetKeepsFirstOccurrencesAndMapsNullsToMinusOne()
  {
    var set = Solve("Sets/Sets/Create Set", (object)new object[] { 3, 1, 3, null, 2, 1 });
    Assert.Equal(new object[] { 3, 1, 2 }, Out(set, 0));
    Assert.Equal(new object[] { 0, 1, 0, -1, 2, 1 }, Out(set, 1));
  }

  [Fact]
  public void SetMajorityCountsRepeatsWithinOneSetOnceAndReplaceMembersSkipsNulls()
  {
    // 5 only in B and 4 only in C, each twice; 3 is in B and C.
    var majority = Solve("Sets/Sets/Set Majority", new[] { 1, 2 }, new[] { 5, 5, 3 }, new[] { 3, 4, 4 });
    Assert.Equal(new object[] { 3 }, Out(majority, 0));
    var replace = Solve("Sets/Sets/Replace Members", new object[] { 1, null, 2 }, 2, 7);
    Assert.Equal(new object[] { 1, 7 }, Out(replace, 0));
  }

  [Fact]
  public void ObsoleteSplitAndDuplicateDataPassWholeLists()
  {
    Assert.Equal(new object[] { 1, 2, 3 }, Out(Solve("Sets/Sequence/Split [OBSOLETE]", new[] { 1, 2, 3 }, true), 1));
    Assert.Equal(new object[] { 1, 2, 1, 2 }, Out(Solve("Sets/Sequence/Duplicate data [OBSOLETE]", new[] { 1, 2 }, 2), 0));
  }

  [Fact]
  public void FormatKeepsEachInputOnItsOwnPlaceholder()
  {
    // Data 0 left empty: Data 1 still fills {1}.
    var format = Solve("Sets/Text/Format", "[{0}|{1}]", null, null, "b");
    Assert.Equal(new object[] { "[|b]" }, Out(format, 0));
  }

  [Fact]
  public void RecursiveReplaceStopsWhenTheReplacementHoldsTheFragment()
  {
    var replace = Solve("Sets/Text/Replace Text", new[] { "aaab", "a-b" }, new[] { "ab", "a" }, new[] { "b", "aa" });
    ((dynamic)replace).RecursiveReplace = true;
    replace.ExpireSolution(false);
    replace.OnPingDocument().NewSolution(false);
    // "aa" brings back every "a" it replaces, so one pass runs.
    Assert.Equal(new object[] { "b", "aa-b" }, Out(replace, 0));
  }

  [Fact]
  public void MatchTextIgnoringCaseKeepsRegexEscapeClasses()
  {
    var match = Solve("Sets/Text/Match Text", new[] { "Abc 123", "abc" }, null, @"^\w+\s\d+$", false);
    Assert.Equal(new object[] { true, false }, Out(match, 0));
  }

  [Fact]
  public void VariableExpressionEvaluatesTheExpressionAnUndoReadsBack()
  {
    var expression = Solve("Maths/Script/Variable Expression", 3.0, 4.0);
    ((dynamic)expression).Expression = "a+b";
    expression.ExpireSolution(false);
    expression.OnPingDocument().NewSolution(false);
    expression.RecordUndoEvent("Expression");
    ((dynamic)expression).Expression = "a*b";
    expression.ExpireSolution(false);
    expression.OnPingDocument().NewSolution(false);
    Assert.Equal(new[] { 12.0 }, Out(expression, 0).Select(Convert.ToDouble));

    Assert.True(expression.OnPingDocument().Undo());
    Assert.Equal(new[] { 7.0 }, Out(expression, 0).Select(Convert.ToDouble));
  }

  [Fact]
  public void TextFragmentCopiesAndRejectsAStartPastTheEnd()
  {
    var fragment = Solve("Sets/Text/Text Fragment", "grasshopper", new[] { 5, 0, 20 }, 3);
    Assert.Equal(new object[] { "hop", "gra" }, Out(fragment, 0));
    Assert.Contains("Start index too high", fragment.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  [Fact]
  public void RelativeItemPairsEachItemWithTheNextAndRejectsABadMask()
  {
    var tree = new GH_Structure<IGH_Goo>();
    foreach (var i in new[] { 1, 2, 3 }) tree.Append(new GH_Integer(i), new GH_Path(0));
    foreach (var i in new[] { 10, 20, 30 }) tree.Append(new GH_Integer(i), new GH_Path(1));

    var relative = Solve("Sets/Tree/Relative Item", tree, "{0}[1]");
    Assert.Equal(new[] { "{0}", "{1}" }, relative.Params.Output[0].VolatileData.Paths.Select(p => p.ToString()));
    Assert.Equal(new object[] { 1, 2, 10, 20 }, Out(relative, 0));
    Assert.Equal(new object[] { 2, 3, 20, 30 }, Out(relative, 1));

    var bad = Solve("Sets/Tree/Relative Item", tree, "{x}");
    Assert.Empty(Out(bad, 0));
    Assert.Contains("Offset mask is not valid", bad.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  [Fact]
  public void ColourHslWrapsHueAndSplitsIntoChannels()
  {
    var hsl = Solve("Display/Colour/Colour HSL", null, new[] { 0.0, 1.0 / 3.0, 1.5 });
    var split = Solve("Display/Colour/Split ARGB", hsl.Params.Output[0]);
    Assert.Equal(new object[] { 1.0, 0.0, 0.0 }, Out(split, 1));
    Assert.Equal(new object[] { 0.0, 1.0, 1.0 }, Out(split, 2));
    Assert.Equal(new object[] { 0.0, 0.0, 1.0 }, Out(split, 3));
  }
}
