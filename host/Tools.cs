// Stand-in for the Unity player: the developer tools that a developer would start in the editor.
using System;
using System.Linq;
using galveLix;
using galveLix.director;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Tools
	{
		/// <summary>
		/// Places one component in the active scene, with what its editor scene gave it, and starts it;
		/// or runs a tool that is a plain class (CalculateActionProbability) or a Task (CalculateLengthTask).
		/// </summary>
		public static void Run(string name)
		{
			if (name == "CalculateLengthTask") { LengthTask(); return; }
			if (name == "CalculateActionProbability")
			{
				// A plain class, as a developer would call it from a race scene, where the weapon box actions are set up.
				try { new CalculateActionProbability().calculate(); }
				catch (Exception e) { Engine.Log(e); }
				return;
			}
			Type type = typeof(galveLix.Level).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) { System.Console.WriteLine("no such tool: " + name); return; }
			// Built asleep, so the tool wakes with its set-up in place, as a scene loads.
			GameObject tool = Build.Closed(new GameObject(name));
			Component component = tool.AddComponent(type);
			if (component is VehicleReporter)
				Vehicles(tool.transform, 0);
			else if (component is TestVehicles test)
			{
				DestructibleVehicle[] bodies = Vehicles(tool.transform, 3);
				test.vehicle = bodies[0]; test.vehicle_2 = bodies[1]; test.vehicle_3 = bodies[2];
			}
			else if (component is ShieldActionSimulator)
			{
				Build.Obj("Body", tool.transform, typeof(MeshRenderer), typeof(HaloMaterial));
				Build.Obj("ActivateSound", tool.transform, typeof(AudioSource));
			}
			else if (component is AdMobRewardedTest)
				Build.Button(tool.transform, "NextButton", component, "nextButtonClick");
			tool.SetActive(true);
			Engine.Frame();
		}

		/// <summary>
		/// Under "Vehicles", race vehicles placed still with their driving scripts off: the race prefab of
		/// the first count vehicles of the table (0: all of them). Returns their bodies.
		/// </summary>
		private static DestructibleVehicle[] Vehicles(Transform tool, int count)
		{
			Transform parent = Build.Obj("Vehicles", tool).transform;
			var cars = DataManager.GetCars();
			if (count == 0) count = cars.Count;
			var bodies = new DestructibleVehicle[count];
			for (int i = 0; i < count; i++)
			{
				string prefab = cars[i % cars.Count].prefabName;
				var car = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab), parent);
				car.name = prefab;
				car.transform.localPosition = new Vector3(i * 4f, 0f, 0f);
				foreach (Behaviour script in car.GetComponents<Behaviour>()) script.enabled = false;
				car.GetComponent<Rigidbody>().isKinematic = true;
				bodies[i] = car.transform.Find("Body").GetComponent<DestructibleVehicle>();
			}
			return bodies;
		}

		/// <summary>
		/// The track length task for the campaign's first cup: each race scene's Level hands itself to the
		/// pending task, which measures the lap and loads the next track, and at the end reports and loads
		/// the Garage. Runs until then (a bounded number of frames), then the task is done.
		/// </summary>
		private static void LengthTask()
		{
			Cup cup = CompaingControl.Instance.GetCupByNum(0, 0);
			GrandPrix.pendingTask = new CalculateLengthTask(cup.name, cup.tracks);
			ShareData.curSeason = cup;
			ShareData.loadedTrack = cup.tracks[0];
			SceneManager.LoadScene(cup.tracks[0].scene_name);
			for (int frame = 0; frame < 50 * cup.tracks.Length && (frame == 0 || Engine.activeSceneName != "Garage"); frame++) Engine.Frame();
			GrandPrix.pendingTask = null;
			Engine.Frame();
		}
	}
}
