using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    /// <summary>
    /// Route on the world map leading to the next island, drawn by the Image on the same object;
    /// greyed while that island is locked.
    /// </summary>
    public class SpotConnectionLineView : UIView
    {
        public void SetLocked(bool isLocked)
        {
            GetComponent<Image>().color = isLocked ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
        }
    }
}
