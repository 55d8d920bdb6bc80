/*
 * Holds the wizard's shared state and builds it from command-line arguments. The constructor
 * strips "Debug" flags and parses options. It then finds the license string from a cdkey option,
 * from a transport option, or from the license file of the product whose GUID is the first
 * argument. Several paths stop early by setting ExitCode: a network license, a reminder deferred
 * to today, or an empty transport format from the cdkey path. These leave the later properties
 * unset. After construction, GetInitialStep picks the first wizard page from this state.
 * SaveValidationCode later installs a code and, when the license came from a file, writes it back.
 * Registration and DbContext are created on first access and then reused.
 */
using InstallLicense.Model;
using InstallLicense.View;
using InstallLicense.ViewModels;
using InstallLicense.ViewModels.ManualValidation;
using InstallLicense.ViewModels.Step2;
using InstallLicense.ViewModels.Step3;
using InstallLicense.ViewModels.Step4;
using TelteRa.License;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Product = InstallLicense.Model.Product;

namespace InstallLicense
{
  public class ValidateData
  {
    public string TransportFormat { get; private set; }
    public bool StartOnSecondPage { get; private set; }
    public string CdKey { get; private set; }
    public License License { get; private set; }
    public Product Product { get; private set; }
    public string ValidatedTransportFormat { get; set; }
    public int GracePeriodDaysLeft { get; private set; }
    public string InitialErrorMessage { get; set; }
    /// <summary>
    /// Parses CdKey again on every read; nothing is cached.
    /// </summary>
    public bool RequireUpgradeKey
    {
      get
      {
        return LicenseUtil.GetKeyUpgrade(CdKey);
      }
    }

    public bool SaveLicenseToFile { get; set; }
    public bool SkipRegistration { get; set; }
    public bool CalledFromZoo { get; set; }

    Registration registration;
    public Registration Registration
    {
      get
      {
        return registration ?? (registration = new Registration());
      }
    }

    /// <summary>
    /// Null until one of the constructor's early exits or a later step sets it.
    /// </summary>
    public ValidationStatus? ExitCode { get; set; }
    public uint Locale { get; set; }

    public IValidationWizardController Controller { get; set; }

    DbContext context;
    public DbContext DbContext
    {
      get
      {
        return context ?? (context = new DbContext());
      }
    }

    public IWebProxy Proxy { get; set; }

    public string ValidationServer { get; set; }

    public string PingUrl
    {
      get { return ValidationServer + "/ping"; }
    }

    public string ValidationUrl
    {
      get { return ValidationServer + "/license/validate"; }
    }

    public string ValidationCode { get; set; }

