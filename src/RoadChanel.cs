/// <summary>
/// Four colour channels, Red through Alpha, implicitly numbered 0 to 3.
/// </summary>
public enum RoadChanel
{
	Red,
	Green,
	Blue,
	Alpha
}
