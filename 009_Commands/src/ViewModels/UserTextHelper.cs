/*
 * Wraps date-format choices and text-field type descriptions as NSObjects for Cocoa lists.
 * DateFormat renders its stored date with its format string. TextFieldData pairs a TextFieldType
 * with a localized name and a description, and displays the localized name.
 */
using System;

using MonoMac.Foundation;
using Rhino;

namespace Commands.ViewModels
{
  class DateFormat : NSObject
  {
    DateTime _date;
    readonly string _format;

    public DateFormat(string format, DateTime date)
    {
      _format = format;
      _date = date;
    }

    public override string ToString()
    {
      // Uses the current culture; a format string DateTime does not accept throws FormatException
      // here.
      return _date.ToString(_format);
    }

    [Export("listString")]
    public string ListString
    {
      // Exported so a bound list shows the same formatted text as ToString.
      get { return ToString(); }
    }

    [Export("format")]
    public string Format
    {
      get { return _format; }
    }
  }

  class TextFieldData : NSObject
  {
    readonly TextFieldType _style;
    readonly string _localName;
    readonly string _description;

    public TextFieldData(TextFieldType style, string localName, string description)
    {
      _style = style;
      _localName = localName;
      _description = description;
    }

    public TextFieldType Style { get { return _style; } }
    /// <summary>
    /// Gives the enum member's identifier, unlike LocalName, which holds whatever text the
    /// constructor received.
    /// </summary>
    public string EnglishName { get { return _style.ToString(); } }

    [Export("localName")]
    public string LocalName { get { return _localName; } }

    public string Description { get { return _description; } }

    /// <summary>
    /// Returns the localized name, so list controls that call ToString show that text.
    /// </summary>
    public override string ToString()
    {
      return LocalName;
    }
  }
}
