// Stand-in for the Unity player: the Loader scene, the placeholder race track every race scene uses, and the race vehicle prefabs.
using System;
using System.Collections.Generic;
using galveLix;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		// ---- Loader -------------------------------------------------------------------------------

		/// <summary>The Loader scene: a tip line and the title that slides in; the Loader loads the target after 3 s.</summary>
		private static void Loader()
		{
			Overlay();
			GameObject root = Build.UI("Loader", null, typeof(galveLix.Loader));
			var title = Build.Closed(Build.UI("TitlePanel", root.transform, typeof(TitlePanel)));
			Build.Picture(title.transform, "Line_1");
			Build.Picture(title.transform, "Line_2");
			var loader = root.GetComponent<galveLix.Loader>();
			Build.Set(loader, "_loadingText", Build.Label(root.transform, "Tip"));
			Build.Set(loader, "_titlePanel", title.GetComponent<TitlePanel>());
		}

		// ---- the placeholder track ------------------------------------------------------------------

		// A stadium loop on flat ground, driven counter-clockwise seen from above: up the right straight
		// (x = TrackRadius, +z), round the top bend, down the left straight, round the bottom bend. The
		// start waypoint is in the middle of the right straight; the grid lies behind it.
		public const float TrackRadius = 40f, TrackStraight = 120f;
		public const int GroundLayer = 8;

		/// <summary>The waypoints of the loop, the start first, spaced about 20 m apart.</summary>
		public static List<Vector3> TrackWaypoints()
		{
			var points = new List<Vector3>();
			float half = TrackStraight / 2f;
			for (float z = 0f; z < half; z += 20f) points.Add(new Vector3(TrackRadius, 0f, z));
			for (int a = 0; a < 180; a += 30) points.Add(Bend(0f, half, a));
			for (float z = half; z > -half; z -= 20f) points.Add(new Vector3(-TrackRadius, 0f, z));
			for (int a = 180; a < 360; a += 30) points.Add(Bend(0f, -half, a));
			for (float z = -half; z < 0f; z += 20f) points.Add(new Vector3(TrackRadius, 0f, z));
			return points;
		}

		private static Vector3 Bend(float x, float z, int degrees)
		{
			float a = degrees * Mathf.Deg2Rad;
			return new Vector3(x + TrackRadius * Mathf.Cos(a), 0f, z + TrackRadius * Mathf.Sin(a));
		}

		/// <summary>
		/// A race scene: GrandPrix (the Level) with GameMenu and Level (LevelRace, RaceManager, LevelInfo,
		/// Path, spawn points, ground, RaceView), the camera, the controls, the road surfaces, skidmarks,
		/// the vehicle debris manager and the sounds.
		/// </summary>
		private static void Race()
		{
			Overlay();
			Sounds("ButtonClick", "BoosterSpin", "WrongWay", "RaceFinish", "TrafficLight_1", "TrafficLight_2", "TrafficLight_3",
				"ItemShow", "CurrencyAdd", "CreatePreview");

			// The path comes first: GraphPath.Start builds its segments, which LevelRace.Start reads
			// when it spawns the racers (Start runs in scene order).
			GameObject path = Build.Obj("Path", null, typeof(GraphPath));
			var waypoints = new List<Waypoint>();
			List<Vector3> points = TrackWaypoints();
			for (int i = 0; i < points.Count; i++)
			{
				GameObject wp = Build.Obj("Waypoint_" + i, path.transform, typeof(Waypoint));
				wp.transform.localPosition = points[i];
				waypoints.Add(wp.GetComponent<Waypoint>());
			}
			for (int i = 0; i < waypoints.Count; i++) waypoints[i].NextWaypoints.Add(waypoints[(i + 1) % waypoints.Count]);
			waypoints[0].IsStart = true;

			GameObject root = Build.Obj("GrandPrix", null, typeof(GrandPrix));
			GameMenu(root.transform);
			root.GetComponent<GrandPrix>().environment = LevelEnvironment();

			GameObject level = Build.Obj("Level", root.transform, typeof(LevelRace), typeof(RaceManager), typeof(LevelInfo));
			path.transform.SetParent(level.transform, false);

			GameObject ground = Build.Obj("Ground", level.transform, typeof(BoxCollider));
			ground.layer = GroundLayer;
			var box = ground.GetComponent<BoxCollider>();
			// Thick, so that a car thrown high (a bomb, an electric ray) still lands on it rather than falling through in one step.
			box.size = new Vector3(1000f, 20f, 1000f);
			box.center = new Vector3(0f, -10f, 0f);
			// A low wall round the ground keeps a car that leaves the road on it.
			for (int i = 0; i < 4; i++)
			{
				var wall = Build.Obj("Wall_" + i, level.transform, typeof(BoxCollider)).GetComponent<BoxCollider>();
				wall.size = i < 2 ? new Vector3(1000f, 2f, 1f) : new Vector3(1f, 2f, 1000f);
				wall.center = i < 2 ? new Vector3(0f, 1f, i == 0 ? 500f : -500f) : new Vector3(i == 2 ? 500f : -500f, 1f, 0f);
			}

			var info = level.GetComponent<LevelInfo>();
			float margin = 60f;
			info.levelRect = new Rect(-TrackRadius - margin, -TrackStraight / 2f - TrackRadius - margin,
				2f * (TrackRadius + margin), TrackStraight + 2f * (TrackRadius + margin));
			info.infoMap = new Texture2D(64, 64) { name = "InfoMap" };
			info.redChanelSurface = new RoadSurface { roadChanel = RoadChanel.Red, skidmarksColor = new Color(0f, 0f, 0f, 0.5f) };
			info.greenChanelSurface = new RoadSurface { roadChanel = RoadChanel.Green };
			info.blueChanelSurface = new RoadSurface { roadChanel = RoadChanel.Blue };
			info.alphaChanelSurface = new RoadSurface { roadChanel = RoadChanel.Alpha };

			// Six places in two columns behind the start line: the AI racers take the first ones, the
			// player the next.
			var spawns = new List<Transform>();
			GameObject grid = Build.Obj("SpawnPoints", level.transform);
			for (int i = 0; i < 6; i++)
			{
				GameObject spawn = Build.Obj("Spawn_" + i, grid.transform);
				spawn.transform.localPosition = new Vector3(TrackRadius + (i % 2 == 0 ? -3f : 3f), 0.1f, -8f - 8f * (i / 2));
				spawns.Add(spawn.transform);
			}
			var levelRace = level.GetComponent<LevelRace>();
			levelRace.spawnPoints = spawns;
			levelRace.levelTransform = level.transform;
			level.GetComponent<RaceManager>().levelInfo = info;

			RaceView(level.transform);
			TrackFeatures(level.transform);

			Build.Obj("Main Camera", null, typeof(Camera), typeof(AudioListener), typeof(CameraControl));
			Controls();
			Build.Obj("RoadController", null, typeof(RoadController));
			Build.Obj("Skidmarks", null, typeof(Skidmarks));
			Build.Obj("VehicleParticleManager", null, typeof(VehicleParticleManager));
		}

		/// <summary>GameMenu and its Panel: the pause menu, the two toasts, the result panels.</summary>
		private static void GameMenu(Transform root)
		{
			GameObject menu = Build.UI("GameMenu", root, typeof(GameMenu));
			Transform panel = Build.UI("Panel", menu.transform).transform;
			PauseMenu(panel);
			Build.Label(Build.UI("TutorialToast", panel, typeof(TutorialToast)).transform, "Label");
			Build.Label(Build.UI("NotificationToast", panel, typeof(NotificationToast)).transform, "Label");
			ResultPanels(panel);
			menu.GetComponent<GameMenu>().paparazzoPrefab = Resources.Load<GameObject>(PaparazzoPath).GetComponent<PaparazzoController>();
		}

		/// <summary>The HUD: lap and position labels, the finish and wasted messages, the live result rows.</summary>
		private static void RaceView(Transform level)
		{
			GameObject hud = Build.UI("RaceView", level, typeof(RaceView));
			var view = hud.GetComponent<RaceView>();
			view.miniMap = Build.UI("MiniMap", hud.transform).gameObject;
			view.curLap = Build.Label(view.miniMap.transform, "Laps");
			view.raceInfo = Build.UI("RaceInfo", hud.transform).gameObject;
			view.racePosition = Build.Label(view.raceInfo.transform, "Position");
			Build.Label(hud.transform, "Panel/FinishMsg/Text");
			Build.Label(hud.transform, "Panel/FinishMsg/Unlocked");
			Build.Label(hud.transform, "Panel/WastedMsg/Text");
			var rows = new ResultItemRenderer[6];
			for (int i = 0; i < rows.Length; i++)
			{
				Transform row = Build.Path(hud.transform, "Panel/Results/Row_" + i);
				rows[i] = row.gameObject.AddComponent<ResultItemRenderer>();
				Build.Picture(row, "Active");
				foreach (string text in new[] { "Text", "Name", "Vehicle", "Time" }) Build.Label(row, "Content/" + text);
				Build.Path(row, "Content/Thumbnail").gameObject.AddComponent<RawImage>();
			}
			view.rows = rows;
			view.tablePlayerColor = new Color(1f, 0.95f, 0.7f, 1f);
		}

		/// <summary>
		/// ControlController with its schemes (screen rectangles in pixels of the 1280x720 screen): the
		/// steering wheel, swipe, touch zones and joystick, each with its action button. Touch is shown,
		/// the others hidden until InitControl picks one; the keyboard uses the touch action button.
		/// </summary>
		private static void Controls()
		{
			GameObject root = Build.UI("ControlController", null, typeof(ControlController));
			var controls = root.GetComponent<ControlController>();
			controls.steeringWheel = Build.Closed(Build.UI("SteeringWheel", root.transform)).transform;
			Zone(controls.steeringWheel, "Rudder", 200f, 200f, 320f, 320f);
			Zone(controls.steeringWheel, "Nitro", 1040f, 130f, 140f, 140f);
			ActionButton(controls.steeringWheel);
			controls.swipe = Build.Closed(Build.UI("Swipe", root.transform)).transform;
			controls.touch = Build.UI("Touch", root.transform).transform;
			Zone(controls.touch, "Left", 240f, 250f, 480f, 500f);
			Zone(controls.touch, "Right", 880f, 250f, 440f, 500f);
			ActionButton(controls.touch);
			controls.joystick = Build.Closed(Build.UI("Joystick", root.transform)).transform;
			Zone(controls.joystick, "Left", 120f, 130f, 200f, 200f);
			Zone(controls.joystick, "Right", 340f, 130f, 200f, 200f);
			ActionButton(controls.joystick);
			var sprites = new List<Sprite>();
			foreach (string action in new[] { "BombAction", "ElectricRayAction", "EMPAction", "IceBallAction", "MineAction",
				"RocketAction", "RepairAction", "ShieldAction", "SpeedUpAction" })
				sprites.Add(Build.Blank<Sprite>("action_" + action));
			controls.actions = sprites.ToArray();
		}

		private static RectTransform Zone(Transform parent, string name, float x, float y, float width, float height)
		{
			var rect = (RectTransform)Build.Picture(parent, name).transform;
			rect.position = new Vector3(x, y, 0f);
			rect.sizeDelta = new Vector2(width, height);
			return rect;
		}

		private static void ActionButton(Transform scheme)
		{
			RectTransform action = Zone(scheme, "Action", 1200f, 130f, 140f, 140f);
			Build.Picture(action, "Icon");
			Build.Picture(action, "Bevel");
			Build.Label(action, "BevelBadge/Text");
		}

		// ---- race vehicle prefabs -------------------------------------------------------------------

		private const string PaparazzoPath = "Race/WinnerPaparazzo";

		/// <summary>
		/// The vehicle of each entry of the cars table under its prefabName, and the result screenshot
		/// camera the GameMenu instantiates.
		/// </summary>
		private static void RacePrefabs()
		{
			var table = JsonUtility.FromJson<CarsBase>(Resources.Load<TextAsset>("cars").text);
			foreach (CarSlot slot in table.carsSlots)
			{
				string prefab = slot.prefabName;
				Engine.AddPrefab(prefab, () => RaceVehicle(prefab));
			}
			Engine.AddPrefab(PaparazzoPath, WinnerPaparazzo);
		}

		// The vehicle's own parts by vehicle: the DestructibleVehicle subclass and the number of avatars.
		private static readonly Dictionary<string, Type> VehicleBodies = new Dictionary<string, Type>
		{
			{ "Cart", typeof(CartController) }, { "Carriage", typeof(CarriageController) }, { "BigFoot", typeof(BigFootController) },
			{ "SnowScooter", typeof(SnowScooterController) }, { "Tractor", typeof(TractorController) },
			{ "Bobsleigh", typeof(BobsleighController) }, { "FlyingSaucer", typeof(FlyingSaucerController) },
		};

		/// <summary>Names of the debris prefabs a vehicle pools: Vehicles/Block, Vehicles/Driver, Suspensions/Wheel.</summary>
		public const string BlockName = "Block", DriverName = "Driver", WheelName = "Wheel";

		/// <summary>
		/// A race vehicle: the root (tag Car) with Rigidbody, box collider, Car and CarView; a "Trigger"
		/// sphere the mines and bombs look for; Suspension with four wheels; SkidmarksTransform with the
		/// two rear marks; Body with its DestructibleVehicle, Avatar (the driver), Body_vis (a 3x2x6 grid
		/// of half-metre blocks), Shadow, Spotlights and Backlights.
		/// </summary>
		private static GameObject RaceVehicle(string prefab)
		{
			GameObject car = Build.Obj(prefab, null, typeof(Rigidbody), typeof(BoxCollider), typeof(Car), typeof(CarView));
			car.tag = "Car";
			var collider = car.GetComponent<BoxCollider>();
			collider.size = new Vector3(1.6f, 1.2f, 3.1f);
			collider.center = new Vector3(0f, 0.6f, 0f);

			var trigger = Build.Obj("Trigger", car.transform, typeof(SphereCollider)).GetComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = 2f;
			trigger.center = new Vector3(0f, 0.6f, 0f);

			var view = car.GetComponent<CarView>();
			view.isMotocycle = prefab == "Motorcycle" || prefab == "Sidecar";
			GameObject suspension = Build.Obj("Suspension", car.transform);
			foreach (Vector3 p in new[] { new Vector3(-0.8f, 0.35f, 1.1f), new Vector3(0.8f, 0.35f, 1.1f), new Vector3(-0.8f, 0.35f, -1.1f), new Vector3(0.8f, 0.35f, -1.1f) })
			{
				GameObject wheel = Build.Obj(WheelName, suspension.transform);
				wheel.transform.localPosition = p;
				view._wheels.Add(new Wheel { radius = 0.35f, isDriveWheel = p.z > 0f, _transform = wheel.transform });
			}
			GameObject marks = Build.Obj("SkidmarksTransform", car.transform);
			Build.Obj("Left", marks.transform).transform.localPosition = new Vector3(-0.8f, 0f, -1.1f);
			Build.Obj("Right", marks.transform).transform.localPosition = new Vector3(0.8f, 0f, -1.1f);

			view.engineSoundClip = Build.Blank<AudioClip>("Engine");
			view.lowHitSoundClips = new[] { Build.Blank<AudioClip>("LowHit") };
			view.hardHitSoundClips = new[] { Build.Blank<AudioClip>("HardHit") };
			view.boosterActionSoundClip = Build.Blank<AudioClip>("BoosterAction");
			view.boosterOilSoundClip = Build.Blank<AudioClip>("BoosterOil");
			view.boosterSpeedDownSoundClip = Build.Blank<AudioClip>("BoosterSpeedDown");
			view.boosterSpeedUpSoundClip = Build.Blank<AudioClip>("BoosterSpeedUp");
			view.restoreSoundClip = Build.Blank<AudioClip>("Restore");
			view.restoreFullSoundClip = Build.Blank<AudioClip>("RestoreFull");

			Type bodyType;
			if (!VehicleBodies.TryGetValue(prefab, out bodyType)) bodyType = typeof(DestructibleVehicle);
			GameObject body = Build.Obj("Body", car.transform, bodyType);
			GameObject avatar = Build.Obj("Avatar", body.transform);
			int drivers = prefab == "Carriage" || prefab == "Sidecar" ? 2 : 1;
			for (int i = 0; i < drivers; i++)
				Build.Obj(DriverName, avatar.transform).transform.localPosition = new Vector3(0f, 1.2f, -0.3f - 0.8f * i);
			GameObject blocks = Build.Obj("Body_vis", body.transform);
			blocks.transform.localPosition = new Vector3(-0.75f, 0f, -1.5f);
			for (int y = 0; y < 2; y++)
				for (int x = 0; x < 3; x++)
					for (int z = 0; z < 6; z++)
						Build.Obj(BlockName, blocks.transform).transform.localPosition = new Vector3(0.25f + 0.5f * x, 0.25f + 0.5f * y, 0.25f + 0.5f * z);
			Build.Obj("Shadow", body.transform);
			Build.Obj("Spotlights", body.transform);
			Build.Obj("Backlights", body.transform);
			if (bodyType == typeof(BigFootController) || bodyType == typeof(SnowScooterController) || bodyType == typeof(BobsleighController))
				Build.Set(body.GetComponent(bodyType), "snowParticles", Build.Obj("SnowParticles", body.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			return car;
		}

		/// <summary>The result screenshot rig: a camera with the share table of five rows (track, vehicle, position, times).</summary>
		private static GameObject WinnerPaparazzo()
		{
			GameObject root = Build.Obj("WinnerPaparazzo", null, typeof(WinnerPaparazzoController));
			GameObject camera = Build.Closed(Build.Obj("Camera", root.transform, typeof(Camera)));
			Transform table = Build.Path(camera.transform, "ShareMenu/SafeFrame/Table");
			for (int i = 0; i < 5; i++)
			{
				Transform item = Build.UI("Item_" + i, table, typeof(WinnerPreviewItemRenderer)).transform;
				Build.Label(item, "Caption/Text");
				Build.Path(item, "Caption/Thumbnail").gameObject.AddComponent<RawImage>();
				Build.Label(item, "Value/Text");
			}
			return root;
		}
	}
}
