/*
 * A borderless popup form lets the user type either a keyword or a shorthand value, and then
 * places the chosen object on a Grasshopper canvas at BasePoint. Each edit runs
 * txtSearch_TextChanged. That handler first asks CreateImpliedObject to build a ready-made object
 * from the text and caches it in m_cached; if none results, it searches the component server and
 * fills m_hits with 26-pixel rows. SetMessage sizes the hit panel, and LayoutPopupDialog
 * re-anchors the form so it grows upward from BasePoint. Return or a press on the list goes
 * through InsertComponent, and Escape or a focus loss goes through FadeOut; _inserted limits each
 * dialog to one insertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using System.Drawing.Drawing2D;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Grasshopper.Kernel.Expressions;

namespace Grasshopper.GUI.Canvas
{
		public class GH_PopupSearchDialog : Form
		{
				/// <summary>
				/// Set on the first call to InsertComponent and never cleared, so a later Return or
				/// click does nothing.
				/// </summary>
				private bool _inserted;

				/// <summary>
				/// Screen point the popup is anchored to. The form is centred on it horizontally
				/// with the text box's vertical middle on it, and InsertComponent converts it to
				/// canvas space to get the drop position.
				/// </summary>
				public Point BasePoint {
					get;
					set;
				}

				/// <summary>
				/// Canvas that receives the new object; when null, InsertComponent only closes the
				/// dialog.
				/// </summary>
				public GH_Canvas Canvas {
					get;
					set;
				}

				/// <summary>
				/// One row of the result list: the proxy it stands for and the panel-space
				/// rectangle used both for painting and for mouse hit-testing.
				/// </summary>
				private class GH_Hit
				{
						public IGH_ObjectProxy proxy;

						public Rectangle region;

						public GH_Hit(IGH_ObjectProxy nProxy)
						{
							this.proxy = nProxy;
						}

						public GH_Hit(IGH_ObjectProxy nProxy, Rectangle nRegion)
						{
							this.proxy = nProxy;
							this.region = nRegion;
						}
				}

				/// <summary>
				/// Rows in the order the search returned them; PopulateHitList(string) gives the
				/// first proxy the bottom row, so index 0 is drawn next to the text box.
				/// </summary>
				private List<GH_PopupSearchDialog.GH_Hit> m_hits = new List<GH_PopupSearchDialog.GH_Hit>();

				/// <summary>
				/// Written only through SelectedIndex, whose clamp leaves -1 when the list is
				/// empty.
				/// </summary>
				private int m_selected_index;

				/// <summary>
				/// Object built by CreateImpliedObject for the current text, or null; it is
				/// replaced on every non-empty edit.
				/// </summary>
				private IGH_DocumentObject m_cached;

				/// <summary>
				/// While this is non-empty the panel paints it instead of the hits.
				/// </summary>
				private string m_message;

				private System.ComponentModel.IContainer components;

				internal TextBox txtSearch;

				internal GH_DoubleBufferedPanel pnlHits;

				internal System.Windows.Forms.ToolTip ToolTip;

				public GH_PopupSearchDialog()
				{
					// KeyPreview is on, so the form sees Escape even while the text box has focus.
					this.KeyDown += new KeyEventHandler(this.GH_PopupSearchDialog_KeyDown);
					base.Load += new EventHandler(this.GH_PopupSearchDialog_Load);
					this.InitializeComponent();
					this.txtSearch.SetTextReplacements(0);
				}

				private void GH_PopupSearchDialog_Load(object sender, EventArgs e)
				{
					GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
					// Sizes the panel for the prompt and positions the form around BasePoint
					// before it is first shown.
					this.SetDefaultMessage();
				}

				private void GH_PopupSearchDialog_KeyDown(object sender, KeyEventArgs e)
				{
					if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Cancel) {
						this.Close();
					}
				}

				/// <summary>
				/// With a 22-pixel text box, a 99-pixel panel, a width of 200 and BasePoint
				/// (500,400), the bounds become x 400, y 290, height 121: the panel spans 290 to
				/// 389 and the text box's middle sits on y 400, so the list extends upward.
				/// </summary>
				private void LayoutPopupDialog()
				{
					int height = this.txtSearch.Height + this.pnlHits.Height;
					int x = this.BasePoint.X - this.Width / 2;
					int y = this.BasePoint.Y - this.txtSearch.Height / 2 - this.pnlHits.Height;
					base.SetBounds(x, y, this.Width, height);
				}

				/// <summary>
				/// Inserts whatever MouseMove last selected, which is the row under the pointer, or
				/// row 0 over blank panel.
				/// </summary>
				private void pnlHits_MouseDown(object sender, MouseEventArgs e)
				{
					this.InsertComponent();
				}

				private void pnlHits_MouseLeave(object sender, EventArgs e)
				{
					GH_Tooltip.Clear();
				}

				private void pnlHits_MouseMove(object sender, MouseEventArgs e)
				{
					// Mono makes a move up out of the pointer's crossing into the panel while the popup
					// grows around a resting pointer. Only a pointer really over the panel picks a hit.
					if (!this.pnlHits.ClientRectangle.Contains(this.pnlHits.PointToClient(Cursor.Position))) {
						return;
					}
					// IndexUnderPixel gives -1 off any row and the setter clamps that to 0, so
					// SelectedIndex is below zero only when the list is empty.
					this.SelectedIndex = this.IndexUnderPixel(e.Location);
					this.pnlHits.Refresh();
					if (this.SelectedIndex < 0) {
						GH_Tooltip.Clear();
					} else {
						GH_PopupSearchDialog.GH_Hit selectedHit = this.SelectedHit;
						// While the pointer stays on the same hit, the open tooltip is only
						// repositioned rather than rebuilt.
						if (GH_Tooltip.IsTag(selectedHit)) {
							GH_Tooltip.Adjust();
						} else {
							// LostFocus is detached while the tooltip is filled and shown, so any
							// focus change during Show cannot run FadeOut and close the popup.
							this.txtSearch.LostFocus -= new EventHandler(this.txtSearch_LostFocus);
							GH_Tooltip.AssignTooltipFields(selectedHit.proxy.Desc.Name, selectedHit.proxy.Desc.Description, null, selectedHit.proxy.Icon, null);
							GH_Tooltip.Tag = selectedHit;
							GH_Tooltip.Show(this.txtSearch);
							this.txtSearch.LostFocus += new EventHandler(this.txtSearch_LostFocus);
						}
					}
				}

				/// <summary>
				/// Shared exit used after an insertion, on Escape or Cancel typed in the text box,
				/// and when the text box loses focus to anything but the hit panel.
				/// </summary>
				private void FadeOut()
				{
					// The form is hidden before the editor is brought to the front, then closed.
					// Hiding can raise LostFocus again, so its handler is detached first.
					this.txtSearch.LostFocus -= new EventHandler(this.txtSearch_LostFocus);
					this.Hide();
					if (Instances.DocumentEditor != null) {
						Instances.DocumentEditor.BringToFront();
					}
					this.Close();
				}

				/// <summary>
				/// Past the _inserted guard, every branch ends in FadeOut, whether or not something
				/// was placed.
				/// </summary>
				private void InsertComponent()
				{
					if (!this._inserted) {
						this._inserted = true;
						if (this.Canvas == null) {
							this.FadeOut();
						} else {
							GH_PopupSearchDialog.GH_Hit selectedHit = this.SelectedHit;
							if (selectedHit == null) {
								this.FadeOut();
							} else {
								Point point = this.Canvas.PointToClient(this.BasePoint);
					// BasePoint is in screen pixels; converting it to canvas client pixels and
					// then unprojecting gives the canvas-space spot for the new object.
					PointF position = this.Canvas.Viewport.UnprojectPoint(point);
                    string text = this.txtSearch.Text;
								text = text.Trim();
								if (text.Length == 0) {
									this.FadeOut();
								} else {
									// When the text was read as a value and that object's proxy is
									// still selected, the prepared instance with its init code is
									// placed instead of a fresh one.
									if (this.m_cached != null && selectedHit.proxy.Guid == this.m_cached.ComponentGuid) {
										this.Canvas.InstantiateNewObject(this.m_cached, null, position, true);
										this.FadeOut();
									} else {
										// Text after the first '=' is handed to the new object, so
										// "Slider=5" passes "5". A trailing '=' as in "Slider="
										// leaves nothing after it and falls through to a plain
										// insert.
										if (text.Contains("="))
										{
											int num = text.IndexOf('=');
											if (num < text.Length - 1)
											{
												text = text.Substring(num + 1);
												this.Canvas.InstantiateNewObject(selectedHit.proxy.Guid, text, position, true);
												this.FadeOut();
												return;
											}
										}
										this.Canvas.InstantiateNewObject(selectedHit.proxy.Guid, position, true);
										this.FadeOut();
									}
								}
							}
						}
					}
				}

				/// <summary>
				/// Clamps into 0..Count-1: with 3 hits, 7 becomes 2 and -4 becomes 0; with no hits
				/// every value ends as -1.
				/// </summary>
				private int SelectedIndex
				{
					get {
						return this.m_selected_index;
					}
					set {
						value = Math.Max(value, 0);
						value = Math.Min(value, this.m_hits.Count - 1);
						this.m_selected_index = value;
					}
				}

				/// <summary>
				/// Null for a missing or empty list and for any index outside it, so callers need
				/// no range checks.
				/// </summary>
				private GH_PopupSearchDialog.GH_Hit SelectedHit
				{
					get {
						GH_PopupSearchDialog.GH_Hit result;
						if (this.m_hits == null) {
							result = null;
						} else if (this.m_hits.Count == 0) {
							result = null;
						} else {
							int selectedIndex = this.SelectedIndex;
							if (selectedIndex < 0) {
								result = null;
							} else if (selectedIndex >= this.m_hits.Count) {
								result = null;
							} else {
								result = this.m_hits[selectedIndex];
							}
						}
						return result;
					}
				}

				/// <summary>
				/// Linear scan returning the first row whose rectangle holds the panel point, or -1
				/// when none does.
				/// </summary>
				private int IndexUnderPixel(Point pt)
				{
					int num = this.m_hits.Count - 1;
					int result;
					for (int i = 0; i <= num; i++) {
						if (this.m_hits[i].region.Contains(pt)) {
							result = i;
							return result;
						}
					}
					result = -1;
					return result;
				}

				private List<GH_PopupSearchDialog.GH_Hit> HitList
				{
					get {
						return this.m_hits;
					}
				}

				/// <summary>
				/// Splits the key on spaces, dropping empty pieces, and passes the words to the
				/// component server. A null or blank key leaves the list empty.
				/// </summary>
				private void PopulateHitList(string key)
				{
					this.m_hits.Clear();
					if (!string.IsNullOrEmpty(key)) {
						string[] separator = new string[]{ " " };
						StringSplitOptions options = StringSplitOptions.RemoveEmptyEntries;
						string[] array = key.Split(separator, options);
						if (array != null && array.Length != 0) {
							IList<IGH_ObjectProxy> list = Instances.ComponentServer.FindObjects(array, 12);
							if (list != null && list.Count != 0) {
								// Rows are laid from the bottom up: with 3 matches the first gets
								// y 52, the second 26 and the third 0.
								int num = (list.Count - 1) * 26;
								foreach (IGH_ObjectProxy current in list) {
									GH_PopupSearchDialog.GH_Hit item = new GH_PopupSearchDialog.GH_Hit(current, new Rectangle(0, num, this.Width, 26));
									this.m_hits.Add(item);
									num -= 26;
								}
								// Assigning the index to itself re-clamps a selection left over
								// from a longer earlier list.
								this.SelectedIndex = this.SelectedIndex;
							}
						}
					}
				}

				/// <summary>
				/// A single row at y 0 for the implied object's proxy; if the server returns no
				/// proxy, the list stays empty.
				/// </summary>
				private void PopulateHitList(Guid id)
				{
					this.m_hits.Clear();
					IGH_ObjectProxy iGH_ObjectProxy = Instances.ComponentServer.EmitObjectProxy(id);
					if (iGH_ObjectProxy != null) {
						GH_PopupSearchDialog.GH_Hit item = new GH_PopupSearchDialog.GH_Hit(iGH_ObjectProxy, new Rectangle(0, 0, this.Width, 26));
						this.m_hits.Add(item);
						this.SelectedIndex = 0;
					}
				}

				private void txtSearch_LostFocus(object sender, EventArgs e)
				{
					// A click on a hit gives the focus to the list first; its MouseDown inserts the hit.
					if (!this.pnlHits.ContainsFocus) {
						this.FadeOut();
					}
				}

				/// <summary>
				/// Index 0 is the bottom row, so Up raises the index and Down lowers it. When the
				/// clamp stops the index moving, the selection wraps: with 4 hits at index 3, Up
				/// wraps to 0, and Down at 0 asks for int.MaxValue, which clamps to 3.
				/// </summary>
				private void txtSearch_KeyDown(object sender, KeyEventArgs e)
				{
					switch (e.KeyCode) {
					case Keys.Up:
						{
							int selectedIndex = this.SelectedIndex;
							this.SelectedIndex++;
							if (this.SelectedIndex == selectedIndex) {
								this.SelectedIndex = 0;
							}
							this.pnlHits.Refresh();
							break;
						}
					case Keys.Down:
						{
							int selectedIndex2 = this.SelectedIndex;
							this.SelectedIndex--;
							if (this.SelectedIndex == selectedIndex2) {
								this.SelectedIndex = int.MaxValue;
							}
							this.pnlHits.Refresh();
							break;
						}
					case Keys.Return:
						// Typing this word in any case and pressing Return throws an exception
						// instead of inserting.
						if (this.txtSearch.Text.Equals("Crash!", StringComparison.OrdinalIgnoreCase)) {
							throw new Exception("This is a debugging crash that was specifically triggered by the user.");
						}
						this.InsertComponent();
						break;
					case Keys.Cancel:
					case Keys.Escape:
						this.FadeOut();
						break;
					// Other keys return before Handled is set, so ordinary typing still reaches
					// the text box.
					default:
						return;
					}
					// Marks navigation and command keys as handled so the text box does not also
					// act on them.
					e.Handled = true;
				}

				/// <summary>
				/// An implied value takes priority over keyword search. Otherwise only the text
				/// before the first '=' is searched, so "Slider=5" searches "Slider"; a leading '='
				/// keeps the whole text.
				/// </summary>
				private void txtSearch_TextChanged(object sender, EventArgs e)
				{
					string text = this.txtSearch.Text;
					text = text.Trim();
					if (string.IsNullOrEmpty(text)) {
						this.SetDefaultMessage();
					} else {
						this.m_cached = this.CreateImpliedObject(text);
						if (this.m_cached != null) {
							// The list then holds just the implied object's own proxy, which
							// InsertComponent matches against m_cached by Guid.
							this.PopulateHitList(this.m_cached.ComponentGuid);
							this.ClearMessage();
						} else {
							if (text.Contains("="))
							{
								int num = text.IndexOf('=');
								if (num > 0)
								{
									text = text.Substring(0, num);
								}
							}
							this.PopulateHitList(text);
							if (this.m_hits.Count == 0) {
								this.SetNoResultsMessage();
							} else {
								this.ClearMessage();
							}
						}
					}
				}

				/// <summary>
				/// Tries to read the text as a value rather than a name, returning the object to
				/// place or null so the caller falls back to keyword search. Any exception also
				/// yields null.
				/// </summary>
				private IGH_DocumentObject CreateImpliedObject(string text)
				{
					if (string.IsNullOrWhiteSpace(text))
					{
						return null;
					}
					try
					{
						IGH_DocumentObject iGH_DocumentObject = null;
						text = text.Trim();
						if (text.Length == 0)
						{
							return null;
						}
						// Starts true and is cleared only by the final else of the prefix chain,
						// so the quote, "//", range and prefix branches skip every later check.
						bool resolved = true;
						string input = null;
						string input2 = null;
						string input3 = null;
						if (text.StartsWith("\"", StringComparison.OrdinalIgnoreCase))
						{
							// Every quote is removed, not only the leading one, so "a"b typed
							// after the opening quote becomes ab.
							text = text.Replace("\"", string.Empty);
							iGH_DocumentObject = new GH_Panel();
						}
						else if (text.StartsWith("//", StringComparison.OrdinalIgnoreCase))
						{
							// A bare "//" leaves the text null, so the panel gets no init code.
							if (text.Length > 2)
							{
								text = text.Substring(2);
							}
							else
							{
								text = null;
							}
							iGH_DocumentObject = new GH_Panel();
						}
						else if (GH_NumberSlider.HarvestRange(text, ref input, ref input2, ref input3))
						{
							iGH_DocumentObject = new GH_NumberSlider();
						}
						else
						{
							// Matches any text with a digit, comma and digit, such as "1,2,3"; if
							// conversion to a point fails, the prefix checks below still run.
							if (Operators.LikeString(text, "*#,#*", Microsoft.VisualBasic.CompareMethod.Binary))
							{
								Param_Point param_Point = new Param_Point();
								Rhino.Geometry.Point3d point3d = default(Rhino.Geometry.Point3d);
								if (GH_Convert.ToPoint3d(text, ref point3d, GH_Conversion.Secondary))
								{
									param_Point.PersistentData.Append(new GH_Point(point3d));
									return param_Point;
								}
							}
							if (text.StartsWith("~", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									// A lone "~" still gets this default text rather than none.
									text = "Scribble";
								}
								iGH_DocumentObject = new GH_Scribble();
							}
							else if (text.StartsWith("+", StringComparison.OrdinalIgnoreCase))
							{
								// Each single-character prefix below follows the same pattern: the
								// remainder becomes init code, and a lone symbol leaves the object
								// without any.
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{A0D62394-A118-422D-ABB3-6AF115C75B25}"));
							}
							else if (text.StartsWith("-", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{2C56AB33-C7CC-4129-886C-D5856B714010}"));
							}
							else if (text.StartsWith("*", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{B8963BB1-AA57-476e-A20E-ED6CF635A49C}"));
							}
							else if (text.StartsWith("/", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{9C85271F-89FA-4e9f-9F4A-D75802120CCC}"));
							}
							else if (text.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{54DB2568-3441-4ae2-BCEF-92C4CC608E11}"));
							}
							else if (text.StartsWith("%", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{431BC610-8AE1-4090-B217-1A9D9C519FE2}"));
							}
							else if (text.StartsWith("&", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{2013E425-8713-42e2-A661-B57E78840337}"));
							}
							else if (text.StartsWith("<", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{AE840986-CADE-4e5a-96B0-570F007D4FC0}"));
							}
							else if (text.StartsWith(">", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{30D58600-1AAB-42db-80A3-F1EA6C4269A0}"));
							}
							else if (text.StartsWith("=", StringComparison.OrdinalIgnoreCase))
							{
								if (text.Length > 1)
								{
									text = text.Substring(1);
								}
								else
								{
									text = null;
								}
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{5DB0FB89-4F22-4f09-A777-FA5E55AED7EC}"));
							}
							else
							{
								resolved = false;
							}
						}
						// Needs a digit followed somewhere by a colon, and is accepted only when
						// every character is in the time set: "12:30 pm" qualifies, "12:30x" does
						// not.
						if (!resolved && Operators.LikeString(text, "*#:*", Microsoft.VisualBasic.CompareMethod.Binary))
						{
							bool allTimeChars = true;
							foreach (char c in text)
							{
								if (!"0123456789:;. apmAPM".Contains(c))
								{
									allTimeChars = false;
									break;
								}
							}
							if (allTimeChars)
							{
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{F8A94819-1E2B-4D67-9100-9E983AC493CC}"));
								resolved = true;
							}
						}
						// A digit followed later by AM or PM in any case, as in "5pm", counts only
						// when StringToTime parses the text.
						if (!resolved && (Operators.LikeString(text.ToUpperInvariant(), "*#*PM*", Microsoft.VisualBasic.CompareMethod.Binary) || Operators.LikeString(text.ToUpperInvariant(), "*#*AM*", Microsoft.VisualBasic.CompareMethod.Binary)))
						{
							DateTime dateTime = default(DateTime);
							if (GH_Convert.StringToTime(text, ref dateTime))
							{
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{F8A94819-1E2B-4D67-9100-9E983AC493CC}"));
								resolved = true;
							}
						}
						// Needs digit, slash, digit and then another slash, as in "3/4/5", with
						// every character a digit, '/', '.', apostrophe or space.
						if (!resolved && Operators.LikeString(text, "*#/#*/*", Microsoft.VisualBasic.CompareMethod.Binary))
						{
							bool allDateChars = true;
							foreach (char c2 in text)
							{
								if (!"0123456789/.' ".Contains(c2))
								{
									allDateChars = false;
									break;
								}
							}
							if (allDateChars)
							{
								iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{AB898D46-B8B3-4ED5-B28F-4F8047920262}"));
								resolved = true;
							}
						}
						if (!resolved)
						{
							// A plain "PI" returns null so it is searched as a keyword.
							if (text.Equals("PI", StringComparison.OrdinalIgnoreCase))
							{
								return null;
							}
							// The bracketed star matches a literal '*', so "2*pi" qualifies;
							// splitting on '*' gives "2" and "pi", and the parsed "2" becomes the
							// init code.
							if (Operators.LikeString(text.ToUpperInvariant(), "*#*[*]*PI*", Microsoft.VisualBasic.CompareMethod.Binary))
							{
								string[] array = text.Split(new char[]{ '*' }, StringSplitOptions.RemoveEmptyEntries);
								if (array.Length == 2)
								{
									double num = 0.0;
									if (GH_Convert.ToDouble_Secondary(array[0].Trim(), ref num))
									{
										iGH_DocumentObject = Instances.ComponentServer.EmitObject(new Guid("{0D2CCFB3-9D41-4759-9452-DA6A522C3EAA}"));
										text = array[0];
										resolved = true;
									}
								}
							}
						}
						if (!resolved)
						{
							// Last resort: any text the expression parser evaluates to a number
							// becomes a slider, with the whole text as init code.
							GH_Variant gH_Variant = GH_Convert.ParseExpression(text, true);
							if (gH_Variant.IsNumeric)
							{
								iGH_DocumentObject = new GH_NumberSlider();
							}
						}
						// Init code goes only to objects implementing IGH_InitCodeAware, and only
						// when text remains after prefix stripping.
						if (iGH_DocumentObject != null && !string.IsNullOrEmpty(text))
						{
							IGH_InitCodeAware iGH_InitCodeAware = iGH_DocumentObject as IGH_InitCodeAware;
							if (iGH_InitCodeAware != null)
							{
								iGH_InitCodeAware.SetInitCode(text);
							}
						}
						return iGH_DocumentObject;
					}
					catch (Exception)
					{
						return null;
					}
				}

				public void SetDefaultMessage()
				{
					this.SetMessage("Enter a search keyword…");
				}

				public void SetNoResultsMessage()
				{
					this.SetMessage("No search results…");
				}

				public void ClearMessage()
				{
					this.SetMessage(null);
				}

				/// <summary>
				/// Blank text clears the message and sizes the panel at 26 pixels per hit, so 4
				/// hits give 104. Otherwise the panel is the measured text height plus 25.
				/// Re-layout then keeps the text box on BasePoint.
				/// </summary>
				public void SetMessage(string msg)
				{
					if (string.IsNullOrWhiteSpace(msg)) {
						this.m_message = null;
						this.pnlHits.Height = this.m_hits.Count * 26;
					} else {
						this.m_message = msg;
						SizeF size = GH_FontServer.MeasureString(msg, this.Font, this.Width - 5);
						this.pnlHits.Height = Convert.ToInt32(size.Height + 25f);
					}
					this.LayoutPopupDialog();
					this.pnlHits.Refresh();
				}

				private void pnlHits_Paint(object sender, PaintEventArgs e)
				{
					e.Graphics.Clear(this.BackColor);
					if (string.IsNullOrEmpty(this.m_message)) {
						this.PaintHits(e.Graphics);
					} else {
						this.PaintMessage(e.Graphics);
					}
					// The rectangle's bottom edge at Height+2 lies outside the panel, so only the
					// top and side lines show.
					e.Graphics.DrawRectangle(Pens.Black, 0, 0, this.pnlHits.Width - 1, this.pnlHits.Height + 2);
				}

				/// <summary>
				/// Draws the message centred, in italic, inside the panel bounds inset by 2 pixels
				/// on each side.
				/// </summary>
				private void PaintMessage(Graphics g)
				{
					SolidBrush solidBrush = new SolidBrush(Color.FromArgb(100, this.ForeColor));
					Font font = GH_FontServer.NewFont(this.Font, FontStyle.Italic);
					StringFormat stringFormat = new StringFormat();
					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Center;
					Rectangle bounds = this.pnlHits.Bounds;
					bounds.Inflate(-2, -2);
					g.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
					g.DrawString(this.m_message, font, Brushes.Black, bounds, stringFormat);
					solidBrush.Dispose();
					font.Dispose();
					stringFormat.Dispose();
				}

				/// <summary>
				/// Two passes: first the selected row's background is dented, then every row's icon
				/// and name are drawn over it.
				/// </summary>
				private void PaintHits(Graphics g)
				{
					g.Clear(this.BackColor);
					g.SmoothingMode = SmoothingMode.None;
					int num = this.m_hits.Count - 1;
					for (int i = 0; i <= num; i++) {
						if (i == this.SelectedIndex) {
							Rectangle region = this.m_hits[i].region;
							// The dent starts one row-width to the left and is twice as wide, so
							// for a 200-pixel row it spans x -200 to 200 and only its right half
							// falls inside the panel.
							region.X -= region.Width;
							region.Width *= 2;
							GH_GraphicsUtil.DentHorizontal(g, region);
						}
					}
					g.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
					SolidBrush solidBrush = new SolidBrush(Color.FromArgb(150, this.ForeColor));
					SolidBrush solidBrush2 = new SolidBrush(this.ForeColor);
					int num2 = this.m_hits.Count - 1;
					for (int j = 0; j <= num2; j++) {
						// The icon is 24 by 24 pixels, set 5 pixels in and 1 down within the
						// 26-pixel row; the name starts 35 pixels in.
						Rectangle rectangle = new Rectangle(this.m_hits[j].region.X + 5, this.m_hits[j].region.Y + 1, 24, 24);
						if (this.m_hits[j].proxy.Icon != null) {
							g.DrawImage(this.m_hits[j].proxy.Icon, rectangle);
						}
						GH_GraphicsUtil.RenderObjectOverlay(g, this.m_hits[j].proxy, rectangle);
						Rectangle region2 = this.m_hits[j].region;
						region2.X += 35;
						region2.Width -= 35;
						// The selected name uses the full foreground colour and the others use
						// alpha 150, so the selection stands out.
						if (j == this.SelectedIndex) {
							g.DrawString(this.m_hits[j].proxy.Desc.Name, this.Font, solidBrush2, region2, GH_TextRenderingConstants.NearCenter);
						} else {
							g.DrawString(this.m_hits[j].proxy.Desc.Name, this.Font, solidBrush, region2, GH_TextRenderingConstants.NearCenter);
						}
					}
					solidBrush2.Dispose();
					solidBrush.Dispose();
				}

				[System.Diagnostics.DebuggerNonUserCode]
				protected override void Dispose(bool disposing)
				{
					try {
						// Only the designer container is disposed here; the controls are released
						// by base.Dispose.
						if (disposing && this.components != null) {
							this.components.Dispose();
						}
					} finally {
						base.Dispose(disposing);
					}
				}

				[System.Diagnostics.DebuggerStepThrough]
				private void InitializeComponent()
				{
					this.components = new System.ComponentModel.Container();
					this.txtSearch = new TextBox();
					this.pnlHits = new GH_DoubleBufferedPanel();
					this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
					this.SuspendLayout();
					this.txtSearch.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
					this.txtSearch.BorderStyle = BorderStyle.FixedSingle;
					this.txtSearch.Dock = DockStyle.Bottom;
					this.txtSearch.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.txtSearch.Location = new Point(0, 165);
					this.txtSearch.Name = "txtSearch";
					this.txtSearch.Size = new Size(200, 22);
					this.txtSearch.TabIndex = 0;
					this.txtSearch.TextAlign = HorizontalAlignment.Center;
					this.txtSearch.WordWrap = false;
					this.txtSearch.LostFocus += new EventHandler(this.txtSearch_LostFocus);
					this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
					this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);
					this.pnlHits.Dock = DockStyle.Bottom;
					this.pnlHits.Location = new Point(0, 66);
					this.pnlHits.Name = "pnlHits";
					this.pnlHits.Size = new Size(200, 99);
					this.pnlHits.TabIndex = 1;
					this.pnlHits.MouseDown += new MouseEventHandler(this.pnlHits_MouseDown);
					this.pnlHits.MouseLeave += new EventHandler(this.pnlHits_MouseLeave);
					this.pnlHits.MouseMove += new MouseEventHandler(this.pnlHits_MouseMove);
					this.pnlHits.Paint += new PaintEventHandler(this.pnlHits_Paint);
					this.ToolTip.AutoPopDelay = 32000;
					this.ToolTip.InitialDelay = 500;
					this.ToolTip.ReshowDelay = 100;
					this.AutoScaleDimensions = new SizeF(6f, 13f);
					this.AutoScaleMode = AutoScaleMode.Font;
					this.ClientSize = new Size(200, 187);
					this.ControlBox = false;
					this.Controls.Add(this.pnlHits);
					this.Controls.Add(this.txtSearch);
					this.FormBorderStyle = FormBorderStyle.None;
					this.KeyPreview = true;
					this.MaximizeBox = false;
					this.MinimizeBox = false;
					this.Name = "GH_PopupSearchDialog";
					this.ShowIcon = false;
					this.ShowInTaskbar = false;
					this.SizeGripStyle = SizeGripStyle.Hide;
					this.StartPosition = FormStartPosition.Manual;
					this.Text = "GH_PopupSearchDialog";
					this.ResumeLayout(false);
					this.PerformLayout();
				}

			}
	}
