/*
 * Page shown when the validation server does not respond. Back is relabelled Close and closes the
 * whole wizard. Next retries the connection by pushing a new ConnectToServer step rather than
 * going back in the history.
 */
using InstallLicense.ViewModels.Step2;
using Rhino.UI;

namespace InstallLicense.ViewModels
{
  public class ValidationServerDown : BaseValidationStep
  {
    public ValidationServerDown(ValidateData data, string validationServer)
      : base(data)
    {
      Title = Localization.LocalizeString("Validation Server Not Responding", 41);
      Text = Localization.LocalizeString("The TelteRa validation servers are not responding. We're working to fix it as fast as we can. Please try again later.", 44);
      BackButtonText = Localization.LocalizeString("Close", 48);
      NextButtonText = Localization.LocalizeString("Try Again", 60);
    }

    public override bool OnBackButtonClicked()
    {
      Controller.Close();
      return false;
    }
    public override bool OnNextButtonClicked()
    {
      Controller.Push(new ConnectToServer(Data));
      return false;
    }
  }
}
