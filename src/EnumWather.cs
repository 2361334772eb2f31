/*
 * Weather kinds with explicit values: Sunny 100, Rain 80, Snow 60.
 */
using UnityEngine;

public enum EnumWather
{
	Sunny = 100,
	Rain = 80,
	Snow = 60
}
