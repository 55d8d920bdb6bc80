/*
 * Keeps culture values (GH_Culture, which wraps CultureInfo) as a Grasshopper persistent parameter
 * and gives its context menu several ways to set one culture: type a name, pick the Invariant or
 * Default shortcut, or browse two nested pickers that group cultures by language family and by
 * geography. The shortcut and picker handlers share one write pattern. They return early when the
 * single stored culture already matches, record a persistent-data event, clear PersistentData,
 * append one new GH_Culture and expire the solution. Typed text clears and appends without the
 * early return or the event. A shared flag, set by MouseDown on picker leaves and read by the
 * dropdown Closing handler, keeps menus open after a right-button press.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    ///   Represents a class that handles a collection of culture types.
    /// </summary>
    public class Param_Culture : GH_PersistentParam<GH_Culture>
    {
        /// <summary>
        /// Shared between CultureMouseDown, which writes it on every press over a picker leaf, and
        /// CultureClosing, which reads it. It is true only after a right-button press, and then a
        /// close caused by clicking an item is cancelled so the menu stays open. Both picker
        /// builders reset it to false before building, so a value left over from an earlier menu
        /// session cannot keep a freshly opened menu from closing.
        /// </summary>
        bool m_preventMenuClose;

        /// <summary>
        /// Passes name and nickname "Culture", the description, and the "Params" / "Primitive"
        /// placement to the base. The PersistentData, PersistentDataCount and SourceCount members
        /// used throughout this class come from GH_PersistentParam&lt;GH_Culture&gt;.
        /// </summary>
        public Param_Culture()
          : base(new GH_InstanceDescription("Culture", "Culture", "Contains a collection of culture specifiers", "Params", "Primitive"))
        {
        }

        #region Custom UI Methods

        /// <summary>
        /// Returns a new, empty GH_Culture on every call. No instance is cached or shared, so
        /// callers may change what they receive without affecting other values.
        /// </summary>
        protected override GH_Culture InstantiateT()
        {
            return new GH_Culture();
        }

        /// <summary>
        /// Only a raw CultureInfo is wrapped here. Any other object gets null, including strings,
        /// already-wrapped GH_Culture values and null itself, because the is-test fails for null.
        /// Those cases are left to whatever conversion the base applies after this method declines.
        /// </summary>
        protected override GH_Culture PreferredCast(object data)
        {
            if (data is CultureInfo) { return new GH_Culture((CultureInfo)data); }
            return null;
        }

        /// <summary>
        /// No interactive prompt is offered for a single value. The method returns cancel at once
        /// and never assigns value. Single values are set through the text box and the picker menus
        /// built below instead.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Culture value)
        {
            return GH_GetterResult.cancel;
        }
        /// <summary>
        /// Likewise for lists: cancel is returned without touching value. Multi-value editing goes
        /// through Menu_CustomMultiValueItem, which hands off to the multiline text editor.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Culture> value)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Besides naming the type, this string forms the caption "Set Culture" in
        /// Menu_CustomSingleValueItem ("Set {0}" with "Culture"). That is the caption every
        /// Menu_MoveItem call in this class passes, so changing TypeName changes the text those
        /// calls look for.
        /// </summary>
        public override string TypeName { get { return "Culture"; } }

        /// <summary>
        /// Calls the base first, then adds two one-click shortcuts and the two picker submenus.
        /// Each added entry is handed to Menu_MoveItem with the "Set Culture" caption. The picker
        /// builders also hook mouse and closing handlers, so they must run after the entries they
        /// walk have been appended to menu.
        /// </summary>
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            // The fourth argument makes each shortcut enabled only when SourceCount is zero, i.e.
            // while no wires feed the parameter. With one or more sources, both items are shown
            // disabled.
            ToolStripMenuItem invariant = Menu_AppendItem(menu, "Set Invariant Culture", Menu_SetInvariantCulture, SourceCount == 0);
            Menu_MoveItem(invariant, false, "Set Culture");
            ToolStripMenuItem current = Menu_AppendItem(menu, "Set Default Culture", Menu_SetDefaultCulture, SourceCount == 0);
            Menu_MoveItem(current, false, "Set Culture");
            invariant.ToolTipText = "The Invariant Culture is based on English but has no specific location.";
            current.ToolTipText = "The Default Culture of Rhino and Grasshopper is US-English.";
            // The language picker is built before the geographic one. Each builder resets
            // m_preventMenuClose, hooks MouseDown on the leaves of the tree it just made, and
            // subscribes CultureClosing on the root menu's dropdowns.
            Menu_AddLanguageFamilyPicker(menu);
            Menu_AddGeographicalPicker(menu);
        }

        /// <summary>
        /// Stores CultureInfo.InvariantCulture as the only persistent value. If exactly one culture
        /// is stored and its LCID already equals the invariant one, nothing happens: no event is
        /// recorded and the solution is not expired. With zero stored values, or two or more, the
        /// check is skipped and the list is replaced by a single invariant entry. For example,
        /// three stored cultures become one.
        /// </summary>
        void Menu_SetInvariantCulture(object sender, EventArgs e)
        {
            if (PersistentDataCount == 1)
            {
                GH_Culture i = PersistentData.FirstItem(false);
                // A stored item whose Value is null counts as not matching, so execution falls
                // through and the item is replaced. The item itself is dereferenced without a null
                // test here, unlike CultureClicked.
                if ((i.Value != null) && (i.Value.LCID == CultureInfo.InvariantCulture.LCID)) { return; }
            }
            // The event is recorded before PersistentData is cleared. The default shortcut and
            // CultureClicked use the same order.
            RecordPersistentDataEvent("Set Invariant Culture");
            PersistentData.Clear();
            PersistentData.Append(new GH_Culture(CultureInfo.InvariantCulture));
            // Passing true asks for a recompute, so downstream objects see the new culture right
            // after the menu action.
            ExpireSolution(true);
        }

        /// <summary>
        /// Same flow as the invariant shortcut, but the target identifier is 1033, the same number
        /// the "USA" leaf in the language picker and the "American" leaf in the geographic picker
        /// carry. After this shortcut runs, choosing either of those leaves returns early in
        /// CultureClicked, because the single stored LCID already matches.
        /// </summary>
        void Menu_SetDefaultCulture(object sender, EventArgs e)
        {
            // Built before the comparison so one instance supplies both the LCID tested below and
            // the value appended afterwards.
            CultureInfo ci = new CultureInfo(1033);

            if (PersistentDataCount == 1)
            {
                GH_Culture i = PersistentData.FirstItem(false);
                if ((i.Value != null) && (i.Value.LCID == ci.LCID)) { return; }
            }
            RecordPersistentDataEvent("Set Default Culture");
            PersistentData.Clear();
            PersistentData.Append(new GH_Culture(ci));
            ExpireSolution(true);
        }

        /// <summary>
        /// The two flags are combined with bitwise OR, so both the secondary and the dropdown
        /// exposure apply to this object at once.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
        }
        protected override Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Culture_24x24; }
        }
        /// <summary>
        /// A new Guid struct is built on each call, but always from the same literal. Every call
        /// therefore yields an equal value, and the object's type identity does not vary.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{7FA15783-70DA-485C-98C0-A099E6988C3E}"); }
        }

        /// <summary>
        /// Builds the "Set Culture" entry holding an editable text box. The box is prefilled with
        /// the string form of the stored culture only when exactly one value is stored. With zero
        /// or several it starts empty. Typing is checked on each change by
        /// MenuSingleCultureValueTextChanged and committed on Return by
        /// MenuSingleCultureValueKeyDown.
        /// </summary>
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            string title = string.Empty;
            if (PersistentDataCount == 1)
            {
                // FirstItem(false) is read only when the count is exactly one, so this is that
                // sole value. The null test below keeps title empty if the slot holds no item.
                GH_Culture f = PersistentData.FirstItem(false);
                if (f != null) { title = f.ToString(); }
            }
            ToolStripMenuItem item = new ToolStripMenuItem(string.Format("Set {0}", TypeName));
            ToolStripTextBox box = Menu_AppendTextItem(item.DropDown, title, MenuSingleCultureValueKeyDown, MenuSingleCultureValueTextChanged, true, 200, true);
            return item;
        }
        /// <summary>
        /// Gives colour feedback only and never changes stored data. An empty box counts as
        /// acceptable and shows the normal window text colour. Otherwise the text is run through
        /// GH_Convert.ToCulture at the Secondary conversion level. Success keeps WindowText and
        /// failure turns the text red, so the user can see before pressing Return whether the entry
        /// will be stored.
        /// </summary>
        void MenuSingleCultureValueTextChanged(GH_MenuTextBox sender, string text)
        {
            if (text.Length == 0)
            {
                sender.TextBoxItem.ForeColor = SystemColors.WindowText;
                return;
            }
            // ci only receives the conversion output. Its starting value and whatever ToCulture
            // writes into it are never read here, because only the returned success flag decides
            // the colour.
            CultureInfo ci = new CultureInfo(1033);
            if (GH_Convert.ToCulture(text, ref ci, GH_Conversion.Secondary))
            { sender.TextBoxItem.ForeColor = SystemColors.WindowText; }
            else
            { sender.TextBoxItem.ForeColor = Color.Red; }
        }
        /// <summary>
        /// Return commits the typed text and Escape closes the whole menu structure. Every other
        /// key falls through the switch untouched, so ordinary typing reaches the text box
        /// normally.
        /// </summary>
        void MenuSingleCultureValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    string text = sender.Text;
                    // Marks the Return key handled so it is not processed further after this
                    // commit.
                    e.Handled = true;
                    // The stored values are cleared before parsing. If the text cannot be
                    // converted, the parameter is left with no persistent values rather than the
                    // old one. Unlike the shortcuts and CultureClicked, this path neither returns
                    // early on an unchanged culture nor records a persistent-data event.
                    PersistentData.Clear();
                    CultureInfo ci = null;
                    // The same ToCulture call and conversion level as the TextChanged check, so
                    // text that showed in the normal colour while typing is the text accepted
                    // here. Starting ci at null means only a successful conversion supplies a
                    // value.
                    if (GH_Convert.ToCulture(text, ref ci, GH_Conversion.Secondary))
                    {
                        GH_Culture color = new GH_Culture(ci);
                        PersistentData.Append(color);
                        // Replaces what was typed with GH_Culture.ToString() of the parsed value.
                        // The box then shows the same form Menu_CustomSingleValueItem uses to
                        // prefill it the next time the menu opens.
                        sender.Text = color.ToString();
                    }
                    // Raised whether or not parsing succeeded, since PersistentData was cleared in
                    // both cases and has therefore changed.
                    OnObjectChanged(GH_ObjectEventType.PersistentData);
                    // The comparisons are exact. Only Shift alone or Control alone closes the
                    // menu. Plain Return leaves it open for further edits, and Shift and Control
                    // held together match neither test.
                    if ((Control.ModifierKeys == Keys.Shift) || (Control.ModifierKeys == Keys.Control)) { sender.CloseEntireMenuStructure(); }
                    // Expiry runs after the optional menu close, asking for a recompute with the
                    // new value, or with no value if conversion failed.
                    ExpireSolution(true);
                    break;
                case Keys.Escape:
                    sender.CloseEntireMenuStructure();
                    break;
            }
        }

        /// <summary>
        /// Multi-value editing has no culture-specific UI. It is delegated entirely to the
        /// inherited multiline text editing item.
        /// </summary>
        protected override ToolStripMenuItem Menu_CustomMultiValueItem()
        {
            return Menu_CreateMultilineTextEditItem();
        }

        /// <summary>
        /// Builds the "By Linguistic Family" submenu. Its family entries come in three blocks split
        /// by separators, and each family dropdown is filled with culture leaves, some behind a
        /// nested group such as "French Group", "Spanish Group", "English Group" or "Arabic Group".
        /// Every leaf calls CultureClicked. After filling, MouseDown is hooked on every leaf under
        /// this submenu and Closing on every non-empty dropdown under the root menu.
        /// </summary>
        void Menu_AddLanguageFamilyPicker(ToolStripDropDown menu)
        {
            // Cleared at the start of every build so a right-button press from an earlier menu
            // session cannot cancel a close in this one.
            m_preventMenuClose = false;
            ToolStripMenuItem sLanguage = Menu_AppendItem(menu, "By Linguistic Family");
            Menu_MoveItem(sLanguage, false, "Set Culture");
            // Family entries get no click handler; they only hold leaves. Each family below
            // receives at least one leaf. This matters: AddMenuItemHandlers treats any entry with
            // an empty dropdown as a leaf, and an empty family would get the MouseDown hook
            // instead of being walked.
            ToolStripMenuItem sGermanic = Menu_AppendItem(sLanguage.DropDown, "Germanic");
            ToolStripMenuItem sRomance = Menu_AppendItem(sLanguage.DropDown, "Romance");
            ToolStripMenuItem sSlavic = Menu_AppendItem(sLanguage.DropDown, "Slavic");
            ToolStripMenuItem sIndoAryan = Menu_AppendItem(sLanguage.DropDown, "Indo-Aryan");
            ToolStripMenuItem sC_Indic = Menu_AppendItem(sLanguage.DropDown, "Central Indic");
            ToolStripMenuItem sIranian = Menu_AppendItem(sLanguage.DropDown, "Iranian");
            ToolStripMenuItem sArmenian = Menu_AppendItem(sLanguage.DropDown, "Armenian");
            ToolStripMenuItem sCeltic = Menu_AppendItem(sLanguage.DropDown, "Celtic");
            ToolStripMenuItem sAlbanian = Menu_AppendItem(sLanguage.DropDown, "Albanian");
            ToolStripMenuItem sHellenic = Menu_AppendItem(sLanguage.DropDown, "Hellenic");
            ToolStripMenuItem sBaltic = Menu_AppendItem(sLanguage.DropDown, "Baltic");
            // Separators are not ToolStripMenuItem instances, so the as-casts in
            // AddMenuItemHandlers and AddMenuCloseHandlers skip them without any special case.
            Menu_AppendSeparator(sLanguage.DropDown);
            ToolStripMenuItem sSemitic = Menu_AppendItem(sLanguage.DropDown, "Semitic");
            ToolStripMenuItem sFennoUgric = Menu_AppendItem(sLanguage.DropDown, "Fenno-Ugric");
            ToolStripMenuItem sTurkic = Menu_AppendItem(sLanguage.DropDown, "Turkic");
            ToolStripMenuItem sSinoTibetan = Menu_AppendItem(sLanguage.DropDown, "Sino-Tibetan");
            ToolStripMenuItem sJaponic = Menu_AppendItem(sLanguage.DropDown, "Japonic");
            ToolStripMenuItem sKoreanic = Menu_AppendItem(sLanguage.DropDown, "Koreanic");
            ToolStripMenuItem sMaUz = Menu_AppendItem(sLanguage.DropDown, "Malayo-Polynesian");
            ToolStripMenuItem sDravidian = Menu_AppendItem(sLanguage.DropDown, "Dravidian");
            ToolStripMenuItem sNiger = Menu_AppendItem(sLanguage.DropDown, "Niger-Congo");
            Menu_AppendSeparator(sLanguage.DropDown);
            ToolStripMenuItem sBasque = Menu_AppendItem(sLanguage.DropDown, "Basque");
            ToolStripMenuItem sAfroAsiatic = Menu_AppendItem(sLanguage.DropDown, "Afro-Asiatic");
            ToolStripMenuItem sKartvelian = Menu_AppendItem(sLanguage.DropDown, "Kartvelian");
            ToolStripMenuItem sMongolic = Menu_AppendItem(sLanguage.DropDown, "Mongolic");
            ToolStripMenuItem sKadai = Menu_AppendItem(sLanguage.DropDown, "Tai-Kadai");
            ToolStripMenuItem sViet = Menu_AppendItem(sLanguage.DropDown, "Vietic");
            ToolStripMenuItem sMon = Menu_AppendItem(sLanguage.DropDown, "Khmer");
            ToolStripMenuItem sAlaska = Menu_AppendItem(sLanguage.DropDown, "Eskimo-Aleut");
            ToolStripMenuItem sIroquois = Menu_AppendItem(sLanguage.DropDown, "Iroquoian");
            ToolStripMenuItem sMaya = Menu_AppendItem(sLanguage.DropDown, "Mayan");
            ToolStripMenuItem sQuechua = Menu_AppendItem(sLanguage.DropDown, "Quechua");
            ToolStripMenuItem sMapudungun = Menu_AppendItem(sLanguage.DropDown, "Arauconian");

            // Each leaf passes a caption, the CultureClicked handler, a flag image and a trailing
            // integer, which is the culture identifier CultureClicked reads back from the item's
            // Tag. Clicking "Bengali" reaches CultureClicked with 2117, which is handed to new
            // CultureInfo(2117).
            Menu_AppendItem(sIndoAryan.DropDown, "Bengali", CultureClicked, Resources.Res_CultureFlags.Bangladesh_20x20, 2117);
            Menu_AppendItem(sIndoAryan.DropDown, "Divehi", CultureClicked, Resources.Res_CultureFlags.Maldives_20x20, 1125);
            Menu_AppendItem(sIndoAryan.DropDown, "Konkani", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1111);
            Menu_AppendItem(sIndoAryan.DropDown, "Marathi", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1102);
            Menu_AppendItem(sIndoAryan.DropDown, "Oriya", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1096);
            Menu_AppendItem(sIndoAryan.DropDown, "Sanskrit", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1103);
            Menu_AppendItem(sIndoAryan.DropDown, "Sinhala", CultureClicked, Resources.Res_CultureFlags.SriLanka_20x20, 1115);

            // Leaves may share a flag image, as several entries here and in later families reuse
            // the same one. The picked culture depends only on the trailing identifier, never on
            // the image.
            Menu_AppendItem(sC_Indic.DropDown, "Urdu", CultureClicked, Resources.Res_CultureFlags.Pakistan_20x20, 1056);
            Menu_AppendItem(sC_Indic.DropDown, "Hindi", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1081);
            Menu_AppendItem(sC_Indic.DropDown, "Punjabi", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1094);
            Menu_AppendItem(sC_Indic.DropDown, "Gujarati", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1095);
            Menu_AppendItem(sC_Indic.DropDown, "Nepali", CultureClicked, Resources.Res_CultureFlags.Nepal_20x20, 1121);

            Menu_AppendItem(sIranian.DropDown, "Tajik", CultureClicked, Resources.Res_CultureFlags.Tajikistan_20x20, 1064);
            Menu_AppendItem(sIranian.DropDown, "Persian", CultureClicked, Resources.Res_CultureFlags.Iran_20x20, 1065);
            Menu_AppendItem(sIranian.DropDown, "Pashto", CultureClicked, Resources.Res_CultureFlags.Afganistan_20x20, 1123);
            Menu_AppendItem(sIranian.DropDown, "Dari", CultureClicked, Resources.Res_CultureFlags.Afganistan_20x20, 1164);

            Menu_AppendItem(sCeltic.DropDown, "Breton", CultureClicked, Resources.Res_CultureFlags.Breton_20x20, 1150);
            Menu_AppendItem(sCeltic.DropDown, "Gaelic", CultureClicked, Resources.Res_CultureFlags.IrishGaelic_20x20, 2108);
            Menu_AppendItem(sCeltic.DropDown, "Welsh", CultureClicked, Resources.Res_CultureFlags.Welsh_20x20, 1106);

            // "French" sits directly in the Romance dropdown with identifier 1036, while its
            // regional variants live one level deeper under "French Group". AddMenuItemHandlers
            // recurses into that group because its dropdown is non-empty, so those leaves get the
            // MouseDown hook too.
            Menu_AppendItem(sRomance.DropDown, "French", CultureClicked, Resources.Res_CultureFlags.France_20x20, 1036);
            // Group entries such as this one carry no handler or identifier. Clicking the caption
            // itself does nothing beyond the default submenu behaviour.
            ToolStripMenuItem sRomFr = Menu_AppendItem(sRomance.DropDown, "French Group");
            Menu_AppendItem(sRomFr.DropDown, "Belges", CultureClicked, Resources.Res_CultureFlags.Belgium_20x20, 2060);
            Menu_AppendItem(sRomFr.DropDown, "Luxembourgeois", CultureClicked, Resources.Res_CultureFlags.Luxembourg_20x20, 5132);
            Menu_AppendItem(sRomFr.DropDown, "Canadiens", CultureClicked, Resources.Res_CultureFlags.Canada_20x20, 3084);
            Menu_AppendItem(sRomFr.DropDown, "Monaco", CultureClicked, Resources.Res_CultureFlags.Monaco_20x20, 6156);
            Menu_AppendItem(sRomFr.DropDown, "Suisses", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 4108);
            Menu_AppendSeparator(sRomance.DropDown);
            // Like French, the base "Spanish" leaf (3082) comes before a "Spanish Group" submenu.
            // Its regional leaves each carry their own identifier, for instance 11274 for
            // "Argentinian" and 2058 for "Mexican", and each is stored as that exact CultureInfo.
            Menu_AppendItem(sRomance.DropDown, "Spanish", CultureClicked, Resources.Res_CultureFlags.Spain_20x20, 3082);
            ToolStripMenuItem sRomSp = Menu_AppendItem(sRomance.DropDown, "Spanish Group");
            Menu_AppendItem(sRomSp.DropDown, "Argentinian", CultureClicked, Resources.Res_CultureFlags.Argentina_20x20, 11274);
            Menu_AppendItem(sRomSp.DropDown, "Bolivian", CultureClicked, Resources.Res_CultureFlags.Bolivia_20x20, 16394);
            Menu_AppendItem(sRomSp.DropDown, "Chilean", CultureClicked, Resources.Res_CultureFlags.Chile_20x20, 13322);
            Menu_AppendItem(sRomSp.DropDown, "Colombian", CultureClicked, Resources.Res_CultureFlags.Colombia_20x20, 9226);
            Menu_AppendItem(sRomSp.DropDown, "Equadorian", CultureClicked, Resources.Res_CultureFlags.Ecuador_20x20, 12298);
            Menu_AppendItem(sRomSp.DropDown, "Paraguayan", CultureClicked, Resources.Res_CultureFlags.Paraguay_20x20, 15370);
            Menu_AppendItem(sRomSp.DropDown, "Peruvian", CultureClicked, Resources.Res_CultureFlags.Peru_20x20, 10250);
            Menu_AppendItem(sRomSp.DropDown, "Uruguayan", CultureClicked, Resources.Res_CultureFlags.Uruguay_20x20, 14346);
            Menu_AppendItem(sRomSp.DropDown, "Venezuelan", CultureClicked, Resources.Res_CultureFlags.Venezuela_20x20, 8202);
            Menu_AppendItem(sRomSp.DropDown, "Mexican", CultureClicked, Resources.Res_CultureFlags.Mexico_20x20, 2058);
            Menu_AppendItem(sRomSp.DropDown, "Nicaraguan", CultureClicked, Resources.Res_CultureFlags.Nicaragua_20x20, 19466);
            Menu_AppendItem(sRomSp.DropDown, "Panamanian", CultureClicked, Resources.Res_CultureFlags.Panama_20x20, 6154);
            Menu_AppendItem(sRomSp.DropDown, "Puerto Rican", CultureClicked, Resources.Res_CultureFlags.PuertoRico_20x20, 20490);
            Menu_AppendItem(sRomSp.DropDown, "Salvadoran", CultureClicked, Resources.Res_CultureFlags.ElSalvador_20x20, 17418);
            Menu_AppendItem(sRomSp.DropDown, "Costa Rican", CultureClicked, Resources.Res_CultureFlags.costaRica_20x20, 5130);
            Menu_AppendItem(sRomSp.DropDown, "Dominican", CultureClicked, Resources.Res_CultureFlags.DominicanRepublic_20x20, 7178);
            Menu_AppendItem(sRomSp.DropDown, "Guatemalan", CultureClicked, Resources.Res_CultureFlags.Guatemala_20x20, 4106);
            Menu_AppendItem(sRomSp.DropDown, "Honduran", CultureClicked, Resources.Res_CultureFlags.Honduras_20x20, 18442);
            Menu_AppendSeparator(sRomance.DropDown);
            // Leaves after the second separator sit directly in the Romance dropdown, so that
            // dropdown mixes leaves with the two group containers. Each entry is classed by
            // whether its own dropdown has items.
            Menu_AppendItem(sRomance.DropDown, "Portuguese", CultureClicked, Resources.Res_CultureFlags.Portugal_20x20, 2070);
            Menu_AppendItem(sRomance.DropDown, "Brazilian", CultureClicked, Resources.Res_CultureFlags.Brazil_20x20, 1046);
            Menu_AppendItem(sRomance.DropDown, "Italian", CultureClicked, Resources.Res_CultureFlags.Italy_20x20, 1040);
            Menu_AppendItem(sRomance.DropDown, "Svizzera", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 2064);
            Menu_AppendItem(sRomance.DropDown, "Catalan", CultureClicked, Resources.Res_CultureFlags.Catalonia_20x20, 1027);
            Menu_AppendItem(sRomance.DropDown, "Romansh", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 1047);
            Menu_AppendItem(sRomance.DropDown, "Romanian", CultureClicked, Resources.Res_CultureFlags.Romania_20x20, 1048);
            Menu_AppendItem(sRomance.DropDown, "Galician", CultureClicked, Resources.Res_CultureFlags.Galicean_20x20, 1110);
            Menu_AppendItem(sRomance.DropDown, "Occitan", CultureClicked, Resources.Res_CultureFlags.France_20x20, 1154);
            Menu_AppendItem(sRomance.DropDown, "Corsican", CultureClicked, Resources.Res_CultureFlags.Corsica_20x20, 1155);

            Menu_AppendItem(sArmenian.DropDown, "Armenian", CultureClicked, Resources.Res_CultureFlags.Armenia_20x20, 1067);

            // The top-level "English" leaf carries 2057, while "USA" inside the group carries
            // 1033, the identifier the Default shortcut also uses.
            Menu_AppendItem(sGermanic.DropDown, "English", CultureClicked, Resources.Res_CultureFlags.UK_20x20, 2057);
            ToolStripMenuItem GrGermanicEnglish = Menu_AppendItem(sGermanic.DropDown, "English Group");
            Menu_AppendItem(GrGermanicEnglish.DropDown, "USA", CultureClicked, Resources.Res_CultureFlags.USA_20x20, 1033);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Irish", CultureClicked, Resources.Res_CultureFlags.Ireland_20x20, 6153);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Australian", CultureClicked, Resources.Res_CultureFlags.Australia_20x20, 3081);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "New Zealand", CultureClicked, Resources.Res_CultureFlags.NewZealand_20x20, 5129);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Canadian", CultureClicked, Resources.Res_CultureFlags.Canada_20x20, 4105);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Singapore", CultureClicked, Resources.Res_CultureFlags.Singapore_20x20, 18441);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Belize", CultureClicked, Resources.Res_CultureFlags.Belize_20x20, 10249);
            // A null image gives a text-only leaf. The leaf still carries its identifier and
            // behaves like every other entry when clicked.
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Caribbean", CultureClicked, null, 9225);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Jamaican", CultureClicked, Resources.Res_CultureFlags.Jamaica_20x20, 8201);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Tobago", CultureClicked, Resources.Res_CultureFlags.Trinidad_20x20, 11273);
            Menu_AppendItem(GrGermanicEnglish.DropDown, "Zimbabwean", CultureClicked, Resources.Res_CultureFlags.Zimbabwe_20x20, 12297);
            Menu_AppendSeparator(sGermanic.DropDown);
            Menu_AppendItem(sGermanic.DropDown, "Norwegian", CultureClicked, Resources.Res_CultureFlags.Norway_20x20, 1044);
            Menu_AppendItem(sGermanic.DropDown, "Nynorsk", CultureClicked, Resources.Res_CultureFlags.Norway_20x20, 2068);
            Menu_AppendItem(sGermanic.DropDown, "Danish", CultureClicked, Resources.Res_CultureFlags.Denmark_20x20, 1030);
            Menu_AppendItem(sGermanic.DropDown, "Swedish", CultureClicked, Resources.Res_CultureFlags.Sweden_20x20, 1053);
            Menu_AppendItem(sGermanic.DropDown, "Icelandic", CultureClicked, Resources.Res_CultureFlags.Iceland_20x20, 1039);
            Menu_AppendItem(sGermanic.DropDown, "Faroese", CultureClicked, Resources.Res_CultureFlags.FaroeIslands_20x20, 1080);
            Menu_AppendItem(sGermanic.DropDown, "Finsk", CultureClicked, Resources.Res_CultureFlags.Finsk_20x20, 2077);
            Menu_AppendSeparator(sGermanic.DropDown);
            Menu_AppendItem(sGermanic.DropDown, "German", CultureClicked, Resources.Res_CultureFlags.Germany_20x20, 1031);
            Menu_AppendItem(sGermanic.DropDown, "Austrian", CultureClicked, Resources.Res_CultureFlags.Austria_20x20, 3079);
            Menu_AppendItem(sGermanic.DropDown, "Swiss", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 2055);
            // "Luxemburger" (4103) and "Luxembourgish" (1134) carry different identifiers, so they
            // store different CultureInfo values despite their similar captions.
            Menu_AppendItem(sGermanic.DropDown, "Luxemburger", CultureClicked, Resources.Res_CultureFlags.Luxembourg_20x20, 4103);
            Menu_AppendItem(sGermanic.DropDown, "Luxembourgish", CultureClicked, Resources.Res_CultureFlags.Luxembourg_20x20, 1134);
            Menu_AppendItem(sGermanic.DropDown, "Liechtensteiner", CultureClicked, Resources.Res_CultureFlags.Lichtenstein_20x20, 5127);
            Menu_AppendItem(sGermanic.DropDown, "Alsatian", CultureClicked, Resources.Res_CultureFlags.Alsace_20x20, 1156);
            Menu_AppendSeparator(sGermanic.DropDown);
            Menu_AppendItem(sGermanic.DropDown, "Dutch", CultureClicked, Resources.Res_CultureFlags.Netherlands_20x20, 1043);
            Menu_AppendItem(sGermanic.DropDown, "Frisian", CultureClicked, Resources.Res_CultureFlags.Fryslan_20x20, 1122);
            Menu_AppendItem(sGermanic.DropDown, "Belgian", CultureClicked, Resources.Res_CultureFlags.Belgium_20x20, 2067);
            Menu_AppendItem(sGermanic.DropDown, "Afrikaans", CultureClicked, Resources.Res_CultureFlags.SouthAfrica_20x20, 1078);

            Menu_AppendItem(sHellenic.DropDown, "Greek", CultureClicked, Resources.Res_CultureFlags.Greece_20x20, 1032);

            Menu_AppendItem(sBaltic.DropDown, "Latvian", CultureClicked, Resources.Res_CultureFlags.Latvia_20x20, 1062);
            Menu_AppendItem(sBaltic.DropDown, "Lithuanian", CultureClicked, Resources.Res_CultureFlags.Lithuania_20x20, 1063);

            Menu_AppendItem(sSlavic.DropDown, "Russian", CultureClicked, Resources.Res_CultureFlags.Russia_20x20, 1049);
            Menu_AppendItem(sSlavic.DropDown, "Czech", CultureClicked, Resources.Res_CultureFlags.Czech_20x20, 1029);
            Menu_AppendItem(sSlavic.DropDown, "Slovak", CultureClicked, Resources.Res_CultureFlags.Slovakia_20x20, 1051);
            Menu_AppendItem(sSlavic.DropDown, "Polish", CultureClicked, Resources.Res_CultureFlags.Poland_20x20, 1045);
            Menu_AppendItem(sSlavic.DropDown, "Ukrainian", CultureClicked, Resources.Res_CultureFlags.Ukraine_20x20, 1058);
            Menu_AppendItem(sSlavic.DropDown, "Belarusian", CultureClicked, Resources.Res_CultureFlags.Belarus_20x20, 1059);
            Menu_AppendItem(sSlavic.DropDown, "Bulgarian", CultureClicked, Resources.Res_CultureFlags.Bulgaria_20x20, 1026);
            Menu_AppendItem(sSlavic.DropDown, "Croatian", CultureClicked, Resources.Res_CultureFlags.Croatia_20x20, 1050);
            Menu_AppendItem(sSlavic.DropDown, "Serbian", CultureClicked, Resources.Res_CultureFlags.Serbia_20x20, 2074);
            Menu_AppendItem(sSlavic.DropDown, "Bosnian", CultureClicked, Resources.Res_CultureFlags.Bosnia_20x20, 5146);
            Menu_AppendItem(sSlavic.DropDown, "Montenegrin", CultureClicked, Resources.Res_CultureFlags.MonteNegro_20x20, 6170);
            Menu_AppendItem(sSlavic.DropDown, "Macedonian", CultureClicked, Resources.Res_CultureFlags.Macedonia_20x20, 1071);
            Menu_AppendItem(sSlavic.DropDown, "Slovenian", CultureClicked, Resources.Res_CultureFlags.Slovenia_20x20, 1060);
            Menu_AppendItem(sSlavic.DropDown, "Sorbian (Lower)", CultureClicked, Resources.Res_CultureFlags.Sorbia_20x20, 2094);
            Menu_AppendItem(sSlavic.DropDown, "Sorbian (Upper)", CultureClicked, Resources.Res_CultureFlags.Sorbia_20x20, 1070);

            Menu_AppendItem(sFennoUgric.DropDown, "Hungarian", CultureClicked, Resources.Res_CultureFlags.Hungary_20x20, 1038);
            Menu_AppendSeparator(sFennoUgric.DropDown);
            Menu_AppendItem(sFennoUgric.DropDown, "Estonian", CultureClicked, Resources.Res_CultureFlags.Estonia_20x20, 1061);
            Menu_AppendItem(sFennoUgric.DropDown, "Finnish", CultureClicked, Resources.Res_CultureFlags.Finland_20x20, 1035);
            // The four Sami leaves share one flag image but carry four separate identifiers (7227,
            // 5179, 9275, 8251), and the stored culture follows the identifier alone.
            Menu_AppendItem(sFennoUgric.DropDown, "Sami", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 7227);
            Menu_AppendItem(sFennoUgric.DropDown, "Lule", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 5179);
            Menu_AppendItem(sFennoUgric.DropDown, "Inari", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 9275);
            Menu_AppendItem(sFennoUgric.DropDown, "Skolt", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 8251);

            Menu_AppendItem(sBasque.DropDown, "Basque", CultureClicked, Resources.Res_CultureFlags.Basque_20x20, 1069);

            Menu_AppendItem(sAlbanian.DropDown, "Albanian", CultureClicked, Resources.Res_CultureFlags.Albanian_20x20, 1052);

            Menu_AppendItem(sAfroAsiatic.DropDown, "Hausa", CultureClicked, Resources.Res_CultureFlags.Nigeria_20x20, 1128);
            Menu_AppendItem(sAfroAsiatic.DropDown, "Tamazight (Berber)", CultureClicked, Resources.Res_CultureFlags.Tamazight_20x20, 2143);

            Menu_AppendItem(sSemitic.DropDown, "Arabic", CultureClicked, Resources.Res_CultureFlags.SaudiArabia_20x20, 1025);
            // The local named counties holds the "Arabic Group" container. Like the other group
            // entries, it has no handler of its own and only hosts leaves.
            ToolStripMenuItem counties = Menu_AppendItem(sSemitic.DropDown, "Arabic Group");
            Menu_AppendItem(counties.DropDown, "Algerian", CultureClicked, Resources.Res_CultureFlags.Algeria_20x20, 5121);
            Menu_AppendItem(counties.DropDown, "Bahrani", CultureClicked, Resources.Res_CultureFlags.Bahrain_20x20, 15361);
            Menu_AppendItem(counties.DropDown, "Egyptian", CultureClicked, Resources.Res_CultureFlags.Egypt_20x20, 3073);
            Menu_AppendItem(counties.DropDown, "Emirati", CultureClicked, Resources.Res_CultureFlags.UnitedArabEmirates_20x20, 14337);
            Menu_AppendItem(counties.DropDown, "Iraqi", CultureClicked, Resources.Res_CultureFlags.Iraq_20x20, 2049);
            Menu_AppendItem(counties.DropDown, "Jordanian", CultureClicked, Resources.Res_CultureFlags.Jordan_20x20, 11265);
            Menu_AppendItem(counties.DropDown, "Kuwaiti", CultureClicked, Resources.Res_CultureFlags.Kuwait_20x20, 13313);
            Menu_AppendItem(counties.DropDown, "Lebanese", CultureClicked, Resources.Res_CultureFlags.Lebanon_20x20, 12289);
            Menu_AppendItem(counties.DropDown, "Libyan", CultureClicked, Resources.Res_CultureFlags.Libya_20x20, 4097);
            Menu_AppendItem(counties.DropDown, "Moroccan", CultureClicked, Resources.Res_CultureFlags.Marocco_20x20, 6145);
            Menu_AppendItem(counties.DropDown, "Omani", CultureClicked, Resources.Res_CultureFlags.Oman_20x20, 8193);
            Menu_AppendItem(counties.DropDown, "Qatar", CultureClicked, Resources.Res_CultureFlags.Qatar_20x20, 16385);
            Menu_AppendItem(counties.DropDown, "Syrian", CultureClicked, Resources.Res_CultureFlags.Syria_20x20, 10241);
            Menu_AppendItem(counties.DropDown, "Tunis", CultureClicked, Resources.Res_CultureFlags.Tunisia_20x20, 7169);
            Menu_AppendItem(counties.DropDown, "Yemeni", CultureClicked, Resources.Res_CultureFlags.Yemen_20x20, 9217);
            Menu_AppendSeparator(sSemitic.DropDown);
            Menu_AppendItem(sSemitic.DropDown, "Hebrew", CultureClicked, Resources.Res_CultureFlags.Israel_20x20, 1037);
            Menu_AppendItem(sSemitic.DropDown, "Maltese", CultureClicked, Resources.Res_CultureFlags.Malta_20x20, 1082);
            Menu_AppendItem(sSemitic.DropDown, "Syriac", CultureClicked, Resources.Res_CultureFlags.Syria_20x20, 1114);
            Menu_AppendItem(sSemitic.DropDown, "Amharic", CultureClicked, Resources.Res_CultureFlags.Ethiopia_20x20, 1118);

            Menu_AppendItem(sNiger.DropDown, "Setswana", CultureClicked, Resources.Res_CultureFlags.Setswana_20x20, 1074);
            Menu_AppendItem(sNiger.DropDown, "isiXhosa ", CultureClicked, Resources.Res_CultureFlags.SouthAfrica_20x20, 1076);
            Menu_AppendItem(sNiger.DropDown, "isiZulu", CultureClicked, Resources.Res_CultureFlags.SouthAfrica_20x20, 1077);
            Menu_AppendItem(sNiger.DropDown, "Kiswahili", CultureClicked, Resources.Res_CultureFlags.Kenya_20x20, 1089);
            Menu_AppendItem(sNiger.DropDown, "Yoruba", CultureClicked, Resources.Res_CultureFlags.Nigeria_20x20, 1130);
            Menu_AppendItem(sNiger.DropDown, "Sesotho", CultureClicked, Resources.Res_CultureFlags.Sesotho_20x20, 1132);
            Menu_AppendItem(sNiger.DropDown, "Igbo", CultureClicked, Resources.Res_CultureFlags.Igbo_20x20, 1136);
            Menu_AppendItem(sNiger.DropDown, "Kinyarwanda", CultureClicked, Resources.Res_CultureFlags.Rwanda_20x20, 1159);
            Menu_AppendItem(sNiger.DropDown, "Wolof", CultureClicked, Resources.Res_CultureFlags.Senegal_20x20, 1160);

            Menu_AppendItem(sTurkic.DropDown, "Turkish", CultureClicked, Resources.Res_CultureFlags.Turkey_20x20, 1055);
            Menu_AppendItem(sTurkic.DropDown, "Azeri", CultureClicked, Resources.Res_CultureFlags.Azerbaijan_20x20, 1068);
            Menu_AppendItem(sTurkic.DropDown, "Kazakh", CultureClicked, Resources.Res_CultureFlags.Kazakhstan_20x20, 1087);
            Menu_AppendItem(sTurkic.DropDown, "Kyrgyz", CultureClicked, Resources.Res_CultureFlags.Kyrgyzstan_20x20, 1088);
            Menu_AppendItem(sTurkic.DropDown, "Turkmen", CultureClicked, Resources.Res_CultureFlags.Turkmenistan_20x20, 1090);
            Menu_AppendItem(sTurkic.DropDown, "Uzbek", CultureClicked, Resources.Res_CultureFlags.Uzbekistan_20x20, 1091);
            Menu_AppendItem(sTurkic.DropDown, "Tatar", CultureClicked, Resources.Res_CultureFlags.Tatar_20x20, 1092);
            Menu_AppendItem(sTurkic.DropDown, "Bashkir", CultureClicked, Resources.Res_CultureFlags.Bashkir_20x20, 1133);
            Menu_AppendItem(sTurkic.DropDown, "Uyghur", CultureClicked, Resources.Res_CultureFlags.China_20x20, 1152);
            Menu_AppendItem(sTurkic.DropDown, "Yakut", CultureClicked, null, 1157);

            Menu_AppendItem(sKartvelian.DropDown, "Georgian", CultureClicked, Resources.Res_CultureFlags.Georgia_20x20, 1079);

            Menu_AppendItem(sMongolic.DropDown, "Mongol", CultureClicked, Resources.Res_CultureFlags.Mongolia_20x20, 1104);
            // The two Mongolic leaves carry 1104 and 2128 and become two distinct cultures, even
            // though they share the same flag.
            Menu_AppendItem(sMongolic.DropDown, "Mongɣol", CultureClicked, Resources.Res_CultureFlags.Mongolia_20x20, 2128);

            Menu_AppendItem(sSinoTibetan.DropDown, "Chinese", CultureClicked, Resources.Res_CultureFlags.China_20x20, 2052);
            Menu_AppendItem(sSinoTibetan.DropDown, "Yi", CultureClicked, Resources.Res_CultureFlags.China_20x20, 1144);
            // Every leaf identifier, large or small, follows the same path in CultureClicked. If
            // the runtime cannot build a CultureInfo from a number, the constructor throws there,
            // the catch absorbs it, and nothing is recorded or changed.
            Menu_AppendItem(sSinoTibetan.DropDown, "Zhonghua", CultureClicked, Resources.Res_CultureFlags.China_20x20, 4);
            Menu_AppendItem(sSinoTibetan.DropDown, "Hong Kong", CultureClicked, Resources.Res_CultureFlags.HongKong_20x20, 3076);
            Menu_AppendItem(sSinoTibetan.DropDown, "Macao", CultureClicked, Resources.Res_CultureFlags.Macao_20x20, 5124);
            Menu_AppendItem(sSinoTibetan.DropDown, "Taiwanese", CultureClicked, Resources.Res_CultureFlags.Taiwan_20x20, 1028);
            Menu_AppendItem(sSinoTibetan.DropDown, "Tibetan", CultureClicked, Resources.Res_CultureFlags.Tibet_20x20, 1105);

            Menu_AppendItem(sJaponic.DropDown, "Japanese", CultureClicked, Resources.Res_CultureFlags.Japan_20x20, 1041);

            Menu_AppendItem(sKoreanic.DropDown, "Korean", CultureClicked, Resources.Res_CultureFlags.Korea_20x20, 1042);

            Menu_AppendItem(sKadai.DropDown, "Thai", CultureClicked, Resources.Res_CultureFlags.Thailand_20x20, 1054);

            Menu_AppendItem(sSinoTibetan.DropDown, "Lao", CultureClicked, Resources.Res_CultureFlags.China_20x20, 1108);

            Menu_AppendItem(sViet.DropDown, "Vietnamese", CultureClicked, Resources.Res_CultureFlags.Vietnam_20x20, 1066);

            Menu_AppendItem(sMon.DropDown, "Khmer", CultureClicked, Resources.Res_CultureFlags.Cambodia_20x20, 1107);

            Menu_AppendItem(sDravidian.DropDown, "Tamil", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1097);
            Menu_AppendItem(sDravidian.DropDown, "Telugu", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1098);
            Menu_AppendItem(sDravidian.DropDown, "Kannada", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1099);
            Menu_AppendItem(sDravidian.DropDown, "Malayalam", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1100);

            Menu_AppendItem(sMaUz.DropDown, "Indonesian", CultureClicked, Resources.Res_CultureFlags.Indonesia_20x20, 1057);
            Menu_AppendItem(sMaUz.DropDown, "Malay", CultureClicked, Resources.Res_CultureFlags.Malaysia_20x20, 1086);
            Menu_AppendItem(sMaUz.DropDown, "Brunei Darussalam", CultureClicked, Resources.Res_CultureFlags.Brunei_20x20, 2110);
            Menu_AppendItem(sMaUz.DropDown, "Filipino", CultureClicked, Resources.Res_CultureFlags.Philippines_20x20, 1124);
            Menu_AppendItem(sMaUz.DropDown, "Maori", CultureClicked, Resources.Res_CultureFlags.Maori_20x20, 1153);

            Menu_AppendItem(sAlaska.DropDown, "Inuktitut", CultureClicked, Resources.Res_CultureFlags.Inuktitut_20x20, 2141);
            Menu_AppendItem(sAlaska.DropDown, "Greenlandic", CultureClicked, Resources.Res_CultureFlags.Greenland_20x20, 1135);

            Menu_AppendItem(sIroquois.DropDown, "Mohawk", CultureClicked, null, 1148);

            Menu_AppendItem(sMaya.DropDown, "K'iche", CultureClicked, Resources.Res_CultureFlags.Guatemala_20x20, 1158);

            Menu_AppendItem(sQuechua.DropDown, "Quechua", CultureClicked, Resources.Res_CultureFlags.Bolivia_20x20, 1131);

            Menu_AppendItem(sMapudungun.DropDown, "Mapudungun", CultureClicked, Resources.Res_CultureFlags.Mapudungun_20x20, 1146);
            // The MouseDown hook is applied only beneath sLanguage, the tree built here. The
            // Closing hook walks the whole root menu, which at this moment holds the language tree
            // but not the geographic tree built afterwards. The geographic builder walks the root
            // again for that reason.
            AddMenuItemHandlers(sLanguage);
            AddMenuCloseHandlers(menu);
        }
        /// <summary>
        /// Builds the "By Geographic Location" submenu. It holds the same culture leaves regrouped
        /// by continent and region, with the same identifier for the same caption as in the
        /// language picker, e.g. "Afrikaans" is 1078 in both. Picking a culture from either tree
        /// gives the same stored value, and picking it again from the other tree returns early in
        /// CultureClicked.
        /// </summary>
        void Menu_AddGeographicalPicker(ToolStripDropDown menu)
        {
            // Reset for the same reason as in the language picker, since this builder can also run
            // in a fresh menu session.
            m_preventMenuClose = false;
            ToolStripMenuItem Geo_GrandLoc = Menu_AppendItem(menu, "By Geographic Location");
            Menu_MoveItem(Geo_GrandLoc, false, "Set Culture");
            ToolStripMenuItem Geo_Africa = Menu_AppendItem(Geo_GrandLoc.DropDown, "Africa");
            ToolStripMenuItem Geo_Asia = Menu_AppendItem(Geo_GrandLoc.DropDown, "Asia");
            // Asia holds three region containers and, from the block further down, leaves appended
            // straight into its own dropdown. AddMenuItemHandlers tells the two apart by child
            // count, walking the containers and hooking MouseDown on the leaves.
            ToolStripMenuItem Geo_IndianSubcon = Menu_AppendItem(Geo_Asia.DropDown, "Indian Subcontinent");
            ToolStripMenuItem Geo_MiddleEast = Menu_AppendItem(Geo_Asia.DropDown, "Middle East");
            ToolStripMenuItem Geo_FarEast = Menu_AppendItem(Geo_Asia.DropDown, "Far East");
            ToolStripMenuItem Geo_Australia = Menu_AppendItem(Geo_GrandLoc.DropDown, "Australia");
            // Europe holds only four region containers and no direct leaves. All its cultures sit
            // one level deeper, which the recursive walk reaches.
            ToolStripMenuItem Geo_Europe = Menu_AppendItem(Geo_GrandLoc.DropDown, "Europe");
            ToolStripMenuItem Geo_Eastern = Menu_AppendItem(Geo_Europe.DropDown, "Eastern");
            ToolStripMenuItem Geo_Northern = Menu_AppendItem(Geo_Europe.DropDown, "Northern");
            ToolStripMenuItem Geo_Southern = Menu_AppendItem(Geo_Europe.DropDown, "Southern");
            ToolStripMenuItem Geo_Western = Menu_AppendItem(Geo_Europe.DropDown, "Western");
            ToolStripMenuItem Geo_NA = Menu_AppendItem(Geo_GrandLoc.DropDown, "North America");
            ToolStripMenuItem Geo_SA = Menu_AppendItem(Geo_GrandLoc.DropDown, "South America");

            // The same captions and identifiers as in the language picker are repeated here.
            // "isiXhosa " keeps its trailing space, which also becomes part of the event name "Set
            // isiXhosa " that CultureClicked records.
            Menu_AppendItem(Geo_Africa.DropDown, "Afrikaans", CultureClicked, Resources.Res_CultureFlags.SouthAfrica_20x20, 1078);
            Menu_AppendItem(Geo_Africa.DropDown, "isiXhosa ", CultureClicked, Resources.Res_CultureFlags.SouthAfrica_20x20, 1076);
            Menu_AppendItem(Geo_Africa.DropDown, "isiZulu", CultureClicked, Resources.Res_CultureFlags.SouthAfrica_20x20, 1077);
            Menu_AppendSeparator(Geo_Africa.DropDown);
            Menu_AppendItem(Geo_Africa.DropDown, "Algerian", CultureClicked, Resources.Res_CultureFlags.Algeria_20x20, 5121);
            Menu_AppendItem(Geo_Africa.DropDown, "Egyptian", CultureClicked, Resources.Res_CultureFlags.Egypt_20x20, 3073);
            Menu_AppendItem(Geo_Africa.DropDown, "Libyan", CultureClicked, Resources.Res_CultureFlags.Libya_20x20, 4097);
            Menu_AppendItem(Geo_Africa.DropDown, "Moroccan", CultureClicked, Resources.Res_CultureFlags.Marocco_20x20, 6145);
            Menu_AppendItem(Geo_Africa.DropDown, "Tunis", CultureClicked, Resources.Res_CultureFlags.Tunisia_20x20, 7169);
            Menu_AppendSeparator(Geo_Africa.DropDown);
            Menu_AppendItem(Geo_Africa.DropDown, "Amharic", CultureClicked, Resources.Res_CultureFlags.Ethiopia_20x20, 1118);
            Menu_AppendItem(Geo_Africa.DropDown, "Hausa", CultureClicked, Resources.Res_CultureFlags.Nigeria_20x20, 1128);
            Menu_AppendItem(Geo_Africa.DropDown, "Igbo", CultureClicked, Resources.Res_CultureFlags.Igbo_20x20, 1136);
            Menu_AppendItem(Geo_Africa.DropDown, "Kiswahili", CultureClicked, Resources.Res_CultureFlags.Kenya_20x20, 1089);
            Menu_AppendItem(Geo_Africa.DropDown, "Kinyarwanda", CultureClicked, Resources.Res_CultureFlags.Rwanda_20x20, 1159);
            Menu_AppendItem(Geo_Africa.DropDown, "Sesotho", CultureClicked, Resources.Res_CultureFlags.Sesotho_20x20, 1132);
            Menu_AppendItem(Geo_Africa.DropDown, "Setswana", CultureClicked, Resources.Res_CultureFlags.Setswana_20x20, 1074);
            Menu_AppendItem(Geo_Africa.DropDown, "Tamazight", CultureClicked, Resources.Res_CultureFlags.Tamazight_20x20, 2143);
            Menu_AppendItem(Geo_Africa.DropDown, "Wolof", CultureClicked, Resources.Res_CultureFlags.Senegal_20x20, 1160);
            Menu_AppendItem(Geo_Africa.DropDown, "Yoruba", CultureClicked, Resources.Res_CultureFlags.Nigeria_20x20, 1130);
            Menu_AppendItem(Geo_Africa.DropDown, "Zimbabwean", CultureClicked, Resources.Res_CultureFlags.Zimbabwe_20x20, 12297);

            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Bengali", CultureClicked, Resources.Res_CultureFlags.Bangladesh_20x20, 2117);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Divehi", CultureClicked, Resources.Res_CultureFlags.Maldives_20x20, 1125);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Nepali", CultureClicked, Resources.Res_CultureFlags.Nepal_20x20, 1121);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Urdu", CultureClicked, Resources.Res_CultureFlags.Pakistan_20x20, 1056);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Sinhala", CultureClicked, Resources.Res_CultureFlags.SriLanka_20x20, 1115);
            Menu_AppendSeparator(Geo_IndianSubcon.DropDown);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Gujarati", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1095);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Hindi", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1081);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Kannada", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1099);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Konkani", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1111);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Malayalam", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1100);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Marathi", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1102);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Oriya", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1096);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Punjabi", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1094);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Sanskrit", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1103);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Tamil", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1097);
            Menu_AppendItem(Geo_IndianSubcon.DropDown, "Telugu", CultureClicked, Resources.Res_CultureFlags.India_20x20, 1098);

            Menu_AppendItem(Geo_MiddleEast.DropDown, "Arabic", CultureClicked, Resources.Res_CultureFlags.SaudiArabia_20x20, 1025);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Bahrani", CultureClicked, Resources.Res_CultureFlags.Bahrain_20x20, 15361);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Emirati", CultureClicked, Resources.Res_CultureFlags.UnitedArabEmirates_20x20, 14337);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Hebrew", CultureClicked, Resources.Res_CultureFlags.Israel_20x20, 1037);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Iraqi", CultureClicked, Resources.Res_CultureFlags.Iraq_20x20, 2049);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Jordanian", CultureClicked, Resources.Res_CultureFlags.Jordan_20x20, 11265);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Kuwaiti", CultureClicked, Resources.Res_CultureFlags.Kuwait_20x20, 13313);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Lebanese", CultureClicked, Resources.Res_CultureFlags.Lebanon_20x20, 12289);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Omani", CultureClicked, Resources.Res_CultureFlags.Oman_20x20, 8193);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Persian", CultureClicked, Resources.Res_CultureFlags.Iran_20x20, 1065);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Qatar", CultureClicked, Resources.Res_CultureFlags.Qatar_20x20, 16385);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Syriac", CultureClicked, Resources.Res_CultureFlags.Syria_20x20, 1114);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Syrian", CultureClicked, Resources.Res_CultureFlags.Syria_20x20, 10241);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Turkish", CultureClicked, Resources.Res_CultureFlags.Turkey_20x20, 1055);
            Menu_AppendItem(Geo_MiddleEast.DropDown, "Yemeni", CultureClicked, Resources.Res_CultureFlags.Yemen_20x20, 9217);

            Menu_AppendItem(Geo_FarEast.DropDown, "Chinese", CultureClicked, Resources.Res_CultureFlags.China_20x20, 2052);
            Menu_AppendItem(Geo_FarEast.DropDown, "Lao", CultureClicked, Resources.Res_CultureFlags.China_20x20, 1108);
            Menu_AppendItem(Geo_FarEast.DropDown, "Uyghur", CultureClicked, Resources.Res_CultureFlags.China_20x20, 1152);
            Menu_AppendItem(Geo_FarEast.DropDown, "Yi", CultureClicked, Resources.Res_CultureFlags.China_20x20, 1144);
            Menu_AppendItem(Geo_FarEast.DropDown, "Zhonghua", CultureClicked, Resources.Res_CultureFlags.China_20x20, 4);
            Menu_AppendItem(Geo_FarEast.DropDown, "Hong Kong", CultureClicked, Resources.Res_CultureFlags.HongKong_20x20, 3076);
            Menu_AppendItem(Geo_FarEast.DropDown, "Macao", CultureClicked, Resources.Res_CultureFlags.Macao_20x20, 5124);
            Menu_AppendItem(Geo_FarEast.DropDown, "Taiwanese", CultureClicked, Resources.Res_CultureFlags.Taiwan_20x20, 1028);
            Menu_AppendItem(Geo_FarEast.DropDown, "Tibetan", CultureClicked, Resources.Res_CultureFlags.Tibet_20x20, 1105);
            Menu_AppendSeparator(Geo_FarEast.DropDown);
            Menu_AppendItem(Geo_FarEast.DropDown, "Brunei Darussalam", CultureClicked, Resources.Res_CultureFlags.Brunei_20x20, 2110);
            Menu_AppendItem(Geo_FarEast.DropDown, "Filipino", CultureClicked, Resources.Res_CultureFlags.Philippines_20x20, 1124);
            Menu_AppendItem(Geo_FarEast.DropDown, "Indonesian", CultureClicked, Resources.Res_CultureFlags.Indonesia_20x20, 1057);
            Menu_AppendItem(Geo_FarEast.DropDown, "Japanese", CultureClicked, Resources.Res_CultureFlags.Japan_20x20, 1041);
            Menu_AppendItem(Geo_FarEast.DropDown, "Khmer", CultureClicked, Resources.Res_CultureFlags.Cambodia_20x20, 1107);
            Menu_AppendItem(Geo_FarEast.DropDown, "Korean", CultureClicked, Resources.Res_CultureFlags.Korea_20x20, 1042);
            Menu_AppendItem(Geo_FarEast.DropDown, "Malay", CultureClicked, Resources.Res_CultureFlags.Malaysia_20x20, 1086);
            Menu_AppendItem(Geo_FarEast.DropDown, "Mongol", CultureClicked, Resources.Res_CultureFlags.Mongolia_20x20, 1104);
            Menu_AppendItem(Geo_FarEast.DropDown, "Mongɣol", CultureClicked, Resources.Res_CultureFlags.Mongolia_20x20, 2128);
            Menu_AppendItem(Geo_FarEast.DropDown, "Singapore", CultureClicked, Resources.Res_CultureFlags.Singapore_20x20, 18441);
            Menu_AppendItem(Geo_FarEast.DropDown, "Thai", CultureClicked, Resources.Res_CultureFlags.Thailand_20x20, 1054);
            Menu_AppendItem(Geo_FarEast.DropDown, "Vietnamese", CultureClicked, Resources.Res_CultureFlags.Vietnam_20x20, 1066);

            // These leaves go into the Asia dropdown itself, after its three region containers, so
            // they appear below those containers in the menu.
            Menu_AppendItem(Geo_Asia.DropDown, "Armenian", CultureClicked, Resources.Res_CultureFlags.Armenia_20x20, 1067);
            Menu_AppendItem(Geo_Asia.DropDown, "Azeri", CultureClicked, Resources.Res_CultureFlags.Azerbaijan_20x20, 1068);
            Menu_AppendItem(Geo_Asia.DropDown, "Bashkir", CultureClicked, Resources.Res_CultureFlags.Bashkir_20x20, 1133);
            Menu_AppendItem(Geo_Asia.DropDown, "Dari", CultureClicked, Resources.Res_CultureFlags.Afganistan_20x20, 1164);
            Menu_AppendItem(Geo_Asia.DropDown, "Georgian", CultureClicked, Resources.Res_CultureFlags.Georgia_20x20, 1079);
            Menu_AppendItem(Geo_Asia.DropDown, "Kazakh", CultureClicked, Resources.Res_CultureFlags.Kazakhstan_20x20, 1087);
            Menu_AppendItem(Geo_Asia.DropDown, "Kyrgyz", CultureClicked, Resources.Res_CultureFlags.Kyrgyzstan_20x20, 1088);
            Menu_AppendItem(Geo_Asia.DropDown, "Pashtoon", CultureClicked, Resources.Res_CultureFlags.Afganistan_20x20, 1123);
            Menu_AppendItem(Geo_Asia.DropDown, "Tajik", CultureClicked, Resources.Res_CultureFlags.Tajikistan_20x20, 1064);
            Menu_AppendItem(Geo_Asia.DropDown, "Tatar", CultureClicked, Resources.Res_CultureFlags.Tatar_20x20, 1092);
            Menu_AppendItem(Geo_Asia.DropDown, "Turkmen", CultureClicked, Resources.Res_CultureFlags.Turkmenistan_20x20, 1090);
            Menu_AppendItem(Geo_Asia.DropDown, "Uzbek", CultureClicked, Resources.Res_CultureFlags.Uzbekistan_20x20, 1091);
            Menu_AppendItem(Geo_Asia.DropDown, "Yakut", CultureClicked, null, 1157);

            Menu_AppendItem(Geo_Australia.DropDown, "Australian", CultureClicked, Resources.Res_CultureFlags.Australia_20x20, 3081);
            Menu_AppendItem(Geo_Australia.DropDown, "New Zealand", CultureClicked, Resources.Res_CultureFlags.NewZealand_20x20, 5129);
            Menu_AppendItem(Geo_Australia.DropDown, "Maori", CultureClicked, Resources.Res_CultureFlags.Maori_20x20, 1153);

            Menu_AppendItem(Geo_Eastern.DropDown, "Albanian", CultureClicked, Resources.Res_CultureFlags.Albanian_20x20, 1052);
            Menu_AppendItem(Geo_Eastern.DropDown, "Belarusian", CultureClicked, Resources.Res_CultureFlags.Belarus_20x20, 1059);
            Menu_AppendItem(Geo_Eastern.DropDown, "Bulgarian", CultureClicked, Resources.Res_CultureFlags.Bulgaria_20x20, 1026);
            Menu_AppendItem(Geo_Eastern.DropDown, "Bosnian", CultureClicked, Resources.Res_CultureFlags.Bosnia_20x20, 5146);
            Menu_AppendItem(Geo_Eastern.DropDown, "Czech", CultureClicked, Resources.Res_CultureFlags.Czech_20x20, 1029);
            Menu_AppendItem(Geo_Eastern.DropDown, "Croatian", CultureClicked, Resources.Res_CultureFlags.Croatia_20x20, 1050);
            Menu_AppendItem(Geo_Northern.DropDown, "Estonian", CultureClicked, Resources.Res_CultureFlags.Estonia_20x20, 1061);
            Menu_AppendItem(Geo_Eastern.DropDown, "Hungarian", CultureClicked, Resources.Res_CultureFlags.Hungary_20x20, 1038);
            Menu_AppendItem(Geo_Eastern.DropDown, "Lithuanian", CultureClicked, Resources.Res_CultureFlags.Lithuania_20x20, 1063);
            Menu_AppendItem(Geo_Eastern.DropDown, "Latvian", CultureClicked, Resources.Res_CultureFlags.Latvia_20x20, 1062);
            Menu_AppendItem(Geo_Eastern.DropDown, "Macedonian", CultureClicked, Resources.Res_CultureFlags.Macedonia_20x20, 1071);
            Menu_AppendItem(Geo_Eastern.DropDown, "Montenegrin", CultureClicked, Resources.Res_CultureFlags.MonteNegro_20x20, 6170);
            Menu_AppendItem(Geo_Eastern.DropDown, "Polish", CultureClicked, Resources.Res_CultureFlags.Poland_20x20, 1045);
            Menu_AppendItem(Geo_Eastern.DropDown, "Romanian", CultureClicked, Resources.Res_CultureFlags.Romania_20x20, 1048);
            Menu_AppendItem(Geo_Eastern.DropDown, "Russian", CultureClicked, Resources.Res_CultureFlags.Russia_20x20, 1049);
            Menu_AppendItem(Geo_Eastern.DropDown, "Serbian", CultureClicked, Resources.Res_CultureFlags.Serbia_20x20, 2074);
            Menu_AppendItem(Geo_Eastern.DropDown, "Slovak", CultureClicked, Resources.Res_CultureFlags.Slovakia_20x20, 1051);
            Menu_AppendItem(Geo_Eastern.DropDown, "Slovenian", CultureClicked, Resources.Res_CultureFlags.Slovenia_20x20, 1060);
            Menu_AppendItem(Geo_Eastern.DropDown, "Sorbian (Lower)", CultureClicked, Resources.Res_CultureFlags.Sorbia_20x20, 2094);
            Menu_AppendItem(Geo_Eastern.DropDown, "Sorbian (Upper)", CultureClicked, Resources.Res_CultureFlags.Sorbia_20x20, 1070);
            Menu_AppendItem(Geo_Eastern.DropDown, "Ukrainian", CultureClicked, Resources.Res_CultureFlags.Ukraine_20x20, 1058);

            Menu_AppendItem(Geo_Northern.DropDown, "Danish", CultureClicked, Resources.Res_CultureFlags.Denmark_20x20, 1030);
            Menu_AppendItem(Geo_Northern.DropDown, "Finnish", CultureClicked, Resources.Res_CultureFlags.Finland_20x20, 1035);
            Menu_AppendItem(Geo_Northern.DropDown, "Finsk", CultureClicked, Resources.Res_CultureFlags.Finsk_20x20, 2077);
            Menu_AppendItem(Geo_Northern.DropDown, "Faroese", CultureClicked, Resources.Res_CultureFlags.FaroeIslands_20x20, 1080);
            Menu_AppendItem(Geo_Northern.DropDown, "Icelandic", CultureClicked, Resources.Res_CultureFlags.Iceland_20x20, 1039);
            Menu_AppendItem(Geo_Northern.DropDown, "Norwegian", CultureClicked, Resources.Res_CultureFlags.Norway_20x20, 1044);
            Menu_AppendItem(Geo_Northern.DropDown, "Nynorsk", CultureClicked, Resources.Res_CultureFlags.Norway_20x20, 2068);
            Menu_AppendItem(Geo_Northern.DropDown, "Swedish", CultureClicked, Resources.Res_CultureFlags.Sweden_20x20, 1053);
            Menu_AppendSeparator(Geo_Northern.DropDown);
            Menu_AppendItem(Geo_Northern.DropDown, "Sami", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 7227);
            Menu_AppendItem(Geo_Northern.DropDown, "Lule", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 5179);
            Menu_AppendItem(Geo_Northern.DropDown, "Inari", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 9275);
            Menu_AppendItem(Geo_Northern.DropDown, "Skolt", CultureClicked, Resources.Res_CultureFlags.Sami_20x20, 8251);

            Menu_AppendItem(Geo_Southern.DropDown, "Basque", CultureClicked, Resources.Res_CultureFlags.Basque_20x20, 1069);
            Menu_AppendItem(Geo_Southern.DropDown, "Catalan", CultureClicked, Resources.Res_CultureFlags.Catalonia_20x20, 1027);
            Menu_AppendItem(Geo_Southern.DropDown, "Corsican", CultureClicked, Resources.Res_CultureFlags.Corsica_20x20, 1155);
            Menu_AppendItem(Geo_Southern.DropDown, "Greek", CultureClicked, Resources.Res_CultureFlags.Greece_20x20, 1032);
            Menu_AppendItem(Geo_Southern.DropDown, "Italian", CultureClicked, Resources.Res_CultureFlags.Italy_20x20, 1040);
            Menu_AppendItem(Geo_Southern.DropDown, "Portuguese", CultureClicked, Resources.Res_CultureFlags.Portugal_20x20, 2070);
            Menu_AppendItem(Geo_Southern.DropDown, "Romansh", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 1047);
            Menu_AppendItem(Geo_Southern.DropDown, "Spanish", CultureClicked, Resources.Res_CultureFlags.Spain_20x20, 3082);
            Menu_AppendItem(Geo_Southern.DropDown, "Svizzera", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 2064);

            Menu_AppendItem(Geo_Western.DropDown, "Austrian", CultureClicked, Resources.Res_CultureFlags.Austria_20x20, 3079);
            Menu_AppendItem(Geo_Western.DropDown, "Belgian", CultureClicked, Resources.Res_CultureFlags.Belgium_20x20, 2067);
            Menu_AppendItem(Geo_Western.DropDown, "Breton", CultureClicked, Resources.Res_CultureFlags.Breton_20x20, 1150);
            Menu_AppendItem(Geo_Western.DropDown, "British", CultureClicked, Resources.Res_CultureFlags.UK_20x20, 2057);
            Menu_AppendItem(Geo_Western.DropDown, "Dutch", CultureClicked, Resources.Res_CultureFlags.Netherlands_20x20, 1043);
            Menu_AppendItem(Geo_Western.DropDown, "Frisian", CultureClicked, Resources.Res_CultureFlags.Fryslan_20x20, 1122);
            Menu_AppendItem(Geo_Western.DropDown, "Gaelic", CultureClicked, Resources.Res_CultureFlags.IrishGaelic_20x20, 2108);
            Menu_AppendItem(Geo_Western.DropDown, "German", CultureClicked, Resources.Res_CultureFlags.Germany_20x20, 1031);
            Menu_AppendItem(Geo_Western.DropDown, "Irish", CultureClicked, Resources.Res_CultureFlags.Ireland_20x20, 6153);
            Menu_AppendItem(Geo_Western.DropDown, "Liechtensteiner", CultureClicked, Resources.Res_CultureFlags.Lichtenstein_20x20, 5127);
            Menu_AppendItem(Geo_Western.DropDown, "Luxembourgish", CultureClicked, Resources.Res_CultureFlags.Luxembourg_20x20, 1134);
            Menu_AppendItem(Geo_Western.DropDown, "Luxemburger", CultureClicked, Resources.Res_CultureFlags.Luxembourg_20x20, 4103);
            Menu_AppendItem(Geo_Western.DropDown, "Swiss", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 2055);
            Menu_AppendItem(Geo_Western.DropDown, "Welsh", CultureClicked, Resources.Res_CultureFlags.Welsh_20x20, 1106);
            Menu_AppendSeparator(Geo_Western.DropDown);
            Menu_AppendItem(Geo_Western.DropDown, "Alsatian", CultureClicked, Resources.Res_CultureFlags.Alsace_20x20, 1156);
            Menu_AppendItem(Geo_Western.DropDown, "Belges", CultureClicked, Resources.Res_CultureFlags.Belgium_20x20, 2060);
            Menu_AppendItem(Geo_Western.DropDown, "French", CultureClicked, Resources.Res_CultureFlags.France_20x20, 1036);
            Menu_AppendItem(Geo_Western.DropDown, "Galician", CultureClicked, Resources.Res_CultureFlags.Galicean_20x20, 1110);
            Menu_AppendItem(Geo_Western.DropDown, "Luxembourgeois", CultureClicked, Resources.Res_CultureFlags.Luxembourg_20x20, 5132);
            Menu_AppendItem(Geo_Western.DropDown, "Maltese", CultureClicked, Resources.Res_CultureFlags.Malta_20x20, 1082);
            Menu_AppendItem(Geo_Western.DropDown, "Monaco", CultureClicked, Resources.Res_CultureFlags.Monaco_20x20, 6156);
            Menu_AppendItem(Geo_Western.DropDown, "Occitan", CultureClicked, Resources.Res_CultureFlags.France_20x20, 1154);
            Menu_AppendItem(Geo_Western.DropDown, "Suisses", CultureClicked, Resources.Res_CultureFlags.Switzerland_20x20, 4108);

            // "American" carries 1033, matching both the Default shortcut and the "USA" leaf in
            // the language picker. Any of the three is a no-op when that culture is already the
            // single stored value.
            Menu_AppendItem(Geo_NA.DropDown, "American", CultureClicked, Resources.Res_CultureFlags.USA_20x20, 1033);
            Menu_AppendItem(Geo_NA.DropDown, "Canadian", CultureClicked, Resources.Res_CultureFlags.Canada_20x20, 4105);
            Menu_AppendItem(Geo_NA.DropDown, "Canadiens", CultureClicked, Resources.Res_CultureFlags.Canada_20x20, 3084);
            Menu_AppendItem(Geo_NA.DropDown, "Inuktitut", CultureClicked, Resources.Res_CultureFlags.Inuktitut_20x20, 2141);
            Menu_AppendItem(Geo_NA.DropDown, "Mohawk", CultureClicked, null, 1148);
            Menu_AppendSeparator(Geo_NA.DropDown);
            Menu_AppendItem(Geo_NA.DropDown, "Belize", CultureClicked, Resources.Res_CultureFlags.Belize_20x20, 10249);
            // As in the language picker, "Caribbean" has a null image and shows text only. It
            // still sets identifier 9225 when clicked.
            Menu_AppendItem(Geo_NA.DropDown, "Caribbean", CultureClicked, null, 9225);
            Menu_AppendItem(Geo_NA.DropDown, "Costa Rican", CultureClicked, Resources.Res_CultureFlags.costaRica_20x20, 5130);
            Menu_AppendItem(Geo_NA.DropDown, "Dominican", CultureClicked, Resources.Res_CultureFlags.DominicanRepublic_20x20, 7178);
            Menu_AppendItem(Geo_NA.DropDown, "Greenlandic", CultureClicked, Resources.Res_CultureFlags.Greenland_20x20, 1135);
            Menu_AppendItem(Geo_NA.DropDown, "Guatemalan", CultureClicked, Resources.Res_CultureFlags.Guatemala_20x20, 4106);
            Menu_AppendItem(Geo_NA.DropDown, "Honduran", CultureClicked, Resources.Res_CultureFlags.Honduras_20x20, 18442);
            Menu_AppendItem(Geo_NA.DropDown, "Jamaican", CultureClicked, Resources.Res_CultureFlags.Jamaica_20x20, 8201);
            Menu_AppendItem(Geo_NA.DropDown, "K'iche", CultureClicked, Resources.Res_CultureFlags.Guatemala_20x20, 1158);
            Menu_AppendItem(Geo_NA.DropDown, "Mexican", CultureClicked, Resources.Res_CultureFlags.Mexico_20x20, 2058);
            Menu_AppendItem(Geo_NA.DropDown, "Nicaraguan", CultureClicked, Resources.Res_CultureFlags.Nicaragua_20x20, 19466);
            Menu_AppendItem(Geo_NA.DropDown, "Panamanian", CultureClicked, Resources.Res_CultureFlags.Panama_20x20, 6154);
            Menu_AppendItem(Geo_NA.DropDown, "Puerto Rican", CultureClicked, Resources.Res_CultureFlags.PuertoRico_20x20, 20490);
            Menu_AppendItem(Geo_NA.DropDown, "Salvadoran", CultureClicked, Resources.Res_CultureFlags.ElSalvador_20x20, 17418);

            Menu_AppendItem(Geo_SA.DropDown, "Argentinian", CultureClicked, Resources.Res_CultureFlags.Argentina_20x20, 11274);
            Menu_AppendItem(Geo_SA.DropDown, "Bolivian", CultureClicked, Resources.Res_CultureFlags.Bolivia_20x20, 16394);
            Menu_AppendItem(Geo_SA.DropDown, "Brazilian", CultureClicked, Resources.Res_CultureFlags.Brazil_20x20, 1046);
            Menu_AppendItem(Geo_SA.DropDown, "Chilean", CultureClicked, Resources.Res_CultureFlags.Chile_20x20, 13322);
            Menu_AppendItem(Geo_SA.DropDown, "Colombian", CultureClicked, Resources.Res_CultureFlags.Colombia_20x20, 9226);
            Menu_AppendItem(Geo_SA.DropDown, "Equadorian", CultureClicked, Resources.Res_CultureFlags.Ecuador_20x20, 12298);
            Menu_AppendItem(Geo_SA.DropDown, "Mapudungun", CultureClicked, Resources.Res_CultureFlags.Mapudungun_20x20, 1146);
            Menu_AppendItem(Geo_SA.DropDown, "Paraguayan", CultureClicked, Resources.Res_CultureFlags.Paraguay_20x20, 15370);
            Menu_AppendItem(Geo_SA.DropDown, "Peruvian", CultureClicked, Resources.Res_CultureFlags.Peru_20x20, 10250);
            Menu_AppendItem(Geo_SA.DropDown, "Quechua", CultureClicked, Resources.Res_CultureFlags.Bolivia_20x20, 1131);
            Menu_AppendItem(Geo_SA.DropDown, "Tobago", CultureClicked, Resources.Res_CultureFlags.Trinidad_20x20, 11273);
            Menu_AppendItem(Geo_SA.DropDown, "Uruguayan", CultureClicked, Resources.Res_CultureFlags.Uruguay_20x20, 14346);
            Menu_AppendItem(Geo_SA.DropDown, "Venezuelan", CultureClicked, Resources.Res_CultureFlags.Venezuela_20x20, 8202);

            // Walks the entire root menu again, so the dropdowns of the geographic tree built just
            // above now get CultureClosing too.
            AddMenuCloseHandlers(menu);

            // Hooks are applied per continent rather than on Geo_GrandLoc. These six calls cover
            // every child of Geo_GrandLoc, so every geographic leaf gets the MouseDown hook. A
            // continent added above without its own call here would not get the hook.
            AddMenuItemHandlers(Geo_Asia);
            AddMenuItemHandlers(Geo_Africa);
            AddMenuItemHandlers(Geo_Europe);
            AddMenuItemHandlers(Geo_Australia);
            AddMenuItemHandlers(Geo_NA);
            AddMenuItemHandlers(Geo_SA);
        }
        /// <summary>
        /// Handles every picker leaf. It reads the culture identifier from the clicked item's Tag
        /// and returns early when the single stored culture already has it. Otherwise it builds the
        /// CultureInfo, records an event named after the caption, replaces all stored values with
        /// that one culture, and expires the solution. Any exception in these steps is caught, and
        /// the stored data stays as it was unless the failure happens after Clear.
        /// </summary>
        void CultureClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem button = sender as ToolStripMenuItem;
            // Only ToolStripMenuItem senders are handled. Any other sender, or null, returns
            // without effect.
            if (button == null) { return; }

            try
            {
                // An unboxing cast: a Tag that is null or not a boxed int throws here. The catch
                // below absorbs it before any data is touched.
                int lcid = (int)button.Tag;
                // Example: one culture with LCID 1033 is stored and "USA" is clicked. The
                // identifiers match, so the method returns without recording an event or expiring.
                // With zero or several stored values the check is skipped, and the list is always
                // collapsed to the clicked culture.
                if (PersistentDataCount == 1)
                {
                    GH_Culture c = PersistentData.FirstItem(false);
                    if ((c != null) && (c.Value != null) && (c.Value.LCID == lcid)) { return; }
                }

                // Built before recording and clearing. An identifier the runtime rejects throws
                // here, leaving both the stored values and the event history untouched. Moving
                // this line after Clear would leave the parameter empty on such a failure.
                CultureInfo ci = new CultureInfo(lcid);

                // The event name comes from the caption, so clicking "Mexican" records "Set
                // Mexican". Duplicate captions in the two pickers produce the same name.
                RecordPersistentDataEvent(string.Format("Set {0}", button.Text));
                PersistentData.Clear();
                PersistentData.Append(new GH_Culture(ci));
                ExpireSolution(true);
            }
            catch (Exception)
            {
                // Unsupported option - skip.
            }
        }

        /// <summary>
        /// Hooked only on picker leaves. A right-button press sets the flag so the close that
        /// follows an item click is cancelled. Any other button clears it, so an ordinary left
        /// click closes the menu as usual. The value lasts until the next leaf press or the next
        /// picker build.
        /// </summary>
        void CultureMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) { m_preventMenuClose = true; }
            else { m_preventMenuClose = false; }
        }
        /// <summary>
        /// Runs for every dropdown it was subscribed to during the picker builds. It can only
        /// cancel closes whose reason is ItemClicked. Every other reason, such as Escape, a click
        /// outside, or the application losing focus, returns at once and lets the menu close even
        /// when the flag is set.
        /// </summary>
        void CultureClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ToolStripDropDownCloseReason reason = e.CloseReason;
            if (reason != ToolStripDropDownCloseReason.ItemClicked) { return; }

            // Example: right-pressing "Italian" sets the flag. The resulting ItemClicked close is
            // cancelled, so the menu tree stays open. A later left press clears the flag and the
            // next click closes normally.
            if (m_preventMenuClose) { e.Cancel = true; }
        }

        /// <summary>
        /// Walks depth first from the given dropdown. It subscribes CultureClosing to that dropdown
        /// if it has any items, then recurses into each child menu item whose own dropdown is
        /// non-empty. Separators and other non-menu items are skipped by the as-cast, and leaves
        /// are not descended into because their dropdowns hold nothing.
        /// </summary>
        void AddMenuCloseHandlers(ToolStripDropDown dropdown)
        {
            // The item-count guard skips empty dropdowns, so a dropdown with no entries never gets
            // the handler.
            if (dropdown.Items.Count > 0)
            {
                dropdown.Closing += CultureClosing;
            }

            foreach (ToolStripItem item in dropdown.Items)
            {
                ToolStripMenuItem m = item as ToolStripMenuItem;
                if (m == null) { continue; }

                // Recursion follows only child dropdowns that contain items. The depth of the walk
                // equals the deepest nesting of group containers, for instance root, picker,
                // Europe, Western.
                if (m.DropDown.Items.Count > 0)
                {
                    AddMenuCloseHandlers(m.DropDown);
                }
            }
        }
        /// <summary>
        /// Walks the dropdown of the given entry and classes each child menu item by its own child
        /// count. Items with an empty dropdown are treated as leaves and get CultureMouseDown.
        /// Items with children are recursed into. The given entry itself never receives the hook,
        /// and non-menu items such as separators are skipped.
        /// </summary>
        void AddMenuItemHandlers(ToolStripMenuItem item)
        {
            foreach (ToolStripItem i in item.DropDown.Items)
            {
                ToolStripMenuItem m = i as ToolStripMenuItem;
                if (m == null) { continue; }

                // Example: under the Romance family, "French" has no children and gets the hook.
                // "French Group" has five children, so the recursion hooks "Belges" through
                // "Suisses" instead of the group entry.
                if (m.DropDown.Items.Count == 0)
                {
                    m.MouseDown += CultureMouseDown;
                }
                else
                {
                    AddMenuItemHandlers(m);
                }
            }
        }
        
        #endregion
    }
}
