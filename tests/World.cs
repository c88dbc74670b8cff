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
			for (float t = 0; t < seconds - 1e-4f; t += 0.02f) Engine.Step(0.02f);
		}

		public static CARXCar Car(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Rigidbody>();
			return go.AddComponent<CARXCar>();
		}
	}
}
