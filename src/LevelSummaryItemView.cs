/*
 * Fills one row of the level summary with the fish icon and its rarity stars, tinted black when
 * the fish was not caught. For a caught fish, the size category icon grows in after a delay set by
 * the row index. The catch-of-the-day mark also grows in when it applies and the player's level
 * allows it. A rarity sound plays with the same delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
namespace Briletec
{
    public class LevelSummaryItemView : UIView
    {
        public Image RarityStarsImage;
        public Image FishImage;
        public Image SizeCategoryImage;
        public Image COTDImage;

        [Inject]
        PlayerService playerService;

        public void SetProperties(ILevelItem levelItem, bool isFound, bool isCOTD, int index)
        {
            // The cast expects a FishLevelItem; any other level item throws here.
            FishLevelItem fishLevelItem = (FishLevelItem)levelItem;

            FishVO fishVO = fishLevelItem.FishVO;

            this.RarityStarsImage.sprite = base.iconFactory.CreateRarityStarsRound(fishVO.Rarity);
            this.FishImage.sprite = base.iconFactory.CreateItemIcon(fishVO);
            
            this.FishImage.color = isFound ? UnityEngine.Color.white : UnityEngine.Color.black;

            // Both markers start at scale zero, so uncaught rows never show them and caught rows
            // can grow them in.
            this.SizeCategoryImage.transform.localScale = UnityEngine.Vector3.zero;
            this.COTDImage.transform.localScale = UnityEngine.Vector3.zero;
            
            if (isFound)
            {
                this.SizeCategoryImage.sprite = base.iconFactory.CreateFishSizeCategoryIcon(fishLevelItem.FishSizeCategory);

                // Rows are staggered by 0.3 seconds each; for example, the row at index 3 starts
                // 0.9 seconds after the row at index 0.
                float delay = index * 0.3F;
                
                this.SizeCategoryImage.transform.DOScale(UnityEngine.Vector3.one, 0.5f).SetDelay(delay);

                if (isCOTD && playerService.IsAtLeastLevel(LevelRestrictions.MinLevelTimedQuests))
                {
                    this.COTDImage.transform.DOScale(Vector3.one, 0.5f).SetDelay(delay);
                }

                this.soundService.PlaySfx(SoundId.GetRarityShortSfx(fishVO.Rarity), false, delay);
            }
        }   
    }
}
