/*
 * Plus and minus item variants that collect themselves as soon as a regular reveal happens. They
 * differ only in the attention-layer prefab, the reveal sound, and whether the popup uses the plus
 * or minus value template with the item Amount.
 */
using TMPro;
using UnityEngine;

namespace Briletec
{
    public class ItemComponenTurnsPlus : ItemComponent
    {
        protected override void CreateAttentionLayer()
        {
            // Runs only when Awake finds no AttentionLayer child. Passing false to SetParent keeps
            // the prefab's local transform, so the layer sits relative to the item.
            var layer = prefabFactory.Create("ui", "AttentionLayerStars");
            layer.transform.SetParent(gameObject.transform, false);
            attentionLayer = layer.GetComponent<AttentionLayer>();
        }

        protected override void OnReveal(bool isRegularReveal)
        {
            // A non-regular reveal leaves the item on the grid, uncollected.
            if (isRegularReveal)
            {
                Collect();
            }
        }

        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GP_RarityLong_COMMON);
        }

        protected override void OnCollect()
        {
            // The popup is a new prefab instance that destroys itself after its animation. It
            // shows this item's sprite and the Amount formatted by L10N.
            var effect = prefabFactory.Create("ui", "CollectItemEffect").GetComponentInChildren<ItemCollectEffectView>();
            effect.Play(transform.position, GetComponent<SpriteRenderer>().sprite, L10N.GetTextId("Common_PlusValue", L10N.FormatNumber(LevelItem.Amount)));
        }
    }

    public class ItemComponenTurnsMinus : ItemComponent
    {
        protected override void CreateAttentionLayer()
        {
            var layer = prefabFactory.Create("ui", "AttentionLayerStars_Negative");
            layer.transform.SetParent(gameObject.transform, false);
            attentionLayer = layer.GetComponent<AttentionLayer>();
        }

        protected override void OnReveal(bool isRegularReveal)
        {
            if (isRegularReveal)
            {
                Collect();
            }
        }

        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GP_FindBadElement);
        }

        protected override void OnCollect()
        {
            var effect = prefabFactory.Create("ui", "CollectItemEffect").GetComponentInChildren<ItemCollectEffectView>();
            effect.Play(transform.position, GetComponent<SpriteRenderer>().sprite, L10N.GetTextId("Common_MinusValue", L10N.FormatNumber(LevelItem.Amount)));
        }
    }
}
