/*
 * Moves the grid camera rig to frame either the whole board or a single tile, instantly or as a
 * DOTween move of CameraContainer. Before each move it resets the camera's tilt to 70 degrees
 * about X, so the computed positions view the board at a fixed angle. The catch-mode zooms also
 * fire a fullscreen fade signal with the same duration as the camera tween.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Briletec.Grid
{
    public class GridCamera : GameSceneCamera
    {
        [Inject]
        private FullscreenFadeSignal fullscreenFadeSignal;
        public GameObject CameraContainer;

        public void UpdateFov()
        {
            var standardAspect = 9 / 16f;
            var currentAspect = (float) Screen.width / Screen.height;
            // Screens narrower than 9:16 get 75 degrees and all others get 70. For example,
            // 1080x2400 has an aspect of 0.45, which is below 0.5625, so it gets 75.
            var fov = currentAspect < standardAspect ? 75 : 70;

            Camera.fieldOfView = (float) fov;
        }

        public void ShowFullBoard(int columns, int rows)
        {
            Vector3 camPos = GetCameraFullBoardPosition(columns, rows);
            SetCamera(camPos);
        }

        public void ShowFullBoardWithTween(int columns, int rows, float tweenTime)
        {
            Vector3 camPos = GetCameraFullBoardPosition(columns, rows);
            TweenCamera(camPos, tweenTime, null);
        }

        private Vector3 GetCameraFullBoardPosition(int columns, int rows)
        {
            // Targets the board's centre tile from height 7.2. For example, 8 columns and 10 rows
            // give x = 3.5 and y = 4.5.
            return GetCameraPositionForTilePosition(columns / 2f - 0.5f, rows / 2f - 0.5f, 7.2f);
        }

        private Vector3 GetCameraPositionForTilePosition(float x, float y, float height)
        {
            // Tile y maps to negative world z, and the camera is pulled back by 0.4 of its height.
            // For example, tile (3.5, 4.5) at height 7.2 gives (3.5, 7.2, -7.38).
            return new Vector3(x, height, -y - height * 0.4f);
        }

        private void TweenCamera(Vector3 position, float time, TweenCallback callback)
        {
            Camera.transform.rotation = Quaternion.Euler(70, 0, 0);
            CameraContainer.transform.DOMove(position, time).OnComplete(callback);
        }

        private void SetCamera(Vector3 position)
        {
            Camera.transform.rotation = Quaternion.Euler(70, 0, 0);
            CameraContainer.transform.position = position;
        }
        
        public void ZoomInCatchMode(Vector2 pos, TweenCallback callback)
        {
            fullscreenFadeSignal.Fire(new FullscreenFadeSignal.Parameter(FaderView.FadeDirection.In, 0.6f));
            
            // Aims half a tile further along y from height 4. The callback runs when the 0.6 s
            // move ends, the same length as the fade-in.
            Vector3 camPos = GetCameraPositionForTilePosition(pos.x, pos.y + 0.5f, 4);
            TweenCamera(camPos, 0.6f, callback);
        }

        public void ZoomOutCatchMode(int columns, int rows)
        {
            fullscreenFadeSignal.Fire(new FullscreenFadeSignal.Parameter(FaderView.FadeDirection.Out, 0.5f));

            ShowFullBoardWithTween(columns, rows, 0.5f);
        }
    }
}
