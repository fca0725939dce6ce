/*
 * Rolls a gacha box by id and shows its contents in the open-box popup.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class OpenGachaBoxSignal : Signal<OpenGachaBoxSignal.Parameter, OpenGachaBoxSignal>
	{
		public class Parameter
		{
			public readonly int GachaBoxId;

			public Parameter(int gachaBoxId)
			{
				GachaBoxId = gachaBoxId;
			}
		}
	}
	
	public class OpenGachaBoxHandler 
	{
		[Inject] private GachaBoxService gachaBoxService;
		[Inject] private OpenPopupSignal openPopupSignal;
		
		public void Execute(OpenGachaBoxSignal.Parameter parameter)
		{
			// A null result logs a warning about the id and opens no popup.
			GachaBoxVO gachaBoxVO = gachaBoxService.RollGachaBox(parameter.GachaBoxId);
			if (gachaBoxVO != null)
			{
				openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.OpenBoxPopup, new OpenBoxPopupProperties(gachaBoxVO)));
			}
			else
			{
				Debug.LogWarning("Invalid GachaBox Id");
			}
		}
	}
}
