/*
 * Fits a panel's horizontal anchors to a screen rectangle and re-applies them whenever that
 * rectangle changes.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour {
	
	[SerializeField]private RectTransform panel;
	
	/// <summary>
	/// Starts as an all-zero rect, so the first Update always differs from it and applies anchors
	/// once.
	/// </summary>
	private Rect lastSafeArea = new Rect (0, 0, 0, 0);

	Rect GetSafeArea()
	{
		float safeX = 0;
		float safeY = 0;
		float safeWidth =Screen.width;
		float safeHeight = Screen.height;
		
		return new Rect(safeX, safeY, safeWidth, safeHeight);
	}
	
	void ApplySafeArea(Rect area)
	{
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;
		
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		// Vertical anchors are forced to the full height, so only the horizontal bounds follow the
		// area.
		anchorMin.y = 0;
		anchorMax.y = 1;

		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;

		lastSafeArea = area;
	}
	private void Update()
	{
		Rect safeArea = GetSafeArea();
		
		if (safeArea != lastSafeArea)
		{
			ApplySafeArea(safeArea);
		}
	}
}
