/*
 * Three consecutive registration pages. Each delegates its form to a matching view and saves
 * Registration when Next is accepted. Registration1 also offers a skip link that sets
 * SkipRegistration and pushes ReadyToValidate directly. Completing Registration3 leads to
 * ValidateWithServer, so both routes end at server validation.
 */
using Eto.Drawing;
using Eto.Forms;
using TelteRa.License;
using Rhino.UI;

namespace InstallLicense.ViewModels.Step3
{
    public class Registration1 : BaseValidationStep
    {
        public Registration1(ValidateData data)
            : base(data)
        {
            Title = Localization.LocalizeString("Registration Information", 35);
            NextButtonText = DefaultNextButtonText;
            BackButtonText = DefaultBackButtonText;
            LinkText = Localization.LocalizeString("Skip Registration", 38);
        }

        /// <summary>
        /// The skip flag is cleared each time this page is shown, so an earlier skip does not
        /// persist once the page is visible again.
        /// </summary>
        public override void OnShown()
        {
            Data.SkipRegistration = false;
            base.OnShown();
        }

        public override void OnLinkClicked()
        {
            Data.SkipRegistration = true;
            // Bypasses Registration2 and Registration3 by pushing the ready page directly, instead
            // of going through GetNextStep.
            Controller.Push(new Step4.ReadyToValidate(Data));
        }

        public override bool OnNextButtonClicked()
        {
            // Field checks live in the view. If the controller's current content is not a
            // Registration1View, the base rule accepts without saving.
            var control = Controller.MainContent as Views.Step3.Registration1View;
            if (null != control)
            {
                if (control.Validate())
                {
                    Data.Registration.Save();
                    return true;
                }
                return false;
            }
            return base.OnNextButtonClicked();
        }

        public override Control GetMainContent()
        {
            return new Views.Step3.Registration1View(this);
        }

        public override BaseValidationStep GetNextStep()
        {
            return new Registration2(Data);
        }
    }

    public class Registration2 : BaseValidationStep
    {
        public Registration2(ValidateData data)
            : base(data)
        {
            Title = Localization.LocalizeString("Registration Information", 39);
            NextButtonText = DefaultNextButtonText;
            BackButtonText = DefaultBackButtonText;
        }

        /// <summary>
        /// Saves on every Next click, then accepts unconditionally through the base method.
        /// </summary>
        public override bool OnNextButtonClicked()
        {
            Data.Registration.Save();
            return base.OnNextButtonClicked();
        }

        public override Control GetMainContent()
        {
            return new Views.Step3.Registration2View(this);
        }

        public override BaseValidationStep GetNextStep()
        {
            return new Registration3(Data);
        }
    }

    public class Registration3 : BaseValidationStep
    {
        public Registration3(ValidateData data)
            : base(data)
        {
            Title = Localization.LocalizeString("Registration Information", 42);
            NextButtonText = DefaultNextButtonText;
            BackButtonText = DefaultBackButtonText;
        }

        public override bool OnNextButtonClicked()
        {
            Data.Registration.Save();
            return base.OnNextButtonClicked();
        }

        public override Control GetMainContent()
        {
            return new Views.Step3.Registration3View(this);
        }

        /// <summary>
        /// The last registration page leads straight to server validation.
        /// </summary>
        public override BaseValidationStep GetNextStep()
        {
            return new Step4.ValidateWithServer(Data);
        }
    }
}
