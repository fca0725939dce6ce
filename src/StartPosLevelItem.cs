namespace Briletec
{
    /// <summary>
    /// Holds the start cell for a moment so GeneratedLevel.GetFreePositions leaves it out.
    /// </summary>
    public class StartPosLevelItem : BasicLevelItem
    {
        public StartPosLevelItem() : base(LevelItemType.Nothing)
        {
        }
    }
}
