/*
 * Holds a turn counter that OnTurnEnded lowers by one, with no lower bound.
 */
using UnityEngine;

namespace Briletec
{
    public class DestroyAfterTurnsComponent : MonoBehaviour
    {
        public int TurnsLeft = 0;

        public void OnTurnEnded()
        {
            TurnsLeft--;
        }
    }
}
