// Plain stand-in of the host's API (RhinoCommon), written from its callers: a number box (an Eto NumericStepper)
// that can show a text in place of its number.
namespace Rhino.UI.Controls
{
  public class NumericUpDownWithUnitParsing : Eto.Forms.NumericStepper
  {
    public NumericUpDownWithUnitParsing(bool parseUnits) { }
    public string AlternateText { get; set; }
    public string Prefix { get; set; }
    public bool IsAlternateTextVisible { get; set; }
    public bool WantReturnInPanel { get; set; }
  }
}
