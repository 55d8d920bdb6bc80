using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using InstallLicense;
using InstallLicense.View;
using InstallLicense.ViewModels;
using InstallLicense.ViewModels.ManualValidation;
using InstallLicense.ViewModels.Step4;
using TelteRa.License;
using Xunit;

namespace Tests;

// The installer runs as its own process (mono bin/InstallLicense.exe VERB) with HOME in a fresh
// folder, so its licence folder and registry (Mono keeps it in files) are the test's own. No key,
// validation code or licence file made here passes a check: every case is a refusal, a parse or a
// format.
public class LicenseTests : IDisposable
{
  readonly List<string> homes = new List<string>();

  public void Dispose()
  {
    foreach (var home in homes)
      Directory.Delete(home, true);
  }

  const string ProductId = "{781B000C-8D0B-4ED3-8EAD-213BDB848F39}";
  // A key of the right form (20 base32 characters, implementation version 4) whose fields are empty.
  const string EmptyFieldsKey = "G0000000000000000000";

  static (int Code, string Out) Run(string home, params string[] args)
  {
    var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppContext.BaseDirectory, "InstallLicense.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
    {
      UseShellExecute = false,
      RedirectStandardInput = true,
      RedirectStandardOutput = true,
      RedirectStandardError = true,
    };
    start.EnvironmentVariables["HOME"] = home;
    start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
    start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "machine-registry");
    using var process = Process.Start(start);
    process.StandardInput.WriteLine();
    process.StandardInput.Close();
    var output = process.StandardOutput.ReadToEndAsync();
    var error = process.StandardError.ReadToEndAsync();
    Assert.True(process.WaitForExit(60000), "the installer did not finish");
    return (process.ExitCode, output.Result + error.Result);
  }

  string NewHome()
  {
    var home = Path.Combine(Path.GetTempPath(), "license-tests-" + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(home);
    homes.Add(home);
    return home;
  }

  [Fact]
  public void HelpPrintsTheVerbsAndEachVerbsSyntax()
  {
    var home = NewHome();
    var (code, output) = Run(home, "/help");
    Assert.Equal(1, code);
    Assert.Contains("/isinstalled - Check if a license is installed", output);
    (code, output) = Run(home, "/help", "/install");
    Assert.Contains("Syntax: InstallLicense /Install ID LICENSE SN TITLE BUILD", output);
  }

  static string LicenceFile(string home) => Path.Combine(home, ".config", "Host", "License Manager", "Licenses", "781B000C-8D0B-4ED3-8EAD-213BDB848F39.lic");

  [Fact]
  public void IsInstalledAnswersNoWithoutAReadableLicenceFile()
  {
    var home = NewHome();
    Assert.Equal(1, Run(home, "/isinstalled", ProductId, "Release").Code);
    // A standalone licence counts only in its protected form, which is not read here: in clear
    // text it is refused like an unreadable file.
    var license = new ZooCommon.ZooLicense { Owner = "owner" };
    license.Header.ProductId = new Guid(ProductId);
    license.Header.ProductBuildType = ZooCommon.LicenseBuildType.Release;
    license.Data.ProductLicense = "VR=4&NT=1&KY=NOT-A-KEY";
    Assert.True(ZooCommon.ZooLicenseHelper.WriteClearFile(license, LicenceFile(home)));
    Assert.Equal(1, Run(home, "/isinstalled", ProductId, "Release").Code);
    // The wrong number of arguments prints the usage instead.
    Assert.Contains("Possible verbs are", Run(home, "/isinstalled", ProductId).Out);
  }

  [Fact]
  public void InstallRefusesAMalformedKeyAndAKeyFailingItsChecks()
  {
    var home = NewHome();
    var (code, output) = Run(home, "/install", ProductId, "VR=4&NT=1&KY=NOT-A-KEY", "SN", "Title", "Release");
    Assert.Equal(1, code);
    Assert.Contains("Invalid License", output);
    Assert.Contains("Cannot parse field 'KY' with value 'NOT-A-KEY'", output);

    (code, output) = Run(home, "/install", ProductId, "VR=4&NT=1&KY=" + EmptyFieldsKey, "SN", "Title", "Release");
    Assert.Equal(1, code);
    Assert.Contains("Invalid License", output);
    Assert.Contains("Bad license key", output);
    Assert.Equal(1, Run(home, "/isinstalled", ProductId, "Release").Code);
  }

  [Fact]
  public void UninstallDeletesTheProductsLicenceFile()
  {
    var home = NewHome();
    var file = LicenceFile(home);
    Directory.CreateDirectory(Path.GetDirectoryName(file));
    File.WriteAllText(file, "not a licence");
    Assert.Equal(0, Run(home, "/uninstall", ProductId).Code);
    Assert.False(File.Exists(file));
    Assert.Equal(1, Run(home, "/uninstall", ProductId).Code);
  }

  [Fact]
  public void ValidateRefusesAProductWithoutAReadableLicence()
  {
    // Debug shows the steps: the unreadable licence reaches the wizard's error page, and the exit
    // code is UnknownError's (1999, 207 as a process exit code).
    var (code, output) = Run(NewHome(), "/validate", ProductId, "Debug");
    Assert.Equal((int)ValidationStatus.UnknownError & 0xFF, code);
    Assert.Contains("Unable to read license file for product.", output);
    Assert.Contains("Validation Step: Validation Failed", output);
  }

  // The validation wizard on the Eto stand-in. Its data comes from a key given on the command line
  // (no licence behind it), so it opens on its error page; no licence here can open it elsewhere.
  static ValidationWizardForm Wizard(string validationServer = null)
  {
    EtoHeadless.HeadlessPlatform.Init();
    var data = new ValidateData(new List<string> { "cdkey=" + EmptyFieldsKey });
    data.ValidationServer = validationServer;
    data.InitialErrorMessage = "No licence";
    return new ValidationWizardForm(data);
  }

  [Fact]
  public void ServerStepShowsTheRefusalOfTheLicenceServer()
  {
    using var server = new RefusingLicenceServer();
    var wizard = Wizard(server.Url);
    wizard.Push(new ValidateWithServer(wizard.Data));
    for (int i = 0; i < 300 && !(wizard.MainContent is InstallLicense.Views.ErrorView); i++)
      Thread.Sleep(100);

    var error = Assert.IsType<ErrorStep>(wizard.DataContext);
    Assert.IsType<InstallLicense.Views.ErrorView>(wizard.MainContent);
    Assert.Equal(RefusingLicenceServer.Refusal, error.Text);
    Assert.Equal((int)ValidationStatus.InvalidLicense, error.ErrorCode);
    Assert.Equal(ValidationStatus.InvalidLicense, wizard.Data.ExitCode);
    Assert.StartsWith("/license/validate ", server.Requests.Single());
  }

  [Fact]
  public void ManualValidationRefusesACodeWithoutAValidLicence()
  {
    // (The step's page names the product's manual validation site, so it is not shown here.)
    var wizard = Wizard();
    wizard.Data.ValidationCode = "0000-0000-0000-0000-0000";
    new EnterValidationCode(wizard.Data).OnNextButtonClicked();
    var error = Assert.IsType<ErrorStep>(wizard.DataContext);
    Assert.Equal("Invalid License", error.Text);
  }

  // ---- the rules of the licence library ----

  // Clean-up (upper case, no spaces or dashes, O/I/S/Z read as 0/1/5/2), the base32 alphabet, the
  // 24-character form with its product prefix, and the refused prefixes. Every string here is
  // refused (no product, vendor id not 0); one refused only after decoding has its fields read.
  [Theory]
  [InlineData("gyuy-yyyy yyfy-fypy yyyo", true)]
  [InlineData("RH5BGYUYYYYYYYFYFYPYYYYY", true)]
  [InlineData("GYUYYYYYYYFYFYPYYYY*", false)]
  [InlineData("GYUYYYYYYYFYFYPYYY", false)]
  [InlineData("PE3YYYYYYYFYFYPYYYYY", true)]
  [InlineData("PE2YYYYYYYFYFYPYYYYY", false)]
  [InlineData("XXXXPE2YYYYYYYFYFYPYYYYY", false)]
  public void KeyStringsAreCleanedDecodedOrRefused(string keyString, bool decoded)
  {
    var key = new Key();
    Assert.Throws<BadKeyException>(() => key.KeyString = keyString);
    Assert.Equal(decoded, key.SequenceNumber != 0);
  }

  [Fact]
  public void IsValidRefusesKeysOutsideItsFieldRules()
  {
    var key = new Key();
    Assert.False(key.IsValid());
    // Decoded fields that are all zero: no product, language, edition, expiration or sequence.
    Assert.Throws<BadKeyException>(() => key.KeyString = EmptyFieldsKey);
    Assert.False(key.IsValid());
    key.ImplementationVersion = 7;
    Assert.False(key.IsValid());
    // Fields of a version 4 key take only the counts that fit its table.
    key.ImplementationVersion = 4;
    Assert.Throws<ArgumentOutOfRangeException>(() => key.LicenseCount = 7);
  }

  [Fact]
  public void UpgradesNeedTheSameProductAndAFittingEdition()
  {
    Key K(Product p, double v, Edition e) => new Key { Product = p, Version = v, Edition = e };
    var commercial = K(Product.Rhino, 5, Edition.Commercial);
    var lab = K(Product.Rhino, 5, Edition.Lab);
    Assert.True(commercial.CanUpgradeFromKey(K(Product.Rhino, 4, Edition.Commercial)));
    Assert.False(commercial.CanUpgradeFromKey(K(Product.Flamingo, 4, Edition.Commercial)));
    Assert.False(commercial.CanUpgradeFromKey(K(Product.Rhino, 4, Edition.Beta)));
    Assert.False(commercial.CanUpgradeFromKey(K(Product.Rhino, 4, Edition.Eval)));
    Assert.False(commercial.CanUpgradeFromKey(K(Product.Rhino, 4, Edition.Lab)));
    Assert.False(lab.CanUpgradeFromKey(K(Product.Rhino, 4, Edition.Educational)));
    Assert.True(lab.CanUpgradeFromKey(K(Product.Rhino, 4, Edition.NFRLab)));
    var macRhino5 = K(Product.MacRhino, 5, Edition.Commercial);
    Assert.True(macRhino5.CanUpgradeFromKey(K(Product.Rhino, 5, Edition.Commercial)));
    Assert.False(macRhino5.CanUpgradeFromKey(K(Product.MacRhino, 5, Edition.Commercial)));
  }

  [Fact]
  public void ValidationCodesParseIntoHashTimestampToleranceAndChecksum()
  {
    var code = new ValidationCode { ValidationCodeString = "abcd-OOOL-GS12-OOOI-ef01" };
    Assert.Equal("ABCD-0001-6512-0001-EF01", code.ToString());
    Assert.Equal(new DateTime(1999, 3, 17).AddSeconds(0x00016512), code.Timestamp);
    Assert.Throws<BadValidationCodeException>(() => code.ValidationCodeString = "ABCD-0001-6512-0001");
    // A code for another key fails its hash before anything else.
    Assert.Equal(ValidationStatus.InvalidHash, code.IsValid(new Key { Product = Product.Rhino, Version = 5, Fingerprint = 1 }));
  }

  // The tolerance window around the time the validation began (hours for this key); the key is
  // not a valid key, so the code made for it validates nothing.
  [Fact]
  public void ValidationCodesOutsideTheirToleranceWindowAreRefused()
  {
    var key = new Key { Product = Product.Flamingo, Version = 2, Edition = Edition.Commercial };
    var issued = new DateTime(2020, 6, 1, 12, 0, 0, DateTimeKind.Utc);
    var text = new ValidationCode().ComputeValidationCode(issued, key, TimeSpan.FromHours(2));
    Assert.EndsWith("-0002-" + text.Substring(text.Length - 4), text);

    ValidationStatus At(DateTime initiation, string s = null) => new ValidationCode(s ?? text, initiation).IsValid(key);
    Assert.Equal(ValidationStatus.ValidationCodeTooOld, At(issued.AddHours(3)));
    Assert.Equal(ValidationStatus.ValidationCodeTooNew, At(issued.AddHours(-3)));
    Assert.Equal(ValidationStatus.InvalidValidationCode, At(new DateTime(1999, 12, 31)));
    var tampered = text.Substring(0, text.Length - 1) + (text.EndsWith("0") ? "1" : "0");
    Assert.Equal(ValidationStatus.InvalidChecksum, At(issued.AddHours(3), tampered));
  }

  [Fact]
  public void TransportStringsHaveTheirFieldsAndRefuseMalformedOnes()
  {
    var license = new License();
    license.ValidationGracePeriodExpirationDate = new DateTime(1999, 3, 18, 0, 0, 0, DateTimeKind.Utc);
    var text = license.LicenseString;
    Assert.Matches("^VR=4&NT=0&KY=[0-9A-HJKMLNPQRTUVWXY]{20}&AE=00015180&TZ=-?[0-9]+$", text);

    foreach (var bad in new[] { "", "VR=4", "VR=4&NT", "VR=5&NT=1", "VR=4&NT=x", "VR=4&KY=" + EmptyFieldsKey })
    {
      var e = Assert.Throws<ValidationException>(() => new License(bad));
      Assert.Equal(ValidationStatus.InvalidLicense, e.ValidationStatus);
    }
  }

  [Fact]
  public void GracePeriodCountsDaysOnlyForLicencesThatRequireValidation()
  {
    var license = new License { Key = new Key { Product = Product.Rhino, Version = 5 } };
    license.ValidationGracePeriodExpirationDate = DateTime.Now.AddDays(2.5);
    Assert.Equal(3, license.GetDaysUntilValidationGracePeriodExpires());
    Assert.False(license.IsValidationGracePeriodExpired);
    license.ValidationGracePeriodExpirationDate = DateTime.Now.AddDays(-1);
    Assert.Equal(0, license.GetDaysUntilValidationGracePeriodExpires());
    Assert.True(license.IsValidationGracePeriodExpired);

    // Not locked to a PC and not asking for validation: no grace period applies.
    license.Key = new Key { Product = Product.Flamingo, Version = 2 };
    Assert.Equal(999, license.GetDaysUntilValidationGracePeriodExpires());
    Assert.False(license.IsValidationGracePeriodExpired);
  }
}

