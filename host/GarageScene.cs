// Stand-in for the Unity player: the Garage scene, as its scene file holds it, and the garage vehicle prefabs.
// Only the objects, names, components, field links and button wiring the scripts look up; blank art.
using System;
using galveLix;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		private static readonly string[] GarageSounds = { "ButtonClick", "ButtonClickDisabled", "CurrencyAdd", "GiftCollect", "CreatePreview", "VehicleBuy", "VehicleUpgrade" };

		/// <summary>
		/// The showroom: the level (Showroom, ShowroomTutorial) with the spinning CarPlatform and the GarageMenu UI,
		/// then the SoundPlayer, the ScreenOverlay and the Environment.
		/// </summary>
		private static void Garage()
		{
			GameObject level = Build.Obj("Showroom", null, typeof(Showroom), typeof(ShowroomTutorial));
			Transform platform = Build.Obj("CarPlatform", level.transform).transform;

			GameObject menu = Build.UI("GarageMenu", level.transform, typeof(ShowroomMenu));
			Transform panel = Build.UI("Panel", menu.transform).transform;
			TopBar(panel);
			GarageView view = ShowRoomPage(panel, platform);
			view.trackListVew = TracksPage(panel);
			Build.Label(panel, "TutorialToast/Label");
			Build.Path(panel, "TutorialToast").gameObject.AddComponent<TutorialToast>();
			GaragePanels(panel);
			// The leaderboard page of the track list (built with the garage panels, or an empty page).
			view.trackListVew.leaderBoardPanel = Build.Path(view.trackListVew.transform, "LeaderboardPanel");

			Sounds(GarageSounds);
			Overlay();
			level.GetComponent<Showroom>().environment = LevelEnvironment();
		}

		/// <summary>Balances, title, back and settings; the buttons call TopBar's handlers by name.</summary>
		private static void TopBar(Transform panel)
		{
			GameObject bar = Build.UI("TopBar", panel, typeof(TopBar), typeof(branoren.InputInvalidator));
			var topBar = bar.GetComponent<TopBar>();
			Build.Button(bar.transform, "BackButton", topBar, "backButtonClick");
			Build.Label(bar.transform, "BackButton/Label");
			Build.Button(bar.transform, "SettingsButton", topBar, "settingsButtonClick");
			Build.Label(bar.transform, "SettingsButton/Label");
			Build.Button(bar.transform, "BeadsButton", topBar, "beadsButtonClick");
			Build.Label(bar.transform, "BeadsButton/Text");
			Build.Button(bar.transform, "CoinsButton", topBar, "coinsButtonClick");
			Build.Label(bar.transform, "CoinsButton/Text");
			Build.Label(bar.transform, "CarName");
		}

		/// <summary>The showroom page: GarageView with Garage, its buttons (wired by GarageView.Start), the upgrade and weight bars.</summary>
		private static GarageView ShowRoomPage(Transform panel, Transform platform)
		{
			GameObject page = Build.UI("ShowRoomPage", panel, typeof(Garage), typeof(GarageView));
			Transform t = page.transform;
			var view = page.GetComponent<GarageView>();
			view.garage = page.GetComponent<Garage>();
			view.platform = platform;
			view.carNameText = Build.Label(t, "CarName");
			view.prevButton = Build.Button(t, "PrevButton", null, null);
			view.nextButton = Build.Button(t, "NextButton", null, null);
			view.buyButton = Build.Button(t, "BuyButton", null, null);
			view.buyButtonPriceText = Build.Label(t, "BuyButton/Price");
			view.coinsIcon = Build.Picture(t, "BuyButton/CoinsIcon").gameObject;
			view.beadsIcon = Build.Picture(t, "BuyButton/BeadsIcon").gameObject;
			view.raceButton = Build.Button(t, "RaceButton", null, null);
			view.chargeButton = Build.Button(t, "ChargeButton", null, null);
			view.multiplayerButton = Build.Button(t, "MultiplayerButton", null, null);
			view.shareButton = Build.Button(t, "ShareButton", null, null);
			Build.Picture(t, "ShareButton/AndroidIcon");
			Build.Picture(t, "ShareButton/IOSIcon");
			view.shareButton.gameObject.AddComponent<ShareButton>();

			GameObject point = UpgradePoint();
			view.accelerationPanel = UpgradePanel(t, "AccelerationPanel", CarUpgradeType.Acceleration, point);
			view.handlingPanel = UpgradePanel(t, "HandlingPanel", CarUpgradeType.Handling, point);
			view.speedPanel = UpgradePanel(t, "SpeedPanel", CarUpgradeType.Speed, point);
			view.robustnessPanel = UpgradePanel(t, "RobustnessPanel", CarUpgradeType.Robustness, point);

			var weight = Build.UI("WeightPanel", t, typeof(WeightPanel)).GetComponent<WeightPanel>();
			weight.label = "weight_label";
			weight.color = Color.white;
			weight.panelName = Build.Label(weight.transform, "Name");
			weight.progressBar = Build.Path(weight.transform, "ProgressBar");
			weight.upgaragePoint = point.GetComponent<UpgaragePointVis>();
			view.weightPanel = weight;
			return view;
		}

		/// <summary>One upgrade bar: name, segments, price with its currency icon, and the upgrade button (wired by UpgradePanel.Start).</summary>
		private static UpgradePanel UpgradePanel(Transform page, string name, CarUpgradeType type, GameObject point)
		{
			var upgrade = Build.UI(name, page, typeof(UpgradePanel)).GetComponent<UpgradePanel>();
			Transform t = upgrade.transform;
			upgrade.upgradeType = type;
			upgrade.panelName = Build.Label(t, "Name");
			upgrade.progressBar = Build.Path(t, "ProgressBar");
			upgrade.upgradeButton = Build.Button(t, "UpgradeButton", null, null);
			upgrade.upgradePriceText = Build.Label(t, "UpgradeButton/Price");
			upgrade.coinsIcon = Build.Picture(t, "UpgradeButton/CoinsIcon").gameObject;
			upgrade.beadsIcon = Build.Picture(t, "UpgradeButton/BeadsIcon").gameObject;
			upgrade.upgaragePoint = point.GetComponent<UpgaragePointVis>();
			upgrade.inactive = new Color(1f, 1f, 1f, 0.25f);
			upgrade.active = Color.white;
			upgrade.bought = Color.green;
			upgrade.greenButtonSprite = Build.Blank<Sprite>("GreenButton");
			upgrade.redButtonSprite = Build.Blank<Sprite>("RedButton");
			return upgrade;
		}

		/// <summary>The segment prefab of the upgrade and weight bars.</summary>
		private static GameObject UpgradePoint()
		{
			return Asset("UpgradePoint", () => Build.UI("UpgradePoint", null, typeof(Image), typeof(LayoutElement), typeof(UpgaragePointVis)));
		}

		/// <summary>The track list: cup name, cup pager, the scroll view of tiles and the tile prefabs.</summary>
		private static TrackListVew TracksPage(Transform panel)
		{
			var list = Build.UI("TracksPage", panel, typeof(TrackListVew)).GetComponent<TrackListVew>();
			Transform t = list.transform;
			list.trackName = Build.Label(t, "CupName");
			list.prevButton = Build.Button(t, "PrevButton", null, null);
			list.nextButton = Build.Button(t, "NextButton", null, null);
			Build.Path(t, "Scroll View").gameObject.AddComponent<ScrollRect>();
			list.tracksViewContent = Build.Path(t, "Scroll View/Viewport/Content");
			list.trackViewPrefab = Asset("TrackView", TrackTile);
			list.facebookViewPrefab = Asset("FacebookView", () =>
			{
				GameObject tile = Build.UI("FacebookView", null, typeof(FacebookView), typeof(Image), typeof(Button));
				tile.GetComponent<FacebookView>().button = tile.GetComponent<Button>();
				return tile;
			});
			return list;
		}

		/// <summary>A track tile: thumbnail, medal, name, prize, laps, lock, the friend's avatar, and the "Active" highlight.</summary>
		private static GameObject TrackTile()
		{
			GameObject tile = Build.UI("TrackView", null, typeof(TrackView), typeof(ElementAccentuator), typeof(Image), typeof(Button));
			Transform t = tile.transform;
			var view = tile.GetComponent<TrackView>();
			tile.GetComponent<ElementAccentuator>().delay = -1f;
			Build.Picture(t, "Active");
			view.button = tile.GetComponent<Button>();
			view.thumbnail = Build.Picture(t, "Thumbnail");
			view.medal = Build.Picture(t, "Medal");
			view.trackName = Build.Label(t, "TrackName");
			view.prize = Build.Label(t, "PrizeVal");
			view.laps = Build.Label(t, "LapsVal");
			Build.Closed(Build.Picture(t, "Lock").gameObject);
			view.avatar = Build.Path(t, "Avatar").gameObject;
			view.userAvatar = Build.Path(t, "Avatar/UserAvatar").gameObject.AddComponent<RawImage>();
			view.userName = Build.Label(t, "Avatar/UserName");
			return tile;
		}

		/// <summary>A prefab asset that a scene field links to (built once, outside the scene, like a project prefab).</summary>
		private static GameObject Asset(string name, Func<GameObject> build)
		{
			string path = "Host/Garage/" + name;
			Engine.AddPrefab(path, build);
			return Resources.Load<GameObject>(path);
		}

		/// <summary>ForGarage/&lt;prefab&gt; for every vehicle of the cars table.</summary>
		private static void GaragePrefabs()
		{
			CarsBase cars = JsonUtility.FromJson<CarsBase>(Resources.Load<TextAsset>("cars").text);
			foreach (CarSlot slot in cars.carsSlots)
			{
				CarSlot car = slot;
				Engine.AddPrefab("ForGarage/" + car.prefabName, () => GarageVehicle(car));
			}
		}

		/// <summary>
		/// A showroom vehicle: Suspension (four wheels) beside the vehicle, whose DestructibleVehicle (or the vehicle's own
		/// subclass) reads its weight from Avatar (drivers) and Body_vis (voxel blocks, more for sturdier vehicles).
		/// </summary>
		private static GameObject GarageVehicle(CarSlot car)
		{
			GameObject root = Build.Obj(car.prefabName, null);
			Transform suspension = Build.Obj("Suspension", root.transform).transform;
			for (int i = 1; i <= 4; i++) Block("Wheel", suspension, new Vector3(i <= 2 ? 0f : 3.5f, 0.25f, i % 2 == 1 ? 0.5f : 4.5f));

			Type type = typeof(DestructibleVehicle).Assembly.GetType("galveLix." + car.prefabName + "Controller");
			if (type == null || !typeof(DestructibleVehicle).IsAssignableFrom(type)) type = typeof(DestructibleVehicle);
			Transform vehicle = Build.Obj("Vehicle", root.transform, type).transform;
			Transform avatar = Build.Obj("Avatar", vehicle).transform;
			for (int i = 0; i < (car.prefabName == "Carriage" ? 2 : 1); i++) Block("Avatar", avatar, new Vector3(1.75f, 2.25f, 1.75f + 2f * i));
			Transform body = Build.Obj("Body_vis", vehicle).transform;
			int blocks = Mathf.Clamp(Mathf.RoundToInt(car.initialRobustness * 100f), 1, 480);
			for (int i = 0; i < blocks; i++) Block("Block", body, new Vector3(0.25f + 0.5f * (i % 8), 0.25f + 0.5f * (i / 80), 0.25f + 0.5f * (i / 8 % 10)));
			Build.Obj("Shadow", vehicle);
			return root;
		}

		private static void Block(string name, Transform parent, Vector3 position)
		{
			Transform block = Build.Obj(name, parent, typeof(MeshRenderer)).transform;
			block.localPosition = position;
		}
	}
}
