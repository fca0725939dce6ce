/*
 * Carries the equipment set that the cast minigame passes on with its cast result to level
 * generation.
 */
namespace Briletec
{
	public class SpotStartMinigamePopupProperties : IPopupProperties
	{
		public readonly EquipmentSetVO EquipmentSetVO;


		public SpotStartMinigamePopupProperties (EquipmentSetVO equipmentSetVO)
		{
			EquipmentSetVO = equipmentSetVO;
		}
	}
}
