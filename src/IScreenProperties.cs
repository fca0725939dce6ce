namespace Briletec
{
    /// <summary>
    /// Marker for the data a screen is opened with; each screen view casts it to its own type.
    /// </summary>
    public interface IScreenProperties
    {
    }
}
