/*
 * The first wizard step. It shows either how many grace-period days remain or that the grace
 * period has ended, and then moves on to EnterEmail. Its link defers validation: it stores today's
 * date as "RemindAfter", records Success as the exit code and closes the wizard, so
 * ValidateLicense returns Success.
 */
using Eto.Forms;
using Rhino;
using Rhino.UI;
using InstallLicense.ViewModels.Step3;
using System;

namespace InstallLicense.ViewModels.Step1
{
  public class Welcome : BaseValidationStep
  {
    public Welcome(ValidateData data)
      : base(data)
    {
      Title = Localization.LocalizeString("Welcome to License Validation", 22);
      // Zero selects the expired text. Any other value is shown as a count, e.g.
      // GracePeriodDaysLeft = 5 gives "You have 5 days to validate your license."
      Text = Data.GracePeriodDaysLeft == 0
        ? string.Format(Localization.LocalizeString("Your license validation grace period has expired.\r\n\r\n{0} requires a valid license to run.", 23), Data.Product.Name)
        : string.Format(Localization.LocalizeString("You have {0} days to validate your license.\r\n\r\n{1} requires a valid license to run.", 24), Data.GracePeriodDaysLeft, Data.Product.Name);
      NextButtonText = DefaultNextButtonText;
    }

    public override Control GetHelpContent()
    {
      return null;
    }

    public override void OnLinkClicked()
    {
      // The date is stored in a fixed yyyy-MM-dd format, independent of the current culture.
      Settings.SaveSetting("RemindAfter", DateTime.Now.ToString("yyyy-MM-dd"));
      Data.ExitCode = TelteRa.License.ValidationStatus.Success;
      Controller.Close();
    }

    public override void OnShown()
    {
      base.OnShown();
    }

    public override BaseValidationStep GetNextStep()
    {
      return new EnterEmail(Data);
    }
  }
}
