namespace Briletec
{
    /// <summary>
    /// An empty cell in a tutorial's FakeItems list; one instance may fill several cells.
    /// </summary>
    public class EmptyLevelItem : BasicLevelItem
    {
        public EmptyLevelItem() : base(LevelItemType.Nothing)
        {
        }
    }
}
