/*
 * Plays each job of the game through its scenes as a player would, from splash and menu through
 * level selection to driving, coins, hurdles, stations, winning, pausing, camera views, scenery
 * and tickers. Each test starts from the cleared PlayerPrefs and keys that Play's constructor
 * leaves, then loads a scene with Load or Level. It calls the handlers the buttons would call and
 * advances frames with Scenes.Step, Seconds or Until before asserting. Console text captured by
 * Output is how the tests see ad requests, store links and quitting. Seconds rounds to 0.02-second
 * steps, so timed checks bracket a delay just before and just after it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

/// <summary>One test a job of the game, through the scripts as the scenes join them.</summary>
public class JobTests : Play
{
	[Fact]
	public void Splash_keeps_the_screen_awake_and_loads_the_menu()
	{
		// Zero is set first, so the assertion can only pass if the splash scene itself raises the
		// timeout to never sleep.
		Screen.sleepTimeout = 0;
		Load("Splash");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The menu load takes effect on the following frame, so one step runs before the level
		// name is checked.
		Find<SplashManager>().Load_Menu();
		Scenes.Step();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Menu_plays_after_an_ad_and_three_seconds_and_offers_more_games_and_quit()
	{
		Load("Menu");
		var menu = Find<MenuUIManager>();
		// Each handler runs inside Output so its console text can be searched: a details link for
		// more games, a quit notice, and an interstitial request before play.
		Assert.Contains("details?id=", Output(menu.MoreGames));
		Assert.Contains("quit", Output(menu.Quit));
		Assert.Contains("interstitial", Output(menu.Play));
		// The loading overlay is on at once, and LoadsAfter then checks that Level Selection
		// arrives after three seconds but not at 2.9.
		Assert.True(menu._Loading.activeSelf);
		LoadsAfter(3, "Level Selection");
	}

	[Fact]
	public void Sound_state_is_saved_and_shown_in_the_menu_and_in_a_level()
	{
		Load("Menu");
		var icons = Named("sound");
		// With a cleared save, the first icon shows and volume is full; SoundOn saves Vol 1,
		// mutes, and swaps the icons.
		Assert.True(Shown(icons.GetChild(0)) && !Shown(icons.GetChild(1)) && AudioListener.volume == 1);
		Find<MenuUIManager>().SoundOn();
		Assert.True(PlayerPrefs.GetInt("Vol") == 1 && AudioListener.volume == 0 && Shown(icons.GetChild(1)) && !Shown(icons.GetChild(0)));
		// The level reads the saved Vol, so its own icons start muted; SoundOff saves 0, which the
		// reloaded menu picks up.
		Level();
		icons = Named("sound");
		Assert.True(Shown(icons.GetChild(1)) && !Shown(icons.GetChild(0)) && AudioListener.volume == 0);
		Find<SoundManager>().SoundOff();
		Load("Menu");
		Assert.True(PlayerPrefs.GetInt("Vol") == 0 && AudioListener.volume == 1 && Shown(Named("sound").GetChild(0)));
	}

	[Fact]
	public void Level_selection_opens_the_first_level_and_loads_the_one_clicked()
	{
		Load("Level Selection");
		var selection = Find<LevelSelection>();
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
		// A fresh save has UnlockedLevel 1, so exactly one button, the first, is interactable.
		Assert.Equal(1, selection.levels.Cast<Transform>().Count(b => b.GetComponent<Button>().interactable));
		Assert.True(selection.levels.GetChild(0).GetComponent<Button>().interactable);
		// Clicking Level3 stores 3 in CurentLevels and the name in loadLevel, shows loading, and
		// loads that scene after two seconds.
		selection.LevelClick("Level3");
		Assert.Equal(3, PlayerPrefs.GetInt("CurentLevels"));
		Assert.Equal("Level3", PlayerPrefs.GetString("loadLevel"));
		Assert.True(Shown(selection.loading));
		LoadsAfter(2, "Level3");
	}

	[Fact]
	public void Driving_follows_the_lane_chosen_at_the_speed_the_pedals_set()
	{
		var ui = Level();
		var head = Named("Trainer (1)");
		ui.Race_Down();
		// Fifty frames of race give a speed of exactly 50, so speed rises by one per frame while
		// the pedal is held.
		Scenes.Step(50);
		ui.Race_Up();
		Assert.Equal(50, Speed);
		Scenes.Step(10);
		Assert.True(head.position.z > 20);
		ui.Switch_Lane_To_Right();
		// Eighty frames are enough for the head car to settle at x 2 on the right lane or -2 on
		// the left, to one decimal place.
		Scenes.Step(80);
		Assert.Equal(2, head.position.x, 1);
		ui.Switch_Lane_To_Left();
		Scenes.Step(80);
		Assert.Equal(-2, head.position.x, 1);
		ui.Brake_Down();
		// Fifty-one brake frames bring speed from 50 to 0 with one to spare; after release the
		// head car must not move for five frames.
		Scenes.Step(51);
		ui.Brake_Up();
		float z = head.position.z;
		Scenes.Step(5);
		Assert.Equal(0, Speed);
		Assert.Equal(z, head.position.z);
	}

	[Fact]
	public void Coins_are_laid_ahead_on_one_lane_and_counted_when_a_car_touches_them()
	{
		var ui = Level();
		NoHurdles();
		// Speed is written straight into PlayerPrefs, skipping the pedals; at 100 a coin row shows
		// within 600 frames.
		PlayerPrefs.SetFloat("speed", 100);
		var coins = Named("coins");
		Until(() => Shown(coins.GetChild(0)), 600);
		var head = Named("Trainer (1)");
		// Every coin is shown, more than 300 units ahead of the head car, and at the first coin's
		// x, so the row lies on one lane.
		Assert.All(coins.Cast<Transform>(), c => Assert.True(Shown(c) && c.position.z > head.position.z + 300 && c.position.x == coins.GetChild(0).position.x));
		// Without a switch the train stays on the left lane, so it moves only when the coins lie
		// at positive x.
		if (coins.GetChild(0).position.x > 0) ui.Switch_Lane_To_Right();
		Until(() => PlayerPrefs.GetInt("coins") > 0, 200);
		Assert.False(Shown(coins.GetChild(0)));
		// The coin label catches up on a later frame, so Player.Frame runs before it is compared
		// with the saved count.
		Player.Frame();
		Assert.Equal(PlayerPrefs.GetInt("coins").ToString(), ui._coins.text);
	}

	[Fact]
	public void Hurdles_are_laid_ahead_and_a_click_clears_one()
	{
		var ui = Level();
		PlayerPrefs.SetFloat("speed", 20);
		var hurdle = Named("Hurdles").GetChild(0);
		Until(() => Shown(hurdle), 600);
		// Successive hurdles lie 600 units apart along z.
		Assert.Equal(600, Named("Hurdles").GetChild(1).position.z - hurdle.position.z, 1);
		Assert.False(Shown(hurdle.GetChild(2)));
		// The button's click handler is called directly; the collider turns off and the first and
		// third children swap at once, while the second child hides only after the next step.
		hurdle.GetChild(1).GetChild(0).GetComponent<OnClick>()._ifClicked();
		Assert.True(!hurdle.GetComponent<Collider>().enabled && !Shown(hurdle.GetChild(0)) && Shown(hurdle.GetChild(2)) && Shown(hurdle.GetChild(1)));
		Scenes.Step();
		Assert.False(Shown(hurdle.GetChild(1)));
		Assert.Equal(1, PlayerPrefs.GetInt("hurdles"));
		Assert.Equal("1", ui._hurdles.text);
	}

	[Fact]
	public void A_crash_stops_the_train_shows_game_over_and_reloads_the_level()
	{
		var ui = Level();
		var head = Named("Trainer (1)");
		var hurdle = Named("Hurdles").GetChild(0);
		PlayerPrefs.SetFloat("speed", 100);
		Until(() => Shown(hurdle), 600);
		// Switching onto the hurdle's lane makes a crash certain; the crash is seen when the head
		// car's second child shows.
		if (hurdle.position.x > 0) ui.Switch_Lane_To_Right();
		Until(() => Shown(head.GetChild(1)), 300);
		Assert.True(head.GetComponent<Rigidbody>().useGravity);
		float z = head.position.z;
		Scenes.Step();
		Assert.Equal(z, head.position.z);
		Assert.True(ui._GO.activeSelf);
		// The same UIManager stays for 2.9 seconds, and a new one from a reload of Level1 exists
		// by 3.1.
		Seconds(2.9f);
		Assert.Same(ui, Find<UIManager>());
		Seconds(0.2f);
		Assert.NotSame(ui, Find<UIManager>());
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void A_station_boards_its_passengers_while_the_train_stands_and_its_last_one_wins()
	{
		var ui = Level(1);
		NoHurdles();
		var man = Find<PeopleControl>().transform.GetChild(0).GetChild(0);
		// The head car starts 70 units before the first station, with hurdles kept out; at speed
		// 20 the help ticker and the rig's camanima2 start as the station nears.
		Place(Scenes.Stations[0] - 70);
		PlayerPrefs.SetFloat("speed", 20);
		Until(() => Find<Ticker>().GetComponent<Animation>().IsPlaying("helpani"));
		Assert.True(Find<AutoCam>().Target.GetComponent<Animation>().IsPlaying("camanima2"));
		Until(() => ui._cam_Mode == 3);
		Scenes.Step();
		Assert.True(man.GetComponent<Animation>().IsPlaying("idle2"));
		// The passenger stays idle until speed reaches 0; then it walks and is hidden within 400
		// frames, with score at 33.
		ui.Brake_Down();
		Until(() => Speed == 0);
		ui.Brake_Up();
		Scenes.Step();
		Assert.True(man.GetComponent<Animation>().IsPlaying("walk"));
		Until(() => !Shown(man), 400);
		Assert.Equal(33, PlayerPrefs.GetInt("score"));
		// Driving away passes the station; with everyone aboard, StationsPassed becomes 1 and
		// GameOver_Condition 1.
		ui.Race_Down();
		Until(() => PlayerPrefs.GetInt("StationsPassed") == 1);
		Assert.Equal(1, PlayerPrefs.GetInt("GameOver_Condition"));
		// About two seconds later the passenger shows again at local x 0.
		Seconds(2.1f);
		Assert.True(Shown(man));
		Assert.Equal(0, man.localPosition.x);
	}

	[Fact]
	public void A_win_shows_its_panel_once_with_time_and_score_and_unlocks_the_next_level()
	{
		var ui = Level(1);
		PlayerPrefs.SetInt("UnlockedLevel", 1);
		// 125 player frames make the time text read 2:05, as in the timer test.
		Player.Frame(125);
		// What PeopleControl does when the last station is passed with every passenger on board.
		PlayerPrefs.SetInt("score", 33);
		PlayerPrefs.SetInt("GameOver_Condition", 1);
		// Clearing _goBlock lets the condition be handled; five steps yield a single interstitial,
		// so the panel is shown once.
		ui._goBlock = false;
		Assert.Single(Regex.Matches(Output(() => Scenes.Step(5)), "interstitial"));
		var panel = ui._GO.transform.GetChild(0);
		Assert.True(Shown(panel) && !Shown(ui._GO.transform.GetChild(1)) && !ui._TSI.activeSelf);
		Assert.Equal("2:05", panel.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("33", panel.GetChild(1).GetComponent<Text>().text);
		// A win on level 1 with UnlockedLevel 1 raises it to 2 and ACU to 1.
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("ACU"));
		ui.GameOver_Next();
		Scenes.Step();
		Assert.Equal(2, PlayerPrefs.GetInt("CurentLevels"));
		Assert.NotSame(ui, Find<UIManager>());
	}

	[Fact]
	public void Pause_freezes_the_train_and_resume_lets_it_go_on()
	{
		var ui = Level();
		var head = Named("Trainer (1)");
		PlayerPrefs.SetFloat("speed", 50);
		// Pausing requests an interstitial and sets timeScale to 0, so twenty steps leave the head
		// car where it was.
		Assert.Contains("interstitial", Output(ui.Paused));
		float z = head.position.z;
		Scenes.Step(20);
		Assert.Equal(z, head.position.z);
		Assert.True(ui._Paused.activeSelf && Time.timeScale == 0 && Camera.main.GetComponent<AudioSource>().volume == 0.2f);
		ui.Resume();
		Scenes.Step(5);
		Assert.True(head.position.z > z);
		// Resume restores timeScale 1 and camera audio 1 from the paused 0.2.
		Assert.True(!ui._Paused.activeSelf && Time.timeScale == 1 && Camera.main.GetComponent<AudioSource>().volume == 1);
	}

	[Fact]
	public void Camera_views_cycle_from_overhead_to_auto_and_back_and_labels_face_the_camera()
	{
		var ui = Level();
		var rig = Find<AutoCam>();
		var look = Find<LookTar>();
		var head = Named("Trainer (1)");
		// Mode 1 turns AutoCam off and LookTar on, aimed at the fifth child of the train's parent,
		// with the rig 20 to 40 units above the head car.
		ui.Cam_Change();
		Assert.True(ui._cam_Mode == 1 && !rig.enabled && look.enabled);
		Assert.Same(head.parent.GetChild(4), look._target);
		Assert.InRange(rig.transform.position.y - head.position.y, 20, 40);
		Scenes.Step();
		Assert.True(Vector3.Distance((look._target.position - rig.transform.position).normalized, rig.transform.forward) < 0.01f);
		var spot = rig.transform.position;
		// In mode 1 the rig stays put for 5.9 seconds and has moved by 6.1.
		Seconds(5.9f);
		Assert.Equal(spot, rig.transform.position);
		Seconds(0.2f);
		Assert.NotEqual(spot, rig.transform.position);
		// Further changes give mode 2, with AutoCam back on playing camanima, then mode 0, which
		// stops that animation.
		ui.Cam_Change();
		Assert.True(ui._cam_Mode == 2 && rig.enabled && !look.enabled && rig.Target.GetComponent<Animation>().IsPlaying("camanima"));
		ui.Cam_Change();
		Assert.True(ui._cam_Mode == 0 && !rig.Target.GetComponent<Animation>().IsPlaying("camanima"));
		var board = Named("Station Label").GetChild(1);
		// The station board's forward points from the board to the main camera's first child,
		// within 0.01.
		Assert.True(Vector3.Distance((Camera.main.transform.GetChild(0).position - board.position).normalized, board.forward) < 0.01f);
	}

	[Fact]
	public void Scenery_shows_the_saved_theme_and_recycles_every_slot_in_turn()
	{
		PlayerPrefs.SetInt("hill", 1);
		Level();
		// A saved hill of 1 shows hill rather than desert, and with an empty save desert shows.
		Assert.True(Find<pathgenerator>().hill_1.activeSelf && !Find<pathgenerator>().desert_1.activeSelf);
		PlayerPrefs.DeleteAll();
		Level();
		Assert.True(Find<pathgenerator>().desert_1.activeSelf && !Find<pathgenerator>().sea_1.activeSelf);
		PlayerPrefs.SetInt("random", 1);
		Level();
		NoHurdles();
		var scenery = Find<pathgenerator>();
		PlayerPrefs.SetFloat("speed", 100);
		// At speed 100 the scenery root passes z 230; its three slots then sit at 6, 4 and 5 times
		// 54.651, e.g. 6 × 54.651 ≈ 327.9, each with exactly one of four themes active.
		Until(() => scenery.transform.position.z > 230, 300);
		var slots = new[] { (scenery.sea_1, scenery.hill_1, scenery.snow_1, scenery.desert_1, 6), (scenery.sea_11, scenery.hill_11, scenery.snow_11, scenery.desert_11, 4), (scenery.sea_111, scenery.hill_111, scenery.snow_111, scenery.desert_111, 5) };
		foreach (var (sea, hill, snow, desert, slot) in slots)
		{
			Assert.Equal(54.651f * slot, desert.transform.position.z, 1);
			Assert.Equal(desert.transform.position.z, sea.transform.position.z);
			Assert.Equal(1, new[] { sea, hill, snow, desert }.Count(g => g.activeSelf));
		}
	}

	[Fact]
	public void Typewriters_type_the_help_text_and_the_mission_brief()
	{
		Level();
		var help = Find<Ticker>().transform.GetChild(0).GetComponent<Text>();
		Assert.Equal("", help.text);
		// The help text starts empty, has 1 to 10 characters after 1.1 seconds, and is complete
		// after 4.1.
		Seconds(1.1f);
		Assert.InRange(help.text.Length, 1, 10);
		Seconds(3);
		Assert.Equal("Brake to a stop at each station until every passenger is on board.", help.text);
		Assert.Equal("Destory your enemy named  :  Red Express", Find<TickerText>().breff.text);
		Assert.Equal(1, PlayerPrefs.GetInt("TargetsRemaining"));
	}

	[Fact]
	public void The_timer_shows_the_time_since_the_level_loaded_as_m_ss()
	{
		Level();
		// As in the win test, 125 player frames make the timer read 2:05.
		Player.Frame(125);
		Assert.Equal("2:05", Find<Timer>().timetext.text);
	}
}
