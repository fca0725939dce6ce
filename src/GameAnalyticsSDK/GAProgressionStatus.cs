/*
 * Progression event statuses for GameAnalytics. Undefined is the zero default.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}
}
