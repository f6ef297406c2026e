using System;

using System.Linq;
using Microsoft.VisualBasic;
using CR.Logging;

namespace CodeEx.DateTimes
{
    public class Timesheduler
    {
        public Timesheduler()
        {
            
        }

        //scheduler
        //takes startime now
        //how frequently to run
        //next date calc
        // say now =5:00
        //count minutes from yesterday 5:00
        // 10:00 is 10 hours from yesterdat 5:00 is 600 minutes
        //say it runs every 15 requests
        //floor 600/15 = 40 thats 40 block
        //block 40 40*15
        //so round down 40 blpock to get time now

        //check if this time is less than the last and update lasttime to thatg


        public static DateTime GetNextDateMinutes(ITimeScheduler sc, ref bool bshouldupload, LoggingClass logger)
        {
            DateTime dtnow = DateAndTime.Now;
            DateTime dtyesterday =StarttimeYesterday(dtnow, sc);
            // Whole minutes since the start time yesterday, counted down so roundedNow never
            // lands after now.
            long tsmins = (long)Math.Floor((dtnow - dtyesterday).TotalMinutes);
            int frequency = 1;
            // A frequency of zero or less is treated as one minute so the division below never
            // divides by zero.
            if (sc.RequestFrequency > 0)
            {
                frequency = sc.RequestFrequency;
            }
            // Example: 600 minutes at frequency 15 gives 40 blocks, so roundedNow is yesterday's
            // start plus 600 minutes.
            long lastblocks = (long)Math.Floor(tsmins / (double)(frequency)); // number of whole frequency blocks
            DateTime roundedNow = DateAndTime.DateAdd(DateInterval.Minute, lastblocks * frequency, dtyesterday);


            DateTime nextupload;
            //roundedNow is always lagging
            if (DateTime.Compare(sc.LastUploadDate, roundedNow) < 0)
            {

                nextupload = roundedNow;
            }
            else
            {
                nextupload = DateAndTime.DateAdd(DateInterval.Minute, frequency, roundedNow);

            }

            // bshouldupload is true once now has reached the due time; the due time is returned
            // either way.
            bshouldupload = (DateTime.Compare(dtnow, nextupload) >= 0);
            return nextupload;
        }
        static DateTime StarttimeYesterday(DateTime dt, ITimeScheduler sc)
        {
            return dt.Date.AddDays(-1) + sc.StartTime.TimeOfDay;
        }

        public interface ITimeScheduler
        {
            DateTime StartTime
            {
                get;
                set;
            }

            int RequestFrequency
            {
                get;
                set;
            }



            DateTime LastUploadDate
            {
                get;
                set;
            }

        }
    }


}
