using System;
using System.Collections.Generic;
using System.Text;
using Rhino.Geometry;
using Rhino;
using System.IO;

namespace IOComponents.PDBFile
{
  /// <summary>
  /// Represents an atom in a PDB file
  /// </summary>
  public class Atom
  {
    /// <summary>
    /// Private constructor: atoms can only come from ParseLine.
    /// </summary>
    private Atom() { }

    /// <summary>
    /// Atom name
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Atom's chain ID
    /// </summary>
    public string Chain { get; private set; }

    /// <summary>
    /// Residue name of atom
    /// </summary>
    public string Residue { get; private set; }

    /// <summary>
    /// Model ID of atom
    /// </summary>
    public int ModelNumber { get; private set; }

    /// <summary>
    /// Atom serial number
    /// </summary>
    public int SerialNumber { get; private set; }

    /// <summary>
    /// Serial number of residue
    /// </summary>
    public int ResidueNumber { get; private set; }

    /// <summary>
    /// Atom Element name
    /// </summary>
    public string Element { get; private set; }

    /// <summary>
    /// Gets the element index of this atom
    /// </summary>
    public int ElementNumber
    {
      get 
      {
        if (string.IsNullOrWhiteSpace(Element))
          return -1;

        // The index into PDBParser.Elements is used as the atomic number, so the order of that
        // table matters.
        return Array.IndexOf<string>(PDBParser.Elements, Element.ToUpperInvariant()); 
      }
    }

    /// <summary>
    /// Spatial coordinates of this atom
    /// </summary>
    public Point3d Coordinate { get; private set; }

    /// <summary>
    /// Atom charge
    /// </summary>
    public int Charge { get; private set; }

    /// <summary>
    /// Atom occupancy
    /// </summary>
    public double Occupancy { get; private set; }

    /// <summary>
    /// Atom temperature
    /// </summary>
    public double Temperature { get; private set; }

    /// <summary>
    /// Parses a single atom line in a PDB file
    /// </summary>
    /// <param name="line">Complete line from the PDB file</param>
    /// <param name="modelID">Parent model ID</param>
    /// <returns>Atom on success, null on error</returns>
    public static Atom ParseLine(string line, int modelID)
    {
      try
      {
        Atom atom = new Atom();
        atom.ModelNumber = modelID;

        // Column numbers are 1-based and inclusive, following the fixed-width layout of PDB
        // records.
        atom.Name = PDBParser.GetString(line, 13, 16, true);
        atom.Chain = PDBParser.GetString(line, 22, 22, true);
        atom.Element = PDBParser.GetString(line, 77, 78, true);
        atom.SerialNumber = PDBParser.GetInteger(line, 7, 11);
        // int.MinValue is the parser's marker for an unreadable integer; an atom needs a serial
        // number because it is the dictionary key.
        if (atom.SerialNumber == int.MinValue) 
          return null;

        atom.Residue = PDBParser.GetString(line, 18, 20, true);
        atom.ResidueNumber = PDBParser.GetInteger(line, 23, 26);

        double x = PDBParser.GetDouble(line, 31, 38);
        double y = PDBParser.GetDouble(line, 39, 46);
        double z = PDBParser.GetDouble(line, 47, 54);
        atom.Coordinate = new Point3d(x, y, z);
        // Rejects coordinates that failed to parse instead of placing the atom at a bogus
        // location.
        if (!atom.Coordinate.IsValid)
          return null;

        atom.Charge = PDBParser.GetInteger(line, 79, 80);
        atom.Occupancy = PDBParser.GetDouble(line, 55, 60);
        atom.Temperature = PDBParser.GetDouble(line, 61, 66);

        // Optional fields default to zero instead of rejecting the whole atom.
        if (atom.Charge == int.MinValue)
          atom.Charge = 0;
        if (double.IsNaN(atom.Occupancy))
          atom.Occupancy = 0.0;
        if (double.IsNaN(atom.Temperature))
          atom.Temperature = 0.0;

        return atom;
      }
      catch
      {
        return null;
      }
    }
  }

  /// <summary>
  /// Represents a buffer for atom bonds extracted from a PDB file
  /// </summary>
  public class BondTable
  {
    /// <summary>
    /// Maps each serial number to the serial numbers bonded to it, and always stores both
    /// directions.
    /// </summary>
    readonly SortedDictionary<int, int[]> bonds;


    public BondTable()
    {
      bonds = new SortedDictionary<int, int[]>();
    }

