/*
 * Defines a canvas text panel that either holds text typed by the user or shows data wired into
 * it. When the solution collects data, typed text becomes string data: one item per line, or a
 * single item in multiline mode. After each collection the data can be written to a file whose
 * path is kept in the shared GH_PanelProperties object. Context-menu handlers change those
 * properties, record undo events, and expire the layout or the solution so the attributes redraw.
 * Write and Read save and load the text, the scroll ratio and the properties, and a nested proxy
 * draws the panel's content as rows for remote publishing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.IO;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.RemotePanel;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Defines a Grasshopper text panel which can be used to store and/or display text.
  /// </summary>
  public class GH_Panel : GH_Param<GH_String>, IGH_InitCodeAware, IRcpAwareObject
  {
    #region public members

    /// <summary>
    /// Describes how the text should be aligned in the panel.
    /// </summary>
    public enum Alignment
    {
      /// <summary>
      /// Default alignment.
      /// </summary>
      Default,
      /// <summary>Text will be aligned flush left.</summary>
      Left,
      /// <summary>Text will be aligned in the center.</summary>
      Center,
      /// <summary>Text will be aligned flush right.</summary>
      Right
    }

    /// <summary>
    /// Gets the unique ID for this parameter or component.
    /// </summary>
    public static Guid PanelID
    {
      // Each call builds a new Guid with the same fixed value, and ComponentGuid returns it, so
      // every panel instance reports one shared identity.
      get { return new Guid("{59E0B89A-E487-49f8-BAB8-B5BAB16BE14C}"); }
    }

    /// <summary>
    /// Constructs a new Grasshopper text panel.
    /// </summary>
    public GH_Panel()
      : base(new GH_InstanceDescription("Panel", "Panel", "A panel for custom notes and text values", "Params", "Input"))
    {
      // An empty nickname means the panel shows no name label; Read also clears the two older
      // default nicknames for the same reason.
      this.NickName = string.Empty;
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets the unique ID for this object instance.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return PanelID; }
    }
    /// <summary>
    /// Create attributes for this panel.
    /// </summary>
    public override void CreateAttributes()
    {
      // GetContentAsString lives on this attributes type. The copy handlers cast Attributes to it
      // directly, so they would throw with any other type, and the publish proxy's 'as' cast would
      // give null.
      m_attributes = new GH_PanelAttributes(this);
    }
    /// <summary>
    /// Sets the init code for this object instance.
    /// </summary>
    /// <param name="code">The code to set.</param>
    public void SetInitCode(string code)
    {
      // Assigns the field directly, so a null code is stored as null rather than turned into an
      // empty string as UserText would do. Nothing is expired here, so the new text shows only
      // after the next layout and solution pass.
      try
      {
        m_userText = code;
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Gets the type of this parameter.
    /// Since the panel is floating in space, no direction is returned.
    /// </summary>
    public override GH_ParamKind Kind
    {
      // A floating parameter has no fixed input or output direction.
      get { return GH_ParamKind.floating; }
    }
    protected override Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_TextPanel_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    #endregion

    #region UserText
    /// <summary>
    /// Only new panels show this prompt. Read resets the field to an empty string before loading,
    /// so a saved file without a "UserText" entry gives an empty panel, not this text.
    /// </summary>
    private string m_userText = "Double click to edit panel content…";
    /// <summary>
    /// Gets or sets the text this panel contains.
    /// Instead of using raw Cr/Lf for multiline text, use the Environment.NewLine.
    /// </summary>
    public string UserText
    {
      get { return m_userText; }
      set
      {
        // Turning null into an empty string keeps the Split calls in InstanceDescription and
        // CollectVolatileData_Custom from receiving null.
        if (value == null)
          m_userText = String.Empty;
        else
          m_userText = value;
      }
    }
    /// <summary>
    /// Non-destructive method to change a panel's text, without effecting the panel's URC state.
    /// </summary>
    /// <param name="text">New text.</param>
    public void SetUserText(string text)
    {
      // Goes through UserText so null becomes empty. No undo event is recorded here; callers such
      // as ShowEditDialog record their own before calling.
      UserText = text;

      // Before CreateAttributes has run, only the text is stored; neither the layout nor the
      // solution is expired.
      if (Attributes != null)
      {
        Attributes.ExpireLayout();
        // Expiring the solution makes the panel collect its data again, so the new text turns into
        // output strings.
        this.ExpireSolution(true);
      }
    }
    #endregion

    #region ScrollRatio
    private Double m_scrollratio = 0;
    /// <summary>
    /// Gets or sets the scroll ratio of panel object attributes.
    /// </summary>
    public Double ScrollRatio
    {
      get { return m_scrollratio; }
      set
      {
        // Clamps to the range 0 to 1, for example 1.7 becomes 1.0 and -0.2 becomes 0.0.
        m_scrollratio = value;
        m_scrollratio = Math.Min(m_scrollratio, 1.0);
        m_scrollratio = Math.Max(m_scrollratio, 0.0);
      }
    }
    #endregion

    #region Content Streaming

    /// <summary>
    /// Deletes the stream destination file.
    /// </summary>
    public bool DestroyStreamDestination()
    {
      // With no path there is no file to delete, and that counts as success.
      if (string.IsNullOrEmpty(Properties.StreamPath))
      {
        return true;
      }

      try
      {
        // File.Delete does not throw for a file that does not exist, so a missing destination also
        // returns true. Errors such as access denial return false.
        File.Delete(Properties.StreamPath);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Streams the current contents of this Panel to a local file. 
    /// Nothing is streamed if the Properties.StreamContents property is false.
    /// </summary>
    public bool StreamCurrentContent()
    {
      // The checks run in order. If streaming is off, or the data is null or empty, any existing
      // file is deleted so it does not keep old content. With no path, nothing is done.
      if (!Properties.StreamContents)
        return DestroyStreamDestination();
      if (string.IsNullOrEmpty(Properties.StreamPath))
        return true; // Nothing to stream
      if (m_data == null)
        return DestroyStreamDestination();
      if ((VolatileData.IsEmpty))
        return DestroyStreamDestination();

      try
      {
        // FileMode.Create truncates an existing file, so each call rewrites the whole file rather
        // than appending to it.
        var S = new FileStream(Properties.StreamPath, FileMode.Create);
        var T = new StreamWriter(S, Encoding.Default);
        // Branches are written in tree order, one line per non-null item, with no path markers.
        // Items from every branch therefore appear as one flat list of lines.
        foreach (var branch in m_data.Branches)
        {
          foreach (var instance in branch)
          {
            if (instance == null)
              continue;
            T.WriteLine(instance.Value);
          }
        }
        T.Close();
        T.Dispose();
        return true;
      }
      catch (Exception ex)
      {
        // The failure is shown as an error message on the panel, and the method returns false.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot stream contents: " + ex.Message);
        return false;
      }
    }
    #endregion

    #region Panel properies
    /// <summary>
    /// ShowEditDialog and SetProperties replace this object rather than editing it in place. A
    /// reference taken from Properties earlier will not see those later changes.
    /// </summary>
    private GH_PanelProperties m_properties = new GH_PanelProperties();

    /// <summary>
    /// Gets the collection of Panel Properties.
    /// This object will never be null.
    /// </summary>
    public GH_PanelProperties Properties
    {
      get { return m_properties; }
    }

    internal void SetProperties(GH_PanelProperties props)
    {
      m_properties = props;
    }

    #endregion

    #region menu handlers
    /// <summary>
    /// Which items are enabled depends on whether wires feed the panel. For example, with one
    /// source wire, Edit Notes and Multiline Data are disabled but Draw Paths is enabled.
    /// </summary>
    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendObjectName(menu);
      Menu_AppendSeparator(menu);

      var item = Menu_AppendItem(menu, "Edit Notes…", Menu_EditNotesClick, Grasshopper.Resources.Res_ContextMenu.Edit_PanelText_16x16, (this.SourceCount == 0), false);
      item.Font = GH_FontServer.NewFont(item.Font, FontStyle.Bold);

      Menu_AppendItem(menu, "Multiline Data", Menu_MultiLineDataClick, Grasshopper.Resources.Res_ContextMenu.Panel_MultilineData_16x16, (this.SourceCount == 0), Properties.Multiline);
      Menu_AppendItem(menu, "Wrap Items", Menu_WrapItemsClick, Grasshopper.Resources.Res_ContextMenu.Panel_MultilineData_16x16, true, Properties.Wrap);
      Menu_AppendSeparator(menu);
      Menu_AppendWireDisplay(menu);
      Menu_AppendDisconnectWires(menu);
      Menu_AppendSeparator(menu);

      // Drawing paths and indices is offered when the data comes from wires, or when typed text is
      // split into several items. It is not offered for a single multiline string.
      var write = (this.SourceCount > 0 || Properties.Multiline == false);
      Menu_AppendItem(menu, "Draw Paths", Menu_DrawPathsClicked, Grasshopper.Resources.Res_ContextMenu.Panel_DrawPaths_16x16, write, Properties.DrawPaths);
      Menu_AppendItem(menu, "Draw Indices", Menu_DrawIndicesClicked, Grasshopper.Resources.Res_ContextMenu.Panel_DrawIndices_16x16, write, Properties.DrawIndices);
      Menu_AppendSeparator(menu);

      // Alignment only applies to typed text shown as one multiline block, so it is enabled only
      // with no sources and Multiline on.
      var align = (this.SourceCount == 0 && Properties.Multiline);
      Menu_AppendItem(menu, "Align Left", Menu_AlignLeftClick, Grasshopper.Resources.Res_ContextMenu.Panel_AlignLeft_16x16, align, Properties.Alignment == Alignment.Left);
      Menu_AppendItem(menu, "Align Center", Menu_AlignCenterClick, Grasshopper.Resources.Res_ContextMenu.Panel_AlignCenter_16x16, align, Properties.Alignment == Alignment.Center);
      Menu_AppendItem(menu, "Align Right", Menu_AlignRightClick, Grasshopper.Resources.Res_ContextMenu.Panel_AlignRight_16x16, align, Properties.Alignment == Alignment.Right);
      Menu_AppendSeparator(menu);

      Menu_AppendFontPickerItems(menu);
      var cp = Menu_AppendItem(menu, "Colour");
      Menu_AppendColourPicker(cp.DropDown, Properties.Colour, ColourPicker_ColourChanged);
      // Stores the current panel colour in the global skin, so other panels that use the skin
      // colour pick it up.
      Menu_AppendItem(menu, "Set Default Colour", Menu_SetDefault);
      Menu_AppendSeparator(menu);

      Menu_AppendStreamItems(menu);
      Menu_AppendSeparator(menu);

      Menu_AppendPublish(menu);
      Menu_AppendObjectHelp(menu);

      return true;
    }

    private void ColourPicker_ColourChanged(GH_ColourPicker sender, GH_ColourPickerEventArgs e)
    {
      // A colour change records no undo event; it only redraws the canvas.
      this.Properties.Colour = e.Colour;
      Instances.RedrawCanvas();
    }

    private void Menu_SetDefault(Object sender, EventArgs e)
    {
      GH_Skin.panel_back = this.Properties.Colour;
    }

    /// <summary>
    /// The editor gets the current properties object and the raw text. If the user accepts, the
    /// undo event is recorded before anything changes, so undo brings back the earlier state. If
    /// the user cancels, nothing changes.
    /// </summary>
    public void ShowEditDialog()
    {
      var ed = new GH_PanelEditor();
      ed.PanelEditor.PanelProperties = this.Properties;
      ed.PanelEditor.PanelContent = this.m_userText;

      GH_EtoUtil.CenterFormOnCursor(ed, true);

      if (ed.ShowModal(Instances.EtoDocumentEditor))
      {
        // Must run before the properties and text are replaced; otherwise the undo record would
        // hold the edited state.
        RecordUndoEvent("Edit Panel");

        this.TriggerAutoSave();

        // The editor's properties are copied into a new object instead of sharing the editor's
        // instance. SetUserText then expires the layout and the solution.
        this.m_properties = new GH_PanelProperties(ed.PanelEditor.PanelProperties);
        SetUserText(ed.PanelEditor.PanelContent);
      }
    }

    private void Menu_EditNotesClick(object sender, EventArgs e)
    {
      ShowEditDialog();
    }

    private void Menu_MultiLineDataClick(object sender, EventArgs e)
    {
      RecordUndoEvent("Multiline Panel");
      // XOR with true flips the flag. The solution is expired because Multiline changes how
      // CollectVolatileData_Custom splits the text into items.
      Properties.Multiline ^= true;
      ExpireSolution(true);
    }

    private void Menu_WrapItemsClick(object sender, EventArgs e)
    {
      RecordUndoEvent("Wrap Items");
      // Wrapping only changes how the text is displayed, so the layout is expired and the canvas
      // invalidated without running the solution again.
      Properties.Wrap ^= true;
      Attributes.ExpireLayout();
      Instances.InvalidateCanvas();
    }

    private void Menu_AlignLeftClick(object sender, EventArgs e)
    {
      // Clicking the alignment that is already active sets it back to Default. The center and
      // right handlers follow the same pattern.
      if (Properties.Alignment == Alignment.Left)
      {
        RecordUndoEvent("Panel Align Default");
        Properties.Alignment = Alignment.Default;
      }
      else
      {
        RecordUndoEvent("Panel Align Left");
        Properties.Alignment = Alignment.Left;
      }

      // Alignment moves the text inside the panel, so the layout must be measured again before
      // redrawing.
      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_AlignCenterClick(object sender, EventArgs e)
    {
      if (Properties.Alignment == Alignment.Center)
      {
        RecordUndoEvent("Panel Align Default");
        Properties.Alignment = Alignment.Default;
      }
      else
      {
        RecordUndoEvent("Panel Align Center");
        Properties.Alignment = Alignment.Center;
      }

	    Attributes.ExpireLayout();
	    Instances.RedrawCanvas();
    }
    private void Menu_AlignRightClick(object sender, EventArgs e)
    {
      if (Properties.Alignment == Alignment.Right)
      {
        RecordUndoEvent("Panel Align Default");
        Properties.Alignment = Alignment.Default;
      }
      else
      {
        RecordUndoEvent("Panel Align Right");
        Properties.Alignment = Alignment.Right;
      }

      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_DrawIndicesClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Panel Index Draw");
      // Changes only what the attributes draw, so layout and redraw are enough and the solution is
      // left alone.
      Properties.DrawIndices ^= true;
      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_DrawPathsClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Panel Path Draw");
      Properties.DrawPaths ^= true;
      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }

    /// <summary>
    /// Each preset builds a fixed font family, size and style. Custom opens a picker instead.
    /// </summary>
    private void Menu_AppendFontPickerItems(ToolStripDropDown menu)
    {
      var main = Menu_AppendItem(menu, "Font Settings");
      Menu_AppendItem(main.DropDown, "Script", Menu_Font_ScriptOnClick, Grasshopper.Resources.Res_ContextMenu.Font_Comic_16x16);
      Menu_AppendItem(main.DropDown, "Monospace", Menu_Font_MonospaceOnClick, Grasshopper.Resources.Res_ContextMenu.Font_Courier_16x16);
      Menu_AppendItem(main.DropDown, "Serif", Menu_Font_SerifOnClick, Grasshopper.Resources.Res_ContextMenu.Font_TimesNewRoman_16x16);
      Menu_AppendItem(main.DropDown, "Sans Serif", Menu_Font_SansSerifOnClick, Grasshopper.Resources.Res_ContextMenu.Font_SansSerif_16x16);
      Menu_AppendItem(main.DropDown, "Sans Serif (Humanist)", Menu_Font_TrebuchetOnClick, Grasshopper.Resources.Res_ContextMenu.Font_Trebuchet_16x16);
      Menu_AppendItem(main.DropDown, "Custom Font…", Menu_Font_CustomOnClick);
    }

    private void Menu_Font_ScriptOnClick(object sender, EventArgs e)
    {
      // Creating the Font fails when the family is not installed. The error is reported through
      // Tracing.Assert and the earlier font stays, but the layout is still expired and the canvas
      // redrawn. These preset handlers record no undo event, unlike PickNewFont.
      try
      {
        Properties.Font = new Font(new FontFamily("Comic Sans MS"), 10.0f, FontStyle.Italic,
          GraphicsUnit.Point);
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{755576D8-8AB5-440c-9FA2-D6C11AA249A3}"), "Font \"Comic Sans MS\" could not be found on the current system", ex);
      }

      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_Font_MonospaceOnClick(object sender, EventArgs e)
    {
      try
      {
        Properties.Font = new Font(new FontFamily("Courier New"), 8.0f, FontStyle.Regular,
          GraphicsUnit.Point);
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{3F178517-D163-46c1-8A2F-81E304122982}"), "Font \"Courier New\" could not be found on the current system", ex);
      }

      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_Font_SerifOnClick(object sender, EventArgs e)
    {
      try
      {
        Properties.Font = new Font(new FontFamily("Times New Roman"), 12.0f, FontStyle.Regular,
          GraphicsUnit.Point);
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{2661BC1B-096F-4a4f-91EE-A551EC16538E}"), "Font \"Times New Roman\" could not be found on the current system", ex);
      }

      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_Font_SansSerifOnClick(object sender, EventArgs e)
    {
      try
      {
        Properties.Font = new Font(new FontFamily("Microsoft Sans Serif"), 10.0f, FontStyle.Regular,
          GraphicsUnit.Point);
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{73032E14-FD5E-4725-9A0B-EF61430F6A58}"), "Font \"Microsoft Sans Serif\" could not be found on the current system", ex);
      }

      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }
    private void Menu_Font_TrebuchetOnClick(object sender, EventArgs e)
    {
      try
      {
        Properties.Font = new Font(new FontFamily("Trebuchet MS"), 10.0f, FontStyle.Regular,
          GraphicsUnit.Point);
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{99A88F3E-9265-4524-9414-86363FE71033}"), "Font \"Trebuchet MS\" could not be found on the current system", ex);
      }

      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }

    private void Menu_Font_CustomOnClick(object sender, EventArgs e)
    {
      PickNewFont();
    }

    public void PickNewFont()
    {
      // The picker returns null when the user cancels, and then the font is left as it was.
      var fnt = GH_FontPicker.ShowFontPickerWindow(Properties.Font, Instances.DocumentEditor);
      if (fnt == null)
        return;

      // A pick with the same family, point size and style as the current font returns early, so no
      // empty undo step is recorded.
      if (fnt.FontFamily.Name == Properties.Font.FontFamily.Name && fnt.SizeInPoints == Properties.Font.SizeInPoints && fnt.Style == Properties.Font.Style)
      {
        return;
      }
      RecordUndoEvent("Panel Font");

      Properties.Font = fnt;
      Attributes.ExpireLayout();
      Instances.InvalidateCanvas();
    }
    private void Menu_FontDialogApply(object sender, EventArgs e)
    {
      this.Properties.Font = ((FontDialog)sender).Font;
      Attributes.ExpireLayout();
      Instances.RedrawCanvas();
    }

    private void Menu_AppendStreamItems(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, "Stream Contents", Menu_StreamContentsClicked, Grasshopper.Resources.Res_ContextMenu.Panel_StreamContents_16x16, true, Properties.StreamContents);
      // This item only opens the file browser, so it is always shown unchecked.
      Menu_AppendItem(menu, "Stream Destination", Menu_StreamPathClicked, Grasshopper.Resources.Res_ContextMenu.Panel_StreamDestination_16x16, true, false);
      Menu_AppendItem(menu, "Copy All Content", Menu_CopyContentToClipboard);
      Menu_AppendItem(menu, "Copy Data Only", Menu_CopyDataToClipboard);
    }
    private void DisplayStreamDestinationBrowser()
    {
      var sfd = new SaveFileDialog();
      sfd.Title = "Grasshopper Panel stream";
      sfd.Filter = "All files (*.*)|*.*|Text files (*.txt)|*.txt|Comma Separated Value files (*.csv)|*.csv|Data files (*.dat)|*.dat|XYZ files (*.xyz)|*.xyz|Database Text files (*.dbt)|*.dbt|Log files (*.log)|*.log";
      // Starts the browser at the current destination when one is set. Cancelling leaves
      // StreamPath as it was.
      if (!string.IsNullOrEmpty(Properties.StreamPath))
      {
        sfd.FileName = Properties.StreamPath;
      }

      sfd.ShowHelp = true;
      // The dialog's help button opens the streaming explanation built in
      // Menu_StreamDestinationHelpRequested.
      sfd.HelpRequest += Menu_StreamDestinationHelpRequested;

      if (sfd.ShowDialog(Instances.DocumentEditor) == DialogResult.OK)
      {
        Properties.StreamPath = sfd.FileName;
      }
    }
    private void Menu_StreamDestinationHelpRequested(object sender, EventArgs e)
    {
      // Builds a small HTML popup at the cursor. It explains that the chosen file extension
      // changes only the file name and never the written content.
      var formatter = new GH_HtmlFormatter();
      formatter.Title = "Panel content streaming";
      formatter.Description = "Grasshopper Text Panels can stream their contents to a file on a local disk. You can specify the path of this file through this Dialog. <BR><BR> " +
                              "Note however that the contents of the file will be identical to the contents of the Panel. In other words; the extension you pick through this dialog ONLY affects the name of the file, not the content of the file. <BR> " +
                              "If you wish to apply specific formatting to the outputted file, you will have to use an Expression or a Script component to pre-format the text that flows into the Panel.";

      formatter.ContactURI = "panel.support@vendor.example";

      var dlg = new GH_HtmlHelpPopup();
      dlg.LoadHTML(formatter);
      dlg.SetLocation(Cursor.Position);
      dlg.Show(Instances.DocumentEditor);
    }
    private void Menu_StreamContentsClicked(object sender, EventArgs e)
    {
      // Turning streaming off returns at once without deleting the file. The file is removed only
      // when the next data collection calls StreamCurrentContent, which then sees streaming is
      // off.
      Properties.StreamContents ^= true;
      if (!Properties.StreamContents)
        return;

      // Turning streaming on without a path opens the browser. If the user cancels, streaming is
      // switched off again, and StreamCurrentContent then deletes nothing because the path is
      // empty.
      if (string.IsNullOrEmpty(Properties.StreamPath))
      {
        DisplayStreamDestinationBrowser();
        if (string.IsNullOrEmpty(Properties.StreamPath))
        {
          Properties.StreamContents = false;
        }
      }
      StreamCurrentContent();
    }
    private void Menu_StreamPathClicked(object sender, EventArgs e)
    {
      DisplayStreamDestinationBrowser();
    }
    private void Menu_CopyContentToClipboard(object sender, EventArgs e)
    {
      // Copies the content as drawn, including indices and paths when those display flags are on.
      // A null result clears the clipboard text so older content does not stay there.
      var output = ((GH_PanelAttributes)Attributes).GetContentAsString(
                     Properties.DrawIndices,
                     Properties.DrawPaths);

      if (output == null)
      {
        new Eto.Forms.Clipboard().Text = string.Empty;
        return;
      }
      new Eto.Forms.Clipboard().Text = output;
    }
    private void Menu_CopyDataToClipboard(object sender, EventArgs e)
    {
      // Passing false for both flags copies only the item values, without index numbers or path
      // headers.
      var output = ((GH_PanelAttributes)Attributes).GetContentAsString(false, false);

      if (output == null)
      {
        new Eto.Forms.Clipboard().Text = string.Empty;
        return;
      }
      new Eto.Forms.Clipboard().Text = output;
    }
    #endregion

    #region instance overrides
    public override string InstanceDescription
    {
      get
      {
        // The description holds the typed text only when nothing is wired in; with sources it
        // returns null.
        if (SourceCount == 0)
        {
          var proof = UserText;
          var cut = false;

          if (string.IsNullOrEmpty(proof)) return string.Empty;
          // Each character of Environment.NewLine is its own separator. With a two-character
          // newline, every line break adds an extra empty piece, and these pieces count toward the
          // limit of ten.
          var splitted = proof.Split(Environment.NewLine.ToCharArray());
          // More than ten pieces keeps only the first ten, joined again with newlines. For
          // example, 25 pieces become pieces 0 to 9 followed by the marker.
          if ((splitted != null) && (splitted.Length > 10))
          {
            cut = true;
            proof = splitted[0];
            for (var iLine = 1; iLine <= 9; iLine++)
            {
              proof += Environment.NewLine + splitted[iLine];
            }
          }

          // The 500-character limit is applied after the piece limit, so the result is at most 500
          // characters plus the marker.
          if (proof.Length > 500)
          {
            cut = true;
            proof = proof.Substring(0, 500);
          }
          if (cut)
            proof += "… … …";

          return proof;
        }
        return null;
      }
    }

    protected internal override string HtmlHelp_Source()
    {
      var html = new GH_HtmlFormatter(this);
      html.Title = "Text Panel";
      html.Description = "A Panel is like a Post-It™ sticker. It is typically an inactive object that allows you to add little remarks or explanations to a Document. You can change the text through the menu or by double-clicking the panel surface. <BR><BR> " + Environment.NewLine +
                         "You can change the font that a Panel uses through the menu. There are some predefined fonts, but you can also specify a custom font. Be aware that if you pick a non-standard Font, the panel might not display correctly when loaded on a system which lacks that font. <BR><BR> " +
                         "Panels can also receive their information from elsewhere. If you plug an output parameter into a Panel, you can see the contents of that parameter in real-time. All data in Grasshopper can be viewed in this way. <BR><BR> " +
                         "Panels can also stream their content to a textfile. You can enable/disable streaming through the Panel menu. Be aware that the textfile will be overwritten whenever the Panel content updates. You should not open these textfiles in applications which set readonly attributes while the source Panel is still active. <BR> " +
                         "Content streaming always creates a simple textfile, the different extensions that are available in the Stream Path window do not affect in any way the content of the file. If you need formatting, you should consider running your data through an Expression or Script component first.";
      html.ContactURI = "panel.support@vendor.example";
      html.AddRemark("If you display a list of values in a Panel, you have the option to insert the data index number before the entry. You can enable/disable Entry numbers through the Panel menu.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    /// <summary>
    /// Streaming runs after every data collection, so the file follows each solution while
    /// streaming is on.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      StreamCurrentContent();
    }

    protected override void CollectVolatileData_Custom()
    {
      // Clearing first makes each collection start from an empty tree, so earlier items never
      // build up.
      m_data.Clear();
      if (!Properties.Multiline)
      {
        // Typed text split with RemoveEmptyEntries drops blank lines. For example, "a", an empty
        // line and "b" give two items, "a" and "b". Empty text gives no items, while multiline
        // mode gives one empty string.
        var tr = UserText.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (tr != null)
        {
          foreach (var t in tr)
          {
            m_data.Append(new GH_String(t));
          }
        }
      }
      else
      {
        m_data.Append(new GH_String(UserText));
      }
    }

    public override bool Write(GH_IWriter writer)
    {
      // The base data is written first, then the panel's own entries. The key names here must
      // match the ones Read looks up.
      var rc = base.Write(writer);
      writer.SetString("UserText", m_userText);
      writer.SetDouble("ScrollRatio", ScrollRatio);
      Properties.Write(writer);
      return rc;
    }

    public override bool Read(GH_IReader reader)
    {
      if (!base.Read(reader))
        return false;

      // Older default nicknames are cleared so loaded panels show no name label, the same as new
      // ones.
      if (NickName == "Panel") // If the panel's nickname was set to it's old name, erase it.
        NickName = string.Empty;
      if (NickName == "Post-It™") // If the panel's nickname was set to it's old old name, erase it.
        NickName = string.Empty;

      // Resetting the fields before each TryGet means missing entries fall back to empty text and
      // zero scroll. The ratio is assigned to the field directly, so a stored value does not go
      // through ScrollRatio's clamp.
      m_scrollratio = 0.0;
      m_userText = string.Empty;

      reader.TryGetString("UserText", ref m_userText);
      reader.TryGetDouble("ScrollRatio", ref m_scrollratio);
      // Loads into the existing properties object rather than replacing it.
      Properties.Read(reader);

      return true;
    }
    #endregion


    #region IRcpAwareObject Members

    public IRcpItem PublishRcpItem()
    {
      // A new proxy is created on each call; it reads the panel's attributes each time it measures
      // or draws.
      return new GH_PanelPublishProxy(this);
    }

    /// <summary>
    /// Draws the panel for remote display as a stack of rows, one per content line, each LineHeight
    /// pixels tall.
    /// </summary>
    public class GH_PanelPublishProxy : RcpDocumentObjectItem<GH_Panel>
    {
      private const int LineHeight = 18;

      public GH_PanelPublishProxy(GH_Panel owner)
        : base(owner)
      {
      }

      /// <summary>
      /// Returns null when the owner is gone, its attributes are not panel attributes, or there is
      /// no content. Empty lines are removed, but lines holding only whitespace stay.
      /// </summary>
      private string[] Lines()
      {
        if (Owner == null)
          return null;

        var attr = Owner.Attributes as GH_PanelAttributes;
        if (attr == null)
          return null;

        var text = attr.GetContentAsString(false, false);
        if (text == null)
          return null;

        return text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      }

      public override int DesiredHeight
      {
        get
        {
          var lines = Lines();
          if (lines == null || lines.Length == 0)
            return LineHeight;

          // Each row is 18 pixels high, plus 2 for the border; for example, 3 lines give 56
          // pixels. No lines still reserve one 18-pixel row.
          return LineHeight * lines.Length + 2;
        }
      }

      public override void Render(Graphics G)
      {
        // Smoothing is off while drawing and is set back to HighQuality on both the missing-owner
        // path and the normal path.
        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

        // Without an owner, only an error-coloured outline and a "Panel missing" message are
        // drawn.
        if (Owner == null)
        {
          var rect = ClientBounds;
          var p = new Pen(ErrorColor, 2);
          G.DrawRectangle(p, rect);
          p.Dispose();

          var b = new SolidBrush(ErrorColor);
          G.DrawString("Panel missing", GH_FontServer.StandardBold, b, TextBounds, GH_TextRenderingConstants.NearCenter);
          b.Dispose();
          G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
          return;
        }

        var bg = new SolidBrush(InactiveColor);
        G.FillRectangle(bg, ClientBounds);
        bg.Dispose();

        var brush = new SolidBrush(EdgeColor);
        var lrect = ClientBounds;
        // Text is inset 4 pixels from the left edge, and each row starts LineHeight pixels high at
        // the top of the client area.
        lrect.X += 4;
        lrect.Width -= 4;
        lrect.Height = LineHeight;
        var lines = Lines();
        if (lines != null)
        {
          foreach (var line in lines)
          {
            if (!string.IsNullOrWhiteSpace(line))
              G.DrawString(line, GH_FontServer.StandardBold,
                brush, lrect, GH_TextRenderingConstants.NearCenter);
            // The row moves down even for whitespace-only lines, so the drawn rows match the count
            // that DesiredHeight used.
            lrect.Y = lrect.Bottom;
          }
        }
        brush.Dispose();

        var pen = new Pen(Color.Black, 2);
        // The black 2-pixel border is drawn last, so it sits on top of both the background and the
        // text.
        G.DrawRectangle(pen, ClientBounds);
        pen.Dispose();

        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      }
    }
    #endregion
  }
}
