/*
 * Bottom bar tab button that plays the generic UI sound on press and marks the selected tab by
 * showing its background and drawing its icon white instead of grey.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class BottomBarButton : TabButton
    {
	    [Inject]
	    private SoundService soundService;

	    private Image buttonImage;
	    private Image iconImage;

	    protected override void Awake()
	    {
		    // Takes the first two Images in hierarchy order, this object's own included, so the
		    // prefab needs at least two.
		    buttonImage = GetComponentsInChildren<Image>()[0];
		    iconImage = GetComponentsInChildren<Image>()[1];
	    }

	    public override void OnPointerDown(PointerEventData eventData)
	    {
		    base.OnPointerDown(eventData);
		    soundService.PlaySfx(SoundId.UI_Generic);
	    }

	    public override void SetTabSelected(bool tabSelected, bool instant = false)
	    {
		    base.SetTabSelected(tabSelected, instant);

		    buttonImage.enabled = tabSelected;
		    iconImage.color = tabSelected ? Color.white : ColorHelper.ColorFromRGBA(193, 193, 193, 255);
	    }
    }
}
