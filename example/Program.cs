// The start: loads "Splash" and plays one session under the engine stand-in, doing what the player
// would (clicks, keys, steering, braking), and prints a line a step with what the scripts did.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityStandardAssets.Cameras;

public static class Program
{
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static Transform Named(string name) => GameObject.Find(name).transform;
	static float Speed => PlayerPrefs.GetFloat("speed");
	static string Icon => Named("sound").GetChild(0).gameObject.activeSelf ? "child 0 (sound on)" : "child 1 (muted)";
	static void Say(string line) => Console.WriteLine($"[{Application.loadedLevelName} {Time.timeSinceLevelLoad:F2}s] {line}");

	static void Until(Func<bool> done, Action each = null)
	{
		for (int i = 0; i < 5000 && !done(); i++)
		{
			each?.Invoke();
			Scenes.Step();
		}
		if (!done()) Say("(this did not happen)");
	}

	/// <summary>Waits for the scene that replaces the one holding this object.</summary>
	static void NextScene(Component old)
	{
		float asked = Time.time;
		Until(() => !Object.FindObjectsOfType<Component>().Contains(old));
		Scenes.Step();
		Say($"scene loaded, {Time.time - asked:F2} s after it was asked for");
	}

	/// <summary>The player steers to the lane of the coins ahead, and clicks the hurdles ahead or steers into them.</summary>
	static void Drive(bool clearHurdles)
	{
		var ui = Find<UIManager>();
		var head = Named("Trainer (1)");
		Transform coin = Named("coins").Cast<Transform>().FirstOrDefault(c => c.gameObject.activeSelf && c.position.z > head.position.z);
		Transform hurdle = Named("Hurdles").Cast<Transform>().FirstOrDefault(h => h.gameObject.activeSelf
			&& h.GetComponent<Collider>().enabled && h.position.z > head.position.z && h.position.z < head.position.z + 60);
		Transform aim = clearHurdles ? coin : hurdle;
		if (aim != null && aim.position.x > 0) ui.Switch_Lane_To_Right();
		else if (aim != null) ui.Switch_Lane_To_Left();
		if (hurdle != null && clearHurdles)
		{
			hurdle.GetChild(1).GetChild(0).GetComponent<OnClick>()._ifClicked();
			Say($"clicked the hurdle at {hurdle.position}: collider {hurdle.GetComponent<Collider>().enabled}, headlight {hurdle.GetChild(2).gameObject.activeSelf}, hurdles {PlayerPrefs.GetInt("hurdles")}");
		}
	}

	static void Sound(Action on, Action off)
	{
		on();
		Say($"SoundOn: Vol {PlayerPrefs.GetInt("Vol")}, volume {AudioListener.volume}, icon {Icon}");
		off();
		Say($"SoundOff: Vol {PlayerPrefs.GetInt("Vol")}, volume {AudioListener.volume}, icon {Icon}");
	}

	public static void Main()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("Splash");
		Scenes.Step(2);
		Say($"splash: Screen.sleepTimeout {Screen.sleepTimeout} (NeverSleep is {SleepTimeout.NeverSleep})");
		var splash = Find<SplashManager>();
		splash.Load_Menu();
		NextScene(splash);

		var menu = Find<MenuUIManager>();
		Say($"menu: icon {Icon}, volume {AudioListener.volume}");
		Sound(menu.SoundOn, menu.SoundOff);
		menu.MoreGames();
		menu.Play();
		Say($"Play: loading panel {menu._Loading.activeSelf}");
		NextScene(menu);

		var selection = Find<LevelSelection>();
		Say($"level buttons interactable: {selection.levels.Cast<Transform>().Count(b => b.GetComponent<UnityEngine.UI.Button>().interactable)} of 20");
		Player.keys.Add(KeyCode.Escape);
		Scenes.Step();
		Player.keys.Remove(KeyCode.Escape);
		Say($"Escape held: loading panel {selection.loading.gameObject.activeSelf}");
		NextScene(selection);
		menu = Find<MenuUIManager>();
		menu.Play();
		NextScene(menu);
		selection = Find<LevelSelection>();
		selection.LevelClick("Level1");
		Say($"LevelClick(\"Level1\"): CurentLevels {PlayerPrefs.GetInt("CurentLevels")}, loadLevel {PlayerPrefs.GetString("loadLevel")}");
		NextScene(selection);

		var ui = Find<UIManager>();
		var head = Named("Trainer (1)");
		var help = Find<Ticker>();
		var autoCam = Find<AutoCam>();
		var lookTar = Find<LookTar>();
		Sound(Find<SoundManager>().SoundOn, Find<SoundManager>().SoundOff);
		ui.Race_Down();
		Until(() => Speed >= 100);
		ui.Race_Up();
		Say($"Race_Down/Up: speed {Speed}, car at {head.position}");
		Scenes.Step(60);
		Say($"brief typed: \"{Find<TickerText>().breff.text}\", TargetsRemaining {PlayerPrefs.GetInt("TargetsRemaining")}, timer {Find<Timer>().timetext.text}");
		Say($"help ticker typed: \"{help.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text}\"");
		ui.Switch_Lane_To_Right();
		Scenes.Step(30);
		Say($"Switch_Lane_To_Right: car at {head.position}");
		ui.Switch_Lane_To_Left();
		Scenes.Step(30);
		Say($"Switch_Lane_To_Left: car at {head.position}");

