namespace Briletec
{
    /// <summary>
    /// GameAnalytics resource-flow names (TrackingService sends the member names); no caller
    /// tracks a resource flow yet, so no member is declared.
    /// </summary>
    public enum RessourceFlowCurrency
    {
    }

    public enum RessourceFlowItemType
    {
    }

    public enum RessourceFlowItemId
    {
    }
}
