/*
 * Splash item whose sprite is re-enabled at spawn, undoing Spawn's hiding.
 */
using DG.Tweening;

namespace Briletec
{
    public class ItemComponentOilSplash : ItemComponent
    {
        protected override void OnSpawn()
        {
            ItemSpriteRenderer.enabled = true;
        }
    }
}
