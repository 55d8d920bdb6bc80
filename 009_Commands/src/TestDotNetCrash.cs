/*
 * Opens a small non-modal window of buttons for checking how failures in .NET code inside Rhino
 * are handled. Each button fails in a different way: an exception in a click handler, a null
 * reference, a checked overflow, or an exception on a background thread. Others show a modal
 * dialog from a thread, or fail or show a modal dialog while painting.
 */
using System;
using System.Threading;

using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

using Eto;
using Eto.Drawing;
using Eto.Forms;

namespace Commands
{
  [CommandStyle(Rhino.Commands.Style.Hidden)]
  public class TestDotNetCrash : Rhino.Commands.Command
  {
    public override string EnglishName
    {
      get { return "TestDotNetCrash"; }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var crashButton = new Button { Text = "Crash with click" };
      crashButton.Click += (sender, e) => throw new Exception("RhinoDotNetCrash in click");

      object nullObject = null;
      var crashButtonNullPointer = new Button { Text = "Crash with NRE" };
      // nullObject is never assigned, so the click throws NullReferenceException.
      crashButtonNullPointer.Click += (sender, e) => nullObject.ToString();

      var crashButtonOverflow = new Button { Text = "Crash with Arithmetic Overflow" };
      crashButtonOverflow.Click += (sender, e) =>
      {
        var max = int.MaxValue;
        // checked makes int.MaxValue + 1 throw OverflowException instead of wrapping to
        // int.MinValue.
        var willCrash = checked(max + 1);
      };

      var crashButtonThread = new Button { Text = "Crash inside thread" };
      // The new thread runs RunThread, so the exception is raised on that thread rather than
      // inside the click handler.
      crashButtonThread.Click += (sender, e) => new Thread(RunThread).Start();

      var crashButtonThreadWithUI = new Button { Text = "Show modal UI inside thread" };
      crashButtonThreadWithUI.Click += (sender, e) => new Thread(ThreadShowUI).Start();

      const int minSize = 200;
      var dialog = new Dialog { Size = new Size(minSize, minSize) };
      var shouldCrashDrawable = false;
      var shouldCrashDrawableWithUI = false;
      // The 2 by 2 Drawable sits in the layout so it receives Paint; the two buttons below set a
      // flag and call Invalidate so the next paint acts on it, and since the flags are never reset
      // every later paint repeats it.
      var drawableTrigger = new Drawable { Size = new Size(2, 2) };
      drawableTrigger.Paint += (sender, e) =>
      {
        if (shouldCrashDrawable)
          throw new InvalidOperationException("RhinoDotNetCrash in paint");
        if (shouldCrashDrawableWithUI)
          dialog.ShowModal();
      };
      var crashButtonPaint = new Button { Text = "Crash inside Paint" };
      crashButtonPaint.Click += (sender, e) => { shouldCrashDrawable = true; drawableTrigger.Invalidate(); };

      var crashButtonPaintWithUI = new Button { Text = "Show modal UI inside Paint" };
      crashButtonPaintWithUI.Click += (sender, e) => { shouldCrashDrawableWithUI = true; drawableTrigger.Invalidate(); };

      var form = new Form
      {
        Content = new StackLayout
        {
          HorizontalContentAlignment = HorizontalAlignment.Center,
          Padding = new Padding(minSize / 10),
          Spacing = minSize / 50,
          Items =
          {
            crashButton, crashButtonNullPointer, crashButtonOverflow,
            crashButtonThread, crashButtonThreadWithUI,
            crashButtonPaint, crashButtonPaintWithUI, drawableTrigger
          }
        }
      };
      // Show returns at once, so the command ends with Success while the window stays open.
      form.Show();

      return Result.Success;
    }

    private void RunThread(object obj)
    {
      throw new InvalidOperationException("RhinoDotNetCrash in thread");
    }

    private void ThreadShowUI(object obj)
    {
      // Runs on the thread started by the button above, not on the UI thread.
      new Dialog { Size = new Size(200, 200) }.ShowModal();
    }
  }
}
