using Lean.Touch; 
using UnityEngine;
using Zenject;


namespace Briletec
{
	public class WorldMapCamera : GameSceneCamera
	{	
		[Inject] private LessonService lessonService;

		public float CameraDistance = 10.0f;
		public float CameraMinX;
		public float CameraMaxX;


		protected virtual void LateUpdate()
		{
			// Panning is off while a lesson runs, so the tutorial controls the camera.
			if (lessonService.IsLessonActive()) return;

			// If we have a camera
			if (Camera != null)
			{
				// Get the fingers we want to use
				var fingers = LeanTouch.GetFingers(true, 1);

				// Get the worldspace movement from the fingers
				var delta = LeanGesture.GetWorldDelta(fingers, CameraDistance, Camera);

				// Update camera position
				delta.y = 0;
				delta.z = 0;
				var point = Camera.transform.position - delta;
				
				// Set new camera position
				SetCameraX(point.x);
			}
		}

		public void SetCameraX(float x)
		{
			Vector3 position = Camera.transform.position;
			// Every path that moves the camera goes through here, so x always stays within
			// [CameraMinX, CameraMaxX].
			position.x = Mathf.Clamp (x, CameraMinX, CameraMaxX);
			Camera.transform.position = position;
		}
	}
}
