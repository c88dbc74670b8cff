/*
 * Drives the traffic code through a stepped engine and checks the spawning center, AI cars,
 * walkers, three-colour lights and graph queries. Each test resets the world and builds a small
 * road graph of points joined by next arrays. It then creates a center with one walker prefab and
 * one car prefab, advances time with Engine.Step or World.Run, and checks the result. The static
 * sim and center fields link the helpers, so Simulator must run before Point or Path, and Center
 * before any spawn. Live agents are counted as children of "FTraffic AI/vehicles" and "FTraffic
 * AI/pedes", and private counters and light fields are read or set through FReflector.
 */
using System.Collections.Generic;
using System.Linq;
using DALLERO.Toollib;
using DALLERO.Traffic;
using DALLERO.Traffic.Road;
using UnityEngine;
using Xunit;

namespace DALLERO.Tests.Game
{
	public class TrafficTests
	{
		/// <summary>
		/// Replaced by each call to Simulator; Point appends to its graphData, so a point made
		/// before Simulator lands in the previous test's simulator.
		/// </summary>
		static FSimulator sim;
		static FTrafficCenter center;

		/// <summary>
		/// Engine.Reset runs first so objects left by an earlier test do not stay in the new world.
		/// </summary>
		static FSimulator Simulator()
		{
			Engine.Reset();
			sim = new GameObject("Simulator").AddComponent<FSimulator>();
			return sim;
		}

		/// <summary>
		/// Entry defaults to true, so a point is offered as a spawn start unless the caller passes
		/// false.
		/// </summary>
		static FRoadPoint Point(float x, float z, bool pede, bool entry = true, float y = 0)
		{
			FRoadPoint p = new GameObject("point").AddComponent<FRoadPoint>();
			p.transform.position = new Vector3(x, y, z);
			p.isPede = pede;
			p.isEntry = entry;
			// The points array is rebuilt with the new point appended, so registration order is
			// creation order.
			sim.graphData.points = sim.graphData.points.Concat(new[] { p }).ToArray();
			return p;
		}

		static FRoadPoint[] Path(bool pede, params Vector3[] at)
		{
			// Only the first point (i == 0) is an entry, so a path can be spawned on only at its
			// start; the last point gets no next.
			FRoadPoint[] path = at.Select((v, i) => Point(v.x, v.z, pede, i == 0, v.y)).ToArray();
			for (int i = 0; i + 1 < path.Length; i++) path[i].next = new[] { path[i + 1] };
			// Aims the start point at the second point, e.g. from the origin toward (0,0,40) it
			// faces +z. A path needs at least two points or path[1] is out of range.
			path[0].transform.rotation = Quaternion.LookRotation(path[1].position - path[0].position);
			return path;
		}

		static GameObject CarPrefab()
		{
			GameObject car = new GameObject("car");
			// Registered under the Traffic/car resource path before the components are added.
			Resources.Add("Traffic/car", car);
			car.AddComponent<Rigidbody>();
			car.AddComponent<CARXCar>();
			TrafficAICar ai = car.AddComponent<TrafficAICar>();
			GameObject left = new GameObject("L"), right = new GameObject("R");
			left.transform.parent = car.transform;
			right.transform.parent = car.transform;
			left.AddComponent<Renderer>();
			right.AddComponent<Renderer>();
			// The child renderers L and R are the left and right lamps; tests read their
			// Renderer.enabled to see blinking.
			ai.m_leftLight = new[] { left.transform };
			ai.m_rightLight = new[] { right.transform };
			return car;
		}

		static GameObject PedePrefab()
		{
			GameObject pede = new GameObject("pede");
			Resources.Add("Traffic/pede", pede);
			pede.AddComponent<FTrafficPede>();
			pede.AddComponent<Animator>();
			return pede;
		}

		static FTrafficCenter Center(int pedes, int vehicles, float maxRadius)
		{
			GameObject go = new GameObject("Center");
			// Kept inactive while the fields are filled, so the center's startup on
			// SetActive(true) sees the counts, radius and prefabs, not defaults.
			go.SetActive(false);
			center = go.AddComponent<FTrafficCenter>();
			center.maxPedeCount = pedes;
			center.maxVehicleCount = vehicles;
			center.maxRadius = maxRadius;
			center.pedePrefabs = new[] { PedePrefab() };
			center.vehiclePrefabs = new[] { CarPrefab() };
			go.SetActive(true);
			return center;
		}

