/*
 * Shows an equipment type's illustration and fills a fixed set of part tiles with the upgradeable
 * parts of that type.
 */
namespace Briletec
{
    using System.Collections.Generic;
    using UnityEngine.UI;

    public class EquipmentTypeItemView : UIView
    {
        public List<EquipmentPartItemView> PartList;
        public Image TypeIllustration;

        public void SetProperties(EquipmentTypeEnum equipmentTypeEnum, EnvironmentCategoryEnum environmentCategory, List<EquipmentVO> partList)
        {
            TypeIllustration.sprite = iconFactory.CreateEnvironmentEquipmentIcon(environmentCategory, equipmentTypeEnum);

            // The counter advances only on upgradeable parts. For parts A (upgradeable), B (not)
            // and C (upgradeable), A fills tile 0 and C fills tile 1, so PartList needs one tile
            // per upgradeable part.
            int counter = 0;
            foreach (EquipmentVO vo in partList)
            {
                if (vo.Definition.IsUpgradeable)
                {
                    EquipmentPartItemView itemView = PartList[counter];
                    itemView.SetProperties(vo);
                    counter++;
                }
            }
        }
    }
}
