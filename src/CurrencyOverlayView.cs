/*
 * Names itself after the CurrencyOverlay enum member in Awake for the base view.
 */
using UnityEngine;

namespace Briletec
{
	public class CurrencyOverlayView : OverlayView
	{
		private void Awake()
		{
			viewName = OverlayNameEnum.CurrencyOverlay.ToString();
		}
	}
}
