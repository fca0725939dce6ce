/*
 * Turns a finished ship trip into rewards. The catch is rolled from the trip length and the ship's
 * hourly rates, and the cards are added to the fish and equipment collections. Spot and quest
 * counters are then updated, and the fishground moves to RECOVERING with a new recovery timer
 * before the reward popup opens. Rarities are weighted by the spot's FishRarityDistribution, with
 * the weight set to zero for any rarity of which no spot fish has been caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class FishgroundCollectShipSignal : Signal<FishgroundVO, FishgroundCollectShipSignal>
	{
	}

	public class FishgroundCollectShipHandler
	{
		[Inject] private TimerService timerService;
		[Inject] private SpotService spotService;
		[Inject] private ShipService shipService;
		[Inject] private FishService fishService;
		[Inject] private EquipmentService equipmentService;
		[Inject] private OpenPopupSignal openPopupSignal;
		[Inject] private TimedQuestObserverService timedQuestObserverService;
		[Inject] private TrackingService trackingService;
		public void Execute(FishgroundVO fishgroundVO)
		{
			// Only a fishground in COLLECT_REWARD can be collected, so a repeated signal after the
			// state change does nothing.
			if (fishgroundVO.FishgroundState != FishgroundStateEnum.COLLECT_REWARD)
			{
				return;
			}

			// Must run before ShipId and CollectTimeInSeconds are reset below, because the ship's
			// rates and the catch size are read from them.
			ShipRewardVO shipRewardVO = GenerateCatchResult(fishgroundVO);
			shipRewardVO.ShipId = fishgroundVO.ShipId;
			// Adds each stack of cards and tallies per-kind totals on the reward; items that are
			// neither fish nor equipment are not collected here.
			foreach (KeyValuePair<IItem,int> itemPair in shipRewardVO.Items)
			{
				if (itemPair.Key is FishVO)
				{
					fishService.CollectCard(itemPair.Key.ItemId, itemPair.Value);
					shipRewardVO.FishCount += itemPair.Value;
				}
				else if (itemPair.Key is EquipmentVO)
				{
					equipmentService.CollectCard(itemPair.Key.ItemId, itemPair.Value);
					shipRewardVO.EquipmentCount += itemPair.Value;
				}
			}

			spotService.GetSpot(fishgroundVO.ParentSpotId).CountFishFromShip(shipRewardVO);
			timedQuestObserverService.OnShipCollect(shipRewardVO);

			timerService.AddTimer(fishgroundVO.TimerId, BalancingValues.FISHGROUND_RECOVERING_TIME_IN_SECONDS);
			fishgroundVO.ShipId = 0;
			fishgroundVO.CollectTimeInSeconds = 0;
			fishgroundVO.FishgroundState = FishgroundStateEnum.RECOVERING;
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.CollectShipRewardPopup, new CollectShipRewardPopupProperties(shipRewardVO)));
			
			trackingService.TrackShipCollect(fishgroundVO.ParentSpotId);
		}

		private ShipRewardVO GenerateCatchResult(FishgroundVO fishgroundVO)
		{
			ShipRewardVO shipRewardVO = new ShipRewardVO();
			System.Random rand = new System.Random();
			
			ShipVO shipVO = shipService.GetShip(fishgroundVO.ShipId);
			SpotVO spotVO = spotService.GetSpot(fishgroundVO.ParentSpotId);
			List<FishVO> unlockedFishList = fishService.GetFishList(spotVO.Definition.FishInSpot.IdList).FindAll(f => f.CollectionCard.IsUnlocked);
			if (unlockedFishList.Count > 0)
			{
				// Trip hours times the ship's rate, rounded; for example 2700 seconds with
				// FishPerHour 4 gives 0.75 * 4 = 3 fish rolls.
				int fishCount = Mathf.RoundToInt(fishgroundVO.CollectTimeInSeconds / 3600f * shipVO.FishPerHour);
				for (int i = 0; i < fishCount; i++)
				{
					// Each roll picks a rarity by weight, then picks uniformly among the spot's
					// unlocked fish of that rarity.
					List<int> rarityList = RemoveLockedRarities(spotVO.Definition.FishRarityDistribution.IdList, spotVO);
					RarityEnum rarity = (RarityEnum)RandomHelper.WeightedRandom(rand, rarityList);
					List<FishVO> possibleFish = unlockedFishList.FindAll(f => f.Definition.Rarity == rarity);
					FishVO resultFishVO = possibleFish[rand.Next(0, possibleFish.Count)];
					shipRewardVO.AddItem(resultFishVO);
				}
			}

			// Droppable equipment of the spot's environment; equipment rolls reuse the fish rarity
			// weights.
			List<EquipmentVO> equipmentVOList = equipmentService.EquipmentCollection.Values.Select(v => v).Where(v => v.Definition.EnvironmentCategory == spotVO.Definition.EnvironmentCategory && v.Definition.CanDrop).ToList();
			int equipmentCount = Mathf.RoundToInt(fishgroundVO.CollectTimeInSeconds / 3600f * shipVO.EquipmentPerHour);
			for (int i = 0; i < equipmentCount; i++)
			{
				List<int> rarityList = RemoveLockedRarities(spotVO.Definition.FishRarityDistribution.IdList, spotVO);
				RarityEnum rarity = (RarityEnum) RandomHelper.WeightedRandom(rand, rarityList);

				List<EquipmentVO> possibleEquipments = equipmentVOList.FindAll(f => f.Definition.Rarity == rarity);
				// If no droppable equipment matches the rolled rarity, this roll adds no
				// equipment.
				if (possibleEquipments.Count == 0)
				{
					continue;
				}
				EquipmentVO resultEquipmentVO = possibleEquipments[rand.Next(0, possibleEquipments.Count)];
				
				shipRewardVO.AddItem(resultEquipmentVO);
			}

			return shipRewardVO;
		}

		/// <summary>
		/// Builds weights aligned by index with RarityEnum: entry i keeps its weight only when
		/// rarity i is unlocked in the spot and becomes 0 otherwise; for example weights [50, 30,
		/// 20] with only rarity 0 caught give [50, 0, 0].
		/// </summary>
		private List<int> RemoveLockedRarities(List<int> idList, SpotVO spotVO)
		{
			List<bool> unlockedRarities = GetUnlockedRaritiesInSpot(spotVO);

			List<int> list = new List<int>();
			for (int i = 0; i < idList.Count; i++)
			{
				list.Add(unlockedRarities[i] ? idList[i] : 0);
			}
			return list;
		}
		
		/// <summary>
		/// Marks a rarity unlocked when at least one caught fish of that rarity is in this spot's
		/// fish list; the list has one flag per RarityEnum name, indexed by the enum's integer
		/// value.
		/// </summary>
		private List<bool> GetUnlockedRaritiesInSpot(SpotVO spotVO)
		{
			List<bool> rarityList = new List<bool>();
			int length = Enum.GetNames(typeof(RarityEnum)).Length;
			for (int i = 0; i < length; i++)
			{
				rarityList.Add(false);
			}
			
			List<int> fishIds = spotVO.GetCaughtFishIds();
			foreach (int fishId in fishIds)
			{
				if (spotVO.Definition.FishInSpot.IdList.Contains(fishId))
				{
					rarityList[(int)fishService.GetFish(fishId).Definition.Rarity] = true;
				}
			}
			return rarityList;
		}
	}
}
