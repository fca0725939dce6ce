/*
 * Video capture modes. Unknown is -1, so the zero default means File.
 */
namespace GooglePlayGames.BasicApi
{
	public enum VideoCaptureMode
	{
		Unknown = -1,
		File = 0,
		Stream = 1
	}
}
