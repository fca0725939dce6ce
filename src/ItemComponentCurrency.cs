/*
 * Base for currency items. A regular reveal enables the collider and collects after half a second,
 * and the popup shows the Amount. OnOutOfTurns cancels the pending delay and restarts it for an
 * already revealed item, so revealed currency is still collected.
 */
using TMPro;
using UnityEngine;

namespace Briletec
{
    public class ItemComponentCurrency : ItemComponent
    {
        protected override void CreateAttentionLayer()
        {
            var layer = prefabFactory.Create("ui", "AttentionLayerStars");
            layer.transform.SetParent(gameObject.transform, false);
            attentionLayer = layer.GetComponent<AttentionLayer>();
        }

        protected override void OnReveal(bool isRegularReveal)
        {
            if(isRegularReveal)
            {
                boxCollider.enabled = true;
                // With the collider on, a tap can collect before the delay through OnTouchTap, if
                // LevelItem.IsCollectable.
                StartCoroutine(CollectAutomatically(0.5f));
            }
        }

        protected override void OnCollect()
        {
            var effect = prefabFactory.Create("ui", "CollectItemEffect").GetComponentInChildren<ItemCollectEffectView>();
            effect.Play(transform.position, GetComponent<SpriteRenderer>().sprite, L10N.GetTextId("Common_PlusValue", L10N.FormatNumber(LevelItem.Amount)));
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
