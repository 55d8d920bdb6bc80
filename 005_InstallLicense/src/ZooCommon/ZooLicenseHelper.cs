using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace ZooCommon
{
  /// <summary>
  /// Reads and writes licence files. Clear-text files hold the licence as data-contract XML. The
  /// protected (encrypted) form of standalone licence files is not part of this source: it is neither
  /// read nor written, so such a file reads as an unreadable one and writing it fails.
  /// </summary>
  public static class ZooLicenseHelper
  {
    public static bool WriteEncryptedFile(ZooLicense license, string path, bool bUser)
    {
      Log.Message("ZooLicenseHelper.WriteEncryptedFile: the protected license form is not available; {0} not written", path);
      return false;
    }

    public static ZooLicense ReadEncryptedFile(string path, bool bUser)
    {
      return null;
    }

    public static bool WriteClearFile(ZooLicense license, string path)
    {
      try
      {
        var folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
          Directory.CreateDirectory(folder);
        var settings = new XmlWriterSettings { Indent = true };
        using (var writer = XmlWriter.Create(path, settings))
          new DataContractSerializer(typeof(ZooLicense)).WriteObject(writer, license);
        return true;
      }
      catch (Exception e)
      {
        Log.Message("ZooLicenseHelper.WriteClearFile: {0}", e.Message);
      }
      return false;
    }

    public static ZooLicense ReadClearFile(string path)
    {
      if (!File.Exists(path))
        return null;
      try
      {
        using (var reader = XmlReader.Create(path))
          return new DataContractSerializer(typeof(ZooLicense)).ReadObject(reader) as ZooLicense;
      }
      catch (Exception e)
      {
        Log.Message("ZooLicenseHelper.ReadClearFile: {0}", e.Message);
      }
      return null;
    }
  }
}
