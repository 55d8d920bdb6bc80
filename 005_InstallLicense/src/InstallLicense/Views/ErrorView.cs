/*
 * Error page that at first shows only the message and a Get Help button. Clicking Get Help hides
 * both and shows a support contact line, a read-only details box and a copy-to-clipboard button.
 * The details text is built once in the constructor from the step and the shared registration
 * data, one "name: value;" line per non-empty field. It does not update if that data changes
 * later.
 */
using Eto.Drawing;
using Eto.Forms;
using InstallLicense.ViewModels;
using TelteRa.License;
using Rhino.UI;
using System.Text;


namespace InstallLicense.Views
{
  public class ErrorView : Panel
  {
    public ErrorView(ErrorStep step)
    {
      Color details_color = Colors.DarkGray;
      string contact_support = Localization.LocalizeString("Please send the following information to support@teltera.com for help.", 423);
      // A contact text supplied by the step replaces the localized default.
      if (!string.IsNullOrWhiteSpace(step.SupportContact))
        contact_support = step.SupportContact;
      var contactSupport = new Label
      {
        Text = contact_support,
        Visible = false
      };

      var details_text = new TextArea
      {
        Size = new Size(200, 150),
        TextColor = details_color,
        ReadOnly = true,
        Visible = false
      };

      var errorMessage = new Label
      {
        Text = step.Text,
        TextAlignment = TextAlignment.Center
      };

      var copyToClipboard = new Button
      {
        Text = Localization.LocalizeString("Copy to clipboard", 424),
        Visible = false
      };

      var getHelp = new Button
      {
        Text = Localization.LocalizeString("Get Help", 425)
      };
      getHelp.Click += (sender, e) =>
      {
        contactSupport.Visible = true;
        copyToClipboard.Visible = true;
        details_text.Visible = true;
        errorMessage.Visible = false;
        getHelp.Visible = false;
      };


      var clipboard = new Clipboard();
      copyToClipboard.Click += (sender, e) =>
      {
        clipboard.Clear();
        clipboard.Text = details_text.Text;
      };

      StringBuilder details = new StringBuilder();

      // A serial stays empty when its key is missing or fails to parse, and AddDetails then leaves
      // that line out.
      var serial = string.Empty;
      var upgrade_serial = string.Empty;
      try
      {
        var key = new Key(step.Data.CdKey);
        serial = key.SerialNumber;
      }
      catch (BadLicenseException) { }
      catch (BadKeyException) { }

      try
      {
        var upgrade_key = new Key(step.Registration.UpgradeCDKey);
        upgrade_serial = upgrade_key.SerialNumber;
      }
      catch (BadLicenseException) { }
      catch (BadKeyException) { }

      // The recipient line depends on whether the contact text mentions the sales address,
      // compared without regard to case.
      if( contact_support.ToLowerInvariant().Contains("sales@vendor.example") )
      {
        AddDetails(ref details, "to", "sales@vendor.example");
      }
      else
      {
        AddDetails(ref details, "to", "support@vendor.example");
      }
      AddDetails(ref details, "message", step.Text);
      AddDetails(ref details, "code", step.ErrorCode);
      AddDetails(ref details, "country", step.Data.Registration.CountryId);
      AddDetails(ref details, "email", step.Data.Registration.EmailAddress);
      AddDetails(ref details, "phone", step.Data.Registration.Phone);
      AddDetails(ref details, "serial number", serial);
      AddDetails(ref details, "upgrade serial number", upgrade_serial);
      AddDetails(ref details, "validation code", step.Data.ValidationCode);
      // The setting is read when the view is built, so it reflects manual-validation state at that
      // moment.
      if (!string.IsNullOrWhiteSpace(Settings.GetSetting("ManualValidationInProgress")))
        AddDetails(ref details, "manual validation", "true");

      details_text.Text = details.ToString();
      base.Content = new TableLayout
      {
        Spacing = new Size(10, 10),
        Rows =
        {
          errorMessage,
          contactSupport,
          details_text,
          TableLayout.AutoSized(copyToClipboard),
          TableLayout.AutoSized(getHelp),
          null
        }
      };

    }

    /// <summary>
    /// Leaves out the entry when the name is blank, the value is null, or the value's text is
    /// blank. For example, ("serial number", "X1") appends "serial number: X1;" and a CRLF.
    /// </summary>
    void AddDetails(ref StringBuilder sb, string name, object value)
    {
      if (string.IsNullOrWhiteSpace(name))
        return;
      if (value == null)
        return;

      var val = value.ToString();
      if (string.IsNullOrWhiteSpace(val))
        return;
      sb.Append(name).Append(": ").Append(val).Append(";").Append("\r\n");
    }

  }
}
