/*
 * Helpers shared by the tests. Start resets the engine, sets the working folder to the test
 * binaries, and clears the wheel's inputs through the native FSteerForce exports before adding
 * GameManager. Run advances time in fixed 0.02 s steps, and Capture returns everything an action
 * writes to the console. Scene builds a full running scene on top of Start; Enter fires a trigger
 * by message rather than physics.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DALLERO.Tests
{
	/// <summary>The host's side for the tests: a fresh world with the game's input installed, and the wheel.</summary>
	static class World
	{
		[DllImport("FSteerForce")] public static extern void FSteerStandInSetAxis(int axis, float state);
		[DllImport("FSteerForce")] public static extern void FSteerStandInSetButton(int button, int down);
		[DllImport("FSteerForce")] public static extern void FSteerStandInSetPov(int pov, float value);

		public const float AxisMin = -32767.5f, AxisMax = 32767.5f;

		/// <summary>
		/// Inputs are cleared before GameManager exists, so its first step sees all 128 buttons up,
		/// all 9 axes at 0 and all 4 POVs at -1.
		/// </summary>
		public static GameObject Start()
		{
			Engine.Reset();
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			for (int i = 0; i < 128; i++) FSteerStandInSetButton(i, 0);
			for (int i = 0; i < 9; i++) FSteerStandInSetAxis(i, 0);
			for (int i = 0; i < 4; i++) FSteerStandInSetPov(i, -1);
			GameObject go = new GameObject("GameManager");
			go.AddComponent<GameManager>();
			Engine.Step(0.02f);
			return go;
		}

		public static void Run(float seconds)
		{
			// Whole 0.02 s steps: Run(1) makes 50 and Run(0.1) makes 5. The 1e-4 margin keeps
			// rounding in the float sum from adding one more step.
			for (float t = 0; t < seconds - 1e-4f; t += 0.02f) Engine.Step(0.02f);
		}

		public static string Capture(Action action)
		{
			// Console.Out is restored even if the action throws.
			TextWriter was = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try { action(); }
			finally { Console.SetOut(was); }
			return log.ToString();
		}

		/// <summary>The running scene: input, voice, the UI, the entrance, the player's car and the camera.</summary>
		public static CARXCar Scene()
		{
			GameObject gm = Start();
			gm.AddComponent<VoiceSpeaker>();
			RunningUIManager ui = new GameObject("UI").AddComponent<RunningUIManager>();
			ui.Label = new GameObject("Label").AddComponent<UILabel>();
			ui.PowerBar = new GameObject("Power").AddComponent<UISlider>();
			ui.UIThanks = new GameObject("Thanks");
			ui.UIThanks.SetActive(false);
			ui.exitBtn = new GameObject("Exit").AddComponent<UIButton>();
			// The "Start" object sits under "Entrance" under "scene" at (5,0,7), facing +x.
			GameObject entrance = new GameObject("Start");
			entrance.transform.parent = new GameObject("Entrance").transform;
			entrance.transform.parent.parent = new GameObject("scene").transform;
			entrance.transform.position = new Vector3(5, 0, 7);
			entrance.transform.rotation = Quaternion.Euler(0, 90, 0);
			CARXCar car = Car("PlayerCar");
			// The "Car" layer and a Collider let Enter pass this car to triggers.
			car.gameObject.layer = LayerMask.NameToLayer("Car");
			car.gameObject.AddComponent<Collider>();
			new GameObject("Running").AddComponent<GameRunning>().car = car;
			new GameObject("Camera").AddComponent<FStaticCamera>();
			Engine.Step(0.02f);
			return car;
		}

		public static void Enter(Component trigger, CARXCar car)
		{
			// Calls OnTriggerEnter on the trigger's components directly with the car's Collider,
			// without a physics step.
			trigger.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
		}

		public static string Voice { get { return VoiceSpeaker.Instance.audio.clip.name; } }

		public static CARXCar Car(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Rigidbody>();
			return go.AddComponent<CARXCar>();
		}
	}
}
