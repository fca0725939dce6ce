/*
 * Opens the shop as a screen. The properties carry a shop source, which is forwarded to a shop
 * popup opened with its first flag false.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class ShopScreenProperties : IScreenProperties
	{
		public readonly ShopSource Target;

		public ShopScreenProperties(ShopSource target)
		{
			this.Target = target;
		}
	}

	public class ShopScreenView : ScreenView
	{
		private void Awake()
		{
			this.viewName = ScreenNameEnum.ShopScreen.ToString();

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);
		}

		public override void SetProperties(IScreenProperties properties)
		{
			// This cast throws for any properties type other than ShopScreenProperties.
			ShopScreenProperties shopScreenProperties = (ShopScreenProperties)properties;

			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ShopPopup, new ShopPopupProperties(false, shopScreenProperties.Target)));
		}
	}
}