		/// <summary>
		/// Counts direct children only; if the group object has not been created yet, Find returns
		/// null and the loop throws.
		/// </summary>
		static int Count(string kind)
		{
			int n = 0;
			foreach (Transform t in GameObject.Find("FTraffic AI/" + kind).transform) n++;
			return n;
		}

		/// <summary>
		/// Each agent gets a Rigidbody before the component of type T is added.
		/// </summary>
		static T Agent<T>(string name, Vector3 at) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.position = at;
			go.AddComponent<Rigidbody>();
			return go.AddComponent<T>();
		}

		[Fact]
		public void CenterFillsTopsUpAndClearsAroundItself()
		{
			Simulator();
			// Eight lanes 12 apart, x = -42 to 42 (i = 7 gives -42 + 84). Car entries sit at z = 0
			// and walker entries at z = 5, and every lane ends at a non-entry point at z = 300.
			for (int i = 0; i < 8; i++)
			{
				Point(-42 + 12 * i, 0, false).next = new[] { Point(-42 + 12 * i, 300, false, false) };
				Point(-42 + 12 * i, 5, true).next = new[] { Point(-42 + 12 * i, 300, true, false) };
			}
			// The player stands on lane 0's walker entry; the loop after the counts requires every
			// walker to be at least 10 from this spot.
			Agent<FTrafficPlayerPede>("player", new Vector3(-42, 0, 5));
			Center(3, 5, 80);
			World.Run(0.2f);
			// After 0.2 s only one or two of the five cars exist, so spawning is spread over time.
			Assert.InRange(Count("vehicles"), 1, 2);
			Assert.InRange(Count("pedes"), 0, 2);
			foreach (Transform t in GameObject.Find("FTraffic AI/pedes").transform)
				Assert.True(Vector3.Distance(t.position, new Vector3(-42, 0, 5)) >= 10);

			// Four more car entries about 70 from the origin, e.g. (60,36) gives the square root
			// of 4896, near 69.97, each leading to twice its own coordinates.
			foreach (Vector3 v in new[] { new Vector3(0, 0, 70), new Vector3(0, 0, -70), new Vector3(60, 0, 36), new Vector3(-60, 0, -36) })
				Point(v.x, v.z, false).next = new[] { Point(v.x * 2, v.z * 2, false, false) };
			int before = Count("vehicles");
			Engine.Step(0.02f);
			// One step adds at most one car.
			Assert.InRange(Count("vehicles"), before, before + 1);
			World.Run(2);
			Assert.Equal(5, Count("vehicles"));

			// Moving the center 1000 away puts every agent outside the 80 radius; each step then
			// removes one car and at most one walker.
			center.transform.position = new Vector3(0, 0, 1000);
			int pedes = Count("pedes");
			Engine.Step(0.02f);
			Assert.Equal(4, Count("vehicles"));
			Assert.Equal(System.Math.Max(0, pedes - 1), Count("pedes"));
			World.Run(0.1f);
			Assert.Equal(0, Count("vehicles"));
			// With every car gone, the private SpawnVehicleCount is back at the full five slots.
			Assert.Equal(5, new FReflector(0).GetPrivateMemberValue(center, "SpawnVehicleCount"));
			center.transform.position = Vector3.zero;
			World.Run(0.1f);
			Assert.True(Count("vehicles") > 0);
		}

