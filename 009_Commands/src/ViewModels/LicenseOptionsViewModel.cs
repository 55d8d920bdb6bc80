/*
 * Backs the Licenses page of the options dialog. OptionsDialogPages registers a page, and that
 * page builds its panel on first request with a new view model. The view model creates its
 * LicenseCollection on first access. Whenever the selection changes, it works out from the
 * selected licenses' types which of check-in, check-out and convert apply, and exposes the results
 * as settable properties. The click methods forward the action to each selected License and then
 * recompute those flags from the same selection.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino.ViewModels;
using Rhino;
using System.ComponentModel;
using Rhino.Runtime;

namespace Commands.ViewModels
{
  class LicenseOptionsViewModel : ViewModelBase
  {
    /// <summary>
    /// Holds the page from the most recent OptionsDialogPages call; each call replaces it.
    /// </summary>
    private static LicenseOptionsPage g_page;

    private LicenseCollection m_licenses;
    private bool m_check_in_button_is_enabled;
    private bool m_check_out_button_is_enabled;
    private bool m_convert_button_is_enabled;
    
    public LicenseOptionsViewModel()
    {
    }   

    internal static void OptionsDialogPages(List<OptionsDialogPage> pages)
    {
      g_page = new LicenseOptionsPage();
      pages.Add(g_page);
    }

    public LicenseCollection LicenseCollection
    {
      // The collection is created on first read and reused afterwards, so every caller shares the
      // same collection and selection.
      get { return m_licenses ?? (m_licenses = new LicenseCollection(this)); }
    }

    public bool CheckInButtonIsEnabled
    {
      get { return m_check_in_button_is_enabled; }
      set
      {
        SetProperty(() => CheckInButtonIsEnabled, value, ref m_check_in_button_is_enabled);
      }
    }

    public bool CheckOutButtonIsEnabled
    {
      get { return m_check_out_button_is_enabled; }
      set
      {
        SetProperty(() => CheckOutButtonIsEnabled, value, ref m_check_out_button_is_enabled);
      }
    }

    public bool ConvertButtonIsEnabled
    {
      get { return m_convert_button_is_enabled; }
      set
      {
        SetProperty(() => ConvertButtonIsEnabled, value, ref m_convert_button_is_enabled);
      }
    }

    public void ForceSelectionChanged()
    {
      var licenses = m_licenses.SelectedLicenses;
      OnSelectionChanged(licenses);
    }

    public void OnSelectionChanged(List<License> selected)
    {
      bool check_in_enabled = false;
      bool check_out_enabled = false;
      bool convert_enabled = false;

      // The flags are combined across the selection, so a single qualifying license is enough to
      // turn its action on.
      foreach (var l in selected)
      {
        // An evaluation license never enables any action, whatever its type, and types not listed
        // below add nothing either.
        if (!l.IsEvaluation)
        {
          switch (l.LicenseStatus.LicenseType)
          {
            case Rhino.PlugIns.LicenseType.Perpetual:
              {
                convert_enabled = true;
              }
              break;
            case Rhino.PlugIns.LicenseType.Subscription:
              {
                check_in_enabled = true;
              }
              break;
            case Rhino.PlugIns.LicenseType.Rental:
              {
                check_out_enabled = true;
              }
              break;
          }
        }
      }

      // Example: one non-evaluation Rental license selected sets check-out, which also enables
      // Convert because the count is 1. Two Perpetual licenses set convert_enabled, but Convert
      // stays off because the count is 2. An empty selection turns all three off.
      ConvertButtonIsEnabled = (selected.Count == 1) && (convert_enabled || check_out_enabled);
      CheckInButtonIsEnabled = check_in_enabled;
      CheckOutButtonIsEnabled = check_out_enabled;
    }
    
    public void CheckInClicked()
    {
      // The loop runs over the selection list itself, and the flags are then recomputed from that
      // same list.
      var licenses = m_licenses.SelectedLicenses;
      foreach (var l in licenses)
      {
        if (l != null)
        {
          l.CheckInClicked();
        }
      }
      OnSelectionChanged(licenses);
    }
    
    public void CheckOutClicked()
    {
      var licenses = m_licenses.SelectedLicenses;
      foreach (var l in licenses)
      {
        if (l != null)
        {
          l.CheckOutClicked();
        }
      }
      OnSelectionChanged(licenses);
    }

    public void ConvertClicked()
    {
      var licenses = m_licenses.SelectedLicenses;
      foreach (var l in licenses)
      {
        if (l != null)
        {
          l.ConvertClicked();
        }
      }
      OnSelectionChanged(licenses);
    }

    class LicenseOptionsPage : OptionsDialogPage
    {
      LicenseOptionsPanel m_license_panel;
      System.Drawing.Image m_page_image;

      public LicenseOptionsPage() : base("Licenses") { }

      public override string LocalPageTitle
      {
        get { return Localization.LocalizeString("Licenses", 33); }
      }

      public override object PageControl
      {
        get
        {
          // The panel and its view model are built once, on first request, and the same panel is
          // returned every later time.
          if (m_license_panel == null)
          {
            var model = new LicenseOptionsViewModel();
            m_license_panel = new LicenseOptionsPanel(model);
          }
          return m_license_panel;
        }
      }

      /// <summary>
      /// Used by the options dialog to show the license page
      /// </summary>
      public override System.Drawing.Image PageImage
      {
        get
        {
          // A loaded image is cached. If loading fails, m_page_image stays null and the next call
          // tries again.
          if (m_page_image != null)
            return m_page_image;

          try
          {
            using (var stream = GetType().Assembly.GetManifestResourceStream("Commands.Mac.MRLicensesAppPref1.png"))
            {
              // The assertion is compiled only into debug builds.
              System.Diagnostics.Debug.Assert(stream != null, "PageImage not found");
              m_page_image = System.Drawing.Image.FromStream(stream);
            }
          }
          catch (System.Exception e)
          {
            // Errors are reported instead of thrown, so the dialog receives a null image rather
            // than an exception.
            HostUtils.ExceptionReport(e);
          }

          return m_page_image;
        }
      }

      /// <summary>
      /// Returns true whether the page is being activated or deactivated.
      /// </summary>
      public override bool OnActivate(bool active)
      {
        return true;
      }
    }
  }
}
