using UnityEngine;

namespace Briletec
{
  public class RectTransformHelper
  {
      public RectTransformHelper()
      {
      }

      /// <summary>
      /// Calculates the canvas relative position from a query elment (which can exist inside a canvas too).
      /// Sitcky System can use this to calculate the offset position to a tooltip.
      /// Adapted from http://answers.unity3d.com/answers/1195230/view.html#answer-1196121.
      /// </summary>
      public static Vector2 GetTargetPosition(RectTransform target, RectTransform canvas)
      {
          // Takes the centre of the target's world corners as a screen point.
          Rect rect = GetScreenCoordinates(target);
          Vector2 screenPoint = rect.center;

          Vector2 localPoint;
          // The camera is null, which fits a Screen Space Overlay canvas; other render modes would
          // need their camera here.
          RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPoint, null, out localPoint);
          return localPoint;
      }

      /// <summary>
      /// Gives the screen coordinates for a UI element
      /// Fron http://answers.unity3d.com/answers/1195230/view.html#answer-1196121
      /// </summary>
      /// <param name="uiElement"></param>
      static Rect GetScreenCoordinates(RectTransform uiElement)
      {
          var worldCorners = new Vector3[4];
          uiElement.GetWorldCorners(worldCorners);
          // Corner 0 is bottom-left and corner 2 is top-right, so the width and height are the
          // differences between them.
          return new Rect(worldCorners[0].x, worldCorners[0].y, worldCorners[2].x - worldCorners[0].x, worldCorners[2].y - worldCorners[0].y);
      }
  }
}
