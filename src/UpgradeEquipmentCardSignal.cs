/*
 * Request and result signals for card upgrades; the result carries only whether the price was
 * affordable and the upgrade ran.
 */
using Zenject;

namespace Briletec
{
	public class UpgradeEquipmentCardSignal : Signal<CollectionCardVO, UpgradeEquipmentCardSignal>
	{
	}

	public class UpgradeEquipmentCardResultSignal : Signal<UpgradeEquipmentCardResultSignal.Parameter, UpgradeEquipmentCardResultSignal>
	{
		public class Parameter
		{
			public readonly bool Success;

			public Parameter(bool success)
			{
				Success = success;
			}
		}
	}
}
