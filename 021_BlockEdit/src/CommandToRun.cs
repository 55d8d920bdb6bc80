/*
 * Lists the editing actions the block editor can run, numbered explicitly.
 */
namespace BlockEdit
{
  enum CommandToRun
  {
    AddObject = 0,
    RemoveObject = 1,
    BasePoint = 2
  }
}
