/*
 * Holds the tween duration, in seconds, used for item moves.
 */
namespace Briletec
{
    public class GridConstants
    {
        public static readonly float TURNLENGTH = 0.3f;
    }
}
