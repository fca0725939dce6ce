/*
 * Gender values for GameAnalytics with explicit codes. Undefined is zero, the default value.
 */
namespace GameAnalyticsSDK {
	public enum GAGender {
		Undefined = 0,
		male = 1,
		female = 2
	}
}