		[Fact]
		public void AICarFollowsItsLaneSignalsBrakesAndEnds()
		{
			Simulator();
			// The lane runs north and then turns toward +x at (0,40), a right turn in Unity's
			// axes, so only the right lamp may blink.
			FRoadPoint[] lane = Path(false, Vector3.zero, new Vector3(0, 0, 40), new Vector3(40, 0, 40), new Vector3(80, 0, 40));
			Center(0, 1, 500);
			center.pedePrefabs = new GameObject[0];
			// The player car stands on the lane at z = 25, so the AI car must stop short of it.
			TrafficPlayerCar player = Agent<TrafficPlayerCar>("player", new Vector3(0, 0, 25));
			GameObject car = center.SpawnVehicle(lane[0], center.vehiclePrefabs[0]);
			// Slot count taken just after the spawn; once the car finishes its lane the count must
			// be one higher.
			object slots = new FReflector(0).GetPrivateMemberValue(center, "SpawnVehicleCount");
			Renderer left = car.transform.Find("L").GetComponent<Renderer>(), right = car.transform.Find("R").GetComponent<Renderer>();
			bool blinked = false;
			// 200 steps of 0.02 s are four seconds, enough to reach the blocker and stop between z
			// = 5 and 23 at full brake.
			for (int i = 0; i < 200; i++)
			{
				Engine.Step(0.02f);
				blinked |= right.enabled;
				Assert.False(left.enabled);
			}
			Assert.True(blinked);
			Assert.Equal(1f, car.GetComponent<CARXCar>().brake);
			Assert.InRange(car.transform.position.z, 5, 23);
			Assert.Equal(0f, car.GetComponent<CARXCar>().speedKMH, 1);

			Object.Destroy(player.gameObject);
			// A broken car in the same spot still holds the brake; once it is destroyed the car
			// moves past z = 25.
			Agent<TrafficBrokenCar>("broken", new Vector3(0, 0, 25));
			World.Run(1);
			Assert.Equal(1f, car.GetComponent<CARXCar>().brake);
			Object.Destroy(GameObject.Find("broken"));
			World.Run(3);
			Assert.True(car.transform.position.z > 25);
			while (car.transform.position.z < 39) Engine.Step(0.02f);
			// Swung wide after the corner, onto a lane that runs straight on.
			Engine.Step(0.02f);
			// Placed 8 beyond the lane and aimed at (40,0,40), so the rest of the route runs
			// straight along +x and neither lamp may light until x reaches 34.
			car.transform.position = new Vector3(25, 0, 48);
			car.transform.rotation = Quaternion.LookRotation(lane[2].position - car.transform.position);
			while (car.transform.position.x < 34)
			{
				Engine.Step(0.02f);
				Assert.False(left.enabled || right.enabled);
			}
			// Up to 1500 steps (30 s) for the car to reach the lane's end; a destroyed object then
			// tests false.
			for (int i = 0; i < 1500 && car; i++) Engine.Step(0.02f);
			Assert.False(car);
			Assert.Equal((int)slots + 1, new FReflector(0).GetPrivateMemberValue(center, "SpawnVehicleCount"));

			// At forks the lamp shows the branch each car then takes.
			GameObject[] cars = new GameObject[4];
			// Per car, index 0 records whether the left lamp ever lit and index 1 the right.
			bool[,] lit = new bool[4, 2];
			for (int k = 0; k < 4; k++)
			{
				// Four forks 100 apart in x: each runs from z = -300 to -260, then splits to x -
				// 30 and x + 30 at z = -230.
				FRoadPoint[] fork = Path(false, new Vector3(100 * k, 0, -300), new Vector3(100 * k, 0, -260));
				fork[1].next = new[] { Point(100 * k - 30, -230, false, false), Point(100 * k + 30, -230, false, false) };
				fork[0].isEntry = false;
				cars[k] = center.SpawnVehicle(fork[0], center.vehiclePrefabs[0]);
			}
			// Lamps are sampled until car 0 is within 2 of the fork at z = -260.
			while (cars[0].transform.position.z < -262)
			{
				Engine.Step(0.02f);
				for (int k = 0; k < 4; k++)
				{
					lit[k, 0] |= cars[k].transform.Find("L").GetComponent<Renderer>().enabled;
					lit[k, 1] |= cars[k].transform.Find("R").GetComponent<Renderer>().enabled;
				}
			}
			World.Run(3);
			for (int k = 0; k < 4; k++)
			{
				// Ending at lower x means the car took the x - 30 branch, which lies to the left
				// when heading +z; exactly that side's lamp must have lit.
				bool wentLeft = cars[k].transform.position.x < 100 * k;
				Assert.True(lit[k, 0] == wentLeft && lit[k, 1] == !wentLeft);
			}
		}

