namespace Briletec
{
    /// <summary>
    /// Amount cards of EquipmentVO, collected into the equipment's collection card.
    /// </summary>
    public class EquipmentItem : BasicLevelItem
    {
        public EquipmentVO EquipmentVO;

        public EquipmentItem() : base(LevelItemType.Item_Equipment)
        {
        }

        public override RarityEnum Rarity
        {
            get { return EquipmentVO.Rarity; }
        }
    }
}
