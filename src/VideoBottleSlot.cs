using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Anchor on the world map where the video bottle appears while SpotId is the current spot.
    /// </summary>
    public class VideoBottleSlot : MonoBehaviour
    {
        public int SpotId;
    }
}
