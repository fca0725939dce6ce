using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Fish list tab of the spot details popup: the spot's fish as aquarium cards, the ones
    /// discovered first.
    /// </summary>
    public class SpotFishListView : UIView
    {
        public GameObject FishList;

        [Inject] private FishService fishService;

        public void SetProperties(SpotVO spotVO)
        {
            objectPool.ReturnAllPooledClildren(FishList);

            List<FishVO> fishList = fishService.GetFishList(spotVO.Definition.FishInSpot.IdList.Distinct().ToList());
            foreach (FishVO fishVO in fishList.OrderBy(f => !f.CollectionCard.IsUnlocked).ThenBy(f => f.Definition.Rarity))
            {
                if (fishVO.CollectionCard.IsUnlocked)
                {
                    GameObject haveCard = objectPool.GetPooledObject("ui", "FishCardHave");
                    haveCard.transform.SetParent(FishList.transform, false);
                    // Named as the aquarium names its cards, since both take them from one pool.
                    haveCard.name = "FishCardHave_" + fishVO.Definition.Id;
                    haveCard.GetComponent<FishCardHaveView>().SetProperties(fishVO);
                }
                else
                {
                    GameObject missingCard = objectPool.GetPooledObject("ui", "FishCardMissing");
                    missingCard.transform.SetParent(FishList.transform, false);
                    missingCard.GetComponent<FishCardMissingView>().SetProperties(fishVO);
                }
            }
        }
    }
}
