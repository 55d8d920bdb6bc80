/*
 * Keeps the canvas colours, grid sizes and a set of fill/edge/text palettes in public static
 * fields that drawing code reads directly. LoadSkin fills every field from the "grasshopper_gui"
 * settings store and falls back to built-in colours for any missing key. SaveSkin writes the same
 * fields back under the same keys and persists them. The palette fields stay null until LoadSkin
 * runs, so LoadSkin must be called before any palette is read and before SaveSkin. If a key string
 * is renamed in one method but not the other, that value reverts to its default on the next load.
 */
using System.Drawing;

using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// All state is static, so a field assigned anywhere takes effect for every later reader until
  /// the next LoadSkin overwrites it.
  /// </summary>
  public static class GH_Skin
  {
    #region settings
    /// <summary>
    /// Initialised to false, but LoadSkin replaces it with the stored value or the same false
    /// default.
    /// </summary>
    public static bool canvas_mono = false;

    /// <summary>
    /// Stored under canvas_monocolor, and LoadSkin defaults it to opaque white (255, 255, 255).
    /// </summary>
    public static Color canvas_mono_color;
    public static Color canvas_back;
    public static Color canvas_edge;
    public static Color canvas_grid;
    public static Color canvas_shade;
    /// <summary>
    /// Stored under canvas_columnwidth and canvas_rowheight, and LoadSkin defaults them to 150 and
    /// 50.
    /// </summary>
    public static int canvas_grid_col;
    public static int canvas_grid_row;
    /// <summary>
    /// Stored under canvas_shadowsize, with a default of 30.
    /// </summary>
    public static int canvas_shade_size;

    /// <summary>
    /// Most wire defaults carry their own alpha: wire_default is black at alpha 150 and
    /// wire_selected_b is black at alpha 50, while wire_selected_a is opaque.
    /// </summary>
    public static Color wire_default;
    public static Color wire_empty;
    public static Color wire_selected_a;
    public static Color wire_selected_b;

    public static Color group_back;
    public static Color panel_back;

    public static Color zui_fill;
    public static Color zui_edge;
    public static Color zui_fill_highlight;
    public static Color zui_edge_highlight;

    /// <summary>
    /// Each name has a standard and a selected palette. All twenty-four are null until LoadSkin
    /// assigns them, and both LoadSkin and SaveSkin touch every one.
    /// </summary>
    public static GH_PaletteStyle palette_black_standard;
    public static GH_PaletteStyle palette_black_selected;
    public static GH_PaletteStyle palette_grey_standard;
    public static GH_PaletteStyle palette_grey_selected;
    public static GH_PaletteStyle palette_white_standard;
    public static GH_PaletteStyle palette_white_selected;
    public static GH_PaletteStyle palette_blue_standard;
    public static GH_PaletteStyle palette_blue_selected;
    public static GH_PaletteStyle palette_brown_standard;
    public static GH_PaletteStyle palette_brown_selected;
    public static GH_PaletteStyle palette_pink_standard;
    public static GH_PaletteStyle palette_pink_selected;
    public static GH_PaletteStyle palette_trans_standard;
    public static GH_PaletteStyle palette_trans_selected;
    public static GH_PaletteStyle palette_normal_standard;
    public static GH_PaletteStyle palette_normal_selected;
    public static GH_PaletteStyle palette_hidden_standard;
    public static GH_PaletteStyle palette_hidden_selected;
    public static GH_PaletteStyle palette_locked_standard;
    public static GH_PaletteStyle palette_locked_selected;
    public static GH_PaletteStyle palette_warning_standard;
    public static GH_PaletteStyle palette_warning_selected;
    public static GH_PaletteStyle palette_error_standard;
    public static GH_PaletteStyle palette_error_selected;
    #endregion

    /// <summary>
    /// Opaque shorthand: the three-argument Color.FromArgb sets alpha to 255, and any component
    /// outside 0–255 throws ArgumentException.
    /// </summary>
    private static Color RGB(int R, int G, int B)
    {
      return Color.FromArgb(R, G, B);
    }
    /// <summary>
    /// Alpha comes first, so RGB(30, 0, 0, 0) is black at alpha 30, not a colour with red 30.
    /// </summary>
    private static Color RGB(int A, int R, int G, int B)
    {
      return Color.FromArgb(A, R, G, B);
    }

    /// <summary>
    /// Rebuilds every field from the store and replaces the palette objects with new instances. Any
    /// reference a caller still holds to an old GH_PaletteStyle keeps the previous colours.
    /// </summary>
    public static void LoadSkin()
    {
      // Uses the same store name as SaveSkin, and the two must stay equal for saved values to be
      // read back.
      GH_SettingsServer settings = new GH_SettingsServer("grasshopper_gui");

      // Each GetValue pairs a key with a fallback value of the field's type, and that fallback
      // fills the field when the store has no entry for the key.
      canvas_mono  = settings.GetValue("canvas_monochromatic", false);

      canvas_mono_color = settings.GetValue("canvas_monocolor", RGB(255, 255, 255));
      canvas_back  = settings.GetValue("canvas_backcolor", RGB(212, 208, 200));
      canvas_edge  = settings.GetValue("canvas_edgecolor", RGB(000, 000, 000));
      // Grid and shade colours default to black at alpha 30 and alpha 80, not to opaque colours.
      canvas_grid  = settings.GetValue("canvas_gridcolor", RGB( 30, 000, 000, 000));
      canvas_shade = settings.GetValue("canvas_shadecolor", RGB( 80, 000, 000, 000));
      // These calls read integers; when nothing is stored, 150, 50 and 30 become the column width,
      // row height and shadow size.
      canvas_grid_col   = settings.GetValue("canvas_columnwidth", 150);
      canvas_grid_row   = settings.GetValue("canvas_rowheight", 50);
      canvas_shade_size = settings.GetValue("canvas_shadowsize", 30);

      wire_default    = settings.GetValue("wire_default", RGB(150, 000, 000, 000));
      wire_empty      = settings.GetValue("wire_empty", RGB(180, 255, 060, 000));
      wire_selected_a = settings.GetValue("wire_selected_a", RGB(125, 210, 040)); ;
      wire_selected_b = settings.GetValue("wire_selected_b", RGB(050, 000, 000, 000));

      // The group_back default has alpha 150 over (170, 135, 255), while panel_back defaults to
      // opaque.
      group_back = settings.GetValue("group_backcolor", RGB(150, 170, 135, 255));
      panel_back = settings.GetValue("panel_backcolor", RGB(255, 250, 090));

      // The ZUI colours come in a normal pair and a highlight pair, each with an edge and a fill.
      zui_edge = settings.GetValue("zui_edgecolor", RGB( 75, 140, 150));
      zui_fill = settings.GetValue("zui_fillcolor", RGB(175, 220, 230));
      zui_edge_highlight = settings.GetValue("zui_edgehighlightcolor", RGB(060, 135, 180));
      zui_fill_highlight = settings.GetValue("zui_fillhighlightcolor", RGB(170, 210, 255));

      // Each palette reads three keys, formed from the name plus .std or .sel and then .fill,
      // .edge or .text. Every palette uses the three-colour constructor, so none of
      // GH_PaletteStyle's derived edge or text colours apply here.
      palette_normal_standard = new GH_PaletteStyle(settings.GetValue("normal.std.fill", RGB(200, 200, 200)), settings.GetValue("normal.std.edge", RGB(50, 50, 50)), settings.GetValue("normal.std.text", RGB(000, 000, 000)));
      // In every selected default below, green is the largest component, for example (130, 215,
      // 50) here and (185, 205, 0) for warning.
      palette_normal_selected = new GH_PaletteStyle(settings.GetValue("normal.sel.fill", RGB(130, 215, 050)), settings.GetValue("normal.sel.edge", RGB(0, 50, 0)), settings.GetValue("normal.sel.text", RGB(0, 25, 0)));
      palette_hidden_standard = new GH_PaletteStyle(settings.GetValue("hidden.std.fill", RGB(140, 140, 155)), settings.GetValue("hidden.std.edge", RGB(35, 35, 35)), settings.GetValue("hidden.std.text", RGB(000, 000, 000)));
      palette_hidden_selected = new GH_PaletteStyle(settings.GetValue("hidden.sel.fill", RGB(080, 180, 010)), settings.GetValue("hidden.sel.edge", RGB(0, 35, 0)), settings.GetValue("hidden.sel.text", RGB(0, 25, 0)));
      // The locked defaults keep fill, edge and text close together at greys 120, 90 and 70, which
      // gives little contrast.
      palette_locked_standard = new GH_PaletteStyle(settings.GetValue("locked.std.fill", RGB(120, 120, 120)), settings.GetValue("locked.std.edge", RGB(90, 90, 90)), settings.GetValue("locked.std.text", RGB(70, 70, 70)));
      palette_locked_selected = new GH_PaletteStyle(settings.GetValue("locked.sel.fill", RGB(110, 150, 115)), settings.GetValue("locked.sel.edge", RGB(40, 70, 40)), settings.GetValue("locked.sel.text", RGB(75, 100, 65)));
      palette_warning_standard = new GH_PaletteStyle(settings.GetValue("warning.std.fill", RGB(255, 140, 020)), settings.GetValue("warning.std.edge", RGB(80, 010, 000)), settings.GetValue("warning.std.text", RGB(0, 0, 0)));
      palette_warning_selected = new GH_PaletteStyle(settings.GetValue("warning.sel.fill", RGB(185, 205, 000)), settings.GetValue("warning.sel.edge", RGB(0, 050, 00)), settings.GetValue("warning.sel.text", RGB(0, 0, 0)));
      palette_error_standard = new GH_PaletteStyle(settings.GetValue("error.std.fill", RGB(200, 000, 000)), settings.GetValue("error.std.edge", RGB(60, 000, 000)), settings.GetValue("error.std.text", RGB(0, 0, 0)));
      // The error and pink selected text default to white, while most other text defaults are
      // black or near-black.
      palette_error_selected = new GH_PaletteStyle(settings.GetValue("error.sel.fill", RGB(125, 155, 000)), settings.GetValue("error.sel.edge", RGB(0, 50, 00)), settings.GetValue("error.sel.text", RGB(255, 255, 255)));
      // The white defaults match the normal defaults exactly, so the two palettes look the same
      // until one is changed.
      palette_white_standard = new GH_PaletteStyle(settings.GetValue("white.std.fill", RGB(200, 200, 200)), settings.GetValue("white.std.edge", RGB(50, 50, 50)), settings.GetValue("white.std.text", RGB(000, 000, 000)));
      palette_white_selected = new GH_PaletteStyle(settings.GetValue("white.sel.fill", RGB(130, 215, 050)), settings.GetValue("white.sel.edge", RGB(0, 50, 0)), settings.GetValue("white.sel.text", RGB(0, 25, 0)));
      palette_grey_standard = new GH_PaletteStyle(settings.GetValue("grey.std.fill", RGB(150, 150, 150)), settings.GetValue("grey.std.edge", RGB(20, 20, 20)), settings.GetValue("grey.std.text", RGB(000, 000, 000)));
      palette_grey_selected = new GH_PaletteStyle(settings.GetValue("grey.sel.fill", RGB(120, 180, 120)), settings.GetValue("grey.sel.edge", RGB(0, 35, 0)), settings.GetValue("grey.sel.text", RGB(0, 20, 0)));
      // The black palettes pair a dark fill with light text: (50, 50, 50) with white, and (25, 60,
      // 25) with (190, 250, 180).
      palette_black_standard = new GH_PaletteStyle(settings.GetValue("black.std.fill", RGB(50, 50, 50)), settings.GetValue("black.std.edge", RGB(0, 0, 0)), settings.GetValue("black.std.text", RGB(255, 255, 255)));
      palette_black_selected = new GH_PaletteStyle(settings.GetValue("black.sel.fill", RGB(25, 60, 25)), settings.GetValue("black.sel.edge", RGB(0, 35, 0)), settings.GetValue("black.sel.text", RGB(190, 250, 180)));
      palette_blue_standard = new GH_PaletteStyle(settings.GetValue("blue.std.fill", RGB(090, 115, 235)), settings.GetValue("blue.std.edge", RGB(000, 055, 100)), settings.GetValue("blue.std.text", RGB(000, 000, 000)));
      palette_blue_selected = new GH_PaletteStyle(settings.GetValue("blue.sel.fill", RGB(070, 220, 100)), settings.GetValue("blue.sel.edge", RGB(005, 090, 055)), settings.GetValue("blue.sel.text", RGB(000, 000, 000)));
      palette_brown_standard = new GH_PaletteStyle(settings.GetValue("brown.std.fill", RGB(140, 080, 030)), settings.GetValue("brown.std.edge", RGB(050, 020, 000)), settings.GetValue("brown.std.text", RGB(000, 000, 000)));
      palette_brown_selected = new GH_PaletteStyle(settings.GetValue("brown.sel.fill", RGB(135, 145, 010)), settings.GetValue("brown.sel.edge", RGB(035, 050, 000)), settings.GetValue("brown.sel.text", RGB(000, 000, 000)));
      palette_pink_standard = new GH_PaletteStyle(settings.GetValue("pink.std.fill", RGB(255, 000, 125)), settings.GetValue("pink.std.edge", RGB(100, 000, 050)), settings.GetValue("pink.std.text", RGB(000, 000, 000)));
      palette_pink_selected = new GH_PaletteStyle(settings.GetValue("pink.sel.fill", RGB(160, 210, 030)), settings.GetValue("pink.sel.edge", RGB(000, 050, 000)), settings.GetValue("pink.sel.text", RGB(255, 255, 255)));
      // The trans fills use the four-argument RGB, so they default to alpha 100 and alpha 125,
      // while their edge and text stay opaque.
      palette_trans_standard = new GH_PaletteStyle(settings.GetValue("trans.std.fill", RGB(100, 200, 200, 200)), settings.GetValue("trans.std.edge", RGB(30, 30, 30)), settings.GetValue("trans.std.text", RGB(000, 000, 000)));
      palette_trans_selected = new GH_PaletteStyle(settings.GetValue("trans.sel.fill", RGB(125, 075, 225, 125)), settings.GetValue("trans.sel.edge", RGB(10, 65, 25)), settings.GetValue("trans.sel.text", RGB(0, 30, 15)));
    }
    /// <summary>
    /// Writes every field back under the keys LoadSkin reads. It dereferences each palette, so
    /// calling it before LoadSkin throws NullReferenceException.
    /// </summary>
    public static void SaveSkin()
    {
      GH_SettingsServer settings = new GH_SettingsServer("grasshopper_gui");

      // After Clear, only the keys set below are written. A new skin field therefore needs its key
      // added both here and in LoadSkin, or its value will not survive a save and reload.
      settings.Clear();

      // Keys and values mirror LoadSkin one for one, and the field type picks the bool, Color or
      // int overload of SetValue.
      settings.SetValue("canvas_monochromatic", canvas_mono);

      settings.SetValue("canvas_monocolor", canvas_mono_color);
      settings.SetValue("canvas_backcolor", canvas_back);
      settings.SetValue("canvas_edgecolor", canvas_edge);
      settings.SetValue("canvas_gridcolor", canvas_grid);
      settings.SetValue("canvas_shadecolor", canvas_shade);
      settings.SetValue("canvas_columnwidth", canvas_grid_col);
      settings.SetValue("canvas_rowheight", canvas_grid_row);
      settings.SetValue("canvas_shadowsize", canvas_shade_size);

      settings.SetValue("wire_default", wire_default);
      settings.SetValue("wire_empty", wire_empty);
      settings.SetValue("wire_selected_a", wire_selected_a);
      settings.SetValue("wire_selected_b", wire_selected_b);

      settings.SetValue("group_backcolor", group_back);
      settings.SetValue("panel_backcolor", panel_back);

      settings.SetValue("zui_edgecolor", zui_edge);
      settings.SetValue("zui_fillcolor", zui_fill);
      settings.SetValue("zui_edgehighlightcolor", zui_edge_highlight);
      settings.SetValue("zui_fillhighlightcolor", zui_fill_highlight);

      // Each palette is split back into its Fill, Edge and Text colours under its .std or .sel
      // keys; the palette object itself is not stored.
      settings.SetValue("normal.std.fill", palette_normal_standard.Fill);
      settings.SetValue("normal.std.edge", palette_normal_standard.Edge);
      settings.SetValue("normal.std.text", palette_normal_standard.Text);

      settings.SetValue("normal.sel.fill", palette_normal_selected.Fill);
      settings.SetValue("normal.sel.edge", palette_normal_selected.Edge);
      settings.SetValue("normal.sel.text", palette_normal_selected.Text);

      settings.SetValue("hidden.std.fill", palette_hidden_standard.Fill);
      settings.SetValue("hidden.std.edge", palette_hidden_standard.Edge);
      settings.SetValue("hidden.std.text", palette_hidden_standard.Text);

      settings.SetValue("hidden.sel.fill", palette_hidden_selected.Fill);
      settings.SetValue("hidden.sel.edge", palette_hidden_selected.Edge);
      settings.SetValue("hidden.sel.text", palette_hidden_selected.Text);

      settings.SetValue("locked.std.fill", palette_locked_standard.Fill);
      settings.SetValue("locked.std.edge", palette_locked_standard.Edge);
      settings.SetValue("locked.std.text", palette_locked_standard.Text);

      settings.SetValue("locked.sel.fill", palette_locked_selected.Fill);
      settings.SetValue("locked.sel.edge", palette_locked_selected.Edge);
      settings.SetValue("locked.sel.text", palette_locked_selected.Text);

      settings.SetValue("warning.std.fill", palette_warning_standard.Fill);
      settings.SetValue("warning.std.edge", palette_warning_standard.Edge);
      settings.SetValue("warning.std.text", palette_warning_standard.Text);

      settings.SetValue("warning.sel.fill", palette_warning_selected.Fill);
      settings.SetValue("warning.sel.edge", palette_warning_selected.Edge);
      settings.SetValue("warning.sel.text", palette_warning_selected.Text);

      settings.SetValue("error.std.fill", palette_error_standard.Fill);
      settings.SetValue("error.std.edge", palette_error_standard.Edge);
      settings.SetValue("error.std.text", palette_error_standard.Text);

      settings.SetValue("error.sel.fill", palette_error_selected.Fill);
      settings.SetValue("error.sel.edge", palette_error_selected.Edge);
      settings.SetValue("error.sel.text", palette_error_selected.Text);

      settings.SetValue("white.std.fill", palette_white_standard.Fill);
      settings.SetValue("white.std.edge", palette_white_standard.Edge);
      settings.SetValue("white.std.text", palette_white_standard.Text);

      settings.SetValue("white.sel.fill", palette_white_selected.Fill);
      settings.SetValue("white.sel.edge", palette_white_selected.Edge);
      settings.SetValue("white.sel.text", palette_white_selected.Text);

      settings.SetValue("grey.std.fill", palette_grey_standard.Fill);
      settings.SetValue("grey.std.edge", palette_grey_standard.Edge);
      settings.SetValue("grey.std.text", palette_grey_standard.Text);

      settings.SetValue("grey.sel.fill", palette_grey_selected.Fill);
      settings.SetValue("grey.sel.edge", palette_grey_selected.Edge);
      settings.SetValue("grey.sel.text", palette_grey_selected.Text);

      settings.SetValue("black.std.fill", palette_black_standard.Fill);
      settings.SetValue("black.std.edge", palette_black_standard.Edge);
      settings.SetValue("black.std.text", palette_black_standard.Text);

      settings.SetValue("black.sel.fill", palette_black_selected.Fill);
      settings.SetValue("black.sel.edge", palette_black_selected.Edge);
      settings.SetValue("black.sel.text", palette_black_selected.Text);

      settings.SetValue("blue.std.fill", palette_blue_standard.Fill);
      settings.SetValue("blue.std.edge", palette_blue_standard.Edge);
      settings.SetValue("blue.std.text", palette_blue_standard.Text);

      settings.SetValue("blue.sel.fill", palette_blue_selected.Fill);
      settings.SetValue("blue.sel.edge", palette_blue_selected.Edge);
      settings.SetValue("blue.sel.text", palette_blue_selected.Text);

      settings.SetValue("brown.std.fill", palette_brown_standard.Fill);
      settings.SetValue("brown.std.edge", palette_brown_standard.Edge);
      settings.SetValue("brown.std.text", palette_brown_standard.Text);

      settings.SetValue("brown.sel.fill", palette_brown_selected.Fill);
      settings.SetValue("brown.sel.edge", palette_brown_selected.Edge);
      settings.SetValue("brown.sel.text", palette_brown_selected.Text);

      settings.SetValue("pink.std.fill", palette_pink_standard.Fill);
      settings.SetValue("pink.std.edge", palette_pink_standard.Edge);
      settings.SetValue("pink.std.text", palette_pink_standard.Text);

      settings.SetValue("pink.sel.fill", palette_pink_selected.Fill);
      settings.SetValue("pink.sel.edge", palette_pink_selected.Edge);
      settings.SetValue("pink.sel.text", palette_pink_selected.Text);

      settings.SetValue("trans.std.fill", palette_trans_standard.Fill);
      settings.SetValue("trans.std.edge", palette_trans_standard.Edge);
      settings.SetValue("trans.std.text", palette_trans_standard.Text);

      settings.SetValue("trans.sel.fill", palette_trans_selected.Fill);
      settings.SetValue("trans.sel.edge", palette_trans_selected.Edge);
      settings.SetValue("trans.sel.text", palette_trans_selected.Text);


      // Runs last, after Clear and every SetValue, so what is persisted is the complete set of
      // keys written above.
      settings.WritePersistentSettings();
    }
  }
}
