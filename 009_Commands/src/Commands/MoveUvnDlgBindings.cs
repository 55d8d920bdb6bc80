using System;
using System.Linq.Expressions;
using Eto.Forms;

namespace Commands.Commands
{
  /// <summary>
  /// Two-way bindings of the MoveUVN panel's controls to a MoveUvnViewModel property of the panel's
  /// DataContext; each returns the control so it can be placed in a layout at once.
  /// </summary>
  static class MoveUvnDlgBindings
  {
    public static NumericMaskedTextBox<double> BindDataContext(this NumericMaskedTextBox<double> box, Expression<Func<MoveUvnViewModel, double>> property)
    {
      box.ValueBinding.BindDataContext(property);
      return box;
    }

    public static RadioButtonList BindDataContext(this RadioButtonList list, Expression<Func<MoveUvnViewModel, int>> property)
    {
      list.SelectedIndexBinding.BindDataContext(property);
      return list;
    }

    public static CheckBox BindDataContext(this CheckBox box, Expression<Func<MoveUvnViewModel, bool>> property)
    {
      box.CheckedBinding.Convert(c => c == true, v => v).BindDataContext(property);
      return box;
    }
  }
}
