/*
 * Formats amounts of coins and beads for labels, grouping thousands: 1234567 -> "1,234,567".
 */
using System.Globalization;

namespace branoren
{
	public static class NumberFormatter
	{
		public static string format(long value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
