/*
 * Holds no data. It exists only as the properties object for the fishground unlock popup.
 */
namespace Briletec
{
	public class UnlockFishgroundPopupProperties : IPopupProperties
	{
		public UnlockFishgroundPopupProperties ()
		{
		}
	}
}
