using System;

namespace GH_IO;

/// <summary>
/// Reads the build moment out of an automatic assembly version: the build part counts days
/// since 1 January 2000 and the revision part counts two-second steps since local midnight.
/// </summary>
public class VersionNumber
{
  private readonly Version m_version;

  public VersionNumber(Version version)
  {
    if (version == null) throw new ArgumentNullException("version");
    m_version = version;
  }

  /// <summary>
  /// Local build time encoded in the version.
  /// </summary>
  public DateTime Time
  {
    get
    {
      DateTime day = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local).AddDays(Math.Max(m_version.Build, 0));
      return day.AddSeconds(2.0 * Math.Max(m_version.Revision, 0));
    }
  }
}
