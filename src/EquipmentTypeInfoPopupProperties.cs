/*
 * Names the equipment type and the environment category whose equipment set
 * EquipmentTypeInfoPopupView reads; both also filter its update signal.
 */
namespace Briletec
{
    public class EquipmentTypeInfoPopupProperties : IPopupProperties
    {
        public readonly EquipmentTypeEnum EquipmentTypeEnum;
        public readonly EnvironmentCategoryEnum EnvironmentCategory;

        public EquipmentTypeInfoPopupProperties(EquipmentTypeEnum equipmentTypeEnum, EnvironmentCategoryEnum environmentCategory)
        {
            EquipmentTypeEnum = equipmentTypeEnum;
            EnvironmentCategory = environmentCategory;
        }
    }
}
