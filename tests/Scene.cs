using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, the game's statics as a new start has them and the console caught.
/// </summary>
public abstract class Scene : IDisposable
{
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Scene()
	{
		Host.Reset();
		Console.SetOut(log);
		PlaneController.crashed = PlaneController.takeOff = false;
		PlaneController.cameraMode = 0;
		PlaneController.verticalTilt = PlaneController.horizontalTilt = 0f;
		PlaneController.Calibrate();
		GameManager.controlType = "touch";
		PlayerInfo.Init();
		NGUITools.soundVolume = AudioListener.volume = 1f;
		Checkpoint.current = null;
		AdmobAdListener._advertIsReady = false;
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Log { get { return log.ToString(); } }
	protected static GameManager Game { get { return GameManager.Instance; } }
	protected static IGameState State { get { return Game.stateManager.GetCurrentState(); } }

	protected static GameObject Find(string name) { return Host.Find(name); }

	protected static void Tap(string name) { Host.Tap(Host.Find(name)); }

	/// <summary>Boots as the start does and waits for the main menu.</summary>
	protected static GameManager Boot()
	{
		Scenes.Boot();
		Host.Run(5f);
		return Game;
	}

	protected static void Play(int level)
	{
		Game.LoadLevel(level);
		Host.Run(5f);
	}
}
