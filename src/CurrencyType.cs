/*
 * Values start at 100, so default(CurrencyType), which is 0, matches no named member.
 */
using Com.Google.Android.Gms.Common;

namespace Briletec
{
    public enum CurrencyType
    {
        SC  = 100,
        HC  = 101,
        ENERGY = 102,
    }
}
