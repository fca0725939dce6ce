/*
 * Local notification kinds with explicit codes from 100 to 104.
 */
using UnityEngine;

namespace Briletec
{
	public enum LocalNotificationType
	{
		OneDayReminder = 100,
		EnergyIsFull = 101,
		ShipsReady = 102,
		ShipsLeftToSend = 103,
		SevenDayReminder = 104
	}
}
