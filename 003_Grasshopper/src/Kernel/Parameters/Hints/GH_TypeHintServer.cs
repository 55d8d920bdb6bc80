using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Parameters.Hints
{  
  /// <summary>
  /// Type hint server.
  /// </summary>
  public sealed class GH_TypeHintServer
  {
    /// <summary>
    /// Private constructor: the server is never instantiated, and all lookups go through its static
    /// methods.
    /// </summary>
    private GH_TypeHintServer() { }

    /// <summary>
    /// Finds a hint based on its unique Identifier.
    /// This method is used to de-serialize hints.
    /// </summary>
    /// <param name="hint_id">Identifier to lookup.</param>
    /// <returns>Type hint that with given Identifier or null if no such hint exists.</returns>
    public static IGH_TypeHint FindHintByID(Guid hint_id)
    {
      // The registered hint types are read again on every call, so hints installed after startup
      // are still found. Nothing is cached, which means each lookup builds a fresh instance of
      // every registered type until it reaches a match.
      IList<Type> hintTypes = Instances.ComponentServer.TypeHints;
      // A null list counts as "no hint found" and is not an error, so deserialization gets null
      // back instead of an exception.
      if (hintTypes == null) { return null; }

      // Hints are checked in registration order and the first one whose ID matches wins. If two
      // installed hints declare the same ID, the one registered later can never be found.
      foreach (Type T in hintTypes) 
      {
        try
        {
          // CreateInstance needs a public parameterless constructor. A type without one throws,
          // the catch below swallows it, and that type is skipped.
          object possibleHint = Activator.CreateInstance(T);
          if (possibleHint == null) { continue; }

          // A registered type that does not implement IGH_TypeHint throws InvalidCastException
          // here. The same catch absorbs it, so one bad entry does not stop the search.
          IGH_TypeHint hint = (IGH_TypeHint)possibleHint;
          // The match is by value on the Guid, so the hint returned is a new instance and not a
          // shared one. Callers can hold on to it or change it without affecting other lookups.
          if (hint.HintID.Equals(hint_id)) { return hint; }
        }
        catch (Exception) //If a bad hint object has been installed, this call might throw an exception.
        {
          //DO nothing, the hint is ignored.
        }
      }

      // No such hint exists.
      return null;
    }

    /// <summary>
    /// Finds a hint based on its unique name. Case sensitive searches are attempted first, 
    /// followed by insensitive searches. This method is used to find one of the internal 
    /// type hints based on their unique name.
    /// </summary>
    /// <param name="hint_name">Name to lookup.</param>
    /// <returns>Type hint that with given name or null if no such hint exists.</returns>
    public static IGH_TypeHint FindHintByName(string hint_name)
    {
      // The two passes are ordered so that an exact-case match always beats a case-insensitive
      // one. "Double" and "double" are separate hints (VB and C# style). Searching
      // case-insensitively first would return whichever of the two is registered earlier.
      IGH_TypeHint hint = null;

      hint = FindHintByName(hint_name, StringComparison.Ordinal);
      if (hint != null) { return hint; }

      // The insensitive pass only runs when no exact match exists. For example, "DOUBLE" then
      // resolves to the first registered of "Double" or "double", depending on list order.
      hint = FindHintByName(hint_name, StringComparison.OrdinalIgnoreCase);
      if (hint != null) { return hint; }

      return null;
    }

    /// <summary>
    /// This overload performs one pass over all registered hints using the given comparison. It is
    /// shared by both passes of the public overload, so each name lookup may instantiate every hint
    /// type twice.
    /// </summary>
    private static IGH_TypeHint FindHintByName(string hint_name, StringComparison comp)
    {
      IList<Type> hintTypes = Instances.ComponentServer.TypeHints;
      if (hintTypes == null) { return null; }

      foreach (Type T in hintTypes) 
      {
        try
        {
          object possibleHint = Activator.CreateInstance(T);
          if (possibleHint == null) { continue; }

          IGH_TypeHint hint = (IGH_TypeHint)possibleHint;
          // The separator hint's TypeName is null, so calling Equals on it throws
          // NullReferenceException. The catch skips that entry, which means the separator can
          // never be found by name. A null hint_name passed in simply matches nothing.
          if (hint.TypeName.Equals(hint_name, comp)) { return hint; }
        }
        catch (Exception)
        {
          // Might happen.
        }
      }

      // No such hint exists.
      return null;
    }
  }

  /// <summary>
  /// Separator hint
  /// </summary>
  public class GH_HintSeparator : IGH_TypeHint
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_HintSeparator"/> class.
    /// </summary>
    public GH_HintSeparator() {}

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      // The separator refuses every input and leaves target null, so any caller relying on Cast
      // succeeding must not use it.
      target = null;
      return false;
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID { get { return new Guid(); } }

    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName { get { return null; } }
  } // end class GH_HintSeparator

  /// <summary>
  /// Null hint is like a 'Clear-All' option.
  /// This hint removes any preset values contained in a parameter.
  /// </summary>
  public class GH_NullHint : IGH_TypeHint
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_NullHint"/> class.
    /// </summary>
    public GH_NullHint() {}

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      // Every input is accepted and passed through unchanged, including null. This hint therefore
      // never fails a conversion.
      target = data;
      return true;
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      // These IDs are what FindHintByID matches when hints are deserialized. Changing one means
      // saved references to this hint no longer resolve.
      get { return new Guid("{6A184B65-BAA3-42d1-A548-3915B401DE53}"); }
    }

    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "System.Object"; }
    }
  } // end class GH_NullHint

  /// <summary>
  /// Boolean hint for VB.NET style (True/False) booleans.
  /// </summary>
  public class GH_BooleanHint_VB : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string  TypeName
    {
      // Exact-case name lookups tell this "Boolean" apart from the C# hint's "bool". This hint and
      // GH_BooleanHint_CS share the same conversion and differ only in name and ID.
      get { return "Boolean"; }
    }
    
    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid     HintID
    {
      get { return new Guid("{3CDA2745-22AC-4244-9B04-97A5255FA60F}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      // Target is cleared first so that it is null on every failure path, and never holds a partly
      // converted value.
      target = null;

      bool bVal = false;
      // GH_Conversion.Both lets the converter use both primary and secondary conversions, not just
      // an exact type match. For example, a numeric or text input may still yield a boolean.
      if (!GH_Convert.ToBoolean(data, ref bVal, GH_Conversion.Both)) { return false; }

      // The value is boxed into an object only after the conversion has succeeded. The default
      // false is never handed out as a result.
      target = bVal;
      return true;
    }
  } // end GH_BooleanHint_VB

  /// <summary>
  /// Integer hint for VB.NET style (Integer) integers (and System.Int32 counterparts).
  /// </summary>
  public class GH_IntegerHint_VB : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Integer"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{EFE48AE7-2987-421b-A33A-1F7BE1C3F050}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      int iVal = 0;
      // A failed conversion returns false and leaves target null, never 0. This lets callers tell
      // "could not convert" apart from a real zero.
      if (!GH_Convert.ToInt32(data, ref iVal, GH_Conversion.Both)) { return false; }

      target = iVal;
      return true;
    }
  } // end GH_IntegerHint_VB

  /// <summary>
  /// Double hint for VB style (Double) doubles (and System.Double counterparts).
  /// </summary>
  public class GH_DoubleHint_VB : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Double"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{8E991E99-5FB8-41e1-928D-1BBA8FB9F7D7}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      double dVal = 0.0;
      // The same Both-mode conversion as the C# double hint. Only the name "Double" and the ID
      // differ, so exact-case lookup picks between them.
      if (!GH_Convert.ToDouble(data, ref dVal, GH_Conversion.Both)) { return false; }

      target = dVal;
      return true;
    }
  } // end GH_DoubleHint_VB

  /// <summary>
  /// String hint for VB style (String) strings (and System.String counterparts).
  /// </summary>
  public class GH_StringHint_VB : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "String"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{ABF1FD1B-DBE5-4be6-9832-D8DC105E207F}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      string sVal = null;
      // On success the converted string is returned as is; whether it can be null depends on
      // GH_Convert.ToString.
      if (!GH_Convert.ToString(data, ref sVal, GH_Conversion.Both)) { return false; }

      target = sVal;
      return true;
    }
  } // end GH_StringHint_VB


  /// <summary>
  /// Boolean hint for C# style (true/false) booleans.
  /// </summary>
  public class GH_BooleanHint_CS : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "bool"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{D60527F5-B5AF-4ef6-8970-5F96FE412559}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      bool bVal = false;
      if (!GH_Convert.ToBoolean(data, ref bVal, GH_Conversion.Both)) { return false; }

      target = bVal;
      return true;
    }
  } // end GH_BooleanHint_CS

  /// <summary>
  /// Integer hint for C# style (int) integers (and System.Int32 counterparts).
  /// </summary>
  public class GH_IntegerHint_CS : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "int"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{48D01794-D3D8-4aef-990E-127168822244}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      int iVal = 0;
      // Identical conversion to GH_IntegerHint_VB. The separate class exists only so the C# name
      // "int" and its own ID can be looked up.
      if (!GH_Convert.ToInt32(data, ref iVal, GH_Conversion.Both)) { return false; }

      target = iVal;
      return true;
    }
  } // end GH_IntegerHint_CS

  /// <summary>
  /// Double hint for C# style (double) doubles (and System.Double counterparts).
  /// </summary>
  public class GH_DoubleHint_CS : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "double"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{19FF81A2-DC4F-4035-8DE9-26224C561321}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      double dVal = 0.0;
      if (!GH_Convert.ToDouble(data, ref dVal, GH_Conversion.Both)) { return false; }

      target = dVal;
      return true;
    }
  } // end GH_DoubleHint_CS

  /// <summary>
  /// String hint for C# style (string) strings (and System.String counterparts).
  /// </summary>
  public class GH_StringHint_CS : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "string"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{9E93878A-F9C5-4f0a-8A70-584BF09F24BB}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      string sVal = null;
      if (!GH_Convert.ToString(data, ref sVal, GH_Conversion.Both)) { return false; }

      target = sVal;
      return true;
    }
  } // end GH_StringHint_CS

  /// <summary>
  /// Instantiates a <see cref="DateTime"/> object from a given source. 
  /// </summary>
  public class GH_DateTimeHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "DateTime"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{09BCF900-FE83-4efa-8D32-33D89F7A3E66}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      // The default DateTime is only a holder for the ref argument. It is never returned, because
      // target stays null unless the conversion succeeds.
      DateTime dt = new DateTime();
      if (GH_Convert.ToDate(data, ref dt, GH_Conversion.Both))
      {
        target = dt;
        return true;
      }
      return false;
    }
  } // end GH_DateTimeHint

  /// <summary>
  /// Instantiates a <see cref="Color"/> object from a given source.
  /// </summary>
  public class GH_ColorHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Color"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{24B1D1A3-AB79-498c-9E44-C5B14607C4D3}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      // Color is a struct, so target receives a boxed copy. Changes to the returned value do not
      // reach the source data.
      Color col = new Color();
      if (GH_Convert.ToColor(data, ref col, GH_Conversion.Both))
      {
        target = col;
        return true;
      }
      return false;
    }
  } // end GH_ColorHint 

  /// <summary>
  /// Instantiates a <see cref="Guid"/> object from a given source.
  /// </summary>
  public class GH_GuidHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Guid"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{5325B8E1-51D7-4d36-837A-D98394626C35}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      Guid guid = new Guid();
      // On failure target stays null and not Guid.Empty, so callers do not mistake a failed
      // conversion for an empty identifier.
      if (GH_Convert.ToGUID(data, ref guid, GH_Conversion.Both))
      {
        target = guid;
        return true;
      }

      return false;
    }
  } // end GH_GuidHint

  /// <summary>
  /// Instantiates a <see cref="Types.Complex"/> object from a given source.
  /// </summary>
  public class GH_ComplexHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Complex"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{309690DF-6229-4774-91BB-B1C9C0BFA54D}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      Types.Complex z = new Types.Complex();
      if (GH_Convert.ToComplex(data, ref z, GH_Conversion.Both))
      {
        target = z;
        return true;
      }

      return false;
    }
  } // end GH_ComplexHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Point3d"/> object from a given source.
  /// </summary>
  public class GH_Point3dHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Point3d"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{E1937B56-B1DA-4c12-8BD8-E34EE81746EF}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Point3d pt = new Point3d();
      // The standard converter is tried first. The goo fallback below runs only when it fails.
      if (GH_Convert.ToPoint3d(data, ref pt, GH_Conversion.Both))
      {
        target = pt;
        return true;
      }
      else
      {
        // Fallback for wrapped values the standard converter rejects: the goo is asked to unwrap
        // itself. Here the CastTo return value is ignored, so the type check on _result alone
        // decides success.
        IGH_Goo goo = data as IGH_Goo;
        if (goo != null)
        {
          object _result;
          goo.CastTo(out _result);
          if (_result is Point3d)
          {
            Point3d gpt = (Point3d)_result;
            // A point the goo hands back is accepted only if it is valid. This way an unset or
            // non-finite point is rejected rather than passed on.
            if (gpt.IsValid)
            {
              target = gpt;
              return true;
            }
          }
        }
      }

      return false;
    }
  } // end GH_Point3dHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Vector3d"/> object from a given source.
  /// </summary>
  public class GH_Vector3dHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Vector3d"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{15A50725-E3D3-4075-9F7C-142BA5F40747}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Vector3d vec = new Vector3d();
      if (GH_Convert.ToVector3d(data, ref vec, GH_Conversion.Both))
      {
        target = vec;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          // Unlike the point hint, the CastTo result is checked as well, so a goo that reports
          // failure is rejected even if it set its out value.
          if (goo.CastTo(out so) && so is Vector3d)
          {
            Vector3d tvec = (Vector3d)so;
            // Invalid vectors from the goo fallback are rejected. Those from the primary converter
            // are accepted without this check.
            if (tvec.IsValid)
            {
              target = tvec;
              return true;
            }
          }
        }
      }

      return false;
    }
  } // end GH_Vector3dHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Plane"/> object from a given source.
  /// </summary>
  public class GH_PlaneHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Plane"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{3897522D-58E9-4d60-B38C-978DDACFEDD8}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Plane p = new Plane();
      if (GH_Convert.ToPlane(data, ref p, GH_Conversion.Both))
      {
        target = p;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          if (goo.CastTo(out so) && so is Plane)
          {
            Plane up = (Plane)so;
            // Only the fallback path checks IsValid, so an invalid plane can still come through
            // the primary converter unchanged.
            if (up.IsValid)
            {
              target = up;
              return true;
            }
          }
        }
      }

      return false;
    }
  } // end GH_PlaneHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Box"/> object from a given source.
  /// </summary>
  public class GH_BoxHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Box"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{F29CB021-DE79-4e63-9F04-FC8E0DF5F8B6}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Box bx = new Box();
      // Three attempts run in order: the primary box conversion only, then a conversion through
      // GH_Box with secondary rules, then the goo unwrap. Reordering them changes which source
      // wins when more than one could succeed.
      if (GH_Convert.ToBox_Primary(data, ref bx))
      {
        target = bx;
        return true;
      }

      GH_Box gh_bx = null;
      if (GH_Convert.ToGHBox(data, GH_Conversion.Both, ref gh_bx))
      {
        // The struct Value is taken out of the GH_Box wrapper, so callers always receive a Box and
        // never the wrapper.
        target = gh_bx.Value;
        return true;
      }

      if (data is IGH_Goo)
      {
        IGH_Goo goo = (IGH_Goo)data;
        object so;
        if (goo.CastTo(out so) && so is Box)
        {
          Box ubx = (Box)so;
          // Only the goo fallback filters out invalid boxes.
          if (ubx.IsValid)
          {
            target = ubx;
            return true;
          }
        }
      }

      return false;
    }
  } // end GH_BoxHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Interval"/> object from a given source. 
  /// </summary>
  public class GH_IntervalHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Interval"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{589748AA-E558-4dd9-976F-78E3AB91FC77}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Interval i = new Interval();
      // An interval taken from the primary converter is returned without an IsValid check; only
      // the fallback applies one.
      if (GH_Convert.ToInterval(data, ref i, GH_Conversion.Both))
      {
        target = i;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          if (goo.CastTo(out so) && so is Interval)
          {
            Interval ui = (Interval)so;
            if (ui.IsValid)
            {
              target = ui;
              return true;
            }
          }
        }
      }
      return false;
    }
  } // end GH_IntervalHint

  /// <summary>
  /// Instantiates a <see cref="Types.UVInterval"/> object from a given source. 
  /// </summary>
  public class GH_UVIntervalHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "UVInterval"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{74C906F3-DB02-4cea-BD58-DE375CB5AE73}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Types.UVInterval ui = new Types.UVInterval();
      // This hint has no goo fallback. If GH_Convert cannot produce a UVInterval, the cast fails.
      if (GH_Convert.ToUVInterval(data, ref ui, GH_Conversion.Both))
      {
        target = ui;
        return true;
      }
      return false;
    }
  } // end GH_UVIntervalHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Transform"/> object from a given source. 
  /// The targeted object is a <see cref="Rhino.Geometry.Transform"/> object.
  /// </summary>
  public class GH_TransformHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Transform"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{C4B38E4C-21FF-415f-A0D1-406D282428DD}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      // This hint does not use GH_Convert at all and accepts only two exact shapes. Any other
      // input, null included, fails.
      if (data == null) { return false; }
      if (data is Types.GH_Transform)
      {
        // The wrapped value is unpacked so that callers always get the Rhino Transform struct
        // itself.
        target = ((Types.GH_Transform)data).Value;
        return true;
      }
      if (data is Transform)
      {
        target = (Transform)data;
        return true;
      }
      return false;
    }
  } // end GH_TransformHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Line"/> object from a given source. 
  /// </summary>
  public class GH_LineHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Line"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{F802A8CD-E699-4a94-97EA-83B5406271DE}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Line l = new Line();
      // The primary converter result is returned without an IsValid check; only the goo path below
      // filters invalid lines.
      if (GH_Convert.ToLine(data, ref l, GH_Conversion.Both))
      {
        target = l;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          if (goo.CastTo(out so) && so is Line)
          {
            Line ull = (Line)so;
            if (ull.IsValid)
            {
              target = ull;
              return true;
            }
          }
        }
      }
      return false;
    }
  } // end GH_LineHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Circle"/> object from a given source. 
  /// </summary>
  public class GH_CircleHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Circle"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{3C5409A1-3293-4181-A6FA-C24C37FC0C32}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Circle c = new Circle();
      // As in the other struct hints, the IsValid filter applies only to the goo fallback.
      if (GH_Convert.ToCircle(data, ref c, GH_Conversion.Both))
      {
        target = c;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          if (goo.CastTo(out so) && so is Circle)
          {
            Circle uc = (Circle)so;
            if (uc.IsValid)
            {
              target = uc;
              return true;
            }
          }
        }
      }
      return false;
    }
  } // end GH_CircleHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Arc"/> object from a given source. 
  /// </summary>
  public class GH_ArcHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Arc"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{9C80EC18-B48C-41b0-BC6E-CD93D9C916AA}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Arc a = new Arc();
      // Arcs from the primary converter are taken as is; only the unwrapped goo value must be
      // valid.
      if (GH_Convert.ToArc(data, ref a, GH_Conversion.Both))
      {
        target = a;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          if (goo.CastTo(out so) && so is Arc)
          {
            Arc ua = (Arc)so;
            if (ua.IsValid)
            {
              target = ua;
              return true;
            }
          }
        }
      }
      return false;
    }
  } // end GH_ArcHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Rectangle3d"/> object from a given source. 
  /// </summary>
  public class GH_Rectangle3dHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Rectangle3d"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{83DA014B-A550-4bf5-89FF-16E54225BD5D}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      Rectangle3d r = new Rectangle3d();
      // A rectangle from the primary converter skips the IsValid check that the fallback enforces.
      if (GH_Convert.ToRectangle3d(data, ref r, GH_Conversion.Both))
      {
        target = r;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; 
          if (goo.CastTo(out so) && so is Rectangle3d)
          {
            Rectangle3d ur = (Rectangle3d)so;
            if (ur.IsValid)
            {
              target = ur;
              return true;
            }
          }
        }
      }
      return false;
    }
  } // end GH_Rectangle3dHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Polyline"/> object from a given source. 
  /// </summary>
  public class GH_PolylineHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Polyline"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{66FA617B-E3E8-4480-9F1E-2C0688C1D21B}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
      // The null check comes before the type test and before ToCurve, so null input fails
      // immediately.
      if (data == null) { return false; }

      if (data is Polyline)
      {
        // A copy is returned so the script cannot change the caller's polyline through the target.
        target = new Polyline((Polyline)data);
        return true;
      }

      Curve crv = null;
      // Any other input is first turned into a curve. A curve that is not made of straight
      // segments then fails at TryGetPolyline.
      if (!GH_Convert.ToCurve(data, ref crv, GH_Conversion.Both)) { return false; }

      Polyline pl = null;
      // TryGetPolyline succeeds only when the curve can be represented exactly as a polyline. In
      // that case pl holds a new point list built from the curve.
      if (crv.TryGetPolyline(out pl))
      {
        target = pl;
        return true;
      }

      return false;
    }
  } // end GH_PolylineHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Curve"/> object from a given source.
  /// </summary>
  public class GH_CurveHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Curve"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{9BA89EC2-5315-435f-A621-B66C5FA2F301}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;
  
      Curve crv = null;
      // The curve from the converter is returned as given, with no duplicate made here. Compare
      // the surface hint, which duplicates.
      if (GH_Convert.ToCurve(data, ref crv, GH_Conversion.Both))
      {
        target = crv;
        return true;
      }
      else
      {
        if (data is IGH_Goo) 
        {
          IGH_Goo goo = data as IGH_Goo;
          // CastTo's return value is ignored here, so success rests only on whether the out value
          // is a Curve. A null or non-curve result fails.
          object so; goo.CastTo(out so);
          Curve ucurve = so as Curve;
          if (ucurve != null)
          {
            target = ucurve;
            return true;
          }
        }
      }

      return false;
    }
  } // end GH_CurveHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Surface"/> object from a given source.
  /// </summary>
  public class GH_SurfaceHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Surface"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{F4070A37-C822-410f-9057-100D2E22A22D}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      Surface srf = null;
      if (GH_Convert.ToSurface(data, ref srf, GH_Conversion.Both))
      {
        // A shallow duplicate is returned on both paths, so the script gets its own surface object
        // that still shares the heavy geometry data with the source.
        target = srf.DuplicateShallow();
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; goo.CastTo(out so);
          Surface usrf = so as Surface;
          if (usrf != null)
          {
            target = usrf.DuplicateShallow();
            return true;
          }
        }
      }

      return false;
    }
  } // end GH_SurfaceHint

  /// <summary>
  /// Instatiates a <see cref="Rhino.Geometry.Brep"/> object from a given source.
  /// </summary>
  public class GH_BrepHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Brep"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{2CEB0405-FDFE-403d-A4D6-8786DA45FB9D}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      // This explicit null check means null never reaches ToBrep or the goo fallback.
      if (data == null) { return false; }

      Brep brp = null;
      if (GH_Convert.ToBrep(data, ref brp, GH_Conversion.Both))
      {
        target = brp;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          // As with curves, the CastTo result is not checked; the "as Brep" test alone decides
          // success, and invalid breps are not filtered.
          object so; goo.CastTo(out so);
          Brep ubrp = so as Brep;
          if (ubrp != null)
          {
            target = ubrp;
            return true;
          }
        }
      }

      return false;
    }
  } // end GH_BrepHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.Mesh"/> object from a given source. 
  /// </summary>
  public class GH_MeshHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "Mesh"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{794A1F9D-21D5-4379-B987-9E8BBF433912}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      Mesh msh = null;
      // The mesh is returned without duplication on both paths.
      if (GH_Convert.ToMesh(data, ref msh, GH_Conversion.Both))
      {
        target = msh;
        return true;
      }
      else
      {
        if (data is IGH_Goo)
        {
          IGH_Goo goo = (IGH_Goo)data;
          object so; goo.CastTo(out so);
          Mesh umsh = so as Mesh;
          if (umsh != null)
          {
            target = umsh;
            return true;
          }
        }
      }

      return false;
    }
  } // end GH_MeshHint

  /// <summary>
  /// Instantiates a <see cref="Rhino.Geometry.GeometryBase"/> object from a given source.
  /// </summary>
  public class GH_GeometryBaseHint : IGH_TypeHint
  {
    /// <summary>
    /// Gets the full name of the type that is instantiated by this type hint when used in a conversion.
    /// </summary>
    public string TypeName
    {
      get { return "GeometryBase"; }
    }

    /// <summary>
    /// Gets a <see cref="System.Guid"/> representation of this hint source.
    /// Make sure to declare the exact same guid in every replicated implementation.
    /// </summary>
    public Guid HintID
    {
      get { return new Guid("{C37956F4-D39C-49c7-AF71-1E87F8031B26}"); }
    }

    /// <summary>
    /// Attempts to assign a new value from a given <paramref name="data"/>. If the data cannot be converted,
    /// the function will return <c>False</c>.
    /// </summary>
    /// <param name="data">Input data.</param>
    /// <param name="target">Output data.</param>
    /// <returns><c>True</c> on success, <c>False</c> on failure.</returns>
    public bool Cast(object data, out object target)
    {
      target = null;

      // The null return is the only failure signal here, because this converter takes no
      // conversion mode and no ref argument.
      GeometryBase gb = GH_Convert.ToGeometryBase(data);
      if (gb == null) { return false; }

      target = gb;
      return true;
    }
  } // end GH_GeometryBaseHint
}
