using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches its object's Image and LayoutElement, used as one progress-bar segment.
/// </summary>
public class UpgaragePointVis : MonoBehaviour
{
	public Image image;
	public LayoutElement layoutElement;

	private void Awake()
	{
		image = GetComponent<Image>();
		layoutElement = GetComponent<LayoutElement>();
	}
}
