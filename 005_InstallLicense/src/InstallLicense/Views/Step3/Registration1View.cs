/*
 * Builds a scrolling form of labeled text boxes and a country drop-down, all two-way bound to the
 * Registration fields of a Registration1 data context. As each required field is built, it adds a
 * ControlValidator to the shared validators list. Validate walks that list, focuses the first
 * failing control and shows an error message. Choosing a country writes its Id back to the
 * registration, then UpdateContent shows or hides the phonetic-name row and the second zip box
 * based on that country's flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using InstallLicense.Model;
using InstallLicense.ViewModels.Step3;
using Rhino.UI;

namespace InstallLicense.Views.Step3
{
    public class Registration1View : Panel
    {
        private readonly Registration1 reg;
        /// <summary>
        /// Kept so UpdateContent can toggle the visibility of this row's controls after
        /// construction.
        /// </summary>
        private TableRow phoneticName;
        private TableLayout zip2Row;
        /// <summary>
        /// Filled during construction by TextBox and CountryRow, so its order follows the row order
        /// and Validate focuses the topmost failing field.
        /// </summary>
        private List<ControlValidator> validators = new List<ControlValidator>();

        public Registration1View(Registration1 reg)
        {
            // Must be assigned before the rows are built, because CountryRow reads
            // reg.DbContext.Countries.
            this.reg = reg;
            var scrollable = new Scrollable { Border = BorderType.None, Content = new TableLayout
            {
                Padding = new Padding(5),
                Spacing = new Size(5, 5),
                Rows =
                {
                    (phoneticName = TextRow("Phonetic Name:", r => r.Registration.PhoneticName, (r, val) => r.Registration.PhoneticName = val)),
                    TextRow(Localization.LocalizeString("Name:", 436), r => r.Registration.Name, (r, val) => r.Registration.Name = val, () => true),
                    TextRow(Localization.LocalizeString("Organization:", 437), r => r.Registration.Organization, (r, val) => r.Registration.Organization = val),
                    TextRow(Localization.LocalizeString("Address:", 438), r => r.Registration.Address1, (r, val) => r.Registration.Address1 = val, () => true),
                    TextRow(null, r => r.Registration.Address2, (r, val) => r.Registration.Address2 = val),
                    TextRow(Localization.LocalizeString("City:", 439), r => r.Registration.City, (r, val) => r.Registration.City = val, () => true),
                    TextRow(Localization.LocalizeString("State:", 440), r => r.Registration.State, (r, val) => r.Registration.State = val, () => SelectedCountry != null && SelectedCountry.RequireState),
                    Row(Localization.LocalizeString("Zip/Postal Code:", 441), new TableRow(new TableCell(TextBox(r => r.Registration.Zip, (r, val) => r.Registration.Zip = val), true), new TableCell(
                        zip2Row = new TableLayout { Spacing = new Size(5, 5), Padding = new Padding(5,0,0,0), Rows =
                        {
                            new TableRow(new Label { Text = "-"}, TextBox(r => r.Registration.Zip2, (r, val) => r.Registration.Zip2 = val))
                        } }, true))),
                    CountryRow(),
                    TextRow(Localization.LocalizeString("Phone:", 442), r => r.Registration.Phone, (r, val) => r.Registration.Phone = val, () => true),
                    TextRow(Localization.LocalizeString("Fax:", 443), r => r.Registration.Fax, (r, val) => r.Registration.Fax = val),
                    null
                }
            } };

            Content = scrollable;

            // Applies the initial visibility from the stored CountryId; without this call, both
            // optional parts stay visible until the country changes.
            UpdateContent();
        }

        private Country SelectedCountry
        { 
            // Looked up again on every access; returns null when no country has the stored Id,
            // which hides the optional parts and makes State not required.
            get { return reg.DbContext.Countries.FirstOrDefault(r => r.Id == reg.Registration.CountryId); }
        }

        private void UpdateContent()
        {
            var country = SelectedCountry;
            phoneticName.Cells.Select(r => r.Control).ToList().ForEach(r => r.Visible = country != null && country.ShowPhoneticName);
            zip2Row.Rows.SelectMany(r => r.Cells).Select(r => r.Control).ToList().ForEach(r => r.Visible = country != null && country.ShowZip2);
        }

        public bool Validate()
        {
            var valid = true;

            foreach (var validator in validators)
            {
                var validated = validator.IsValid;
                // Every validator is still evaluated, but only the first failure gets focus,
                // because valid is already false for the later ones.
                if (!validated && valid)
                {
                    validator.Target.Focus();
                }
                valid &= validated;
            }

            if (!valid)
            {
                MessageBox.Show(this, Localization.LocalizeString("One or more required fields are missing.", 63), MessageBoxType.Error);
            }

            return valid;
        }

        TableRow CountryRow()
        {
            var input = new DropDown { Size = new Size(10, -1) };

            input.ItemTextBinding = Binding.Delegate<Country, string>(c => c.Name);
            input.ItemKeyBinding = Binding.Delegate<Country, string>(c => c.Id.ToString());
            input.DataStore = reg.DbContext.Countries;
            // Keys come from Id.ToString, so int.Parse turns the selected key back into the same
            // Id; UpdateContent then refreshes the visibility-dependent rows.
            input.SelectedKeyBinding.BindDataContext<Registration1>(r => r.Registration.CountryId.ToString(), (r, val) =>
            {
                r.Registration.CountryId = int.Parse(val);
                UpdateContent();
            });

            validators.Add(new ControlValidator
            {
                Target = input,
                Validate = () => input.SelectedKey != "0",
                Valid = () => input.BackgroundColor = ValidColor,
                Invalid = () => input.BackgroundColor = InvalidColor,
            });

            return Row(Localization.LocalizeString("Country:", 448), input);
        }

        static Color InvalidColor = Color.FromArgb(255, 128, 128, 255);
        static Color ValidColor = Colors.White;

        private TextBox TextBox(Func<Registration1, string> getValue, Action<Registration1, string> setValue, Func<bool> required = null)
        {
            var input = new TextBox();
            input.TextBinding.BindDataContext<Registration1>(getValue, setValue);

            if (required != null)
            {
                validators.Add(new ControlValidator
                { 
                    Target = input,
                    Validate = () => !input.Visible || !required() || !string.IsNullOrWhiteSpace(input.Text),
                    Valid = () => input.BackgroundColor = ValidColor,
                    Invalid = () => input.BackgroundColor = InvalidColor,
                });
            }

            return input;
        }

        private TableRow TextRow(string label, Func<Registration1, string> getValue, Action<Registration1, string> setValue, Func<bool> required = null)
        {
            return Row(label, TextBox(getValue, setValue, required));
        }

        private TableRow Row(string label, Control control)
        {
            return new TableRow {
                Cells =
                {
                    new TableCell(new Label { Text = label, Style = "heading justified" }),
                    new TableCell(control, true)
                }
            };
        }
    }
}
