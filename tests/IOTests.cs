using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using static Tests.ComponentDoc;

namespace Tests;

/// <summary>The components of bin/Components/IOComponents.gha, in one document each test, on files the test makes.</summary>
public class IOTests
{
  /// <summary>
  /// Component ids; ComponentDoc.Add creates a component by id.
  /// </summary>
  static readonly Guid ImportPdbId = new Guid("{383929C0-6515-4899-8B4B-3BD0D0B32471}");
  static readonly Guid AtomDataId = new Guid("{7B371D04-53E3-47D8-B3DD-7B113C48BC59}");
  static readonly Guid ImportCoordsId = new Guid("{B8A66384-FC66-4574-A8A9-AD18E610D623}");
  static readonly Guid Import3dmId = new Guid("{F055C5D7-5D97-4964-90C7-8E9EEE9A8A39}");

  static string TempFile(string name, params string[] lines)
  {
    // A unique name per call keeps tests apart; the given name stays last so the extension is
    // kept.
    string path = Path.Combine(Path.GetTempPath(), "iotest_" + Guid.NewGuid().ToString("N") + "_" + name);
    File.WriteAllLines(path, lines);
    return path;
  }

  static string[] Errors(IGH_Component c)
  {
    return c.RuntimeMessages(GH_RuntimeMessageLevel.Error).ToArray();
  }

  /// <summary>One fixed-width PDB atom record (columns as the format lays them out).</summary>
  static string AtomLine(string rec, int serial, string name, string res, string chain, int resSeq,
    string x, double y, double z, double occ, double temp, string element, string charge)
  {
    // Columns: record 1-6, serial 7-11, name 13-16, residue 18-20, chain 22, sequence 23-26, x
    // 31-38, y 39-46, z 47-54, occupancy 55-60, temperature 61-66, element 77-78, charge 79-80.
    return string.Format(CultureInfo.InvariantCulture, "{0,-6}{1,5} {2,-4} {3,3} {4,1}{5,4}    {6,8}{7,8:F3}{8,8:F3}{9,6:F2}{10,6:F2}          {11,2}{12,2}",
      rec, serial, name, res, chain, resSeq, x, y, z, occ, temp, element, charge);
  }

  /// <summary>
  /// With 3 every serial is distinct; with 1 model 2 repeats the first atom's serial.
  /// </summary>
  static string[] Molecule(int secondModelSerial)
  {
    return new[]
    {
      "HEADER    TEST MOLECULE",
      "MODEL        1",
      AtomLine("ATOM", 1, "N", "ALA", "A", 1, "11.104", 6.134, -6.504, 1.0, 0.0, "N", ""),
      AtomLine("ATOM", 2, "CA", "ALA", "A", 1, "11.639", 6.071, -5.147, 1.0, 0.0, "C", ""),
      // x is not a number: the atom is dropped.
      AtomLine("ATOM", 4, "CB", "ALA", "A", 1, "bad", 1.0, 1.0, 1.0, 0.0, "C", ""),
      "ENDMDL",
      "MODEL        2",
      AtomLine("HETATM", secondModelSerial, "O", "HOH", "B", 7, "1.000", 2.0, 3.0, 0.5, 12.5, "O", "2-"),
      AtomLine("HETATM", 5, "Q", "UNK", "B", 8, "0.000", 0.0, 0.0, 1.0, 0.0, "XX", ""),
      "ENDMDL",
      "CONECT    1    2",
      // 9 names no atom: that bond is dropped.
      "CONECT    2    1    3    9",
      "END",
    };
  }

  static IGH_Component[] ImportMolecule(ComponentDoc d, string file)
  {
    var pdb = d.Add(ImportPdbId);
    var data = d.Add(AtomDataId);
    // The file path goes to input 0; the atom data component reads the importer's first output.
    Set(pdb.Params.Input[0], new GH_String(file));
    data.Params.Input[0].AddSource(pdb.Params.Output[0]);
    d.Solve();
    return new[] { pdb, data };
  }

  [Fact]
  public void ImportPdbReadsAtomsOfAllModelsAndConectBonds()
  {
    var d = new ComponentDoc();
    string good = TempFile("good.pdb", Molecule(3));
    string repeated = TempFile("repeated.pdb", Molecule(1));
    try
    {
      var pdb = ImportMolecule(d, good)[0];
      Assert.Empty(Errors(pdb));
      // Four atoms: the bad-x atom is dropped, and model 2 adds two.
      Assert.Equal(4, Out(pdb, 0).Length);
      var bonds = Out<Line>(pdb, 1);
      // The 1-2 bond is listed from both ends but counted once; the other runs from atom 2 to atom
      // 3 in model 2.
      Assert.Equal(2, bonds.Length);
      Assert.Equal(new Point3d(11.104, 6.134, -6.504), bonds[0].From);
      Assert.Equal(new Point3d(11.639, 6.071, -5.147), bonds[0].To);
      Assert.Equal(new Point3d(1, 2, 3), bonds[1].To);

      // Model 2 reuses serial number 1: the whole file gives no result.
      Set(pdb.Params.Input[0], new GH_String(repeated));
      d.Solve();
      Assert.Empty(Out(pdb, 0));
      Assert.Equal(new[] { "File could not be parsed" }, Errors(pdb));
    }
    finally
    {
      File.Delete(good);
      File.Delete(repeated);
    }
  }

