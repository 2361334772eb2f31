/*
 * Eleven upgrade levels, implicitly numbered 0 through 10 in order.
 */
using UnityEngine;

public enum EnumUpgardeLvl
{
	upgrade__0,
	upgrade__1,
	upgrade__2,
	upgrade__3,
	upgrade__4,
	upgrade__5,
	upgrade__6,
	upgrade__7,
	upgrade__8,
	upgrade__9,
	upgrade_10,
}
