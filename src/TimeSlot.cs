using System;

namespace WellaVio.Plugins
{
	/// <summary>
	/// A slot that comes back every week, on the start's weekday, from the start's time of day
	/// to the end's.
	/// </summary>
	public class TimeSlot
	{
		private DateTime startTime;
		private DateTime endTime;

		public TimeSlot(DateTime startTime, DateTime endTime)
		{
			this.startTime = startTime;
			this.endTime = endTime;
		}

		public int DayOfWeek
		{
			get { return (int)startTime.DayOfWeek; }
		}

		public bool BeforeEndTime(DateTime now)
		{
			return now.TimeOfDay < endTime.TimeOfDay;
		}

		/// <summary>
		/// Returned in DateTime ticks: now itself while now is inside the slot.
		/// </summary>
		public long NextStartTime(DateTime now)
		{
			int days = (DayOfWeek - (int)now.DayOfWeek + 7) % 7;
			DateTime next = now.Date.AddDays(days).Add(startTime.TimeOfDay);
			if (next < now)
			{
				if (BeforeEndTime(now)) return now.Ticks;
				next = next.AddDays(7);
			}
			return next.Ticks;
		}
	}
}
