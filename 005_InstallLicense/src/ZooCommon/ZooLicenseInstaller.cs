using System;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using InstallLicense;
using TelteRa.License;

namespace ZooCommon
{
  /// <summary>
  /// The jobs of the installer's verbs /install, /uninstall and /isinstalled. Each returns the
  /// process exit code: 0 (ExitCode.Success) when done, 1 (ExitCode.Failure) otherwise.
  /// </summary>
  public static class ZooLicenseInstaller
  {
    public static string AssemblyName()
    {
      return typeof(ZooLicenseInstaller).Assembly.GetName().Name;
    }

    public static string AssemblyCopyright()
    {
      var attribute = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(typeof(ZooLicenseInstaller).Assembly, typeof(AssemblyCopyrightAttribute));
      return attribute == null ? string.Empty : attribute.Copyright;
    }

    /// <summary>
    /// 0 when a licence for the product id and build type is installed, 1 otherwise.
    /// </summary>
    public static int IsInstalled(string productId, string buildType)
    {
      Guid id;
      LicenseBuildType build;
      if (!ParseProductId(productId, out id) || !ParseBuildType(buildType, out build))
        return (int)ExitCode.Failure;

      var license = new ZooLicense();
      license.Header.ProductId = id;
      if (license.Read() && license.Header.ProductBuildType == build)
        return (int)ExitCode.Success;
      return (int)ExitCode.Failure;
    }

    /// <summary>
    /// Deletes the product's licence files (user and all-users folders, licence and checkout);
    /// 0 when one was deleted, 1 when there was none or it could not be deleted.
    /// </summary>
    public static int UninstallLicense(string productId)
    {
      Guid id;
      if (!ParseProductId(productId, out id))
        return (int)ExitCode.Failure;

      var header = new ZooLicenseHeader { ProductId = id };
      bool deleted = false;
      foreach (bool user in new[] { true, false })
      {
        var path = ZooClientSettings.LicensePath(header, user, false);
        deleted |= ZooLicense.Delete(path);
        deleted |= ZooLicense.Delete(System.IO.Path.ChangeExtension(path, ZooClientSettings.LicenseCheckoutExtension()));
      }
      if (!deleted)
        Console.WriteLine("No license for product {0} was uninstalled", id);
      return deleted ? (int)ExitCode.Success : (int)ExitCode.Failure;
    }

    /// <summary>
    /// ID LICENSE SN TITLE BUILD [OWNER [ORG [COUNT [DATE]]]] installs a standalone licence;
    /// ID BUILD [ZOO] installs a network licence served by the Zoo server.
    /// </summary>
    public static int InstallLicense(string[] args)
    {
      if (args.Length != 2 && args.Length != 3 && args.Length < 5)
      {
        Console.WriteLine("Syntax: {0} /Install ID LICENSE SN TITLE BUILD [OWNER [ORG [COUNT [DATE]]]]", AssemblyName());
        Console.WriteLine("  or");
        Console.WriteLine("Syntax: {0} /Install ID BUILD [ZOO]", AssemblyName());
        return (int)ExitCode.Failure;
      }

      Guid id;
      LicenseBuildType build;
      if (!ParseProductId(args[0], out id) || !ParseBuildType(args.Length < 5 ? args[1] : args[4], out build))
        return (int)ExitCode.Failure;

      return args.Length < 5
        ? InstallNetworkLicense(id, build, args.Length == 3 ? args[2] : null)
        : InstallStandaloneLicense(id, build, args);
    }

    static int InstallStandaloneLicense(Guid id, LicenseBuildType build, string[] args)
    {
      // The licence string must hold a valid key; its own checks refuse it otherwise.
      try
      {
        new License(args[1]);
      }
      catch (ValidationException e)
      {
        Console.WriteLine(LicenseUtil.ValidationReturnCodeDescription(e.ValidationStatus, e.Message));
        for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
          Console.WriteLine("  {0}", inner.Message);
        return (int)ExitCode.Failure;
      }

      var license = new ZooLicense();
      license.NodeType = LicenseNodeType.Standalone;
      license.Owner = Argument(args, 5) ?? ZooClientSettings.RegisteredOwner() ?? string.Empty;
      if (string.IsNullOrEmpty(license.Owner))
        license.Owner = ZooClientSettings.LocalUserName();
      license.Header.ProductId = id;
      license.Header.ProductBuildType = build;
      license.Data.ProductLicense = args[1];
      license.Data.SerialNumber = args[2];
      license.Data.LicenseTitle = args[3];
      license.Data.Organization = Argument(args, 6) ?? ZooClientSettings.RegisteredOrganization() ?? string.Empty;
      int count;
      if (Argument(args, 7) != null && int.TryParse(args[7], out count))
        license.Data.LicenseCount = count;
      DateTime date;
      if (Argument(args, 8) != null && DateTime.TryParse(args[8], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
        license.Data.ExpirationDate = date;

      if (!license.Write())
      {
        Console.WriteLine(LicenseUtil.ValidationReturnCodeDescription(ValidationStatus.UnableToWriteFile));
        return (int)ExitCode.Failure;
      }
      return (int)ExitCode.Success;
    }

    static int InstallNetworkLicense(Guid id, LicenseBuildType build, string zooServerName)
    {
      if (!string.IsNullOrEmpty(zooServerName))
      {
        ZooClientSettings.SetZooServerName(zooServerName);
        ZooClientSettings.WriteZooServerKey(zooServerName);
      }

      // A network licence is served by the Zoo server; without an answer from it nothing is installed.
      if (!ZooClientSettings.VerifyZooServerExists())
      {
        Console.WriteLine("Unable to connect to the Zoo server '{0}'", ZooClientSettings.ZooServerName());
        return (int)ExitCode.Failure;
      }

      // The network licence is the one the Zoo server hands out; the installer only stores it.
      ZooLicense license = null;
      try
      {
        string url = string.Format("http://{0}:80/teltera/zoo/5/client/basic", ZooClientSettings.ChannelHostName());
        var factory = new ChannelFactory<IZooClientService>(new BasicHttpBinding(), new EndpointAddress(url));
        license = factory.CreateChannel().LoanOutLicense(ZooClientSettings.LocalLicenseUser(), id, (int)build, string.Empty);
      }
      catch (Exception e)
      {
        Log.Message("ZooLicenseInstaller: LoanOutLicense failed: {0}", e.Message);
      }
      if (ZooLicense.IsNotValid(license))
      {
        Console.WriteLine("The Zoo server '{0}' has no license for product {1}", ZooClientSettings.ZooServerName(), id);
        return (int)ExitCode.Failure;
      }
      if (!license.Write())
      {
        Console.WriteLine(LicenseUtil.ValidationReturnCodeDescription(ValidationStatus.UnableToWriteFile));
        return (int)ExitCode.Failure;
      }
      return (int)ExitCode.Success;
    }

    static string Argument(string[] args, int index)
    {
      return args.Length > index && !string.IsNullOrEmpty(args[index]) ? args[index] : null;
    }

    static bool ParseProductId(string value, out Guid id)
    {
      if (Guid.TryParse(value, out id))
        return true;
      Console.WriteLine("Invalid product ID: {0}", value);
      return false;
    }

    static bool ParseBuildType(string value, out LicenseBuildType build)
    {
      if (Enum.TryParse(value, true, out build) && Enum.IsDefined(typeof(LicenseBuildType), build))
        return true;
      Console.WriteLine("Invalid build type: {0}", value);
      return false;
    }
  }
}