		[Fact]
		public void WalkerFacesLevelClimbsAndEndsWhilePlayersStay()
		{
			Simulator();
			// Walker path: 3 north, then 3 toward +x while rising 0.5.
			FRoadPoint[] path = Path(true, Vector3.zero, new Vector3(0, 0, 3), new Vector3(3, 0.5f, 3));
			Center(1, 0, 500);
			center.vehiclePrefabs = new GameObject[0];
			// The player walker and the player car stand on the path's second point; the test's
			// end checks neither has moved.
			FTrafficPlayerPede player = Agent<FTrafficPlayerPede>("player", new Vector3(0, 0, 3));
			TrafficPlayerCar car = Agent<TrafficPlayerCar>("car", new Vector3(0, 0, 3));
			GameObject pede = center.SpawnPede(path[0], center.pedePrefabs[0]);
			World.Run(1);
			// After one second the walker runs at animation speed 1 and is between z = 0.5 and
			// 1.5, still facing level.
			Assert.Equal(1f, pede.GetComponent<Animator>().GetFloat("speed"));
			Assert.InRange(pede.transform.position.z, 0.5f, 1.5f);
			Assert.Equal(0f, pede.transform.forward.y, 3);
			World.Run(3);
			Assert.True(pede.transform.position.x > 0.5f);
			Assert.Equal(0f, pede.transform.forward.y, 3);
			// Holds the height seen on the last step before the walker is destroyed, which must
			// lie between 0.4 and 0.5, near the top of the climb.
			float y = 0;
			for (int i = 0; i < 200 && pede; i++)
			{
				y = pede.transform.position.y;
				Engine.Step(0.02f);
			}
			Assert.InRange(y, 0.4f, 0.5f);
			Assert.False(pede);
			Assert.True(player && car);
			Assert.Equal(new Vector3(0, 0, 3), player.transform.position);
			Assert.Equal(new Vector3(0, 0, 3), car.transform.position);
		}

		static Texture2D[] Frames(int n) { return Enumerable.Range(0, n).Select(i => new Texture2D(1, 1)).ToArray(); }

		/// <summary>
		/// Four lamps: 0 and 3 are green, 1 yellow, 2 red. The stages run green 3 s, yellow 1 s and
		/// red 2 s, a six second cycle. Each colour's texture and the GreenTextures frame array are
		/// set through private fields.
		/// </summary>
		static FTrafficThreeColorLight Light(bool digital, out GameObject[] lamps, out Texture2D[] textures)
		{
			GameObject go = new GameObject("light");
			// Inactive while configured, so the light starts with these lamps, stages and
			// textures.
			go.SetActive(false);
			FTrafficThreeColorLight light = go.AddComponent<FTrafficThreeColorLight>();
			lamps = Enumerable.Range(0, 4).Select(i => new GameObject("lamp")).ToArray();
			foreach (GameObject l in lamps) l.AddComponent<Renderer>();
			light.m_greenLamps = new[] { lamps[0], lamps[3] };
			light.m_yellowLamps = new[] { lamps[1] };
			light.m_redLamps = new[] { lamps[2] };
			light.m_stages = new[] {
				new FTrafficStage { state = TrafficState.Green, seconds = 3 },
				new FTrafficStage { state = TrafficState.Yellow, seconds = 1 },
				new FTrafficStage { state = TrafficState.Red, seconds = 2 } };
			textures = Frames(3);
			FReflector r = new FReflector(0);
			r.SetPrivateMemberValue(light, "isDigital", digital);
			r.SetPrivateMemberValue(light, "greenTexture", textures[0]);
			r.SetPrivateMemberValue(light, "yellowTexture", textures[1]);
			r.SetPrivateMemberValue(light, "redTexture", textures[2]);
			r.SetPrivateMemberValue(light, "GreenTextures", textures);
			go.SetActive(true);
			return light;
		}

