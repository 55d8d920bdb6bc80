/*
 * Carries PDB atoms through Grasshopper: AtomParam is a hidden parameter type holding AtomGoo
 * items, and AtomGoo wraps a PDBFile.Atom. The atom extractor and the PDB importer both register
 * AtomParam, so wrapping, validity, display text and casting all go through AtomGoo. Casting out
 * prefers the Atom itself, then a Point3d, then a GH_Point built from the atom's coordinate.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;

namespace IOComponents
{
  public class AtomParam : GH_Param<AtomGoo>
  {
    public AtomParam() : base("Atom", "Atom", "Contains a collection of atoms", "Params", "Geometry", GH_ParamAccess.item) { }

    protected override Bitmap Icon
    {
      get
      {
        return IOComponents.Properties.Resources.AtomParameter_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      // Hidden keeps the parameter out of the component panels; it is used as the input or output
      // of other components.
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{A80395AF-F134-4D6A-9B89-15EDF3161619}");
      }
    }
  }

  public class AtomGoo : GH_Goo<PDBFile.Atom>
  {
    public AtomGoo() { }
    public AtomGoo(PDBFile.Atom atom) { Value = atom; }

    public override IGH_Goo Duplicate()
    {
      // The copy refers to the same Atom instance rather than cloning it.
      return new AtomGoo(Value);
    }

    public override bool IsValid
    {
      get
      {
        if (Value == null) 
          return false;
        // A negative serial number marks the goo invalid, the same as a missing atom.
        if (Value.SerialNumber < 0)
          return false;

        return true;
      }
    }

    public override string ToString()
    {
      if (Value == null)
        return "null Atom";
      string el = Value.Element;
      // Falls back to the atom name when the element column was blank; with Element "C" and
      // Residue "ALA" the text reads "C [ALA]" followed by the formatted coordinate in
      // parentheses.
      if (string.IsNullOrWhiteSpace(el))
        el = Value.Name;
      string res = Value.Residue;
      if (!string.IsNullOrWhiteSpace(res))
        res = string.Format(" [" + res + "]");

      return string.Format("{0}{1} ({2})", el, res, Grasshopper.Kernel.GH_Format.FormatPoint(Value.Coordinate));
    }

    public override string TypeName
    {
      get
      {
        return "Atom";
      }
    }

    public override string TypeDescription
    {
      get
      {
        return "Represents an atom field from a pdb file";
      }
    }


    public override object ScriptVariable()
    {
      if (Value == null)
        return null;
      // Script components receive the atom's coordinate rather than the Atom, and null when the
      // goo is empty.
      return Value.Coordinate;
    }

    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      // Only PDBFile.Atom instances are accepted; any other type, points included, makes the cast
      // fail.
      PDBFile.Atom atom = source as PDBFile.Atom;
      if (atom != null)
      {
        Value = atom;
        return true;
      }

      return false;
    }

    public override bool CastTo<Q>(out Q target)
    {
      // Checks run from most to least specific: a target assignable from Atom, such as object,
      // gets the Atom itself and never reaches the point branches.
      if (typeof(Q).IsAssignableFrom(typeof(PDBFile.Atom)))
      {
        target = (Q)(object)Value;
        return true;
      }

      if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
      {
        target = (Q)(object)Value.Coordinate;
        return true;
      }

      if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_point))
      {
        target = (Q)(object)new GH_Point(Value.Coordinate);
        return true;
      }

      return base.CastTo<Q>(out target);
    }
  }

}
