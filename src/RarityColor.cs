using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Colours per rarity: grey common, blue rare, purple epic, orange legendary, red supreme (the
    /// boss fish).
    /// </summary>
    public static class RarityColor
    {
        private static readonly Color[] BaseColors =
        {
            ColorHelper.ColorFromRGBA(170, 170, 170, 255),
            ColorHelper.ColorFromRGBA(40, 130, 230, 255),
            ColorHelper.ColorFromRGBA(160, 60, 220, 255),
            ColorHelper.ColorFromRGBA(245, 150, 20, 255),
            ColorHelper.ColorFromRGBA(220, 30, 30, 255)
        };

        /// <summary>
        /// Darker shade, readable on light backgrounds.
        /// </summary>
        public static Color GetTextColorDark(RarityEnum rarity)
        {
            return Color.Lerp(BaseColors[(int)rarity], Color.black, 0.4f);
        }

        public static Color GetBackgroundColor(RarityEnum rarity)
        {
            return BaseColors[(int)rarity];
        }

        /// <summary>
        /// Fish tint in the catch fight; common fish keep their own colours.
        /// </summary>
        public static Color GetFishColorCatch(RarityEnum rarity)
        {
            return Color.Lerp(Color.white, BaseColors[(int)rarity], rarity == RarityEnum.COMMON ? 0f : 0.5f);
        }

        /// <summary>
        /// Fish shadow on the grid, lighter than in the fight.
        /// </summary>
        public static Color GetFishColorGrid(RarityEnum rarity)
        {
            return Color.Lerp(Color.white, BaseColors[(int)rarity], rarity == RarityEnum.COMMON ? 0f : 0.3f);
        }
    }
}
