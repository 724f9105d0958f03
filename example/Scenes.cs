// The host's part, as the Unity player and the scenes would do it: the build's scenes, each making
// the objects, names, tags, children and field values that the scripts look up (art, sound clips
// and animations are blank placeholders), and the physics, which sends the trigger and collision
// messages when a body's box meets another box.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
	/// <summary>Waypoints per path, one unit apart along z; the lanes lie at x -2 (left) and 2 (right).</summary>
	public const int PathLength = 3000;
	public static readonly float[] Stations = { 2200, 2700 };
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	public static void Register()
	{
		if (Player.scenes.Count > 0) return;
		Add("Splash", () => Make("Splash").AddComponent<SplashManager>());
		Add("Menu", Menu);
		Add("Level Selection", LevelSelect);
		for (int i = 1; i <= 20; i++) Add("Level" + i, Level);
	}

	static void Add(string name, Action build) => Player.scenes.Add((name, () => { touching.Clear(); build(); }));

	/// <summary>Runs frames of the stand-in, each followed by the physics.</summary>
	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			Player.Frame();
			Physics();
		}
	}

	static void Physics()
	{
		var boxes = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToList();
		var now = new HashSet<(Collider, Collider)>();
		foreach (var body in Object.FindObjectsOfType<Rigidbody>())
		{
			if (body.useGravity) body.transform.position = body.transform.position - new Vector3(0, 9.81f * Time.deltaTime, 0);
			var a = body.GetComponent<BoxCollider>();
			if (!boxes.Contains(a)) continue;
			foreach (var b in boxes)
				if (b.GetComponent<Rigidbody>() == null && Meet(a, b)) now.Add((a, b));
		}
		foreach (var (a, b) in now.Except(touching)) Message(a, b, "Enter");
		foreach (var (a, b) in touching.Except(now).Where(p => boxes.Contains(p.Item1) && boxes.Contains(p.Item2)))
			Message(a, b, "Exit");
		touching = now;
	}

	static bool Meet(BoxCollider a, BoxCollider b)
	{
		Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
		return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
	}

	static void Message(Collider a, Collider b, string phase)
	{
		if (a.isTrigger || b.isTrigger)
		{
			a.gameObject.SendMessage("OnTrigger" + phase, b);
			b.gameObject.SendMessage("OnTrigger" + phase, a);
		}
		else if (phase == "Enter")
		{
			a.gameObject.SendMessage("OnCollisionEnter", new Collision(b));
			b.gameObject.SendMessage("OnCollisionEnter", new Collision(a));
		}
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, 0, z);
		return g;
	}

	static GameObject Off(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, Transform parent = null) => Make(name, parent).AddComponent<Text>();

	static void Box(GameObject g, float x, float y, float z, bool trigger)
	{
		var box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
	}

	static void Body(GameObject g) => g.AddComponent<Rigidbody>().useGravity = false;

	static void Sound()
	{
		var sound = Make("sound");
		Make("Sound On Icon", sound.transform);
		Make("Muted Icon", sound.transform);
	}

	static void Menu()
	{
		Sound();
		Make("Menu").AddComponent<MenuUIManager>()._Loading = Off(Make("Loading"));
	}

	static void LevelSelect()
	{
		var selection = Make("Level Selection").AddComponent<LevelSelection>();
		selection.loading = Off(Make("Loading")).transform;
		selection.levels = Make("Levels").transform;
		for (int i = 1; i <= 20; i++) Make("Level" + i, selection.levels).AddComponent<Button>().interactable = false;
	}

	static Vector3[] Lane(float x, int path) =>
		Enumerable.Range(path * PathLength, PathLength).Select(z => new Vector3(x, 0, z)).ToArray();

	static void Level()
	{
		Sound();
		Make("Sound").AddComponent<SoundManager>();
		var info = Make("Paths Info", tag: "Paths Info");
		for (int p = 0; p < 2; p++)
		{
			var path = Make("Path " + p, info.transform).AddComponent<FollowVertMid>();
			path._WpointsLeft = Lane(-2, p);
			path._WpointsRight = Lane(2, p);
		}

		var coins = Make("coins");
		for (int i = 0; i < 30; i++) Box(Off(Make("Coin", coins.transform, tag: "Coin")), 1, 1, 1, true);
		var hurdles = Make("Hurdles");
		for (int i = 0; i < 2; i++)
		{
			var hurdle = Off(Make("Hurdle", hurdles.transform, tag: "Boggy"));
			Box(hurdle, 3, 3, 1, false);
			Make("Story", hurdle.transform);
			Make("Click Area", Make("Safe", hurdle.transform).transform).AddComponent<OnClick>();
			Make("Headlight", hurdle.transform);
		}

		var train = Make("Train");
		for (int i = 1; i <= 6; i++)
		{
			var car = Make($"Trainer ({i})", train.transform, -2, -8 * (i - 1), i == 1 ? "Train" : "Untagged");
			Body(car);
			Box(car, 2, 3, 6, false);
			car.AddComponent<PathFollower>().coins = coins.transform;
			Make("Body", car.transform);
			Off(Make("Wreck", car.transform));
		}
		var cameraTarget = Make("Camera Target", train.transform, -2, 10);
		cameraTarget.AddComponent<Animation>();

		var rig = Make("Camera Rig", null, 0, -20);
		rig.AddComponent<AutoCam>().Target = cameraTarget.transform;
		rig.AddComponent<LookTar>().enabled = false;
		var camera = Make("Main Camera", Make("Pivot", rig.transform).transform, tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<Grayscale>().enabled = false;
		Make("Focus", camera.transform);

		var ui = Make("Canvas").AddComponent<UIManager>();
		ui._GO = Off(Make("Game Over", ui.transform));
		foreach (var panel in new[] { "Level Complete", "Level Failed" })
		{
			var p = Off(Make(panel, ui._GO.transform));
			Label("Time", p.transform);
			Label("Score", p.transform);
		}
		ui._Paused = Off(Make("Paused", ui.transform));
		ui._Loading = Off(Make("Loading", ui.transform));
		ui._TSI = Make("Steering Controls", ui.transform);
		ui._score = Label("Score", ui.transform);
		ui._best = Label("Best", ui.transform);
		ui._coins = Label("Coins", ui.transform);
		ui._hurdles = Label("Hurdles", ui.transform);

		var labels = Make("Station Labels");
		labels.AddComponent<LookCam>();
		foreach (float z in Stations)
		{
			var station = Make("Station", null, 0, z, "station");
			Box(station, 12, 10, 80, true);
			station.AddComponent<PeopleControl>();
			for (int i = 0; i < 3; i++)
			{
				var spot = Make("Platform Spot", station.transform, 9, 10 * i - 10);
				spot.transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
				var man = Make("Passenger", spot.transform, tag: "Man");
				man.AddComponent<Animation>();
				Body(man);
				Box(man, 1, 2, 1, true);
			}
			var label = Make("Station Label", labels.transform, 8, z);
			Make("Name", label.transform);
			Make("Board", label.transform);
		}

		var scenery = Make("Scenery Trigger", null, 0, 54.651f);
		Box(scenery, 20, 10, 2, true);
		var generator = scenery.AddComponent<pathgenerator>();
		foreach (var theme in new[] { "desert", "snow", "hill", "sea" })
			for (int i = 0; i < 3; i++)
			{
				string slot = theme + "_" + new string('1', i + 1);
				typeof(pathgenerator).GetField(slot).SetValue(generator, Make(slot, null, 0, 54.651f * i));
			}

		var help = Make("Help Ticker");
		help.AddComponent<Animation>();
		Label("Help Text", help.transform).text = "Brake to a stop at each station until every passenger is on board.";
		help.AddComponent<Ticker>();
		var brief = Make("Mission Brief");
		brief.AddComponent<AudioSource>();
		var typewriter = brief.AddComponent<TickerText>();
		typewriter.breff = brief.AddComponent<TextMesh>();
		typewriter.targetsArray = new[] { Make("Red Express") };
		Make("Timer").AddComponent<Timer>().timetext = Label("Time");
	}
}
