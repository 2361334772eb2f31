/*
 * Identifies each car by an explicit integer; members are declared out of numeric order, so each
 * value, not position, fixes its number.
 */
using UnityEngine;

public enum EnumCar
{
	FlyingSaucer = 21,
	FormulaOne = 0,
	FormulaRetro = 8,
	FormulaTwo = 17,
	Cart = 7,
	Motorcycle = 14,
	MaximumCar = 22,
	MoonBuggy = 19,
	MoonRover = 20,
	Wrecker = 6,
	MinimumCar = 23,
	BathroomDuck = 3,
	Buggy = 5,
	BigFoot = 11,
	BugCar = 1,
	Bobsleigh = 10,
	Carriage = 16,
	SnowScooter = 12,
	Tractor = 4,
	Handcart = 2,
	Police = 13,
	Sidecar = 9,
	TrojanHorse = 18,
	Truck = 15
}
