/*
 * Builds a Rhino panel that drives a point-deviation measurement by binding every control to a
 * PointDeviationData object fetched from PointDeviationCommand for the current document, so edits
 * to distances, colours and hair options go straight into that object. One button toggles between
 * two modes, and its caption holds the state. In Start mode the settings are disabled; pressing
 * the button enables them and runs the _PointDeviation command. In End mode, pressing the button
 * calls Finish on the data and resets the panel. Hiding the panel follows the same reset path, and
 * closing or switching documents swaps the DataContext so all bindings follow that document's
 * data.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.UI;
using System;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Display;
using System.Runtime.InteropServices;

namespace Commands.Commands
{
    // This class will be instantiated by Rhino when it needs to show your panel. It must have a
    // parameterless constructor.
    [Guid("717D8D14-8A49-4720-A71C-986BA8224671")]
    public class PointDeviationDialog : Scrollable, IRhinoDocObserver
    {
        /// <summary>
        /// Outer settings table holding the units note, the colour rows, options and statistics.
        /// SetMode enables or disables it as a whole, while the button sits outside it and stays
        /// usable.
        /// </summary>
        readonly TableLayout m_contents;
        readonly Button m_button;
        /// <summary>
        /// Localized captions. OnPushButton compares the button's current text with m_end_text to
        /// decide which mode the panel is in.
        /// </summary>
        readonly string m_end_text;
        readonly string m_start_text;
        /// <summary>
        /// Set to true on each button press before the mode check, so the Finish call in
        /// OnPushButton receives false.
        /// </summary>
        bool m_button_pushed;

        /// <summary>
        /// Colour bar size in pixels. DrawBottomLine derives its line position from the height, so
        /// the two must stay in step.
        /// </summary>
        readonly int m_colorbarheight;
        readonly int m_colorbarwidth;
        /// <summary>
        /// Edit-box size, also used for the blank label in OnSurfaceRow so that row lines up with
        /// rows that have a distance box.
        /// </summary>
        readonly int m_editwidth;
        readonly int m_editheight;

        /// <summary>
        /// Kept in a field so the ColorChanged handler can read the dialog's current colour. Each
        /// picker call replaces it with a new dialog.
        /// </summary>
        ColorDialog m_colorDialog;

        public PointDeviationDialog()
        {
            // Data for the active document, which may be null. The point-count check below then
            // opens the panel disabled in Start mode.
            var data = PointDeviationCommand.Instance.PointDeviationData(RhinoDoc.ActiveDoc);
            DataContext = data;

            // Registers this instance on the command singleton so the command can reach the panel.
            PointDeviationCommand.Instance.Panel = this;

            m_end_text = Localization.LocalizeString("End", 269);			// "End"
            m_start_text = Localization.LocalizeString("Start", 254);		// "Start"
            m_button_pushed = false;

            m_colorbarheight = 30;
            m_colorbarwidth = 10;
            m_editwidth = 40;
            m_editheight = 20;

            // Options sit above statistics, and both go below the colour rows in the outer table.
            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(Options()),
                    new TableRow(Statistics())
                }
            };

            // Five colour rows, from top to bottom: Ignore, Bad, Middle, Good and On Surface. This
            // value lives only until the next assignment nests it.
            m_contents = new TableLayout
            {
                Padding = new Padding(7),
                Rows =
                {
                    IgnoreRow(),
                    BadRow(),
                    MiddleRow(),
                    GoodRow(),
                    OnSurfaceRow()
                }
            };

            // Assigning a readonly field again is allowed inside a constructor. The initializer's
            // TableRow(m_contents) reads the five-row table above before this wrapper replaces it,
            // so the field ends up holding the outer table.
            m_contents = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(new Label{Text = Localization.LocalizeString("All measurements are in millimeters", 270)}),
                    new TableRow(m_contents),
                    new TableRow(layout)
                }
            };

            // When measured points already exist, the panel opens in End mode and is editable;
            // otherwise it opens in Start mode with the settings disabled.
            if (data != null && 0 < data.PointCount)
            {
                m_button = new Button { Text = m_end_text };
            }
            else
            {
                m_contents.Enabled = false;
                m_button = new Button { Text = m_start_text };
            }
            m_button.Click += (sender, e) => OnPushButton();

            // A size of -1 lets Eto size the button to its content.
            m_button.Size = new Size(-1, -1);

            // The button row lies outside m_contents so it stays clickable while the settings are
            // disabled. Null cells on each side centre the button, and the trailing null row
            // absorbs spare height.
            Content = new TableLayout
            {
                Padding = new Padding(10),
                Spacing = new Size(5, 5),
                Size = new Size(230, 440),
                Rows =
                {
                    m_contents,
                    new TableRow(new TableLayout
                    {
                        Spacing = new Size(5, 5),
                        Rows =
                        {
                            new TableRow(null, m_button, null)
                        }
                    }),
                    null
                }
            };

            // This event fires for every panel's show and hide; the handler filters for this
            // panel.
            Panels.Show += new EventHandler<ShowPanelEventArgs>(Panels_Show);
        }

        void Panels_Show(object sender, ShowPanelEventArgs e)
        {
            // Events for other panels are ignored, and showing this panel does nothing; only a
            // hide ends the session.
            if (PanelId != e.PanelId)
                return;
            if (!e.Show)
                OnHostHidden();
        }

        public void OnHostHidden()
        {
            // Nothing to finish when no data is bound.
            var data = DataContext as PointDeviationData;
            if (data == null)
                return;
            
            // the "OnDialogClosing"
            data.Finish(false);
            // Returns to Start mode, which also resets the data, and redraws.
            SetMode(true, true);
        }

        // Returns the ID of the panel. This ID must match the one used when registering the panel.
        public static Guid PanelId
        {
            // Read from the Guid attribute on the class, so changing that attribute changes the
            // panel ID.
            get { return typeof(PointDeviationDialog).GUID; }
        }

        TableLayout OnSurfaceRow() {
            // Clicking any colour bar opens a picker for the property named in its MouseUp
            // handler; the name string must match a PointDeviationData property exactly.
            var control = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            control.BindDataContext(c => c.BackgroundColor, (PointDeviationData m) => m.OnSurfaceColor);
            control.MouseUp += (sender, e) => CallColorPicker("OnSurfaceColor");

            var control2 = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            // The second strip draws a black line along its bottom edge.
            control2.Paint += (sender, pe) => DrawBottomLine(pe.Graphics);

            // The right-hand table starts with a scaling null row, which pushes the caption down
            // beside the bottom line. The unlabelled Label only fills the edit-box width and shows
            // nothing.
            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(
                        new TableLayout { Rows = { new TableRow(control, control2) } },
                        null,
                        new TableLayout { 
                            Rows = { 
                                null,
                                new TableRow(
                                    new Label {
                                        TextAlignment = TextAlignment.Left,
                                        Text = Localization.LocalizeString("On Surface  ", 268),
                                        VerticalAlignment = VerticalAlignment.Center
                                    }, new Label { 
                                        Width = m_editwidth, 
                                        TextAlignment = TextAlignment.Left,
                                        VerticalAlignment = VerticalAlignment.Center
                                    }
                                )
                            }
                        }
                    )
                }
            };

            return layout;
        }

        TableLayout GoodRow()
        {
            // Clicking the bar opens a picker for GoodColor.
            var control = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            control.BindDataContext(c => c.BackgroundColor, (PointDeviationData m) => m.GoodColor);
            control.MouseUp += (sender, e) => CallColorPicker("GoodColor");

            var control2 = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            // Bottom line, as in OnSurfaceRow. The leading null row below puts the GoodDistance
            // box at the lower edge of the bar.
            control2.Paint += (sender, pe) => DrawBottomLine(pe.Graphics);
            
            var control3 = new NumericMaskedTextBox<double> { Width = m_editwidth, Height = m_editheight };
            // Typed values are written to GoodDistance through the DataContext binding.
            control3.ValueBinding.BindDataContext((PointDeviationData m) => m.GoodDistance);

            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(
                        new TableLayout { Rows = { new TableRow(control, control2) } },
                        null,
                        new TableLayout { 
                            Rows = { 
                                null,
                                new TableRow(
                                    new Label {
                                        TextAlignment = TextAlignment.Left,
                                        Text = Localization.LocalizeString("Good point: ", 267),
                                        VerticalAlignment = VerticalAlignment.Center
                                    }, control3
                                ) } }
                    )
                }
            };

            return layout;
        }

        TableLayout MiddleRow()
        {
            // The middle band has only a colour bar, with no line or distance box, so it sits
            // between the Bad and Good distance boxes.
            var control = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            control.BindDataContext(c => c.BackgroundColor, (PointDeviationData m) => m.MiddleColor);
            control.MouseUp += (sender, e) => CallColorPicker("MiddleColor");

            // Null cells take the remaining width, keeping the bar at the left.
            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(control, null, null)
                }
            };

            return layout;
        }

        TableLayout BadRow()
        {
            var control = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            control.BindDataContext(c => c.BackgroundColor, (PointDeviationData m) => m.BadColor);
            control.MouseUp += (sender, e) => CallColorPicker("BadColor");

            var control2 = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            // Bad and Ignore draw the line at the top and put the caption first with a trailing
            // null row, so their distance boxes sit at the upper edge of the bar. Good and On
            // Surface mirror this at the bottom.
            control2.Paint += (sender, pe) => DrawTopLine(pe.Graphics);
            
            var control3 = new NumericMaskedTextBox<double> { Width = m_editwidth, Height = m_editheight };
            // Bound to BadDistance.
            control3.ValueBinding.BindDataContext((PointDeviationData m) => m.BadDistance);

            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(
                        new TableLayout { Rows = { new TableRow(control, control2) } },
                        null,
                        new TableLayout { Rows = {
                            new TableRow(
                                new Label {
                                    TextAlignment = TextAlignment.Left,
                                    Text = Localization.LocalizeString("Bad point: ", 266),
                                    VerticalAlignment = VerticalAlignment.Center
                                }, control3
                            ), null } }
                    )
                }
            };

            return layout;
        }

        TableLayout IgnoreRow()
        {
            var control = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            control.BindDataContext(c => c.BackgroundColor, (PointDeviationData m) => m.IgnoreColor);
            control.MouseUp += (sender, e) => CallColorPicker("IgnoreColor");

            var control2 = new Drawable { Size = new Size(m_colorbarwidth, m_colorbarheight) };
            // Top line, placed as in BadRow.
            control2.Paint += (sender, pe) => DrawTopLine(pe.Graphics);
            
            var control3 = new NumericMaskedTextBox<double> { Width = m_editwidth, Height = m_editheight };
            // Bound to IgnoreDistance.
            control3.ValueBinding.BindDataContext((PointDeviationData m) => m.IgnoreDistance);

            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(
                        new TableLayout { Rows = { new TableRow(control, control2) } },
                        null,
                        new TableLayout { Rows = {
                            new TableRow(
                                new Label {
                                    TextAlignment = TextAlignment.Left,
                                    Text = Localization.LocalizeString("Ignore: ", 265),
                                    VerticalAlignment = VerticalAlignment.Center
                                }, control3
                            ), null } }
                    )
                }
            };

            return layout;
        }

        GroupBox Statistics()
        {
            var control = new Label();
            // Values bind to preformatted string properties, so PointDeviationData controls the
            // number formatting shown here.
            control.TextBinding.BindDataContext((PointDeviationData m) => m.PointCountString);

            var control2 = new Label();
            control2.TextBinding.BindDataContext((PointDeviationData m) => m.MeanDistanceString);

            var control3 = new Label();
            control3.TextBinding.BindDataContext((PointDeviationData m) => m.MedianDistanceString);

            var control4 = new Label();
            control4.TextBinding.BindDataContext((PointDeviationData m) => m.StandardDeviationString);

            var grp1 = new GroupBox
            {
                Padding = new Padding(3),
                Text = Localization.LocalizeString("Statistics", 260)
            };

            var layout1 = new TableLayout();
            {
                // The null middle cell scales, pushing each value to the right-hand column.
                layout1.Rows.Add(new TableRow(
                    new Label { Text = Localization.LocalizeString("Point count:", 261) }, null, control));
                layout1.Rows.Add(new TableRow(
                    new Label { Text = Localization.LocalizeString("Mean distance:", 262) }, null, control2));
                layout1.Rows.Add(new TableRow(
                    new Label { Text = Localization.LocalizeString("Median distance:", 263) }, null, control3));
                layout1.Rows.Add(new TableRow(
                    new Label { Text = Localization.LocalizeString("Standard deviation:", 264) }, null, control4));
            }

            grp1.Content = layout1;
            return grp1;
        }

        GroupBox Options()
        {
            var control = new NumericUpDown();
            control.ValueBinding.BindDataContext((PointDeviationData m) => m.ProximityAngle);
            // The arrows step by 1, while up to 10 decimal places keep fractional values from
            // being rounded away.
            control.Increment = 1;
            control.Width = m_editwidth;
            control.Height = m_editheight;
            control.MaximumDecimalPlaces = 10;
            
            var control2 = new NumericUpDown();
            control2.ValueBinding.BindDataContext((PointDeviationData m) => m.HairScale);
            control2.Increment = 1;
            control2.Width = m_editwidth;
            control2.Height = m_editheight;
            control2.MaximumDecimalPlaces = 10;

            var checkBox = new CheckBox {
                Text = Localization.LocalizeString("Display hair", 255)
            };
            // Toggles ShowHair on the bound data.
            checkBox.CheckedBinding.BindDataContext((PointDeviationData m) => m.ShowHair);

            var checkBox2 = new CheckBox
            {
                Text = Localization.LocalizeString("Make hair permanent", 256)
            };
            // Toggles CreateLines on the bound data.
            checkBox2.CheckedBinding.BindDataContext((PointDeviationData m) => m.CreateLines);

            var grp1 = new GroupBox
            {
                Padding = new Padding(3),
                Text = Localization.LocalizeString("Options", 257)
            };

            var layout1 = new TableLayout();
            {
                layout1.Rows.Add(new TableRow(new Label { Text = Localization.LocalizeString("Proximity angle:", 258) }, control));
                layout1.Rows.Add(new TableRow(new Label { Text = Localization.LocalizeString("Hair scale:", 259) }, control2));
                // The null second cell keeps these rows in the same two-column grid as the rows
                // above.
                layout1.Rows.Add(new TableRow(
                    checkBox, null
                ));
                layout1.Rows.Add(new TableRow(
                    checkBox2, null
                    ));
            }
            grp1.Content = layout1;

            return grp1;
        }

        public void SetMode(bool bStart, bool shouldInvalidate)
        {
            // Start mode sets the caption to Start, disables the settings and resets the bound
            // data. End mode only relabels and enables, leaving the data untouched.
            if (bStart)
            {
                m_button.Text = m_start_text;
                m_contents.Enabled = false;
                var data = DataContext as PointDeviationData;
                if (data != null) data.Reset();
            }
            else
            {
                m_button.Text = m_end_text;
                m_contents.Enabled = true;
            }

            // Every call shown here passes true.
            if(shouldInvalidate)
                Invalidate();
        }

        public void OnPushButton()
        {
            m_button_pushed = true;

            var data = DataContext as PointDeviationData;
            if (data == null)
                return;

            // event handler for when the EndBtn is pushed
            if (m_button.Text == m_end_text)
            {
                // m_button_pushed was just set to true, so this always passes false, the same as
                // OnHostHidden. The panel then drops back to Start mode.
                data.Finish(!m_button_pushed);
                SetMode(true, true);
            }
            else
            {
                // Switches to End mode before starting the command, so the settings are enabled
                // and the button reads End. The true argument echoes the script to the command
                // line.
                SetMode(false, true);
                RhinoApp.RunScript("_PointDeviation", true);
            }
        }

        /// <summary>
        /// propertyName must name a public Color property of PointDeviationData that has both a getter
        /// and a setter; an empty or unknown name returns without opening a picker.
        /// </summary>
        void CallColorPicker(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return;

            // Looks up only public instance properties. A misspelled name yields null and the
            // click silently does nothing.
            var info = typeof(PointDeviationData).GetProperty(propertyName);
            if (info == null) return;

            var method_get = info.GetGetMethod();
            var method_set = info.GetSetMethod();

            // The cast needs the property's type to be Eto's Color, and DataContext must be a
            // PointDeviationData for the invoke to succeed.
            var currentColor = (Color)method_get.Invoke(DataContext, new object[] { });

            m_colorDialog = new ColorDialog { Color = currentColor };
            // Writes the dialog's colour back to the property on each ColorChanged event, rather
            // than once after ShowDialog returns.
            m_colorDialog.ColorChanged += (sender, args) =>
            {
                method_set.Invoke(DataContext, new object[] { m_colorDialog.Color });
            };
            // Opens modally, with the panel as parent.
            m_colorDialog.ShowDialog(this);
        }

        void DrawTopLine(Graphics g)
        {
            // Draws at y = 1 from x = 0 to 200; the 10-pixel-wide strip shows only its own width.
            g.DrawLine(Colors.Black, 0, 1, 200, 1);
        }

        void DrawBottomLine(Graphics g)
        {
            // With the 30-pixel bar height, the line is drawn at y = 29, the last pixel row.
            g.DrawLine(Colors.Black, 0, m_colorbarheight-1, 200, m_colorbarheight-1);
        }

        public void RhinoDocClosed(RhinoDocObserverArgs e)
        {
            // Fetches the data for the document given by the serial number and rebinds every
            // control to it, which may be null.
            var data = PointDeviationCommand.Instance.PointDeviationData(RhinoDoc.FromRuntimeSerialNumber(e.RuntimeSerialNumber));
            DataContext = data;

            // draw hair if necessary
            if (data != null && 0 < data.PointCount && 0 < data.Objects.Count)
            {
                // Clears the previous hairs before Apply redraws them for this document. Without
                // points or objects, the panel resets to Start mode instead.
                data.Display.ClearHairs();
                data.Apply();
            }
            else
                SetMode(true, true);
        }

        public void ActiveRhinoDocChanged(RhinoDocObserverArgs e)
        {
            // A change of active document is handled exactly like a close: rebind, then redraw or
            // reset.
            RhinoDocClosed(e);
        }
    }
}
