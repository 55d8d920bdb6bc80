/*
 * Reads, writes and deletes named string values under one per-user registry key, which holds the
 * license validation state. SaveSetting creates the key if needed and lets exceptions escape.
 * DeleteSetting and GetSetting swallow them: deleting a missing value does nothing, and reading
 * gives null for a missing key, a missing value or a value that is not a string.
 */
using Microsoft.Win32;

namespace InstallLicense
{
  public static class Settings
  {
    const string SettingsRegistryKey = @"Software\TelteRa\Rhinoceros\5.0\LicenseValidation";

    public static void SaveSetting(string name, string value)
    {
      // CreateSubKey opens the key or creates it, so the first save works on a machine where the
      // key does not exist yet.
      using (var subKey = Registry.CurrentUser.CreateSubKey(SettingsRegistryKey))
      {
        if (subKey != null)
          subKey.SetValue(name, value);
      }
    }

    public static void DeleteSetting(string name)
    {
      try
      {
        using (var subKey = Registry.CurrentUser.CreateSubKey(SettingsRegistryKey))
        {
          if (subKey != null)
          {
            try
            {
              subKey.DeleteValue(name);
            }
            catch { }
          }
        }
      }
      catch { }
    }

    public static string GetSetting(string name)
    {
      try
      {
        using (var subKey = Registry.CurrentUser.OpenSubKey(SettingsRegistryKey))
        {
          if (subKey == null)
            return null;

          return subKey.GetValue(name) as string;
        }
      }
      catch
      { }
      return null;
    }
  }
}
