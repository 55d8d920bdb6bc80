/*
 * Reads a verb from the first command-line argument and uses it to install, uninstall, check or
 * validate a product license, returning the result as the process exit code. Every verb except
 * /validate first tries to open a console, and a wrong argument count prints usage instead.
 * /validate builds a ValidateData from the remaining arguments. It then either prints the stored
 * license or runs the modal validation wizard, whose steps write the exit code back into that same
 * ValidateData. Util holds debug tracing gated by Util.Debug, a log switched on by a setting,
 * registry string helpers and key=value argument parsing.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using System.Diagnostics;
using TelteRa.License;
using Newtonsoft.Json;
using Rhino;
using Rhino.UI;
using InstallLicense.Views;
using InstallLicense.Views.ManualValidation;
using Rhino.Runtime;
using InstallLicense.View;
using ZooCommon;
using Eto;

namespace InstallLicense
{
  public class Program
  {
    public Program()
    {
    }

    [STAThread]
    public static int Main(string[] args)
    {
      // The Eto application of this program, on the Eto platform stand-in (no display here).
      EtoHeadless.HeadlessPlatform.Init();
      // With no arguments at all there is no verb to dispatch on, so the general help is shown and
      // its exit code of 1 returned.
      if (args.Length == 0)
      {
        UnsafeNativeMethods.AllocConsole();
        return PrintHelp(null);
      }

      // Verbs are lowercased first, so "/Install" and "/INSTALL" both match.
      switch (args[0].ToLowerInvariant())
      {
      case "/isinstalled":
        UnsafeNativeMethods.AllocConsole();
        if (args.Length != 3)
        {
          return PrintHelp(null);
        }
        return ZooLicenseInstaller.IsInstalled(args[1], args[2]);

      case "/uninstall":
        UnsafeNativeMethods.AllocConsole();
        if (args.Length != 2)
        {
          return PrintHelp(null);
        }
        return ZooLicenseInstaller.UninstallLicense(args[1]);

      case "/install":
        UnsafeNativeMethods.AllocConsole();
        // The verb itself is dropped, so the installer receives only its own parameters, e.g.
        // "/install ID BUILD ZOO" becomes ["ID", "BUILD", "ZOO"].
        var list = new List<string>(args);
        list.RemoveAt(0);
        return ZooLicenseInstaller.InstallLicense(list.ToArray());

      case "/validate":
        var listValidate = new List<string>(args);
        listValidate.RemoveAt(0);
        ValidationStatus validationResult = ValidateLicense(listValidate);
        // Success is mapped to 0 explicitly; every other status is returned as its numeric enum
        // value.
        if (validationResult == ValidationStatus.Success)
          return 0;
        return (int)validationResult;

      case "/help":
        UnsafeNativeMethods.AllocConsole();
        // The whole args array is passed so PrintHelp can read the action from args[1], as in
        // "/help install".
        return PrintHelp(args);

      default:
        UnsafeNativeMethods.AllocConsole();
        return PrintHelp(null);
      }
    }

    static int PrintHelp(string[] args)
    {
      var zooName = ZooLicenseInstaller.AssemblyName();
      var verb = string.Empty;
      // Every "/" is removed, so "/help /install" and "/help install" show the same page.
      if (args != null && args.Length >= 2)
        verb = args[1].ToLowerInvariant().Replace("/", string.Empty);
      switch (verb)
      {
      case "install":
        Console.WriteLine($"Syntax: {zooName} /Install ID LICENSE SN TITLE BUILD [OWNER [ORG [COUNT [DATE]]]]");
        Console.WriteLine("  or");
        Console.WriteLine($"Syntax: {zooName} /Install ID BUILD [ZOO]");
        Console.WriteLine(string.Empty);
        Console.WriteLine("Parameters:");
        Console.WriteLine("  ID        Product id GUID");
        Console.WriteLine("  LICENSE   Product license string");
        Console.WriteLine("  SN        Product serial number");
        Console.WriteLine("  TITLE     Product title");
        Console.WriteLine("  BUILD     Build type");
        Console.WriteLine("  OWNER     Registered owner");
        Console.WriteLine("  ORG       Registered organization");
        Console.WriteLine("  COUNT     Number of supported instances");
        Console.WriteLine("  DATE      Expiration date in Coordinated Universal Time (UTC)");
        Console.WriteLine("  ZOO       Name of the Zoo server");
        break;
      case "isinstalled":
        Console.WriteLine($"Syntax: {zooName} /IsInstalled ID BUILD");
        Console.WriteLine("  returns 0 if ID/BUILD combination is installed");
        Console.WriteLine("  returns returns 1 otherwise");
        Console.WriteLine(string.Empty);
        Console.WriteLine("Parameters:");
        Console.WriteLine("  ID        Product id GUID");
        Console.WriteLine("  BUILD     Build type");
        break;
      case "uninstall":
        Console.WriteLine($"Syntax: {zooName} /Uninstall ID");
        Console.WriteLine("returns 0 if uninstall succeeded");
        Console.WriteLine("returns 1 if uninstall failed");
        Console.WriteLine(string.Empty);
        Console.WriteLine("Parameters:");
        Console.WriteLine("  ID        Product id GUID");
        break;
      case "validate":
        Console.WriteLine($"Syntax: {zooName} /Validate ID");
        Console.WriteLine("returns 0 if validation succeeded");
        Console.WriteLine("returns 1 if validation failed");
        Console.WriteLine(string.Empty);
        Console.WriteLine("Parameters:");
        Console.WriteLine("  ID        Product id GUID");
        break;
      default:
        Console.WriteLine(ZooLicenseInstaller.AssemblyCopyright());
        Console.WriteLine(string.Empty);
        Console.WriteLine($"{zooName} requires an action as the first command line argument. Possible verbs are:");
        Console.WriteLine("  /install     - Install a new license");
        Console.WriteLine("  /uninstall   - Uninstall an existing license");
        Console.WriteLine("  /isinstalled - Check if a license is installed");
        Console.WriteLine("  /validate    - Validate an installed license");
        Console.WriteLine("  /help        - show help");
        Console.WriteLine(string.Empty);
        Console.WriteLine("For details on each action, run '/help [action]'");
        break;
      }
      // Waits for a key so the text stays readable in a newly allocated console, then reports 1
      // for every help path.
      Console.ReadKey();
      return 1;
    }

    /// <summary>
    /// Returns UnknownError for an empty list. A status that ValidateData sets while it is being
    /// built ends the method early. Otherwise the license is either printed as it is or handed to
    /// the wizard.
    /// </summary>
    public static ValidationStatus ValidateLicense(List<string> args)
    {
      Util.DebugLine("ValidateLicense starting");
      if (args.Count == 0)
        return ValidationStatus.UnknownError;

      // The named styles are registered before any wizard view is built, so views that use
      // "heading" or "justified" pick them up.
      Style.Add<Label>("heading", label =>
      {
        label.VerticalAlignment = VerticalAlignment.Center;
      });
      Style.Add<Label>("justified", label =>
      {
        label.TextAlignment = TextAlignment.Center;
      });

      Util.DebugLine("Constructing ValidateData");

      ValidateData data;
      try
      {
        data = new ValidateData(args);
        // A non-null ExitCode right after construction means ValidateData already settled the
        // outcome, and no UI is shown.
        if (data.ExitCode != null)
          return data.ExitCode.Value;
      }
      catch (Exception ex)
      {
        Util.DebugLine("Constructing ValidateData object failed");
        Util.DebugLine("Exception: {1} '{0}'",ex.Message, ex.GetType());
        // Logs the message and type of every nested exception, then the stack trace of the
        // innermost one. The bare throw then passes the original exception up unchanged.
        for (Exception e = ex.InnerException; e != null; e = e.InnerException)
        {
          Util.DebugLine("InnerException: {1} '{0}'", e.Message, e.GetType());
        }
        Exception temp = ex;
        while(temp.InnerException != null)
        {
          temp = temp.InnerException;
        }
        Util.DebugLine(temp.StackTrace);
        throw;
      }

      Util.DebugLine("Now");
      var now = DateTime.Now;
      Util.DebugLine("Expire Date");
      var expireDate = data.License.Key.ExpirationDate;
      Util.DebugLine("Construct license");
      var license = data.License;

      // Starts as true and is cleared when the license is already validated, or when the key has a
      // real expiry date earlier than DateTime.Now.
      bool validateLicense = true;
      if (license.HasBeenValidated)
        validateLicense = false;
      // Did the Key expire? A licence that could not be read has no key (Undefined), so it goes to
      // the wizard, whose error page refuses it.
      if (license.Key.ExpirationMethod != ExpirationMethod.NeverExpires && license.Key.ExpirationMethod != ExpirationMethod.Undefined && expireDate < now)
        validateLicense = false;

      if (validateLicense)
      {
        Util.DebugLine("License is NOT validated.");
        Util.DebugLine("Starting validation wizard.");
        var wizard = new ValidationWizardForm(data);
        wizard.ShowModal();
        // When the license is not saved to a file, the validated license is written to standard
        // output for the calling process to read.
        if(!data.SaveLicenseToFile)
        {
          Console.Out.WriteLine(data.ValidatedTransportFormat);
        }
      }
      else
      {
        Util.DebugLine("License is validated.");

        if(!data.SaveLicenseToFile)
        {
          Console.Out.WriteLine(data.TransportFormat);
        }
        return ValidationStatus.Success;
      }

      // A wizard closed without any step setting ExitCode is reported as UnknownError.
      ValidationStatus exitCode = data.ExitCode ?? ValidationStatus.UnknownError;
      Util.DebugLine("Program Exiting with Exit Code {0}.\r\n", exitCode);
      return exitCode;
    }
  }
  static class UnsafeNativeMethods
  {
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
    extern static bool AllocConsoleInternal();
    public static bool AllocConsole()
    {
      // The && short-circuits, so the kernel32 call is made only on Windows; elsewhere the method
      // returns false.
      return EtoEnvironment.Platform.IsWindows && AllocConsoleInternal();
    }
  }

  static class Util
  {
    public static bool Debug { get; set; }

    /// <summary>
    /// Any exception from a trace listener is swallowed, so logging can never break the caller.
    /// </summary>
    static void SafeTrace(string msg)
    {
      try
      {
        Trace.WriteLine(msg);
      }
      catch
      { }
    }

    /// <summary>
    /// Does nothing unless Util.Debug is true. Output goes both to the Rhino command line and to
    /// Trace.
    /// </summary>
    public static void DebugLine(string s, params object[] args)
    {
      if (!Debug)
        return;
      const string startText = ">>> ";
      const string startText2 = "               ";
      // Continuation lines are indented to line up under text that follows the ">>> " prefix.
      s = s.Replace("\r\n", "\r\n" + startText2);
      if (args != null)
      {
        RhinoApp.WriteLine(string.Format(startText + s, args));
        SafeTrace(string.Format(startText + s, args));
      }
      else
      {
        RhinoApp.WriteLine(startText + s);
        SafeTrace(startText + s);
      }
    }

    public static void Log(string format, params object[] args)
    {
      // Logging is on only when the "Debug" setting starts with '1', 'y' or 't' in any case, e.g.
      // "Yes", "TRUE" or "1". Missing or empty turns it off.
      var debugLog = InstallLicense.Settings.GetSetting("Debug");
      if (string.IsNullOrEmpty(debugLog))
        return;
      debugLog = debugLog.ToLowerInvariant();
      if (debugLog[0] != '1' && debugLog[0] != 'y' && debugLog[0] != 't')
        return;

      string msg = format;
      if (args != null)
        msg = string.Format(format, args);
      SafeTrace(msg);
    }

    /// <summary>
    /// Checks the current-user key before the machine key; a missing or empty value falls through
    /// to the next. Returns null on macOS, when neither has a value, or on any exception.
    /// </summary>
    public static string GetRegistryString(string valueName)
    {
      // Cannot use Microsoft.Win32.Registry on OSX mono 3.1.0
      if (HostUtils.RunningOnOSX)
        return null;

      try
      {
        const string keyName = "Software\\TelteRa\\Registration";
        var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName);
        if (key != null)
        {
          string s = key.GetValue(valueName) as string;
          if (!string.IsNullOrEmpty(s))
            return s;
        }
        key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
        if (key != null)
        {
          string s = key.GetValue(valueName) as string;
          if (!string.IsNullOrEmpty(s))
            return s;
        }

      }
      catch
      { }
      return null;
    }

    public static void SetRegistryString(string value, string data)
    {
      // Cannot use Microsoft.Win32.Registry on OSX mono 3.1.0
      if (HostUtils.RunningOnOSX)
        return;
      // Empty data is never written.
      if (string.IsNullOrEmpty(data))
        return;
      // Writes the machine key first, then the user key. Both share one try, so an exception at
      // the machine key also skips the user key, silently.
      try
      {
        const string keyName = "Software\\TelteRa\\Registration";
        var subkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyName);
        if (subkey != null)
        {
          subkey.SetValue(value, data);
          subkey.Close();
        }
        subkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyName);
        if (subkey != null)
        {
          subkey.SetValue(value, data);
          subkey.Close();
        }
      }
      catch
      { }
    }


    /// <summary>
    /// Splits on the first "=" only, so "/Server=a=b" gives key "server" and value "a=b". The key
    /// is lowercased and slashes are trimmed from both ends; the value keeps its case. A later
    /// keyed entry overwrites an earlier one.
    /// </summary>
    public static Dictionary<string, string> GetOptions(List<string> args)
    {
      var options = new Dictionary<string, string>();

      for (int i = 0; i < args.Count; i++)
      {
        if (args[i].IndexOf("=", StringComparison.Ordinal) > -1)
        {
          string[] keyVal = args[i].Split(new[] { '=' }, 2);
          if (keyVal.Length == 2)
          {
            options[keyVal[0].ToLowerInvariant().Trim(new[] { '/' })] = keyVal[1];
          }
        }
        else
        {
          // Bare flags are stored lowercased as both key and value, with the slash kept, e.g.
          // "/Silent" gives "/silent". Because Add is used, a repeated bare flag throws
          // ArgumentException.
          options.Add(args[i].ToLowerInvariant(), args[i].ToLowerInvariant());
        }
      }
      return options;
    }
  }
}
