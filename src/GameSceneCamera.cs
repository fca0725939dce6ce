using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Base of the grid, catch mode and world map cameras; Camera is set in the prefab.
    /// </summary>
    public class GameSceneCamera : MonoBehaviour
    {
        public Camera Camera;
    }
}
