/*
 * Builds a new fishing level for the active spot from a cast result. The gameplay model is reset,
 * the boss-fish try counter advanced, a start cell picked for the cast quality, the level
 * generated and a bonus bait reward rolled. The level and a fresh turn count are stored on the
 * gameplay model before GenerateLevelResultSignal carries the level to listeners.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;
using Zenject;

namespace Briletec
{
	public class GenerateLevelSignal : Signal<GenerateLevelSignal.Parameter, GenerateLevelSignal>
	{
		public class Parameter
		{
			public readonly CastResult CastResult;
			public readonly EquipmentSetVO EquipmentSetVO;

			public Parameter(CastResult castResult, EquipmentSetVO equipmentSetVO)
			{
				CastResult = castResult;
				EquipmentSetVO = equipmentSetVO;
			}
		}
	}

	public class GenerateLevelResultSignal : Signal<GeneratedLevel, GenerateLevelResultSignal>
	{
	}

	public class GenerateLevelHandler
	{
		/// <summary>
		/// Built lazily and shared by every handler instance: maps each cast result to the grid
		/// cells whose value in BalancingValues.CastStartFields equals it.
		/// </summary>
		private static Dictionary<CastResult, List<Vector2>> startFieldsList;
		
		[Inject] private ILevelGenerator levelGenerator;
		[Inject] private GameplayModel gameplayModel;
		[Inject] private EquipmentService equipmentService;
		[Inject] private SpotService spotService;
		[Inject] private GenerateLevelResultSignal generateLevelResultSignal;

		public void Execute(GenerateLevelSignal.Parameter parameter)
		{
			gameplayModel.ResetGameplayModel();

			SpotVO spotVO = gameplayModel.ActiveSpotVO;

			// When the boss can't spawn, the try counter is left untouched.
			bool canSpawnBossFish = spotService.CanBossFishSpawn(spotVO);
			bool forceBossFishToSpawn = false;
			if (canSpawnBossFish)
			{
				// At zero tries the boss is forced; the counter refills here only while the boss is
				// uncaught. Once caught, only the next catch refills it (CatchFishHandler), so a boss
				// that got away is forced again.
				if (spotVO.TriesLeftBeforeBossFishSpawn == 0)
				{
					forceBossFishToSpawn = true;
                    if (!spotVO.IsBossFishCaught())
                    {
                        spotVO.TriesLeftBeforeBossFishSpawn = spotVO.Definition.BossFishSpawnUncaught;
                    }
				}
				else
				{
					// Counts down one try per generated level; for example 2 tries left gives two
					// more levels without forcing, and the third is forced.
					spotVO.TriesLeftBeforeBossFishSpawn--;
				}
			}
			
			Vector2 currentPosition = GetStartPosition(parameter.CastResult);
			GeneratedLevel generatedLevel = levelGenerator.GenerateLevel(spotVO, currentPosition, parameter.EquipmentSetVO, canSpawnBossFish, forceBossFishToSpawn, parameter.CastResult);
			// Writes BonusEquipmentId and BonusEquipmentCount after the model reset, so each level
			// gets a fresh roll.
			RollBonusItem();

			gameplayModel.Level = generatedLevel;
			gameplayModel.TurnsLeft.Value = BalancingValues.TURNS_PER_LEVEL;

			generateLevelResultSignal.Fire(generatedLevel);
		}
		
		private void RollBonusItem()
		{
			Random rand = new Random();
			RarityEnum rarity = (RarityEnum) RandomHelper.WeightedRandom(rand, BalancingValues.LEVEL_COMPLETE_BONUSITEM_RARITY);

			// Only droppable baits of the rolled rarity are candidates, and one is chosen
			// uniformly.
			List<EquipmentVO> rarityEquipmentVOList = equipmentService.EquipmentCollection.Values.Select(v => v).Where(v => v.Definition.EquipmentType == EquipmentTypeEnum.BAIT && v.Definition.Rarity == rarity && v.Definition.CanDrop).ToList();
			gameplayModel.BonusEquipmentId = rarityEquipmentVOList[rand.Next(0, rarityEquipmentVOList.Count)].Definition.Id;
			// Next's upper bound is exclusive, so the count runs from 1 to
			// LEVEL_COMPLETE_MAX_ITEM_COUNT inclusive; with a maximum of 3 it is 1, 2 or 3.
			gameplayModel.BonusEquipmentCount = rand.Next(1, BalancingValues.LEVEL_COMPLETE_MAX_ITEM_COUNT + 1);
		}
		
		private static Vector2 GetStartPosition(CastResult castResult)
		{
			if (startFieldsList == null)
			{
				startFieldsList = new Dictionary<CastResult, List<Vector2>>();
				startFieldsList[CastResult.PERFECT] = new List<Vector2>();
				startFieldsList[CastResult.GOOD] = new List<Vector2>();
				startFieldsList[CastResult.OK] = new List<Vector2>();

				for (int i = 0; i < BalancingValues.CastStartFields.GetLength(0); i++)
				{
					for (int j = 0; j < BalancingValues.CastStartFields.GetLength(1); j++)
					{
						// Rows become y and columns x, so cell [i, j] maps to Vector2(j, i); each
						// cell value must be PERFECT, GOOD or OK, the only keys created above.
						startFieldsList[(CastResult) BalancingValues.CastStartFields[i, j]].Add(new Vector2(j,i));
					}
				}
			}

			List<Vector2> startFields = startFieldsList[castResult];
			// Uniform pick among the cells for this cast result, using Unity's random rather than
			// System.Random.
			return startFields[UnityEngine.Random.Range(0, startFields.Count)];
		}
	}
}
