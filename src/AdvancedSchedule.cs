using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections;
using WellaVio.Plugins;

namespace WellaVio
{
	public class AdvancedSchedule
	{
		ArrayList slots = new ArrayList();

		public AdvancedSchedule()
		{
		}

		public void AddTimeSlot(TimeSlot t)
		{
			slots.Add(t);
		}

		public long NextPlayTime(long now)
		{
			DateTime dt = new DateTime(now);
			TimeSlot t = GetBestSlot(dt);
			return t.NextStartTime(dt);
		}

		/// <summary>
		/// Slots are expected in week order. Returns the first slot that falls later in the week,
		/// or on the same day and has not ended; otherwise it wraps back to slot 0.
		/// </summary>
		public TimeSlot GetBestSlot(DateTime now)
		{
			// With no slots, the result is a slot built from default DateTime values.
			if (slots.Count == 0) return new TimeSlot(new DateTime(),new DateTime());
			int day = (int)now.DayOfWeek;

			if (slots.Count == 1) return (TimeSlot)slots[0];

			for (int i = 0;i < slots.Count;i++)
			{
				TimeSlot t = (TimeSlot)slots[i];
				if (t.DayOfWeek > day) return t;
				if (t.DayOfWeek == day)
				{
					if (t.BeforeEndTime(now)) return t;
				}
			}
			return (TimeSlot)slots[0];
		}
	}
}
