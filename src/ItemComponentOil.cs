/*
 * Hazard item that shows a barrel on reveal and collects itself at once on a regular reveal. It
 * uses a negative attention layer and the bad-find sound.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Briletec
{
    public class ItemComponentOil : ItemComponent
    {
        public GameObject Barrel;
        public List<Vector2> SplashSpawnPoints = AdjacentDirections.TWO_AXIS;

        protected override void CreateAttentionLayer()
        {
            var layer = prefabFactory.Create("ui", "AttentionLayerStars_Negative");
            layer.transform.SetParent(gameObject.transform, false);
            attentionLayer = layer.GetComponent<AttentionLayer>();
        }

        protected override void OnSpawn()
        {
            // The barrel stays hidden until reveal, as does the sprite that Spawn disables.
            Barrel.SetActive(false);
        }

        protected override void OnReveal(bool isRegularReveal)
        {
            Barrel.SetActive(true);

            if (isRegularReveal)
            {
                Collect();
            }
        }

        protected override void PlayRevealSound()
        {
            soundService.PlaySfx(SoundId.GP_FindBadElement);
        }
    }
}
