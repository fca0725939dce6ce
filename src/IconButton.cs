/*
 * Button whose icon sprite can be set; it uses the second Image in its hierarchy when no icon
 * image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    public class IconButton : DefaultButton
    {
	    public Image IconImage;

	    public Sprite Icon
	    {
		    set
		    {
			    if (IconImage != null)
			    {
				    IconImage.sprite = value;
			    }
		    }
	    }

	    protected override void Awake()
	    {
		    if (IconImage == null)
		    {
			    IconImage = GetComponentsInChildren<Image>()[1];
		    }
	    }
    }
}
