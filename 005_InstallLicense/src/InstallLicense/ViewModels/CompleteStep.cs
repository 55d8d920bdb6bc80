/*
 * Final page after a passed validation: it swaps in the completed sidebar image and offers only a
 * Close button.
 */
using Rhino.UI;

namespace InstallLicense.ViewModels
{
    public class CompleteStep : BaseValidationStep
    {
        public CompleteStep(ValidateData data)
            : base(data)
        {
            Title = Localization.LocalizeString("Validation Completed Successfully", 51);
            Text = Localization.LocalizeString("Thank you. Your license has been successfully validated.", 52);
            NextButtonText = Localization.LocalizeString("Close", 53);

            PanelSidebarImage = Data.Product.GetSidebarImage(Model.InstallStatus.Complete);
        }

        /// <summary>
        /// Closes the wizard directly and returns false so no further step is requested.
        /// </summary>
        public override bool OnNextButtonClicked()
        {
            Controller.Close();
            return false;
        }
    }
}
