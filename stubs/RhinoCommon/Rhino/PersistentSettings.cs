// Plain stand-in of the host's API (RhinoCommon), written from its callers: named settings of a plug-in or
// command, kept as text and written to the plug-in's settings file at each change.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Rhino
{
  public class PersistentSettings
  {
    readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
    readonly Dictionary<string, PersistentSettings> m_children = new Dictionary<string, PersistentSettings>();
    readonly PersistentSettings m_parent;
    string m_file;

    internal PersistentSettings() { }
    PersistentSettings(PersistentSettings parent) { m_parent = parent; }

    /// <summary>Settings read from a file (none when it is missing), written back to it at each change.</summary>
    internal static PersistentSettings FromFile(string path)
    {
      var root = new PersistentSettings { m_file = path };
      if (File.Exists(path))
      {
        foreach (var line in File.ReadAllLines(path))
        {
          int eq = line.IndexOf('=');
          if (eq < 0) continue;
          var names = line.Substring(0, eq).Split('/');
          var target = root;
          for (int i = 0; i < names.Length - 1; i++) target = target.GetChild(names[i]);
          target.m_values[names[names.Length - 1]] = line.Substring(eq + 1).Replace("\\n", "\n");
        }
      }
      return root;
    }

    internal PersistentSettings GetChild(string key)
    {
      if (!m_children.TryGetValue(key, out var child)) m_children[key] = child = new PersistentSettings(this);
      return child;
    }


    string Get(string key)
    {
      if (!m_values.TryGetValue(key, out var value)) throw new KeyNotFoundException(key);
      return value;
    }
    void Set(string key, string value)
    {
      m_values[key] = value;
      Save();
    }

    void Save()
    {
      if (m_parent != null) { m_parent.Save(); return; }
      if (m_file == null) return;
      var lines = new List<string>();
      Collect("", lines);
      Directory.CreateDirectory(Path.GetDirectoryName(m_file));
      File.WriteAllLines(m_file, lines);
    }
    void Collect(string prefix, List<string> lines)
    {
      foreach (var kv in m_values) lines.Add(prefix + kv.Key + "=" + kv.Value.Replace("\n", "\\n"));
      foreach (var kv in m_children) kv.Value.Collect(prefix + kv.Key + "/", lines);
    }

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public string GetString(string key) { return Get(key); }
    public string GetString(string key, string defaultValue) { return m_values.TryGetValue(key, out var v) ? v : defaultValue; }
    public void SetString(string key, string value) { Set(key, value ?? ""); }

    public bool GetBool(string key) { return bool.Parse(Get(key)); }
    public bool GetBool(string key, bool defaultValue) { return m_values.TryGetValue(key, out var v) && bool.TryParse(v, out var b) ? b : defaultValue; }
    public void SetBool(string key, bool value) { Set(key, value.ToString(Inv)); }

    public int GetInteger(string key) { return int.Parse(Get(key), Inv); }
    public int GetInteger(string key, int defaultValue) { return m_values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, Inv, out var i) ? i : defaultValue; }
    public void SetInteger(string key, int value) { Set(key, value.ToString(Inv)); }

    public double GetDouble(string key) { return double.Parse(Get(key), Inv); }
    public double GetDouble(string key, double defaultValue) { return m_values.TryGetValue(key, out var v) && double.TryParse(v, NumberStyles.Float, Inv, out var d) ? d : defaultValue; }
    public void SetDouble(string key, double value) { Set(key, value.ToString("R", Inv)); }

    public Color GetColor(string key, Color defaultValue) { return m_values.ContainsKey(key) ? Color.FromArgb(GetInteger(key, defaultValue.ToArgb())) : defaultValue; }
    public void SetColor(string key, Color value) { SetInteger(key, value.ToArgb()); }

    public T GetEnumValue<T>(string key, T defaultValue) where T : struct, IConvertible
    {
      return m_values.TryGetValue(key, out var v) && Enum.TryParse<T>(v, out var e) ? e : defaultValue;
    }
    public void SetEnumValue<T>(string key, T value) where T : struct, IConvertible { Set(key, value.ToString()); }
  }
}
