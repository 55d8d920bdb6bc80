using System;
using System.Linq;
using GH_IO.Serialization;
using System.ComponentModel;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// GH_Time is a Grasshopper container for System.DateTime values. 
    /// </summary>
    public class GH_Time : GH_Goo<System.DateTime>
    {
        /// <summary>
        /// Editable proxy for a GH_Time. Every setter rebuilds the whole DateTime from the current
        /// parts with one part replaced, because DateTime is immutable.
        /// </summary>
        private class GH_Proxy : GH_GooProxy<GH_Time>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="GH_GooProxy{IGH_Goo}" /> class.
            /// </summary>
            /// <param name="Value">The Goo wrapper to expose.</param>
            public GH_Proxy(GH_Time Value) : base(Value)
            {
            }

            /// <summary>
            /// All GH_Time instances can be parsed into editable strings.
            /// </summary>
            public override bool IsParsable
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Parses a string input into the GH_Time object.
            /// </summary>
            /// <param name="in">String input.</param>
            /// <returns>True if parsed succesfully, false if not.</returns>
            public override bool FromString(string @in)
            {
                DateTime value = new DateTime();
                // On a failed parse the owner keeps its old value and nothing is written.
                if (!GH_Convert.ToDate_Secondary(@in, ref value)) { return false; }

                Owner.Value = value;
                return true;
            }

            /// <summary>
            /// Reformats a string input as a time, or returns it unchanged if it cannot be parsed.
            /// </summary>
            public override string MutateString(string @in)
            {
                // Parses into a throwaway instance so the owner is never touched. Text that parses
                // comes back in the canonical ToString format, and text that doesn't comes back
                // unchanged.
                GH_Proxy proxy = new GH_Proxy(new GH_Time());
                if(!proxy.FromString(@in))
                  { return @in; }

                return proxy.ToString();
              }
              
              /// <summary>
              /// Gets and sets the "Type" of this GH_Time instance. This means
              /// the DateTimeKind.
              /// </summary>
              [Description("Hour value of the current time (24 hour format)")]
              [Category("Format")]
              public DateTimeKind Type
              {
                  get { return Owner.Value.Kind; }
                  set
                  {
                      DateTime d = Owner.Value;
                      // Only the Kind changes. The ticks stay the same, so the clock reading is
                      // relabelled and not converted between local and UTC. The constructor used
                      // here keeps only whole milliseconds, so sub-millisecond ticks are lost.
                      Owner.Value = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, d.Millisecond, value); ;
                  }
              }

              /// <summary>
              /// Gets and sets the hour component of this time instance.
              /// Valid hours are met when 0 <= hours <= 23
              /// </summary>
              [Description("Hour value of the current time (24 hour format)")]
              [Category("Time")]
              public int Hour
              {
                  get { return Owner.Value.Hour; }
                  set
                  {
                      // Out-of-range input is clamped rather than rejected, so 25 becomes 23 and
                      // -3 becomes 0.
                      value = Math.Min(value, 23);
                      value = Math.Max(value, 0);

                      // Rebuilding through the constructor drops any ticks below one millisecond.
                      // This is true of every part setter below.
                      DateTime d = Owner.Value;
                      Owner.Value = new DateTime(d.Year, d.Month, d.Day, value, d.Minute, d.Second, d.Millisecond, d.Kind);
                  }
            }

            /// <summary>
            /// Gets and sets the minute component of this time instance.
            /// Valid minutes are met when 0 <= minutes <= 59
            /// </summary>
            [Description("Minute value of the current time")]
            [Category("Time")]
            public int Minute
            {
                get { return Owner.Value.Minute; }
                set
                {
                    // Clamped to 0..59, so 75 is stored as 59 and does not carry into the hour.
                    value = Math.Min(value, 59);
                    value = Math.Max(value, 0);

                    DateTime d = Owner.Value;
                    Owner.Value = new DateTime(d.Year, d.Month, d.Day, d.Hour, value, d.Second, d.Millisecond, d.Kind);
                }
              }
              
              /// <summary>
              /// Gets and sets the second component of this time instance.
              /// Valid seconds are met when 0 <= seconds <= 59
              /// </summary>
              [Description("Second value of the current time")]
              [Category("Time")]
              public int Second
              {
                  get { return Owner.Value.Second; }
                  set
                  {
                      // Clamped to 0..59. Leap seconds cannot be represented.
                      value = Math.Min(value, 59);
                      value = Math.Max(value, 0);

                      DateTime d = Owner.Value;
                      Owner.Value = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, value, d.Millisecond, d.Kind);
                  }
              }
              
              /// <summary>
              /// Gets and sets the millisecond component of this time instance.
              /// Valid milliseconds are met when 0 <= milliseconds <= 999
              /// </summary>
              [Description("Millisecond value of the current time")]
              [Category("Time")]
              public int MilliSecond
              {
                  get { return Owner.Value.Millisecond; }
                  set
                  {
                      // Clamped to 0..999, so 1500 becomes 999 and does not carry into the
                      // seconds.
                      value = Math.Min(value, 999);
                      value = Math.Max(value, 0);

                      DateTime d = Owner.Value;
                      Owner.Value = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, value, d.Kind);
                  }
              }

              /// <summary>
              /// Gets and sets the year component of this time instance.
              /// Valid years are met when 1 <= year <= 9999
              /// </summary>
              [Description("Year value of the current date")]
              [Category("Date")]
              public int Year
              {
                  get { return Owner.Value.Year; }
                  set
                  {
                      // Clamped to the DateTime range 1..9999. The day is clamped to the length of
                      // the month in the new year, so 29 February lands on the 28th.
                      value = Math.Min(value, 9999);
                      value = Math.Max(value, 1);

                      DateTime d = Owner.Value;
                      Owner.Value = new DateTime(value, d.Month, Math.Min(d.Day, DateTime.DaysInMonth(value, d.Month)), d.Hour, d.Minute, d.Second, d.Millisecond, d.Kind);
                  }
              }

              /// <summary>
              /// Gets and sets the month component of this time instance.
              /// Valid months are met when 1 <= month <= 12
              /// </summary>
              [Description("Month value of the current date")]
              [Category("Date")]
              public int Month
              {
                  get { return Owner.Value.Month; }
                  set
                  {
                      // Clamped to 1..12. The day is clamped to the length of the new month, so
                      // moving from the 31st to a shorter month lands on its last day.
                      value = Math.Min(value, 12);
                      value = Math.Max(value, 1);

                      DateTime d = Owner.Value;
                      Owner.Value = new DateTime(d.Year, value, Math.Min(d.Day, DateTime.DaysInMonth(d.Year, value)), d.Hour, d.Minute, d.Second, d.Millisecond, d.Kind);
                  }
              }

              /// <summary>
              /// Gets and sets the day component of this time instance.
              /// Valid days are redefined per month. They are met when 1 <= day <= DaysPerMonth
              /// </summary>
              [Description("Day value of the current date")]
              [Category("Date")]
              public int Day
              {
                  get { return Owner.Value.Day; }
                  set
                  {
                      DateTime d = Owner.Value;
                      // The upper bound depends on the current year and month. For February 2023
                      // the limit is 28, so a value of 31 is stored as 28.
                      value = Math.Min(value, DateTime.DaysInMonth(d.Year, d.Month));
                      value = Math.Max(value, 1);

                      Owner.Value = new DateTime(d.Year, d.Month, value, d.Hour, d.Minute, d.Second, d.Millisecond, d.Kind);
                  }
              }

              /// <summary>
              /// Gets the day of the year of this time instance.
              /// </summary>
              [Description("Day of the year value of the current date")]
              [Category("Date"), DisplayName("Day of year")]
              public int DayOfYear
              {
                  // Read-only because it is derived from the year, month and day.
                  get { return Owner.Value.DayOfYear; }
              }
          }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GH_Time class.
        /// Value is set to System.DateTime.MinValue
        /// </summary>
        public GH_Time()
          : base(DateTime.MinValue)
        {
        }
        /// <summary>
        /// Initializes a new instance of the GH_Time class from a .NET DateTime structure.
        /// Value is set to time.
        /// </summary>
        /// <param name="time"></param>
        public GH_Time(DateTime time)
          : base(time)
        {
        }
        /// <summary>
        /// Initializes a new instance of the GH_Time class from another GH_Time instance.
        /// Value is copied from other.
        /// </summary>
        /// <param name="other">Other instance of GH_Time to duplicate.</param>
        public GH_Time(GH_Time other)
          : base(other.m_value)
        {
        }
        #endregion
        
        #region Properties + methods

        /// <summary>
        /// Creates a duplicate of this instance.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return DuplicateDateTime();
        }
        /// <summary>
        /// Public implementation of Duplicate. GH_Time wraps a value type, so
        /// this method returns a completely new instance that can be modified
        /// without any side-effects.
        /// </summary>
        /// <returns></returns>
        public GH_Time DuplicateDateTime()
        {
            // DateTime is a value type, so the new instance shares no state with this one.
            return new GH_Time(this);
        }
        /// <summary>
        /// GH_Time does not define an "Invalid" state, since all time instances
        /// that can be expressed by a .NET DateTime structure are valid.
        /// DateTime.MaxValue is used as an "invalid" time.
        /// </summary>
        public override bool IsValid
        {
            // MaxValue is the only value treated as invalid. MinValue, the default from the
            // parameterless constructor, counts as valid.
            get { return m_value != System.DateTime.MaxValue; }
        }
        /// <summary>
        /// Gets a textual message why the current time is invalid.
        /// </summary>
        public override string IsValidWhyNot
        {
            get
            {
                if (m_value == System.DateTime.MaxValue) { return "Time is unset."; }
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the formatted date representation of this time.
        /// </summary>
        /// <returns>A formatted string describing the current time.</returns>
        public override string ToString()
        {
            return GH_Format.FormatDate(m_value);
        }
        /// <summary>
        /// Short description of class.
        /// </summary>
        public override string TypeDescription
        {
            get { return "A unique moment in time."; }
        }
        /// <summary>
        /// Full name of class.
        /// </summary>
        public override string TypeName
        {
            get { return "Time"; }
        }

        #endregion
        
        #region Casting methods
        /// <summary>
        /// Cast an arbitrary object to a GH_Time.
        /// </summary>
        /// <param name="source">Object to cast from.</param>
        public override bool CastFrom(object source)
        {
            // On failure the outcome for m_value depends on GH_Convert.ToDate, which writes
            // through ref, so m_value may be changed even when false is returned.
            return GH_Convert.ToDate(source, ref m_value, GH_Conversion.Both);
        }
        /// <summary>
        /// Cast from GH_Time to System.DateTime.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target">Target pointer of type T.</param>
        public override bool CastTo<T>(out T target)
        {
            // Succeeds for DateTime and for any T it is assignable to, such as object or a
            // matching interface. The value is boxed and then unboxed or cast to T.
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_time))
            {
                object ptr = m_value;
                target = (T)ptr;
                return true;
            }
            target = default(T);
            return false;
        }
        #endregion
        
        #region IO methods

        /// <summary>
        /// Serialize this instance to a GH_IO.Serialization.GH_IWriter object.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            // The key "datetime" must match the key in Read, or stored values will not load.
            writer.SetDate("datetime", m_value);
            return true;
        }
        /// <summary>
        /// Deserialize this instance from a GH_IO.Serialization.GH_IReader object.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            // Assumes the chunk holds a "datetime" entry. Read always reports success.
            m_value = reader.GetDate("datetime");
            return true;
        }
        #endregion
        
        #region Proxy methods

        /// <summary>
        /// Gets a proxy object that exposes the properties an methods of the underlying Owner class.
        /// </summary>
        /// <returns></returns>
        public override IGH_GooProxy EmitProxy()
        {
            return new GH_Proxy(this);
        }
        
        #endregion
    }
}
