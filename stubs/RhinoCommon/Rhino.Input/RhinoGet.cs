// Plain stand-in of the host's API (RhinoCommon), written from its callers: the one-call prompts, and the command
// line they read: the words left on the line that started the command first, then one typed line
// of standard input per answer (an empty line is Enter, the end of input cancels).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Rhino.Commands;
using Rhino.Geometry;

namespace Rhino.Input
{
  public static class RhinoGet
  {
    static Queue<string> g_answers = new Queue<string>();
    static int g_in_get;

    /// <summary>Splits a command line into words; double quotes keep spaces inside one word.</summary>
    internal static List<string> SplitWords(string line)
    {
      var words = new List<string>();
      if (line == null) return words;
      var word = new StringBuilder();
      bool quoted = false, any = false;
      foreach (char c in line)
      {
        if (c == '"') { quoted = !quoted; any = true; continue; }
        if (char.IsWhiteSpace(c) && !quoted)
        {
          if (any) words.Add(word.ToString());
          word.Clear(); any = false;
          continue;
        }
        word.Append(c); any = true;
      }
      if (any) words.Add(word.ToString());
      return words;
    }
    /// <summary>Makes these words the answers to come; returns the answers that were left.</summary>
    internal static IEnumerable<string> SwapAnswers(IEnumerable<string> words)
    {
      var left = g_answers;
      g_answers = new Queue<string>(words);
      return left;
    }

    /// <summary>The next answer: a word left on the command line, else a typed line; null at the end of input.</summary>
    internal static string ReadAnswer(string prompt)
    {
      if (g_answers.Count > 0)
      {
        var word = g_answers.Dequeue();
        return string.Equals(word, "_Enter", StringComparison.OrdinalIgnoreCase) ? "" : word;
      }
      Console.Write((string.IsNullOrEmpty(prompt) ? "" : prompt) + ": ");
      Console.Out.Flush();
      g_in_get++;
      try
      {
        var line = Console.ReadLine();
        // Piped input is not echoed by a terminal: the answer is written after its prompt.
        if (line != null && Console.IsInputRedirected) Console.WriteLine(line);
        return line?.Trim();
      }
      finally { g_in_get--; }
    }

