/*
 * A panel for one registration step: a profession drop-down and one checkbox per discipline. Both
 * the option lists come from the DbContext of the Registration2 passed to the constructor. The
 * selections are two-way bound through whatever Registration2 is the panel's DataContext, and are
 * read from and written to its Registration.
 */
using System;
using Eto.Forms;
using Eto.Drawing;
using InstallLicense.ViewModels.Step3;
using Rhino.UI;
using InstallLicense.Model;

namespace InstallLicense.Views.Step3
{
    public class Registration2View : Panel
    {
        private readonly Registration2 reg;

        public Registration2View(Registration2 reg)
        {
            this.reg = reg;

            Content = new TableLayout(
                new TableRow(
                    new TableRow(
                        new Label { Text = Localization.LocalizeString("Profession", 444), Style = "heading" },
                        ProfessionDropDown())),

                new TableRow(new Label { Text = Localization.LocalizeString("Areas of Interest:", 445) }),
                new Scrollable { Content = AreasOfInterestCheckBoxes(), Border = BorderType.None }
            );
        }

        private Control AreasOfInterestCheckBoxes()
        {
            TableLayout layout = new TableLayout { Padding = new Padding(15, 0, 0, 0) };

            // One checkbox per discipline. The Id stored in Tag links the box to DisciplineIds.
            // Checking calls SetDiscipline(id, true) and unchecking calls SetDiscipline(id,
            // false). A null, indeterminate value is treated as false.
            foreach (Discipline d in reg.DbContext.Disciplines)
            {
                CheckBox checkBox = new CheckBox
                {
                    Text = d.Name,
                    Tag = d.Id
                };
                checkBox.CheckedBinding.BindDataContext((Registration2 r) => r.Registration.DisciplineIds.Contains((int)checkBox.Tag),
                    (Registration2 r, bool? val) => r.Registration.SetDiscipline((int)checkBox.Tag, val ?? false));
                layout.Rows.Add(checkBox);
            }
            return layout;
        }

        private Control ProfessionDropDown()
        {
            DropDown dropDown = new DropDown
            {
                ItemTextBinding = Binding.Delegate<Profession, string>(r => r.Name),
                ItemKeyBinding = Binding.Delegate<Profession, string>(r => r.Id.ToString()),
                DataStore = reg.DbContext.Professions
            };
            // Item keys are profession Ids as strings. For example, Id 7 is shown under key "7",
            // and choosing it parses "7" back into ProfessionId 7.
            dropDown.SelectedKeyBinding.BindDataContext((Registration2 r) => r.Registration.ProfessionId.ToString(),
                (Registration2 r, string val) => r.Registration.ProfessionId = int.Parse(val));
            return dropDown;
        }
    }
}
