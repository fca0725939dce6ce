/*
 * Holds one timer's id, end time, starting duration and local flag. It reports the time left for
 * display and converts to and from TimerPO.
 */
using System;
using Briletec.Persistence;

namespace Briletec
{
	public class TimerVO
	{
		public string TimerId;
		public DateTime EndTimestamp;
		public int OriginalDuration;
		public bool IsLocalTimer;

		public TimeSpan GetTimeLeft()
		{
			// Negative once the end time has passed, until TimerService removes the timer on its
			// next Tick.
			return EndTimestamp.Subtract(DateTime.Now);
		}

		public string GetTimeLeftStringFull()
		{
			return L10N.GetTimeLeftStringFull(GetTimeLeft());
		}

		public string GetTimeLeftStringCompact()
		{
			return L10N.GetTimeLeftStringCompact(GetTimeLeft());
		}

		public TimerVO FillFromPO(TimerPO po)
		{
			TimerId = po.TimerId;
			// FromBinary keeps the stored DateTime kind. IsLocalTimer is not stored and stays
			// false.
			EndTimestamp = DateTime.FromBinary(po.EndTimestamp);
			OriginalDuration = po.OriginalDuration;
			return this;
		}

		public TimerPO GetPO()
		{
			TimerPO po = new TimerPO {
				TimerId = TimerId,
				EndTimestamp = EndTimestamp.ToBinary(),
				OriginalDuration = OriginalDuration
			};

			return po;
		}
	}
}
