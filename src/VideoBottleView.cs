using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// The video bottle collectable on the world map (pooled VideoBoxPrefab); a tap collects it,
    /// which offers its reward for a video, and returns it to the pool.
    /// </summary>
    public class VideoBottleView : MonoBehaviour, ITouchableObject
    {
        [Inject] private ObjectPool objectPool;
        [Inject] private SoundService soundService;
        [Inject] private CollectCollectableSignal collectCollectableSignal;

        public void OnTouchTap()
        {
            soundService.PlaySfx(SoundId.UI_Generic);
            // Returned first, so WorldMapView may spawn the next bottle once its timer has run.
            objectPool.ReturnPooledObject(gameObject);
            collectCollectableSignal.Fire(new CollectCollectableSignal.Parameter(CollectablesType.VIDEO_BOTTLE));
        }

        public void OnTouchDown()
        {
        }

        public void OnTouchUp()
        {
        }
    }
}
