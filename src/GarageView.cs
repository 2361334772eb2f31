/*
 * The garage screen works as follows. Start wires the buttons, runs Garage.Init and shows the
 * chosen car. The Prev, Next, Buy and Race buttons route through Garage and then OnSelectCar,
 * which rebuilds the model on the platform and decides which buttons and prices show. One sign
 * rule holds for every price: a negative price costs beads and a positive one costs coins. TryBuy
 * checks that rule and Player.AdjMoney charges by it. Upgrade panels raise OnAddUpgrade into
 * AddUpgrade, and money changes reach UpdateMoney through Player.OnAdjMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using galveLix;

public class GarageView : MonoBehaviour
{
	public Garage garage;

	public Button prevButton;
	public Button nextButton;
	public Button buyButton;
	public Text buyButtonPriceText;
	public Button raceButton;
	public Button chargeButton;
	public Button multiplayerButton;
	public Button shareButton;

	public GameObject coinsIcon;
	public GameObject beadsIcon;

	public Text carNameText;
	public Text priceText;
	public Text playerMoneyText;

	public UpgradePanel accelerationPanel;
	public UpgradePanel handlingPanel ;
	public UpgradePanel speedPanel;
	public UpgradePanel robustnessPanel;

	public WeightPanel weightPanel;

	public TrackListVew trackListVew;

	public Transform curCar ;
	public Transform platform;

	/// <summary>
	/// Prefab of the car last shown. It starts empty, so the first OnSelectCar always fills in the
	/// name and weight.
	/// </summary>
	private string _prevPrefabName = string.Empty;


	void OnEnable()
	{
		// OnEnable runs before Start, so on first activation Init may not have chosen a slot yet,
		// and the null check covers that. Car_Name is Garage's placeholder slot.
		if (garage.garageSlot != null && garage.garageSlot.name != "Car_Name" )
		{
			carNameText.text = branoren.LocaleManager.getString( "vehicle_" + garage.garageSlot.prefabName, true );
			OnSelectCar(garage.garageSlot);
		}
	}

	void Start()
	{
		// This is a global quality setting, so it affects rendering everywhere, not only this
		// screen.
		QualitySettings.shadowDistance = 18;
		prevButton.onClick.AddListener(() => { PrevCar(); });
		nextButton.onClick.AddListener(() => { NextCar(); });
		buyButton.onClick.AddListener(() => { BuyCar(); });
		raceButton.onClick.AddListener(() => { SelectCar(); });
		multiplayerButton.onClick.AddListener(() => { Multiplayer(); });
		chargeButton.onClick.AddListener(() => { Charge(); });
		shareButton.onClick.AddListener(() => { Share(); });

		// Init must run before OnSelectCar, which reads garage.garageSlot.
		garage.Init();
		OnSelectCar(garage.garageSlot);

        accelerationPanel.OnAddUpgrade += new System.EventHandler(AddUpgrade);
		handlingPanel.OnAddUpgrade += new System.EventHandler(AddUpgrade);
		speedPanel.OnAddUpgrade += new System.EventHandler(AddUpgrade);
		robustnessPanel.OnAddUpgrade += new System.EventHandler(AddUpgrade);
		// The static event is unsubscribed in OnDestroy, so it stops calling this view once it is
		// destroyed.
		Player.OnAdjMoney += UpdateMoney;
	}

	void OnDestroy()
	{
		Player.OnAdjMoney -= UpdateMoney;
	}

	void PrevCar()
	{
		// A false result drops the click entirely, with no sound.
		if ( !ShowroomMenu.invalidateEvent() )
		{
			return;
		}

		this.garage.Prev();
        OnSelectCar(this.garage.garageSlot);
		SoundPlayer.instance.play("ButtonClick");
	}

	void NextCar()
	{
		if ( !ShowroomMenu.invalidateEvent() )
		{
			return;
		}

		this.garage.Next();
        OnSelectCar(this.garage.garageSlot);
		SoundPlayer.instance.play("ButtonClick");
	}

	void BuyCar()
	{
		// When funds are short, TryBuy opens a bank panel itself; here only the click sound plays.
		if (!TryBuy(garage.garageSlot.price))
		{
			SoundPlayer.instance.play("ButtonClick");
			return;
		}

		// Examples: price 300 gives AdjMoney(-300, false), and price -50 gives AdjMoney(50, true).
		Player.AdjMoney(-garage.garageSlot.price, garage.garageSlot.price < 0);
		// Garage.BuyCar marks the slot bought before the refresh, so OnSelectCar then shows race
		// and share instead of buy.
		garage.BuyCar();
		OnSelectCar(garage.garageSlot);
		GameSaver.SaveCar(garage.garageSlot);

		// This must follow OnSelectCar, because LoadCar replaces curCar with a newly built model;
		// the component lands on that new one.
		curCar.gameObject.AddComponent<IlluminatibleVehicle>();

		// Analytics gets the signed price unchanged, so bead prices arrive negative.
		if( garage.garageSlot.price < 0 )
			AnalyticsDecorator.instance.sinkBeads( "Vehicle", garage.garageSlot.price, garage.garageSlot.name );
		else
			AnalyticsDecorator.instance.sinkCoins( "Vehicle", garage.garageSlot.price, garage.garageSlot.name );

		SoundPlayer.instance.play( "VehicleBuy" );
	}

	void SelectCar()
	{
		if ( !ShowroomMenu.invalidateEvent() )
		{
			return;
		}

        OnSelectCar(garage.garageSlot);
		this.trackListVew.open();
		// With all cups won, the list opens at cup 0 with no active or highlighted track;
		// otherwise it jumps to the saved progress cup and track.
		if (!CompaingControl.Instance.IsAllCupsWon())
		{
			this.trackListVew.SetCup( GameSaver.GameSave.progressCup);
			this.trackListVew.SetActiveTrack( GameSaver.GameSave.progressTrack);
			this.trackListVew.HighlightTrack(GameSaver.GameSave.progressTrack);
		}
		else
		{
			this.trackListVew.SetCup(0);
		}

		SoundPlayer.instance.play("ButtonClick");
		// Writes the car name that Garage.SelectCar stored in memory.
		GameSaver.SaveGame();
	}

	void SelectTrack()
	{

	}

	void Update()
	{

	}

	void UpdateMoney()
	{
		Console.trace( "UpdateMoney()" );
		// Copies the current balances from SettingManager.data into the level.
		Level.instance.coins = SettingManager.data.coins;
		Level.instance.beads = SettingManager.data.beads;
	}

	public void OnSelectCar(CarSlot carSlot)
	{
        // The model is rebuilt on every call, but the name text and weight change only when the
        // prefab differs from the last one shown.
        LoadCar(carSlot);
		// The check reads garage.garageSlot rather than carSlot; every call in this view passes
		// that same slot.
		if (_prevPrefabName != garage.garageSlot.prefabName ) 
		{
			carNameText.text = branoren.LocaleManager.getString( "vehicle_" + garage.garageSlot.prefabName, true);
			// The weight comes from the DestructibleVehicle on the model just loaded.
			weightPanel.SetWeight(curCar.GetComponentInChildren<DestructibleVehicle>().weight);
			_prevPrefabName = garage.garageSlot.prefabName;
		}

		accelerationPanel.CarSlot = carSlot;
		speedPanel.CarSlot = carSlot;
		handlingPanel.CarSlot = carSlot;
		robustnessPanel.CarSlot = carSlot;

		// Having no charge overrides ownership: only the charge button shows.
		if( SettingManager.data.charge <= 0 )
		{
			buyButton.gameObject.SetActive(false);
			raceButton.gameObject.SetActive(false);
			shareButton.gameObject.SetActive(false);
			chargeButton.gameObject.SetActive(true);
		}
		else
		{
			chargeButton.gameObject.SetActive( false );
			if (carSlot.bought)
			{
				buyButton.gameObject.SetActive(false);
				raceButton.gameObject.SetActive(true);
				shareButton.gameObject.SetActive( true );
			}
			else
			{
				buyButton.gameObject.SetActive(true);
				raceButton.gameObject.SetActive(false);
				shareButton.gameObject.SetActive( false );

				// Price -120 shows the bead icon and the text 120; price 300 shows the coin icon
				// and 300.
				if( carSlot.price < 0 )
				{
					coinsIcon.SetActive( false );
					beadsIcon.SetActive( true );
					buyButtonPriceText.text = branoren.NumberFormatter.format( -carSlot.price );
				}
				else
				{
					coinsIcon.SetActive( true );
					beadsIcon.SetActive( false );
					buyButtonPriceText.text = branoren.NumberFormatter.format( carSlot.price );
				}
			}
		}
	}

    bool TryBuy( int val )
    {
		// Coins: price 300 with 120 coins opens the coin bank with 180. Beads: price -50 with 20
		// beads opens the bead bank with 30. A price of 0 takes the coin branch and passes unless
		// the coin balance is below zero.
		bool isBeads = val < 0;

		if( !isBeads && val > SettingManager.data.coins )
		{
			(Level.instance as Showroom).showroomMenu.coinsBankPanel.open( Mathf.Abs( SettingManager.data.coins - val ) );
			return false;
		}
		else
		if( isBeads && val * -1 > SettingManager.data.beads )
		{
			(Level.instance as Showroom).showroomMenu.beadsBankPanel.open( Mathf.Abs( SettingManager.data.beads - (val * -1) ) );
			return false;
		}
   
        return true;
    }

	void Charge()
	{
		SoundPlayer.instance.play("ButtonClick");
        ( Level.instance as Showroom ).showroomMenu.chargePanel.open();
	}

	void Multiplayer()
	{
		SoundPlayer.instance.play("ButtonClick");
		(Level.instance as Showroom).showroomMenu.multiplayerPanel.open();
	}

	void Share()
	{
		SoundPlayer.instance.play("ButtonClick");
		(Level.instance as Showroom).showroomMenu.sharePanel.open();
	}

    void AddUpgrade(object sender, System.EventArgs e)
    {
        // The cast expects every sender to be an UpgradePanel.
        UpgradePanel panel = (UpgradePanel)sender;

        // Each branch prices the upgrade at the slot's current level index in that stat's list. A
        // refused TryBuy returns before the tutorial and saving below.
        if (panel == accelerationPanel)
        {
            if (!TryBuy(garage.garageSlot.accelerationUpgrades[garage.garageSlot.curAccelerationUpgardePoint].price))
            {
                SoundPlayer.instance.play("ButtonClick");
                return;
            }

            int price = garage.garageSlot.accelerationUpgrades[garage.garageSlot.curAccelerationUpgardePoint].price;
			Player.AdjMoney(-price, price<0);
            // The price was read before this call hands the upgrade to CarManager for the slot.
            CarManager.Instance.AddUpgrade(CarUpgradeType.Acceleration, garage.garageSlot);

			if( price < 0 )
				AnalyticsDecorator.instance.sinkBeads( "Upgrade", price, "Acceleration" );
			else
				AnalyticsDecorator.instance.sinkCoins( "Upgrade", price, "Acceleration" );

			AnalyticsDecorator.instance.upgradeVehicle( "Acceleration" );
        }

        if (panel == handlingPanel)
        {
            if (!TryBuy(garage.garageSlot.handlingUpgrades[garage.garageSlot.curHandlingUpgardePoint].price))
            {
                SoundPlayer.instance.play("ButtonClick");
                return;
            }

            int price = garage.garageSlot.handlingUpgrades[garage.garageSlot.curHandlingUpgardePoint].price;
			Player.AdjMoney(-price, price<0);
            CarManager.Instance.AddUpgrade(CarUpgradeType.Handling, garage.garageSlot);

			if( price < 0 )
				AnalyticsDecorator.instance.sinkBeads( "Upgrade", price, "Handling" );
			else
				AnalyticsDecorator.instance.sinkCoins( "Upgrade", price, "Handling" );

			AnalyticsDecorator.instance.upgradeVehicle( "Handling" );
        }

        if (panel == speedPanel)
        {
            if (!TryBuy(garage.garageSlot.speedUpgrades[garage.garageSlot.curSpeedUpgradePoint].price))
            {
                SoundPlayer.instance.play("ButtonClick");
                return;
            }

            int price = garage.garageSlot.speedUpgrades[garage.garageSlot.curSpeedUpgradePoint].price;
			Player.AdjMoney(-price, price<0);
            CarManager.Instance.AddUpgrade(CarUpgradeType.Speed, garage.garageSlot);

			if( price < 0 )
				AnalyticsDecorator.instance.sinkBeads( "Upgrade", price, "Speed" );
			else
				AnalyticsDecorator.instance.sinkCoins( "Upgrade", price, "Speed" );

			AnalyticsDecorator.instance.upgradeVehicle( "Speed" );
        }

        if (panel == robustnessPanel)
        {
            if (!TryBuy(garage.garageSlot.robustnessUpgrades[garage.garageSlot.curRobustnessUpgradePoint].price))
            {
                SoundPlayer.instance.play("ButtonClick");
                return;
            }

            int price = garage.garageSlot.robustnessUpgrades[garage.garageSlot.curRobustnessUpgradePoint].price;
			Player.AdjMoney( -price, price<0 );
            CarManager.Instance.AddUpgrade(CarUpgradeType.Robustness, garage.garageSlot);

			if( price < 0 )
				AnalyticsDecorator.instance.sinkBeads( "Upgrade", price, "Robustness" );
			else
				AnalyticsDecorator.instance.sinkCoins( "Upgrade", price, "Robustness" );

			AnalyticsDecorator.instance.upgradeVehicle( "Robustness" );
        }

        (Level.instance as Showroom).tutorial.vehicleUpgradeComplete();

        // Refreshes panels and buttons first. SaveCar then copies the levels into the in-memory
        // save, and SaveGame writes them to the file. A sender matching none of the four panels
        // skips any purchase but still reaches these steps.
        OnSelectCar(garage.garageSlot);
        GameSaver.SaveCar(garage.garageSlot);
        GameSaver.SaveGame();

        SoundPlayer.instance.play("VehicleUpgrade");
    }

    public void LoadCar(CarSlot slot)
    {
        // The old model is destroyed instead of having the new one stacked beside it.
        if (curCar != null)
        {
            Destroy(curCar.gameObject);
        }

		// If the resource isn't found, no new model is made.
		Object prefab = ResourceLoader.LoadRes( "ForGarage/" + slot.prefabName );
		if (prefab)
		{
			curCar = (Instantiate(prefab,Vector3.zero, Quaternion.identity) as GameObject).transform;
            
			// The model is parented first, then its local rotation is reset and it is moved to the
			// platform's position, so it sits aligned with the platform.
			curCar.parent = platform;
			curCar.localRotation = Quaternion.Euler(0, 0, 0);
			curCar.position = platform.position;
		}
    }



}
