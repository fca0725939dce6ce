namespace Briletec
{
    /// <summary>
    /// Marker for the data a popup is opened with; each popup view casts it to its own type.
    /// </summary>
    public interface IPopupProperties
    {
    }
}
