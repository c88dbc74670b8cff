// The host's part for the first scene: one object holding GameManager, VoiceSpeaker and
// GameWelcome, stepped frame by frame until the game quits.
using System;
using System.IO;
using System.Text;
using UnityEngine;

static class Program
{
	static int Main()
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

		GameObject go = new GameObject("Main");
		go.AddComponent<GameManager>();
		go.AddComponent<VoiceSpeaker>();
		go.AddComponent<GameWelcome>();
		Console.WriteLine("Input installed from data/config.ini: control " + SceneManager.Instance.m_config.save_input_control);

		while (!Engine.quit)
			Engine.Step(0.02f);
		Console.WriteLine("Quit after " + Time.time.ToString("F2") + " s");
		return 0;
	}
}
