/*
 * Demo run: finds the last full week anchored on Monday 09:00 and prints it, writes that range as
 * a CSV header and row through two column descriptions, then asks the scheduler when the next
 * 15-minute upload falls.
 */
using System;
using System.Collections.Generic;
using CodeEx.Columns;
using CodeEx.DateTimes;
using Microsoft.VisualBasic;

namespace Example
{
    class Program
    {
        /// <summary>
        /// Plain settable schedule so Main can give a start of today, a 15-minute step and a last
        /// upload one hour ago.
        /// </summary>
        class Schedule : Timesheduler.ITimeScheduler
        {
            public DateTime StartTime { get; set; }
            public int RequestFrequency { get; set; }
            public DateTime LastUploadDate { get; set; }
        }

        static void Main()
        {
            // The last full week, anchored on Monday 7 Dec 2026 at 09:00.
            ReportDates week = ReportDates.GetLastFullPeriod(new DateTime(2026, 12, 7, 9, 0, 0), DateInterval.WeekOfYear, DateTime.Now);
            Console.WriteLine("Last full week: " + week.GetDateFromToString());

            // Headers come from the captions From and To; only the end date gets the
            // day/month/year pattern.
            List<ColInfo> cols = new List<ColInfo>
            {
                new ColInfo("20", "ReportStartDate", "From"),
                new ColInfo("20", "ReportEndDate", CodeEx.STypes.FormatType.None, "dd/MM/yyyy", "To"),
            };
            Console.WriteLine(CSV.GetColNames(cols));
            Console.WriteLine(CSV.Getvalues(week, cols));

            Schedule sc = new Schedule { StartTime = DateTime.Today, RequestFrequency = 15, LastUploadDate = DateTime.Now.AddHours(-1) };
            bool due = false;
            // due is passed by reference and comes back set when the upload is due; the third
            // argument is given as null.
            DateTime next = Timesheduler.GetNextDateMinutes(sc, ref due, null);
            Console.WriteLine("Next upload: " + next + (due ? " (due now)" : ""));
        }
    }
}
