/*
 * Casting minigame played before a fishing run. SetProperties starts a looping power bar and
 * listens for level results. A pointer press stops the bar, grades its value into a CastResult,
 * and 0.7 s later fires GenerateLevelSignal with that result and the equipment set. When the
 * generated level comes back, its teaser items and any cast bonus are shown. After a delay that
 * grows with the item count, the popup closes and fires StartLevelSignal. The castResult field
 * carries the grade from the cast to the bonus shown on the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;
using TMPro;
using DG.Tweening;

namespace Briletec
{
	public class SpotStartMinigamePopupView : PopupView, IPointerDownHandler
	{
		public GameObject LayerResult;
		public TextMeshProUGUI ResultText;

		public GameObject LayerCast;
		public Slider PowerBar;
		public RectTransform PowerBarRectTransform;
		public GameObject CastButton;

        public GameObject LayerCastResult;
        public GameObject PreviewList;

		public GameObject BonusContainer;
		public TextMeshProUGUI BonusText;




		[Inject]
		private GenerateLevelSignal generateLevelSignal;

		[Inject]
		private GenerateLevelResultSignal generateLevelResultSignal;

		[Inject]
		private StartLevelSignal startLevelSignal;

		[Inject]
		private TimedQuestObserverService timedQuestObserverService;
	
		[Inject]
		private GameplayModel gameplayModel;

		[Inject]
		private TrackingService trackingService;

		[Inject]
		private PlayerService playerService;

		private SpotStartMinigamePopupProperties popupProperties;

		private Sequence powerBarSequence;
		private CastResult castResult;


		void Awake()
		{
			viewName = PopupNameEnum.SpotStartMinigamePopup.ToString();
			// Overwrites the serialized field with the power bar's own RectTransform, which the
			// cast shake animations move.
			PowerBarRectTransform = PowerBar.GetComponent<RectTransform> ();
		}

		public override void SetProperties(IPopupProperties properties)
		{
			popupProperties = (SpotStartMinigamePopupProperties)properties;
			generateLevelResultSignal.Listen (OnGenerateLevelResult);
			StartBar ();
		}

		override protected void DisableView ()
		{
			generateLevelResultSignal.Unlisten (OnGenerateLevelResult);
			StopBar ();
		}

		private void StartBar()
		{
			soundService.PlaySfx (SoundId.GP_LineCastLoop, true);
			LayerCastResult.SetActive (false);
			LayerResult.SetActive (false);
			LayerCast.SetActive (true);
			CastButton.gameObject.SetActive (true);
			// OK is the default until the player taps.
			castResult = CastResult.OK;

			PowerBar.value = 0;
			powerBarSequence = DOTween.Sequence ();
			// The bar rises to 1 with InCubic and falls back to 0 with OutCubic, each leg over
			// CAST_THROW_TIME, and loops forever (-1). Both eases move fastest near 1, so the high
			// values pass quickly.
			powerBarSequence
					.Append (DOTween.To (() => PowerBar.value, x => PowerBar.value = x, 1.0f, BalancingValues.CAST_THROW_TIME)
						.SetEase (Ease.InCubic))
					.Append (DOTween.To (() => PowerBar.value, x => PowerBar.value = x, 0.0f, BalancingValues.CAST_THROW_TIME)
						.SetEase (Ease.OutCubic))
					.SetLoops (-1);
		}

		/// <summary>
		/// Hiding CastButton is also the gate that OnPointerDown checks, so a second press after a
		/// cast is ignored. The sound and sequence checks let this run safely from DisableView even
		/// when no bar is running.
		/// </summary>
		private void StopBar()
		{
			if (soundService != null) {
				soundService.StopAllSfx ();	
			}
			if (powerBarSequence != null) {
				powerBarSequence.Kill ();
				powerBarSequence = null;
			}
			CastButton.gameObject.SetActive (false);
		}

		private void GenerateLevel()
		{
			LayerCast.SetActive (false);
			generateLevelSignal.Fire (new GenerateLevelSignal.Parameter (castResult, popupProperties.EquipmentSetVO));
		}

		void OnGenerateLevelResult(GeneratedLevel level)
        {
			LayerCastResult.SetActive (true);
			// Preview elements come from prefabFactory, not the pool, and are removed here before
			// new ones are added.
			GameObjectHelper.RemoveAllChildren (PreviewList);
			BonusContainer.SetActive (false);

			float bonus = BalancingValues.GetCastStatBonus (castResult);
			// The bonus shows only for a multiplier above 1.0, and it stays hidden for tutorial
			// players even though its text is still set.
			if (bonus > 1.0f) {
				BonusContainer.SetActive (!playerService.IsTutorialPlayer ());
				BonusText.text = L10N.GetTextId ("SpotStart_EquipmentBonus", stringFactory.GetPercentStringPlain (bonus));
			}

			List<ILevelItem> teaserItems = level.GetTeaserItems ();
			for (int i = 0; i < teaserItems.Count; i++) {
				ILevelItem levelItem = teaserItems [i];
				GameObject item = prefabFactory.Create ("ui", "SpotStartItemPreviewElement");
				item.transform.SetParent (PreviewList.transform, false);

				SpotStartItemPreviewElementView previewItemView = item.GetComponent<SpotStartItemPreviewElementView> ();
				// The index staggers each element's scale-in animation by 0.3 s.
				previewItemView.SetProperties (levelItem, i);
			}
            
			// The wait is 1 s plus 0.2 s per teaser. For example, 4 items give 1.8 s, while the
			// last element (index 3) finishes scaling at 0.9 + 0.5 = 1.4 s.
			DOTween.Sequence().AppendInterval (1 + (teaserItems.Count * 0.2f)).OnComplete (() => StartLevel (level));

		}

		private void StartLevel(GeneratedLevel generatedLevel)
		{
			Close ();
			startLevelSignal.Fire (generatedLevel);
		}
			

		/// <summary>
		/// The press is handled anywhere on the popup, not only on the cast button. The active
		/// state of CastButton alone decides whether a cast happens.
		/// </summary>
		public void OnPointerDown (PointerEventData eventData) 
		{
			if (CastButton.gameObject.activeSelf) {
				StopBar ();
				LayerResult.SetActive (true);
				ExecuteCast (PowerBar.value);
			}
		}

		private void ExecuteCast(float value)
		{
			// The grading tables are checked in order: tutorial players first, then players at or
			// above the hard cast level, with everyone else graded by the easy table.
			if (playerService.IsTutorialPlayer ()) {
				castResult = BalancingValues.GetCastResultTutorial (value);
			} else if (playerService.IsAtLeastLevel(LevelRestrictions.MinLevelHardCast)) {
				castResult = BalancingValues.GetCastResultNormal (value);
			} else {
				castResult = BalancingValues.GetCastResultEasy (value);
			}

			switch (castResult) {
			case CastResult.PERFECT:
				soundService.PlaySfx (SoundId.GP_LineCast_Good);
				ResultText.text = L10N.GetTextId ("CastResult_PERFECT");
				ResultText.color = Color.green;
				// Only a perfect cast notifies the timed quest observer.
				timedQuestObserverService.OnPerfectCast ();
				PowerBarRectTransform.DOShakeAnchorPos(0.2f, new Vector3(0, 15, 0));
				break;
			case CastResult.GOOD:
				soundService.PlaySfx (SoundId.GP_LineCast_Mediocre);
				ResultText.text = L10N.GetTextId ("CastResult_GOOD");
				ResultText.color = Color.yellow;
				PowerBarRectTransform.DOShakeAnchorPos(0.2f, new Vector3(0, 15, 0));
				break;
			case CastResult.OK:
				soundService.PlaySfx (SoundId.GP_LineCast_Poor);
				ResultText.text = L10N.GetTextId ("CastResult_OK");
				ResultText.color = Color.red;
				// A poor cast shakes the bar twice as long and further than the other results.
				PowerBarRectTransform.DOShakeAnchorPos(0.4f, new Vector3(0, 35, 0));
				break;
			}

			// Reads the active spot and the bait consumable of the equipment set, so both must be
			// present when the cast runs.
			trackingService.TrackRunStart (gameplayModel.ActiveSpotVO.Definition.Id, castResult.ToString(), popupProperties.EquipmentSetVO.GetConsumableVO (EquipmentTypeEnum.BAIT).Definition.Id);

			// The 0.7 s pause lets the result text and shake play before the cast layer is hidden
			// and generation starts.
			DOTween.Sequence().PrependInterval (0.7f).OnComplete (GenerateLevel);
		}

	}
}
