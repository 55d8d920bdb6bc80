/*
 * Instruction panel for manual validation. It tells the user to open the product's manual
 * validation address on a computer with Internet access, and shows the license key to enter there,
 * all in a centered vertical stack.
 */
using Eto.Drawing;
using Eto.Forms;
using InstallLicense.ViewModels.ManualValidation;
using Rhino.UI;

namespace InstallLicense.Views.ManualValidation
{
    public class ValidateManuallyView : Panel
    {
        public ValidateManuallyView(ValidateManually step)
        {
            // The size comes from the default system font, so the monospace key matches the height
            // of the surrounding text.
            var size = SystemFonts.Default().Size;
            var cdKeyLabel = new Label { Text = step.Data.CdKey, TextAlignment = TextAlignment.Center, Font = new Font(FontFamilies.Monospace, size, FontStyle.Bold) };

            // Plain strings in Items become labels. The two numbered instructions are left-aligned
            // and not expanded, while every other item stays centered.
            Content = new StackLayout
            {
                Orientation = Orientation.Vertical,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                Spacing = 0,
                Items =
                {
                    Localization.LocalizeString("To get a validation code, follow these steps:", 18),
                    new Panel { Size = new Size(10, 10) },
                    new StackLayoutItem(Localization.LocalizeString("1. On a computer with Internet access, open:", 427), HorizontalAlignment.Left, false),
                    step.Data.Product.ManualValidationUrl,
                    new Panel { Size = new Size(10, 10) },
                    new StackLayoutItem(Localization.LocalizeString("2. Use your license key to get a validation code:", 428), HorizontalAlignment.Left, false),
                    cdKeyLabel
                }
            };
        }
    }
}
