using System.Collections.Generic;
using Briletec.Definition;

namespace Briletec
{
    /// <summary>
    /// One opened gacha box: its definition and the items rolled from it (already granted).
    /// </summary>
    public class GachaBoxVO
    {
        public readonly GachaBoxDefinition Definition;
        public readonly List<ProductItem> Items = new List<ProductItem>();

        public GachaBoxVO(GachaBoxDefinition definition)
        {
            Definition = definition;
        }
    }
}
