/*
 * Destroys everything beneath a container GameObject, either all descendants or only those
 * carrying a given MonoBehaviour, while keeping the container itself.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Briletec
{
  public class GameObjectHelper
  {
    public GameObjectHelper()
    {

    }

    public static void RemoveAllChildren(GameObject container)
    {
      Transform[] getAll = container.GetComponentsInChildren<Transform>(true);
      foreach (Transform go in getAll)
      {
        // GetComponentsInChildren also returns the container's own Transform, so it is skipped
        // here.
        if (container.transform != go.transform)
        {
          GameObject.Destroy(go.gameObject);
        }
      }
    }

    public static void RemoveAllChildren<T>(GameObject container) where T : MonoBehaviour
    {
      // Inactive descendants are included; only objects carrying T are destroyed.
      var getAll = container.GetComponentsInChildren<T>(true);
      foreach (var go in getAll)
      {
        if (container.transform != go.transform)
        {
          GameObject.Destroy(go.gameObject);
        }
      }
    }
  }
}
