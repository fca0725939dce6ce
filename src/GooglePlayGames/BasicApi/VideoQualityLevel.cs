/*
 * Video quality levels. Unknown is -1, so the zero default is SD.
 */
namespace GooglePlayGames.BasicApi
{
	public enum VideoQualityLevel
	{
		Unknown = -1,
		SD = 0,
		HD = 1,
		XHD = 2,
		FullHD = 3
	}
}
