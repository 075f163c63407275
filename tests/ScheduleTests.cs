using System;
using WellaVio;
using WellaVio.Plugins;
using Xunit;

namespace WellaVio.Tests
{
	public class ScheduleTests
	{
		[Fact]
		public void NextPlayTimeIsTheNextWeeklySlot()
		{
			// Monday and Wednesday, 10:00 to 11:00, in week order as Campaign adds them.
			AdvancedSchedule schedule = new AdvancedSchedule();
			// Only the weekday and the time of day count: 1 January 2024 is a Monday and the 3rd a
			// Wednesday.
			schedule.AddTimeSlot(new TimeSlot(new DateTime(2024, 1, 1, 10, 0, 0), new DateTime(2024, 1, 1, 11, 0, 0)));
			schedule.AddTimeSlot(new TimeSlot(new DateTime(2024, 1, 3, 10, 0, 0), new DateTime(2024, 1, 3, 11, 0, 0)));

			DateTime sunday = new DateTime(2026, 12, 13, 9, 0, 0);
			DateTime mondayInSlot = new DateTime(2026, 12, 14, 10, 30, 0);
			DateTime thursday = new DateTime(2026, 12, 17, 9, 0, 0);
			Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0).Ticks, schedule.NextPlayTime(sunday.Ticks));
			// A time inside a slot is returned as it is.
			Assert.Equal(mondayInSlot.Ticks, schedule.NextPlayTime(mondayInSlot.Ticks));
			// Thursday 17th is past both slots, so the answer is the next Monday, the 21st.
			Assert.Equal(new DateTime(2026, 12, 21, 10, 0, 0).Ticks, schedule.NextPlayTime(thursday.Ticks));

			// A lone slot that has ended today comes back next week.
			AdvancedSchedule weekly = new AdvancedSchedule();
			weekly.AddTimeSlot(new TimeSlot(new DateTime(2024, 1, 1, 10, 0, 0), new DateTime(2024, 1, 1, 11, 0, 0)));
			Assert.Equal(new DateTime(2026, 12, 21, 10, 0, 0).Ticks, weekly.NextPlayTime(new DateTime(2026, 12, 14, 11, 30, 0).Ticks));
		}
	}
}
