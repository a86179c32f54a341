using System;

namespace Calderio
{
	/// <summary>
	/// Description résumée de MyMath.
	/// </summary>
	public class MyMath
	{
		public static double ArcCos(double d)
		{
			// acos(d) = atan(−d/√(1−d²)) + π/2, where 2·atan(1) is π/2. At d = ±1 the division
			// gives ±infinity, so 1 → 0 and −1 → π. For |d| > 1 the result is NaN.
			return Math.Atan(-d / Math.Sqrt(-d * d + 1)) + 2 * Math.Atan(1);
		}
	}
}
