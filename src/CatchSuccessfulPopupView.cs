/*
 * Shows the result screen after a fish is caught. SetProperties receives the caught FishLevelItem,
 * fills in the name, icons, rarity colors and rewards, and starts DOTween animations that count
 * the size up, pop the fish image and reveal the badges one after another. The badges are hidden
 * first and then switched on by delayed sequences, so their on-screen order follows badgeCount.
 * Update spins the highlight every frame. The share button passes the same item to ShareView, and
 * Close fires CatchFishSignal with it, so SetProperties must run before either of them.
 */
using System;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Color = UnityEngine.Color;

namespace Briletec
{
	/// <summary>
	/// Carries the caught fish item from the opener into SetProperties.
	/// </summary>
	public class CatchSuccessfulPopupProperties : IPopupProperties
	{
		public FishLevelItem FishLevelItem;

		public CatchSuccessfulPopupProperties(FishLevelItem fishLevelItem)
		{
			FishLevelItem = fishLevelItem;
		}
	}
	
	public class CatchSuccessfulPopupView : PopupView 
	{	
		public Image HighlightImage;
		public Image FishNameBachgroundImage;
		public TextMeshProUGUI FishNameText;
		public TextMeshProUGUI SizeText;
		public TextMeshProUGUI ScAmount;
		public TextMeshProUGUI XpAmount;
		public Image RarityStarsImage;
		public Image FishImage;
		public Image SizeCategoryImage;
		public Image BadgeBoss;
		public Image BadgeRecord;
		public Image BadgeNew;
		public Image BadgeCOTD;
		public Button OkButton;
		public GameObject ShareContainer;
		public Image ShareEnvironmentImage;
		public Image ShareFishImage;
		public Button ShareButton;
	    [Inject] private FishService fishService;
	    [Inject] private CatchFishSignal catchFishSignal;
	    [Inject] private TimedQuestService timedQuestService;
		[Inject] private ShareView shareView;
		[Inject] private PlayerService playerService;

	    private float fishSize;
	    private CatchSuccessfulPopupProperties popupProperties;

	    /// <summary>
	    /// The setter writes the formatted size to SizeText, so tweening this property, as
	    /// SetProperties does, animates the label.
	    /// </summary>
	    private float FishSize
	    {
		    get
		    {
			    return fishSize;
		    } 
		    set
		    {
			    fishSize = value;
			    SizeText.text = stringFactory.GetFishSizeString(fishSize);
		    }
	    }

		private void Awake()
		{
			viewName = PopupNameEnum.CatchSuccessfulPopup.ToString();
			OkButton.onClick.AddListener(Close);
			ShareButton.onClick.AddListener(OnShareButton);
		}
		
		public override void SetProperties(IPopupProperties properties)
		{
			// This is a direct cast, so any other IPopupProperties type throws
			// InvalidCastException. InitShare, OnShareButton and Close read the stored properties
			// again later.
			popupProperties = (CatchSuccessfulPopupProperties)properties;

			soundService.StopAllMusic();
			soundService.PlaySfx(SoundId.GP_Win);

			FishLevelItem fishLevelItem = popupProperties.FishLevelItem;
			FishVO fishVo = fishLevelItem.FishVO;

			// A catch counter of zero marks a first catch, which drives the black-to-white fade
			// and the New badge.
			bool isNewFish = fishVo.CatchCounter == 0;
			// The comparison is strict, so a catch equal to the stored record size gets no Record
			// badge.
			bool isNewRecord = fishService.GetFish(popupProperties.FishLevelItem.FishVO.Definition.Id).RecordSize < 
			                   popupProperties.FishLevelItem.Size;
			bool isSupreme = fishVo.Rarity == RarityEnum.SUPREME;
			bool isCatchOfTheDay =
				timedQuestService.GetDailyChallangeFishIds().Contains(popupProperties.FishLevelItem.FishVO.Definition.Id);

			FishNameText.text = stringFactory.GetItemName(fishVo, true);
			FishNameText.color = RarityColor.GetTextColorDark(fishVo.Rarity);
			FishNameBachgroundImage.color = RarityColor.GetBackgroundColor(fishVo.Rarity);
			FishImage.sprite = iconFactory.CreateItemIcon(fishVo);
			RarityStarsImage.sprite = iconFactory.CreateRarityStarsRound(fishVo.Rarity);
			HighlightImage.color = RarityColor.GetBackgroundColor(fishVo.Rarity);
			// A first catch starts as a black silhouette and fades to white over one second.
			FishImage.color = isNewFish ? Color.black : Color.white;

			if (isNewFish)
			{
				FishImage.DOColor(Color.white, 1.0f);
			}

			// The size is reset to zero first, so the 1.2 s InCirc count-up runs from 0 to the
			// caught size. The Record badge below uses the same 1.2 s delay, so it appears when
			// the count finishes.
			FishSize = 0.0f;
			DOTween.To(() => FishSize, x => FishSize = x, fishLevelItem.Size, 1.2f).SetEase(Ease.InCirc);

			if (isNewRecord)
			{
				// The Record badge is not counted in badgeCount. It is shown at 1.2 s and shrinks
				// from 1.5x to 1x with a bounce.
				var seq = DOTween.Sequence();
				seq.AppendInterval(1.2f).OnComplete(() => BadgeRecord.gameObject.SetActive(true));
				BadgeRecord.transform.localScale = Vector3.one * 1.5f;
				BadgeRecord.transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBounce).SetDelay(1.2f);
			}

