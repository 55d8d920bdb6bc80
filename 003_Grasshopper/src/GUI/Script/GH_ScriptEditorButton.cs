using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI.Script
{
    /// <summary>
    /// Exposes a <see cref="GH_ScriptEditor"/> button to be placed in the lower left hand corner.
    /// </summary>
    public abstract class GH_ScriptEditorButton
    {
        /// <summary>
        /// Base constructor for deriving buttons.
        /// </summary>
        protected GH_ScriptEditorButton()
        {
        }

        /// <summary>
        /// Gets or sets the rectangle where the button is drawn.
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Must return a bitmap suitable for display at a size of 24x24 pixels.
        /// </summary>
        public abstract Bitmap Icon { get; }

        /// <summary>
        /// Gets a value indicating whether the button should illuminate when the mouse pointer
        /// hovers over it. If false, the status of the button must be indicated by by <see cref="Highlight"/>.
        /// </summary>
        public virtual bool HighlightOnHover { get { return true; } }

        /// <summary>
        /// Gets a value indicating whether the button should illuminate without having the mouse pointer
        /// hovering over it. This does not apply to <see cref="GH_ScriptEditorButton.HighlightOnHover"/>.
        /// The button it highlighted yet not responsive when this property is true.
        /// </summary>
        public virtual bool Highlight { get { return false; } }

        /// <summary>
        /// Called when the host editor has been initialized. Implementors can use this method
        /// to setup resources required as well as align private variables with public settings.
        /// </summary>
        /// <param name="window">Editor that generated this event.</param>
        public virtual void FormHandleCreated(GH_ScriptEditor window)
        {
        }

        /// <summary>
        /// Called when the host editor is being destroyed. Implementors can use this method
        /// to properly dispose of objects that may have been created when the form handle was created.
        /// </summary>
        /// <param name="window">Editor that generated this event.</param>
        public virtual void FormHandleDestroyed(GH_ScriptEditor window)
        {
        }

        /// <summary>
        /// Called when the user clicks the <see cref="GH_ScriptEditorButton.Bounds"/> region
        /// associated with this button.
        /// </summary>
        /// <param name="window">Editor that generated this event.</param>
        /// <param name="e">Mouse information with absolute coordinates.</param>
        public virtual void RespondToMouseDown(GH_ScriptEditor window, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Described the functionality of the button.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Tooltip display information.</param>
        public abstract void PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e);
    }

    /// <summary>
    /// Exposes a button that causes the script editor to shrink when it is deactivated and loses focus.
    /// </summary>
    public class GH_ShrinkEditorButton : GH_ScriptEditorButton
    {
        private Bitmap m_icon;

        /// <summary>
        /// Gets or sets a value indicating whether the button is active, in which case
        /// the script editor will be shrunk if it ever loses focus.
        /// </summary>
        public bool Shrink { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the script editor window is currently shrunk.
        /// </summary>
        public bool Shrunk { get; set; }

        /// <summary>
        /// Gets or sets the rectangle describing the position and size of the window before it
        /// got shrunk.
        /// </summary>
        public Eto.Drawing.Rectangle Frame { get; set; }

        /// <summary>
        /// Returns false.
        /// </summary>
        public override bool HighlightOnHover { get { return false; } }

        /// <summary>
        /// Returns whether the editor will shrink when it gets deactivated.
        /// </summary>
        public override bool Highlight { get { return Shrink; } }

        /// <summary>
        /// Gets the button icon.
        /// </summary>
        public override Bitmap Icon { get { return m_icon; } }

        /// <summary>
        /// Instantiates a new shrink button.
        /// </summary>
        public GH_ShrinkEditorButton()
        {
        }

        /// <summary>
        /// Reads the persisted shrink preference and subscribes to focus events. Subscribing here
        /// rather than in the constructor pairs each subscription with the unsubscription in
        /// FormHandleDestroyed, so a recreated handle does not attach the handlers twice.
        /// </summary>
        public override void FormHandleCreated(GH_ScriptEditor window)
        {
            Shrink = Instances.Settings.GetValue("ScriptEditor:ShrinkOnDeactivate", true);
            // A fresh handle never starts shrunk, so a stale Shrunk flag from an earlier handle
            // cannot make WindowActivated restore an old Frame.
            Shrunk = false;

            m_icon = Resources.Res_CanvasToolbar.ShrinkWindow_24x24;

            window.GotFocus += WindowActivated;
            window.LostFocus += WindowDeactivated;
        }
        /// <summary>
        /// Must undo exactly what FormHandleCreated attached; leaving the handlers attached would
        /// keep this button reachable from the window and fire on a disposed icon.
        /// </summary>
        public override void FormHandleDestroyed(GH_ScriptEditor window)
        {
            if (m_icon != null)
            {
                m_icon.Dispose();
                m_icon = null;
            }

            window.GotFocus -= WindowActivated;
            window.LostFocus -= WindowDeactivated;
        }

        /// <summary>
        /// Unshrinks the window when it is activated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowActivated(object sender, EventArgs e)
        {
            var window = sender as GH_ScriptEditor;
            if (window == null)
                return;

            if (Shrunk)
            {
                // Frame is only filled in by WindowDeactivated. If it was never captured, the
                // window falls back to a 600x400 frame at its current location.
                var frame = Frame;
                if (frame.IsEmpty)
                    frame = new Eto.Drawing.Rectangle(window.Location.X, window.Location.Y, 600, 400);

                window.Bounds = frame;
                Shrunk = false;
                // The minimum size is set after the bounds have been restored, so the restored
                // frame is applied first and the 320x200 floor then guards later manual resizing.
                window.MinimumSize = new Eto.Drawing.Size(320, 200);
            }
        }

        /// <summary>
        /// If <see cref="Shrink"/> is true, the editor window will shrink itself when
        /// it gets deactivated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowDeactivated(object sender, EventArgs e)
        {
            var window = sender as GH_ScriptEditor;
            if (window == null)
                return;

            if (Shrink)
            {
                var bounds = window.Bounds;
                // Focus lost while the pointer is still over the editor (for example to a child
                // popup) is not treated as a deactivation, so the saved frame and Shrunk flag stay
                // untouched.
                if (bounds.Contains(Eto.Drawing.Point.Round(Eto.Forms.Mouse.Position)))
                {
                    return;
                }
                // The frame is captured before Shrunk is set, so WindowActivated always has the
                // pre-shrink rectangle to restore whenever Shrunk is true.
                Frame = window.Bounds;
                // Mirror of WindowActivated: the 320x200 floor is lowered before the window shrinks
                // to its toolbar, one 32-pixel button row high.
                window.MinimumSize = Eto.Drawing.Size.Empty;
                window.ClientSize = new Eto.Drawing.Size(window.ClientSize.Width, 32);
                Shrunk = true;
            }
        }

        /// <summary>
        /// Populates the tooltip for this button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            e.Icon = Icon;
            e.Title = "Shrink Script Editor";
            e.Text = "When checked, the editor will be shrunk if it loses focus";
        }

        /// <summary>
        /// Toggles the <see cref="GH_ShrinkEditorButton.Shrink"/> property and notifies the
        /// settings repo of the modified property.
        /// </summary>
        /// <param name="window"></param>
        /// <param name="e"></param>
        public override void RespondToMouseDown(GH_ScriptEditor window, MouseEventArgs e)
        {
            // Toggling only changes the preference; it does not shrink or restore the window
            // immediately, which takes effect on the next focus change. The new value is persisted
            // at once so other editors read it on their next FormHandleCreated.
            Shrink = !Shrink;
            Instances.Settings.SetValue("ScriptEditor:ShrinkOnDeactivate", Shrink);
        }
    }

    /// <summary>
    /// Exposes a button that inserts some code.
    /// </summary>
    public class GH_PreviewSnippetButton : GH_ScriptEditorButton
    {
        private Bitmap m_icon;

        /// <summary>
        /// Gets the button icon.
        /// </summary>
        public override Bitmap Icon { get { return m_icon; } }

        public GH_PreviewSnippetButton()
        {
        }

        public override void FormHandleCreated(GH_ScriptEditor window)
        {
            m_icon = Resources.Res_CanvasToolbar.NamedView_24x24;
        }
        public override void FormHandleDestroyed(GH_ScriptEditor window)
        {
            if (m_icon != null)
            {
                m_icon.Dispose();
                m_icon = null;
            }
        }

        /// <summary>
        /// Populates the tooltip for this button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            e.Icon = Icon;
            e.Title = "Preview Overrides";
            e.Text = "Click to insert preview override methods";
        }

        /// <summary>
        /// Inserts some source code.
        /// </summary>
        /// <param name="window"></param>
        /// <param name="e"></param>
        public override void RespondToMouseDown(GH_ScriptEditor window, MouseEventArgs e)
        {
            // Only VB and C# get a snippet; any other language returns before AppendSourceCode, so
            // nothing is inserted.
            List<string> code = null;
            switch (window.Language)
            {
                case GH_ScriptLanguage.VB:
                    code = VBcode();
                    break;

                case GH_ScriptLanguage.CS:
                    code = CScode();
                    break;

                default:
                    return;
            }

            window.AppendSourceCode(code);
        }

        private List<string> VBcode()
        {
            // The lines are indented by two spaces and framed by blank lines so they sit as
            // members inside the script class. The member names must match the virtual members of
            // GH_ScriptInstance or the overrides will not compile.
            return new List<string>()
            {
                string.Empty,
                "  ''' <summary>",
                "  ''' Return a BoundingBox that contains all the geometry you are about to draw.",
                "  ''' </summary>",
                "  Public Overrides ReadOnly Property ClippingBox() As BoundingBox",
                "    Get",
                "      Return BoundingBox.Empty",
                "    End Get",
                "  End Property",
                string.Empty,

                "  'Draw all meshes in this method.",
                "  Public Overrides Sub DrawViewportMeshes(ByVal args As IGH_PreviewArgs)",
                "  End Sub",
                string.Empty,

                "  'Draw all wires and points in this method.",
                "  Public Overrides Sub DrawViewportWires(ByVal args As IGH_PreviewArgs)",
                "  End Sub",
                string.Empty
            };
        }

        private List<string> CScode()
        {
            return new List<string>()
            {
                string.Empty,
                "  //Return a BoundingBox that contains all the geometry you are about to draw.",
                "  public override BoundingBox ClippingBox",
                "  {",
                "    get",
                "    {",
                "      return BoundingBox.Empty;",
                "    }",
                "  }",
                string.Empty,

                "  //Draw all meshes in this method.",
                "  public override void DrawViewportMeshes(IGH_PreviewArgs args)",
                "  {",
                "  }",
                string.Empty,

                "  //Draw all wires and points in this method.",
                "  public override void DrawViewportWires(IGH_PreviewArgs args)",
                "  {",
                "  }",
                string.Empty
            };
        }
    }

    /// <summary>
    /// Exposes a button that inserts Before and After solve instance method overrides.
    /// </summary>
    public class GH_BeforeAfterSolveInstanceSnippetButton : GH_ScriptEditorButton
    {
        private Bitmap m_icon;

        /// <summary>
        /// Gets the button icon.
        /// </summary>
        public override Bitmap Icon { get { return m_icon; } }

        public GH_BeforeAfterSolveInstanceSnippetButton()
        {
        }

        public override void FormHandleCreated(GH_ScriptEditor window)
        {
            m_icon = Resources.Res_CanvasToolbar.BeforeAfterSolveInstance_24x24;
        }
        public override void FormHandleDestroyed(GH_ScriptEditor window)
        {
            if (m_icon != null)
            {
                m_icon.Dispose();
                m_icon = null;
            }
        }

        /// <summary>
        /// Populates the tooltip for this button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            e.Icon = Icon;
            e.Title = "SolveInstance Overrides";
            e.Text = "Click to insert before/after solve override methods";
        }

        /// <summary>
        /// Inserts some source code.
        /// </summary>
        /// <param name="window"></param>
        /// <param name="e"></param>
        public override void RespondToMouseDown(GH_ScriptEditor window, MouseEventArgs e)
        {
            // Same language dispatch as the preview button; unsupported languages insert nothing.
            List<string> code = null;
            switch (window.Language)
            {
                case GH_ScriptLanguage.VB:
                    code = VBcode();
                    break;

                case GH_ScriptLanguage.CS:
                    code = CScode();
                    break;

                default:
                    return;
            }

            window.AppendSourceCode(code);
        }

        private List<string> VBcode()
        {
            // BeforeRunScript and AfterRunScript must keep these exact signatures to override the
            // parameterless virtual methods on GH_ScriptInstance.
            return new List<string>()
            {
                string.Empty,

                "  ''' <summary>",
                "  ''' This method will be called once every solution, before any calls to RunScript.",
                "  ''' </summary>",
                "  Public Overrides Sub BeforeRunScript()",
                "  End Sub",

                "  ''' <summary>",
                "  ''' This method will be called once every solution, after any calls to RunScript.",
                "  ''' </summary>",
                "  Public Overrides Sub AfterRunScript()",
                "  End Sub",

                string.Empty
            };
        }

        private List<string> CScode()
        {
            return new List<string>()
            {
                string.Empty,

                "  /// <summary>",
                "  /// This method will be called once every solution, before any calls to RunScript.",
                "  /// </summary>",
                "  public override void BeforeRunScript()",
                "  { }",

                "  /// <summary>",
                "  /// This method will be called once every solution, after any calls to RunScript.",
                "  /// </summary>",
                "  public override void AfterRunScript()",
                "  { }",

                string.Empty
            };
        }
    }

    /// <summary>
    /// Exposes a button that starts a font picker.
    /// </summary>
    public class GH_FontPickButton : GH_ScriptEditorButton
    {
        private Bitmap m_icon;

        /// <summary>
        /// Gets the button icon.
        /// </summary>
        public override Bitmap Icon { get { return m_icon; } }

        /// <summary>
        /// Instantiates a new button.
        /// </summary>
        public GH_FontPickButton()
        {
        }

        public override void FormHandleCreated(GH_ScriptEditor window)
        {
            m_icon = Resources.Res_ContextMenu.Font_Trebuchet_16x16;

            // An empty or whitespace setting means no font was ever saved, and the editor keeps
            // its default. An unparsable string yields null and is likewise ignored.
            var str = Instances.Settings.GetValue("ScriptEditor:Font", string.Empty);
            if (!string.IsNullOrWhiteSpace(str))
            {
                var font = Kernel.GH_FontServer.StringToFont(str);
                if (font != null)
                    window.EditorFont = font;
            }
        }
        public override void FormHandleDestroyed(GH_ScriptEditor window)
        {
            if (m_icon != null)
            {
                m_icon.Dispose();
                m_icon = null;
            }
        }

        /// <summary>
        /// Starts the font picker dialog.
        /// </summary>
        /// <param name="window"></param>
        /// <param name="e"></param>
        public override void RespondToMouseDown(GH_ScriptEditor window, System.Windows.Forms.MouseEventArgs e)
        {
            // A null result means the dialog was cancelled.
            var new_font = GH_FontPicker.ShowFontPickerWindow(window.EditorFont, window.ToSwf());
            if (new_font == null)
                return;

            // Fonts are compared through their serialized string form, so picking an equivalent
            // font does not rewrite the setting.
            var old_font_string = Kernel.GH_FontServer.FontToString(window.EditorFont);
            var new_font_string = Kernel.GH_FontServer.FontToString(new_font);
            if (old_font_string.Equals(new_font_string, StringComparison.Ordinal))
                return;

            // The setting is written before the editor font is applied; both use the same
            // serialized form that FormHandleCreated parses back.
            Instances.Settings.SetValue("ScriptEditor:Font", new_font_string);
            window.EditorFont = new_font;
        }

        /// <summary>
        /// Populates a tooltip for the font picker button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            e.Title = "Editor Font";
            e.Text = "Set editor font";
            e.Icon = Icon;
        }
    }
}
