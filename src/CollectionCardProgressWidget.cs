/*
 * Draws a collection card's level, a count-over-cost text and a bar toward the next level, and can
 * animate the change. SetProperties starts below the collected cards and tweens up to them to
 * preview gained cards. RemoveCards starts above them and tweens down after cards are spent. Both
 * stop running tweens, reset count and bar, then pick the level and bar sprites; the Count
 * property pushes every tween step into the text.
 */
using System.Linq;

using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class CollectionCardProgressWidget : MonoBehaviour
    {
		[Inject]
		private IconFactory iconFactory;

		public TextMeshProUGUI LevelText;
		public TextMeshProUGUI ProgressText;
		public Slider  ProgressBar;
	    public Image LevelIcon;

		private ICollectionCardVO collectionCardVO;

	    private Tweener barTween;
	    private Tweener countTween;

		private int maxCount;
	    private int count;

	    /// <summary>
	    /// Tween target: writing through this property refreshes the text on each step, while
	    /// direct writes to the field need an explicit UpdateProgressText call.
	    /// </summary>
	    private int Count
	    {
		    get => count;
		    set
		    {
			    count = value;
			    UpdateProgressText();
		    }
	    }

	    private void Awake()
	    {
		    ProgressBar.minValue = 0;
	    }

	    public void SetProperties(ICollectionCardVO collectionCardVO, int addForPreview = 0)
	    {
		    this.collectionCardVO = collectionCardVO;

		    StopTweens();

		    if (LevelText)
		    {
			    LevelText.text = L10N.FormatNumber(collectionCardVO.Level.CurrentLevel);
			    LevelText.gameObject.SetActive(collectionCardVO.Level.CurrentLevel > 0);
		    }

		    // Example: 8 collected with addForPreview 3 and a cost of 10 starts at 5, so the text
		    // reads 5 of 10 and then counts up to 8.
		    count = collectionCardVO.CollectedCards - addForPreview;
		    maxCount = collectionCardVO.CardCostForNextLevel;

			UpdateProgressText();

		    // At max level the bar is shown empty against a max of 1 instead of the card cost.
		    if (collectionCardVO.Level.IsMaxLevel)
		    {
				ProgressBar.maxValue = 1;
				ProgressBar.value = 0;
		    }
		    else
		    {
			    ProgressBar.maxValue = maxCount;
			    ProgressBar.value = count;
		    }

		    SetProgressbarColor(collectionCardVO, 0);

		    if (addForPreview > 0)
		    {
				// Clamped to the bar's max, so 12 collected with a cost of 10 stops the bar at 10
				// while the text still counts to 12.
				var barTarget = Mathf.Min(collectionCardVO.CollectedCards, ProgressBar.maxValue);
				barTween = DOTween.To(() => ProgressBar.value, x => ProgressBar.value = x, barTarget, 1f);

				int countTarget = collectionCardVO.CollectedCards;
				countTween = DOTween.To(() => Count, x => Count = x, countTarget, 1f);
		    }
	    }

	    public void RemoveCards(ICollectionCardVO collectionCardVO, float animationTime)
	    {
		    this.collectionCardVO = collectionCardVO;

		    StopTweens();

		    if (LevelText)
		    {
			    LevelText.text = L10N.FormatNumber(collectionCardVO.Level.CurrentLevel);
			    LevelText.gameObject.SetActive(collectionCardVO.Level.CurrentLevel > 0);
		    }

		    // Starts from the count before the level-up: 2 cards left plus a last-level cost of 10
		    // begins at 12 and tweens down to 2.
		    count = collectionCardVO.CollectedCards + collectionCardVO.CardCostForLastLevel;
		    maxCount = collectionCardVO.CardCostForNextLevel;

		    UpdateProgressText();

		    if (collectionCardVO.Level.IsMaxLevel)
		    {
			    ProgressBar.maxValue = 1;
			    ProgressBar.value = 0;
		    }
		    else
		    {
			    ProgressBar.maxValue = maxCount;
			    ProgressBar.value = count;
		    }

		    SetProgressbarColor(collectionCardVO, 0);

			float barTarget = collectionCardVO.CollectedCards;
		    barTween = DOTween.To(() => ProgressBar.value, x => ProgressBar.value = x, barTarget, animationTime);

		    int countTarget = collectionCardVO.CollectedCards;
		    countTween = DOTween.To(() => Count, x => Count = x, countTarget, animationTime);
	    }

	    private void StopTweens()
	    {
		    if (barTween != null)
		    {
			    barTween.Kill();
		    }

		    if (countTween != null)
		    {
			    countTween.Kill();
		    }
		}

	    private void UpdateProgressText()
	    {
		    if (ProgressText)
		    {
			    ProgressText.text = L10N.GetTextId(collectionCardVO.Level.IsMaxLevel ? "Common_MaxLevel" : "Common_CounterWithMax", count, maxCount);
		    }
	    }

	    private void SetProgressbarColor(ICollectionCardVO collectionCardVO, int addForPreview)
		{
			// Green upgrade sprites only below max level once collected cards reach the next cost;
			// 10 of 10 is green, 9 of 10 is blue.
			var colorSufficient = !(collectionCardVO.Level.IsMaxLevel || collectionCardVO.CollectedCards + addForPreview < collectionCardVO.CardCostForNextLevel);

			if (LevelIcon != null)
		    {
			    LevelIcon.sprite = colorSufficient ? iconFactory.CreateGenericIcon("Icon_Level_Upgrade") : iconFactory.CreateGenericIcon("Icon_Level");
		    }

		    ProgressBar.fillRect.GetComponent<Image>().sprite = colorSufficient ? iconFactory.CreateGenericIcon("Progressbar_Upgrade_XP_Green") : iconFactory.CreateGenericIcon("Progressbar_Upgrade_XP_Blue");
	    }
	}
}
