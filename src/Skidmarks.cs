/*
 * Keeps the tyre marks of every car in one scene-wide ring of GlobalSettings.SKIDMARKS_MAX_MARKS
 * sections; when the ring is full the oldest section is overwritten. Each section lies a little
 * above the ground along its normal. The scene object carrying it is named "Skidmarks".
 */
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
	private readonly Vector3[] _marks = new Vector3[GlobalSettings.SKIDMARKS_MAX_MARKS];

	private int _markIndex = 0;

	/// <summary>
	/// Adds a section and returns its index, to be passed as lastIndex with the car's next section
	/// of the same strip; lastIndex -1 starts a new strip.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, Color color, float width, int lastIndex)
	{
		int index = _markIndex;
		_marks[index] = pos + normal * GlobalSettings.SKIDMARKS_GROUND_OFFSET;
		_markIndex = (_markIndex + 1) % _marks.Length;
		return index;
	}
}
