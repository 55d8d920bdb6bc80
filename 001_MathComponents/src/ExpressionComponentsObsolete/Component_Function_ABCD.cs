/*
 * Five hidden, obsolete subclasses of the abstract function component, with four to eight
 * variables: a, b, c and d, then nothing more, x, x and y, x to z, or w to z. Each supplies only
 * its name, GUID, variable names and a null icon. Inputs, parsing and evaluation all come from the
 * base class.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace MathComponents.ExpressionComponentsObsolete
{
  /// <summary>
  /// Four-variable form: the inputs are Function followed by a, b, c and d.
  /// </summary>
  [Obsolete]
  public class Component_Function_ABCD : Component_AbstractFunction_OBSOLETE
  {
    /// <summary>
    /// Category and subcategory are fixed by the base constructor, so only name, abbreviation and
    /// description are passed.
    /// </summary>
    public Component_Function_ABCD() : base("F4", "F(a,b,c,d)", "A function of four variables; {a,b,c,d}.") { }

    /// <summary>
    /// Hidden exposure keeps the component off the toolbar.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    /// <summary>
    /// The GUID identifies this component type in saved documents, so each class here needs its own
    /// and it must not change.
    /// </summary>
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{07EFD5E1-D7F4-4205-AB99-83E68175564E}");
      }
    }
    /// <summary>
    /// Each name becomes both the input's name and its nickname; with Function at index 0, a is at
    /// index 1 and d at index 4.
    /// </summary>
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "a",
          "b",
          "c",
          "d"
        };
      }
    }
    /// <summary>
    /// No bitmap is supplied for this component.
    /// </summary>
    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
  }

  /// <summary>
  /// Five-variable form; it differs from the four-variable one only by input x at index 5.
  /// </summary>
  [Obsolete]
  public class Component_Function_ABCD_X : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_ABCD_X()
      : base("F5", "F(a,b,c,d,x)", "A function of five variables; {a,b,c,d,x}.")
    { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{322F0E6E-D434-4d07-9F8D-F214BB248CB1}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "a",
          "b",
          "c",
          "d",
          "x"
        };
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
  }
  /// <summary>
  /// Six-variable form: x and y are added at indices 5 and 6.
  /// </summary>
  [Obsolete]
  public class Component_Function_ABCD_XY : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_ABCD_XY()
      : base("F6", "F(a,b,c,d,x,y)", "A function of six variables; {a,b,c,d,x,y}.")
    { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{4783B96F-6197-4058-A688-B4BA04C00962}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "a",
          "b",
          "c",
          "d",
          "x",
          "y"
        };
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
  }
  /// <summary>
  /// Seven-variable form: x, y and z follow d at indices 5 to 7.
  /// </summary>
  [Obsolete]
  public class Component_Function_ABCD_XYZ : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_ABCD_XYZ()
      : base("F7", "F(a,b,c,d,x,y,z)", "A function of seven variables; {a,b,c,d,x,y,z}.")
    { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{E9628B21-49D6-4e56-900E-49F4BD4ADC85}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "a",
          "b",
          "c",
          "d",
          "x",
          "y",
          "z"
        };
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
  }
  /// <summary>
  /// Eight-variable form: w comes before x, so x, y and z sit at indices 6 to 8, unlike in the
  /// seven-variable form.
  /// </summary>
  [Obsolete]
  public class Component_Function_ABCD_WXYZ : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_ABCD_WXYZ()
      : base("F8", "F(a,b,c,d,w,x,y,z)", "A function of eight variables; {a,b,c,d,w,x,y,z}.")
    { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{F2A97AC6-4F11-4c81-834D-50ECD782675C}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "a",
          "b",
          "c",
          "d",
          "w",
          "x",
          "y",
          "z"
        };
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
  }
}
