/*
 * Math constants in float, for code that works in float throughout.
 */
namespace galveLix
{
	public static class MathHelper
	{
		public const float PI = (float)System.Math.PI;
	}
}
