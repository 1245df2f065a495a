/*
 * Vec is a two-dimensional double vector whose arithmetic methods return new instances; only
 * LightCorect changes the vector in place. VectorSpace<T> asks subclasses for zero, addition and
 * scaling, and builds subtraction, division and negation from those. VecVectorSpace plugs Vec into
 * that scheme by forwarding to Vec's own methods.
 */
using System;

namespace Utils
{
    public struct Vec : IGetValue<Vec>
    {
        public double X;
        public double Y;

        public static Vec Zero
        {
            get { return new Vec(0, 0); }
        }

        public Vec(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vec Get()
        {
            return this;
        }

        public Vec Plus(Vec vec)
        {
            return new Vec(X + vec.X, Y + vec.Y);
        }

        public Vec Minus(Vec vec)
        {
            return new Vec(X - vec.X, Y - vec.Y);
        }

        public Vec Mult(double a)
        {
            return new Vec(X * a, Y * a);
        }

        public Vec Scale(Vec vec)
        {
            return new Vec(vec.X * X, vec.Y * Y);
        }

        /// <summary>
        /// Divides the argument's components by this vector's, e.g. (2,4).ScaleBack((6,8)) gives
        /// (3,2); a zero component here gives an infinite or NaN result.
        /// </summary>
        public Vec ScaleBack(Vec vec)
        {
            return new Vec(vec.X / X, vec.Y / Y);
        }

        /// <summary>
        /// Sets both magnitudes to their mean and keeps each sign, so (3,-1) becomes (2,-2); a zero
        /// component stays zero.
        /// </summary>
        public void LightCorect()
        {
            var a = (Math.Abs(X) + Math.Abs(Y)) / 2;
            X = a * Math.Sign(X);
            Y = a * Math.Sign(Y);
        }

        public double Dot(Vec vec)
        {
            return X * vec.X + Y * vec.Y;
        }

        /// <summary>
        /// Turns the vector 90 degrees clockwise, so (1,0) becomes (0,-1).
        /// </summary>
        public Vec Perp()
        {
            return new Vec(Y, -X);
        }

        public double LenghtSquare()
        {
            return X * X + Y * Y;
        }

        public double Lenght()
        {
            return Math.Sqrt(LenghtSquare());
        }

        /// <summary>
        /// A zero vector gives NaN components, because 1/0 is infinity and 0 times infinity is NaN.
        /// </summary>
        public Vec NormVec()
        {
            return Mult(1/Lenght());
        }

        /// <summary>
        /// Unit X axis of a frame turned by rotation radians; GetAxisY returns this axis turned a
        /// further 90 degrees counterclockwise.
        /// </summary>
        public static Vec GetAxisX(double rotation)
        {
            return new Vec(Math.Cos(rotation), Math.Sin(rotation));
        }


        public static Vec GetAxisY(double rotation)
        {
            return new Vec(-Math.Sin(rotation), Math.Cos(rotation));
        }

        /// <summary>
        /// Counterclockwise rotation in radians, so (1,0) turned by pi/2 gives about (0,1).
        /// </summary>
        public Vec Rotate(double rotation)
        {
            var s = Math.Sin(rotation);
            var c = Math.Cos(rotation);
            return new Vec(X * c - Y * s, X * s + Y * c);
        }

        public Vec Back()
        {
            return new Vec(-X, -Y);
        }

        /// <summary>
        /// Linear blend: alpha 0 returns this vector, 1 returns p, and 0.5 returns the midpoint.
        /// </summary>
        public Vec Interp(Vec p, float alpha)
        {
            return Mult(1 - alpha).Plus(p.Mult(alpha));
        }
    }

    /// <summary>
    /// Subclasses supply only Zero, Plus and Mult; Minus, Div and Inverse are built from them.
    /// </summary>
    public abstract class VectorSpace<T>
    {
        public abstract T Zero();

        public abstract T Plus(T value1, T value2);

        public T Minus(T value1, T value2)
        {
            return Plus(value1, Inverse(value2));
        }

        public abstract T Mult(T value1, float a);

        public T Div(T value, float a)
        {
            return Mult(value, 1.0f / a);
        }

        public T Inverse(T value)
        {
            return Mult(value, -1);
        }
    }

    public class VecVectorSpace : VectorSpace<Vec>
    {
        public override Vec Zero()
        {
            return Vec.Zero;
        }

        public override Vec Plus(Vec value1, Vec value2)
        {
            return value1.Plus(value2);
        }

        public override Vec Mult(Vec value1, float a)
        {
            return value1.Mult(a);
        }
    }
}
