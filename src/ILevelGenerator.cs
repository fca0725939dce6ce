/*
 * Builds a GeneratedLevel from a spot, a start position, an equipment set, boss-fish flags and a
 * cast result.
 */
using UnityEngine;

namespace Briletec
{
	public interface ILevelGenerator
	{
		GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult);
	}
}
