/*
 * Resource flow direction for GameAnalytics: Source adds and Sink removes. Undefined is zero.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	}
}
