// Plain stand-in of the host's API (RhinoCommon), written from its callers: the base of a view model whose
// properties are named by expressions (() => Property) when they change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Rhino.ViewModels
{
  public abstract class NotificationObject : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>Tells the listeners that the property the expression reads changed.</summary>
    protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
    {
      RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
    }

    /// <summary>Stores a value that differs from the field's and raises PropertyChanged; false when it was equal.</summary>
    protected bool SetProperty<T>(Expression<Func<T>> property, T value, ref T field)
    {
      if (EqualityComparer<T>.Default.Equals(field, value)) return false;
      field = value;
      RaisePropertyChanged(property);
      return true;
    }
  }
}
