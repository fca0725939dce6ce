/*
 * Equipment item whose sprite is built from its level item by IconFactory at spawn. It uses a
 * smoke attention layer and a rarity-based reveal sound, and collects itself half a second after a
 * regular reveal.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;
using TMPro;

namespace Briletec
{
    public class ItemComponentEquipment : ItemComponent
    {
        /// <summary>
        /// This is null when LevelItem is not an EquipmentItem, and PlayRevealSound dereferences
        /// it, so the component expects an EquipmentItem.
        /// </summary>
        public EquipmentItem EquipmentItem { get { return LevelItem as EquipmentItem; } }

        [Inject]
        private IconFactory iconFactory;

        protected override void OnSpawn()
        {
            // Spawn has already disabled the renderer, so this icon first appears at Reveal.
            ItemSpriteRenderer.sprite = iconFactory.CreateLevelItemPreviewIcon(LevelItem);
        }

        protected override void CreateAttentionLayer()
        {
            var layer = prefabFactory.Create("ui", "AttentionLayerSmoke");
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
            soundService.PlaySfx(SoundId.GetRarityLongSfx(EquipmentItem.Rarity));
        }

        protected override void OnCollect()
        {
            var effect = prefabFactory.Create("ui", "CollectItemEffect").GetComponentInChildren<ItemCollectEffectView>();
            effect.Play(transform.position, GetComponent<SpriteRenderer>().sprite, L10N.GetTextId("Common_PlusValue", L10N.FormatNumber(LevelItem.Amount)));
        }

        /// <summary>
        /// A revealed item gets a fresh 0.5 s delay before collecting; an unrevealed one stays on
        /// the grid.
        /// </summary>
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
