/*
 * Renders one ship row in the shipyard: a locked layer with the fishgrounds still needed, or an
 * unlocked layer with level, per-hour stats and an upgrade button. The row redraws whenever the
 * bound ship reports updated values, and the button fires the upgrade signal with that ship.
 */
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using TMPro;

namespace Briletec
{
	public class ShipListItemView : UIView
	{
		[Inject]
		private UpgradeShipSignal upgradeShipSignal;
		[Inject]
		private SpotService spotService;
		[Inject]
		private PlayerService playerService;

		public GameObject LayerLocked;
		public TextMeshProUGUI UnlockText;
		public GameObject LayerUnlocked;
		public Image ShipIcon;
		public TextMeshProUGUI LevelText;
		public TextMeshProUGUI FishPerHourText;
		public TextMeshProUGUI EquipmentPerHourText;

		public CostLabelButton UpgradeCostLabelButton;

		private ShipVO shipVO;

		private void Awake()
		{
			this.UpgradeCostLabelButton.onClick.AddListener(this.OnUpgradeButton);
		}

		public void SetProperties(ShipVO shipVO)
		{
			this.shipVO = shipVO;
			// The handler added here is removed in DisableView.
			this.shipVO.ValuesUpdated += this.OnShipUpdated;

			this.FillItem();
		}

		protected override void DisableView()
		{
			this.shipVO.ValuesUpdated -= this.OnShipUpdated;
		}

		private void OnShipUpdated(ShipVO shipVO)
		{
			this.FillItem();
		}

		private void FillItem()
		{
			this.LayerLocked.SetActive(this.shipVO.IsLocked());
			this.LayerUnlocked.SetActive(!this.shipVO.IsLocked());

			if (this.shipVO.IsLocked())
			{
				// The number shown is the shortfall. For example, 5 needed with 3 unlocked shows
				// 2.
				this.UnlockText.text = L10N.GetTextId("ShipyardScreen_UnlockText", this.shipVO.FishgroundsNeededForUnlock - this.spotService.UnlockedFishgrounds);
			}
			else
			{
				this.LevelText.text = L10N.GetTextId("Common_Level", this.shipVO.Level.CurrentLevel);

				// At max level this shows the max-level text. Otherwise the text names the player
				// level the upgrade needs.
				string disableString = this.shipVO.Level.IsMaxLevel ? L10N.GetTextId("Common_MaxLevel") : L10N.GetTextId("ShipyardScreen_CantUpgrade", this.shipVO.MinPlayerLevel);
				// Upgrading needs both the ship's CanBeUpgraded flag and a player level of at
				// least MinPlayerLevel. For example, MinPlayerLevel 10 at player level 9 disables
				// the button.
				bool interactable = this.shipVO.CanBeUpgraded && this.shipVO.MinPlayerLevel <= this.playerService.PlayerLevel;

				if (interactable)
				{
					this.UpgradeCostLabelButton.SetCost(this.shipVO.ScCostForUpgrade, CurrencyType.SC, L10N.GetTextId("Common_Upgrade"), disableString);
					// Current values are shown in white, with the gain from the upgrade definition
					// for Level.NextLevel appended in green.
					this.FishPerHourText.text = "<color=\"white\">" + L10N.GetTextId("ShipStat_FishPerHour", this.shipVO.FishPerHour) + "<color=\"green\"> +" + L10N.GetTextId("Common_PerHour", this.shipVO.GetUpgradeDefinitionLevel(this.shipVO.Level.NextLevel).FishPerHour);
					this.EquipmentPerHourText.text = "<color=\"white\">" + L10N.GetTextId("ShipStat_EquipmentPerHour", this.shipVO.EquipmentPerHour) + "<color=\"green\"> +" + L10N.GetTextId("Common_PerHour", this.shipVO.GetUpgradeDefinitionLevel(this.shipVO.Level.NextLevel).EquipmentPerHour);
				}
				else
				{
					this.UpgradeCostLabelButton.SetDisabledText(disableString);
					this.FishPerHourText.text = "<color=\"white\">" + L10N.GetTextId("ShipStat_FishPerHour", this.shipVO.FishPerHour);
					this.EquipmentPerHourText.text = "<color=\"white\">" + L10N.GetTextId("ShipStat_EquipmentPerHour", this.shipVO.EquipmentPerHour);
				}

				this.UpgradeCostLabelButton.SetInteractable(interactable);
			}
		}

		private void OnUpgradeButton()
		{
			this.upgradeShipSignal.Fire(this.shipVO);
		}
	}
}
