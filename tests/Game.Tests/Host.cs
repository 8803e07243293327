using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a freshly loaded scene of the example, a fresh save folder and empty PlayerPrefs.</summary>
static class Host {
	public static void Load(string scene, Action beforeLoad = null) {
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		string folder = Path.Combine(Path.GetTempPath(), "racing-game-tests");
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		Program.Start(folder);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayerPrefs.DeleteAll();
		beforeLoad?.Invoke();
		SceneManager.LoadScene(scene);
		Engine.Flush();
		Frames(1);
	}

	/// <summary>A run of the game scene in button control, past its countdown, tutorials of speed left out.</summary>
	public static CarController Drive(GameType type = GameType.ENDLESS, LaneType lane = LaneType.FOURLANES, string level = "snow") {
		ApplicationController.gameType = type;
		ApplicationController.laneType = lane;
		ApplicationController.selectedLevel = level;
		Load("game", () => {
			DataController.instance.controlMode = ControlMode.BUTTONS;
			DataController.instance.shouldDisplayTutorialForHighSpeed = false;
			DataController.instance.shouldDisplayTutorialForSlowMotion = false;
		});
		GameController.resetProperties();
		CarController.canGas = false;
		InputController.steeringAngle = 0;
		InputController.instance.steerLeftPressed(false);
		InputController.instance.steerRightPressed(false);
		InputController.instance.steerPressed(false);
		Frames(200);
		return CarController.instance;
	}

	/// <summary>A message the engine sends itself, such as a physics trigger or a render callback.</summary>
	public static void Send(Component target, string message, params object[] args) =>
		target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

	public static void Frames(int count) {
		for (int i = 0; i < count; i++)
			Engine.Step();
	}

	public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	public static void Click(string path) {
		foreach (var handler in GameObject.Find(path).GetComponents<IPointerClickHandler>())
			handler.OnPointerClick(new PointerEventData());
		Engine.Flush();
	}

	/// <summary>What the game printed while it ran the action.</summary>
	public static string Output(Action action) {
		var before = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(before);
		}
		return output.ToString();
	}

	/// <summary>An AI car of the traffic's prefab, placed against the player's car.</summary>
	public static AIController PlaceAI(float dx, float dz, float speed, bool sameDirection = true) {
		var car = CarController.instance.transform.position;
		var ai = UnityEngine.Object.Instantiate(TrafficController.instance.aiPrefabs[0]);
		ai.transform.position = new Vector3(car.x + dx, 0, car.z + dz);
		ai.speed = speed;
		ai.isSameDirection = sameDirection;
		return ai;
	}
}
