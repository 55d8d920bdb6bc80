using System;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// This class provides some very common and useful helpers which make scripting components a lot easier to get started with.
  /// </summary>
  public static class GH_ScriptComponentUtilities
  {
    /// <summary>
    /// Reflects a C# object by using reflection and emitting useful text tree.
    /// </summary>
    /// <param name="obj">Object to reflect.</param>
    /// <returns>A string containing useful information about the object's type.</returns>
    public static string ReflectType_CS(object obj)
    {
      // Shares the VB implementation, so the text uses VB-style names rather than C# syntax.
      return ReflectType_VB(obj);
    }

    /// <summary>
    /// Searches for methods that match a certain name and emitts its definition.
    /// </summary>
    /// <param name="obj">Object to reflect.</param>
    /// <param name="method_name">Name of the method you are looking for.</param>
    /// <returns>A string containing useful information about the object's type.</returns>
    public static string ReflectType_CS(object obj, string method_name)
    {
      return ReflectType_VB(obj, method_name);
    }

    /// <summary>
    /// Reflects a .NET object by using reflection and emitting useful text tree.
    /// </summary>
    /// <param name="obj">Object to reflect.</param>
    /// <returns>A string containing useful information about the object's type.</returns>
    public static string ReflectType_VB(object obj)
    {
      if (obj == null)
        return "null-object";

      StringBuilder sb = new StringBuilder();
      sb.Append(obj.GetType().Name + "{" + Environment.NewLine);
      // GetMethods without binding flags returns only public methods, both instance and static.
      // This includes inherited methods and property accessors such as get_Name.
      MethodInfo[] mis = obj.GetType().GetMethods();

      if (mis == null)
      {
        sb.Append("  this type exports no methods…");
      }
      else
      {
        sb.Append("  methods: ");
        var entries = new List<string>(mis.Length);
        foreach (MethodInfo mi in mis)
        {
          if (mi.IsPrivate) continue;
          var entry = String.Format("  '{0}'", mi.Name);
          // Overloads share a name, so each name is listed only once, in the order it was first
          // seen.
          if (!entries.Contains(entry))
            entries.Add(entry);
        }

        sb.Append(string.Join(", " + Environment.NewLine, entries.ToArray()));
      }

      sb.Append(Environment.NewLine + "}");
      return sb.ToString();
    }

    /// <summary>
    /// Searches for methods that match a certain name and emitts its definition.
    /// </summary>
    /// <param name="obj">Object to reflect.</param>
    /// <param name="method_name">Name of the method you are looking for.</param>
    /// <returns>A string containing useful information about the object's type.</returns>
    public static string ReflectType_VB(object obj, string method_name)
    {
      if (obj == null)
        return "null-object";

      // An empty or null name yields an empty string instead of an empty brace block.
      if (string.IsNullOrEmpty(method_name))
        return string.Empty;

      StringComparison comp = StringComparison.OrdinalIgnoreCase;
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("{0}.{1} {{", obj.GetType().Name, method_name);
      sb.Append(Environment.NewLine);
      MethodInfo[] mis = obj.GetType().GetMethods();

      if (mis == null)
      {
        sb.Append("  this type exports no methods…");
      }
      else
      {
        var entries = new List<string>(mis.Length);
        foreach (MethodInfo mi in mis)
        {
          if (mi.IsPrivate) continue;
          // The match ignores case, and every overload with that name gets its own signature line.
          if (!mi.Name.Equals(method_name, comp)) continue;

          string entry = String.Format("  {0}(", mi.Name);
          ParameterInfo[] pis = mi.GetParameters();
          if (pis != null)
          {
            var entry_args = new List<string>();
            foreach (ParameterInfo pi in pis)
            {
              string optl = Grasshopper.Utility.TernaryIf(pi.IsOptional, "Optional ", string.Empty);
              // Only parameters marked out are shown as ByRef; every other parameter is shown as
              // ByVal.
              string outp = Grasshopper.Utility.TernaryIf(pi.IsOut, "ByRef ", "ByVal ");
              entry_args.Add(String.Format("{0}{1}{2} As {3}", optl, outp, pi.Name, pi.ParameterType.Name));
            }
            entry += string.Join(", ", entry_args.ToArray());
          }
          entry += String.Format(") As {0}", mi.ReturnType.Name);
          entries.Add(entry);
        }
        sb.Append(string.Join(", " + Environment.NewLine, entries.ToArray()));
      }

      sb.Append(Environment.NewLine + "}");
      return sb.ToString();
    }

    /// <summary>
    /// Finds all namespaces that are used within a .NET Assembly.
    /// This method will look at all visible classes and all namespaces.
    /// </summary>
    /// <param name="asm">Assembly to search.</param>
    /// <returns>List of namepsaces.</returns>
    public static List<string> FindAllNameSpaces(Assembly asm)
    {
      if (asm == null) throw new ArgumentNullException("asm");

      // Only types visible outside the assembly are returned. Namespaces keep the order in which
      // each was first seen, with no duplicates.
      Type[] ts = asm.GetExportedTypes();
      var nms = new List<string>();
      if (ts != null)
      {
        foreach (Type t in ts)
        {
          if (!t.IsVisible) continue;
          if (!t.IsEnum && !t.IsClass && !t.IsInterface && !t.IsValueType) continue;

          string nm = t.Namespace;
          if (nm == null) continue;
          // Types in the global namespace report a null namespace and are skipped, as are empty
          // names.
          if (nm.Length == 0) continue;

          if (nms.Contains(nm)) continue;
          nms.Add(nm);
        }
      }

      return nms;
    }

    /// <summary>
    /// Finds all top-level namespaces that are used within a .NET Assembly.
    /// Sample: top-level of "System.Windows.Forms" is "System".
    /// This method will look at all visible classes and all namespaces.
    /// </summary>
    /// <param name="asm">Assembly to search.</param>
    /// <returns>List of namepsaces.</returns>
    public static List<string> FindTopLevelNameSpaces(Assembly asm)
    {
      if (asm == null) throw new ArgumentNullException("asm");

      Type[] ts = asm.GetExportedTypes();
      var nms = new List<string>();
      if (ts != null)
      {
        foreach (Type t in ts)
        {
          if (!t.IsVisible) continue;
          if (!t.IsEnum && !t.IsClass && !t.IsInterface && !t.IsValueType) continue;

          string nm = t.Namespace;
          if (nm == null) continue;
          // Only the first segment is kept, so "System.Windows.Forms" contributes "System".
          if (nm.Contains("."))
            nm = nm.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries)[0];

          if (nms.Contains(nm)) continue;
          nms.Add(nm);
        }
      }

      return nms;
    }
  }
}
