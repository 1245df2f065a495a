/*
 * Defines 2D point and delta types tagged by a space type, and a mapping between two ranges.
 * LinearBijectionSimple applies Helper.BackInterpolate over one range and then Helper.Interpolate
 * over the other.
 */
using Utils;

namespace GameLogic
{
    public class VirtualScreenSpace
    {
    }

    /// <summary>
    /// X and Y are public mutable fields; the type parameter only labels the space.
    /// </summary>
    public struct XVector2<TSpace>
    {
        public float X;
        public float Y;

        public XVector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Same shape as XVector2 but a distinct type, so points and deltas of a space cannot be mixed
    /// up.
    /// </summary>
    public struct XVectorDelta2<TSpace>
    {
        public float X;
        public float Y;

        public XVectorDelta2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class LinearBijectionSimple
    {
        private readonly float Min1;
        private readonly float Max1;
        private readonly float Min2;
        private readonly float Max2;

        public LinearBijectionSimple(float min1, float max1, float min2, float max2)
        {
            Min1 = min1;
            Max1 = max1;
            Min2 = min2;
            Max2 = max2;
        }

        public float MapToSpace2(float value)
        {
            return Helper.Interpolate(Helper.BackInterpolate(value, Min1, Max1), Min2, Max2);
        }

        /// <summary>
        /// The reverse direction: the same two calls with the two ranges swapped.
        /// </summary>
        public float MapToSpace1(float value)
        {
            return Helper.Interpolate(Helper.BackInterpolate(value, Min2, Max2), Min1, Max1);
        }
    }
}
