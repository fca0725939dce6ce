/*
 * Two collectable kinds, with SEAGULL as 0 and VIDEO_BOTTLE as 1.
 */
using System.Xml.Serialization;

namespace Briletec
{
    public enum CollectablesType
    {
        SEAGULL,
        VIDEO_BOTTLE,
    }
}
