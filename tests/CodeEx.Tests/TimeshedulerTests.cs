/*
 * Checks how GetNextDateMinutes places the next upload on a grid of RequestFrequency-minute steps
 * counted from StartTime, and when it reports the upload as due.
 */
using System;
using CodeEx.DateTimes;
using Xunit;

namespace CodeEx.Tests
{
    public class TimeshedulerTests
    {
        class Schedule : Timesheduler.ITimeScheduler
        {
            public DateTime StartTime { get; set; }
            public int RequestFrequency { get; set; }
            public DateTime LastUploadDate { get; set; }
        }

        [Fact]
        public void NextUploadFollowsTheLastOne()
        {
            DateTime now = DateTime.Now;
            // Start 20 minutes ago with 15-minute steps and an upload just now.
            Schedule sc = new Schedule { StartTime = now.AddMinutes(-20), RequestFrequency = 15, LastUploadDate = now };
            bool due = true;
            DateTime next = Timesheduler.GetNextDateMinutes(sc, ref due, null);
            Assert.False(due);
            // The step at start+15 is already past and covered by that upload, so the next is
            // start+30 and due turns false.
            Assert.Equal(sc.StartTime.AddMinutes(30), next);
        }

        [Fact]
        public void BlockEndedSecondsAgoIsDueAtItsStart()
        {
            // Start 20 seconds ahead and no upload for two hours.
            Schedule sc = new Schedule { StartTime = DateTime.Now.AddSeconds(20), RequestFrequency = 15, LastUploadDate = DateTime.Now.AddHours(-2) };
            bool due = false;
            DateTime next = Timesheduler.GetNextDateMinutes(sc, ref due, null);
            Assert.True(due);
            // The step 15 minutes before the start is already past with no upload since, so it is
            // returned and due comes back true.
            Assert.Equal(sc.StartTime.AddMinutes(-15), next);
        }
    }
}
