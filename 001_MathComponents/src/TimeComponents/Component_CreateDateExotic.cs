/*
 * Grasshopper component that reads a year, month and day in a calendar chosen from its context
 * menu and outputs the matching Gregorian DateTime as a pure date. The chosen calendar is held in
 * LocalCalendar, the component's only state. The menu handler, Read and the constructor each
 * refresh the label under the component through UpdateMessage. LocalCalendarInstance turns the
 * stored choice into a System.Globalization calendar that SolveInstance uses. Write and Read save
 * and restore the choice as an integer, so the value stays with the file.
 */
using System;

using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
  public class Component_CreateDateExotic : GH_Component
  {
    /// <summary>
    /// The numbers matter because Write stores them as integers and Read casts them back. Changing
    /// an existing value would make saved files load a different calendar. Values 7 to 9 are
    /// unused.
    /// </summary>
    public enum Calendar
    {
      Gregorian = 0,
      Julian = 1,
      Hebrew = 2,
      Persian = 3,
      UmAlQura = 4,
      ThaiBuddist = 5,
      Hijri = 6,
      ChineseLunisolar = 10,
      Japanese = 11,
      JapaneseLunisolar = 12,
      Korean = 13,
      KoreanLunisolar = 14,
      Taiwan = 15,
      TaiwanLunisolar = 16
    }

    /// <summary>
    /// Initializes a new instance of the Component_CreateDateExotic class.
    /// </summary>
    public Component_CreateDateExotic()
      : base("Construct Exotic Date", "DateEx", "Construct a date using a specific calendar", "Maths", "Time")
    {
      // A new component starts on Gregorian. The label is set at once so that the label matches
      // the stored calendar before any menu click or file read.
      LocalCalendar = Calendar.Gregorian;
      UpdateMessage();
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.ComposeDateCalendar_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.primary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{E5FF52C5-40DF-4F43-AC3B-D2418D05AE32}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // The range limits in these descriptions are only text. The real limits come from the chosen
      // calendar, which can be narrower. Lunisolar calendars also allow a thirteenth month in leap
      // years.
      pManager.AddIntegerParameter("Year", "Y", "Year number (must be between 1 and 9999)", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Month", "M", "Month number (must be between 1 and 12)", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Day", "D", "Day of month (must be between 1 and 31)", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddTimeParameter("Time", "T", "Gregorian representation of date.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int year = -1;
      int month = -1;
      int day = -1;

      if (!DA.GetData(0, ref year)) return;
      if (!DA.GetData(1, ref month)) return;
      if (!DA.GetData(2, ref day)) return;

      try
      {
        // DateTime's calendar constructor reads year, month and day as values in that calendar and
        // stores the Gregorian equivalent. For example, on ThaiBuddhist a year is read as the
        // Gregorian year plus 543. Any value that does not exist in that calendar throws.
        DateTime value = new DateTime(year, month, day, LocalCalendarInstance);
        value = GH_Convert.CreatePureDate(value);
        DA.SetData(0, value);
      }
      catch (Exception e)
      {
        // Out-of-range or invalid input ends here as an error message on the component, with no
        // output for this iteration, instead of an exception escaping the solve.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
      }
    }

    /// <summary>
    /// Each calendar gets one checkable item, and only the current choice shows a check. The enum
    /// goes into each item's Tag so that one shared handler can tell which item was clicked.
    /// </summary>
    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      System.Windows.Forms.ToolStripMenuItem gregorian = Menu_AppendItem(menu, "Gregorian", Menu_CalendarClicked, true, LocalCalendar == Calendar.Gregorian);
      System.Windows.Forms.ToolStripMenuItem julian = Menu_AppendItem(menu, "Julian", Menu_CalendarClicked, true, LocalCalendar == Calendar.Julian);
      System.Windows.Forms.ToolStripMenuItem hebrew = Menu_AppendItem(menu, "Hebrew", Menu_CalendarClicked, true, LocalCalendar == Calendar.Hebrew);
      System.Windows.Forms.ToolStripMenuItem persian = Menu_AppendItem(menu, "Persian", Menu_CalendarClicked, true, LocalCalendar == Calendar.Persian);
      System.Windows.Forms.ToolStripMenuItem umalqura = Menu_AppendItem(menu, "Um Al Qura", Menu_CalendarClicked, true, LocalCalendar == Calendar.UmAlQura);
      System.Windows.Forms.ToolStripMenuItem hijri = Menu_AppendItem(menu, "Hijri", Menu_CalendarClicked, true, LocalCalendar == Calendar.Hijri);
      System.Windows.Forms.ToolStripMenuItem thai = Menu_AppendItem(menu, "Buddist (Thai)", Menu_CalendarClicked, true, LocalCalendar == Calendar.ThaiBuddist);
      System.Windows.Forms.ToolStripMenuItem chinese = Menu_AppendItem(menu, "Chinese (LS)", Menu_CalendarClicked, true, LocalCalendar == Calendar.ChineseLunisolar);
      System.Windows.Forms.ToolStripMenuItem japanese = Menu_AppendItem(menu, "Japanese", Menu_CalendarClicked, true, LocalCalendar == Calendar.Japanese);
      System.Windows.Forms.ToolStripMenuItem japaneseLunisolar = Menu_AppendItem(menu, "Japanese (LS)", Menu_CalendarClicked, true, LocalCalendar == Calendar.JapaneseLunisolar);
      System.Windows.Forms.ToolStripMenuItem korean = Menu_AppendItem(menu, "Korean", Menu_CalendarClicked, true, LocalCalendar == Calendar.Korean);
      System.Windows.Forms.ToolStripMenuItem koreanLunisolar = Menu_AppendItem(menu, "Korean (LS)", Menu_CalendarClicked, true, LocalCalendar == Calendar.KoreanLunisolar);
      System.Windows.Forms.ToolStripMenuItem taiwan = Menu_AppendItem(menu, "Taiwan", Menu_CalendarClicked, true, LocalCalendar == Calendar.Taiwan);
      System.Windows.Forms.ToolStripMenuItem taiwanLunisolar = Menu_AppendItem(menu, "Taiwan (LS)", Menu_CalendarClicked, true, LocalCalendar == Calendar.TaiwanLunisolar);

      gregorian.Tag = Calendar.Gregorian;
      julian.Tag = Calendar.Julian;
      hebrew.Tag = Calendar.Hebrew;
      persian.Tag = Calendar.Persian;
      umalqura.Tag = Calendar.UmAlQura;
      hijri.Tag = Calendar.Hijri;
      thai.Tag = Calendar.ThaiBuddist;
      chinese.Tag = Calendar.ChineseLunisolar;
      japanese.Tag = Calendar.Japanese;
      japaneseLunisolar.Tag = Calendar.JapaneseLunisolar;
      korean.Tag = Calendar.Korean;
      koreanLunisolar.Tag = Calendar.KoreanLunisolar;
      taiwan.Tag = Calendar.Taiwan;
      taiwanLunisolar.Tag = Calendar.TaiwanLunisolar;

      gregorian.ToolTipText = "Standard western Gregorian calendar.";
      julian.ToolTipText = "Julian calendar as defined in 45 B.C." + Environment.NewLine + "Julian is similar to Gregorian, but has a less accurate leap-year algorithm.";
      hebrew.ToolTipText = "Standard jewish calendar.";
      persian.ToolTipText = "Persian adaptation of the Hijri calendar.";
      umalqura.ToolTipText = "Saudi adaptation of the Hijri calendar.";
      hijri.ToolTipText = "Standard muslim calendar.";
      thai.ToolTipText = "Standard Thai (Buddist) calendar. Identical to Gregorian, but with different year numbers.";
      chinese.ToolTipText = "Standard Chinese calendar where years depend on solar while months and days depend on lunar calculations.";
      japanese.ToolTipText = "Standard Japanese (Wareki) calendar. Identical to Gregorian, but with different year numbers.";
      japaneseLunisolar.ToolTipText = "Standard Japanese calendar but with months and days defined by lunar calculations.";
      korean.ToolTipText = "Standard Korean calendar. Identical to Gregorian, but with different year numbers.";
      koreanLunisolar.ToolTipText = "Standard Korean calendar but with months and days defined by lunar calculations.";
      taiwan.ToolTipText = "Standard Taiwan calendar. Identical to Gregorian, but with different year numbers.";
      taiwanLunisolar.ToolTipText = "Standard Taiwan calendar but with months and days defined by lunar calculations.";
    }

    /// <summary>
    /// One handler serves every calendar item and relies on the Tag set in the menu builder. Any
    /// sender that is not a menu item holding a Calendar is ignored.
    /// </summary>
    void Menu_CalendarClicked(object sender, EventArgs e)
    {
      System.Windows.Forms.ToolStripMenuItem item = sender as System.Windows.Forms.ToolStripMenuItem;
      if (item == null) return;
      if (item.Tag == null) return;

      if (!(item.Tag is Calendar)) return;

      Calendar cal = (Calendar)item.Tag;
      // Picking the calendar already in use does nothing. This avoids an empty undo record and a
      // needless solve.
      if (LocalCalendar == cal) return;

      // The undo event is recorded before LocalCalendar changes, so an undo brings back the
      // calendar that was in use before.
      RecordUndoEvent("Calendar change");
      LocalCalendar = cal;
      UpdateMessage();
      // ExpireSolution(true) reruns the solution so that the output is recomputed in the new
      // calendar. UpdateMessage runs just before it so the label already matches.
      ExpireSolution(true);
    }

    /// <summary>
    /// Maps the stored calendar to the short label shown on the component. The wording mostly
    /// follows the menu text but is shortened in places, such as "Buddist".
    /// </summary>
    void UpdateMessage()
    {
      switch (LocalCalendar)
      {
        case Calendar.ChineseLunisolar:
          this.Message = "Chinese (LS)";
          break;

        case Calendar.JapaneseLunisolar:
          this.Message = "Japanese (LS)";
          break;

        case Calendar.KoreanLunisolar:
          this.Message = "Korean (LS)";
          break;

        case Calendar.TaiwanLunisolar:
          this.Message = "Taiwan (LS)";
          break;

        case Calendar.Gregorian:
          this.Message = "Gregorian";
          break;

        case Calendar.Julian:
          this.Message = "Julian";
          break;

        case Calendar.Hebrew:
          this.Message = "Hebrew";
          break;

        case Calendar.Persian:
          this.Message = "Persian";
          break;

        case Calendar.UmAlQura:
          this.Message = "Um Al Qura";
          break;

        case Calendar.Japanese:
          this.Message = "Japanese";
          break;

        case Calendar.Hijri:
          this.Message = "Hijri";
          break;

        case Calendar.ThaiBuddist:
          this.Message = "Buddist";
          break;

        case Calendar.Korean:
          this.Message = "Korean";
          break;

        case Calendar.Taiwan:
          this.Message = "Taiwan";
          break;
        // This branch is reached when Read has cast a stored integer that matches no named value,
        // which leaves the label empty.
        default:
          this.Message = string.Empty;
          break;
      }
    }

    /// <summary>
    /// This is the only state the component keeps. It is set by the constructor, the menu handler
    /// and Read.
    /// </summary>
    public Calendar LocalCalendar { get; set; }

    /// <summary>
    /// Each get builds a new calendar object, so SolveInstance gets a fresh instance on every call.
    /// </summary>
    public System.Globalization.Calendar LocalCalendarInstance
    {
      get
      {
        switch (LocalCalendar)
        {
          case Calendar.ChineseLunisolar: return new System.Globalization.ChineseLunisolarCalendar();
          case Calendar.Gregorian: return new System.Globalization.GregorianCalendar();
          case Calendar.Hebrew: return new System.Globalization.HebrewCalendar();
          case Calendar.Hijri: return new System.Globalization.HijriCalendar();
          case Calendar.Japanese: return new System.Globalization.JapaneseCalendar();
          case Calendar.JapaneseLunisolar: return new System.Globalization.JapaneseLunisolarCalendar();
          case Calendar.Julian: return new System.Globalization.JulianCalendar();
          case Calendar.Korean: return new System.Globalization.KoreanCalendar();
          case Calendar.KoreanLunisolar: return new System.Globalization.KoreanLunisolarCalendar();
          case Calendar.Persian: return new System.Globalization.PersianCalendar();
          case Calendar.Taiwan: return new System.Globalization.TaiwanCalendar();
          case Calendar.TaiwanLunisolar: return new System.Globalization.TaiwanLunisolarCalendar();
          case Calendar.ThaiBuddist: return new System.Globalization.ThaiBuddhistCalendar();
          case Calendar.UmAlQura: return new System.Globalization.UmAlQuraCalendar();
        }

        // Fallback for an integer with no named value. The calculation then runs as Gregorian,
        // even though UpdateMessage shows an empty label for that same value.
        return new System.Globalization.GregorianCalendar();
      }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The calendar is stored as its enum integer under the key "Calendar", next to the data the
      // base class writes.
      writer.SetInt32("Calendar", (int)LocalCalendar);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Gregorian is set first so that a file whose read fails keeps a defined calendar. Any
      // exception from GetInt32 is swallowed and the value stays Gregorian.
      LocalCalendar = Calendar.Gregorian;
      try
      {
        // The cast does not check the integer, so an unknown number is kept as is and falls
        // through to the default branches described above.
        LocalCalendar = (Calendar)reader.GetInt32("Calendar");
      }
      catch (Exception)
      { /* ignore */ }

      // The label is refreshed after the read so that it shows the loaded calendar and not the one
      // set by the constructor.
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
