namespace Briletec
{
    /// <summary>
    /// Bound in MainInstaller; nothing reads it.
    /// </summary>
    public class AssetCache
    {
    }
}
