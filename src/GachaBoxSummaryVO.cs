using System;
using System.Collections.Generic;
using System.Linq;

namespace Briletec
{
    /// <summary>
    /// Preview of a box: the least and most cards it can hold, and the cards guaranteed per
    /// minimum rarity (index = RarityEnum value).
    /// </summary>
    public class GachaBoxSummaryVO
    {
        public int MinCards;
        public int MaxCards;
        public readonly List<int> MinRarity = Enumerable.Repeat(0, Enum.GetValues(typeof(RarityEnum)).Length).ToList();
    }
}
