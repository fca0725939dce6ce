/*
 * A Unity UI button that scales up slightly and plays an injected sound when pressed while
 * interactable, then tweens back to normal size on release.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class DefaultButton : Button
    {
	    [Inject]
	    private SoundService soundService;
	    
	    /// <summary>
	    /// Set to null or empty for a silent press.
	    /// </summary>
	    public string ButtonSoundId = SoundId.UI_Generic;

	    public override void OnPointerDown(PointerEventData eventData)
	    {
		    base.OnPointerDown(eventData);

		    if (interactable)
		    {
			    transform.DOScale(Vector3.one * 1.07f, 0.2f);			    

			    if (!string.IsNullOrEmpty(ButtonSoundId))
			    {
				    soundService.PlaySfx(ButtonSoundId);						    
			    }
		    }
	    }

	    public override void OnPointerUp(PointerEventData eventData)
	    {
		    base.OnPointerUp(eventData);
		    // This runs even when the button is not interactable, so it always returns to scale
		    // one.
		    transform.DOScale(Vector3.one, 0.2f);
	    }
    }
}
