/*
 * Shows an icon with a number and can count that number up over one second from a base amount.
 */
using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    public class CounterWithIconWidget : MonoBehaviour
    {
	    public Image ContentImage;
	    public TextMeshProUGUI ContentAmountText;

	    private Tweener tween;
	    private int count;

	    public int Count
	    {
		    get => count;
		    set
		    {
			    count = value;
			    ContentAmountText.text = L10N.FormatNumber(count);
		    }
	    }

		public void SetProperties(Sprite icon, int baseAmount, int additionalAmount = 0)
	    {
		    // Stops a running count first so an older tween stops writing; base 10 with 5
		    // additional shows 10 and counts to 15.
		    tween?.Kill();

		    if (icon != null)
		    {
			    ContentImage.sprite = icon;
		    }

		    Count = baseAmount;

		    if (additionalAmount > 0)
		    {
			    tween = DOTween.To(() => Count, x => Count = x, baseAmount + additionalAmount, 1f);
		    }

	    }
    }
}
