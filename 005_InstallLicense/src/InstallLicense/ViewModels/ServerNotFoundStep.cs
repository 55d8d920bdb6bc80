/*
 * A wizard step shown when no probe in ConnectToServer gets an answer. Its back button offers
 * manual validation by pushing ValidateManually. Its next button pushes a fresh ConnectToServer,
 * whose OnShown runs all the reachability checks again.
 */
using Eto.Forms;
using InstallLicense.ViewModels.Step2;
using InstallLicense.ViewModels.Step3;
using Rhino;
using Rhino.UI;
using InstallLicense.ViewModels.ManualValidation;

namespace InstallLicense.ViewModels
{
  public class ServerNotFoundStep : BaseValidationStep
  {
    public ServerNotFoundStep(ValidateData data)
      : base(data)
    {
      Title = Localization.LocalizeString("Unable to connect to the Validation Server", 29);
      Text = Localization.LocalizeString("Please verify that your computer is connected to the Internet, and that a firewall is not preventing access to the Internet, then try again.\r\n\r\nContact your system administrator for help.", 30);
      // The back button is relabelled, so it starts manual validation rather than returning to the
      // previous step.
      BackButtonText = Localization.LocalizeString("Get Validation Code Manually", 31);
      NextButtonText = Localization.LocalizeString("Try Again", 32);
    }

    public override bool OnBackButtonClicked()
    {
      Controller.Push(new ValidateManually(Data));
      return false;
    }

    public override bool OnNextButtonClicked()
    {
      // A new step instance is pushed rather than popping back, so the probes run again each time
      // it is shown.
      Controller.Push(new ConnectToServer(Data));
      return false;
    }
  }
}
