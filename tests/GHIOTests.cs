using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using GH_IO;
using GH_IO.Serialization;
using GH_IO.Types;
using Xunit;

namespace Tests;

/// <summary>
/// Round trips of GH_IO archives and loose chunks, through files and in memory, in both the binary
/// and XML forms.
/// </summary>
public class GHIOTests
{
  /// <summary>
  /// A small object as the document objects are: items of several types, and a nested list of
  /// indexed chunks.
  /// </summary>
  private class Sample : GH_ISerializable
  {
    public Guid Id = Guid.NewGuid();
    /// <summary>
    /// The line break and trailing space must come back exactly, so the XML form cannot trim or
    /// normalise the text.
    /// </summary>
    public string Text = "two\r\nlines ";
    /// <summary>
    /// A null string is written on purpose; the copy starts with "set", so the null assert shows
    /// Read overwrote it.
    /// </summary>
    public string Missing = null;
    public double Number = Math.PI;
    public decimal Money = 12.345m;
    public DateTime When = new DateTime(2019, 12, 4, 9, 36, 26, DateTimeKind.Utc);
    public Color Colour = Color.FromArgb(150, 10, 20, 30);
    public GH_Version Version = new GH_Version(0, 9, 80);
    public GH_Plane Plane = new GH_Plane(1, 2, 3, 1, 0, 0, 0, 1, 0);
    /// <summary>
    /// The tiny 1e-300 shows doubles come back exactly, not rounded to a printed precision.
    /// </summary>
    public GH_Point3D[] Points = { new GH_Point3D(1, 2, 3), new GH_Point3D(-4.5, 1e-300, 0) };

    public bool Write(GH_IWriter writer)
    {
      writer.SetGuid("Id", Id);
      writer.SetString("Text", Text);
      writer.SetString("Missing", Missing);
      writer.SetDouble("Number", Number);
      writer.SetDecimal("Money", Money);
      writer.SetDate("When", When);
      writer.SetDrawingColor("Colour", Colour);
      writer.SetVersion("Version", Version);
      writer.SetPlane("Plane", Plane);
      // Count is written before the indexed chunks because Read sizes the array from it and then
      // looks up exactly that many.
      GH_IWriter list = writer.CreateChunk("Points");
      list.SetInt32("Count", Points.Length);
      for (int i = 0; i < Points.Length; i++)
        list.CreateChunk("Point", i).SetPoint3D("P", Points[i]);
      return true;
    }
    public bool Read(GH_IReader reader)
    {
      Id = reader.GetGuid("Id");
      Text = reader.GetString("Text");
      Missing = reader.GetString("Missing");
      Number = reader.GetDouble("Number");
      Money = reader.GetDecimal("Money");
      When = reader.GetDate("When");
      Colour = reader.GetDrawingColor("Colour");
      Version = reader.GetVersion("Version");
      Plane = reader.GetPlane("Plane");
      GH_IReader list = reader.FindChunk("Points");
      // A stored Count of 0 gives an empty array and no chunk lookups.
      Points = new GH_Point3D[list.GetInt32("Count")];
      for (int i = 0; i < Points.Length; i++)
        Points[i] = list.FindChunk("Point", i).GetPoint3D("P");
      return true;
    }
  }

  [Fact]
  public void ObjectWrittenToGhAndGhxFilesReadsBackEqual()
  {
    string folder = Local.NewFolder("ghio_");
    var original = new Sample();
    foreach (string name in new[] { "def.gh", "def.ghx" })
    {
      string path = Path.Combine(folder, name);
      var archive = new GH_Archive();
      Assert.True(archive.AppendObject(original, "Definition"));
      // The same call writes both files; the asserts after the loop show the extension picks the
      // XML or binary form.
      Assert.True(archive.WriteToFile(path, false, false));

      var loaded = new GH_Archive();
      Assert.True(loaded.ReadFromFile(path));
      Assert.Equal(path, loaded.Path);
      // The copy starts with values unlike the original, so each assert shows Read replaced them.
      var copy = new Sample { Missing = "set", Points = new GH_Point3D[0] };
      Assert.True(loaded.ExtractObject(copy, "Definition"));

      Assert.Equal(original.Id, copy.Id);
      Assert.Equal(original.Text, copy.Text);
      Assert.Null(copy.Missing);
      Assert.Equal(original.Number, copy.Number);
      Assert.Equal(original.Money, copy.Money);
      Assert.Equal(original.When, copy.When);
      // Color equality also weighs how a colour was made (named or from ARGB), so only the ARGB
      // value is compared.
      Assert.Equal(original.Colour.ToArgb(), copy.Colour.ToArgb());
      Assert.Equal(original.Version.ToString(), copy.Version.ToString());
      Assert.Equal(original.Plane, copy.Plane);
      Assert.Equal(original.Points, copy.Points);
    }
    // The .ghx form is XML text, the .gh form is not.
    Assert.StartsWith("<?xml", File.ReadAllText(Path.Combine(folder, "def.ghx")));
    Assert.NotEqual((byte)'<', File.ReadAllBytes(Path.Combine(folder, "def.gh"))[0]);
    Directory.Delete(folder, true);
  }

