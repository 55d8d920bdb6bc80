/*
 * Builds the Eto.Forms UI for the license options page, with one row per license in the view
 * model's collection stacked vertically. Each row uses its License as DataContext and binds its
 * labels, button text and button visibility one-way to that License's properties. Button clicks
 * are routed back to the same License. The collection is read once, at construction, so licenses
 * added later get no row.
 */
using Eto.Drawing;
using Eto.Forms;
using System;

namespace Commands.ViewModels
{
  class LicenseOptionsPanel : Panel
  {
    public LicenseOptionsPanel(LicenseOptionsViewModel viewModel)
    {
      // The view model becomes the panel's DataContext, and each row below replaces it with its
      // own License.
      DataContext = viewModel;
      Padding = new Padding(20, 20);
      var panel = new StackLayout { Orientation = Orientation.Vertical, HorizontalContentAlignment = HorizontalAlignment.Stretch, Spacing = 5 };
      var licenses = viewModel.LicenseCollection;
      // A null collection or null entries produce fewer rows instead of an exception.
      if (licenses != null)
      {
        foreach (var l in licenses)
        {
          if (l != null)
          {
            var item = new LicenseStackLayout(l);
            // Stretch alignment together with expand set to true lets each row fill the full width
            // of the vertical stack.
            var stack_layout_item = new StackLayoutItem(item, HorizontalAlignment.Stretch, true);
            panel.Items.Add(stack_layout_item);
          }
        }
      }
      // Keeps the width at 600 or more, while a height of 0 sets no lower limit.
      MinimumSize = new Size(600, 0);
      Content = panel;
    }
  }

  /// <summary>
  /// Draws a dark gray bar 1 pixel high that can serve as a divider between items.
  /// </summary>
  class SeparatorStackLayout : StackLayout
  {
    public SeparatorStackLayout()
    {
      BackgroundColor = Eto.Drawing.Colors.DarkGray;
      Height = 1;
    }
  }

  class LicenseStackLayout : StackLayout
  {
    public LicenseStackLayout(License license)
    {
      // DataContext is set before the bindings below, so each BindDataContext call resolves its
      // License property against this row's license.
      DataContext = license;
      this.Orientation = Orientation.Horizontal;
      this.Padding = new Padding(5);
      this.Spacing = 5;


      // The bitmap is assigned once rather than bound, so later changes to ProductBitmap do not
      // update the icon.
      var icon = new ImageView { Image = license.ProductBitmap, Size = new Size(32, 32) };

      // labels
      var license_title_label = new Label();
      license_title_label.BindDataContext(c => c.Text, Binding.Property((License m) => m.LicenseTitle), DualBindingMode.OneWay);
      // Makes a bold copy of the label's current font with the same family, size and decoration,
      // so only the title stands out.
      var f1 = license_title_label.Font;
      var f2 = new Font(f1.Family, f1.Size, FontStyle.Bold, f1.FontDecoration);
      license_title_label.Font = f2;
      var serial_num_label = new Label();
      serial_num_label.BindDataContext(c => c.Text, Binding.Property((License m) => m.SerialNumber), DualBindingMode.OneWay);
      var license_type_label = new Label();
      license_type_label.BindDataContext(c => c.Text, Binding.Property((License m) => m.LicenseType), DualBindingMode.OneWay);

      // buttons
      var buy_button = new Button();
      // The handler reads DataContext at click time, so it acts on whichever License the row holds
      // at that moment.
      buy_button.Click += (object sender, EventArgs e) => ((License)DataContext).BuyLicenseClicked();
      buy_button.BindDataContext(c => c.Text, Binding.Property((License m) => m.BuyLicenseString), DualBindingMode.OneWay);
      // Because Visible is bound rather than Enabled, a button is hidden completely when its
      // action does not apply to this license.
      buy_button.BindDataContext(c => c.Visible, Binding.Property((License m) => m.BuyLicenseEnabled), DualBindingMode.OneWay);

      var check_out_button = new Button();
      check_out_button.Click += (object sender, EventArgs e) => ((License)DataContext).CheckOutClicked();
      check_out_button.BindDataContext(c => c.Text, Binding.Property((License m) => m.CheckOutString), DualBindingMode.OneWay);
      check_out_button.BindDataContext(c => c.Visible, Binding.Property((License m) => m.CheckOutLicenseEnabled), DualBindingMode.OneWay);

      var check_in_button = new Button();
      check_in_button.Click += (object sender, EventArgs e) => ((License)DataContext).CheckInClicked();
      check_in_button.BindDataContext(c => c.Text, Binding.Property((License m) => m.CheckInString), DualBindingMode.OneWay);
      check_in_button.BindDataContext(c => c.Visible, Binding.Property((License m) => m.CheckInLicenseEnabled), DualBindingMode.OneWay);

      var convert_button = new Button();
      convert_button.Click += (object sender, EventArgs e) => ((License)DataContext).ConvertClicked();
      convert_button.BindDataContext(c => c.Text, Binding.Property((License m) => m.ConvertString), DualBindingMode.OneWay);
      convert_button.BindDataContext(c => c.Visible, Binding.Property((License m) => m.ConvertLicenseEnabled), DualBindingMode.OneWay);

      var button_stack = new StackLayout { Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Left, Padding = new Padding(0), Spacing = 0, Items = {buy_button, check_out_button, check_in_button, convert_button } };
      // The three labels sit above the button row, and the icon is placed to the left of the whole
      // label stack.
      var label_stack = new StackLayout { Orientation = Orientation.Vertical, Padding = new Padding(0), Items = { license_title_label, serial_num_label, license_type_label, button_stack } };

      this.Items.Add(icon);
      this.Items.Add(label_stack);
      this.Items.Add((StackLayoutItem)null);
    }

    void BuyLicense(object sender, EventArgs e)
    {
      ((License)DataContext).BuyLicenseClicked();
    }

    void CheckOutLicense(object sender, EventArgs e)
    {
      ((License)DataContext).CheckOutClicked();
    }

    void CheckInLicense(object sender, EventArgs e)
    {
      ((License)DataContext).CheckInClicked();
    }

    void EnterLicense(object sender, EventArgs e)
    {
      ((License)DataContext).EnterLicenseClicked();
    }
  }
}
