/*
 * Presents one product's license status for a license list and carries out the license actions
 * offered for it. Each action method first checks the same state that enables its button, then
 * calls LicenseUtils. On success it either fetches a fresh status by product id or edits the
 * current status in place, and then calls Redraw. Because LicenseStatus raises no change
 * notification itself, Redraw is what pushes every derived title, type, visibility, enabled and
 * width value to the view. Redraw then asks the collection's owner to refresh selection, and
 * selection changes are forwarded to the parent LicenseCollection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Eto.Drawing;
using Eto.Forms;
using Rhino.ViewModels;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino;

namespace Commands.ViewModels
{
  class License : NotificationObject
  {
    private static System.Drawing.Icon _defaultIcon;
    /// <summary>
    /// Shared by every instance; filled on the first DefaultEtoImage read and reused after that.
    /// </summary>
    static Eto.Drawing.Bitmap g_default_bitmap;
    LicenseStatus m_status;
    bool m_is_selected;

    /// <summary>
    /// Parent must not be null, because Redraw dereferences Parent.Parent and the IsSelected setter
    /// calls Parent.SetSelection.
    /// </summary>
    public License(LicenseCollection parent, LicenseStatus status)
    {
      Parent = parent;
      m_status = status;
    }

    public static Eto.Drawing.Image DefaultEtoImage
    {
      get
      {
        // The embedded resource stream is only opened on the first call; the using block disposes
        // it once the Bitmap has been built from it.
        if (g_default_bitmap == null)
        {
          using (Stream stream = typeof(License).Assembly.GetManifestResourceStream("Commands.Mac.MRRhinoLicenses.png"))
            g_default_bitmap = new Eto.Drawing.Bitmap(stream);
        }
        return g_default_bitmap;
      }
    }

    public ICommand BuyLicenseClickedCommand { private set; get; }

    public ICommand EnterLicenseClickedCommand { private set; get; }

    public ICommand UseZooClickedCommand { private set; get; }

    public ICommand CheckOutClickedCommand { private set; get; }

    public ICommand CheckInClickedCommand { private set; get; }

    public ICommand ConvertClickedCommand { private set; get; }

    public void BuyLicenseClicked()
    {
      // Same guard as BuyLicenseEnabled, so calling this while the button is collapsed does
      // nothing.
      if (null == LicenseStatus)
        return;
      if (!IsEvaluation)
        return;
      LicenseUtils.ShowBuyLicenseUi(LicenseStatus.ProductId);
    }

    public void EnterLicenseClicked()
    {
      if (null == LicenseStatus)
        return;
      // The refreshed status is looked up by the old product id and replaces the current one only
      // when it is non-null; otherwise the old status stays and nothing is redrawn or shown.
      bool changed = RhinoApp.AskUserForRhinoLicense(true, null);
      // get the updated license status
      if (changed)
      {
        LicenseStatus new_status = LicenseUtils.GetOneLicenseStatus(LicenseStatus.ProductId);
        if (null != new_status)
        {
          LicenseStatus = new_status;
          Redraw();
          Rhino.UI.Dialogs.ShowMessage(Localization.LocalizeString("Your license has been changed.", 87), Localization.LocalizeString("Licenses", 88), ShowMessageButton.OK, ShowMessageIcon.Information);
        }
      }
    }

    public void UseZooClicked()
    {
      if (null == LicenseStatus)
        return;
      if (!IsEvaluation)
        return;
      // Runs only when the handler reports success, then refreshes the status the same way as
      // EnterLicenseClicked, but shows no message.
      if (LicenseUtils.LicenseOptionsHandler(LicenseStatus.ProductId, LicenseStatus.LicenseTitle, false))
      {
        LicenseStatus new_status = LicenseUtils.GetOneLicenseStatus(LicenseStatus.ProductId);
        if (null != new_status)
        {
          LicenseStatus = new_status;
          Redraw();
        }
      }
    }

    public void CheckOutClicked()
    {
      if (null == LicenseStatus)
        return;
      // Check-out is only allowed from the NetworkLoanedOut state, matching CheckOutLicenseEnabled
      // apart from its evaluation test.
      if (!IsNetworkLoanedOut)
        return;
      if (LicenseUtils.CheckOutLicense(LicenseStatus.ProductId))
      {
        LicenseStatus new_status = LicenseUtils.GetOneLicenseStatus(LicenseStatus.ProductId);
        if (null != new_status)
        {
          LicenseStatus = new_status;
          Redraw();
        }
      }
    }

    public void CheckInClicked()
    {
      if (null == LicenseStatus)
        return;
      if (!IsNetworkCheckedOut)
        return;
      if (LicenseUtils.CheckInLicense(LicenseStatus.ProductId))
      {
        // Instead of fetching a new status, the type is set locally to NetworkLoanedOut, so after
        // Redraw the Check In button collapses and Check Out shows.
        LicenseStatus.LicenseType = Rhino.PlugIns.LicenseType.NetworkLoanedOut;
        Redraw();
      }
    }

    public void ConvertClicked()
    {
      if (null == LicenseStatus)
        return;
      // Mirrors ConvertLicenseEnabled except for its serial number test.
      if (IsStandalone || IsNetworkLoanedOut)
      {
        if (LicenseUtils.ConvertLicense(LicenseStatus.ProductId))
        {
          // With the serial cleared, ConvertLicenseEnabled turns false, so the Redraw that follows
          // collapses the Convert button and SerialNumber shows the unknown text.
          LicenseStatus.SerialNumber = null;
          LicenseStatus.LicenseType = Rhino.PlugIns.LicenseType.Standalone;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Every derived property is raised because a status change can flip any visibility, enabled or
    /// width value at once.
    /// </summary>
    protected void Redraw()
    {
      // Send notifications
      RaisePropertyChanged(() => ProductIcon);
      RaisePropertyChanged(() => ProductBitmap);
      RaisePropertyChanged(() => LicenseTitle);
      RaisePropertyChanged(() => SerialNumber);
      RaisePropertyChanged(() => LicenseType);

      RaisePropertyChanged(() => BuyLicenseVisibility);
      RaisePropertyChanged(() => EnterLicenseVisibility);
      RaisePropertyChanged(() => UseZooVisibility);
      RaisePropertyChanged(() => CheckOutLicenseVisibility);
      RaisePropertyChanged(() => CheckInLicenseVisibility);
      RaisePropertyChanged(() => ConvertLicenseVisibility);

      RaisePropertyChanged(() => BuyLicenseEnabled);
      RaisePropertyChanged(() => BuyLicenseWidth);
      RaisePropertyChanged(() => EnterLicenseEnabled);
      RaisePropertyChanged(() => EnterLicenseWidth);
      RaisePropertyChanged(() => UseZooEnabled);
      RaisePropertyChanged(() => UseZooWidth);
      RaisePropertyChanged(() => CheckOutLicenseEnabled);
      RaisePropertyChanged(() => CheckOutLicenseWidth);
      RaisePropertyChanged(() => CheckInLicenseEnabled);
      RaisePropertyChanged(() => CheckInLicenseWidth);
      RaisePropertyChanged(() => ConvertLicenseEnabled);
      RaisePropertyChanged(() => ConvertLicenseWidth);
      // Runs after all notifications so the owner sees the updated values.
      Parent.Parent.ForceSelectionChanged();
    }

    #region Strings

    public string BuyLicenseString
    {
      get => Localization.LocalizeString("Buy a license", 73);
    }

    public string EnterLicenseString
    {
      get => Localization.LocalizeString("Enter a license", this, 9);
    }

    public string UseZooString
    {
      get => Localization.LocalizeString("Get a license from the Zoo", this, 10);
    }

    public string CheckOutString
    {
      get => Localization.LocalizeString("Check Out", this, 11);
    }

    public string CheckInString
    {
      get => Localization.LocalizeString("Check In", this, 12);
    }

    public string ConvertString
    {
      get => Localization.LocalizeString("Change your license key", 82);
    }

    #endregion //Strings

    #region Properties

    public LicenseCollection Parent { get; private set; }

    public LicenseStatus LicenseStatus
    {
      // Raises no notification; callers that replace the status must call Redraw afterwards.
      get => m_status;
      set => m_status = value;
    }

    /// <summary>
    /// returns the product icon
    /// </summary>
    public Eto.Drawing.Image ProductBitmap
    {
      get { return DefaultEtoImage; }
    }

    /// <summary>
    /// returns the product icon
    /// </summary>
    public System.Drawing.Icon ProductIcon
    {
      // Falls back to the static default icon when the status carries no icon.
      get { return (m_status.ProductIcon == null) ? _defaultIcon : m_status.ProductIcon; }
    }

    /// <summary>
    /// returns the license title
    /// </summary>
    public string LicenseTitle
    {
      // A null or empty title shows the localized unknown product text instead.
      get { return String.IsNullOrEmpty(m_status.LicenseTitle) ? Localization.LocalizeString("<Unknown Product>", 75) : m_status.LicenseTitle; }
    }

    /// <summary>
    /// returns the license serial number
    /// </summary>
    public string SerialNumber
    {
      // The localized format string gets either the serial or the unknown text in place of {0}.
      get { return String.Format(Localization.LocalizeString("Serial Number: {0}", 14), String.IsNullOrEmpty(m_status.SerialNumber) ? Localization.LocalizeString("<Unknown>", 76) : m_status.SerialNumber); }
    }

    /// <summary>
    /// returns true if product plug-in was loaded
    /// </summary>
    public bool IsPlugInLoaded
    {
      // Whether the plug-in is loaded is judged only by the status having a product icon.
      get { return m_status.ProductIcon != null; }
    }

    /// <summary>
    /// returns true if this product is an evaluation
    /// </summary>
    public bool IsEvaluation
    {
      get { return (LicenseBuildType.Evaluation == m_status.BuildType); }
    }

    /// <summary>
    /// returns true if license is stand alone
    /// </summary>
    public bool IsStandalone
    {
      get { return (m_status.LicenseType == Rhino.PlugIns.LicenseType.Standalone); }
    }

    /// <summary>
    /// returns true if license lease is loaned out
    /// </summary>
    public bool IsNetworkLoanedOut
    {
      get { return (m_status.LicenseType == Rhino.PlugIns.LicenseType.NetworkLoanedOut); }
    }

    /// <summary>
    /// returns true if license lease is checked out
    /// </summary>
    public bool IsNetworkCheckedOut
    {
      get { return (m_status.LicenseType == Rhino.PlugIns.LicenseType.NetworkCheckedOut); }
    }

    public bool BuyLicenseEnabled
    {
      get { return IsEvaluation; }
    }

    public int BuyLicenseWidth
    {
      // Each width pairs with its enabled flag: -1 when enabled and 0 when not. For example, an
      // evaluation build gives BuyLicenseEnabled true, width -1 and visibility "Visible"; any
      // other build gives 0 and "Collapsed".
      get { return BuyLicenseEnabled ? -1 : 0; }
    }

    public string BuyLicenseVisibility
    {
      get { return BuyLicenseEnabled ? "Visible" : "Collapsed"; }
    }

    public bool EnterLicenseEnabled
    {
      // Enter and Zoo actions need both an evaluation build and an icon-bearing status.
      get { return (IsEvaluation && IsPlugInLoaded); }
    }

    public int EnterLicenseWidth
    {
      get { return EnterLicenseEnabled ? -1 : 0; }
    }

    public string EnterLicenseVisibility
    {
      get { return EnterLicenseEnabled ? "Visible" : "Collapsed"; }
    }

    public bool UseZooEnabled
    {
      get { return (IsEvaluation && IsPlugInLoaded); }
    }

    public int UseZooWidth
    {
      get { return UseZooEnabled ? -1 : 0; }
    }

    public string UseZooVisibility
    {
      get { return UseZooEnabled ? "Visible" : "Collapsed"; }
    }

    public bool CheckOutLicenseEnabled
    {
      // Check-out and check-in are never offered for evaluation builds, even when the network type
      // matches.
      get { return (IsNetworkLoanedOut && !IsEvaluation); }
    }

    public int CheckOutLicenseWidth
    {
      get { return CheckOutLicenseEnabled ? -1 : 0; }
    }

    public string CheckOutLicenseVisibility
    {
      get { return CheckOutLicenseEnabled ? "Visible" : "Collapsed"; }
    }

    public bool CheckInLicenseEnabled
    {
      get { return (IsNetworkCheckedOut && !IsEvaluation); }
    }

    public int CheckInLicenseWidth
    {
      get { return CheckInLicenseEnabled ? -1 : 0; }
    }

    public string CheckInLicenseVisibility
    {
      get { return CheckInLicenseEnabled ? "Visible" : "Collapsed"; }
    }

    public bool ConvertLicenseEnabled
    {
      // For example, a Standalone license with an empty serial is not convertible, while a
      // NetworkLoanedOut one with a serial is.
      get { return (false == String.IsNullOrEmpty(LicenseStatus.SerialNumber)) && (IsStandalone || IsNetworkLoanedOut); }
    }

    public int ConvertLicenseWidth
    {
      get { return ConvertLicenseEnabled ? -1 : 0; }
    }

    public string ConvertLicenseVisibility
    {
      get { return ConvertLicenseEnabled ? "Visible" : "Collapsed"; }
    }

    public string LicenseType
    {
      get
      {
        // Maps the license type to display text. Only NetworkCheckedOut varies, by whether an
        // expiration date is present.
        switch (m_status.LicenseType)
        {
          // networked license
          case Rhino.PlugIns.LicenseType.Network:
            return Localization.LocalizeString("Zoo: License Released", 15);
            
          case Rhino.PlugIns.LicenseType.NetworkCheckedOut:
              if( m_status.CheckOutExpirationDate.HasValue )
              {
                DateTime exp = m_status.CheckOutExpirationDate.Value;
                // The expiration date is shown in the current culture's short date format.
                return String.Format(Localization.LocalizeString("Zoo: License Checked Out Until {0}", 16), exp.ToShortDateString());
              }
              return Localization.LocalizeString("Zoo: License Checked Out Indefinitely", 17);
          case Rhino.PlugIns.LicenseType.NetworkLoanedOut:
            return Localization.LocalizeString("Zoo: License In Use", 18);
          case Rhino.PlugIns.LicenseType.Standalone:
            return Localization.LocalizeString("Standalone License", 19);
          default:
            break;
        }

        // Any type not listed above, which includes each value reaching default, gets the unknown
        // text.
        return Localization.LocalizeString("Unknown license type", 20);
      }
    }

    public bool IsSelected
    {
      get { return m_is_selected; }
      set
      {
        // Parent.SetSelection is called only when SetProperty reports that the stored value
        // changed, so setting the same value again does not notify the parent.
        if (SetProperty(() => IsSelected, value, ref m_is_selected))
        {
          Parent.SetSelection(this, IsSelected);
        }
      }
    }

    #endregion
  }
}