		[Fact]
		public void ThreeColorLightRunsItsStagesAndTextures()
		{
			Engine.Reset();
			GameObject[] lamps;
			Texture2D[] tex;
			FTrafficThreeColorLight light = Light(false, out lamps, out tex);
			// Each lamp ends with its own material, so setting one lamp's texture leaves the
			// others unchanged.
			Assert.Equal(4, lamps.Select(l => l.renderer.sharedMaterial).Distinct().Count());
			Engine.Step(0.02f);
			Assert.Equal(TrafficState.Green, light.activeStage.state);
			// currentTime counts down within a stage: 3 on the first step, 2 after one more
			// second, and yellow begins once the 3 s have passed.
			Assert.Equal(3, light.activeStage.currentTime);
			Assert.True(lamps[0].activeSelf && lamps[3].activeSelf && !lamps[1].activeSelf && !lamps[2].activeSelf);
			Assert.Same(tex[0], lamps[3].renderer.sharedMaterial.mainTexture);
			World.Run(1);
			Assert.Equal(2, light.activeStage.currentTime);
			World.Run(2);
			Assert.Equal(TrafficState.Yellow, light.activeStage.state);
			Assert.True(lamps[1].activeSelf && !lamps[0].activeSelf);
			Assert.Same(tex[1], lamps[1].renderer.sharedMaterial.mainTexture);
			World.Run(1);
			Assert.Equal(TrafficState.Red, light.activeStage.state);
			Assert.Same(tex[2], lamps[2].renderer.sharedMaterial.mainTexture);
			World.Run(2);
			// Red's 2 s end the six second cycle, returning to green.
			Assert.Equal(TrafficState.Green, light.activeStage.state);

			Engine.Reset();
			// In digital mode green lamp 0 shows the third frame first and the second frame one
			// second later.
			light = Light(true, out lamps, out tex);
			Engine.Step(0.02f);
			Assert.Same(tex[2], lamps[0].renderer.sharedMaterial.mainTexture);
			World.Run(1);
			Assert.Same(tex[1], lamps[0].renderer.sharedMaterial.mainTexture);
		}

		[Fact]
		public void QueriesEntriesAndSignalsFollowTheRules()
		{
			Simulator();
			// Car entries at (10,0) and (70,0); walker entries at (0,65) and (90,0); the walker
			// point at (20,0) is not an entry.
			Point(10, 0, false);
			Point(70, 0, false);
			Point(0, 65, true);
			Point(20, 0, true, false);
			Point(90, 0, true);
			// Within radius 80 there are both car entries. The ring from 60 to 80 holds only
			// (70,0). Of the walker entries only (0,65) is inside 80, and none falls in the 70 to
			// 80 ring.
			Assert.Equal(2, sim.graphData.GetVehicleEntryInRadius(Vector3.zero, 80).Length);
			Assert.Equal(new Vector3(70, 0, 0), sim.graphData.GetVehicleEntryOnRadius(Vector3.zero, 60, 80).Single().position);
			Assert.Single(sim.graphData.GetPedeEntryInRadius(Vector3.zero, 80));
			Assert.Empty(sim.graphData.GetPedeEntryOnRadius(Vector3.zero, 70, 80));

			Assert.True(sim.CanGameEntry(new Vector3(10, 0, 0), 5));
			// A player car 2 away blocks an entry check of radius 5 but not one of radius 2, and
			// stops blocking once disabled.
			TrafficPlayerCar player = Agent<TrafficPlayerCar>("player", new Vector3(12, 0, 0));
			Assert.False(sim.CanGameEntry(new Vector3(10, 0, 0), 5));
			Assert.True(sim.CanGameEntry(new Vector3(10, 0, 0), 2));
			player.enabled = false;
			Assert.True(sim.CanGameEntry(new Vector3(10, 0, 0), 5));

			Simulator();
			// This lane turns from +z toward -x, a left turn, so only the left lamp may blink.
			FRoadPoint[] lane = Path(false, Vector3.zero, new Vector3(0, 0, 30), new Vector3(-30, 0, 60));
			Center(0, 1, 500);
			GameObject car = center.SpawnVehicle(lane[0], center.vehiclePrefabs[0]);
			bool blinked = false;
			for (int i = 0; i < 100; i++)
			{
				Engine.Step(0.02f);
				blinked |= car.transform.Find("L").renderer.enabled;
				Assert.False(car.transform.Find("R").renderer.enabled);
			}
			Assert.True(blinked);
		}
	}
}