  [Fact]
  public void MissingItemsFailTryGetAndThrowOnGet()
  {
    var chunk = new GH_LooseChunk("data");
    chunk.SetInt32("A", 5);
    int value = 7;
    // A failed TryGet leaves the ref argument as it was, so the caller's default survives.
    Assert.False(chunk.TryGetInt32("B", ref value));
    Assert.Equal(7, value);
    // An item of another type is as good as missing to TryGet.
    double d = 1.5;
    Assert.False(chunk.TryGetDouble("A", ref d));
    Assert.Equal(1.5, d);
    // Readers rely on Get throwing for a missing item (they catch it and report).
    Assert.ThrowsAny<Exception>(() => chunk.GetInt32("B"));
    Assert.False(chunk.ItemExists("B"));
    // Unlike Get, FindChunk gives null for a missing chunk.
    Assert.Null(chunk.FindChunk("Nothing"));
  }

  [Fact]
  public void IndexedItemsAndNestedChunksSurviveBothLooseForms()
  {
    var chunk = new GH_LooseChunk("Settings");
    chunk.SetString("Name", "plain");
    // An item with an index is distinct from the same name without one, and setting index 1 twice
    // replaces it, so three items remain.
    chunk.SetString("Name", 0, "first");
    chunk.SetString("Name", 1, "second");
    chunk.SetString("Name", 1, "second again");
    // An indexed chunk is found only with its index; the lookup without one below gives null.
    GH_IWriter inner = chunk.CreateChunk("Item", 3).CreateChunk("Deeper");
    inner.SetBoolean("Flag", true);

    var fromXml = new GH_LooseChunk("x");
    // The stored name replaces the name the chunk was made with ("x" reads back as "Settings").
    fromXml.Deserialize_Xml(chunk.Serialize_Xml());
    var fromBinary = new GH_LooseChunk("b");
    fromBinary.Deserialize_Binary(chunk.Serialize_Binary());

    foreach (GH_LooseChunk read in new[] { fromXml, fromBinary })
    {
      Assert.Equal("Settings", read.Name);
      Assert.Equal(3, read.ItemCount);
      Assert.Equal("plain", read.GetString("Name"));
      Assert.Equal("first", read.GetString("Name", 0));
      Assert.Equal("second again", read.GetString("Name", 1));
      Assert.Equal(GH_Types.gh_string, read.Items[2].Type);
      Assert.Null(read.FindChunk("Item"));
      GH_IReader deeper = read.FindChunk("Item", 3).FindChunk("Deeper");
      Assert.True(deeper.GetBoolean("Flag"));
    }
  }

  private class ImageRef : GH_ISerializable
  {
    public string File;
    public string[] Found;
    public bool Write(GH_IWriter writer)
    {
      // Given the archive location, the path is stored so it can also be found relative to the
      // archive.
      writer.SetPath("ImagePath", File, writer.ArchiveLocation);
      return true;
    }
    public bool Read(GH_IReader reader)
    {
      Found = reader.GetPath("ImagePath", reader.ArchiveLocation);
      return true;
    }
  }

  [Fact]
  public void StoredPathIsFoundAgainBesideAMovedArchive()
  {
    string a = Local.NewFolder("ghio_"), b = Local.NewFolder("ghio_");
    var archive = new GH_Archive();
    // Path is set before AppendObject so Write sees an ArchiveLocation to store the image path
    // against.
    archive.Path = Path.Combine(a, "doc.ghx");
    archive.AppendObject(new ImageRef { File = Path.Combine(a, "img", "x.png") }, "Image");
    Assert.True(archive.WriteToFile(archive.Path, true, false));
    File.Copy(archive.Path, Path.Combine(b, "doc.ghx"));

    var moved = new GH_Archive();
    Assert.True(moved.ReadFromFile(Path.Combine(b, "doc.ghx")));
    var image = new ImageRef();
    Assert.True(moved.ExtractObject(image, "Image"));
    // The stored absolute path comes first, then the same relative path beside the new archive.
    Assert.Equal(new[] { Path.Combine(a, "img", "x.png"), Path.Combine(b, "img", "x.png") }, image.Found);
    Directory.Delete(a, true);
    Directory.Delete(b, true);
  }

  [Fact]
  public void CorruptFilesAreReportedNotThrown()
  {
    string folder = Local.NewFolder("ghio_");
    var archive = new GH_Archive();
    archive.AppendObject(new Sample(), "Definition");
    byte[] binary = archive.Serialize_Binary();
    string gh = Path.Combine(folder, "cut.gh");
    // Cutting at half leaves a file that starts right but cannot be read to the end.
    File.WriteAllBytes(gh, binary.Take(binary.Length / 2).ToArray());
    string ghx = Path.Combine(folder, "cut.ghx");
    string xml = archive.Serialize_Xml();
    File.WriteAllText(ghx, xml.Substring(0, xml.Length / 2), Encoding.UTF8);

    foreach (string path in new[] { gh, ghx, Path.Combine(folder, "absent.gh") })
    {
      var read = new GH_Archive();
      Assert.False(read.ReadFromFile(path));
      Assert.Contains(read.Messages, m => m.Type == GH_Message_Type.error);
      // A failed read leaves no object in the root node.
      Assert.Null(read.GetRootNode.FindChunk("Definition"));
    }
    // Loose chunks throw instead; their callers catch and keep what they had.
    Assert.ThrowsAny<Exception>(() => new GH_LooseChunk("data").Deserialize_Binary(new byte[] { 1, 2, 3 }));
    Directory.Delete(folder, true);
  }
}
