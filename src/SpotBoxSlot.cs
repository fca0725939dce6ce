using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Anchor on the world map where the unlock box of the spot SpotId is placed.
    /// </summary>
    public class SpotBoxSlot : MonoBehaviour
    {
        public int SpotId;
    }
}
