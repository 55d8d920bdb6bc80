/*
 * Interface for a wizard host that exposes its next button and main content, closes or hides the
 * wizard, and keeps validation steps on a stack through Push and Pop.
 */
using Eto.Forms;
using InstallLicense.ViewModels;

namespace InstallLicense.View
{
    public interface IValidationWizardController
    {
        Button NextButton { get; }

        Control MainContent { get; }

        void Push(BaseValidationStep step);

        void Pop();

        void Close();

        void Hide();
    }
}
