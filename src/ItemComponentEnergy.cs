/*
 * Item that, like currency, collects itself half a second after a regular reveal, and again after
 * OnOutOfTurns if already revealed. Its reveal sound is the common rarity sound.
 */
using TMPro;
using UnityEngine;

namespace Briletec
{
    public class ItemComponentEnergy : ItemComponent
    {
        protected override void CreateAttentionLayer()
        {
            var layer = prefabFactory.Create("ui", "AttentionLayerStars");
            layer.transform.SetParent(gameObject.transform, false);
            attentionLayer = layer.GetComponent<AttentionLayer>();
        }

        protected override void OnReveal(bool isRegularReveal)
        {
            if (isRegularReveal)
            {
                boxCollider.enabled = true;
                StartCoroutine(CollectAutomatically(0.5f));
            }
        }

        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GP_RarityLong_COMMON);
        }

        protected override void OnCollect()
        {
            var effect = prefabFactory.Create("ui", "CollectItemEffect").GetComponentInChildren<ItemCollectEffectView>();

            // Only Item_Energy shows a plus-Amount label; any other type handled here shows the
            // sprite with empty text.
            if (LevelItem.Type == LevelItemType.Item_Energy)
            {
                effect.Play(transform.position, GetComponent<SpriteRenderer>().sprite, L10N.GetTextId("Common_PlusValue", L10N.FormatNumber(LevelItem.Amount)));
            }
            else
            {
                effect.Play(transform.position, GetComponent<SpriteRenderer>().sprite, string.Empty);
            }
        }

        public override void OnOutOfTurns()
        {
            // cancel remaining actions
            StopAllCoroutines();

            // action in progress: collect
            if (LevelItem.IsRevealed)
            {
                StartCoroutine(CollectAutomatically(0.5f));
            }
        }
    }
}
