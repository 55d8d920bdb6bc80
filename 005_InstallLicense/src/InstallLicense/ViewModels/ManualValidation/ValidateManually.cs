/*
 * A wizard step that leads into manual validation. Moving forward records a
 * "ManualValidationInProgress" setting and pushes the code-entry step. Going back deletes that
 * setting and pops this step, so the flag is set only while the manual path is open.
 */
using Eto.Forms;
using Rhino;
using Rhino.UI;
using InstallLicense.Views.ManualValidation;

namespace InstallLicense.ViewModels.ManualValidation
{
  public class ValidateManually : BaseValidationStep
  {
    public ValidateManually(ValidateData data)
      : base(data)
    {
      Title = Localization.LocalizeString("Get Validation Code Manually", 54);
      NextButtonText = DefaultNextButtonText;
    }

    public override bool OnNextButtonClicked()
    {
      // The setting is written before navigating, so it is already recorded when
      // EnterValidationCode is shown.
      Settings.SaveSetting("ManualValidationInProgress", "true");
      Controller.Push(new EnterValidationCode(Data));
      return false;
    }

    public override bool OnBackButtonClicked()
    {
      Settings.DeleteSetting("ManualValidationInProgress");
      Controller.Pop();
      return false;
    }

    public override Eto.Forms.Control GetMainContent()
    {
      return new ValidateManuallyView(this);
    }
  }
}
