/*
 * Base tab button; a selected tab is made non-interactable so it can't be pressed again.
 */
using UnityEngine.UI;

namespace Briletec
{
	public class TabButton : Button
    {
	    public virtual void SetTabSelected(bool tabSelected, bool instant = false)
	    {
		    interactable = !tabSelected;
	    }
    }
}
