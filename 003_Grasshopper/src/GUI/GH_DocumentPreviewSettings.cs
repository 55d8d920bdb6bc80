/*
 * Runs a modal dialog for editing two preview colours, one called normal and one called selected,
 * using a shared colour picker and a grid of preset swatches. The two preview controls act as a
 * pair where only one is selected at a time. The selected preview's colour is mirrored into the
 * picker, and picker edits are written back into it. Each preview colour change raises
 * ColoursChanged with both current colours. Presets are read and written through a
 * "grasshopper_materials" settings group. They are added or removed by dropping XML drag data onto
 * the add and remove labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using System.Drawing.Drawing2D;
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.GUI.Gradient;
using Grasshopper.Resources;
using Grasshopper.GUI.EtoControls;
using Rhino.UI;
using Color = System.Drawing.Color;

namespace Grasshopper.GUI
{
  /// <summary>
  /// The dialog result is true when closed through OK and false through Cancel, as set by the
  /// button handlers in InitializeComponent.
  /// </summary>
  public class GH_DocumentPreviewSettings : Dialog<bool>
  {

    #region Properties
    /// <summary>
    /// Raised from both preview ColourChanged handlers, so listeners get every edit while the
    /// dialog is still open, not only after OK.
    /// </summary>
    public event ColoursChangedEventHandler ColoursChanged;
    public delegate void ColoursChangedEventHandler(object sender,
      GH_PreviewSettingsChangedEventArgs e);

    public GH_DocumentPreviewSettings()
      : base()
    {
      // The Load handler selects prvNormal when the dialog is shown, so the normal preview starts
      // as the one the picker edits.
      Load += GH_DocumentPreviewSettings_Load;
      InitializeComponent();
    }

    private void GH_DocumentPreviewSettings_Load(object sender, EventArgs e)
    {

      prvNormal.Selected = true;

    }

    /// <summary>
    /// The picker is updated only when the normal preview is the active one. Otherwise the picker
    /// keeps showing the selected preview's colour.
    /// </summary>
    public Color NormalColour 
    {
      get { return prvNormal.Colour; }
      set
      {
        prvNormal.Colour = value;
        if (prvNormal.Selected)
        {
          ColourPicker.Colour = value;
        }
      }
    }

    public Color SelectedColour
    {
      get { return prvSelected.Colour; }
      set
      {
        prvSelected.Colour = value;
        if (prvSelected.Selected)
        {
          ColourPicker.Colour = value;
        }
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Enforces the either-or selection between the two previews. The picker write comes after the
    /// deselect, so if deselecting the other preview runs that preview's own handler, this
    /// preview's colour is the last one written.
    /// </summary>
    private void prvNormal_SelectedChanged(object sender, EventArgs e)
    {
      if (prvNormal.Selected)
        prvSelected.Selected = false;

      ColourPicker.Colour = prvNormal.Colour;
    }

    private void prvSelected_SelectedChanged(object sender, EventArgs e)
    {
      if (prvSelected.Selected)
        prvNormal.Selected = false;

      ColourPicker.Colour = prvSelected.Colour;
    }

    /// <summary>
    /// Syncs the picker first, then notifies listeners. The event arguments read NormalColour and
    /// SelectedColour, so they carry both colours as they stand after this change.
    /// </summary>
    private void prvNormal_ColourChanged(object sender, EventArgs e)
    {
      if (prvNormal.Selected)
        ColourPicker.Colour = prvNormal.Colour;

      if (ColoursChanged != null)
        ColoursChanged(this, new GH_PreviewSettingsChangedEventArgs(NormalColour, SelectedColour));
    }

    private void prvSelected_ColourChanged(object sender, EventArgs e)
    {
      if (prvSelected.Selected)
        ColourPicker.Colour = prvSelected.Colour;

      if (ColoursChanged != null)
        ColoursChanged(this, new GH_PreviewSettingsChangedEventArgs(NormalColour, SelectedColour));
    }

    /// <summary>
    /// The Visible guard stops picker changes made during setup from overwriting the previews. For
    /// example, InitializeComponent sets the picker to grey (128,128,128) after its handler is
    /// attached, while the dialog is not yet shown.
    /// </summary>
    private void ColourPicker_ColourChanged(object sender, GH_ColourPickerEventArgs e)
    {
      if (!Visible) return;

      if (prvNormal.Selected)
        prvNormal.Colour = e.Colour;

      if (prvSelected.Selected)
        prvSelected.Colour = e.Colour;
    }

    #endregion

    #region Preset Management
    /// <summary>
    /// Falls back to the built-in palette when the settings group is empty or stores a Count of 0.
    /// Otherwise it reads keys Preset_1 through Preset_Count, so Count 3 reads three keys. A
    /// missing key yields white. Presets are appended to whatever thumbnails already exist.
    /// </summary>
    public void LoadPresets()
    {
      var srv = new GH_SettingsServer("grasshopper_materials");

      if (srv.Count == 0)
      {
        AddDefaultPresets();
        return;
      }

      int count = srv.GetValue("Count", 0);

      if (count == 0)
      {
        AddDefaultPresets();
        return;
      }

      for (int i = 1; i <= count; i++)
      {
        var col = srv.GetValue("Preset_" + i, Color.White);
        AddPreset(col);
      }
    }

    /// <summary>
    /// Clearing the group first drops keys left over from a longer earlier list. Numbering starts
    /// at 1 to match LoadPresets: five swatches write Preset_1 to Preset_5 and Count 5. Grid items
    /// that are not GH_PreviewPreset are skipped.
    /// </summary>
    public void SavePresets()
    {
      var srv = new GH_SettingsServer("grasshopper_materials");
      srv.Clear();

      int index = 0;
      foreach (var thumb in flwThumbs.Items.Select(r => r.ToSwf()).OfType<GH_PreviewPreset>())
      {
        index++;
        srv.SetValue("Preset_" + index, thumb.Colour);  
      }
      srv.SetValue("Count", index);
      srv.WritePersistentSettings();

    }

    /// <summary>
    /// Adds 28 swatches in seven groups of four.
    /// </summary>
    private void AddDefaultPresets()
    {
      AddPreset(Color.FromArgb(50, 50, 50));
      AddPreset(Color.FromArgb(120, 120, 120));
      AddPreset(Color.FromArgb(180, 180, 180));
      AddPreset(Color.FromArgb(255, 255, 255));

      AddPreset(Color.FromArgb(90, 0, 25));
      AddPreset(Color.FromArgb(100, 0, 55));
      AddPreset(Color.FromArgb(255, 40, 105));
      AddPreset(Color.FromArgb(255, 120, 160));

      AddPreset(Color.FromArgb(80, 0, 0));
      AddPreset(Color.FromArgb(150, 5, 0));
      AddPreset(Color.FromArgb(200, 10, 0));
      AddPreset(Color.FromArgb(255, 80, 70));

      AddPreset(Color.FromArgb(90, 40, 0));
      AddPreset(Color.FromArgb(140, 65, 0));
      AddPreset(Color.FromArgb(250, 120, 0));
      AddPreset(Color.FromArgb(255, 155, 0));

      AddPreset(Color.FromArgb(35, 50, 0));
      AddPreset(Color.FromArgb(80, 140, 0));
      AddPreset(Color.FromArgb(130, 195, 5));
      AddPreset(Color.FromArgb(170, 250, 0));

      AddPreset(Color.FromArgb(0, 85, 45));
      AddPreset(Color.FromArgb(0, 155, 90));
      AddPreset(Color.FromArgb(0, 215, 140));
      AddPreset(Color.FromArgb(80, 255, 175));

      AddPreset(Color.FromArgb(0, 40, 115));
      AddPreset(Color.FromArgb(0, 75, 190));
      AddPreset(Color.FromArgb(30, 150, 255));
      AddPreset(Color.FromArgb(100, 200, 255));
    }

    /// <summary>
    /// The 42 by 42 size matches flwThumbs.ItemSize. Hooking PresetSelectedChanged lets each new
    /// swatch take part in single selection.
    /// </summary>
    private void AddPreset(Color col)
    {
      var thumb = new GH_PreviewPreset();
      thumb.Size = new System.Drawing.Size(42, 42);
      thumb.Colour = col;
      thumb.SelectedChanged += PresetSelectedChanged;

      flwThumbs.Items.Add(thumb.ToEto());
    }

    /// <summary>
    /// Unhooks the selection handler before removal, so a removed swatch no longer clears the
    /// selection of the remaining ones.
    /// </summary>
    private void RemovePreset(GH_PreviewPreset preset)
    {
      preset.SelectedChanged -= PresetSelectedChanged;
      flwThumbs.Items.Remove(preset.ToEto());
    }

    /// <summary>
    /// Looks up the swatch whose native handle matches the one carried in the drag data. An unknown
    /// handle, or a match that is not a GH_PreviewPreset, leaves the grid unchanged.
    /// </summary>
    private void RemovePreset(IntPtr handle)
    {
      var preset = flwThumbs.Items.Select(r => r.ToSwf()).FirstOrDefault(r => r.Handle == handle) as GH_PreviewPreset;
      if (preset == null) return;

      preset.SelectedChanged -= PresetSelectedChanged;
      flwThumbs.Items.Remove(preset.ToEto());
    }

    /// <summary>
    /// Keeps at most one preset selected by clearing every other swatch whenever any swatch's
    /// selection changes.
    /// </summary>
    private void PresetSelectedChanged(object sender, EventArgs e)
    {
      foreach (GH_PreviewPreset thumb in flwThumbs.Items.Select(r => r.ToSwf()).OfType<GH_PreviewPreset>())
      {
        if (ReferenceEquals(thumb, sender)) continue;
        thumb.Selected = false;
      }
    }
    #endregion

    #region Drag and Drop
    /// <summary>
    /// Accepts only text that parses as a GH_LooseChunk with a Colour item. A parse failure maps to
    /// no effect. When the data holds no text, the effect is left as the framework supplied it.
    /// </summary>
    private void lblAdd_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
      {
        try
        {
          string text = (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text);
          var chunk = new GH_LooseChunk("DragDropData");
          chunk.Deserialize_Xml(text);

          if (chunk.ItemExists("Colour"))
          {
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
          }
          else
          {
            e.Effect = System.Windows.Forms.DragDropEffects.None;
          }
        }
        catch (Exception)
        {
          e.Effect = System.Windows.Forms.DragDropEffects.None;
        }
      }
    }

    /// <summary>
    /// Parses the payload again, because DragEnter keeps nothing. Any exception is swallowed, so a
    /// malformed drop adds nothing.
    /// </summary>
    private void lblAdd_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
      {
        try
        {
          string text = (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text);
          var chunk = new GH_LooseChunk("DragDropData");
          chunk.Deserialize_Xml(text);

          if (chunk.ItemExists("Colour"))
          {
            var col = chunk.GetDrawingColor("Colour");
            AddPreset(col);
          }
        } catch (Exception)
        {

        }

      }
    }

    /// <summary>
    /// Mirrors the add label's check, but requires a Handle item, which is the key the remove drop
    /// reads.
    /// </summary>
    private void lblRemove_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
      {
        try
        {
          string text = (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text);
          var chunk = new GH_LooseChunk("DragDropData");
          chunk.Deserialize_Xml(text);

          if (chunk.ItemExists("Handle"))
          {
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
          }
          else
          {
            e.Effect = System.Windows.Forms.DragDropEffects.None;
          }
        }
        catch (Exception)
        {
          e.Effect = System.Windows.Forms.DragDropEffects.None;
        }
      }
    }

    /// <summary>
    /// The handle is stored as a 64-bit integer and turned back into an IntPtr for the lookup in
    /// RemovePreset(IntPtr). Parse errors are swallowed.
    /// </summary>
    private void lblRemove_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
      {
        try
        {
          string text = (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text);
          var chunk = new GH_LooseChunk("DragDropData");
          chunk.Deserialize_Xml(text);

          if (chunk.ItemExists("Handle"))
          {
            RemovePreset(new IntPtr(chunk.GetInt64("Handle")));
          }
        }
        catch 
        {

        }

      }
    }
    #endregion

    /// <summary>
    /// Assigning prvNormal, prvSelected, lblAdd, lblRemove and ColourPicker goes through their
    /// property setters, which attach the event handlers. Events fire from the moment each control
    /// is created, which is why ColourPicker_ColourChanged needs its Visible guard. Windows Forms
    /// controls are wrapped with ToEto before being placed in Eto layouts. The default button is OK
    /// and the abort button is Cancel.
    /// </summary>
    void InitializeComponent()
    {


      // Create Controls
      this.ToolTip = new System.Windows.Forms.ToolTip();

      this.btnOK = new Eto.Forms.Button();
      this.btnOK.Click += (s, e) => { Close(true); };
      this.btnOK.Text = "OK";

      this.btnCancel = new Eto.Forms.Button();
      this.btnCancel.Click += (s, e) => { Close(false); };
      this.btnCancel.Text = "Cancel";

      this.lblSelected = new Eto.Forms.Label();
      this.lblSelected.Text = "Selected";
      this.lblSelected.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblSelected.TextAlignment = Eto.Forms.TextAlignment.Center;

      this.prvNormal = new GH_MaterialPreviewControl();
      this.prvNormal.AllowDrop = true;
      this.prvNormal.BackColor = System.Drawing.Color.White;
      this.prvNormal.BackgroundImage = Grasshopper.Resources.Res_MaterialEditor.BackGround_100x100;
      this.prvNormal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.prvNormal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.prvNormal.Colour = System.Drawing.Color.DimGray;
      this.prvNormal.Dock = System.Windows.Forms.DockStyle.Left;
      this.prvNormal.Location = new System.Drawing.Point(5, 29);
      this.prvNormal.Margin = new System.Windows.Forms.Padding(5);
      this.prvNormal.Name = "prvNormal";
      this.prvNormal.Selected = false;
      this.prvNormal.SelectOnClick = true;
      this.prvNormal.Size = new System.Drawing.Size(100, 100);
      this.prvNormal.TabIndex = 0;


      this.prvSelected = new GH_MaterialPreviewControl();
      this.prvSelected.AllowDrop = true;
      this.prvSelected.BackColor = System.Drawing.Color.White;
      this.prvSelected.BackgroundImage = Grasshopper.Resources.Res_MaterialEditor.BackGround_100x100;
      this.prvSelected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.prvSelected.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.prvSelected.Colour = System.Drawing.Color.LightSteelBlue;
      this.prvSelected.Dock = System.Windows.Forms.DockStyle.Fill;
      this.prvSelected.Location = new System.Drawing.Point(115, 29);
      this.prvSelected.Margin = new System.Windows.Forms.Padding(5);
      this.prvSelected.Name = "prvSelected";
      this.prvSelected.Selected = false;
      this.prvSelected.SelectOnClick = true;
      this.prvSelected.Size = new System.Drawing.Size(100, 100);
      this.prvSelected.TabIndex = 5;

      this.lblNormal = new Eto.Forms.Label();
      this.lblNormal.Text = "Normal";
      this.lblNormal.TextAlignment = Eto.Forms.TextAlignment.Center;
      this.lblNormal.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.flwThumbs = new IconGridLayout();
      this.flwThumbs.ItemSize = new Size(42, 42);

      this.lblRemove = new System.Windows.Forms.Label();
      this.lblRemove.Image = Res_GUI.Close_Toolbar_Active_20x20;
      this.lblRemove.Size = new System.Drawing.Size(101, 27);
      this.lblRemove.AllowDrop = true;
      ToolTip.SetToolTip(this.lblRemove, "Drop a preset onto this symbol to remove it");

      this.lblAdd = new System.Windows.Forms.Label();
      this.lblAdd.Image = Res_GUI.Open_Toolbar_Active_20x20;
      this.lblAdd.Size = new System.Drawing.Size(101, 27);
      this.lblAdd.AllowDrop = true;
      ToolTip.SetToolTip(this.lblAdd, "Drop a Preview onto this symbol to add it as a preset");

      this.ColourPicker = new GH_ColourPicker();
      this.ColourPicker.AllowNumericInput = true;
      this.ColourPicker.Colour = System.Drawing.Color.FromArgb(128, 128, 128);
      this.ColourPicker.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ColourPicker.Location = new System.Drawing.Point(3, 137);
      this.ColourPicker.Name = "ColourPicker";
      this.ColourPicker.Padding = new System.Windows.Forms.Padding(10, 5, 10, 10);
      this.ColourPicker.ShowAlphaSlider = true;
      this.ColourPicker.ShowChannelSliders = true;
      this.ColourPicker.Size = new System.Drawing.Size(214, 338);
      this.ColourPicker.TabIndex = 9;


      // Set up main dialog
      this.Resizable = true;
      this.MinimumSize = new Size(350, 550);
      this.Padding = new Eto.Drawing.Padding(3);
      this.Title = "Document Preview Settings";
      var layout = new Eto.Forms.StackLayout();
      layout.HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch;
      layout.Spacing = 5;

      // Beginnig of top layout
      var topLayout = new Eto.Forms.StackLayout();
      topLayout.Orientation = Eto.Forms.Orientation.Horizontal;
      topLayout.VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch;

      // Preview layout
      var previewLayout = new Eto.Forms.StackLayout() { Items = { new Eto.Forms.TableLayout() {
        Padding = 5,
        Spacing = new Size(5,5),
        Rows = {
          new Eto.Forms.TableRow { Cells = { lblNormal, null, lblSelected } },
          new Eto.Forms.TableRow { Cells = { this.prvNormal.ToEto(), null, this.prvSelected.ToEto() } }
        }},
        ColourPicker.ToEto()
      }, HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch };
      topLayout.Items.Add(previewLayout);


      // preset layout
      var presetLayout = new Eto.Forms.StackLayout();
      presetLayout.Size = new Size(1, 1);
      presetLayout.HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch;
      presetLayout.Items.Add(new Eto.Forms.TableLayout()
      {
        Rows = { new Eto.Forms.TableRow() { Cells = { new Eto.Forms.TableCell(lblAdd.ToEto(), true), new Eto.Forms.TableCell(lblRemove.ToEto(), true) } } },
        Height = 27
      });

      var cutPresetPanel = new Eto.Forms.Scrollable() { Border = Eto.Forms.BorderType.None, Content = new Eto.Forms.Panel() { Width = 1, Content = this.flwThumbs } };

      presetLayout.Items.Add(new Eto.Forms.StackLayoutItem(cutPresetPanel, true));

      var topLayoutPanel = new Eto.Forms.Scrollable() { Content = presetLayout, Size = new Size(234, 400) };


      topLayout.Items.Add(new Eto.Forms.StackLayoutItem(topLayoutPanel, true));
      layout.Items.Add(new Eto.Forms.StackLayoutItem(topLayout, true));
      // End of top layout

      layout.Items.Add(new Eto.Forms.StackLayout()
      {
        Orientation = Eto.Forms.Orientation.Horizontal,
        Spacing = 2,
        Items = { null, btnOK, btnCancel }
      });

      this.Content = layout;
      this.DefaultButton = btnOK;
      this.AbortButton = btnCancel;
    }

    /// <summary>
    /// Created in InitializeComponent. Their Click handlers close the dialog with true or false.
    /// </summary>
    internal Eto.Forms.Button btnCancel;
    internal Eto.Forms.Button btnOK;
    

    /// <summary>
    /// Each withEventsField property setter unhooks handlers from the old control and hooks them
    /// onto the new one, so swapping or nulling a control never leaves handlers on two instances.
    /// </summary>
    private GH_MaterialPreviewControl withEventsField_prvNormal;
    internal GH_MaterialPreviewControl prvNormal
    {
      get { return withEventsField_prvNormal; }
      set
      {
        if (withEventsField_prvNormal != null)
        {
          withEventsField_prvNormal.SelectedChanged -= prvNormal_SelectedChanged;
          withEventsField_prvNormal.ColourChanged -= prvNormal_ColourChanged;
        }
        withEventsField_prvNormal = value;
        if (withEventsField_prvNormal != null)
        {
          withEventsField_prvNormal.SelectedChanged += prvNormal_SelectedChanged;
          withEventsField_prvNormal.ColourChanged += prvNormal_ColourChanged;
        }
      }
    }
    
    private GH_MaterialPreviewControl withEventsField_prvSelected;
    internal GH_MaterialPreviewControl prvSelected
    {
      get { return withEventsField_prvSelected; }
      set
      {
        if (withEventsField_prvSelected != null)
        {
          withEventsField_prvSelected.SelectedChanged -= prvSelected_SelectedChanged;
          withEventsField_prvSelected.ColourChanged -= prvSelected_ColourChanged;
        }
        withEventsField_prvSelected = value;
        if (withEventsField_prvSelected != null)
        {
          withEventsField_prvSelected.SelectedChanged += prvSelected_SelectedChanged;
          withEventsField_prvSelected.ColourChanged += prvSelected_ColourChanged;
        }
      }
    }
    internal Eto.Forms.Label lblNormal;
    internal Eto.Forms.Label lblSelected;
    /// <summary>
    /// Holds the preset swatches as Eto items. Code reaches the GH_PreviewPreset instances through
    /// ToSwf and OfType.
    /// </summary>
    internal IconGridLayout flwThumbs;

    private System.Windows.Forms.Label withEventsField_lblAdd;
    internal System.Windows.Forms.Label lblAdd
    {
      get { return withEventsField_lblAdd; }
      set
      {
        if (withEventsField_lblAdd != null)
        {
          withEventsField_lblAdd.DragEnter -= lblAdd_DragEnter;
          withEventsField_lblAdd.DragDrop -= lblAdd_DragDrop;
        }
        withEventsField_lblAdd = value;
        if (withEventsField_lblAdd != null)
        {
          withEventsField_lblAdd.DragEnter += lblAdd_DragEnter;
          withEventsField_lblAdd.DragDrop += lblAdd_DragDrop;
        }
      }
    }
    private System.Windows.Forms.Label withEventsField_lblRemove;
    internal System.Windows.Forms.Label lblRemove
    {
      get { return withEventsField_lblRemove; }
      set
      {
        if (withEventsField_lblRemove != null)
        {
          withEventsField_lblRemove.DragEnter -= lblRemove_DragEnter;
          withEventsField_lblRemove.DragDrop -= lblRemove_DragDrop;
        }
        withEventsField_lblRemove = value;
        if (withEventsField_lblRemove != null)
        {
          withEventsField_lblRemove.DragEnter += lblRemove_DragEnter;
          withEventsField_lblRemove.DragDrop += lblRemove_DragDrop;
        }
      }
    }

    /// <summary>
    /// Only the picker's ColourChanged is wired, which routes picker edits into whichever preview
    /// is selected.
    /// </summary>
    private GH_ColourPicker withEventsField_ColourPicker;
    internal GH_ColourPicker ColourPicker
    {
      get { return withEventsField_ColourPicker; }
      set
      {
        if (withEventsField_ColourPicker != null)
        {
          withEventsField_ColourPicker.ColourChanged -= ColourPicker_ColourChanged;
        }
        withEventsField_ColourPicker = value;
        if (withEventsField_ColourPicker != null)
        {
          withEventsField_ColourPicker.ColourChanged += ColourPicker_ColourChanged;
        }
      }
    }
    private System.Windows.Forms.ToolTip ToolTip;
  }


  #region EventArgs
  /// <summary>
  /// Carries a snapshot of both colours taken when the event is raised. System.Drawing.Color is a
  /// struct, so later edits in the dialog do not change an already-raised argument.
  /// </summary>
  public class GH_PreviewSettingsChangedEventArgs : EventArgs
  {
    private Color m_normal;
    private Color m_selected;
    public GH_PreviewSettingsChangedEventArgs(Color colNormal, Color colSelected)
    {
      m_normal = colNormal;
      m_selected = colSelected;
    }
    public Color NormalColour
    {
      get { return m_normal; }
    }
    public Color SelectedColour
    {
      get { return m_selected; }
    }
  }
  #endregion
}