		ui.Cam_Change();
		Say($"Cam_Change: mode {ui._cam_Mode}, rig at {autoCam.transform.position}, AutoCam {autoCam.enabled}, LookTar aims at {lookTar._target.name}");
		var spot = autoCam.transform.position;
		Until(() => autoCam.transform.position.z != spot.z, () => Drive(true));
		Say($"camera 1 moved to {autoCam.transform.position}; label board faces {Named("Station Label").GetChild(1).forward}");
		ui.Cam_Change();
		Say($"Cam_Change: mode {ui._cam_Mode}, AutoCam {autoCam.enabled}, camanima {autoCam.Target.GetComponent<Animation>().IsPlaying("camanima")}");
		ui.Cam_Change();
		Say($"Cam_Change: mode {ui._cam_Mode}");

		ui.Paused();
		var paused = head.position;
		Scenes.Step(50);
		Say($"Paused: panel {ui._Paused.activeSelf}, timeScale {Time.timeScale}, music {Camera.main.GetComponent<AudioSource>().volume}, car still {head.position.z == paused.z}");
		ui.Resume();
		Scenes.Step();
		Say($"Resume: panel {ui._Paused.activeSelf}, timeScale {Time.timeScale}, car moved {head.position.z > paused.z}");

		var firstCoin = Named("coins").GetChild(0);
		Until(() => firstCoin.gameObject.activeSelf, () => Drive(true));
		Say($"coins laid from {firstCoin.position} on");
		Until(() => PlayerPrefs.GetInt("coins") > 0, () => Drive(true));
		Until(() => !Named("coins").Cast<Transform>().Any(c => c.gameObject.activeSelf && c.position.z > head.position.z), () => Drive(true));
		Say($"coins collected: {PlayerPrefs.GetInt("coins")}, HUD coins {ui._coins.text}, hurdles {ui._hurdles.text}");
		ui.Brake_Value_ON();
		Until(() => Speed <= 20);
		ui.Brake_Value_OFF();
		Say($"Brake_Value_ON/OFF before the station: speed {Speed}");

		Until(() => help.GetComponent<Animation>().IsPlaying("helpani"), () => Drive(true));
		Say($"Trainer (1) at the station: camera target plays camanima2 {autoCam.Target.GetComponent<Animation>().IsPlaying("camanima2")}, help ticker plays helpani");
		Until(() => ui._cam_Mode == 3, () => Drive(true));
		Say($"Trainer (6) at the station: close view, mode {ui._cam_Mode}, rig at {autoCam.transform.position}");
		var passengers = Object.FindObjectsOfType<PeopleControl>().OrderBy(p => Math.Abs(p.transform.position.z - head.position.z)).First().transform;
		ui.Brake_Down();
		Until(() => Speed == 0);
		ui.Brake_Up();
		Scenes.Step();
		Say($"Brake_Down/Up: speed {Speed}, car at {head.position}, passengers play walk {passengers.GetChild(0).GetChild(0).GetComponent<Animation>().IsPlaying("walk")}");
		Until(() => !passengers.Cast<Transform>().Any(p => p.GetChild(0).gameObject.activeSelf));
		Scenes.Step();
		Say($"passengers on board: score {PlayerPrefs.GetInt("score")}, HUD score {ui._score.text}");
		ui.Race_Down();
		Until(() => ui._GO.activeSelf);
		ui.Race_Up();
		var win = ui._GO.transform.GetChild(0);
		Say($"station passed: GameOver_Condition {PlayerPrefs.GetInt("GameOver_Condition")}, panel 0 {win.gameObject.activeSelf}, time {win.GetChild(0).GetComponent<UnityEngine.UI.Text>().text}, score {win.GetChild(1).GetComponent<UnityEngine.UI.Text>().text}, UnlockedLevel {PlayerPrefs.GetInt("UnlockedLevel")}, ACU {PlayerPrefs.GetInt("ACU")}, controls shown {ui._TSI.activeSelf}");
		var slots = new[] { "desert_1", "desert_11", "desert_111" }.Select(s => Named(s).position.z.ToString("F1"));
		Say($"scenery: trigger at z {Find<pathgenerator>().transform.position.z:F1}, desert slots at z {string.Join(", ", slots)}, sea_1 at z {Find<pathgenerator>().sea_1.transform.position.z:F1}");
		Say($"timer shows {Find<Timer>().timetext.text}");

		ui.GameOver_Next();
		Say($"GameOver_Next: CurentLevels {PlayerPrefs.GetInt("CurentLevels")}");
		NextScene(ui);
		ui = Find<UIManager>();
		head = Named("Trainer (1)");
		Say($"TotalStationsInLevel {PlayerPrefs.GetInt("TotalStationsInLevel")}");
		ui.Race_Down();
		Until(() => head.GetChild(1).gameObject.activeSelf, () => Drive(false));
		ui.Race_Up();
		Say($"crash into a hurdle: car at {head.position}, wreck shown, gravity {head.GetComponent<Rigidbody>().useGravity}");
		Scenes.Step();
		Say($"game-over panel {ui._GO.activeSelf}");
		NextScene(ui);
		Find<UIManager>().Restart();
		Say("Restart");
		NextScene(ui);
		Find<UIManager>().Menu();
		Say("Menu");
		NextScene(ui);
		Find<MenuUIManager>().Quit();
	}
}
