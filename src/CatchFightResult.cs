/*
 * Fight outcomes: Success is 0, and two failure cases follow it.
 */
namespace Briletec
{
    public enum CatchFightResult
    {
        Success,
        ToFarAway,
        LineTensionToHigh,
    }
}
