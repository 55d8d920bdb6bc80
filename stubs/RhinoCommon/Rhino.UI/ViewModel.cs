// Plain stand-in of the host's API (RhinoCommon), written from its callers: the base of a view model that
// tells its bindings when a property changes.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Rhino.UI
{
  public abstract class ViewModel : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Tells the listeners that the named property changed.</summary>
    protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>Tells the listeners that the property the expression reads changed.</summary>
    protected void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> property)
    {
      RaisePropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
    }

    /// <summary>Stores a value that differs from the field's and raises PropertyChanged; false when it was equal.</summary>
    protected bool SetProperty<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
    {
      if (EqualityComparer<T>.Default.Equals(field, value)) return false;
      field = value;
      RaisePropertyChanged(propertyName);
      return true;
    }
  }
}