    public ValidateData(List<string> args)
    {

      // Walks backward so RemoveAt does not skip entries. Every "Debug" entry is gone before
      // options are parsed and before args[0] is read as the product ID.
      for (var i = args.Count - 1; i >= 0; i--)
      {
        if (args[i] == "Debug")
        {
          args.RemoveAt(i);
          Util.Debug = true;
        }
      }
      foreach (string s in args)
        Util.DebugLine("Argument: {0}", s);

      // Default locale ID. Only a locale option that parses as an integer replaces it before it is
      // copied into Locale.
      int locale_id = 1033;
      var options = Util.GetOptions(args);



      Util.DebugLine("InstallLicense");
      string invalidProductIdMessage = null;

      Guid productId = Guid.Empty;

      // With a CD-Key on the command line, SaveLicenseToFile is off, so SaveValidationCode never
      // touches a license file. The product is found by comparing the key's product name with each
      // product's Command, ignoring case.
      if (options.ContainsKey("cdkey"))
      {
        Util.DebugLine("options contains 'cdkey'");
        this.SaveLicenseToFile = false;
        var cd_key = options["cdkey"];

        Util.DebugLine("Calling LicenseUtil.GetKeyTransportFormat(cdkey)\r\n");
        TransportFormat = LicenseUtil.GetKeyTransportFormat(cd_key);

        var product_name = LicenseUtil.GetKeyProductName(cd_key);
        var found = DbContext.Products.FirstOrDefault(r => string.Equals(product_name,
              r.Command, StringComparison.OrdinalIgnoreCase));
        if (found != null)
          productId = found.Id;

        Util.DebugLine("sTransportFormat: {0}", TransportFormat);
        if (string.IsNullOrEmpty(TransportFormat))
        {
          ExitCode = ValidationStatus.BadKey;
          return;
        }
      }
      else
      {
        Util.DebugLine("options NOT contains 'cdkey'\r\n");
        this.SaveLicenseToFile = true;
        // Without cdkey, the first remaining argument must be a product GUID. A missing or
        // malformed one does not stop construction; it is stored as a message that later becomes
        // InitialErrorMessage, so the wizard opens on an error page.
        var sProductID = args.Count > 0 ? args[0] : string.Empty;
        if (!Guid.TryParse(sProductID, out productId))
        {
          Util.DebugLine("Invalid Produt ID: " + sProductID);
          invalidProductIdMessage = "Invalid product ID: " + sProductID;
        }
        else
        {
          // An explicit transport option is used instead of reading the product's license file.
          if (options.ContainsKey("transport"))
          {
            Util.DebugLine("Setting transport format: " + sProductID);
            TransportFormat = options["transport"];
          }
          else
          {
            Util.DebugLine("Constructing license object");
            var license = new ZooCommon.ZooLicense();
            license.Header.ProductId = productId;
            // A failed read is recorded as an error, but construction goes on and still queries
            // IsNetwork and Data on this license object.
            if (!license.Read())
            {
              Util.DebugLine("Unable to read license file for product.");
              invalidProductIdMessage = "Unable to read license file for product " + sProductID;
            }
            // Network licenses are not validated by this wizard: Success is set and construction
            // stops here.
            if (license.IsNetwork())
            {
              Util.DebugLine("License IsNetwork()==True; returning Success.");
              this.ExitCode = ValidationStatus.Success;
              return;
            }
            TransportFormat = license.Data.ProductLicense;
          }

          Util.DebugLine("sTransportFormat: {0}", TransportFormat);
        }
      }
      this.StartOnSecondPage = options.ContainsKey("elevated");

      // Accepts either a numeric language ID or a culture name. Any exception, such as an unknown
      // culture name, is swallowed and the language setting is left as it was.
      if (options.ContainsKey("locale"))
      {
        try
        {
          int parsed_locale;
          if (int.TryParse(options["locale"], out parsed_locale))
          {
            locale_id = parsed_locale;
            Util.DebugLine("locale: {0}", locale_id);
            Localization.SetLanguageId(locale_id);
          }
          else
          {
            Util.DebugLine("locale: {0}", options["locale"]);
            var cultureInfo = new CultureInfo(options["locale"]);
            Localization.SetLanguageId(cultureInfo.LCID);
          }
        }
        catch
        {
          Util.DebugLine("Exception: running in English\r\n");
        }
      }

      StringBuilder sb = new StringBuilder();
      sb.Append("sTransportFormat: ").Append(TransportFormat).Append("\r\n");
      sb.Append("Time Zone: ").Append(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now)).Append("\r\n");
      sb.Append("Now: ").Append(DateTime.Now).Append("\r\n");
      Util.DebugLine(sb.ToString());

      // If the RemindAfter setting equals today's local date in yyyy-MM-dd form, construction ends
      // with Success and validation is postponed for that day. Any other stored date, earlier or
      // later, does not defer.
      string w = Settings.GetSetting("RemindAfter");

      string now = DateTime.Now.ToString("yyyy-MM-dd");

      if (now == w)
      {
        Util.DebugLine("Deferring for another day");
        this.ExitCode = ValidationStatus.Success;
        return;
      }

      if (options.ContainsKey("/zoo"))
        CalledFromZoo = true;

      // This runs only after every early exit has been passed, so an invalid product ID or
      // unreadable file still reaches GetInitialStep as an error page.
      if (!string.IsNullOrWhiteSpace(invalidProductIdMessage))
        InitialErrorMessage = invalidProductIdMessage;

