/*
 * Failure page carrying the user-facing message, detail text, a numeric code, the key's serial
 * number and a support contact. It hands itself to ErrorView for display, and its only button
 * closes the wizard.
 */
using Eto.Forms;
using InstallLicense.Views;
using Rhino.UI;

namespace InstallLicense.ViewModels
{
    public class ErrorStep : BaseValidationStep
    {
        public ErrorStep(ValidateData data, string friendlyMessage, string detailMessage = null, int errorCode = 0, string supportMessage = null)
            : base(data)
        {
            Title = Localization.LocalizeString("Validation Failed", 57);
            NextButtonText = Localization.LocalizeString("Close", 59);

            // Uses the null-conditional operator because failures can be reported before a product
            // is set; in that case the sidebar image stays null.
            PanelSidebarImage = Data.Product?.GetSidebarImage(Model.InstallStatus.Failed);

            Text = friendlyMessage;
            DetailMessage = detailMessage;
            Util.DebugLine("Validation Error Detail: {0}", detailMessage);
            ErrorCode = errorCode;

            // The serial number is optional extra detail. If reading it from the CD key throws,
            // the page is still built, with SerialNumber left null.
            try
            {
                SerialNumber = LicenseUtil.GetKeySerialNumber(data.CdKey);
            }
            catch
            {
            }

            SupportContact = supportMessage;
        }

        public string DetailMessage { get; set; }
        public int ErrorCode { get; set; }
        public string SerialNumber { get; set; }
        public string SupportContact { get; set; }

        /// <summary>
        /// The localized text is looked up again on every read rather than cached.
        /// </summary>
        public static string DefaultSupportContact { get { return Localization.LocalizeString("Send the following information to support@vendor.example", 20); } }

        public override bool OnNextButtonClicked()
        {
            Controller.Close();
            return false;
        }

        public override Eto.Forms.Control GetMainContent()
        {
            return new ErrorView(this);
        }
    }
}
