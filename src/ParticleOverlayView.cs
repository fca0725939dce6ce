/*
 * Passes ShowOverlayParticleSignal on to a particle scene that is created on first use and whose
 * render texture is shown in a RawImage. Each signal spawns one effect at a screen position, and
 * the image stays visible only while the scene has live effects.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class ParticleOverlayView : UIView
	{
		[Inject] private ShowOverlayParticleSignal showOverlayParticleSignal;

		public RawImage RawImage;
		private ParticleOverlaySceneView particleOverlaySceneView;

		private void Awake()
		{
			showOverlayParticleSignal.Listen(OnShowOverlayParticle);
		}

		private void InitScene()
		{
			if (particleOverlaySceneView == null)
			{
				// The scene is created once, on the first signal, through the base view's prefab
				// factory; later signals reuse it.
				particleOverlaySceneView = prefabFactory.Create("ui", "ParticleOverlayScene").GetComponent<ParticleOverlaySceneView>();
				RawImage.texture = particleOverlaySceneView.RenderTexture;
				RawImage.gameObject.SetActive(true);
			}
		}

		private void OnShowOverlayParticle(ShowOverlayParticleSignal.Parameter parameter)
		{
			InitScene();

            var pos = parameter.Pos;
            if (parameter.RectTransform != null)
            {
                pos = GetScreenCoordinates(parameter.RectTransform).center;
            }
            
			particleOverlaySceneView.SpawnFx(parameter.Name, parameter.Scale, pos);
		}

		public Rect GetScreenCoordinates(RectTransform rectTransform)
		{
			var worldCorners = new Vector3[4];
			rectTransform.GetWorldCorners(worldCorners);

			// GetWorldCorners fills the corners as bottom-left, top-left, top-right, bottom-right,
			// so corners 0 and 2 span the rect. For example, (100,50) and (300,150) give x 100, y
			// 50, width 200, height 100 and center (200,100).
			return new Rect(worldCorners[0].x, worldCorners[0].y, worldCorners[2].x - worldCorners[0].x, worldCorners[2].y - worldCorners[0].y);
		}

		private void Update()
		{
			if (particleOverlaySceneView == null)
			{
				return;
			}
			RawImage.gameObject.SetActive(!particleOverlaySceneView.IsEmpty());
		}
	}
}
