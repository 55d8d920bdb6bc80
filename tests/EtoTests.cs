using Eto.Forms;
using Xunit;

namespace Tests;

public class EtoTests
{
  // A dialog built on the headless platform: the values set through its controls read back, a
  // checkbox set in code raises CheckedChanged as on a real platform, ShowModal returns at once with
  // the current result, and the OK button closes it with the result its own click handler computes.
  // (A real dialog of the parts on this platform: SurfaceTests' Loft Options test.)
  [Fact]
  public void DialogOnHeadlessPlatformKeepsValuesAndComputesItsResult()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var dialog = new Dialog<bool>();
    var name = new TextBox();
    var agree = new CheckBox();
    var choice = new DropDown { Items = { "Loose", "Normal", "Tight" } };
    var ok = new Button { Text = "OK" };
    var changes = 0;
    agree.CheckedChanged += (s, e) => changes++;
    ok.Click += (s, e) => dialog.Close(agree.Checked == true && name.Text.Length > 0 && choice.SelectedIndex == 2);
    dialog.Content = new StackLayout { Items = { name, agree, choice, ok } };

    Assert.Equal(-1, choice.SelectedIndex);
    name.Text = "loft";
    agree.Checked = true;
    choice.SelectedIndex = 2;

    Assert.False(dialog.ShowModal());
    Assert.Equal("loft", name.Text);
    Assert.True(agree.Checked);
    Assert.Equal("Tight", choice.SelectedValue.ToString());
    Assert.Equal(1, changes);

    ok.PerformClick();
    Assert.True(dialog.Result);
  }
}
