/*
 * Level modes: Race, Duel and Pursuit, implicitly numbered 0 to 2.
 */
using UnityEngine;

public enum LevelType
{
	Race,
	Duel,
	Pursuit
}
