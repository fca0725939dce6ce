using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// The seagull ship collectable on the world map; a tap collects it and returns it to the pool.
    /// </summary>
    public class SeagulView : MonoBehaviour, ITouchableObject
    {
        [Inject] private ObjectPool objectPool;
        [Inject] private SoundService soundService;
        [Inject] private CollectCollectableSignal collectCollectableSignal;

        private bool canBeCollected;

        /// <summary>
        /// Called each time the pooled seagull is placed on the map.
        /// </summary>
        public void Spawn()
        {
            canBeCollected = true;
        }

        public void OnTouchTap()
        {
            // A second tap before the object is back in the pool collects nothing.
            if (!canBeCollected) return;

            canBeCollected = false;
            soundService.PlaySfx(SoundId.UI_Generic);
            collectCollectableSignal.Fire(new CollectCollectableSignal.Parameter(CollectablesType.SEAGULL));
            objectPool.ReturnPooledObject(gameObject);
        }

        public void OnTouchDown()
        {
        }

        public void OnTouchUp()
        {
        }
    }
}
