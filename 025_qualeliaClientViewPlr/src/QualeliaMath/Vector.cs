/*
 * An immutable 2D vector of doubles; every operation returns a new instance, and Line builds its
 * directions and intersection points from it.
 */
using System;

namespace qualelia.Client.View.Plr.QualeliaMath
{
	public class Vector
	{
		private readonly double x;
		private readonly double y;

		public double X
		{
			get
			{
				return x;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}
		}

		public Vector(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public double GetLengthSquared()
		{
			return (x * x + y * y);
		}

		public double GetLength()
		{
			return Math.Sqrt(GetLengthSquared());
		}

		/// <summary>
		/// A zero vector has length 0, so both components become NaN.
		/// </summary>
		public Vector Normalized()
		{
			double length = GetLength();
			return new Vector(x / length, y / length);
		}

		/// <summary>
		/// Maps (x,y) to (-y,x), a quarter turn with the same length, so (3,4) becomes (-4,3).
		/// </summary>
		public Vector GetNormal()
		{
			return new Vector(-y, x);
		}

		public static Vector operator + (Vector a, Vector b)
		{
			return new Vector(a.x + b.x, a.y + b.y);
		}

		public static Vector operator - (Vector a, Vector b)
		{
			return new Vector(a.x - b.x, a.y - b.y);
		}

		public static Vector operator * (Vector vector, double factor)
		{
			return new Vector(vector.x * factor, vector.y * factor);
		}

		public static Vector operator * (double factor, Vector vector)
		{
			return new Vector(vector.x * factor, vector.y * factor);
		}
	}
}
