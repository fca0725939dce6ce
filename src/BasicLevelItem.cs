using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// A plain item on the grid. Obstacles can't be collected, and obstacles and harmful items
    /// don't count as positive, so they neither keep a level going nor get teased.
    /// </summary>
    public class BasicLevelItem : ILevelItem
    {
        public LevelItemType Type { get; set; }
        public int Amount { get; set; }
        public Vector2 Pos { get; set; }
        public bool IsPositiveItem { get; set; }
        public int[,] Shape { get; set; }
        public bool IsRevealed { get; set; }
        public bool IsCollectable { get; set; }
        public bool IsCollected { get; set; }

        public virtual RarityEnum Rarity
        {
            get { return RarityEnum.COMMON; }
        }

        public BasicLevelItem(LevelItemType type)
        {
            Type = type;
            bool isObstacle = type == LevelItemType.Nothing || type == LevelItemType.Item_Rock || type == LevelItemType.Item_Wood;
            IsCollectable = !isObstacle;
            IsPositiveItem = !isObstacle && type != LevelItemType.Item_TurnsMinus && type != LevelItemType.Item_Oil && type != LevelItemType.Item_OilSplash;
        }
    }
}
