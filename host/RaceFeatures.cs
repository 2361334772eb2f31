// Stand-in for the Unity player: the race's pause menu, pads, weapon boxes, obstacles, and the booster and device prefabs.
using System;
using System.Linq;
using galveLix;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// ---- pause menu --------------------------------------------------------------------

		/// <summary>GameMenu/Panel/PausePanel: pause button, traffic lights with the pause menu, and both confirmations.</summary>
		public static void PauseMenu(Transform panel)
		{
			Transform pause = Build.UI("PausePanel", panel).transform;
			PausePanel pausePanel = pause.gameObject.AddComponent<PausePanel>();
			Build.Button(pause, "PauseButton", pausePanel, "pauseButtonClick");

			Transform lights = Build.UI("TrafficLights", pause, typeof(TrafficLights)).transform;
			Build.Picture(lights, "WhiteLine");
			Build.Button(lights, "ButtonLine/ResumeButton", pausePanel, "resumeButtonClick");
			Build.Button(lights, "ButtonLine/RetireButton", pausePanel, "retireButtonClick");
			Build.Button(lights, "ButtonLine/QuitButton", pausePanel, "quitButtonClick");
			for (int i = 1; i <= 3; i++) Build.Picture(lights, "ColorLine/Light_" + i);

			Transform quit = Build.UI("QuitConfirmation", pause).transform;
			ConfirmationPanel quitPanel = quit.gameObject.AddComponent<ConfirmationPanel>();
			Build.Button(quit, "QuitButton", quitPanel, "declineButtonClick");
			Build.Button(quit, "ResumeButton", quitPanel, "acceptButtonClick");

			Transform retire = Build.UI("RetireConfirmation", pause).transform;
			RetireConfirmationPanel retirePanel = retire.gameObject.AddComponent<RetireConfirmationPanel>();
			Transform charge = Build.Path(retire, "Charge");
			Transform battery = Build.UI("Icon", charge, typeof(Battery)).transform;
			Build.Picture(battery, "BatteryState");
			Build.Label(battery, "ChargeText");
			Build.Label(battery, "DelayText");
			Build.Button(charge, "GarageButton", retirePanel, "declineButtonClick");
			Transform again = Build.Path(retire, "Retire");
			Build.Button(again, "RetireButton", retirePanel, "declineButtonClick");
			Build.Button(retire, "ResumeButton", retirePanel, "acceptButtonClick");
			Build.Set(retirePanel, "_chargeTransform", charge);
			Build.Set(retirePanel, "_retireTransform", again);
		}

		// ---- placed on the track -----------------------------------------------------------

		/// <summary>
		/// What a track holds beside the road and the racers: pads, weapon boxes, destructible
		/// obstacles, oil and a rocket launcher along the loop of Level/Path, the in-race tutorial
		/// triggers on the campaign's first track (the booster's beside the boxes), and the pool the
		/// weapons and vehicle parts use.
		/// </summary>
		public static void TrackFeatures(Transform level)
		{
			Build.Obj("ObjectPool", level, typeof(branoren.ObjectPool));
			var loop = new Loop(level.Find("Path"));
			Transform features = Build.Obj("Features", level).transform;

			// On the straight after the start line, where the grid drives first: each tutorial just
			// before what it explains, then the pads, the weapon boxes, the obstacles and the oil, all
			// clear of the waypoints (every 20 m), where a wrecked car is put back on the road.
			// The weapon boxes and the booster tutorial only where ControlController shows the action button.
			string scene = Engine.activeSceneName;
			bool actionButton = scene != "01-tutorial" && scene != "02-summer_days";
			if (scene == DataManager.GetCompaings()[0].cups[0].tracks[0].scene_name)
			{
				Trigger(features, loop, "InputTutorial", 3f, typeof(InputTutorial));
				Trigger(features, loop, "NitroTutorial", 7f, typeof(NitroTutorial));
				Trigger(features, loop, "RepairTutorial", 14f, typeof(RepairTutorial));
				Trigger(features, loop, "CrashTutorial", 45f, typeof(CrashTutorial));
			}
			Pad(features, loop, "NitroPad", 10f, typeof(BoosterSpeedUpController), new Color(1f, 0.6f, 0f));
			Pad(features, loop, "RepairPad", 25f, typeof(BoosterRepairController), Color.green);
			Pad(features, loop, "SlowDownPad", 30f, typeof(BoosterSpeedDownController), new Color(0.6f, 0f, 1f));
			if (actionButton)
			{
				Trigger(features, loop, "BoosterActionTutorial", 33f, typeof(BoosterActionTutorial));
				for (int i = 0; i < 3; i++) WeaponBox(features, loop, "WeaponBox_" + (i + 1), 36f, (i - 1) * 3.5f);
			}
			Breakable(features, loop, "Snowman", 50f, -3f, typeof(SnowmanController), 3);
			Breakable(features, loop, "GiftBox", 53f, 3f, typeof(GiftBoxController), 4);
			OilSpot(features, loop, "Oil", 57f);
			// The launcher stands beside the straight; its aim sweeps a circle of 11 m that crosses the road.
			RocketLauncher(features, loop, "RocketLauncher", 20f, 12f);
		}

		/// <summary>Points along the closed loop of waypoints: a distance along the lap gives a place and the road's heading there.</summary>
		private class Loop
		{
			private readonly Vector3[] points;
			private readonly float[] at;

			public Loop(Transform path)
			{
				points = path.GetComponentsInChildren<Waypoint>(true).Select(w => w.transform.position).ToArray();
				at = new float[points.Length + 1];
				for (int i = 0; i < points.Length; i++) at[i + 1] = at[i] + Vector3.Distance(points[i], points[(i + 1) % points.Length]);
			}

			/// <summary>The place a distance along the loop after the first waypoint, moved sideways (right of the heading).</summary>
			public Vector3 Position(float distance, float side = 0f)
			{
				int i = Segment(distance);
				Vector3 a = points[i], b = points[(i + 1) % points.Length];
				float t = (Mathf.Repeat(distance, at[points.Length]) - at[i]) / Mathf.Max(at[i + 1] - at[i], 1e-4f);
				Vector3 p = Vector3.Lerp(a, b, t) + Vector3.Cross(Vector3.up, (b - a).normalized) * side;
				p.y = 0f;
				return p;
			}

			public Quaternion Heading(float distance)
			{
				int i = Segment(distance);
				Vector3 d = points[(i + 1) % points.Length] - points[i];
				d.y = 0f;
				return Quaternion.LookRotation(d.normalized, Vector3.up);
			}

			private int Segment(float distance)
			{
				float s = Mathf.Repeat(distance, at[points.Length]);
				int i = 0;
				while (i < points.Length - 1 && at[i + 1] < s) i++;
				return i;
			}
		}

		private const float RoadWidth = 16f;

		private static GameObject Place(Transform parent, Loop loop, string name, float distance, float side = 0f)
		{
			GameObject go = Build.Obj(name, parent);
			go.transform.position = loop.Position(distance, side);
			go.transform.rotation = loop.Heading(distance);
			return go;
		}

		/// <summary>A trigger box across the road, clear of the ground (a trigger touching it would report the ground).</summary>
		private static BoxCollider Across(GameObject go, float length, float width = RoadWidth)
		{
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 1.2f, 0f);
			box.size = new Vector3(width, 2f, length);
			return box;
		}

		private static void Trigger(Transform parent, Loop loop, string name, float distance, Type script)
		{
			GameObject go = Place(parent, loop, name, distance);
			Across(go, 1f);
			go.AddComponent(script);
		}

		private static GameObject Piece(Transform parent, string name)
		{
			return Build.Obj(name, parent, typeof(MeshRenderer));
		}

		private static ParticleSystem Particles(Transform parent, string name)
		{
			return Build.Obj(name, parent).AddComponent<ParticleSystem>();
		}

		private static AudioSource Sound(Transform parent, string name, string clip = null)
		{
			AudioSource source = Build.Obj(name, parent).AddComponent<AudioSource>();
			source.clip = Build.Blank<AudioClip>(clip ?? name);
			return source;
		}

		/// <summary>What every pad shows: its hit sound, the shape it flashes and four halo rings.</summary>
		private static GameObject PadBase(Transform parent, Loop loop, string name, float distance, float side, Type script, Color color)
		{
			GameObject go = Place(parent, loop, name, distance, side);
			Sound(go.transform, "HitSound", name);
			Piece(go.transform, "Shape").AddComponent<HaloShape>();
			for (int i = 1; i <= 4; i++) Piece(go.transform, "Halo_" + i).AddComponent<HaloMaterial>();
			go.AddComponent(script);
			Build.Set(go.GetComponent<BoosterController>(), "illumination", color);
			return go;
		}

		private static void Pad(Transform parent, Loop loop, string name, float distance, Type script, Color color)
		{
			GameObject go = PadBase(parent, loop, name, distance, 0f, script, color);
			Across(go, 2f);
			if (typeof(BoosterSpeedUpController).IsAssignableFrom(script))
				for (int i = 1; i <= 3; i++) Piece(go.transform, "Arrow_" + i);
		}

		private static void WeaponBox(Transform parent, Loop loop, string name, float distance, float side)
		{
			GameObject go = PadBase(parent, loop, name, distance, side, typeof(BoosterActionController), Color.white);
			Across(go, 1.5f, 2.5f);
			go.transform.Find("Shape").gameObject.AddComponent<Obstacle>().isPositive = true;
			Build.Obj("Particle", go.transform);
		}

		/// <summary>A snowman or gift box: Solid until something enters its trigger, then Broken into pieces, whole again when re-enabled.</summary>
		private static void Breakable(Transform parent, Loop loop, string name, float distance, float side, Type script, int pieces)
		{
			GameObject go = Place(parent, loop, name, distance, side);
			Across(go, 1.5f, 1.5f);
			Build.Obj("HitSound", go.transform, typeof(AudioSource));
			Piece(go.transform, "Solid");
			Transform broken = Build.Obj("Broken", go.transform).transform;
			for (int i = 1; i <= pieces; i++)
			{
				GameObject piece = Piece(broken, "Piece_" + i);
				piece.transform.localPosition = new Vector3((i % 2) * 0.6f - 0.3f, 0.4f + 0.3f * i, (i / 2 % 2) * 0.6f - 0.3f);
				Rigidbody body = piece.AddComponent<Rigidbody>();
				body.mass = 0.2f;
				body.isKinematic = true;
			}
			broken.gameObject.SetActive(false);
			Component obstacle = go.AddComponent(script);
			Build.Set(obstacle, "hits", new[] { Build.Blank<AudioClip>(name + "Hit_1"), Build.Blank<AudioClip>(name + "Hit_2") });
		}

		/// <summary>An oil spot: a slippery surface it hands to the car that enters it.</summary>
		private static void OilSpot(Transform parent, Loop loop, string name, float distance)
		{
			GameObject go = Place(parent, loop, name, distance);
			Across(go, 3f, 8f);
			Particles(go.transform, "SplashParticles");
			Oil oil = go.AddComponent<Oil>();
			oil.isPositive = false;
			// A high viscosity takes the car's grip down at once, and the road's low one gives it back slowly.
			oil.surface = new RoadSurface { traction = 0.1f, viscosity = 100f, skidmarksColor = new Color(0f, 0f, 0f, 0.5f), rate = 0f };
		}

		/// <summary>A turret beside the road: its Support turns, aiming 11 m out, and its Launcher holds the rockets it fires.</summary>
		private static void RocketLauncher(Transform parent, Loop loop, string name, float distance, float side)
		{
			GameObject go = Place(parent, loop, name, distance, side);
			Transform support = Piece(go.transform, "Support").transform;
			Transform launcher = Piece(support, "Launcher").transform;
			launcher.localPosition = new Vector3(0f, 2f, 0f);
			for (int i = 1; i <= 4; i++) Piece(launcher, "Rocket_" + i).transform.localPosition = new Vector3(i * 0.3f - 0.75f, 0f, 0.5f);
			go.AddComponent<RocketLauncherController>().targetLevel = 0f;
		}

		// ---- prefabs the scripts load -----------------------------------------------------

		private static void FeaturePrefabs()
		{
			Action("BombAction", go =>
			{
				Thrown(go);
				Piece(go.transform, "Body");
				Particles(go.transform, "ExplosionParticles");
				Particles(go.transform, "FuseParticles");
				Sound(go.transform, "ExplosionSound", "BombExplosion");
				Sound(go.transform, "LaunchSound", "BombLaunch");
			});
			Action("MineAction", go =>
			{
				Thrown(go);
				Piece(Piece(go.transform, "Body").transform, "Cap");
				Particles(go.transform, "ExplosionParticles");
				Sound(go.transform, "ExplosionSound", "MineExplosion");
				Sound(go.transform, "LaunchSound", "MineLaunch");
				Sound(go.transform, "SecureSound", "MineSecure");
			});
			Action("EMPAction", go =>
			{
				Particles(go.transform, "ActivateParticles");
				Sound(go.transform, "ActivateSound", "EMP");
			});
			Action("ElectricRayAction", go =>
			{
				Piece(go.transform, "Body").AddComponent<HaloMaterial>();
				Particles(go.transform, "DischargeParticles");
				Sound(go.transform, "ActivateSound", "ElectricRay");
				Sound(go.transform, "DischargeSound", "ElectricDischarge");
			});
			Action("ShieldAction", go =>
			{
				Piece(go.transform, "Body").AddComponent<HaloMaterial>();
				Sound(go.transform, "ActivateSound", "Shield");
			});
			Action("IceBallAction", go => { });
			Action("RocketAction", go => { });
			Action("RepairAction", go => { });
			Action("SpeedUpAction", go => { });

			Engine.AddPrefab("Devices/Rocket", () => Projectile("Rocket", typeof(Rocket)));
			Engine.AddPrefab("Devices/IceBall", () => Projectile("IceBall", typeof(IceBall)));
			Engine.AddPrefab("Devices/IceBlock", () =>
			{
				GameObject go = Build.Obj("IceBlock", null);
				Piece(go.transform, "Body");
				Particles(go.transform, "SparklingParticles");
				Sound(go.transform, "FreezeSound", "Freeze");
				go.AddComponent<IceBlock>().material = new PhysicMaterial("Ice") { dynamicFriction = 0.02f, staticFriction = 0.02f };
				return go;
			});

			foreach (string name in new[] { "BoosterRepairParticles", "BoosterActionParticles", "BoosterSpeedDownParticles", "BoosterSpeedUpParticles", "BoosterOilParticles" })
			{
				string particles = name;
				Engine.AddPrefab("BoosterParticles/" + particles, () =>
				{
					GameObject go = Build.Obj(particles, null);
					Particles(go.transform, "Particles");
					return go;
				});
			}

			// The loose parts a vehicle throws off when hit or wrecked, pooled by the names of its
			// parts (RaceVehicle): body blocks, drivers and wheels. They fly on their own bodies
			// without colliders, so debris never hits another racer.
			Debris("Vehicles/Block", typeof(ParticleRigidController));
			Debris("Vehicles/Driver");
			Debris("Suspensions/Wheel");

			// Seasonal flora the Environment pools when its decoration is not "Summer": a plant and its
			// Shadow, which RoadElement hides.
			foreach (string season in new[] { "Autumn", "Winter" })
				for (int i = 1; i <= 5; i++)
				{
					string name = season + "_" + i;
					Engine.AddPrefab("Environment/" + name, () =>
					{
						GameObject go = Piece(null, name);
						Piece(go.transform, "Shadow");
						return go;
					});
				}
		}

		private static void Debris(string path, params Type[] scripts)
		{
			string name = path.Substring(path.IndexOf('/') + 1);
			Engine.AddPrefab(path, () =>
			{
				GameObject go = Piece(null, name);
				go.AddComponent<Rigidbody>().mass = 0.3f;
				foreach (Type t in scripts) go.AddComponent(t);
				return go;
			});
		}

		/// <summary>A weapon the action button fires: BoosterActions/&lt;name&gt;, its script and the parts it finds.</summary>
		private static void Action(string name, Action<GameObject> parts)
		{
			Engine.AddPrefab("BoosterActions/" + name, () =>
			{
				GameObject go = Build.Obj(name, null);
				go.tag = "BoosterAction";
				parts(go);
				go.AddComponent(typeof(BoosterAction).Assembly.GetType("galveLix." + name));
				return go;
			});
		}

		/// <summary>A thrown weapon falls to the road and lies there: a body and a small solid collider.</summary>
		private static void Thrown(GameObject go)
		{
			go.AddComponent<Rigidbody>().mass = 2f;
			go.AddComponent<SphereCollider>().radius = 0.35f;
		}

		/// <summary>A rocket or ice ball: flies along its curves on a kinematic body, then bursts.</summary>
		private static GameObject Projectile(string name, Type script)
		{
			GameObject go = Build.Obj(name, null);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			Piece(go.transform, "Body");
			Particles(go.transform, "ExplosionParticles");
			Particles(go.transform, "FuseParticles");
			Sound(go.transform, "ExplosionSound", name + "Explosion");
			Sound(go.transform, "LaunchSound", name + "Launch");
			var rocket = (Rocket)go.AddComponent(script);
			rocket.SpeedCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			rocket.TrajectoryCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 2f), new Keyframe(1f, 0f));
			return go;
		}
	}
}
