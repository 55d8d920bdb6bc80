// Stand-in for the WinForms/System.Drawing <-> Eto conversions the editor and its component
// libraries call (ToEto, ToSwf, ToSD), which come with an Eto WinForms platform; here they pair with
// the headless platform of this project. A WinForms control shown in an Eto container is wrapped in
// an Eto NativeControlHost, an Eto control shown in WinForms in a plain WinForms panel; each pair is
// remembered, so converting back returns the control that was converted.
using System.Runtime.CompilerServices;
using SD = System.Drawing;
using SWF = System.Windows.Forms;

namespace Grasshopper.GUI
{
  public static class EtoExtensions
  {
    static readonly ConditionalWeakTable<SWF.Control, Eto.Forms.Control> EtoOf = new ConditionalWeakTable<SWF.Control, Eto.Forms.Control>();
    static readonly ConditionalWeakTable<Eto.Forms.Control, SWF.Control> SwfOf = new ConditionalWeakTable<Eto.Forms.Control, SWF.Control>();

    static void Pair(SWF.Control swf, Eto.Forms.Control eto)
    {
      EtoOf.Add(swf, eto);
      SwfOf.Add(eto, swf);
    }

    /// <summary>The Eto window standing for a WinForms form (for owners of Eto dialogs).</summary>
    public static Eto.Forms.Window ToEto(this SWF.Form form)
    {
      if (form == null) return null;
      if (EtoOf.TryGetValue(form, out var eto)) return eto as Eto.Forms.Window;
      var window = new Eto.Forms.Form { Title = form.Text };
      Pair(form, window);
      return window;
    }

    /// <summary>The Eto control showing a WinForms control inside an Eto container.</summary>
    public static Eto.Forms.Control ToEto(this SWF.Control control)
    {
      if (control == null) return null;
      if (EtoOf.TryGetValue(control, out var eto)) return eto;
      eto = new Eto.Forms.NativeControlHost(control);
      Pair(control, eto);
      return eto;
    }

    /// <summary>The WinForms form standing for an Eto window.</summary>
    public static SWF.Form ToSwf(this Eto.Forms.Window window)
    {
      if (window == null) return null;
      if (SwfOf.TryGetValue(window, out var swf)) return swf as SWF.Form;
      var form = new SWF.Form { Text = window.Title };
      Pair(form, window);
      return form;
    }

    /// <summary>
    /// The WinForms control showing an Eto control inside a WinForms parent. With attach the Eto
    /// control is loaded as shown (its PreLoad, Load and LoadComplete run).
    /// </summary>
    public static SWF.Control ToSwf(this Eto.Forms.Control control, bool attach = false)
    {
      if (control == null) return null;
      if (SwfOf.TryGetValue(control, out var swf)) return swf;
      swf = new SWF.Panel();
      var size = control.Size;
      if (size.Width > 0 && size.Height > 0) swf.Size = new SD.Size(size.Width, size.Height);
      Pair(swf, control);
      if (attach) control.AttachNative();
      return swf;
    }

    public static Eto.Drawing.Color ToEto(this SD.Color color)
    {
      return Eto.Drawing.Color.FromArgb(color.R, color.G, color.B, color.A);
    }

    public static SD.Color ToSD(this Eto.Drawing.Color color)
    {
      return SD.Color.FromArgb(color.Ab, color.Rb, color.Gb, color.Bb);
    }

    public static Eto.Drawing.Font ToEto(this SD.Font font)
    {
      if (font == null) return null;
      var style = Eto.Drawing.FontStyle.None;
      if (font.Bold) style |= Eto.Drawing.FontStyle.Bold;
      if (font.Italic) style |= Eto.Drawing.FontStyle.Italic;
      var decoration = Eto.Drawing.FontDecoration.None;
      if (font.Underline) decoration |= Eto.Drawing.FontDecoration.Underline;
      if (font.Strikeout) decoration |= Eto.Drawing.FontDecoration.Strikethrough;
      return new Eto.Drawing.Font(font.FontFamily.Name, font.SizeInPoints, style, decoration);
    }

    public static SD.Font ToSD(this Eto.Drawing.Font font)
    {
      if (font == null) return null;
      var style = SD.FontStyle.Regular;
      if (font.Bold) style |= SD.FontStyle.Bold;
      if (font.Italic) style |= SD.FontStyle.Italic;
      if (font.Underline) style |= SD.FontStyle.Underline;
      if (font.Strikethrough) style |= SD.FontStyle.Strikeout;
      return new SD.Font(font.FamilyName, font.Size, style, SD.GraphicsUnit.Point);
    }

    /// <summary>An Eto bitmap with the pixels of a System.Drawing image.</summary>
    public static Eto.Drawing.Bitmap ToEto(this SD.Image image)
    {
      return EtoHeadless.HeadlessImages.ToEtoBitmap(image);
    }
  }
}
