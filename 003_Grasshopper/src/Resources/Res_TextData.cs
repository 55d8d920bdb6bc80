using System.Reflection;
using System.Resources;
using System.IO;

namespace Grasshopper.Resources
{
  /// <summary>
  /// Provides access to embedded text data.
  /// Texts are read from the embedded resources each time they are accessed.
  /// </summary>
  internal class Res_TextData
  {
    /// <summary>
    /// The text files are stored under the Images folder, as
    /// "Grasshopper.Images.TextData.{name}.txt", not under a separate text folder.
    /// </summary>
    static string Resource(string name)
    {
      name = string.Format("Grasshopper.Images.TextData.{0}.txt", name);

      // The using block disposes the stream even when reading fails; a missing resource gives a
      // null stream, and the StreamReader then throws.
      using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream(name))
      {
        StreamReader r = new StreamReader(s);
        
        // The whole file is read into one string on each property access.
        return r.ReadToEnd();
      }
    }
    internal static string CultureLocales => Resource("CultureLocales");

    internal static string LineParserTemplate => Resource("LineParserTemplate");

    internal static string Pangrams => Resource("Pangrams");
  }
}
