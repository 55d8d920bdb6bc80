// Plain stand-in of the host's API (RhinoCommon), written from its callers: a number box (an Eto NumericStepper)
// for step sizes, starting at a base value.
namespace Rhino.UI.Controls
{
  public class NumericUpDownByOrderOfMagnitude : Eto.Forms.NumericStepper
  {
    public void SetBaseValue(double value) { Value = value; }
  }
}