// Stand-in of the licence validation server on this machine: answers every request with a refusal
// in the server's JSON form ({"error": {code, description}}), as the wizard reads it.
sealed class RefusingLicenceServer : IDisposable
{
  public const string Refusal = "This licence server refuses every key.";
  readonly HttpListener listener = new HttpListener();
  public readonly List<string> Requests = new List<string>();
  public string Url { get; }

  public RefusingLicenceServer()
  {
    var port = Local.FreePort();
    Url = "http://127.0.0.1:" + port;
    listener.Prefixes.Add(Url + "/");
    listener.Start();
    new Thread(Serve) { IsBackground = true }.Start();
  }

  void Serve()
  {
    while (listener.IsListening)
    {
      HttpListenerContext context;
      try { context = listener.GetContext(); }
      catch { return; }
      using (var reader = new StreamReader(context.Request.InputStream))
        lock (Requests) Requests.Add(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
      var body = Encoding.UTF8.GetBytes("{\"error\":{\"code\":" + (int)ValidationStatus.InvalidLicense + ",\"description\":\"" + Refusal + "\"}}");
      context.Response.ContentType = "application/json";
      context.Response.OutputStream.Write(body, 0, body.Length);
      context.Response.Close();
    }
  }

  public void Dispose() { listener.Stop(); }
}
