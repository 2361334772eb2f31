/*
 * Shows one upgrade stat of a CarSlot, chosen by upgradeType, as a segmented progress bar with a
 * price button. Assigning CarSlot triggers OnChange. OnChange destroys the old segments and adds
 * one for the base value and one for each upgrade. It then adds a transparent filler up to a total
 * width of 1, and sets the price, the currency icon and the button state. A click on a bought car
 * raises OnAddUpgrade and then redraws, so any changes the handlers make to the slot are shown at
 * once. Reaching the end of a track reports an achievement on every redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using galveLix;
using branoren;

public class UpgradePanel : MonoBehaviour
{
	public CarUpgradeType upgradeType;
	public string label;

	public event EventHandler OnAddUpgrade;

	private CarSlot carSlot;

	public GameObject coinsIcon;
	public GameObject beadsIcon;

	public Text panelName;
	public Transform progressBar;
	public Text upgradePriceText;

	public UpgaragePointVis upgaragePoint;
	public UpgaragePointVis freeSpace;
	public Button upgradeButton;

	public Color inactive;
	public Color active;
	public Color bought;

	public Sprite greenButtonSprite;
	public Sprite redButtonSprite;

	/// <summary>
	/// Holds the segments created by the latest draw, so Clear can destroy them before the next
	/// one.
	/// </summary>
	private List<UpgaragePointVis> upgaragePoints = new List<UpgaragePointVis>();
	/// <summary>
	/// Only Clear resets this field; OnChange works out the remainder in its own local variable of
	/// the same name.
	/// </summary>
	private float freeSpaceSize = 1;

	public void applyLocale()
	{
		// The key is built from the enum name, for example "upgrade_Speed".
		panelName.text = LocaleManager.getString("upgrade_" + upgradeType.ToString());
	}

	private void Start()
	{
		// The listener is added once here, unlike the redraws, which happen on every CarSlot
		// assignment and click.
		upgradeButton.onClick.AddListener(() => AddUpgrade());
		applyLocale();
	}

	public CarSlot CarSlot
	{
		get
		{
			return carSlot;
		}

		set
		{
			carSlot = value;
			// The setter redraws at once, so the assigned slot must not be null.
			OnChange();
	    }
	}

	public void OnChange()
	{
		// Old segments are removed first; without this every redraw would add more segments to the
		// bar.
		Clear();

		// Each redraw starts green; red is set below only when the next upgrade costs more than
		// the player holds.
		upgradeButton.gameObject.GetComponent<Image>().sprite = greenButtonSprite;

		//изменение состояния кнопок
		if(carSlot.bought == false)
		{
			// A car that is not owned shows its upgrades but cannot buy them: the button is
			// disabled and the price is dimmed to half alpha.
			upgradeButton.interactable = false;
			upgradePriceText.color = new Color(1f,1f, 1f, 0.5f);
		}
		else
		{
			upgradeButton.interactable = true;
			upgradePriceText.color = Color.white;
		}

		// The bar's full width is 1; each segment's size is subtracted, so a base of 0.3 and two
		// 0.2 upgrades leave 0.3 for the filler.
		float freeSpaceSize = 1;
		string upgradePrice = string.Empty;

		switch(upgradeType)
		{
			// The four cases share one pattern and differ only in the slot lists they read and the
			// achievement reported at max.
			case CarUpgradeType.Acceleration:

				AddUpgradePointVis(carSlot.initialAcceleration, active);
				freeSpaceSize -= carSlot.initialAcceleration;

				for(int i = 0; i < carSlot.accelerationUpgrades.Count; i++)
				{
					// Colour rule: the default is active; bought and purchase together give
					// bought; not bought overrides both with inactive.
					Color color = active;
					if(carSlot.accelerationUpgrades[i].purchase == true && carSlot.accelerationUpgrades[i].bought == true)
						color = bought;

					if(carSlot.accelerationUpgrades[i].bought == false)
						color = inactive;

					AddUpgradePointVis(carSlot.accelerationUpgrades[i].points, color);
					freeSpaceSize -= carSlot.accelerationUpgrades[i].points;
				}

				// The current index points at the next upgrade to buy; when it equals Count there
				// is none left, and the track shows MAX.
				if(carSlot.curAccelerationUpgardePoint < carSlot.accelerationUpgrades.Count)
				{
					// The sign of the price picks the currency: a positive price is coins, and
					// zero or negative is beads at -price. For example, -50 shows "50" with the
					// beads icon, in red if beads < 50.
					if(carSlot.accelerationUpgrades[carSlot.curAccelerationUpgardePoint].price > 0)
					{
						upgradePrice = NumberFormatter.format(carSlot.accelerationUpgrades[carSlot.curAccelerationUpgardePoint].price);
						if(carSlot.accelerationUpgrades[carSlot.curAccelerationUpgardePoint].price > SettingManager.data.coins )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(true);
						beadsIcon.SetActive(false);
					}
					else
					{
						upgradePrice = NumberFormatter.format(-carSlot.accelerationUpgrades[carSlot.curAccelerationUpgardePoint].price);
						if(-carSlot.accelerationUpgrades[carSlot.curAccelerationUpgardePoint].price > SettingManager.data.beads )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(false);
						beadsIcon.SetActive(true);
					}
				}
				else
				{
					upgradePrice = "MAX";
					coinsIcon.SetActive(false);
					beadsIcon.SetActive(false);
					upgradeButton.interactable = false;
					// This runs on every redraw while acceleration is maxed, not only when the
					// last upgrade is bought.
					SocialDecorator.instance.reportProgress(GPGSConstants.achievement_sprinter);
				}

				break;

			case CarUpgradeType.Handling:

				AddUpgradePointVis(carSlot.initialHandling, active);
				freeSpaceSize -= carSlot.initialHandling;

				for(int i = 0; i < carSlot.handlingUpgrades.Count; i++)
				{
					Color color = active;
					if(carSlot.handlingUpgrades[i].purchase == true && carSlot.handlingUpgrades[i].bought == true)
					{
						color = bought;
					}
					if(carSlot.handlingUpgrades[i].bought == false)
					{
						color = inactive;
					}

					AddUpgradePointVis(carSlot.handlingUpgrades[i].points, color);
					freeSpaceSize -= carSlot.handlingUpgrades[i].points;
				}

				if(carSlot.curHandlingUpgardePoint < carSlot.handlingUpgrades.Count)
				{
					if(carSlot.handlingUpgrades[carSlot.curHandlingUpgardePoint].price > 0)
					{
						upgradePrice = NumberFormatter.format(carSlot.handlingUpgrades[carSlot.curHandlingUpgardePoint].price);
						if(carSlot.handlingUpgrades[carSlot.curHandlingUpgardePoint].price > SettingManager.data.coins )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(true);
						beadsIcon.SetActive(false);
					}
					else
					{
						upgradePrice = NumberFormatter.format(-carSlot.handlingUpgrades[carSlot.curHandlingUpgardePoint].price);
						if(-carSlot.handlingUpgrades[carSlot.curHandlingUpgardePoint].price > SettingManager.data.beads )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(false);
						beadsIcon.SetActive(true);
					}
				}
				else
				{
					// When the Handling track is maxed, no achievement is reported.
					upgradePrice = "MAX";
					coinsIcon.SetActive(false);
					beadsIcon.SetActive(false);
					upgradeButton.interactable = false;
				}
				break;


			case CarUpgradeType.Speed:

				AddUpgradePointVis(carSlot.initialSpeed, active);
				freeSpaceSize -= carSlot.initialSpeed;

				for(int i = 0; i < carSlot.speedUpgrades.Count; i++)
				{
					Color color = active;
					if(carSlot.speedUpgrades[i].purchase == true && carSlot.speedUpgrades[i].bought == true)
						color = bought;

					if(carSlot.speedUpgrades[i].bought == false)
						color = inactive;

					AddUpgradePointVis(carSlot.speedUpgrades[i].points, color);
					freeSpaceSize -= carSlot.speedUpgrades[i].points;
				}

				if(carSlot.curSpeedUpgradePoint < carSlot.speedUpgrades.Count)
				{
					if(carSlot.speedUpgrades[carSlot.curSpeedUpgradePoint].price > 0)
					{
						upgradePrice = NumberFormatter.format(carSlot.speedUpgrades[carSlot.curSpeedUpgradePoint].price);
						if(carSlot.speedUpgrades[carSlot.curSpeedUpgradePoint].price > SettingManager.data.coins )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(true);
						beadsIcon.SetActive(false);
					}
					else
					{
						upgradePrice = NumberFormatter.format(-carSlot.speedUpgrades[carSlot.curSpeedUpgradePoint].price);
						if(-carSlot.speedUpgrades[carSlot.curSpeedUpgradePoint].price > SettingManager.data.beads )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(false);
						beadsIcon.SetActive(true);
					}
				}
				else
				{
					upgradePrice = "MAX";
					coinsIcon.SetActive(false);
					beadsIcon.SetActive(false);
					upgradeButton.interactable = false;
					// Maxed speed reports achievement_all_horsepower on each redraw.
					SocialDecorator.instance.reportProgress(GPGSConstants.achievement_all_horsepower);
				}
				break;


				case CarUpgradeType.Robustness:

				AddUpgradePointVis(carSlot.initialRobustness, active);
				freeSpaceSize -= carSlot.initialRobustness;

				for(int i = 0; i < carSlot.robustnessUpgrades.Count; i++)
				{
					Color color = active;
					if(carSlot.robustnessUpgrades[i].purchase == true && carSlot.robustnessUpgrades[i].bought == true)
						color = bought;

					if(carSlot.robustnessUpgrades[i].bought == false)
						color = inactive;

					AddUpgradePointVis(carSlot.robustnessUpgrades[i].points, color);
					freeSpaceSize -= carSlot.robustnessUpgrades[i].points;
				}

				if(carSlot.curRobustnessUpgradePoint < carSlot.robustnessUpgrades.Count)
				{
					if(carSlot.robustnessUpgrades[carSlot.curRobustnessUpgradePoint].price > 0)
					{
						upgradePrice = NumberFormatter.format(carSlot.robustnessUpgrades[carSlot.curRobustnessUpgradePoint].price);
						if(carSlot.robustnessUpgrades[carSlot.curRobustnessUpgradePoint].price > SettingManager.data.coins )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(true);
						beadsIcon.SetActive(false);
					}
					else
					{
						upgradePrice = NumberFormatter.format(-carSlot.robustnessUpgrades[carSlot.curRobustnessUpgradePoint].price);
						if(-carSlot.robustnessUpgrades[carSlot.curRobustnessUpgradePoint].price > SettingManager.data.beads )
						{
							upgradeButton.gameObject.GetComponent<Image>().sprite = redButtonSprite;
						}
						coinsIcon.SetActive(false);
						beadsIcon.SetActive(true);
					}
				}
				else
				{
					upgradePrice = "MAX";
					coinsIcon.SetActive(false);
					beadsIcon.SetActive(false);
					upgradeButton.interactable = false;
					// Maxed robustness reports achievement_armored on each redraw.
					SocialDecorator.instance.reportProgress(GPGSConstants.achievement_armored);
				}
				break;
		}

		// Full power needs all four indices exactly equal to their list counts, whichever stat
		// this panel shows.
		if(carSlot.curAccelerationUpgardePoint == carSlot.accelerationUpgrades.Count &&
		   carSlot.curHandlingUpgardePoint == carSlot.handlingUpgrades.Count &&
		   carSlot.curSpeedUpgradePoint == carSlot.speedUpgrades.Count &&
		   carSlot.curRobustnessUpgradePoint == carSlot.robustnessUpgrades.Count)
		{
			SocialDecorator.instance.reportProgress(GPGSConstants.achievement_full_power);
		}

		// A disabled button always goes back to green, so red marks only an upgrade that can be
		// bought but is not affordable.
		if(upgradeButton.interactable == false)
		{
			upgradeButton.gameObject.GetComponent<Image>().sprite = greenButtonSprite;
		}

		// The transparent filler takes whatever width remains from 1 after the base and upgrade
		// segments.
		AddUpgradePointVis(freeSpaceSize, new Color(0,0,0,0));
		this.upgradePriceText.text = upgradePrice;
	}


	/// <summary>
	/// Clones the segment template under progressBar. The segment's share of the bar's width is set
	/// through flexibleWidth, and its colour is set as given.
	/// </summary>
	private void AddUpgradePointVis(float size, Color color)
	{
		GameObject obj = Instantiate(upgaragePoint.gameObject);
		UpgaragePointVis p = obj.GetComponent<UpgaragePointVis>();
		upgaragePoints.Add(p);

		obj.transform.SetParent(progressBar);
		// SetParent keeps the world transform, so the local scale is reset to keep the segment
		// from inheriting a scaled size.
		obj.transform.localScale = Vector3.one;

		p.layoutElement.flexibleWidth = size;
		p.image.color = color;
	}

	private void AddUpgrade()
	{
		// The button is also disabled for cars that are not owned; this check keeps a click from
		// raising the event for such a car.
		if(carSlot.bought == false) return;

		if(OnAddUpgrade != null)
		{
			OnAddUpgrade(this, EventArgs.Empty);
		}

		// Redraws after the handlers have run, so the new index, price and colours appear.
		OnChange();
	}

	private void Clear()
	{
		foreach(UpgaragePointVis p in upgaragePoints)
		{
			// Destroy is deferred to the end of the frame, but the list is emptied now, so new
			// segments are tracked separately.
			Destroy(p.gameObject);
		}

		upgaragePoints.Clear();
		freeSpaceSize = 1;
	}
}