    /// <summary>
    /// Parses a key line
    /// </summary>
    /// <param name="line"></param>
    public void ParseLine(string line)
    {
      string id = PDBParser.GetString(line, 1, 6, true);
      id = id.ToUpperInvariant();

      switch (id)
      {
        // A CONECT record holds one source atom and up to four bonded atoms; blank slots read as
        // int.MinValue and are skipped.
        case "CONECT":
          int t = PDBParser.GetInteger(line, 7, 11);
          if (t == int.MinValue)
            return;

          int r0 = PDBParser.GetInteger(line, 12, 16);
          int r1 = PDBParser.GetInteger(line, 17, 21);
          int r2 = PDBParser.GetInteger(line, 22, 26);
          int r3 = PDBParser.GetInteger(line, 27, 31);

          if (r0 != int.MinValue) AddBond(t, r0);
          if (r1 != int.MinValue) AddBond(t, r1);
          if (r2 != int.MinValue) AddBond(t, r2);
          if (r3 != int.MinValue) AddBond(t, r3);
          break;

        // SSBOND records are routed here but produce no bonds.
        case "SSBOND":
        default:
          break;
      }
    }

    /// <summary>
    /// Registers a bond between 2 atoms
    /// </summary>
    /// <param name="idx0">Index of atom 0</param>
    /// <param name="idx1">Index of atom 1</param>
    public void AddBond(int idx0, int idx1)
    {
      // Self-bonds are ignored.
      if (idx0 == idx1)
        return;

      AddEntry(bonds, idx0, idx1);
      AddEntry(bonds, idx1, idx0);
    }

    /// <summary>
    /// Adds i1 to i0's array, or creates the array, without adding duplicates. The array grows by
    /// one element each time.
    /// </summary>
    static void AddEntry(SortedDictionary<int, int[]> dict, int i0, int i1)
    {
      if(!dict.ContainsKey(i0))
      {
        dict.Add(i0, new int[] {i1});
        return;
      }

      int[] list = dict[i0];
      int oldCount = list.Length;
      for(int i=0; i<oldCount; i++)
      {
        if (list[i] == i1)
          return;
      }

      Array.Resize<int>(ref list, oldCount + 1);
      list[oldCount] = i1;
      dict[i0] = list;
    }

    /// <summary>
    /// gets a list of all bonds targeted from a specific atom
    /// </summary>
    /// <param name="serialNumber">serial number of atom</param>
    /// <returns>array of serial numbers, null on error</returns>
    public int[] GetBonds(int serialNumber)
    {
      if(bonds.ContainsKey(serialNumber))
        return bonds[serialNumber];

      return null;
    }

    /// <summary>
    /// gets a complete list of atom bonds
    /// </summary>
    public SortedDictionary<int, int[]> BondData
    {
      get { return bonds; }
    }
  }

  /// <summary>
  /// Represents parsed data from a PDB file.
  /// This type is immutable
  /// </summary>
  public class Molecule
  {
    private Molecule()
    {
      Atoms = new SortedDictionary<int, Atom>();
      Bonds = new BondTable();
    }

    /// <summary>
    /// Returns null when the file cannot be read, is empty, or throws; otherwise returns a
    /// molecule, even one with no atoms.
    /// </summary>
    public static Molecule Parse(string file)
    {
      try
      {
        string[] lines = File.ReadAllLines(file);
        if (lines == null)
          return null;
        if (lines.Length == 0) 
          return null;

        Molecule m = new Molecule();
        int modelNum = -1;

        foreach (string l in lines)
        {
          string key = PDBParser.GetString(l, 1, 6, true);
          key = key.ToUpperInvariant();
          switch (key)
          {
            case "ATOM":
            case "HETATM":
              Atom a = Atom.ParseLine(l, modelNum);
              // Add throws on a repeated serial number, and that drops the whole parse to null,
              // for example when several models reuse serial numbers.
              if (a != null) m.Atoms.Add(a.SerialNumber, a);
              break;

            case "CONECT":
            case "SSBOND":
              m.Bonds.ParseLine(l);
              break;

            case "MODEL":
              // A model number that cannot be read falls back to -1, the same value used for atoms
              // outside any model.
              modelNum = PDBParser.GetInteger(l, 11, 14);
              if (modelNum == int.MinValue)
                modelNum = -1;
              break;

            // TER also clears the model number, so atoms after it are tagged -1 until the next
            // MODEL record.
            case "TER":
            case "ENDMDL":
              modelNum = -1;
              break;

            default:
              break;
          }
        }

        return m;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Gets a sorted list of all atoms
    /// </summary>
    public SortedDictionary<int, Atom> Atoms
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets all available bond data
    /// </summary>
    public BondTable Bonds
    {
      get;
      private set;
    }
  }
}
