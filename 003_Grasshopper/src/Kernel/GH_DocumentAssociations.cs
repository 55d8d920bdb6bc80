using GH_IO.Serialization;
using System;
using System.Collections.Generic;
using System.IO;


namespace Grasshopper.Kernel
{
  /// <summary>
  /// Every public call reads the whole file again; no state is cached between calls.
  /// </summary>
  public class GH_DocumentAssociations
  {
    private class GH_Association
    {
      public string m_3dm;
      public string m_ghx;
      public DateTime m_date;

      public GH_Association()
      { }

    }

    public GH_DocumentAssociations()
    {

    }

    /// <summary>
    /// Add a grasshopper definition to the associations
    /// </summary>
    /// <param name="rhinoFile"></param>
    /// <param name="grasshopperFile"></param>
    public void Associate(string rhinoFile, string grasshopperFile)
    {
      var associations = this.Read();

      //First, remove any matching entries.
      for (int i = associations.Count - 1; i >= 0; i--)
        if (associations[i].m_ghx.Equals(grasshopperFile, StringComparison.OrdinalIgnoreCase) && associations[i].m_3dm.Equals(rhinoFile, StringComparison.OrdinalIgnoreCase))
          associations.RemoveAt(i);

      //Then add a new entry
      var ghassoc = new GH_Association();
      ghassoc.m_3dm = rhinoFile;
      ghassoc.m_ghx = grasshopperFile;
      ghassoc.m_date = DateTime.Now;
      associations.Add(ghassoc);

      // Sorting by date keeps the stored order oldest-first; the new entry has the latest
      // timestamp, so it normally lands last.
      associations.Sort(AssociationCompare);

      this.Write(associations);
    }

    /// <summary>
    /// Get rhino files associated with a single grasshopper file.
    /// </summary>
    /// <param name="grasshopperFile"></param>
    /// <returns></returns>
    public List<string> GetRhinoAssociations(string grasshopperFile)
    {
      var associations = this.Read();

      var result = new List<string>();
      foreach (var association in associations)
      {
        // Case-insensitive, matching the comparison Associate uses, so lookups find entries stored
        // with different casing.
        if (association.m_ghx.Equals(grasshopperFile, StringComparison.OrdinalIgnoreCase))
        {
          result.Add(association.m_3dm);
        }
      }
      return result;

    }

    /// <summary>
    /// Get grasshopper files associated with a single rhino file.
    /// </summary>
    /// <param name="rhinoFile"></param>
    /// <returns></returns>
    public List<string> GetGrasshopperAssociations(string rhinoFile)
    {
      var associations = this.Read();

      var result = new List<string>();
      foreach (var association in associations)
      {
        if (association.m_3dm.Equals(rhinoFile, StringComparison.OrdinalIgnoreCase))
        {
          result.Add(association.m_ghx);
        }
      }
      return result;
    }

    #region private

    private int AssociationCompare(GH_Association A, GH_Association B)
    {
        return A.m_date.CompareTo(B.m_date);
    }

    /// <summary>
    /// Returns the path used to store association data.
    /// This is hard coded because we don't really expect to move this data source.
    /// </summary>
    private static string AssociationDataPath => System.IO.Path.Combine(Folders.SettingsFolder, "grasshopper_associations.xml");

    /// <summary>
    /// Write association data to file
    /// </summary>
    /// <param name="associations"></param>
    private void Write(IEnumerable<GH_Association> associations)
    {
      if (associations == null)
      {
        return;
      }

      var xml = new GH_LooseChunk("DocumentAssociations");
      int index = 0;
      foreach (var assoc in associations)
      {
        xml.SetDate("date", index, assoc.m_date);
        xml.SetString("3dm", index, assoc.m_3dm);
        xml.SetString("ghx", index, assoc.m_ghx);
        index++;
      }
      // Count is written after the loop because it equals the number of indexed entries actually
      // stored.
      xml.SetInt32("Count", index);

      try
      {
        string contents = xml.Serialize_Xml();
        // Write failures are swallowed, so an association can be lost without any error reaching
        // the caller.
        File.WriteAllText(AssociationDataPath, contents);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Read associations from file
    /// </summary>
    /// <returns></returns>
    private List<GH_Association> Read()
    {
      var result = new List<GH_Association>();

      var xml = new GH_LooseChunk("DocumentAssociations");
      // A missing or malformed file yields an empty list rather than an exception.
      try
      {
        var contents = System.IO.File.ReadAllText(AssociationDataPath);
        xml.Deserialize_Xml(contents);
      }
      catch (Exception)
      {
        return result; //Maybe fail to find file if this is the first time, so we ignore any exceptions in this block.
      }

      int count = 0;
      xml.TryGetInt32("Count", ref count);

      // Reads only indices 0..Count-1; a missing or unreadable "Count" leaves count at 0, so
      // nothing is loaded and the next write replaces the file.
      for (int i = 0; i <= count - 1; i++)
      {
        // A failed entry is dropped, and the next Associate writes the list back without it,
        // renumbered from zero.
        try
        {
          var assoc = new GH_Association();
          assoc.m_date = xml.GetDate("date", i);
          assoc.m_3dm = xml.GetString("3dm", i);
          assoc.m_ghx = xml.GetString("ghx", i);
          result.Add(assoc);
        }
        catch (Exception)
        {
          //Ignore any errors related to corrupt entries.
        }
      }

      // Sorting here gives both lookups oldest-first order, whatever order the file held.
      result.Sort(AssociationCompare);

      return result;
    }

    #endregion
  }
}
