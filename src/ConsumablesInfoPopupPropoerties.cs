/*
 * Carries the consumable to show into ConsumablesInfoPopupView, which casts its properties to this
 * type.
 */
namespace Briletec
{
    public class ConsumablesInfoPopupPropoerties : IPopupProperties
    {
        public readonly EquipmentVO EquipmentVO;

        public ConsumablesInfoPopupPropoerties(EquipmentVO equipmentVO)
        {
            this.EquipmentVO = equipmentVO;
        }
    }
}
