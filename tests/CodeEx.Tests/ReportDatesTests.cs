/*
 * Pins down ReportDates: which setters raise PropertyChanged and when, how the range moves and
 * resizes by a VB DateInterval, how the current and last full periods are found from an anchor
 * date and a given now, and how the range is written as text. Every date is in 2026 unless stated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CodeEx.DateTimes;
using Microsoft.VisualBasic;
using Xunit;

namespace CodeEx.Tests
{
    public class ReportDatesTests
    {
        /// <summary>
        /// A date in 2026 with zero seconds unless another year is given.
        /// </summary>
        static DateTime D(int month, int day, int hour, int minute = 0, int year = 2026)
        {
            return new DateTime(year, month, day, hour, minute, 0);
        }

        static void AssertRange(ReportDates rd, DateTime start, DateTime end)
        {
            Assert.Equal(start, rd.ReportStartDate);
            Assert.Equal(end, rd.ReportEndDate);
        }

        [Fact]
        public void SettersRaiseChangeEventsOnRealChangesOnly()
        {
            ReportDates rd = new ReportDates(D(12, 1, 9), D(12, 2, 9));
            List<string> seen = new List<string>();
            rd.PropertyChanged += (s, e) => seen.Add(e.PropertyName);

            rd.ReportStartDate = D(12, 1, 9);
            rd.ReportEndDate = D(12, 3, 9);
            rd.SetStartEndDate(D(11, 30, 9), D(12, 3, 9));
            // Setting the same start raises nothing; SetStartEndDate with only the start changed
            // raises ReportStartTime then ReportStartDate, and nothing for the unchanged end.
            Assert.Equal(new[] { "ReportEndDate", "ReportStartTime", "ReportStartDate" }, seen);
        }

        [Fact]
        public void TimeSettersStoreBeforeTheyRaise()
        {
            ReportDates rd = new ReportDates(D(12, 1, 9), D(12, 2, 9));
            List<DateTime> seen = new List<DateTime>();
            // The handler reads the property during the event, so the values show that the new
            // time is stored before the event is raised.
            rd.PropertyChanged += (s, e) => seen.Add(e.PropertyName == "ReportStartTime" ? rd.ReportStartTime : rd.ReportEndTime);

            rd.ReportStartTime = D(5, 5, 10, 30);
            rd.ReportStartTime = D(6, 6, 10, 30);
            rd.ReportEndTime = D(5, 5, 11, 45);
            // The time setters take only the time of day: 10:30 on 5 May becomes 1 Dec 10:30.
            // Setting 10:30 again from 6 June raises nothing, so just two events are seen.
            Assert.Equal(new[] { D(12, 1, 10, 30), D(12, 2, 11, 45) }, seen);
        }

        [Fact]
        public void RangeMovesAndResizes()
        {
            ReportDates rd = new ReportDates(D(3, 1, 9), D(3, 2, 9));
            // NextInterval moves the whole range one day on: 1–2 March becomes 2–3 March.
            rd.NextInterval(DateInterval.Day);
            AssertRange(rd, D(3, 2, 9), D(3, 3, 9));
            rd.Increment(DateInterval.WeekOfYear);
            AssertRange(rd, D(3, 9, 9), D(3, 10, 9));
            // GetDecremented returns a copy one month earlier; the next check shows rd itself
            // still starts on 9 March.
            AssertRange(rd.GetDecremented(DateInterval.Month), D(2, 9, 9), D(2, 10, 9));
            // SetInterval keeps the start and sets the end 3 hours later: 09:00 to 12:00.
            rd.SetInterval(DateInterval.Hour, 3);
            AssertRange(rd, D(3, 9, 9), D(3, 9, 12));
            // SetStartDate takes the day from its argument but keeps the 09:00 time and the 3-hour
            // length.
            rd.SetStartDate(D(3, 5, 0));
            AssertRange(rd, D(3, 5, 9), D(3, 5, 12));
            // The end is fixed and the start counted back two months: 31 March to 31 January.
            rd.SetEndDateandInterval(D(3, 31, 9), DateInterval.Month, 2);
            AssertRange(rd, D(1, 31, 9), D(3, 31, 9));
            rd.SetstartDateandInterval(D(1, 31, 9), DateInterval.Month);
            // One month on from 31 January gives 28 February, as 2026 is not a leap year.
            AssertRange(rd, D(1, 31, 9), D(2, 28, 9));
        }

        [Fact]
        public void CurrentAndLastFullPeriods()
        {
            DateTime monthAnchor = D(1, 15, 9);
            // The current month period is the one containing now, anchored on the 15th at 09:00:
            // on 10 Dec it runs 15 Nov to 15 Dec.
            AssertRange(ReportDates.GetCurrentPeriod(monthAnchor, DateInterval.Month, D(12, 10, 10)), D(11, 15, 9), D(12, 15, 9));
            // By 20 Dec that period is over, so it is the last full one.
            AssertRange(ReportDates.GetLastFullPeriod(monthAnchor, DateInterval.Month, D(12, 20, 10)), D(11, 15, 9), D(12, 15, 9));
            // Day periods keep only the anchor's time: at 08:00 on 16 Dec the current day began 15
            // Dec 09:00.
            AssertRange(ReportDates.GetCurrentPeriod(monthAnchor, DateInterval.Day, D(12, 16, 8)), D(12, 15, 9), D(12, 16, 9));
            AssertRange(ReportDates.GetLastFullPeriod(monthAnchor, DateInterval.Day, D(12, 16, 10)), D(12, 15, 9), D(12, 16, 9));
            // On 10 Dec the period containing now is not over, so the last full one is a month
            // earlier: 15 Oct to 15 Nov.
            AssertRange(ReportDates.GetLastFullPeriod(monthAnchor, DateInterval.Month, D(12, 10, 10)), D(10, 15, 9), D(11, 15, 9));
            AssertRange(ReportDates.GetLastFullPeriod(monthAnchor, DateInterval.Month, D(12, 14, 8)), D(10, 15, 9), D(11, 15, 9));
            // At 08:00 on 15 Dec, before the 09:00 anchor time, the current period still ends at
            // 15 Dec 09:00.
            AssertRange(ReportDates.GetCurrentPeriod(monthAnchor, DateInterval.Month, D(12, 15, 8)), D(11, 15, 9), D(12, 15, 9));

            DateTime monday = D(12, 7, 9);
            // Weeks keep the anchor's weekday: Wednesday 16 Dec falls in the week from Monday 14
            // Dec.
            AssertRange(ReportDates.GetCurrentPeriod(monday, DateInterval.WeekOfYear, D(12, 16, 10)), D(12, 14, 9), D(12, 21, 9));
            AssertRange(ReportDates.GetLastFullPeriod(monday, DateInterval.WeekOfYear, D(12, 16, 10)), D(12, 7, 9), D(12, 14, 9));
            // Sunday, and Monday before the start time: still the week that began on the last Monday.
            AssertRange(ReportDates.GetCurrentPeriod(monday, DateInterval.WeekOfYear, D(12, 20, 10)), D(12, 14, 9), D(12, 21, 9));
            AssertRange(ReportDates.GetLastFullPeriod(monday, DateInterval.WeekOfYear, D(12, 21, 8)), D(12, 7, 9), D(12, 14, 9));
        }

        [Fact]
        public void RangeAsText()
        {
            // Invariant culture keeps day and month names and separators the same on any machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            ReportDates rd = new ReportDates(D(12, 7, 9), D(12, 14, 17, 30));
            // Passing true gives the short day-first form with a 12-hour clock; the default gives
            // weekday and month names with a 24-hour clock.
            Assert.Equal("From 07/12/2026 9:00 AM to 14/12/2026 5:30 PM", rd.GetDateFromToString(true));
            Assert.Equal("From Monday, 7 December 2026 09:00 to Monday, 14 December 2026 17:30", rd.GetDateFromToString());
            Assert.Equal("Monday, 7 December 2026 09:00 to Monday, 14 December 2026 17:30", rd.ToString());
            // ToString drops the From prefix; GetFullDatesToString pads the day to two digits and
            // adds seconds.
            Assert.Equal("Monday, 07 December 2026 09:00:00 to Monday, 14 December 2026 17:30:00", rd.GetFullDatesToString());
        }
    }
}
