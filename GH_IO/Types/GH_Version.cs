namespace GH_IO.Types;

/// <summary>
/// A plain three part version number. Versions compare part by part, major first.
/// </summary>
public struct GH_Version
{
  public int major;
  public int minor;
  public int revision;

  public GH_Version(int v_major, int v_minor, int v_revision)
  {
    major = v_major;
    minor = v_minor;
    revision = v_revision;
  }

  private int CompareTo(GH_Version other)
  {
    if (major != other.major) return major.CompareTo(other.major);
    if (minor != other.minor) return minor.CompareTo(other.minor);
    return revision.CompareTo(other.revision);
  }

  public static bool operator <(GH_Version a, GH_Version b)
  {
    return a.CompareTo(b) < 0;
  }
  public static bool operator >(GH_Version a, GH_Version b)
  {
    return a.CompareTo(b) > 0;
  }

  /// <summary>
  /// Formats as "major.minor.revision", the form an archive stores it in.
  /// </summary>
  public override string ToString()
  {
    return string.Format("{0}.{1}.{2}", major, minor, revision);
  }
}
