/*
 * A panel listing one checkbox per external product from the given Registration3's DbContext. Each
 * box is two-way bound through the DataContext's Registration, so ticking a product adds its Id
 * and unticking removes it.
 */
using System;
using Eto.Forms;
using Eto.Drawing;
using InstallLicense.ViewModels.Step3;
using Rhino.UI;
using InstallLicense.Model;

namespace InstallLicense.Views.Step3
{
    public class Registration3View : Panel
    {
        private readonly Registration3 reg;

        public Registration3View(Registration3 reg)
        {
            this.reg = reg;

            Content = new TableLayout(
                new TableRow(new Label { Text = Localization.LocalizeString("What related software tools do you use?", 446) }),
                new TableRow(new Label { Text = Localization.LocalizeString("Check all that apply:", 447) }),
                new Scrollable { Content = RelatedTools(), Border = BorderType.None }
                );
        }

        private Control RelatedTools()
        {
            TableLayout layout = new TableLayout { Padding = new Padding(15, 0, 0, 0) };

            // The product Id kept in Tag drives both directions. It is tested against ProductIds
            // for display and passed to SetProduct when toggled, with a null state treated as
            // false.
            foreach (ExternalProduct product in reg.DbContext.ExternalProducts)
            {
                CheckBox checkBox = new CheckBox
                {
                    Text = product.Name,
                    Tag = product.Id
                };
                checkBox.CheckedBinding.BindDataContext((Registration3 r) => r.Registration.ProductIds.Contains((int)checkBox.Tag),
                    (Registration3 r, bool? val) => r.Registration.SetProduct((int)checkBox.Tag, val ?? false));

                layout.Rows.Add(checkBox);
            }
            return layout;
        }
    }
}
