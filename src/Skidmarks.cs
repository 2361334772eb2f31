/*
 * Keeps the tyre marks of every car in one scene-wide ring of GlobalSettings.SKIDMARKS_MAX_MARKS
 * sections; when the ring is full the oldest section is overwritten. Each section lies a little
 * above the ground along its normal and, when it continues a strip (lastIndex >= 0), spans the
 * given width across the direction from the previous section. The scene object carrying it is
 * named "Skidmarks".
 */
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
	private struct MarkSection
	{
		public Vector3 position;
		public Vector3 normal;
		public Color color;
		public Vector3 left;
		public Vector3 right;
		public int lastIndex;
	}

	private readonly MarkSection[] _marks = new MarkSection[GlobalSettings.SKIDMARKS_MAX_MARKS];

	private int _markIndex = 0;

	/// <summary>
	/// Adds a section and returns its index, to be passed as lastIndex with the car's next section
	/// of the same strip; lastIndex -1 starts a new strip.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, Color color, float width, int lastIndex)
	{
		MarkSection section = new MarkSection();
		section.position = pos + normal * GlobalSettings.SKIDMARKS_GROUND_OFFSET;
		section.normal = normal;
		section.color = color;
		section.lastIndex = lastIndex;
		section.left = section.position;
		section.right = section.position;

		if (lastIndex >= 0 && lastIndex < _marks.Length)
		{
			Vector3 direction = section.position - _marks[lastIndex].position;
			Vector3 across = Vector3.Cross(direction, normal).normalized * (width * 0.5f);
			section.left = section.position + across;
			section.right = section.position - across;
		}

		int index = _markIndex;
		_marks[index] = section;
		_markIndex = (_markIndex + 1) % _marks.Length;
		return index;
	}
}