  [Fact]
  public void AtomDataSplitsEachAtom()
  {
    var d = new ComponentDoc();
    string file = TempFile("atoms.pdb", Molecule(3));
    try
    {
      var data = ImportMolecule(d, file)[1];
      // Outputs 1 to 9 are element, chain, residue, charge, occupancy, temperature, atomic number,
      // serial and residue sequence.
      Assert.Equal(new object[] { "N", "C", "O", "XX" }, Out(data, 1));
      Assert.Equal(new object[] { "A", "A", "B", "B" }, Out(data, 2));
      Assert.Equal(new object[] { "ALA", "ALA", "HOH", "UNK" }, Out(data, 3));
      // "2-" is a charge of -2; a blank charge reads 0.
      Assert.Equal(new object[] { 0, 0, -2, 0 }, Out(data, 4));
      Assert.Equal(new object[] { 1.0, 1.0, 0.5, 1.0 }, Out(data, 5));
      Assert.Equal(new object[] { 0.0, 0.0, 12.5, 0.0 }, Out(data, 6));
      // The atomic number; an unknown element gives -1.
      Assert.Equal(new object[] { 7, 6, 8, -1 }, Out(data, 7));
      Assert.Equal(new object[] { 1, 2, 3, 5 }, Out(data, 8));
      Assert.Equal(new object[] { 1, 1, 7, 8 }, Out(data, 9));
    }
    finally
    {
      File.Delete(file);
    }
  }

  [Fact]
  public void ImportCoordinatesReadsChosenColumnsAndSkipsComments()
  {
    var d = new ComponentDoc();
    string file = TempFile("points.txt",
      "# x;y;z",
      "index only",
      "1;2;3",
      "",
      "   # indented comment",
      "4;oops;6",
      "7;8");
    try
    {
      var c = d.Add(ImportCoordsId);
      Set(c.Params.Input[0], new GH_String(file));
      Set(c.Params.Input[1], new GH_String(";"));
      Set(c.Params.Input[2], new GH_String("#"));
      // X and Z read swapped columns.
      Set(c.Params.Input[3], new GH_Integer(2));
      Set(c.Params.Input[5], new GH_Integer(0));
      d.Solve();
      // A bad number and a missing column read as 0.
      Assert.Equal(new object[] { new Point3d(3, 2, 1), new Point3d(6, 0, 4), new Point3d(0, 8, 7) }, Out(c, 0));

      Set(c.Params.Input[1], new GH_String(""));
      d.Solve();
      Assert.Empty(Out(c, 0));
      Assert.Equal(new[] { "Separator may not be zero-length" }, Errors(c));
    }
    finally
    {
      File.Delete(file);
    }
  }

  [Fact]
  public void ImportCoordinatesReadsDecimalPointsInACommaDecimalCulture()
  {
    var d = new ComponentDoc();
    string file = TempFile("decimals.txt", "1.5;2.25;-3.75");
    var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
    try
    {
      // de-DE uses a decimal comma, so reading "1.5" right shows parsing ignores the thread
      // culture.
      System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
      var c = d.Add(ImportCoordsId);
      Set(c.Params.Input[0], new GH_String(file));
      Set(c.Params.Input[1], new GH_String(";"));
      d.Solve();
      Assert.Equal(new object[] { new Point3d(1.5, 2.25, -3.75) }, Out(c, 0));
    }
    finally
    {
      // The culture is restored so later code on this thread is unaffected.
      System.Threading.Thread.CurrentThread.CurrentCulture = culture;
      File.Delete(file);
    }
  }

  [Fact]
  public void Import3dmReachesTheHostReaderAndReportsAMissingFile()
  {
    var d = new ComponentDoc();
    string file = TempFile("model.3dm", "not a model");
    string missing = Path.Combine(Path.GetTempPath(), "iotest_" + Guid.NewGuid().ToString("N") + "_missing.3dm");
    try
    {
      var c = d.Add(Import3dmId);
      // Two files in one input: one unreadable, one absent; each gives its own error, in input
      // order.
      Set(c.Params.Input[0], new GH_String(file), new GH_String(missing));
      d.Solve();
      Assert.Empty(Out(c, 0));
      // The host's reader gives what a failed read gives.
      Assert.Equal(new[] { "File could not be read", "File: " + Path.GetFileName(missing) + " does not exist" }, Errors(c));
    }
    finally
    {
      File.Delete(file);
    }
  }
}
