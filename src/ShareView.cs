/*
 * Renders a fish share card off screen and hands the image to the share service. ShareFish creates
 * the FishShareImageView prefab once under ShareImageContainer, fills it and logs the share. It
 * then defers the capture to the next frame. SharePicture renders the camera into a 768×1024
 * RenderTexture, copies it into a Texture2D and passes that to SocialService. Container stays
 * inactive except while a card is prepared and captured.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class ShareView : MonoBehaviour
	{
		public GameObject Container;
		public Camera Camera;
		public GameObject ShareImageContainer;
		
		[Inject] private PrefabFactory prefabFactory;
		[Inject] private CoroutineRunner coroutineRunner;
		[Inject] private SocialService socialService;
		[Inject] private TrackingService trackingService;

		private RenderTexture renderTexture;
		private FishShareImageView fishShareImageView;
		private List<GameObject> shareViews = new List<GameObject>();

		private void Awake()
		{
			Container.SetActive(false);

			// The camera draws only into this texture, so its size fixes the size of the shared
			// image.
			renderTexture = new RenderTexture(768, 1024, 24);
			Camera.targetTexture = renderTexture;
		}

		private void SharePicture(string title, string message, RawImage rawImage = null)
		{
			Container.SetActive(true);

			// ReadPixels copies from whichever texture is active, so the previous active texture
			// is saved here and restored afterwards.
			RenderTexture rt = RenderTexture.active;
			RenderTexture.active = renderTexture;

			Camera.Render();

			// A new texture is made for every share; when rawImage is given, it shows this same
			// texture as a preview.
			var tex2d = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);

			tex2d.ReadPixels(new Rect(0, 0, tex2d.width, tex2d.height), 0, 0);
			tex2d.Apply();

			RenderTexture.active = rt;

			if (rawImage != null)
				rawImage.texture = tex2d;

			socialService.ShareTexture2D(tex2d, title, message, "Briletec_Catch_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss"));
			Container.SetActive(false);
		}

		private void HideAllShareViews()
		{
			shareViews.ForEach(go => go.SetActive(false));
		}

		public void ShareFish(FishLevelItem fishLevelItem, RawImage rawImage = null)
		{
			Container.SetActive(true);

			// Hides every card in shareViews, so only the fish card is visible in the capture.
			HideAllShareViews();

			// Only the first call instantiates the card; later calls reuse it.
			if (fishShareImageView == null)
			{
				var shareGameObject = prefabFactory.Create("ui", "FishShareImage");
				shareViews.Add(shareGameObject);
				fishShareImageView = shareGameObject.GetComponent<FishShareImageView>();
				fishShareImageView.gameObject.transform.SetParent(ShareImageContainer.transform, false);
			}

			fishShareImageView.gameObject.SetActive(true);

			fishShareImageView.SetFish(fishLevelItem);

			trackingService.TrackShareFish(fishLevelItem.FishVO.Definition.Id);

			coroutineRunner.InvokeNextFrame(() =>
			{
				SharePicture(L10N.GetTextId("FishShare_Title"), L10N.GetTextId("FishShare_Message", socialService.GetGameWebsiteUrl()), rawImage);
			});
		}
	}
}
