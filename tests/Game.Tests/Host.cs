using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a freshly loaded scene of the example and empty PlayerPrefs.</summary>
static class Host {
	public static void Load(string scene) {
		Scenes.Register();
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "racing-game-tests");
		PlayerPrefs.DeleteAll();
		SceneManager.LoadScene(scene);
		Engine.Flush();
		Frames(1);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++)
			Engine.Step();
	}
}
