/*
 * Asks for an older license key to prove that the key being validated may be upgraded. Both keys
 * are parsed, and the current key's CanUpgradeFromKey decides. Any failure shows an error box,
 * clears the text box and keeps the user on the page. When IsMacRhinoPromoLicense holds, the
 * title, layout and error wording switch to the promotion form and a lookup link is added.
 * GetMainContent must have run before Next is clicked, since the failure path clears the text box
 * it creates.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Linq;
using System.Diagnostics;
using Rhino.UI;

namespace InstallLicense.ViewModels.Step3
{
    public class EnterUpgradeKey : BaseValidationStep
    {
        /// <summary>
        /// Product value that IsMacRhinoPromoLicense compares against; the cast lets the integer be
        /// used as the license library's product enum.
        /// </summary>
        private const TelteRa.License.Product MacRhinoOsxProduct = (TelteRa.License.Product)10;

        /// <summary>
        /// Created in GetMainContent and kept so that OnNextButtonClicked can clear it after a
        /// rejected key.
        /// </summary>
        private TextBox m_upgrade_key_textbox;
        public EnterUpgradeKey(ValidateData data) : base(data)
        {
            if( IsMacRhinoPromoLicense )
            {
                Title = Localization.LocalizeString("Promotion Eligibility", 149);
            }
            else
            {
                Title = Localization.LocalizeString("Enter Previous Version CD-Key", 148);
            }
            NextButtonText = DefaultNextButtonText;
        }

        private bool IsMacRhinoPromoLicense
        {
            get
            {
                // True only when all three conditions hold for the key being validated: the
                // product equals the constant above, the version is 5, and the key is flagged as
                // an upgrade.
                if (Data.License.Key.Product == MacRhinoOsxProduct && Data.License.Key.Version == 5 && Data.License.Key.Upgrade)
                    return true;
                else
                    return false;
            }
        }

        public override bool OnNextButtonClicked()
        {
            var upgradeKeyString = Registration.UpgradeCDKey;
            var errorMessage = null as string;
            // The loop body runs at most once. Each break jumps to the shared error display below,
            // and only the eligible case leaves through return true.
            while (true)
            {
                TelteRa.License.Key thisKey;
                try
                {
                    // The key being validated is reparsed on every click. If it is bad, that is
                    // reported before the entered key is examined.
                    thisKey = new TelteRa.License.Key(Data.CdKey);
                }
                catch (TelteRa.License.BadKeyException)
                {
                    errorMessage = string.Format(Localization.LocalizeString("The license key you are validating ({0}) is not valid.", 430), Data.CdKey);
                    break;
                }

                TelteRa.License.Key eligibleKey;
                try
                {
                    // The entered key comes from Registration.UpgradeCDKey, which the text box
                    // binding fills. Only BadKeyException is caught; other exceptions from parsing
                    // propagate out of this method.
                    eligibleKey = new TelteRa.License.Key(upgradeKeyString);
                }
                catch (TelteRa.License.BadKeyException)
                {
                    errorMessage = string.Format(Localization.LocalizeString("The license key you entered ({0}) is not valid.", 431), upgradeKeyString);
                    break;
                }

                if (thisKey.CanUpgradeFromKey(eligibleKey))
                {
                    return true;
                }

                // Each description joins product, version and edition with spaces, and is used
                // only in the error text.
                var eligibleKeyDesc = string.Format("{0} {1} {2}", eligibleKey.Product, eligibleKey.Version, eligibleKey.EditionString);
                var thisKeyDesc = string.Format("{0} {1} {2}", thisKey.Product, thisKey.Version, thisKey.EditionString);
                if (IsMacRhinoPromoLicense)
                {
                    errorMessage = string.Format(Localization.LocalizeString("{0} licenses are not eligible for this promotion.", 432), eligibleKeyDesc);
                }
                else
                {
                    errorMessage = string.Format(Localization.LocalizeString("{0} licenses cannot be upgraded to {1}", 99), eligibleKeyDesc, thisKeyDesc);
                }
                break;
            }
            MessageBox.Show(Application.Instance.MainForm, errorMessage, MessageBoxType.Error);
            // Clears the entry so the user types the key again; returning false keeps the page
            // open.
            m_upgrade_key_textbox.Text = string.Empty;
            return false;
        }

        public override Control GetMainContent()
        {
            // Width is fixed at 280, while -1 leaves the height automatic.
            m_upgrade_key_textbox = new TextBox
            {
                Size = new Size(280, -1)
            };
            m_upgrade_key_textbox.TextBinding.BindDataContext<EnterUpgradeKey>(r => r.Registration.UpgradeCDKey, (r, val) => r.Registration.UpgradeCDKey = val);
            m_upgrade_key_textbox.Focus();

            // The promotional case adds an explanation, a bold label and a link that opens a key
            // lookup page.
            if ( IsMacRhinoPromoLicense )
            {
                var lookup_text = Localization.LocalizeString("Find my Rhino 5 for Windows license key", 433);
                var button_lookup_license = new LinkButton { Text = lookup_text };
                button_lookup_license.Click += onLicenseLookupClicked;

                var enter_upgrade_text = Localization.LocalizeString("Rhino 5 for Windows License Key:", 434);
                var enter_upgrade_label = new Label
                {
                    Text = enter_upgrade_text,
                    Font = new Font(SystemFont.Bold)
                };

                var description_text = Localization.LocalizeString("Your license key was purchased at a promotional price. To be eligible for this promotion, enter your Rhino 5 for Windows license key.", 435);
                var promo_layout = new StackLayout
                {
                    Orientation = Orientation.Vertical,
                    Spacing = 6,
                    Items = { description_text, new Panel { Width = 10, Height = 12 }, enter_upgrade_label, m_upgrade_key_textbox, button_lookup_license }
                };
                return promo_layout;
            }

            var description2_text = Localization.LocalizeString("Enter a license key from a previous version of Rhino to prove upgrade eligibility:", 421);
            var enter2_upgrade_text = Localization.LocalizeString("License key:", 422);
            var enter2_upgrade_label = new Label
            {
                Text = enter2_upgrade_text,
                Font = new Font(SystemFont.Bold)
            };

            // The standard layout uses the same text box and spacing but has no lookup link.
            var layout = new StackLayout
            {
                Orientation = Orientation.Vertical,
                Spacing = 6,
                Items = { description2_text, new Panel { Width = 10, Height = 12 }, enter2_upgrade_label, m_upgrade_key_textbox }
            };

            return layout;
        }

        /// <summary>
        /// Process.Start hands the address to the system's default handler.
        /// </summary>
        void onLicenseLookupClicked(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/license/find");
        }

        /// <summary>
        /// Once eligibility is proven, the wizard continues to the first registration page.
        /// </summary>
        public override BaseValidationStep GetNextStep()
        {
            return new Registration1(Data);
        }
    }
}
