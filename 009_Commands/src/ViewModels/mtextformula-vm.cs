/*
 * Declares two enums: TextFieldType, internal kinds of text fields starting with None, and
 * InsertAs, with the choices Block, ObjectsInGroup and Objects.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Commands.ViewModels
{
  internal enum TextFieldType
  {
    None,
    area,
    blockinstancecount,
    curvelength,
    date,
    datemodified,
    documenttext,
    filename,
    modelunits,
    notes,
    numpages,
    objectname,
    pagename,
    pagenumber,
    usertext
  }
  public enum InsertAs
  {
    Block,
    ObjectsInGroup,
    Objects,
  }
}
