/*
 * Defines the common shape of a wizard page. Each step holds the shared ValidateData and sets its
 * own title, text, button captions, sidebar image and optional link. Each step also builds its own
 * content control. Subclasses override OnNextButtonClicked to accept or refuse moving on, and
 * GetNextStep to build the following step from the same data object. State gathered on one page
 * reaches later pages through that shared object.
 */
using System.Net.Mail;
using InstallLicense.Model;
using Eto;
using Eto.Forms;
using Eto.Drawing;
using Rhino.UI;

namespace InstallLicense.ViewModels
{
    /// <summary>
    /// Base class for all panels in the validation wizard, this drives the content
    /// </summary>
    public abstract class BaseValidationStep
    {
        /// <summary>
        /// Shared captions that subclasses copy into NextButtonText and BackButtonText. As static
        /// field initializers they are localized once per process.
        /// </summary>
        public static string DefaultNextButtonText = Localization.LocalizeString("Continue", 34);        
        public static string DefaultBackButtonText= Localization.LocalizeString("Back", 37);

        protected BaseValidationStep(ValidateData data)
        {
            Data = data;

            // A step may be built before a product is known, in which case the sidebar image stays
            // null. Subclass constructors run after this one and may overwrite it.
            if (Data.Product != null)
            {
                PanelSidebarImage = Data.Product.GetSidebarImage(Model.InstallStatus.Pending);
            }
        }

        public ValidateData Data { get; set; }
        public DbContext DbContext { get { return Data.DbContext; } }
        public Registration Registration { get { return Data.Registration; } }
        public View.IValidationWizardController Controller { get { return Data.Controller; } }

        public string Title { get; set; }
        public string Text { get; set; }

        public string NextButtonText { get; set; }
        /// <summary>
        /// Next is governed only by its caption: a null or empty NextButtonText makes CanGoNext
        /// false. ValidateWithServer, for example, sets no caption.
        /// </summary>
        public virtual bool CanGoNext { get
            {
                return !string.IsNullOrEmpty(NextButtonText);
            }
        }
        public string BackButtonText { get; set; }
        /// <summary>
        /// The same rule applies to Back, so steps that never set BackButtonText, such as
        /// EnterEmail and CompleteStep, report CanGoBack false.
        /// </summary>
        public virtual bool CanGoBack
        {
            get { return !string.IsNullOrEmpty(BackButtonText); }
        }

        public Image PanelSidebarImage { get; set; }

        public string LinkText { get; set; }

        /// <summary>
        /// Returning false keeps the wizard on the current step; the defaults accept both
        /// directions.
        /// </summary>
        public virtual bool OnNextButtonClicked() { return true; }
        public virtual bool OnBackButtonClicked() { return true; }
        public virtual void OnShown() { Util.Log("Panel {0} shown", GetType().FullName); }

        /// <summary>
        /// Null means no following step. Overrides build a fresh step from the same Data on every
        /// call.
        /// </summary>
        public virtual BaseValidationStep GetNextStep() { return null; }

        /// <summary>
        /// The default content is a single centered label holding Text as it is at the moment of
        /// the call.
        /// </summary>
        public virtual Control GetMainContent()
        {
            return new TableRow
            {
                Cells = 
                {
                    new Label { Text=Text, TextAlignment = TextAlignment.Center }
                }
            };
        }

        /// <summary>
        /// Returns a link only when LinkText is set, otherwise null. Clicks are forwarded to the
        /// overridable OnLinkClicked.
        /// </summary>
        public virtual Control GetHelpContent()
        {
            if (!string.IsNullOrEmpty(LinkText))
            {
                Util.DebugLine("Validation: '{0}' link clicked", LinkText);
                var link = new LinkButton { Text = LinkText };
                link.Click += (sender, e) => { OnLinkClicked(); };
                return link;
            }
            return null;
        }

        public virtual void OnLinkClicked(){}
    }
}
