/*
 * Grid fish item. While hidden it shows only a ripple scaled by size category. On reveal it shows
 * the fish sprite tinted by rarity and scaled by the same category. A regular reveal also turns
 * off grid movement and turns blocking back on. Collecting shows no popup.
 */
using DG.Tweening;
using UnityEngine;

namespace Briletec
{
    public class ItemComponentFish : ItemComponent
    {
        public GameObject FishItem;
        public SpriteRenderer Fishrenderer;
        /// <summary>
        /// Both tables are indexed by FishSizeCategory cast to int, so the category must lie in
        /// 0..6. For example, category 3 gives a ripple scale of 0.85 and a fish scale of 0.65.
        /// </summary>
        private static float[] rippleSizeFactor = new float[7] {
            0.7f,
            0.75f,
            0.8f,
            0.85f,
            0.9f,
            0.95f,
            1f
        };
        private static float[] fishSizeFactor = new float[7] {
            0.4f,
            0.45f,
            0.5f,
            0.65f,
            0.8f,
            1f,
            1.2f
        };

        public FishLevelItem FishLevelItem { get { return LevelItem as FishLevelItem; } }

        protected override void CreateAttentionLayer()
        {
            var layer = prefabFactory.Create("ui", "AttentionLayerRipple");
            layer.transform.SetParent(gameObject.transform, false);
            attentionLayer = layer.GetComponent<AttentionLayer>();
        }

        protected override void OnSpawn()
        {
            FishItem.SetActive(false);
            attentionLayer.transform.localScale = Vector3.one * rippleSizeFactor[(int)FishLevelItem.FishSizeCategory];

            // Blocking stays off while the fish is hidden and comes back only on a regular reveal.
            if (gridBlocker)
            {
                gridBlocker.enabled = false;
            }
        }

        protected override void OnReveal(bool isRegularReveal)
        {
            FishItem.SetActive(true);
            Fishrenderer.color = RarityColor.GetFishColorGrid(LevelItem.Rarity);
            Fishrenderer.transform.localScale = Vector3.one * fishSizeFactor[(int)FishLevelItem.FishSizeCategory];

            if(isRegularReveal)
            {
                boxCollider.enabled = true;
                // A GridMover is required on this object, since the result of GetComponent is used
                // directly.
                GetComponent<GridMover>().enabled = false;

                if (gridBlocker)
                {
                    gridBlocker.enabled = true;
                }
            }
        }

        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GetFindFishSfx(FishLevelItem.Rarity));
        }

        protected override void OnCollect()
        {
        }

    }
}
