/*
 * Contract for an item placed on a level. Type, amount, position, the two-dimensional shape grid
 * and the reveal and collection flags are all settable, while Rarity is read-only.
 */
using System;
using UnityEngine;


namespace Briletec
{
	public interface ILevelItem
	{
		LevelItemType Type {
			get;
			set;
		}

		int Amount {
			get;
			set;
		}

		Vector2 Pos {
			get;
			set;
		}

		bool IsPositiveItem {
			get;
			set;
		}

		int[,] Shape {
			get;
			set;
		}

		bool IsRevealed {
			get;
			set;
		}

		bool IsCollectable {
			get;
			set;
		}

		bool IsCollected {
			get;
			set;
		}

		RarityEnum Rarity {
			get;
		}
	}
}