    internal static bool TryParseNumber(string text, out double value)
    {
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
    internal static bool TryParsePoint(string text, out Point3d point)
    {
      point = Point3d.Unset;
      var parts = text.Split(',');
      if (parts.Length < 2 || parts.Length > 3) return false;
      var v = new double[3];
      for (int i = 0; i < parts.Length; i++)
        if (!TryParseNumber(parts[i].Trim(), out v[i])) return false;
      point = new Point3d(v[0], v[1], v[2]);
      return true;
    }

    /// <summary>True while a prompt waits for its answer.</summary>
    public static bool InGet(RhinoDoc doc) { return g_in_get > 0; }

    public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
    {
      var gs = new Rhino.Input.Custom.GetString();
      gs.SetCommandPrompt(prompt);
      if (!string.IsNullOrEmpty(outputString)) gs.SetDefaultString(outputString);
      gs.AcceptNothing(acceptNothing);
      var res = gs.Get();
      if (res == GetResult.String) { outputString = gs.StringResult(); return Result.Success; }
      return res == GetResult.Nothing ? Result.Nothing : Result.Cancel;
    }

    public static Result GetNumber(string prompt, bool acceptNothing, ref double outputNumber)
    {
      var gn = new Rhino.Input.Custom.GetNumber();
      gn.SetCommandPrompt(prompt);
      if (RhinoMath.IsValidDouble(outputNumber)) gn.SetDefaultNumber(outputNumber);
      gn.AcceptNothing(acceptNothing);
      var res = gn.Get();
      if (res == GetResult.Number) { outputNumber = gn.Number(); return Result.Success; }
      return res == GetResult.Nothing ? Result.Nothing : Result.Cancel;
    }

    public static Result GetInteger(string prompt, bool acceptNothing, ref int outputNumber)
    {
      var gi = new Rhino.Input.Custom.GetInteger();
      gi.SetCommandPrompt(prompt);
      gi.SetDefaultInteger(outputNumber);
      gi.AcceptNothing(acceptNothing);
      var res = gi.Get();
      if (res == GetResult.Number) { outputNumber = gi.Number(); return Result.Success; }
      return res == GetResult.Nothing ? Result.Nothing : Result.Cancel;
    }

    public static Result GetPoint(string prompt, bool acceptNothing, out Point3d point)
    {
      point = Point3d.Unset;
      var gp = new Rhino.Input.Custom.GetPoint();
      gp.SetCommandPrompt(prompt);
      gp.AcceptNothing(acceptNothing);
      var res = gp.Get();
      if (res == GetResult.Point) { point = gp.Point(); return Result.Success; }
      return res == GetResult.Nothing ? Result.Nothing : Result.Cancel;
    }

    public static Result GetOneObject(string prompt, bool acceptNothing, Rhino.DocObjects.ObjectType filter, out Rhino.DocObjects.ObjRef rhObject)
    {
      rhObject = null;
      var go = new Rhino.Input.Custom.GetObject();
      go.SetCommandPrompt(prompt);
      go.AcceptNothing(acceptNothing);
      go.GeometryFilter = filter;
      var res = go.Get();
      if (res == GetResult.Object) { rhObject = go.Object(0); return Result.Success; }
      return res == GetResult.Nothing ? Result.Nothing : Result.Cancel;
    }

    public static Result GetMultipleObjects(string prompt, bool acceptNothing, Rhino.DocObjects.ObjectType filter, out Rhino.DocObjects.ObjRef[] rhObjects)
    {
      rhObjects = null;
      var go = new Rhino.Input.Custom.GetObject();
      go.SetCommandPrompt(prompt);
      go.AcceptNothing(acceptNothing);
      go.GeometryFilter = filter;
      var res = go.GetMultiple(1, 0);
      if (res == GetResult.Object) { rhObjects = go.Objects(); return Result.Success; }
      return res == GetResult.Nothing ? Result.Nothing : Result.Cancel;
    }

    static Result Points(out Point3d[] points, params string[] prompts)
    {
      points = new Point3d[prompts.Length];
      for (int i = 0; i < prompts.Length; i++)
      {
        var rc = GetPoint(prompts[i], false, out points[i]);
        if (rc != Result.Success) return rc;
      }
      return Result.Success;
    }

    public static Result GetLine(out Line line)
    {
      line = Line.Unset;
      var rc = Points(out var p, "Start of line", "End of line");
      if (rc == Result.Success) line = new Line(p[0], p[1]);
      return rc;
    }

    /// <summary>An arc through three typed points: start, a point on it, end.</summary>
    public static Result GetArc(out Arc arc)
    {
      arc = Arc.Unset;
      var rc = Points(out var p, "Start of arc", "Point on arc", "End of arc");
      if (rc == Result.Success) arc = new Arc(p[0], p[1], p[2]);
      return rc;
    }

    /// <summary>A circle in the world XY plane from a typed center and radius.</summary>
    public static Result GetCircle(out Circle circle)
    {
      circle = Circle.Unset;
      var rc = GetPoint("Center of circle", false, out var center);
      if (rc != Result.Success) return rc;
      double radius = RhinoMath.UnsetValue;
      rc = GetNumber("Radius", false, ref radius);
      if (rc == Result.Success) circle = new Circle(new Plane(center, Vector3d.ZAxis), radius);
      return rc;
    }

    /// <summary>The four corners of a world-aligned rectangle from two typed opposite corners.</summary>
    public static Result GetRectangle(out Point3d[] corners)
    {
      corners = null;
      var rc = Points(out var p, "First corner of rectangle", "Other corner of rectangle");
      if (rc != Result.Success) return rc;
      corners = new[] { p[0], new Point3d(p[1].X, p[0].Y, p[0].Z), new Point3d(p[1].X, p[1].Y, p[0].Z), new Point3d(p[0].X, p[1].Y, p[0].Z) };
      return rc;
    }

    /// <summary>The eight corners of a world-aligned box from two typed opposite corners.</summary>
    public static Result GetBox(out Box box)
    {
      box = Box.Unset;
      var rc = Points(out var p, "First corner of box", "Opposite corner of box");
      if (rc == Result.Success) box = new Box(new BoundingBox(p[0], p[1]));
      return rc;
    }
  }
}
