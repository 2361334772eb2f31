/*
 * Names the four car stats that upgrades can raise.
 */
using UnityEngine;

public enum CarUpgradeType
{
	Handling,
	Acceleration,
	Speed,
	Robustness
}
