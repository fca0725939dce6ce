namespace Briletec
{
    /// <summary>
    /// StartCastAfterRefill is set when the popup was opened by a cast without energy.
    /// </summary>
    public class RefillEnergyPopupProperties : IPopupProperties
    {
        public readonly bool StartCastAfterRefill;

        public RefillEnergyPopupProperties(bool startCastAfterRefill)
        {
            StartCastAfterRefill = startCastAfterRefill;
        }
    }
}
