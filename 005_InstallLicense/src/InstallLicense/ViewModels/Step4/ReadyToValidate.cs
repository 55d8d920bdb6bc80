/*
 * Confirmation page reached from Registration1's skip link. It only shows text and continues to
 * ValidateWithServer on Next.
 */
using Eto.Forms;
using Rhino.UI;

namespace InstallLicense.ViewModels.Step4
{
    public class ReadyToValidate : BaseValidationStep
    {
        public ReadyToValidate(ValidateData data)
            : base(data)
        {
            Title = Localization.LocalizeString("Ready to Validate", 45);
            Text = Localization.LocalizeString("Click next to validate now.", 46);
            NextButtonText = DefaultNextButtonText;
            BackButtonText = DefaultBackButtonText;
        }

        public override BaseValidationStep GetNextStep()
        {
            return new Step4.ValidateWithServer(Data);
        }
    }
}
