/*
 * First registration page. It collects an email address twice through data-bound text boxes and
 * checks that both parse as mail addresses and match regardless of letter case. It then saves the
 * registration and moves on to ConnectToServer. Every failed check shows an information box and
 * keeps the user on this page.
 */
using System;
using System.Net.Mail;
using Eto.Drawing;
using Eto.Forms;
using TelteRa.License;
using Rhino.UI;

namespace InstallLicense.ViewModels.Step3
{
    public class EnterEmail : BaseValidationStep
    {
        public EnterEmail(ValidateData data)
            : base(data)
        {
            Title = LOC.STR("Welcome to License Validation");
            // Only EmailAddress is reset when the step is constructed; ConfirmEmailAddress keeps
            // any earlier value.
            Registration.EmailAddress = string.Empty;
            NextButtonText = DefaultNextButtonText;
        }

        public override Control GetMainContent()
        {
            var email_textbox = new TextBox();
            // BindDataContext resolves through the text box's DataContext cast to EnterEmail. The
            // getter and setter therefore act on the shared Registration, so the value carries
            // into later steps.
            email_textbox.TextBinding.BindDataContext<EnterEmail>(r => r.Registration.EmailAddress, (r, val) => r.Registration.EmailAddress = val);
            email_textbox.Focus();

            var confirm_email_textbox = new TextBox();
            confirm_email_textbox.TextBinding.BindDataContext<EnterEmail>(r => r.Registration.ConfirmEmailAddress, (r, val) => r.Registration.ConfirmEmailAddress = val);

            var enterEmailLayout = new TableLayout();
            enterEmailLayout.Rows.Add(new TableRow(new TableCell(new Label
            {
                Text = LOC.STR("Your email address is required to validate your license and run Rhino"),
                TextAlignment = TextAlignment.Center
            }, true)));

            // An empty label acting as a spacer row between the prompt and the fields.
            enterEmailLayout.Rows.Add(new TableRow(new TableCell(new Label { Text = string.Empty }, false)));
            enterEmailLayout.Rows.Add(new TableRow(
                new TableCell(new TableLayout(
                    new TableRow(
                        new TableCell(new Label
                            {
                                Text = Localization.LocalizeString("email:", 73),
                                Style = "heading justified"
                            }),
                        new TableCell(email_textbox, true)
                    )
                    ,new TableRow(new Panel { Size = new Size(10, 10) })
                    ,
                    new TableRow(
                        new Label
                            {
                                Text = Localization.LocalizeString("Confirm email:", 98),
                                Style = "heading justified"
                            },
                        confirm_email_textbox
                    )
                    ,null
                ))));

            // A trailing null row takes the remaining vertical space, so the rows above stay
            // packed at the top.
            enterEmailLayout.Rows.Add(null);
            return enterEmailLayout;
        }

        public override bool OnNextButtonClicked()
        {
            try
            {
                // MailAddress is constructed only as a format check. Any exception, including
                // those for null or empty text, lands in the catch and blocks the step.
                MailAddress rhinoMail = new MailAddress(Registration.EmailAddress);
            }
            catch
            {
                MessageBox.Show(Application.Instance.MainForm, Localization.LocalizeString("Please enter your email address", 150), MessageBoxType.Information);
                return false;
            }

            try
            {
                MailAddress rhinoMail = new MailAddress(Registration.ConfirmEmailAddress);
            }
            catch
            {
                MessageBox.Show(Application.Instance.MainForm, Localization.LocalizeString("Please confirm your email address", 72), MessageBoxType.Information);
                return false;
            }

            // Both sides are lower-cased, so addresses that differ only in letter case count as a
            // match. Neither is null here because both parses above succeeded.
            if (Registration.EmailAddress.ToLower() != Registration.ConfirmEmailAddress.ToLower())
            {
                MessageBox.Show(Application.Instance.MainForm, Localization.LocalizeString("Email addresses do not match.", 62), MessageBoxType.Information);
                return false;
            }

            // Saved before returning true, so the address is persisted even if a later step fails.
            Data.Registration.Save();

            return true;
        }

        /// <summary>
        /// Moves on to ConnectToServer, passing the same shared data.
        /// </summary>
        public override BaseValidationStep GetNextStep()
        {
            return new Step2.ConnectToServer(Data);
        }
    }
}
