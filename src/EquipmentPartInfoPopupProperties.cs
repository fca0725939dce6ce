/*
 * Carries the equipment part that EquipmentPartInfoPopupView shows and upgrades.
 */
namespace Briletec
{
    public class EquipmentPartInfoPopupProperties : IPopupProperties
    {
        public readonly EquipmentVO EquipmentVO;

        public EquipmentPartInfoPopupProperties(EquipmentVO equipmentVO)
        {
            EquipmentVO = equipmentVO;
        }
    }
}
