/*
 * Shows a car's weight as a two-segment bar: a coloured part equal to the weight's share of
 * GlobalSettings.CAR_MAX_WEIGHT, and a transparent remainder. SetWeight stores the raw value and
 * redraws. OnChange clears the old segments and adds the new ones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using branoren;

public class WeightPanel : MonoBehaviour
{
	public Color color;
	public string label;

	public Text panelName;
	public Transform progressBar;

	public UpgaragePointVis upgaragePoint;
	public UpgaragePointVis freeSpace;

	private float weight;

	private List<UpgaragePointVis> upgaragePoints = new List<UpgaragePointVis>();
	private float freeSpaceSize = 1;

	public void applyLocale()
	{
		panelName.text = LocaleManager.getString(label);
	}

	public void SetWeight(float val)
	{
		weight = val;
		OnChange();
	}

	public void OnChange()
	{
		freeSpaceSize = 1;
		Clear();

		// The stored weight is overwritten with its ratio; with a maximum of 1500, a weight of 900
		// becomes 0.6 and leaves 0.4 transparent.
		weight /= GlobalSettings.CAR_MAX_WEIGHT;
		freeSpaceSize = (1 - weight);

		AddUpgradePointVis(weight, color);
		AddUpgradePointVis(freeSpaceSize, new Color(0,0,0,0));
	}

	private void AddUpgradePointVis(float size, Color color)
	{
		GameObject obj = Instantiate(upgaragePoint.gameObject);
		UpgaragePointVis p = obj.GetComponent<UpgaragePointVis>();
		upgaragePoints.Add(p);
		
		obj.transform.SetParent(progressBar);
		// Resets the scale that SetParent can change by keeping the world transform.
		obj.transform.localScale = Vector3.one;

		p.layoutElement.flexibleWidth = size;
		p.image.color = color;
	}
	
	private void Clear()
	{
		foreach(UpgaragePointVis p in upgaragePoints)
		{
			// Destruction happens at the end of the frame; the list is emptied right after, so
			// OnChange can add fresh segments.
			Destroy(p.gameObject);
		}

		upgaragePoints.Clear();
		freeSpaceSize = 1;
	}
}
