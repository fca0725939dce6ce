/*
 * Top tab button that scales the selected tab up to 1.1 times, instantly or over 0.2 seconds, and
 * draws its label black instead of white.
 */
using DG.Tweening;

using TMPro;

using UnityEngine;

namespace Briletec
{
    public class TopNavigationTabButton : TabButton
    {
	    public TextMeshProUGUI LabelText;

	    protected override void Awake()
	    {
		    LabelText = GetComponentInChildren<TextMeshProUGUI>();
	    }

	    public override void SetTabSelected(bool tabSelected, bool instant = false)
	    {
	        base.SetTabSelected(tabSelected, instant);
		    // Reads interactable after the base call, which sets it false for the selected tab, so
		    // a selected tab gets scale 1.1.
		    Vector3 targetScale = interactable ? Vector3.one * 1f : Vector3.one * 1.1f;

	        if (instant)
	        {
		        transform.localScale = targetScale;
	        }
	        else
	        {
		        transform.DOScale(targetScale, 0.2f);
	        }

		    if ( LabelText != null)
		    {
				LabelText.color = tabSelected ? Color.black : Color.white;
		    }			  
	    }
    }
}
