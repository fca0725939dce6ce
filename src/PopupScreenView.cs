/*
 * Lets a popup be opened through the screen system. The screen receives a popup name and its
 * properties and fires the open-popup signal with both.
 */
using Zenject;
using UnityEngine;

namespace Briletec
{
	public class PopupScreenProperties : IScreenProperties
	{
		public readonly PopupNameEnum PopupNameEnum;
		public readonly IPopupProperties PopupProperties;

		public PopupScreenProperties(PopupNameEnum popupNameEnum, IPopupProperties popupProperties)
		{
			this.PopupNameEnum = popupNameEnum;
			this.PopupProperties = popupProperties;
		}
	}

	public class PopupScreenView : ScreenView
	{
		private void Awake()
		{
			this.viewName = ScreenNameEnum.PopupScreen.ToString();
		}

		public override void SetProperties(IScreenProperties properties)
		{
			// This cast throws if the properties are not PopupScreenProperties.
			PopupScreenProperties popupScreenProperties = (PopupScreenProperties)properties;

			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(popupScreenProperties.PopupNameEnum, popupScreenProperties.PopupProperties));
		}
	}
}
