/*
 * Carries the id of the ship whose icon the ship unlock popup shows.
 */
namespace Briletec
{
	public class UnlockShipPopupProperties : IPopupProperties
	{
		public readonly int ShipId;


		public UnlockShipPopupProperties (int shipId)
		{
			ShipId = shipId;
		}
	}
}
