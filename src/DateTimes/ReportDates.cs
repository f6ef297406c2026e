/*
 * Holds the start and end of a report range and raises change notifications through OnValueChanged
 * when the public setters and SetStartEndDate change a value. The instance methods shift or resize
 * the range with Visual Basic DateAdd and raise no events. The static builders work out the
 * current or the last full day, week or month for a start time, weekday and day of month, relative
 * to a given now.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Microsoft.VisualBasic;
using CR;

using CR.Logging;
using CR.Config;


namespace CodeEx.DateTimes
{
    [Serializable()]
    public class ReportDates : NotifyChangeObject
    {
        private DateTime _startdate;
        private DateTime _endDate;
        /// <summary>
        /// Both ends default to 1 Jan 1900, the same floor that the ReportEndDate and
        /// ReportStartTime getters clamp to.
        /// </summary>
        public ReportDates()
        {
            _startdate = new DateTime(1900, 1, 1);
            _endDate = new DateTime(1900, 1, 1);
        }
        public ReportDates(DateTime startdate, DateTime endDate)
        {
            _startdate = startdate;
            _endDate = endDate;
        }

        public DateTime ReportStartDate
        {
            get { return _startdate; }
            // The value is always stored, but the event fires only when it differs from the old
            // start.
            set
            {
                bool changed = DateTime.Compare(value, _startdate) != 0;
                _startdate = value;


                if (changed)
                {
                    OnValueChanged(Prop.ReportStartDate); // raise event
                }



            }
        }
        public DateTime ReportEndDate
        {
            get
            {

                // An end earlier than 1 Jan 1900 is raised to that date and written back, so a
                // read can change the field without any event.
                if (DateTime.Compare(_endDate, new DateTime(1900, 1, 1)) < 0)
                {
                    _endDate = new DateTime(1900, 1, 1);
                }
                return _endDate;
            }
            set
            {
                bool changed = DateTime.Compare(value, _endDate) != 0;
                _endDate = value;

                if (changed)
                {
                    OnValueChanged(Prop.ReportEndDate); // raise event
                }




            }
        }
        public DateTime ReportStartTime
        {
            // This returns the whole start DateTime, date included, clamped at 1900 like
            // ReportEndDate. ReportStartDate returns the same field unclamped.
            get
            {
                if (DateTime.Compare(_startdate, new DateTime(1900, 1, 1)) < 0)
                {
                    _startdate = new DateTime(1900, 1, 1);
                }
                return _startdate;

            }
            set
            {

                // Only the time of day from value is used; the stored date stays. E.g. start 5 Mar
                // 08:00 set to 1 Jan 14:30 gives 5 Mar 14:30, and the event fires because the time
                // changed.
                bool changed = value.TimeOfDay != _startdate.TimeOfDay;
                _startdate = _startdate.Date + value.TimeOfDay;
                if (changed)
                {
                    OnValueChanged(Prop.ReportStartTime);
                }
            
            
            
            }
        }
        public DateTime ReportEndTime
        {
            // Unlike ReportEndDate, this getter does not clamp.
            get

            { return _endDate; }
            set
            {
                // As with ReportStartTime, only the time of day is replaced and compared.
                bool changed = value.TimeOfDay != _endDate.TimeOfDay;

                _endDate = _endDate.Date + value.TimeOfDay;
                if (changed)
                {
                    OnValueChanged(Prop.ReportEndTime);
                }
            
            
            
            }
        }

        /// <summary>
        /// This does the same as Increment: it moves both ends forward one interval and raises no
        /// events.
        /// </summary>
        public void NextInterval(DateInterval di)
        {
            _startdate = DateAndTime.DateAdd(di, 1, _startdate);
            _endDate = DateAndTime.DateAdd(di, 1, _endDate);
        }

        /// <summary>
        /// The receiver is unchanged; a new range shifted back by one interval is returned.
        /// </summary>
        public ReportDates GetDecremented(DateInterval di)
        {
            ReportDates RD = new ReportDates(_startdate, _endDate);
            RD.DecrementByInterval(di);
            return RD;
        }
        public void DecrementByInterval(DateInterval di)
        {
            _startdate = DateAndTime.DateAdd(di, -1, _startdate);
            _endDate = DateAndTime.DateAdd(di, -1, _endDate);

        }

        public void Increment(DateInterval di)
        {
            _startdate = DateAndTime.DateAdd(di, 1, _startdate);
            _endDate = DateAndTime.DateAdd(di, 1, _endDate);


        }

        public void SetInterval(DateInterval di, int icount)
        {
            // The end is counted from the start, e.g. start 1 Mar with Month and 2 gives end 1
            // May.
            _endDate = DateAndTime.DateAdd(di, icount, _startdate);
        }

        public void SetStartDate(DateTime dt)
        {   //keeps the time of day and the length of the range, changes the date
            // E.g. 1 Mar 06:00 to 2 Mar 06:00 moved with 10 Apr 15:00 becomes 10 Apr 06:00 to 11
            // Apr 06:00.
            TimeSpan ts = _endDate - _startdate;
            _startdate = dt.Date + _startdate.TimeOfDay;
            _endDate = _startdate + ts;

        }

        public string GetDateFromToString(bool useampm = false)
        {
            if (useampm)
            {
                return "From " + Microsoft.VisualBasic.Strings.Format(_startdate, "dd/MM/yyyy h:mm tt") + " to " + Microsoft.VisualBasic.Strings.Format(_endDate, "dd/MM/yyyy h:mm tt");

            }
            else
            {
                return "From " + Microsoft.VisualBasic.Strings.Format(_startdate, DateFMT.LongDate) + " to " + Microsoft.VisualBasic.Strings.Format(_endDate, DateFMT.LongDate);
            }
        }
        public string GetFullDatesToString()
        {
            return Microsoft.VisualBasic.Strings.Format(_startdate, "F") + " to " + Microsoft.VisualBasic.Strings.Format(_endDate, "F");
        }


        /// <summary>
        /// The start is set with no event and no clamping.
        /// </summary>
        public void SetStartDatenoUpdate(DateTime startdate)
        {
            _startdate = startdate;
        }

        public void SetendDatenoUpdate(DateTime enddate)
        {
            _endDate = enddate;
        }

        public void SetEndDateandInterval(DateTime enddate, DateInterval di, int periodcount = 1)
        {
            //period count is the number of that interval  IE Week Month
            _startdate = DateAndTime.DateAdd(di, 0 - periodcount, enddate);
            // E.g. end 31 Mar with Month and 3 gives a start of 31 Dec.
            _endDate = enddate;
        }


        public void SetstartDateandInterval(DateTime startdate, DateInterval di, int periodcount = 1)
        {
            //period count is the number of that interval  IE Week Month
            _startdate = startdate;
            _endDate = DateAndTime.DateAdd(di, periodcount, startdate);
        }


        public void SetStartEndDate(DateTime startdate, DateTime enddate)
        {
            // Each end is checked on its own, and a changed end raises both its time and its date
            // notification.
            if (DateTime.Compare(startdate, _startdate) != 0)
            {   _startdate = startdate;
                OnValueChanged(Prop.ReportStartTime);
                OnValueChanged(Prop.ReportStartDate); // raise event
            }

            if (DateTime.Compare(_endDate, enddate) != 0)
            {   _endDate = enddate ;
                OnValueChanged(Prop.ReportEndTime);
                OnValueChanged(Prop.ReportEndDate); // raise event
            }
        }
        /// <summary>
        /// Returns one interval-long range that begins periodcount periods before the period
        /// containing dtnow. For Day with a 06:00 start and now 10 Mar 08:00, the result is 9 Mar
        /// 06:00 to 10 Mar 06:00. At 05:00, daysadjustment moves it to 8 Mar to 9 Mar. Any other
        /// interval keeps today's date at the start time.
        /// </summary>
        public static ReportDates GetLastFullPeriod(DateTime StartDateTime, DateInterval di, DateTime dtnow, int periodcount = 1)
        {
            ReportDates RD = new ReportDates();
            RD._startdate = dtnow.Date + StartDateTime.TimeOfDay;

            int daysadjustment = 0;
            if (StartDateTime.TimeOfDay > dtnow.TimeOfDay)
            {
                daysadjustment = -1;
            }

            switch (di)
            {
                case DateInterval.Day:
                    RD._startdate = dtnow.Date.AddDays(daysadjustment - periodcount) + StartDateTime.TimeOfDay;
                    break;
                case DateInterval.WeekOfYear:
                    // Example: now Wednesday (3), start Monday (1) gives offset 2, taken off the
                    // day count.
                    int daysoffset = ((int)dtnow.AddDays(daysadjustment).DayOfWeek - (int)StartDateTime.DayOfWeek + 7) % 7;
                    // For a Wednesday with periodcount 1 and no adjustment, this steps back 7 + 2
                    // days to the Monday of the previous week.
                    RD._startdate = dtnow.Date.AddDays((7 * (0 - periodcount)) - daysoffset + daysadjustment) + StartDateTime.TimeOfDay;
                    break;
                case DateInterval.Month:
                    // For start day 15 and now 10 Apr, 10 - 15 < 0, so 15 Apr goes back two
                    // months: 15 Feb to 15 Mar.
                    if (((dtnow.Day - StartDateTime.Day) + daysadjustment) < 0)
                    {
                        RD._startdate = (new DateTime(dtnow.Year, dtnow.Month, StartDateTime.Day) + StartDateTime.TimeOfDay).AddMonths(0 - periodcount - 1);
                    }
                    else
                    {
                        RD._startdate = (new DateTime(dtnow.Year, dtnow.Month, StartDateTime.Day) + StartDateTime.TimeOfDay).AddMonths(0 - periodcount);
                    }

                    break;

            }
            RD._endDate = DateAndTime.DateAdd(di, 1, RD._startdate);
            return RD;
        }


        /// <summary>
        /// Returns the range that contains dtnow. It starts at today's start time, or yesterday's
        /// if now is earlier, and is then moved back to the start weekday or day of month. Day has
        /// no case and keeps that start.
        /// </summary>
        public static ReportDates GetCurrentPeriod(DateTime StartDateTime, DateInterval di, DateTime dtnow)
        {
            ReportDates RD = new ReportDates();
            RD._startdate = dtnow.Date + StartDateTime.TimeOfDay;


            if (dtnow.TimeOfDay < StartDateTime.TimeOfDay)
            {
                RD._startdate = RD._startdate.AddDays(-1);

            }
            switch (di)
            {


                case DateInterval.WeekOfYear:
                    int daysoffset = ((int)RD._startdate.DayOfWeek - (int)StartDateTime.DayOfWeek + 7) % 7;
                    RD._startdate = RD._startdate.AddDays(-daysoffset);
                    break;
                case DateInterval.Month:
                    int MonthOffset = RD._startdate.Day - StartDateTime.Day;

                    // For start day 15 and a provisional 20 Apr, the offset is 5, giving 15 Apr.
                    // For 10 Apr the offset is -5; the line gives 15 Apr, and the next step moves
                    // it to 15 Mar.
                    RD._startdate = new DateTime(RD._startdate.Year, RD._startdate.Month, RD._startdate.AddDays(0 - MonthOffset).Day) + StartDateTime.TimeOfDay;
                    if (MonthOffset < 0)
                    {
                        RD._startdate = RD._startdate.AddMonths(-1);
                    }

                    break;

            }
            RD._endDate = DateAndTime.DateAdd(di, 1, RD._startdate);
            return RD;
        }

        public override string ToString()
        {
            return DateFMT.GetLongDate(_startdate) + " to " + DateFMT.GetLongDate(_endDate);
        }
        /// <summary>
        /// These are the property names passed to OnValueChanged.
        /// </summary>
        private class Prop
        {
            public static string ReportStartDate = "ReportStartDate";
            public static string ReportEndDate = "ReportEndDate";
            public static string ReportStartTime = "ReportStartTime";
            public static string ReportEndTime = "ReportEndTime";


        }
    }
}
