/*
 * View for the validation-code step: a text box tied to Data.ValidationCode and a link that
 * restarts the automatic validation flow.
 */
using InstallLicense.ViewModels;
using Eto.Drawing;
using Eto.Forms;
using InstallLicense.ViewModels.Step3;
using InstallLicense.ViewModels.ManualValidation;
using Rhino.UI;

namespace InstallLicense.Views.ManualValidation
{
  public class EnterValidationCodeView : Panel
  {
    EnterValidationCode m_step;

    public EnterValidationCodeView(EnterValidationCode step)
    {
      m_step = step;

      var tryAgainButton = new LinkButton { Text = Localization.LocalizeString("Or, restart this validation wizard.", 426) };
      tryAgainButton.Click += onGetValidationCodeAutomatically;


      var validateButton = new LinkButton { Text = step.Data.Product.ManualValidationUrl };

      var enter_validation_text = new TextBox
      {
        Size = new Size(280, -1)
      };

      // Two-way binding through the data context, so it takes effect only once the panel's
      // DataContext is the EnterValidationCode step.
      enter_validation_text.TextBinding.BindDataContext((EnterValidationCode r) => r.Data.ValidationCode, (r, val) => r.Data.ValidationCode = val);

      validateButton.Click += (sender, e) =>
      {
        Application.Instance.Open(validateButton.Text);
      };

      Content = new TableLayout
      {
        Rows =
        {
          new TableLayout()
          {
            Rows =
            {
              new TableRow
              (
                TableLayout.AutoSized(enter_validation_text)
              ),
              new TableRow
              (
                TableLayout.AutoSized(tryAgainButton, new Padding(30))
              ),
              null
            }
          }
        }
      };
    }

    /// <summary>
    /// Deleting ManualValidationInProgress first stops GetInitialStep from reopening this page on
    /// the next launch. Only then does it return to the email step.
    /// </summary>
    void onGetValidationCodeAutomatically(object sender, System.EventArgs e)
    {
      Settings.DeleteSetting("ManualValidationInProgress");
      m_step.Controller.Push(new EnterEmail(m_step.Data));
    }
  }
}
