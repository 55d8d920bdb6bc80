/*
 * Two view models for entering a name and a value. AddUserTextWindowViewModel holds both as
 * notifying properties. NameValuePair wraps the same pair as an NSObject whose properties are
 * exported under Objective-C keys, so Cocoa bindings can read them.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Collections;
using Rhino.UI;

using MonoMac.AppKit;
using MonoMac.Foundation;

namespace Commands.ViewModels
{
  class AddUserTextWindowViewModel : Rhino.ViewModels.NotificationObject
  {
    /// <summary>
    /// Starts as an empty string, so the getter returns null only if a caller sets null.
    /// </summary>
    string _fieldName = string.Empty;
    public string FieldName
    {
      get { return _fieldName; }
      // SetProperty stores value into the backing field by ref and uses the lambda to name the
      // property that changed.
      set { SetProperty(() => FieldName, value, ref _fieldName); }
    }

    string _fieldValue = string.Empty;
    public string FieldValue
    {
      get { return _fieldValue; }
      set { SetProperty(() => FieldValue, value, ref _fieldValue); }
    }
  }

  class NameValuePair : NSObject
  {
    public NameValuePair(string name, string value)
    {
      Name = name;
      Value = value;
    }

    /// <summary>
    /// Bindings must use the exported keys fieldName and fieldValue, not the C# names Name and
    /// Value.
    /// </summary>
    [Export("fieldName")]
    public string Name { get; set; }
    [Export("fieldValue")]
    public string Value { get; set; }
  }
}
