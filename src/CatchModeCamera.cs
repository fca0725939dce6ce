/*
 * Frames the catch view: a fade signal plus a 0.7-second tween between two fixed camera points,
 * and a field of view chosen by screen shape.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

namespace Briletec 
{
    public class CatchModeCamera : GameSceneCamera
    {
        [Inject]
        FullscreenFadeSignal fullscreenFadeSignal;

        public void UpdateFov()
        {
            float portraitRatio = 0.5625f;
            float screenRatio = (float)Screen.width / (float)Screen.height;
            // For example, 1080x2400 gives 0.45, which is below the threshold, so the camera uses
            // 75; wider screens get 65.
            Camera.fieldOfView = (screenRatio < portraitRatio) ? 75 : 65;
        }

        public void StartZoomIn()
        {
            fullscreenFadeSignal.Fire(new FullscreenFadeSignal.Parameter(FaderView.FadeDirection.Out, 0.7f));
            transform.position = new Vector3(-5.14f, 9.19f, 14.38f);
            transform.DOMove(new Vector3(-3.69f, 6.63f, 12.3f), 0.7f);
        }
    }
}
