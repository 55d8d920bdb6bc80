/*
 * Wizard step where the user types a validation code obtained through manual validation. On Next
 * it rejects an empty entry. If a license key was typed instead, it sends the user back to the
 * manual-validation page. Otherwise it saves the code through ValidateWithServer and pushes either
 * the completion page or an error page built from the returned or thrown status.
 */
using InstallLicense.Views.ManualValidation;
using InstallLicense.ViewModels.Step4;
using TelteRa.License;
using Eto.Forms;
using Rhino.UI;
using System;

namespace InstallLicense.ViewModels.ManualValidation
{
  /// <summary>
  /// User can enter a validation code from a previously returned transaction
  /// </summary>
  public class EnterValidationCode : BaseValidationStep
  {
    public EnterValidationCode(ValidateData data) : base(data)
    {
      Title = Localization.LocalizeString("Enter your Validation Code", 25);
      NextButtonText = DefaultNextButtonText;
      BackButtonText = DefaultBackButtonText;
    }

    /// <summary>
    /// Returns false only for an empty code, which keeps the user on this page. Every other path
    /// pushes a new step and returns true.
    /// </summary>
    public override bool OnNextButtonClicked()
    {
      try
      {
        if (string.IsNullOrWhiteSpace(Data.ValidationCode))
        {
          MessageBox.Show(Localization.LocalizeString("Please enter your validation code", 36), MessageBoxType.Information);
          return false;
        }

        // Tests whether the entry parses as a valid license key. A BadKeyException here only means
        // it is not a key, and the code falls through to treat it as a validation code.
        try
        {
          var key = new Key(Data.ValidationCode);
          if (key.IsValid())
          {
            MessageBox.Show(Localization.LocalizeString("You entered your license key\r\n\r\nPlease visit our web site to get a validation code.", 16), MessageBoxType.Information);
            Controller.Push(new ValidateManually(Data));
            // Cleared so the typed key is not kept as the validation code for the next attempt.
            Data.ValidationCode = string.Empty;
            return true;
          }
        }
        catch (BadKeyException) { }

        var rc = ValidateWithServer.SaveValidationCode(Data);
        Data.ExitCode = rc;
        if (rc == ValidationStatus.Success)
        {
          Controller.Push(new CompleteStep(Data));
        }
        else
        {
          var errortext = LicenseUtil.ValidationReturnCodeDescription(rc, string.Empty);
          Controller.Push(new ErrorStep(Data, LicenseUtil.ValidationReturnCodeDescription(rc, errortext), rc.ToString(), (int)rc, ErrorStep.DefaultSupportContact));
        }
      }
      catch (BadValidationCodeException)
      {
        Controller.Push(new ErrorStep(Data, LicenseUtil.ValidationReturnCodeDescription(ValidationStatus.BadValidationCode), Data.ValidationCode, (int)ValidationStatus.BadValidationCode, ErrorStep.DefaultSupportContact));
      }
      catch (ValidationException ex)
      {
        Controller.Push(new ErrorStep(Data, LicenseUtil.ValidationReturnCodeDescription(ex.ValidationStatus), null, (int)ex.ValidationStatus, ErrorStep.DefaultSupportContact));
      }
      catch (Exception ex)
      {
        Controller.Push(new ErrorStep(Data, LicenseUtil.ValidationReturnCodeDescription(ValidationStatus.Unknown), ex.Message, (int)ValidationStatus.Unknown, ErrorStep.DefaultSupportContact));
      }
      return true;
    }

    /// <summary>
    /// Pushes the manual-validation page itself and returns false.
    /// </summary>
    public override bool OnBackButtonClicked()
    {
      Controller.Push(new ValidateManually(Data));
      return false;
    }

    public override Eto.Forms.Control GetMainContent()
    {
      return new EnterValidationCodeView(this);
    }
  }
}