      this.Locale = (uint)locale_id;

		// Everything from setting LicenseString on sits inside a catch for BadLicenseException. If
		// a step throws, the properties it would have set keep their defaults; for example, a
		// malformed transport string leaves CdKey null.
		License = new TelteRa.License.License();
      try
      {
        Util.DebugLine("Setting License.LicenseString='{0}' (Base64)", Base64Encode(TransportFormat));
        License.LicenseString = TransportFormat;

        // A negative day count, meaning the grace period is already over, is clamped to 0.
        GracePeriodDaysLeft = Math.Max(LicenseUtil.GetDaysUntilActivationExpiration(TransportFormat), 0);
        // An unknown product ID gets a placeholder Product, so Product is non-null whenever this
        // line completes.
        var foundProduct = DbContext.Products.FirstOrDefault(r => r.Id == productId);
        if (foundProduct == null)
          foundProduct = new Product { Name = "<UNKNOWN PRODUCT>" };
        Product = foundProduct;


        CdKey = LicenseUtil.GetKeyFromTransportFormat(TransportFormat);

        // Recording an already validated license here lets GetInitialStep go straight to
        // CompleteStep.
        if (License.HasBeenValidated)
          ValidatedTransportFormat = TransportFormat;
      }
      catch (BadLicenseException) { }
    }

    /// <summary>
    /// Used only for the debug trace, so the license string shows up as one unbroken token. A null
    /// input gives an empty string; for example, "ab" becomes "YWI=".
    /// </summary>
    private static string Base64Encode(string plainText)
    {
      if (plainText == null)
        return string.Empty;
      var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
      return System.Convert.ToBase64String(plainTextBytes);
    }

    /// <summary>
    /// ValidatedTransportFormat goes through a local because a property cannot be passed by ref; it
    /// stays unchanged when installation fails. With SaveLicenseToFile off, the status is returned
    /// at once. Otherwise the product's license file must be readable even when rc is a failure, or
    /// InvalidLicense is returned. The file is rewritten only on Success, and a failed write gives
    /// UnableToWriteFile.
    /// </summary>
    public ValidationStatus SaveValidationCode(string validationCode)
    {
      var validatedTransportFormat = ValidatedTransportFormat;
      var rc = LicenseUtil.InstallValidationCode(TransportFormat, validationCode, ref validatedTransportFormat);
      ValidatedTransportFormat = validatedTransportFormat;

      if (!SaveLicenseToFile)
        return rc;

      var license = new ZooCommon.ZooLicense();
      license.Header.ProductId = Product.Id;
      if (!license.Read())
        return ValidationStatus.InvalidLicense;

      if (rc == ValidationStatus.Success)
      {
        license.Data.ProductLicense = ValidatedTransportFormat;
        if (!license.Write())
          return ValidationStatus.UnableToWriteFile;
      }

      return rc;
    }

    /// <summary>
    /// Order of precedence: initial error, already validated, empty CD-Key, manual validation in
    /// progress, elevated restart, then the email page. The manual-validation branch needs
    /// Controller to be set, because it pushes ValidateManually before returning the code-entry
    /// step.
    /// </summary>
    public BaseValidationStep GetInitialStep()
    {
      if (!string.IsNullOrWhiteSpace(InitialErrorMessage))
        return new ErrorStep(this, InitialErrorMessage, null, 0, ErrorStep.DefaultSupportContact);

      if (License.HasBeenValidated)
        return new CompleteStep(this);
      if (string.IsNullOrEmpty(CdKey))
        return new ErrorStep(this, "License validation initiated with empty CD-Key", null, 0, ErrorStep.DefaultSupportContact);

      if (!string.IsNullOrWhiteSpace(Settings.GetSetting("ManualValidationInProgress")))
      {
        Controller.Push(new ValidateManually(this));
        return new ViewModels.ManualValidation.EnterValidationCode(this);
      }

      if (StartOnSecondPage)
        return new ConnectToServer(this);

      return new EnterEmail(this);
    }
  }
}
