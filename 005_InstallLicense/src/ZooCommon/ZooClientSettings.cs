/*
 * Works out where license files live, identifies the local user, host and process, and locates the
 * license server that clients talk to. ZooClientSettings is entirely static. License paths are the
 * data folder from RhinoApp.GetDataDirectory plus the header's client file name and an extension.
 * The server name is read lazily from the registry into a cached static field, which the setter
 * and the write and remove methods also use. Discovery tries the configured server first, then a
 * default name qualified with the machine's DNS domain, and confirms a host by calling Echo over a
 * basic HTTP channel. ZooClientSettingsXmlFile mirrors the registry operations in an XML settings
 * file, turning the registry path into an element name and the value name into an attribute.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Diagnostics;
using System.ServiceModel;
using System.Security.Principal;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Rhino;

namespace ZooCommon
{
  /// <summary>
  /// Apart from the empty constructor every member is static, so the cached host, user, process and
  /// server values below are shared process-wide by all callers.
  /// </summary>
  public class ZooClientSettings
  {
    #region statics

    const string APP_COMPANY = "TelteRa";
    const string APP_NAME = "Rhinoceros";
    const string APP_VERSION = "5.0";
    const string APP_TITLE = "License Manager";
    const string APP_FOLDER = "Licenses";
    const string APP_EXTENSION = "lic";
    const string CHK_EXTENSION = "chk";
    const string APP_KEY_NAME = "Server";

    const int UPDATE_INTERVAL = 1;

    const string DEFAULT_SERVER_NAME = "__teltera.__zoo5";

    const string LICENSE_URL = "http://www.licensing.example/licenses/";

    public ZooClientSettings()
    {
    }

    public static string LicenseUrl()
    {
      return LICENSE_URL;
    }

    public static string AppTitle()
    {
      return APP_TITLE;
    }

    /// <summary>
    /// The result is in milliseconds, so 60000 is one minute, and it does not depend on any
    /// setting.
    /// </summary>
    public static int UpdateInterval()
    {
      int w;
      w = 60000; // default is once per minute
      return w;
    }

    /// <summary>
    /// bUser selects the per-user data folder instead of the shared one, and elevateAndCreate is
    /// passed straight to RhinoApp.GetDataDirectory. The sub-folder is APP_TITLE combined with
    /// APP_FOLDER, giving "License Manager\Licenses" on Windows.
    /// </summary>
    public static string LicenseFolder(bool bUser, bool elevateAndCreate)
    {
      string pivot = Path.Combine(APP_TITLE, APP_FOLDER);
      string file_path = Rhino.RhinoApp.GetDataDirectory(bUser, elevateAndCreate, pivot);
      return file_path;
    }

    /// <summary>
    /// Checks to see if we can write to the license directory, elevates permissions and
    /// creates the folder, if necessary to create the user' folder
    /// </summary>
    /// <param name="writeToUsersAppData">If <c>true</c> then checks that we can write to user' folder, otherwise checks for local app data.</param>
    /// <returns><c>true</c> if we can write to the specified license folder; otherwise <c>false</c></returns>
    public static bool ElevateAndCreateLicenseFolder(bool writeToUsersAppData)
    {
      // The path is resolved without creating anything, so an existing folder returns true at
      // once. Otherwise creation is attempted, and the result is whether the folder exists
      // afterwards.
      var folder = LicenseFolder(writeToUsersAppData, false);
      if (Directory.Exists(folder))
      {
        MakeWritable(folder);
        return true;
      }
      CreateLicenseFolder(writeToUsersAppData);
      MakeWritable(folder);
      return Directory.Exists(folder);
    }

    static void MakeWritable(string folder)
    {
      try
      {

      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// GetDataDirectory is asked to elevate and create first, with Directory.CreateDirectory as a
    /// second attempt. Any creation error is swallowed, and the result only reports whether the
    /// folder exists at the end.
    /// </summary>
    public static bool CreateLicenseFolder(bool bUser)
    {
      string folder = LicenseFolder(bUser, true);

      bool bValid = Directory.Exists(folder);
      if (!bValid)
      {
        try
        {
          Directory.CreateDirectory(folder);
        }
        catch
        {
        }
        bValid = Directory.Exists(folder);
      }

      return bValid;
    }

    /// <summary>
    /// Builds folder + separator + client file name + "." + "lic". For example, folder F and client
    /// name N give "F\N.lic" on Windows; elevateAndCreateFolder is forwarded to LicenseFolder.
    /// </summary>
    public static string LicensePath(ZooLicenseHeader header, bool bUser, bool elevateAndCreateFolder)
    {
      string folder = LicenseFolder(bUser, elevateAndCreateFolder);
      StringBuilder path = new StringBuilder(folder);
      path.AppendFormat("{0}{1}.{2}", Path.DirectorySeparatorChar, header.ClientFileName(), LicenseExtension());
      return path.ToString();
    }

    /// <summary>
    /// Always uses the per-user folder without creating it and uses the "chk" extension, so a
    /// checkout file sits beside the user's .lic file under the same base name.
    /// </summary>
    public static string LicenseCheckoutPath(ZooLicenseHeader header)
    {
      string folder = LicenseFolder(true, false);
      StringBuilder path = new StringBuilder(folder);
      path.AppendFormat("{0}{1}.{2}", Path.DirectorySeparatorChar, header.ClientFileName(), LicenseCheckoutExtension());
      string l_path = path.ToString();
      return l_path;
    }

    public static string LicenseExtension()
    {
      return APP_EXTENSION;
    }

    public static string LicenseCheckoutExtension()
    {
      return CHK_EXTENSION;
    }

    /// <summary>
    /// Null or empty paths return false without reaching File.Exists.
    /// </summary>
    public static bool FindLicensePath(string path)
    {
      bool bValid = false;
      if (!string.IsNullOrEmpty(path))
        bValid = File.Exists(path);

      return bValid;
    }

    public static string RegistrySubKey()
    {
      StringBuilder sub_key = new StringBuilder("Software");
      // This builds "Software\TelteRa\Rhinoceros\5.0\License Manager" with
      // Path.DirectorySeparatorChar, so the backslash form holds only on Windows.
      sub_key.AppendFormat("{0}{1}{0}{2}{0}{3}{0}{4}", Path.DirectorySeparatorChar, APP_COMPANY, APP_NAME, APP_VERSION, APP_TITLE);
      return sub_key.ToString();
    }

    public static string RegistryValueName()
    {
      return APP_KEY_NAME;
    }

    /// <summary>
    /// Windows Vista reports major version 6, so any major version above 5 passes.
    /// </summary>
    public static bool IsWindowsVistaOrHigher()
    {
      var v = Environment.OSVersion.Version;
      return v.Major > 5;
    }

    /// <summary>
    /// Any exception from the identity or role lookup leaves the result false, so a failed check
    /// looks the same as a user who is not an administrator.
    /// </summary>
    public static bool IsRunningAsAdministrator()
    {
      bool bIsRunningAsAdmin = false;
      try
      {
        // Get current Windows user
        WindowsIdentity wuCurrentIdentity = WindowsIdentity.GetCurrent();

        if (null != wuCurrentIdentity)
        {
          // Get current Windows user principal
          WindowsPrincipal wpPrincipal = new WindowsPrincipal(wuCurrentIdentity);

          var value = WindowsBuiltInRole.Administrator;
          // Return TRUE if user is in role "Administrator"
          bIsRunningAsAdmin = wpPrincipal.IsInRole(value);
        }
      }
      // If error, return FALSE.
      catch
      {
      }
      return bIsRunningAsAdmin;
    }

    // get registered owner
    // return value is null if the registration key does not exist
    // return value is string.Empty, it means the software has not been registered
    public static string RegisteredOwner()
    {
      // Stays empty when an exception is thrown, for example when the value is not a string. A key
      // that exists without a "name" value gives null from GetValue, just as a missing key does.
      string owner = string.Empty;

      try
      {
        // test for 32 bit windows (so as to enable reading url for 32 bit setup on either 32 or 64 bit windows)
        var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        const string regkey = @"SOFTWARE\TelteRa\Registration";
        RegistryKey subKey = key.OpenSubKey(regkey);
        if (null == subKey)
          return null;

        // get 32/64-bit Windows registry value
        owner = (string)subKey.GetValue("name");
        subKey.Close();
      }
      catch
      {
      }

      return owner;
    }

    // get registered organization
    // return value is null if the registration key does not exist
    // return value is string.Empty, it means the software has not been registered
    public static string RegisteredOrganization()
    {
      // Follows the same null and empty rules as RegisteredOwner, reading the "organization" value
      // instead.
      string organization = string.Empty;

      try
      {
        // test for 32 bit windows (so as to enable reading url for 32 bit setup on either 32 or 64 bit windows)
        var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        const string regkey = @"SOFTWARE\TelteRa\Registration";
        RegistryKey subKey = key.OpenSubKey(regkey);
        if (null == subKey)
          return null;

        // get 32/64-bit Windows registry value
        organization = (string)subKey.GetValue("organization");
        subKey.Close();
      }
      catch
      {
      }

      return organization;
    }

    /// <summary>
    /// Lazy process-wide caches: an empty string or 0 means not yet resolved, so a lookup that
    /// yields nothing is retried on the next call.
    /// </summary>
    static string g_local_host_name = string.Empty;
    static string g_local_user_name = string.Empty;
    static int g_local_process_id = 0;

    public static string LocalUserName()
    {
      if (string.IsNullOrEmpty(g_local_user_name))
        g_local_user_name = Environment.UserName;

      return g_local_user_name;
    }

    /// <summary>
    /// Falls back in order to the DNS host name, then the first IPv4 address, then
    /// Environment.MachineName. The first non-empty result is cached for later calls.
    /// </summary>
    public static string LocalHostName()
    {
      if (string.IsNullOrEmpty(g_local_host_name))
        g_local_host_name = LookupHostName();

      if (string.IsNullOrEmpty(g_local_host_name))
        g_local_host_name = LocalIPAddress();

      if (string.IsNullOrEmpty(g_local_host_name))
        g_local_host_name = Environment.MachineName;

      return g_local_host_name;
    }

    /// <summary>
    /// Returns the first IPv4 address of this machine, skipping IPv6 entries. Returns null when
    /// there is none or DNS throws.
    /// </summary>
    public static string LocalIPAddress()
    {
      string ipAddress = null;
      try
      {
        IPHostEntry ipHostInfo = Dns.GetHostEntry(Dns.GetHostName());
        foreach (var ip in ipHostInfo.AddressList)
        {
          if (ip.AddressFamily == AddressFamily.InterNetwork)
          {
            ipAddress = ip.ToString();
            break;
          }
        }
      }
      catch
      {
      }
      return ipAddress;
    }

    public static int LocalProcessId()
    {
      // 0 marks the cache as empty, since it is the field's initial value.
      if (0 == g_local_process_id)
        g_local_process_id = Process.GetCurrentProcess().Id;

      return g_local_process_id;
    }

    /// <summary>
    /// Combines the three cached local identity values into one ZooLicenseUser.
    /// </summary>
    public static ZooLicenseUser LocalLicenseUser()
    {
      ZooLicenseUser user = new ZooLicenseUser
      {
        UserName = LocalUserName(),
        HostName = LocalHostName(),
        ProcessId = LocalProcessId()
      };
      return user;
    }

    /// <summary>
    /// Resolves this machine's own name through DNS and returns empty when either lookup throws.
    /// </summary>
    public static string LookupHostName()
    {
      string host_name = string.Empty;
      try
      {
        string name = Dns.GetHostName();
        host_name = LookupHostName(name);
      }
      catch
      {
      }
      return host_name;
    }

    public static bool IsIpAddress(string ipString)
    {
      if (string.IsNullOrEmpty(ipString))
        return false;
      IPAddress address;
      bool val = IPAddress.TryParse(ipString, out address);
      return val;
    }

    /// <summary>
    /// Returns null for empty input and returns the input unchanged when it is already an IP
    /// address. Otherwise returns the name DNS reports for the host, or empty when resolution
    /// throws.
    /// </summary>
    public static string LookupHostName(string host)
    {
      if (string.IsNullOrEmpty(host))
        return null;

      if (IsIpAddress(host))
        return host;

      string host_name = string.Empty;
      try
      {
        IPHostEntry hostInfo = Dns.GetHostEntry(host);
        host_name = hostInfo.HostName;
      }
      catch
      {
      }
      return host_name;
    }

    /// <summary>
    /// Returns the first IPv4 address for host, or empty when there is none or resolution throws. A
    /// null host also ends up empty, because GetHostEntry's argument exception is caught.
    /// </summary>
    public static string LookupIpAddress(string host)
    {
      string ipString = string.Empty;
      try
      {
        IPHostEntry hostInfo = Dns.GetHostEntry(host);

        foreach (IPAddress address in hostInfo.AddressList)
        {
          if (address.AddressFamily == AddressFamily.InterNetwork)
          {
            ipString = address.ToString();
            break;
          }
        }
      }
      catch
      {
      }
      return ipString;
    }

    #region zoo server name and validation

    /// <summary>
    /// Empty means no name has been found yet, so ZooServerName rereads the registry on every call
    /// until a value turns up or SetZooServerName supplies one.
    /// </summary>
    static string g_zoo_server_name = string.Empty;

    public static string ZooServerName()
    {
      if (string.IsNullOrEmpty(g_zoo_server_name))
        ReadZooServerKey();

      return g_zoo_server_name;
    }

    public static string DefaultServerName()
    {
      return DEFAULT_SERVER_NAME;
    }

    /// <summary>
    /// Only updates the cache; nothing reaches the registry until WriteZooServerKey() is called.
    /// </summary>
    public static void SetZooServerName(string zooServerName)
    {
      g_zoo_server_name = zooServerName;
    }

    /// <summary>
    /// Empty when no server is configured. Otherwise follows LookupHostName's rules, so a
    /// configured IP address comes back as it is.
    /// </summary>
    public static string ZooHostName()
    {
      string hostname = string.Empty;
      string zooServerName = ZooServerName();
      if (!string.IsNullOrEmpty(zooServerName))
      {
        hostname = LookupHostName(zooServerName);
      }
      return hostname;
    }

    /// <summary>
    /// Returns null when the machine has no DNS domain or the domain query throws. Otherwise
    /// returns whatever LookupHostName gives for the qualified default name.
    /// </summary>
    public static string DefaultHostName()
    {
      var local_server_name = DefaultServerName();
      string dns_suffix = null;
      try
      {
        dns_suffix = IPGlobalProperties.GetIPGlobalProperties().DomainName;
      }
      catch
      {
      }

      if (!string.IsNullOrEmpty(dns_suffix))
      {
        // The default name is qualified with the machine's domain. For example, with suffix
        // "Corp.Local" the host looked up is "__teltera.__zoo5.corp.local".
        var default_server_name = string.Format("{0}.{1}", local_server_name, dns_suffix.ToLowerInvariant());
        var hostname = LookupHostName(default_server_name);
        return hostname;
      }
      return null;
    }

    /// <summary>
    /// For each DNS server address on every interface that is up, asks dig for its reverse name.
    /// Returns the last two labels of the first answer that has at least two, so "ns1.corp.local"
    /// gives "corp.local". An empty answer splits into one token and is skipped. Any exception,
    /// such as dig not being available, ends the search with null.
    /// </summary>
    internal static string GetPrimaryDnsSuffix()
    {
      try
      {
        var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
        foreach (var networkInterface in networkInterfaces)
        {
          if (networkInterface.OperationalStatus == OperationalStatus.Up)
          {
            var properties = networkInterface.GetIPProperties();
            var addresses = properties.DnsAddresses;
            foreach (var address in addresses)
            {
              var fqname = RunDigCommand(address.ToString());
              var tokens = fqname.Split('.');
              if (tokens.Length >= 2)
              {
                return string.Format("{0}.{1}", tokens[tokens.Length - 2], tokens[tokens.Length - 1]);
              }
            }
          }
        }
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Runs "dig +short -x address" for a reverse lookup and returns its output without trailing
    /// newline characters or dots, so "ns1.corp.local.\n" becomes "ns1.corp.local". Standard error
    /// is drained asynchronously so it cannot fill up while standard output is read to the end.
    /// </summary>
    internal static string RunDigCommand(string address)
    {
      var process = new Process();
      process.StartInfo.FileName = "dig";
      process.StartInfo.Arguments = "+short -x " + address;
      process.StartInfo.UseShellExecute = false;
      process.StartInfo.RedirectStandardOutput = true;
      process.StartInfo.RedirectStandardError = true;
      process.StartInfo.UseShellExecute = false;
      process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
      process.Start();
      process.BeginErrorReadLine();

      // To avoid deadlocks, always read the output stream first and then wait.
      string output = process.StandardOutput.ReadToEnd(); 
      output = output.TrimEnd(Environment.NewLine.ToCharArray());
      output = output.TrimEnd('.'); // remove any trailing periods returned by dig
      return output;
    }

    /// <summary>
    /// Prefers the configured server's host name and falls back to the domain-qualified default.
    /// The result may be empty or null when neither resolves.
    /// </summary>
    public static string ChannelHostName()
    {
      var host_name = ZooHostName();
      if (string.IsNullOrEmpty(host_name))
      {
        host_name = DefaultHostName();
      }
      return host_name;
    }

    /// <summary>
    /// Empty when no host name is found or that host has no IPv4 address.
    /// </summary>
    public static string ChannelIpAddress()
    {
      string ipAddress = string.Empty;
      string host_name = ChannelHostName();
      if (!string.IsNullOrEmpty(host_name))
      {
        ipAddress = LookupIpAddress(host_name);
      }
      return ipAddress;
    }

    /// <summary>
    /// Succeeds as soon as the configured server's host answers Echo. Otherwise tries the default
    /// host; if that answers while a name was configured, the stored registry value is removed so
    /// later reads fall through to the default. The cached g_zoo_server_name is left as it was.
    /// </summary>
    public static bool VerifyZooServerExists()
    {
      string zooserver_name = ZooServerName();
      if (!string.IsNullOrEmpty(zooserver_name))
      {
        var hostName = ZooHostName();
        if (!string.IsNullOrEmpty(hostName))
        {
          if (PingZooServer(hostName))
          {
            return true;
          }
        }
      }

      var default_hostname = DefaultHostName();
      if (!string.IsNullOrEmpty(default_hostname))
      {
        if (PingZooServer(default_hostname))
        {
          if (!string.IsNullOrEmpty(zooserver_name))
          {
            RemoveZooServerKey();
          }
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Checks HKEY_CURRENT_USER first, then HKEY_LOCAL_MACHINE, both in the 32-bit view, and stops
    /// at the first non-empty value, which is cached trimmed. An error in one pass is swallowed and
    /// the next hive is tried. Returns false when neither hive yields a name.
    /// </summary>
    public static bool ReadZooServerKey()
    {
      bool bSuccess = false;
      string key_name = RegistrySubKey();
      string value_name = RegistryValueName();
      for (int iPass = 0; iPass < 2; iPass++)
      {
        try
        {
          // test for 32 bit windows (so as to enable reading url for 32 bit setup on either 32 or 64 bit windows)
          RegistryKey base_key;
          if (0 == iPass)
            base_key = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
          else
            base_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
          if (null != base_key)
          {
            RegistryKey subKey = base_key.OpenSubKey(key_name);
            if (null != subKey)
            {
              // get 32/64-bit Windows registry value
              string server_name = (string)subKey.GetValue(value_name);
              g_zoo_server_name = server_name.Trim();
              subKey.Close();
            }
            base_key.Close();
          }
        }
        catch
        {
        }

        if (!string.IsNullOrEmpty(g_zoo_server_name))
        {
          bSuccess = true;
          break;
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Persists whatever name is currently cached, whether it came from SetZooServerName or
    /// ReadZooServerKey.
    /// </summary>
    public static bool WriteZooServerKey()
    {
      return WriteZooServerKey(g_zoo_server_name);
    }

    /// <summary>
    /// Clears the value from both hives, then writes to HKEY_LOCAL_MACHINE, falling back to
    /// HKEY_CURRENT_USER when that fails, for instance without rights to the machine hive. True
    /// means one hive now holds the name; the loop stops after the first success.
    /// </summary>
    public static bool WriteZooServerKey(string zooServerName)
    {
      // remove all previous registry entries
      RemoveZooServerKey();

      // When the argument is empty, the result is true after only clearing the values.
      if (string.IsNullOrEmpty(zooServerName))
        return true;

      bool bSuccess = false;

      if (!string.IsNullOrEmpty(zooServerName))
      {
        string key_name = RegistrySubKey();
        string value_name = RegistryValueName();

        for (int iPass = 0; iPass < 2; iPass++)
        {
          try
          {
            // test for 32 bit windows (so as to enable reading url for 32 bit setup on either 32 or 64 bit windows)
            RegistryKey base_key;
            if (0 == iPass)
              base_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            else
              base_key = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
            if (null != base_key)
            {
              RegistryKey subKey = base_key.CreateSubKey(key_name);
              if (null != subKey)
              {
                // The stored value is the zooServerName argument.
                subKey.SetValue(value_name, zooServerName);
                subKey.Close();
                bSuccess = true;
              }
              base_key.Close();
            }
          }
          catch
          {
          }

          if (bSuccess)
            break;
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Deletes only the value, never the key, from both hives. DeleteValue with false does not
    /// throw for a missing value, and any other failure in either hive is ignored.
    /// </summary>
    public static void RemoveZooServerKey()
    {
      string key_name = RegistrySubKey();
      string value_name = RegistryValueName();

      for (int iPass = 0; iPass < 2; iPass++)
      {
        try
        {
          // test for 32 bit windows (so as to enable reading url for 32 bit setup on either 32 or 64 bit windows)
          RegistryKey base_key;
          if (0 == iPass)
            base_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
          else
            base_key = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
          if (null != base_key)
          {
            RegistryKey subKey = base_key.OpenSubKey(key_name, true);
            if (null != subKey)
            {
              subKey.DeleteValue(value_name, false);
              subKey.Close();
            }
            base_key.Close();
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Opens a WCF basic HTTP channel to the fixed client path on port 80 of hostName and calls
    /// Echo. Any exception, such as a refused connection or a timeout, makes the result false.
    /// </summary>
    public static bool PingZooServer(string hostName)
    {
      if (string.IsNullOrEmpty(hostName))
        return false;

      bool bSuccess = false;
      try
      {
        BasicHttpBinding binding = new BasicHttpBinding();
        string url = string.Format("http://{0}:80/teltera/zoo/5/client/basic", hostName);
        var endpoint = new EndpointAddress(url);
        var cf = new ChannelFactory<IZooClientService>(binding, endpoint);
        var channel = cf.CreateChannel();
        channel.Echo(hostName);
        bSuccess = true;
      }
      catch
      {
      }

      return bSuccess;
    }

    #endregion

    #endregion
  }

  /// <summary>
  /// Wraps one ZooClient.settings XML file, either per-user or shared, loaded in the constructor.
  /// The static methods open a fresh instance for every operation, so each read reloads the file
  /// and each write saves it straight away.
  /// </summary>
  internal class ZooClientSettingsXmlFile
  {
    #region readonly members
    readonly bool m_user;
    readonly string m_file_name;
    /// <summary>
    /// Element named ZooClient, or null when the file could not be loaded or created.
    /// </summary>
    readonly XmlNode m_root;
    readonly XmlDocument m_doc;
    #endregion
    #region constructors
    /// <summary>
    /// createIfNotFoundOrInvalid also lets GetXmlDocument create the folder and replace a file that
    /// cannot be used.
    /// </summary>
    public ZooClientSettingsXmlFile(bool user, bool createIfNotFoundOrInvalid)
    {
      m_user = user;
      m_doc = GetXmlDocument(user, out m_file_name, out m_root, createIfNotFoundOrInvalid);
    }
    #endregion constructors
    #region properties
    /// <summary>
    /// False when the folder or file is missing and creation was not allowed, or when an existing
    /// file was unreadable or lacked its root and was discarded.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return (null != m_doc && null != m_root);
      }
    }
    public bool IsUser
    {
      get
      {
        return m_user;
      }
    }
    public string FileName
    {
      get
      {
        return m_file_name;
      }
    }
    public XmlNode Root
    {
      get
      {
        return m_root;
      }
    }
    public XmlDocument Doc
    {
      get
      {
        return m_doc;
      }
    }
    #endregion properties
    #region save
    /// <summary>
    /// Writes the in-memory document back to FileName. Returns false when the wrapper is invalid,
    /// or after reporting the exception when saving throws.
    /// </summary>
    public bool Save()
    {
      if (!IsValid)
        return false;
      try
      {
        Doc.Save(FileName);
        return true;
      }
      catch (Exception e)
      {
        ExceptionReport(e);
      }
      return false;
    }
    #endregion save
    #region helper_functions
    #region xml read/write
    /// <summary>
    /// An existing file is loaded and its top-level ZooClient element becomes the root. A file that
    /// fails to parse, or that lacks the root when creation is not allowed, is deleted and treated
    /// as missing. When creation is allowed and no document remains, a new file holding an empty
    /// ZooClient element is written and then reloaded.
    /// </summary>
    XmlDocument GetXmlDocument(bool user, out string fileName, out XmlNode root, bool createIfNotFoundOrInvalid)
    {
      root = null;
      fileName = null;

      // Passes false so GetDataDirectory never elevates or creates here; the folder is created
      // below only when the caller allows it.
      string folder = ZooClientSettings.LicenseFolder(user, false);

      if (String.IsNullOrWhiteSpace(folder))
      {
        return null;
      }

      if (!Directory.Exists(folder))
      {
        if (!createIfNotFoundOrInvalid)
          return null;
        try
        {
          Directory.CreateDirectory(folder);
        }
        catch
        {
        }
        if (!Directory.Exists(folder))
          return null;
      }

      fileName = folder + "ZooClient.settings";

      XmlDocument doc = null;
      if (File.Exists(fileName))
      {
        // settings file exists
        doc = new XmlDocument();
        try
        {
          doc.Load(fileName);
          root = doc.SelectSingleNode("ZooClient");
          if (null == root && createIfNotFoundOrInvalid)
          {
            // creates the root node
            root = doc.CreateNode(XmlNodeType.Element, "ZooClient", null);
          }
          else if (null == root)
          {
            doc = null;
            // invalid settings file.
            // Just delete it
            try
            {
              File.Delete(fileName);
            }
            catch
            {
            }
          }
        }
        catch (Exception e)
        {
          ExceptionReport(e);
          doc = null;
          try
          {
            File.Delete(fileName);
          }
          catch
          {
          }
        }
      }

      // Returns a loaded document, or null when creation is not allowed; only the create path goes
      // on.
      if (null != doc || !createIfNotFoundOrInvalid)
        return doc;

      // create settings file
      XmlWriterSettings settings = new XmlWriterSettings
      {
        Encoding = UTF8Encoding.UTF8,
        Indent = true,
        IndentChars = "  "
      };
      // The using block closes the writer so the file is complete on disk before it is loaded
      // again below.
      using (XmlWriter writer = XmlWriter.Create(fileName, settings))
      {
        writer.WriteStartDocument();
        writer.WriteComment("Zoo client settings file writen by Rhino");
        writer.WriteStartElement("ZooClient");
        writer.WriteEndElement();
        writer.WriteEndDocument();
      }

      // load created settings file
      doc = new XmlDocument();
      doc.Load(fileName);
      root = doc.SelectSingleNode("ZooClient");

      return doc;
    }
    #endregion
    #region exception
    /// <summary>
    /// Finds Rhino.Runtime.HostUtils.ExceptionReport by reflection at run time, with no
    /// compile-time reference. If the type or method is not found, the exception is dropped without
    /// a report.
    /// </summary>
    public static void ExceptionReport(Exception exception)
    {
      Type t = Type.GetType("Rhino.Runtime.HostUtils");
      if (null == t)
        return;
      var mi = t.GetMethod("ExceptionReport", new Type[] { typeof(System.Exception) });
      if (null == mi)
        return;
      mi.Invoke(null, new object[] { exception });
    }
    #endregion
    #region registry
    /// <summary>
    /// Pass 0 reads the shared file and pass 1 the per-user file; the first non-empty attribute
    /// value wins. This is the reverse of the registry read order in
    /// ZooClientSettings.ReadZooServerKey.
    /// </summary>
    public static bool ReadZooServerKey(out string value)
    {
      value = null;
      string key_name = ToXmlKeyName(ZooClientSettings.RegistrySubKey());
      string value_name = ToXmlKeyName(ZooClientSettings.RegistryValueName());
      for (int iPass = 0; iPass < 2; iPass++)
      {
        if (GetAttributeValue(1 == iPass, key_name, value_name, out value) && !string.IsNullOrEmpty(value))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Writes to the shared file and uses the per-user file only when that write fails; || skips
    /// the second call after a success.
    /// </summary>
    public static bool WriteZooServerKey(string zooServerName)
    {
      string key_name = ToXmlKeyName(ZooClientSettings.RegistrySubKey());
      string value_name = ToXmlKeyName(ZooClientSettings.RegistryValueName());
      return WriteAttributeValue(false, key_name, value_name, zooServerName) || WriteAttributeValue(true, key_name, value_name, zooServerName);
    }

    /// <summary>
    /// Removes the attribute from every matching key element in both files and saves each valid
    /// file even when nothing changed. Passing false means missing files are not created.
    /// </summary>
    public static void RemoveZooServerKey()
    {
      string key_name = ToXmlKeyName(ZooClientSettings.RegistrySubKey());
      string value_name = ToXmlKeyName(ZooClientSettings.RegistryValueName());
      for (int iPass = 0; iPass < 2; iPass++)
      {
        ZooClientSettingsXmlFile file = new ZooClientSettingsXmlFile(1 == iPass, false);
        if (!file.IsValid)
          continue;
        var nodes = file.Root.SelectNodes(key_name);
        if (null != nodes)
        {
          foreach (XmlNode node in nodes)
          {
            if (null != node.Attributes)
              node.Attributes.RemoveNamedItem(value_name);
          }
        }
        file.Save();
      }
    }

    // Convert registry key paths to xml element names
    // by replacing spaces and path separators with underscores
    public static string ToXmlKeyName(string value)
    {
      // For example, "Software\TelteRa\Rhinoceros\5.0\License Manager" becomes
      // "Software_TelteRa_Rhinoceros_5.0_License_Manager".
      string key_name = value.Replace(' ', '_').Replace('/', '_').Replace('\\', '_');
      return key_name;
    }

    /// <summary>
    /// Returns false when the file, the key element or the attribute is missing. On true, value
    /// holds the attribute's text.
    /// </summary>
    public static bool GetAttributeValue(bool user, string key, string attribute, out string value)
    {
      value = null;

      ZooClientSettingsXmlFile file = new ZooClientSettingsXmlFile(user, false);
      if (!file.IsValid)
        return false;

      XmlNode key_node = file.Root.SelectSingleNode(key);
      if (null == key_node)
        return false;

      if (null != key_node.Attributes)
      {
        XmlNode value_node = key_node.Attributes.GetNamedItem(attribute);
        if (null == value_node)
          return false;
        value = value_node.Value;
      }

      return true;
    }

    /// <summary>
    /// Opens the file with creation allowed, adds the key element and the attribute under the root
    /// when they are absent, sets the value and saves. Any exception is reported and the result is
    /// false.
    /// </summary>
    public static bool WriteAttributeValue(bool user, string key, string attribute, string value)
    {
      try
      {
        ZooClientSettingsXmlFile file = new ZooClientSettingsXmlFile(user, true);
        if (!file.IsValid)
          return false;

        XmlNode key_node = file.Root.SelectSingleNode(key);
        if (null == key_node)
        {
          // The element name comes from ToXmlKeyName, so it contains no spaces or path separators.
          key_node = file.Doc.CreateNode(XmlNodeType.Element, key, null);
          file.Root.AppendChild(key_node);
        }

        if (null != key_node.Attributes)
        {
          XmlNode attr_value = key_node.Attributes.GetNamedItem(attribute);
          if (null == attr_value)
          {
            attr_value = file.Doc.CreateNode(XmlNodeType.Attribute, attribute, null);
            key_node.Attributes.Append(attr_value as XmlAttribute);
          }
          // Save failures are reported inside Save, and the method then returns false.
          attr_value.Value = value;
        }

        return file.Save();
      }
      catch (Exception e)
      {
        ExceptionReport(e);
      }
      return false;
    }
    #endregion registry
    #endregion
  }
}
