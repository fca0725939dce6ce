/*
 * Turns an angle into a 2D direction vector, counterclockwise from the positive x axis, optionally
 * scaled to a length; degrees are converted to radians first, so 90° with length 2 gives about (0,
 * 2).
 */
using UnityEngine;

namespace Briletec
{
    public class MathHelper
    {
        public MathHelper()
        {
        }

        public static Vector2 RadianToVector2(float radian)
        {
            return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
        }

        public static Vector2 RadianToVector2(float radian, float length)
        {
            return RadianToVector2(radian) * length;
        }

        public static Vector2 DegreeToVector2(float degree)
        {
            return RadianToVector2(degree * Mathf.Deg2Rad);
        }

        public static Vector2 DegreeToVector2(float degree, float length)
        {
            return RadianToVector2(degree * Mathf.Deg2Rad) * length;
        }
    }
}
