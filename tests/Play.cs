using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and plays frames of them, as the player would.</summary>
public abstract class Play
{
	protected Play()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		Player.keys.Clear();
		Time.timeScale = 1;
	}

	protected static float Speed => PlayerPrefs.GetFloat("speed");
	protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	protected static Transform Named(string name) => GameObject.Find(name).transform;
	protected static bool Shown(Transform t) => t.gameObject.activeSelf;
	protected static void Seconds(float seconds) => Scenes.Step((int)Math.Round(seconds / 0.02f));

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Scenes.Step(2);
	}

	/// <summary>The scene asked for loads after the given seconds, not before.</summary>
	protected static void LoadsAfter(float seconds, string scene)
	{
		string before = Application.loadedLevelName;
		Seconds(seconds - 0.1f);
		Assert.Equal(before, Application.loadedLevelName);
		Seconds(0.2f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	protected static UIManager Level(int current = 1)
	{
		PlayerPrefs.SetInt("CurentLevels", current);
		Load("Level1");
		return Find<UIManager>();
	}

	protected static void Until(Func<bool> done, int frames = 1000)
	{
		for (int i = 0; i < frames && !done(); i++) Scenes.Step();
		Assert.True(done());
	}

	protected static string Output(Action action)
	{
		var before = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(before); }
		return output.ToString();
	}

	/// <summary>The hurdles stay out of the physics, so that driving a long way does not crash.</summary>
	protected static void NoHurdles() => Named("Hurdles").gameObject.SetActive(false);

	/// <summary>Puts the train, from Trainer (1) on, at z along the left lane, each car at its waypoint.</summary>
	protected static void Place(float z)
	{
		for (int i = 1; i <= 6; i++, z -= 8)
		{
			var car = Named($"Trainer ({i})");
			car.position = new Vector3(-2, 0, z);
			car.GetComponent<PathFollower>().wps = Math.Max(0, (int)z) % Scenes.PathLength;
		}
	}
}
