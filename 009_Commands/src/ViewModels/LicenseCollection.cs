/*
 * Holds the licenses returned by LicenseUtils.GetLicenseStatus as an observable list of License
 * objects and keeps a separate list of the selected ones. SetSelection changes that list, and each
 * real change is passed to the parent view model's OnSelectionChanged.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.PlugIns;
using System;

namespace Commands.ViewModels
{
  class LicenseCollection : ObservableCollection<License>
  {
    readonly List<License> m_selected_licenses = new List<License>();

    /// <summary>
    /// Parent is set before the early return, so a null status list still leaves a usable, empty
    /// collection.
    /// </summary>
    public LicenseCollection(LicenseOptionsViewModel parent)
    {
      Parent = parent;
      var statuses = LicenseUtils.GetLicenseStatus();
      if (statuses == null)
        return;

      foreach (var status in statuses)
        Add(new License(this, status));
    }

    public LicenseOptionsViewModel Parent { get; private set; }

    public List<License> SelectedLicenses
    {
      get { return m_selected_licenses; }
    }

    /// <summary>
    /// Keeps the selection free of duplicates and notifies Parent only when the list really
    /// changes. Selecting a license that is already selected, or deselecting one that is not
    /// selected, does nothing.
    /// </summary>
    public void SetSelection(License license, bool isSelected)
    {
      if (isSelected && !m_selected_licenses.Contains(license))
      {
        m_selected_licenses.Add(license);
        Parent.OnSelectionChanged(m_selected_licenses);
      }
      else if (!isSelected)
      {
        int i = m_selected_licenses.IndexOf(license);
        if (i >= 0)
        {
          m_selected_licenses.RemoveAt(i);
          Parent.OnSelectionChanged(m_selected_licenses);
        }
      }
    }
  }
}
