/*
 * Carries the spot whose island and name the spot unlock popup shows.
 */
namespace Briletec
{
	public class UnlockSpotPopupProperties : IPopupProperties
	{
		public readonly SpotVO SpotVO;


		public UnlockSpotPopupProperties (SpotVO spotVO)
		{
			SpotVO = spotVO;
		}
	}
}
