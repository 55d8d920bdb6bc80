/*
 * Supplies the "Licenses" page shown in Rhino's Options and Document Properties dialogs.
 * LicenseOptionsPage is the Eto panel: a header row with two buttons and a per-instance serial
 * number, then rows that display activate and deactivate counts. The static methods on
 * LicenseOptions create a CommandsOptionsPage and append it to the dialog's list. Each page builds
 * its panel lazily on first access, then writes counts into the panel's labels as it is activated
 * or deactivated. LicenseOptions also exposes LabelString and IsChecked, whose setters go through
 * ViewModelBase.SetProperty.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Runtime;
using Rhino.UI;
using Rhino.ViewModels;
using Rhino.UI.Controls;
using Commands;

namespace Commands.ViewModels
{
    // Include an Eto user control in the options page
    class LicenseOptionsPage : Panel
    {
        public readonly Label ActivateCountLabel;
        public readonly Label DeactivateCountLabel;
        /// <summary>
        /// Static, so the counter is shared by all panels; each constructor increments it before
        /// building the label, so the first panel shows 1 and the second shows 2.
        /// </summary>
        static int g_serail_number = 0;

        public LicenseOptionsPage()
        {
            var b1 = new Button { Text = "Button1" };
            // Both buttons only show a message box naming the button.
            b1.Click += (a, b) => { MessageBox.Show("Button1"); };
            var b2 = new Button { Text = "Button2" };
            b2.Click += (a, b) => { MessageBox.Show("Button2"); };

            g_serail_number++;

            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows = {
                    new TableRow(
                        new Label { Text = "Test page and was added by the commands plug-in, serial number: " +g_serail_number },
                        b1,
                        b2)
                }
            };

            // Kept as public readonly fields so CommandsOptionsPage.OnActivate can write counts
            // into them; they stay empty until the first activation.
            ActivateCountLabel = new Label();
            var t = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows = {
                    new TableRow(
                        new Label { Text = "Activate count: "},
                        ActivateCountLabel,
                        null)
                }
            };

            DeactivateCountLabel = new Label();
            var t1 = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows = {
                    new TableRow(
                        new Label { Text = "Deactivate count: " },
                        DeactivateCountLabel,
                        null)
                }
            };


            // The three tables are stacked as rows of an outer layout with 10 units of padding.
            Content = new TableLayout
            {
                Padding = new Padding(10),
                Spacing = new Size(5, 5),
                Rows = {
                    layout,
                    t,
                    t1
                }
            };
        }

    }

    class LicenseOptions : ViewModelBase
    {
        /// <summary>
        /// Each call to OptionsDialogPages or DocumentPropertiesDialogPages replaces its field, so
        /// only the most recently created page of each kind is referenced.
        /// </summary>
        static CommandsOptionsPage g_page;
        static CommandsOptionsPage g_doc_page;

        string m_label_string;
        bool m_is_checked;

        // constuctor of the object
        public LicenseOptions() { }

        internal static void SetHooks()
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A new page is created on every call and appended to the caller's list.
        /// </summary>
        internal static void OptionsDialogPages(List<OptionsDialogPage> pages)
        {
            g_page = new CommandsOptionsPage();
            pages.Add(g_page);
        }

        /// <summary>
        /// Uses a separate static field, so document pages and options pages do not overwrite each
        /// other.
        /// </summary>
        internal static void DocumentPropertiesDialogPages(RhinoDoc doc, System.Collections.Generic.List<Rhino.UI.OptionsDialogPage> pages)
        {
            g_doc_page = new CommandsOptionsPage();
            pages.Add(g_doc_page);
        }

        public void ViewWillBeDisplayed() => RhinoApp.WriteLine("LicenseOptions.ViewWillBeDisplayed");

        // Properties
        public string LabelString
        {
            // Returns an empty string while the field is null, so readers never get null, even
            // before the first set.
            get { return m_label_string ?? string.Empty; }
            // The backing field is passed by ref, so SetProperty does the assignment instead of
            // the setter itself.
            set { SetProperty(() => LabelString, value, ref m_label_string); }
        }

        public bool IsChecked
        {
            get { return m_is_checked; }
            set { SetProperty(() => IsChecked, value, ref m_is_checked); }
        }

        void CloseButtonClicked() => RhinoApp.WriteLine("CheckInButtonClick");

        class CommandsOptionsPage : OptionsDialogPage
        {
            /// <summary>
            /// These are instance fields despite the prefix, so each page object counts separately.
            /// </summary>
            int g_activate_count = 0;
            int g_deactivate_count = 0;
            LicenseOptionsPage m_license_options_page;
            System.Drawing.Image m_page_image;

            /// <summary>
            /// The base receives the English title; LocalPageTitle supplies the localized form.
            /// </summary>
            public CommandsOptionsPage()
              : base("Licenses")
            {
            }

            // Localized page name

            public override string LocalPageTitle
            {
                get
                {
                    return Rhino.UI.Localization.LocalizeString("Licenses", 33);
                }
            }

            // Custom page control

            public override object PageControl
            {
                get
                {
                    // The panel is created once and reused, so OnActivate updates the same labels
                    // the dialog shows.
                    return m_license_options_page ?? (m_license_options_page = new LicenseOptionsPage());
                }
            }

            public override System.Drawing.Image PageImage
            {
                get
                {
                    // Caching applies only after a successful load; a failed load leaves the field
                    // null and is retried on the next call.
                    if (null != m_page_image)
                        return m_page_image;
                    try
                    {
                        // If no manifest resource has this name, the stream is null and loading
                        // falls into the catch below.
                        using (System.IO.Stream stream = GetType().Assembly.GetManifestResourceStream("Commands.Mac.MRLicensesAppPref1.png"))
                        {
                            m_page_image = System.Drawing.Image.FromStream(stream);
                        }
                    }
                    catch (Exception ex)
                    {
                        // After reporting, the getter returns null, so the page has no image.
                        Rhino.Runtime.HostUtils.ExceptionReport(ex);
                    }
                    return m_page_image;
                }
            }

            public override bool OnActivate(bool active)
            {
                // Activations before PageControl has built the panel are not counted at all.
                if (null != m_license_options_page)
                {
                    if (active)
                    {
                        // For example, the first activation after the panel exists sets the label
                        // to "1".
                        g_activate_count++;
                        m_license_options_page.ActivateCountLabel.Text = g_activate_count.ToString();
                    }
                    else
                    {
                        g_deactivate_count++;
                        m_license_options_page.DeactivateCountLabel.Text = g_deactivate_count.ToString();
                    }

                }
                return true;
            }
        }
    }
}
