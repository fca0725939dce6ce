/*
 * Severity levels for error events sent to GameAnalytics, with Undefined as zero.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}
}
