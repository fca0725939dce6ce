using TMPro;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// The boss fish of a spot in the spot details popup, shown as a silhouette until caught.
    /// </summary>
    public class BossfishLayerView : UIView
    {
        public ItemIconWidget ItemIconWidget;
        public TextMeshProUGUI NameText;
        public GameObject CaughtLayer;

        [Inject] private FishService fishService;

        public void SetProperties(SpotVO spotVO)
        {
            FishVO bossFishVO = fishService.GetFish(spotVO.Definition.BossFishId);
            bool isCaught = spotVO.IsBossFishCaught();

            ItemIconWidget.SetItem(bossFishVO, isCaught);
            NameText.text = stringFactory.GetFishName(bossFishVO.Definition.Id, isCaught);
            CaughtLayer.SetActive(isCaught);
        }
    }
}
