/*
 * Runs the driving scene's behaviours through the World helpers: start-up, voice playback, route
 * tips, checkpoints, the charging station, the running UI, the dashboard and screenshots. Each
 * test checks what they leave behind: the voice reported by Voice or written to a captured log,
 * the label text, the power bar value, the car's transform and which objects are active. Most
 * tests begin with Scene(), which puts the player car at (5, 0, 7). Triggers are fired with Enter,
 * and time moves through Engine.Step or Run, so every timing check counts simulated seconds.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static DALLERO.Tests.World;

namespace DALLERO.Tests.Game
{
	public class SceneTests
	{
		[Fact]
		public void TheStartSaysItsVoicesAndQuitsBehindTheLicenceCheck()
		{
			Engine.Reset();
			// Relative paths opened by the start-up components now resolve against the test's
			// output folder.
			Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);
			GameObject go = new GameObject("Main");
			go.AddComponent<GameManager>();
			go.AddComponent<VoiceSpeaker>();
			go.AddComponent<GameWelcome>();
			// The loop caps the run at 600 steps of 0.02 s, 12 simulated seconds, and stops as
			// soon as the engine quits.
			string log = Capture(() => { for (int i = 0; i < 600 && !Engine.quit; i++) Engine.Step(0.02f); });
			Assert.True(Engine.quit);
			Assert.InRange(Time.time, 11f, 11.1f);
			// The start-up sequence plays 0.ogg first, then 8.ogg, then logs the quoted message,
			// and it quits between 11 and 11.1 s. The Main object is still alive afterwards.
			int welcome = log.IndexOf("plays 0.ogg"), notice = log.IndexOf("plays 8.ogg");
			Assert.True(welcome >= 0 && notice > welcome);
			Assert.True(log.IndexOf("亲您未插加密狗！") > notice);
			Assert.True(go);
		}

		[Fact]
		public void VoiceSpeakerLoadsCachesAndStops()
		{
			Scene();
			// The static clip cache is cleared so the first Say has to load the file and store it
			// under the full path given.
			VoiceSpeaker.m_voices.Clear();
			VoiceSpeaker.Instance.Say("setting/2.ogg");
			Assert.Equal("2.ogg", Voice);
			Assert.True(VoiceSpeaker.m_voices.ContainsKey("setting/2.ogg"));
			VoiceSpeaker.Instance.Stop();
			Assert.False(VoiceSpeaker.Instance.audio.isPlaying);
			// The second Say on the same path logs that 2.ogg plays and starts playback again
			// after Stop.
			string log = Capture(() => VoiceSpeaker.Instance.Say("setting/2.ogg"));
			Assert.Contains("plays 2.ogg", log);
			Assert.True(VoiceSpeaker.Instance.audio.isPlaying);

			// A missing file is named in the log, nothing is played, and no cache entry is left
			// for it.
			log = Capture(() => VoiceSpeaker.Instance.Say("setting/missing.ogg"));
			Assert.Contains("missing.ogg", log);
			Assert.DoesNotContain("plays", log);
			Assert.False(VoiceSpeaker.m_voices.ContainsKey("setting/missing.ogg"));
		}

		[Fact]
		public void TipsSayTheRouteAndAWrongTurnResetsTheCar()
		{
			CARXCar car = Scene();
			Assert.Equal(new Vector3(5, 0, 7), car.transform.position);
			TipTrigger tip = new GameObject("tip").AddComponent<TipTrigger>();
			string[] voices = { "2.ogg", "9.ogg", "10.ogg", "3.ogg" };
			string[] words = { "直行", "向右", "充电站", "路线行驶错误" };
			// Flags 0 to 3 map in order to the voice and label words listed above. Flag 3 is the
			// wrong-route tip.
			for (int flag = 0; flag < 4; flag++)
			{
				tip.flag = flag;
				Enter(tip, car);
				Engine.Step(0.02f);
				Assert.Equal(voices[flag], Voice);
				Assert.Contains(words[flag], RunningUIManager.instance.Label.text);
			}
			car.transform.position = new Vector3(50, 0, 50);
			car.rigidbody.velocity = new Vector3(0, 0, 1);
			car.rigidbody.angularVelocity = new Vector3(0, 1, 0);
			// After the flag 3 tip, the car is not yet reset at 2.5 s but has been put back by 3.1
			// s. It returns to (5, 0, 7) with yaw 90 and zero linear and angular velocity.
			Run(2.5f);
			Assert.NotEqual(new Vector3(5, 0, 7), car.transform.position);
			Run(0.6f);
			Assert.Equal(new Vector3(5, 0, 7), car.transform.position);
			Assert.Equal(90f, car.transform.eulerAngles.y, 2);
			Assert.Equal(Vector3.zero, car.rigidbody.velocity);
			Assert.Equal(Vector3.zero, car.rigidbody.angularVelocity);

			// With the car moved to layer 0, entering the tip changes nothing, so tips react to
			// the car's layer.
			car.gameObject.layer = 0;
			tip.flag = 1;
			RunningUIManager.instance.SetTipContent("");
			Enter(tip, car);
			Assert.Equal("", RunningUIManager.instance.Label.text);
		}

		[Fact]
		public void CheckpointsDrainOnceAndTip()
		{
			CARXCar car = Scene();
			UISlider power = RunningUIManager.instance.PowerBar;
			power.value = 0.5f;
			FTrigger drain = new GameObject("check").AddComponent<FTrigger>();
			// Entering the same checkpoint twice drains 0.1 once: 0.5 becomes 0.4, and no tip text
			// is set.
			Enter(drain, car);
			Enter(drain, car);
			Assert.Equal(0.4f, power.value, 4);
			Assert.Equal("", RunningUIManager.instance.Label.text);

			power.value = 0.3f;
			FTrigger low = new GameObject("low").AddComponent<FTrigger>();
			low.isTip = true;
			// A tip checkpoint leaves the power at 0.3, shows the low-power text and plays 6.ogg.
			// Unlike the drain, entering it again plays the voice again.
			Enter(low, car);
			Assert.Equal(0.3f, power.value, 4);
			Assert.Contains("电量不足", RunningUIManager.instance.Label.text);
			Assert.Equal("6.ogg", Voice);
			VoiceSpeaker.Instance.Stop();
			Enter(low, car);
			Assert.True(VoiceSpeaker.Instance.audio.isPlaying);
		}

		/// <summary>
		/// Builds an Animation carrying empty clips under the given names, so the test can check
		/// which named clip is playing.
		/// </summary>
		static Animation Animated(string name, params string[] clips)
		{
			Animation a = new GameObject(name).AddComponent<Animation>();
			foreach (string c in clips) a.AddClip(new AnimationClip(), c);
			return a;
		}

		[Fact]
		public void ChargingStationTakesTheCarChargesAndGivesItBack()
		{
			CARXCar car = Scene();
			UISlider power = RunningUIManager.instance.PowerBar;
			power.value = 0.3f;
			Animation station = Animated("station", "in", "stand", "out"), person = Animated("person", "default", "plus", "idle", "minu");
			station.gameObject.SetActive(false);
			EventTrigger ev = new GameObject("charge").AddComponent<EventTrigger>();
			ev.animationCar = station.transform;
			ev.animationPerson = person.transform;
			// The first step sets the station's "in" clip to speed 0.25 and starts the person's
			// "default" clip.
			Engine.Step(0.02f);
			Assert.Equal(0.25f, station["in"].speed);
			Assert.True(person.IsPlaying("default"));

			// Entering hides the car, shows the station playing "in", points the camera at the
			// station and sets the isaction flag.
			Enter(ev, car);
			Engine.Step(0.02f);
			Assert.True(GameRunning.isaction);
			Assert.False(car.gameObject.activeSelf);
			Assert.True(station.gameObject.activeSelf && station.IsPlaying("in"));
			Assert.Same(station.gameObject, FStaticCamera.Instance.target);
			Run(12.1f);
			Assert.True(station.IsPlaying("stand"));
			Assert.Contains("正在为您的车辆充电", RunningUIManager.instance.Label.text);
			Assert.Equal("4.ogg", Voice);
			// At 36.1 s the bar reads 0.4, and three seconds later 0.5, so it charged 0.1 over
			// those 3 s.
			Run(24);
			Assert.Equal(0.4f, power.value, 4);
			Run(3);
			Assert.Equal(0.5f, power.value, 4);
			// After the bar passes 1, the station plays "out", the person plays "minu" and 5.ogg
			// sounds. The car is shown again and the station hidden, and the camera targets the
			// car and looks at it.
			Run(60);
			Assert.True(power.value >= 1);
			Assert.Equal("5.ogg", Voice);
			Assert.True(station.IsPlaying("out") && person.IsPlaying("minu"));
			Assert.False(GameRunning.isaction);
			Assert.True(car.gameObject.activeSelf);
			Assert.False(station.gameObject.activeSelf);
			Assert.Same(car.gameObject, FStaticCamera.Instance.target);
			Assert.Equal(Quaternion.LookRotation(car.transform.position - FStaticCamera.Instance.transform.position).eulerAngles, FStaticCamera.Instance.transform.eulerAngles);

			// A station with no person animation still gives the car back.
			Animation alone = Animated("alone", "in", "stand", "out");
			EventTrigger bare = new GameObject("bare").AddComponent<EventTrigger>();
			bare.animationCar = alone.transform;
			Engine.Step(0.02f);
			Enter(bare, car);
			Run(80);
			Assert.False(GameRunning.isaction);
			Assert.True(car.gameObject.activeSelf && alone.IsPlaying("out"));

			// An end trigger shows the thanks alert as soon as it is entered. The alert closes
			// between 4.9 s and 5.1 s, and the car goes back to (5, 0, 7) from (100, 0, 100).
			ev.isEnd = true;
			car.transform.position = new Vector3(100, 0, 100);
			Enter(ev, car);
			Assert.True(RunningUIManager.instance.isAlert && RunningUIManager.instance.UIThanks.activeSelf);
			Run(4.9f);
			Assert.True(RunningUIManager.instance.isAlert);
			Run(0.2f);
			Assert.False(RunningUIManager.instance.isAlert || RunningUIManager.instance.UIThanks.activeSelf);
			Assert.Equal(new Vector3(5, 0, 7), car.transform.position);
		}

		[Fact]
		public void RunningUIShowsTipsAlertsAndExits()
		{
			Scene();
			RunningUIManager ui = RunningUIManager.instance;
			ui.SetTipContent("tip");
			Assert.Equal("tip", ui.Label.text);
			ui.AlertThanks();
			Assert.True(ui.isAlert && ui.UIThanks.activeSelf);
			ui.CloseAlert();
			Assert.False(ui.isAlert || ui.UIThanks.activeSelf);
			Assert.False(Engine.quit);
			// The exit button reacts to the OnClick message and sets Engine.quit.
			ui.exitBtn.gameObject.SendMessage("OnClick");
			Assert.True(Engine.quit);
		}

		/// <summary>
		/// Walks a slash-separated path under root, reusing each part that exists and creating the
		/// rest. Shared prefixes such as Inside/ are therefore made once.
		/// </summary>
		static Transform Child(Transform root, string path)
		{
			foreach (string part in path.Split('/'))
			{
				Transform next = root.Find(part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.parent = root;
				}
				root = next;
			}
			return root;
		}

		[Fact]
		public void DashboardFollowsTheCar()
		{
			World.Start();
			CARXCar car = Car("PlayerCar");
			string dash = "Inside/Indicator_Dashboards/";
			Transform steer = Child(car.transform, "Inside/Steer"), near = Child(car.transform, "Outside/Flares/SmallLightFlares"),
				far = Child(car.transform, "Outside/Flares/HeadLightFlares"), speed = Child(car.transform, dash + "Speed_Pointer"),
				rpm = Child(car.transform, dash + "RPM_Pointer"), left = Child(car.transform, dash + "Indicator_ForwardLeft"),
				right = Child(car.transform, dash + "Indicator_ForwardRight"), tLeft = Child(car.transform, "Outside/Flares/TurnLightFlares/T_Left"),
				tRight = Child(car.transform, "Outside/Flares/TurnLightFlares/T_Right"), hand = Child(car.transform, dash + "Indicator_HandBrake"),
				farLamp = Child(car.transform, dash + "Indicator_HeadLight"), belt = Child(car.transform, dash + "Indicator_Seatbelt");
			car.gameObject.AddComponent<ControlCarAttribute>();
			car.SetSteer(0.5f, false);
			car.m_Farlight = true;
			car.m_ForwardLightLeft = true;
			car.m_Seatbelt = true;
			// The first step sets the starter to 1 while the steering wheel is still at 0. The
			// engine runs by the second step.
			Engine.Step(0.02f);
			Assert.Equal(1f, car.starter);
			Assert.Equal(0f, steer.localEulerAngles.z);
			Engine.Step(0.02f);
			Assert.True(car.isEngineWorks);
			car.rigidbody.velocity = car.transform.forward * 10;
			while (Time.time < 0.61f) Engine.Step(0.02f);
			// Worked value: steer 0.5 gives 360 - 0.5 * 180 = 270 degrees, and steer 1 later gives
			// 180. The speed pointer reads 360 minus km/h, and the rev pointer reads rpm times
			// 0.03.
			Assert.Equal(270f, steer.localEulerAngles.z, 2);
			Assert.Equal(360f - car.speedKMH, speed.localEulerAngles.z, 2);
			Assert.Equal(car.rpm * 0.03f, rpm.localEulerAngles.z, 2);
			Assert.True(far.gameObject.activeSelf && farLamp.gameObject.activeSelf && !near.gameObject.activeSelf);
			Assert.True(left.gameObject.activeSelf && tLeft.gameObject.activeSelf && !right.gameObject.activeSelf && !tRight.gameObject.activeSelf);
			Assert.True(belt.gameObject.activeSelf && !hand.gameObject.activeSelf);
			while (Time.time < 0.91f) Engine.Step(0.02f);
			Assert.False(left.gameObject.activeSelf || tLeft.gameObject.activeSelf);
			// Hazard mode lights both indicators and the right flare, and the handbrake lamp
			// follows handbrake 1.
			car.m_DoubleFlush = true;
			car.handbrake = 1;
			car.SetSteer(1, false);
			while (Time.time < 1.21f) Engine.Step(0.02f);
			Assert.True(left.gameObject.activeSelf && right.gameObject.activeSelf && tRight.gameObject.activeSelf && hand.gameObject.activeSelf);
			Assert.Equal(180f, steer.localEulerAngles.z, 2);
		}

		[Fact]
		public void InsertWritesAScreenshotAtTheEndOfTheFrame()
		{
			World.Start();
			// The folder is removed first so the file count starts from zero.
			if (Directory.Exists("screenshot")) Directory.Delete("screenshot", true);
			UnityEngine.Input.SetKey(KeyCode.Insert, true);
			Engine.Step(0.02f);
			string[] shots = Directory.GetFiles("screenshot", "*.png");
			Assert.Single(shots);
			byte[] png = File.ReadAllBytes(shots[0]);
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, new[] { png[0], png[1], png[2], png[3] });
			// The PNG signature is checked, then the width and height from the header are compared
			// as big-endian values. Only their low two bytes are read.
			Assert.Equal(Screen.width, (png[18] << 8) | png[19]);
			Assert.Equal(Screen.height, (png[22] << 8) | png[23]);
			// A second step with Insert still held adds no file, so one press gives one
			// screenshot.
			Engine.Step(0.02f);
			Assert.Single(Directory.GetFiles("screenshot"));
			Directory.Delete("screenshot", true);
		}
	}
}
