/*
 * Renders pooled UI particle effects with its own camera into a screen-sized render texture. Every
 * effect is parented under one container, and the camera is enabled only while that container has
 * children.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class ParticleOverlaySceneView : MonoBehaviour
	{
		[Inject] private ObjectPool objectPool;

		public Camera Camera;
		public GameObject Container;
		public RenderTexture RenderTexture { get; private set; }

		private void Awake()
		{
			InitRenderTexture();
		}

		private void InitRenderTexture()
		{
			// The texture is sized from the screen at Awake and has a 24-bit depth buffer; later
			// resolution changes keep this size.
			RenderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32)
			{
				autoGenerateMips = false,
				useMipMap = false
			};
			Camera.targetTexture = RenderTexture;
		}

		private void Update()
		{
			Camera.enabled = !IsEmpty();
		}

		public void SpawnFx(string fxName, Vector3 scale, Vector2 pos)
		{
			GameObject fx = objectPool.GetPooledParticle("ui", fxName);
			fx.transform.SetParent(Container.transform, false);
			fx.transform.localScale = scale;
			fx.transform.position = Camera.ScreenToWorldPoint(pos);
			fx.GetComponent<ParticleSystem>().Play();
		}

		public bool IsEmpty()
		{
			return Container.transform.childCount == 0;
		}
	}
}
