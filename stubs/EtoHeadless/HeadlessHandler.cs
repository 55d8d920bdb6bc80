// Stand-in for the control handlers of an Eto.Forms platform: one generic handler for every Eto
// handler interface. Properties keep the value last set (or the platform's usual starting value),
// methods do nothing and return the empty answer; nothing is drawn and no event comes by itself but
// a started UI timer's Elapsed, on the WinForms message loop of the thread that started it.
// As on a real platform, a value set through a control that changes it raises that control's
// "<Property>Changed" event (a checkbox set in code raises CheckedChanged, a tree view's SelectedItem
// its SelectionChanged), a window closed in code raises Closing and Closed, and a container's
// controls are loaded and unloaded with it. The few members whose plain answer is not "nothing"
// (running an invoked action on the UI thread, a message box's answer, the pixels of a bitmap, the screen, system
// fonts and colours, the arguments of Create) are answered below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace EtoHeadless
{
  public class HeadlessHandler : DispatchProxy
  {
    readonly Dictionary<string, object> values = new Dictionary<string, object>();

    /// <summary>The Eto handler interface this handler was created for.</summary>
    public Type HandlerType { get; set; }

    // Starting values where a real platform's control does not start at the type's default.
    static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>
    {
      { "Enabled", true },
      { "Visible", true },
      { "SelectedIndex", -1 },
      { "Width", -1 },
      { "Height", -1 },
      { "Size", new Eto.Drawing.Size(-1, -1) },
      { "Opacity", 1.0 },
      { "Text", string.Empty },
      { "Checked", (bool?)false },
      { "Increment", 1.0 },
      { "RecurseToChildren", true },
    };

    // Create(...) arguments kept under the name of the property that reads them back.
    static readonly Dictionary<string, string> CreateArgumentNames = new Dictionary<string, string>
    {
      { "familyName", "Name" },
      { "style", "FontStyle" },
      { "decoration", "FontDecoration" },
    };

    protected override object Invoke(MethodInfo method, object[] args)
    {
      var name = method.Name;
      if (HandlerType == typeof(Eto.Forms.Screen.IScreensHandler))
        return name == "get_Screens" ? new[] { PrimaryScreen() } : (object)PrimaryScreen();
      // A window is on the one screen there is.
      if (name == "get_Screen" && typeof(Eto.Forms.Window.IHandler).IsAssignableFrom(HandlerType))
        return PrimaryScreen();
      // A container shows its controls, so its loading and unloading reach them (RecurseToChildren).
      if (name == "get_VisualControls" && Get("Widget", typeof(object)) is Eto.Forms.Container container)
        return container.Controls;
      if (name.StartsWith("set_", StringComparison.Ordinal) && args.Length == 1)
      {
        var property = name.Substring(4);
        // A list has no entry past its end: such an index selects nothing, as a platform's list does.
        if (property == "SelectedIndex" && Get("Widget", typeof(object)) is Eto.Forms.ListControl list && args[0] is int at && at >= list.Items.Count)
          args[0] = -1;
        var old = Get(property, method.GetParameters()[0].ParameterType);
        Set(property, args[0]);
        // A tree view tells of a new selected item by its SelectionChanged.
        var changed = HandlerType == typeof(Eto.Forms.TreeView.IHandler) && property == "SelectedItem" ? "OnSelectionChanged" : "On" + property + "Changed";
        if (!Equals(old, args[0])) Raise(changed);
        return null;
      }
      if (name.StartsWith("get_", StringComparison.Ordinal) && args.Length == 0)
        return Get(name.Substring(4), method.ReturnType);

      switch (name)
      {
        case "Invoke":
          // As on a platform, the action of a thread that the program started runs on the UI thread
          // (that of the open windows), the thread waiting for it. Where no UI thread pumps (the
          // headless Eto loop returns at once), a pool or synchronization-context thread runs it in place.
          if (args.Length == 1 && args[0] is Action invoked)
          {
            var window = SynchronizationContext.Current == null && !Thread.CurrentThread.IsThreadPoolThread
              ? System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault() : null;
            if (window != null && window.InvokeRequired) window.Invoke(invoked);
            else invoked();
          }
          return null;
        case "AsyncInvoke":
          if (args.Length == 1 && args[0] is Action posted)
          {
            var context = SynchronizationContext.Current;
            if (context != null) context.Post(_ => posted(), null);
            else posted();
          }
          return null;
        case "Create":
          Create(method, args);
          return null;
        case "Close":
          // A window closes as on a platform: Closing may cancel it, else Closed (which unloads it).
          var closing = new System.ComponentModel.CancelEventArgs();
          Raise("OnClosing", closing);
          if (!closing.Cancel) Raise("OnClosed");
          return null;
        case "Start":
        case "Stop":
          if (HandlerType == typeof(Eto.Forms.UITimer.IHandler)) RunTimer(name == "Start");
          return null;
        case "ShowDialog":
          if (typeof(Eto.Forms.MessageBox.IHandler).IsAssignableFrom(HandlerType))
            return MessageBoxAnswer();
          // A file, colour or font dialog closes without a choice.
          if (typeof(Eto.Forms.CommonDialog.IHandler).IsAssignableFrom(HandlerType))
            return Eto.Forms.DialogResult.Cancel;
          break;
        case "Clone":
          if (Get("SystemDrawingBitmap", typeof(object)) is System.Drawing.Bitmap original)
          {
            var area = args.Length == 1 && args[0] is Eto.Drawing.Rectangle r
              ? new System.Drawing.Rectangle(r.X, r.Y, r.Width, r.Height)
              : new System.Drawing.Rectangle(0, 0, original.Width, original.Height);
            using (var part = original.Clone(area, original.PixelFormat))
              return HeadlessImages.ToEtoBitmap(part);
          }
          break;
        case "GetPixel":
          if (Get("SystemDrawingBitmap", typeof(object)) is System.Drawing.Bitmap pixels)
          {
            var c = pixels.GetPixel((int)args[0], (int)args[1]);
            return Eto.Drawing.Color.FromArgb(c.R, c.G, c.B, c.A);
          }
          break;
        case "Save":
          if (args.Length == 2 && Get("SystemDrawingBitmap", typeof(object)) is System.Drawing.Image image && args[1] is Eto.Drawing.ImageFormat etoFormat)
          {
            var format = System.Drawing.Imaging.ImageFormat.Png;
            switch (etoFormat)
            {
              case Eto.Drawing.ImageFormat.Jpeg: format = System.Drawing.Imaging.ImageFormat.Jpeg; break;
              case Eto.Drawing.ImageFormat.Bitmap: format = System.Drawing.Imaging.ImageFormat.Bmp; break;
              case Eto.Drawing.ImageFormat.Tiff: format = System.Drawing.Imaging.ImageFormat.Tiff; break;
              case Eto.Drawing.ImageFormat.Gif: format = System.Drawing.Imaging.ImageFormat.Gif; break;
            }
            if (args[0] is Stream stream) image.Save(stream, format);
            else if (args[0] is string fileName) image.Save(fileName, format);
          }
          return null;
      }
      return Empty(method.ReturnType);
    }

    void Set(string property, object value)
    {
      values[property] = value;
      // Width and Height are the two halves of Size.
      if (property == "Size" && value is Eto.Drawing.Size size)
      {
        values["Width"] = size.Width;
        values["Height"] = size.Height;
      }
      else if ((property == "Width" || property == "Height") && values.ContainsKey("Size"))
      {
        var old = (Eto.Drawing.Size)values["Size"];
        values["Size"] = property == "Width" ? new Eto.Drawing.Size((int)value, old.Height) : new Eto.Drawing.Size(old.Width, (int)value);
      }
    }

    System.Windows.Forms.Timer timer;

    // A UI timer ticks at its interval (in seconds) on this thread's message loop until stopped. An
    // error in its Elapsed handler is written out, as an application's unhandled-error report is, and
    // does not reach whatever code pumped the messages.
    void RunTimer(bool start)
    {
      timer?.Dispose();
      timer = null;
      if (!start) return;
      timer = new System.Windows.Forms.Timer { Interval = Math.Max(1, (int)(1000 * (double)Get("Interval", typeof(double)))) };
      timer.Tick += (sender, e) =>
      {
        try { Raise("OnElapsed"); }
        catch (TargetInvocationException ex) { Console.WriteLine("Unhandled exception in a UI timer: " + ex.InnerException.Message); }
      };
      timer.Start();
    }

    // Calls the widget's event method of that name (On<Property>Changed for Text, Checked,
    // SelectedIndex, Value ..., OnElapsed, OnClosing, OnClosed), if it has one.
    void Raise(string eventMethod, EventArgs e = null)
    {
      if (!(Get("Widget", typeof(object)) is Eto.Widget widget)) return;
      e = e ?? EventArgs.Empty;
      var raise = widget.GetType()
        .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .FirstOrDefault(m => m.Name == eventMethod && m.GetParameters().Length == 1
          && m.GetParameters()[0].ParameterType == e.GetType());
      raise?.Invoke(widget, new object[] { e });
    }

    object Get(string property, Type type)
    {
      if (values.TryGetValue(property, out var value) && (value != null || !type.IsValueType))
        return value;
      // A font made without a family or size (a system font) has those of System.Drawing's default font.
      if (HandlerType == typeof(Eto.Drawing.Font.IHandler))
      {
        var systemFont = System.Drawing.SystemFonts.DefaultFont;
        switch (property)
        {
          case "Size": return systemFont.SizeInPoints;
          case "Family": return values["Family"] = new Eto.Drawing.FontFamily(systemFont.FontFamily.Name);
          case "FamilyName": return ((Eto.Drawing.Font)Get("Widget", typeof(object))).Family.Name;
          case "FontStyle":
            return values.TryGetValue("SystemFont", out var kind) && Equals(kind, Eto.Drawing.SystemFont.Bold)
              ? Eto.Drawing.FontStyle.Bold : Eto.Drawing.FontStyle.None;
        }
      }
      if (Defaults.TryGetValue(property, out var start) && start != null && type.IsInstanceOfType(start))
        return start;
      // System colours are System.Drawing's of the same name.
      if (HandlerType == typeof(Eto.Drawing.SystemColors.IHandler)
        && typeof(System.Drawing.SystemColors).GetProperty(property)?.GetValue(null) is System.Drawing.Color system)
        return Eto.Drawing.Color.FromArgb(system.R, system.G, system.B, system.A);
      if (HandlerType == typeof(Eto.Forms.NumericStepper.IHandler) && type == typeof(double))
      {
        if (property == "MaxValue") return double.MaxValue;
        if (property == "MinValue") return double.MinValue;
      }
      if (HandlerType == typeof(Eto.Forms.Slider.IHandler) && property == "MaxValue")
        return 100;
      return Empty(type);
    }

    void Create(MethodInfo method, object[] args)
    {
      var parameters = method.GetParameters();
      for (int i = 0; i < parameters.Length; i++)
      {
        var p = parameters[i].Name;
        if (!CreateArgumentNames.TryGetValue(p, out var property))
          property = char.ToUpperInvariant(p[0]) + p.Substring(1);
        values[property] = args[i];
      }
      // A bitmap keeps its pixels in a System.Drawing bitmap, so its size and saving are real.
      if (typeof(Eto.Drawing.Bitmap.IHandler).IsAssignableFrom(HandlerType))
      {
        System.Drawing.Bitmap bitmap = null;
        // (a copy, as the stream is closed after Create)
        if (args.Length == 1 && args[0] is Stream stream) using (var read = new System.Drawing.Bitmap(stream)) bitmap = new System.Drawing.Bitmap(read);
        else if (args.Length == 1 && args[0] is string fileName) bitmap = new System.Drawing.Bitmap(fileName);
        else if (args.Length >= 2 && args[0] is int w && args[1] is int h) bitmap = new System.Drawing.Bitmap(w, h);
        else if (args.Length == 4 && args[1] is int sw && args[2] is int sh) bitmap = new System.Drawing.Bitmap(sw, sh);
        if (bitmap != null)
        {
          values["SystemDrawingBitmap"] = bitmap;
          values["Size"] = new Eto.Drawing.Size(bitmap.Width, bitmap.Height);
        }
      }
    }

    static Eto.Forms.Screen primaryScreen;

    // The one screen is the display's primary screen, as WinForms sees it.
    static Eto.Forms.Screen PrimaryScreen()
    {
      if (primaryScreen != null) return primaryScreen;
      var handler = (Eto.Forms.Screen.IHandler)Eto.Platform.Instance.Create(typeof(Eto.Forms.Screen.IHandler));
      var values = ((HeadlessHandler)(object)handler).values;
      var screen = System.Windows.Forms.Screen.PrimaryScreen;
      values["Bounds"] = new Eto.Drawing.RectangleF(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, screen.Bounds.Height);
      values["WorkingArea"] = new Eto.Drawing.RectangleF(screen.WorkingArea.X, screen.WorkingArea.Y, screen.WorkingArea.Width, screen.WorkingArea.Height);
      values["BitsPerPixel"] = screen.BitsPerPixel;
      values["IsPrimary"] = true;
      values["Scale"] = 1f;
      values["RealScale"] = 1f;
      return primaryScreen = new Eto.Forms.Screen(handler);
    }

    // The answer of the message box's default button; the message is written to standard output.
    object MessageBoxAnswer()
    {
      Console.WriteLine("{0}: {1}", Get("Caption", typeof(string)), Get("Text", typeof(string)));
      var buttons = (Eto.Forms.MessageBoxButtons)Get("Buttons", typeof(Eto.Forms.MessageBoxButtons));
      var yesNo = buttons == Eto.Forms.MessageBoxButtons.YesNo || buttons == Eto.Forms.MessageBoxButtons.YesNoCancel;
      // Default, OK and Yes name the positive button, No the negative one.
      switch ((Eto.Forms.MessageBoxDefaultButton)Get("DefaultButton", typeof(Eto.Forms.MessageBoxDefaultButton)))
      {
        case Eto.Forms.MessageBoxDefaultButton.Cancel:
          return buttons == Eto.Forms.MessageBoxButtons.OK ? Eto.Forms.DialogResult.Ok : Eto.Forms.DialogResult.Cancel;
        case Eto.Forms.MessageBoxDefaultButton.No:
          if (buttons == Eto.Forms.MessageBoxButtons.OKCancel) return Eto.Forms.DialogResult.Cancel;
          if (yesNo) return Eto.Forms.DialogResult.No;
          break;
      }
      return yesNo ? Eto.Forms.DialogResult.Yes : Eto.Forms.DialogResult.Ok;
    }

    // The empty answer of a type: default for values, an empty sequence for sequences, a finished
    // task for a task, else null.
    static object Empty(Type type)
    {
      if (type == typeof(void)) return null;
      if (type.IsValueType) return Activator.CreateInstance(type);
      if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
        return Array.CreateInstance(type.GetGenericArguments()[0], 0);
      if (type == typeof(IEnumerable)) return new object[0];
      if (type == typeof(System.Threading.Tasks.Task)) return System.Threading.Tasks.Task.CompletedTask;
      return null;
    }
  }
}