			// The fish pops from 0.8x to 1.2x in 0.3 s and then settles at 1.0x over 0.5 s.
			FishImage.rectTransform.localScale = Vector3.one * 0.8f;

			var imageSequence = DOTween.Sequence();
			imageSequence.Append(FishImage.rectTransform.DOScale(1.2f, 0.3f).SetEase(Ease.InCubic));
			imageSequence.Append(FishImage.rectTransform.DOScale(1.0f, 0.5f).SetEase(Ease.OutCubic));
			imageSequence.Play();
			

			SizeCategoryImage.sprite = iconFactory.CreateFishSizeCategoryIcon(popupProperties.FishLevelItem.FishSizeCategory);
			XpAmount.text = popupProperties.FishLevelItem.FishVO.GetXpGain(popupProperties.FishLevelItem.FishSizeCategory).ToString();
			ScAmount.text = popupProperties.FishLevelItem.FishVO.GetScValue(popupProperties.FishLevelItem.FishSizeCategory).ToString();

			// All badges are hidden here, after the Record sequence was scheduled. Its OnComplete
			// still runs 1.2 s later and switches that badge back on.
			BadgeBoss.gameObject.SetActive(false);
			BadgeNew.gameObject.SetActive(false);
			BadgeCOTD.gameObject.SetActive(false);
			BadgeRecord.gameObject.SetActive(false);

			InitShare();

			// badgeCount sets each badge's reveal slot. With Boss, New and COTD all shown, they
			// appear at 0.9, 1.1 and 1.3 s. If only COTD applies, it takes slot one at 0.9 s.
			int badgeCount = 0;

			if (isSupreme)
			{
				badgeCount++;
				ShowBadge(BadgeBoss, badgeCount);
			}

			if (isNewFish)
			{
				badgeCount++;
				ShowBadge(BadgeNew, badgeCount);
			}

			// The catch-of-the-day badge also requires the player to have reached the timed-quest
			// level.
			if (isCatchOfTheDay && playerService.IsAtLeastLevel(LevelRestrictions.MinLevelTimedQuests))
			{
				badgeCount++;
				ShowBadge(BadgeCOTD, badgeCount);
			}
		}

		private void InitShare()
		{
			// The share images are filled in even when the level check hides the container.
			ShareContainer.SetActive(playerService.IsAtLeastLevel(LevelRestrictions.MinLevelShareCatch));

			FishLevelItem fishLevelItem = popupProperties.FishLevelItem;
			ShareEnvironmentImage.sprite = iconFactory.CreatePolaroidBackground(fishLevelItem.FishVO.Definition.EnvironmentCategory);
			ShareFishImage.sprite = iconFactory.CreateItemIcon(fishLevelItem.FishVO);
		}

		private void OnShareButton()
		{
			shareView.ShareFish(popupProperties.FishLevelItem, null);
		}

		/// <summary>
		/// The delay grows by 0.2 s per slot on top of a 0.7 s base. The badge is scaled to 1.5x at
		/// once while still hidden, then bounces down to 1x once the delay ends.
		/// </summary>
		private void ShowBadge(Image badgeImage, int count)
		{
			float delay = 0.7f + count * 0.2f;
			var seq = DOTween.Sequence();
			seq.AppendInterval(delay).OnComplete(() => badgeImage.gameObject.SetActive(true));
			badgeImage.transform.localScale = Vector3.one * 1.5f;
			badgeImage.transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBounce).SetDelay(delay);
		}

		private void Update()
		{
			// Scaled by deltaTime, so the highlight turns 25 degrees per second at any frame rate.
			HighlightImage.transform.Rotate(Vector3.back, 25 * Time.deltaTime);
		}

		public override void Close()
		{
			// The signal is sent after base.Close and carries the same FishLevelItem the popup
			// displayed.
			base.Close();

			catchFishSignal.Fire(new CatchFishSignal.Parameter(popupProperties.FishLevelItem, true));
		}
	}
}
