/*
 * Race-scene tests that run a public static helper as a fresh program start through Run, where
 * Play sets up the starter car and the track as the Garage would and hands a step list to
 * Scripts.Run. Steps mix host command strings with Actions wrapped by Do. Watch, called as an
 * early step, names the racers P, A, B, C and hooks their events to print "# " lines; Hold, Put,
 * Take and Report read those names, so they need Watch to have run first. Weapons chains twenty
 * stages, each begun by Take printing "# stage N", and its test splits the output on that marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using galveLix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Pads, weapons, damage, pause and the in-race tutorials in a race scene, with the sounds printed as they play
	/// and the racers watched under short names (P the player, A, B, C the rivals).</summary>
	public class FeatureTests
	{
		/// <summary>The race scene as the Garage and the track list leave it (the starter vehicle bought, the track picked).</summary>
		private static string Play(string scene, params object[] steps)
		{
			Save save = GameSaver.GameSave;
			// The first car slot priced 0 is the starter; it is added to the player's cars, saved
			// and set as the current car, as buying it in the Garage would.
			CarSlot starter = CarManager.Instance.allCarsSlots.First(c => c.price == 0);
			CarManager.Instance.AddPlayerCar(starter);
			GameSaver.SaveCar(starter);
			save.car = starter.name;
			Cup cup;
			// The track is found by its scene name, which also yields its cup through the out
			// parameter; both go into ShareData for the race scene.
			ShareData.loadedTrack = CompaingControl.Instance.GetTrackByName(scene, out cup);
			ShareData.curSeason = cup;
			// Makes each sound print a line as it plays, e.g. "Audio: BoosterSpin: BoosterSpin",
			// which the asserts match.
			AudioSource.print = true;
			return Scripts.Run(scene, steps);
		}

		/// <summary>
		/// Each run gets its own new data folder, so no test sees another's save.
		/// </summary>
		private static string Run(string method, params object[] args) { return Fresh.Call(Fresh.NewDataFolder(), typeof(FeatureTests), method, args); }
		/// <summary>
		/// Public because Fresh.Call finds the method with GetMethod(string), which sees public
		/// methods only; Pads, Damage and Weapons are public for the same reason.
		/// </summary>
		public static string Commands(string scene, string script) { return Play(scene, script); }

		/// <summary>
		/// A lambda has no type of its own, so Do gives it Action's type, letting it sit in a
		/// params object[] step list.
		/// </summary>
		private static Action Do(Action a) { return a; }
		/// <summary>
		/// The "# " prefix keeps these lines apart from the game's own output in the asserts.
		/// </summary>
		private static void Say(string text) { System.Console.WriteLine("# " + text); }
		/// <summary>
		/// Static, yet empty at every start, since Fresh loads this assembly anew for each call.
		/// </summary>
		private static readonly Dictionary<string, Car> cars = new Dictionary<string, Car>();
		/// <summary>
		/// Counts Take calls; the number opens each stage's "# stage N" line.
		/// </summary>
		private static int stage;
		private static Car P { get { return cars["P"]; } }

		/// <summary>Names the racers and reports what happens to them, as their CarView hears it.</summary>
		private static void Watch()
		{
			Car[] all = UnityEngine.Object.FindObjectsOfType<Car>();
			// The player goes in first, so each rival's letter is at Count - 1: with only P
			// present the first rival gets "ABCDE"[0] = A, the next B.
			cars["P"] = all.First(c => c.GetAI().isPlayer);
			foreach (Car rival in all.Where(c => !c.GetAI().isPlayer)) cars["ABCDE"[cars.Count - 1].ToString()] = rival;
			// Each handler keeps its own n, since a foreach variable is new on each pass.
			foreach (string n in cars.Keys)
			{
				Car c = cars[n];
				c.OnNitro += on => { if (on) Say(n + " nitro"); };
				c.OnSlowDown += () => Say(n + " slowed");
				c.OnHit += (car, d) => Say(n + " hit");
				c.OnDestroy += car => Say(n + " exploded");
				c.OnRestore += car => Say(n + " rebuilt");
				c.OnRepair += () => Say(n + " repaired " + c.GetHealth() + "/" + c.GetMaxHealth());
				c.OnOil += () => Say(n + " oiled");
				// A null action means the held weapon was used; update reports the charges left,
				// e.g. "P has 2"; otherwise the line names the action just received.
				c.OnBoosterAction += (action, update) => Say(n + (action == null ? " fired" : update ? " has " + action.count : " got " + action.name));
			}
		}

		/// <summary>Holds the racers still (rivals stop steering, the player lets go of the gas) or lets the player drive.</summary>
		private static void Hold(bool player = true)
		{
			// &= leaves the player's isControlled as it was and clears every rival's, and nothing
			// here sets it back; Weapons' last stage turns A's on again itself.
			foreach (Car c in cars.Values) { c.GetAI().isControlled &= c == P; c.SetMoveVector(Vector3.zero); }
			// The opposite of player: Hold() takes the player's input away, Hold(false) gives it
			// back while the rivals stay held.
			UnityEngine.Object.FindObjectOfType<ControlController>().MoveControlEnabled = !player;
		}

		/// <summary>Puts racers at rest heading up the track: "A 0 -35" puts A at x 0, z -35 (the infield); the others wait aside.</summary>
		private static void Put(params string[] places)
		{
			int aside = 0;
			// Each racer not named, matched by name prefix, is appended 8 apart at x -25: the
			// first at z -60, the next at -52, then -44.
			foreach (string n in cars.Keys.ToArray()) if (!places.Any(p => p.StartsWith(n))) places = places.Append(n + " -25 " + (8 * aside++ - 60)).ToArray();
			foreach (string[] w in places.Select(p => p.Split(' ')))
			{
				Car c = cars[w[0]];
				// y is 0 and rotation identity so the car sits heading up the track; both
				// velocities are cleared so it starts at rest.
				c.transform.position = new Vector3(float.Parse(w[1]), 0f, float.Parse(w[2]));
				c.transform.rotation = Quaternion.identity;
				c._rigidbody.velocity = c._rigidbody.angularVelocity = Vector3.zero;
			}
		}

		/// <summary>
		/// A disabled Car component is reported as frozen, which is how the ice ball stages show
		/// their hit.
		/// </summary>
		private static void Report() { foreach (string n in cars.Keys) Say(n + " " + cars[n].GetHealth() + "/" + cars[n].GetMaxHealth() + (cars[n].enabled ? "" : "\n# " + n + " frozen")); }

		public static string Pads()
		{
			// Three seconds after the start the player is pushed up with force 12 and its health
			// reported a frame later; 3.5 seconds on, the action button's icon is printed beside
			// the booster the player holds.
			return Play("03-country_road", "wait 3", Do(() => { Watch(); P.Hit(P.transform.position, Vector3.up * 12f); }), "frames 1", Do(Report), "wait 3.5", Do(() =>
				Say("action button: " + Host.Program.Find("ControlController/Touch/Action/Icon").GetComponent<Image>().sprite.name + " for " + P.actionBooster.name)));
		}

		[Fact]
		public void PadsActOnTheCarThatCrossesThem()
		{
			string output = Run(nameof(Pads));
			Assert.Contains("# P nitro", output);
			// Health after the push must be in the 20s or 30s out of 36, and a later repair must
			// bring it into the 30s.
			Assert.Matches("# P [23]./36(.|\\n)*# P repaired 3./36", output);
			Assert.Contains("# P slowed", output);
			// \1 reuses the booster name from the got line, so the icon must be action_ followed
			// by that same name.
			Assert.Matches("Audio: BoosterSpin: BoosterSpin\\n# P got (\\w+)(.|\\n)*# action button: action_\\1 for \\1", output);
			Assert.Contains("Progression Complete Tutorial:BoosterPractise", output);
		}

		public static string Damage()
		{
			Transform snowman = null;
			// InvariantCulture keeps the decimal point a dot on any machine's culture.
			return Play("03-country_road", "wait 3", Do(() => { Watch(); Say("A robustness " + cars["A"].carslot.curRobustness.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)); }),
				Do(() => { Hold(); Put("P 40 -40"); P.transform.Find("Body").GetComponent<DestructibleVehicle>().hit(P.transform.position, Vector3.up, 0);
				// A DestructibleVehicle hit with 0 parts must leave full health; P.Hit with force
				// 25 follows, and a second one after the report.
				Say("P after a hit of no parts " + P.GetHealth() + "/" + P.GetMaxHealth()); P.Hit(P.transform.position, Vector3.up * 25f); }), "frames 5", Do(Report),
				Do(() => P.Hit(P.transform.position, Vector3.up * 25f)), "wait 3.5", Do(() => Put("A 43 14")), "wait 16", "tree GrandPrix/Level/Features/RocketLauncher/Support/Launcher",
				Do(() => { Put("P 37 44"); Hold(false); snowman = Host.Program.Find("GrandPrix/Level/Features/Snowman").transform; }), "wait 1.5",
				Do(() => { Say("grip " + P.curSurfaceTraction + ", snowman broken " + snowman.Find("Broken").gameObject.activeSelf); snowman.gameObject.SetActive(false); snowman.gameObject.SetActive(true); }),
				"tree GrandPrix/Level/Features/Snowman", Do(() => { snowman.gameObject.SetActive(false); GameObject bare = UnityEngine.Object.Instantiate(snowman.gameObject); snowman.gameObject.SetActive(true);
					// The clone is made while the original is inactive so it starts inactive;
					// renaming HitSound to Sound first gives a snowman with no HitSound child,
					// whose trigger is then called directly with the player's collider.
					bare.transform.Find("HitSound").name = "Sound"; bare.SetActive(true); bare.GetComponent<DestructibleObstacle>().OnTriggerEnter(P._collider);
					// Destroyed at once so the following steps see only the real snowman.
					Say("snowman with no hit sound broken " + bare.transform.Find("Broken").gameObject.activeSelf); UnityEngine.Object.Destroy(bare); }),
				Do(() => { Hold(); P.transform.position = new Vector3(0f, 3f, 0f); P.transform.rotation = Quaternion.AngleAxis(180f, Vector3.forward); }), "wait 4",
				Do(() => Say("P upright " + (P.transform.up.y > 0.9f) + " on the road at x " + Mathf.Round(P.transform.position.x))),
				Do(() => P._rigidbody.AddForce(GlobalSettings.BOOSTER_FORCE, ForceMode.VelocityChange)), "wait 13", Do(() => Say("P thrown as by a bomb, landed " + (Mathf.Abs(P.transform.position.y) < 0.5f))));
		}

		[Fact]
		public void HitsWreckAndRebuildVehiclesAndObstacles()
		{
			string output = Run(nameof(Damage));
			// Rival A, a tractor one upgrade up: its base robustness 0.40 and one step of 0.05.
			Assert.Contains("# A robustness 0.45", output);
			Assert.Contains("# P after a hit of no parts 36/36", output);
			Assert.Matches("# P hit\\n(.|\\n)*# P 2./36", output);
			Assert.Matches("# P exploded(.|\\n)*# P rebuilt\\n.*restore\\(\\): FormulaOne\\(Clone\\) : 0/36, restoreCount = 36", output);
			Assert.Contains("# A slowed", output);
			Assert.DoesNotContain("Rocket_1", output);
			Assert.Contains("# P oiled", output);
			// After crossing the oil the player's grip must be below 0.3.
			Assert.Matches("# grip 0\\.[0-2].*, snowman broken True", output);
			// After the off-and-on reset the snowman's tree must again show HitSound and Solid.
			Assert.Matches("Snowman \\[BoxCollider, SnowmanController\\]\\n  HitSound.*\\n  Solid", output);
			Assert.Contains("# snowman with no hit sound broken True", output);
			// P was dropped upside down at x 0, yet must end upright at x 40.
			Assert.Contains("# P upright True on the road at x 40", output);
			Assert.Contains("# P thrown as by a bomb, landed True", output);
		}

		private const string Menu = "GrandPrix/GameMenu/Panel/PausePanel/";

		[Fact]
		public void PauseResumeAndQuit()
		{
			// After resume, tree must show PauseButton as PausePanel's first child; Escape opens
			// TrafficLights again, and 40 frames pass before Quit is clicked.
			string output = Run(nameof(Commands), "03-country_road", "wait 3\nclick " + Menu + "PauseButton\ntree " + Menu + "\nclick " + Menu +
				"TrafficLights/ButtonLine/ResumeButton\nwait 3\ntree " + Menu + "\nkey escape\ntree " + Menu + "TrafficLights\nframes 40\nclick " + Menu +
				"TrafficLights/ButtonLine/QuitButton\ntree " + Menu + "QuitConfirmation\nclick " + Menu + "QuitConfirmation/QuitButton\nwait 5\nscene");
			Assert.Contains("> tree " + Menu + "\nPausePanel [PausePanel]\n  TrafficLights [TrafficLights]\n    ButtonLine", output);
			Assert.Contains("> tree " + Menu + "\nPausePanel [PausePanel]\n  PauseButton", output);
			Assert.Contains("> key escape\n> tree " + Menu + "TrafficLights\nTrafficLights [TrafficLights]\n  ButtonLine", output);
			// The quit must print onQuitConfirmationEvent(): DECLINE and a Progression Fail for
			// the track before the Garage loads.
			Assert.Contains("onQuitConfirmationEvent(): DECLINE\n[GameAnalytics] Progression Fail 1st_Cup:03-country_road", output);
			Assert.Contains("scene: Garage", output);
		}

		[Fact]
		public void RetireReplaysWhileChargeRemainsElseGoesToTheGarage()
		{
			// Opens the pause menu and the retire confirmation and ends in a path prefix, to which
			// Retire/RetireButton or Charge/GarageButton is appended.
			string retire = "click " + Menu + "PauseButton\nclick " + Menu + "TrafficLights/ButtonLine/RetireButton\ntree " + Menu + "RetireConfirmation\nclick " + Menu + "RetireConfirmation/";
			// The last unit goes on the replay, which leaves the battery empty.
			string output = Run(nameof(Commands), "03-country_road", "wait 3\nconsole charge 1\n" + retire + "Retire/RetireButton\nwait 5\nscene\n" + retire + "Charge/GarageButton\nwait 5\nscene\n"
				+ "text " + Scripts.Panel + "TopBar/CarName\nclick " + Scripts.Panel + "TopBar/BackButton\nwait 1\ntree " + Scripts.Panel + "ShowRoomPage");
			// With one unit left the confirmation offers Retire, and the replay restarts the
			// track; on the empty battery it offers Charge, whose Garage button leaves.
			Assert.Matches("RetireConfirmation \\[RetireConfirmationPanel\\]\\n  Retire(.|\\n)*START RACE(.|\\n)*scene: 03-country_road", output);
			Assert.Matches("RetireConfirmation \\[RetireConfirmationPanel\\]\\n  Charge(.|\\n)*scene: Garage", output);
			Assert.Contains("TopBar/CarName: Battery 0/10", output);
			// With the battery at 0/10, ChargeButton follows NextButton in the show room.
			Assert.Matches("NextButton \\[Button, Image\\]\\n  ChargeButton", output);
		}

		[Fact]
		public void TutorialsOnTheFirstTrack()
		{
			// After 2.4 seconds the toast is read every 5 frames, 40 times, 200 frames in all, so
			// each tutorial toast is caught while it shows.
			string output = Run(nameof(Commands), "01-tutorial", "wait 2.4\n" + string.Concat(Enumerable.Repeat("frames 5\ntext GrandPrix/GameMenu/Panel/TutorialToast\n", 40)));
			foreach (string slide in new[] { "Input", "Nitro", "Repair", "Crash" }) Assert.Contains("Progression Complete Tutorial:" + slide + "Practise", output);
			foreach (string toast in new[] { "Touch the left or right side of the screen to steer", "Drive over the nitro pads to speed up",
				"Drive over the repair pad to fix your vehicle", "Crashes break your vehicle apart" })
				Assert.Contains("TutorialToast/Label: <color=#FFFFFF>" + toast, output);
			// No action button here, so no boxes and no booster tutorial (the third track's, in the pads test).
			Assert.DoesNotContain("BoosterPractise", output);
			Assert.DoesNotContain("BoosterSpin", output);
		}

		/// <summary>The player gets a weapon as from a box, waits for the action button's spin and presses Space where the racers are.</summary>
		private static object[] PlayerFires(string action, string places, string after = "wait 2", bool drive = false)
		{
			// Take comes first so frames 55 cover the action button's spin; Space fires while the
			// player may drive, then Hold(!drive) holds everyone again unless drive keeps the
			// player going.
			return new object[] { Do(() => Take("P", action)), "frames 55", Do(() => { Put(places.Split(',')); Hold(false); }), "key space", Do(() => Hold(!drive)), after, Do(Report) };
		}

		/// <summary>A rival takes a weapon where the racers are put; its AIBehaviour decides when to use it.</summary>
		private static object[] RivalFires(string rival, string action, string places, string after = "wait 4")
		{
			// Here Put comes before Take, and the rival is given until after ends to use the
			// weapon.
			return new object[] { Do(() => { Put(places.Split(',')); Take(rival, action); }), after, Do(Report) };
		}

		/// <summary>Racers start each stage whole (a repair keeps the damage it mends); only a racer with no weapon in hand gets one.</summary>
		private static void Take(string racer, string action)
		{
			// This line marks where a stage's output begins.
			Say("stage " + ++stage + ": " + racer + " fires " + action);
			Hold();
			// Everyone is restored to 36 before a stage, but not for a repair, which needs the
			// damage left from before to mend.
			if (action != "RepairAction") foreach (Car c in cars.Values) c.transform.Find("Body").GetComponent<DestructibleVehicle>().restore(36);
			// Fails the run if the racer still holds the previous stage's weapon.
			Assert.Null(cars[racer].actionBooster);
			cars[racer].AddActionBooster(action);
		}

		/// <summary>A second ice ball hits a racer still frozen (as IceBall.hit places its block); once both blocks are gone its grip is its own again.</summary>
		private static object[] SecondIceBall(string racer)
		{
			// A pooled IceBlock is parented to the still frozen racer and activated, as a second
			// hit would; 3.5 seconds later its grip material must be gone.
			return new object[] { Do(() => { IceBlock block = branoren.ObjectPool.getInstance<IceBlock>("IceBlock", true); block.transform.SetParent(cars[racer].transform, false); block.activate(cars[racer]); }),
				"wait 3.5", Do(() => Say(racer + "'s grip material: " + (cars[racer]._collider.material == null ? "none" : cars[racer]._collider.material.name))) };
		}

		public static string Weapons()
		{
			// Watch runs after 3 seconds; each Take then adds a stage, and the 20 Take calls give
			// stages 1 to 20 in the order of the expected list.
			var steps = new List<object> { "wait 3", Do(Watch) };
			// Parts with no Take add their output to the stage before: SecondIceBall to the
			// player's ice ball, the two extra Space presses to the speed-up (three presses: has
			// 2, has 1, fired), and the short drive to C's electric ray.
			foreach (object[] part in new[] {
				PlayerFires("RocketAction", "P 0 -50,A 0 -35"), PlayerFires("IceBallAction", "P 0 -50,B 0 -35"), SecondIceBall("B"),
				PlayerFires("EMPAction", "P 0 -50,A -3 -44,B 3 -44,C 0 -58"), PlayerFires("BombAction", "P 0 -40,C 0 -50"),
				RivalFires("C", "RepairAction", "C 0 -40,P 0 -50,A 4 -40,B -4 -40", "wait 5"), PlayerFires("MineAction", "P 0 -40,B 0 -48", "wait 4"),
				PlayerFires("SpeedUpAction", "P 0 -50", "frames 10", true), new object[] { "key space", "frames 10", "key space", "wait 2" },
				RivalFires("C", "RocketAction", "C 0 -50,P 0 -38,A 3 -36,B -3 -36"), PlayerFires("RepairAction", "P 0 -50", "frames 10"),
				RivalFires("A", "IceBallAction", "A 0 -50,P 0 -38,C 3 -36,B -3 -36"), RivalFires("B", "EMPAction", "B 0 -50,P 0 -42,C 4 -50,A -4 -52"),
				RivalFires("A", "BombAction", "A 0 -35,P 0 -46,C 3 -44,B -3 -44"), RivalFires("B", "MineAction", "B 0 -35,P 0 -43,C 4 -45,A -4 -45", "wait 5"),
				RivalFires("C", "ElectricRayAction", "C 0 -44,P 0 -52,A 5 -44,B -5 -44", "wait 3"), new object[] { Do(() => Hold(false)), "wait 2", Do(Report) },
				PlayerFires("ElectricRayAction", "P 0 -50,B 0 -44", "wait 12", true), RivalFires("B", "ShieldAction", "B 0 -40,P 0 -47,A 4 -40,C -4 -40", "wait 3"),
				PlayerFires("RocketAction", "P 0 -50,B 0 -35"), PlayerFires("ShieldAction", "P 0 -35,A 0 -50,B 3 -38,C -3 -38", "frames 1"),
				RivalFires("A", "RocketAction", "A 0 -50,P 0 -35,B 3 -38,C -3 -38"),
				new object[] { Do(() => { Put("A 40 -55"); Take("A", "SpeedUpAction"); cars["A"].GetAI().isControlled = true; }), "wait 1.7", Do(Report) } })
				steps.AddRange(part);
			return Play("03-country_road", steps.ToArray());
		}

		[Fact]
		public void WeaponsReachTheirTargets()
		{
			string output = Run(nameof(Weapons));
			// Each entry lists what stage i + 1 must print, split on |; a leading ! means it must
			// not appear, e.g. after B's shield the player's rocket explodes with no "# B hit" or
			// "# B slowed".
			string[] expected = { "# A slowed|RocketExplosion", "# B frozen|IceBallExplosion|# B's grip material: none", "# A slowed|# B slowed|# C slowed|EMP", "# C hit|BombExplosion",
				"# C repaired", "# B hit|MineExplosion", "# P nitro|# P has 2|# P has 1|# P fired", "# P slowed|RocketExplosion", "# P repaired",
				"# P frozen|IceBallExplosion", "# P slowed|# A slowed|# C slowed|EMP", "# P hit|BombExplosion", "# P hit|MineExplosion", "# P hit|ElectricDischarge",
				"# B hit|ElectricDischarge", "ActivateSound: Shield", "RocketExplosion|!# B hit|!# B slowed", "ActivateSound: Shield",
				"RocketExplosion|!# P hit|!# P slowed", "# A nitro|# A has 2|# A has 1" };
			for (int i = 0; i < expected.Length; i++)
			{
				// Piece 0 is everything before stage 1, so stage i + 1 is piece i + 1.
				string lines = output.Split("# stage ")[i + 1];
				foreach (string e in expected[i].Split('|'))
					if (e.StartsWith("!")) Assert.DoesNotContain(e.Substring(1), lines);
					else Assert.True(lines.Contains(e), e + " in\n" + lines);
			}
		}
	}
}
