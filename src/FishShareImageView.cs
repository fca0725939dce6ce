/*
 * Fills a share-card layout for one caught fish. The background, fish icon and rarity stars come
 * from the injected icon factory, and the name and size texts come from the injected string
 * factory. Zenject sets both factories, so SetFish needs an injected instance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class FishShareImageView : MonoBehaviour
	{
		public Image EnvironmentImage;
		public Image FishImage;
		public Image StarsImage;
		public TextMeshProUGUI NameText;
		public TextMeshProUGUI SizeText;

		[Inject] private StringFactory stringFactory;
		[Inject] private IconFactory iconFactory;

		/// <summary>
		/// Reads Definition from fishLevelItem.FishVO, plus Rarity and Size, and assigns one sprite
		/// or text per serialized field.
		/// </summary>
		public void SetFish(FishLevelItem fishLevelItem)
		{
			EnvironmentImage.sprite = iconFactory.CreatePolaroidBackground(fishLevelItem.FishVO.Definition.EnvironmentCategory);
			FishImage.sprite = iconFactory.CreateFishIcon(fishLevelItem.FishVO.Definition.Id);
			StarsImage.sprite = iconFactory.CreateRarityStarsRound(fishLevelItem.Rarity);
			NameText.text = stringFactory.GetFishName(fishLevelItem.FishVO.Definition.Id, true);
			SizeText.text = stringFactory.GetFishSizeString(fishLevelItem.Size);
		}
	}
}
