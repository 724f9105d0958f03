/*
 * Checks the limits and branches the job tests rest on, one script at a time: speed bounds,
 * unlocking and ACU wrapping, restart and next-level rules, level-selection input, a failed
 * station, and path hand-over and row laying. Each branch is reached by writing PlayerPrefs
 * directly or moving the train with Place, then stepping frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, grouped by script.</summary>
public class RuleTests : Play
{
	[Fact]
	public void UIManager_race_stops_at_129_the_brake_reaches_0_and_loopBack_stays_at_1()
	{
		var ui = Level();
		NoHurdles();
		ui.Race_Down();
		// 140 race frames would pass 129, yet speed holds at 129; 140 brake frames stop at 0.
		Scenes.Step(140);
		Assert.Equal(129, Speed);
		ui.Race_Up();
		ui.Brake_Value_ON();
		Scenes.Step(140);
		Assert.Equal(0, Speed);
		ui.Brake_Value_OFF();
		// From 3, three loopBack calls stop at 1, not 0.
		PlayerPrefs.SetFloat("speed", 3);
		for (int i = 0; i < 3; i++) ui.loopBack();
		Assert.Equal(1, Speed);
	}

	/// <summary>
	/// Setting the condition and clearing _goBlock lets UIManager run its game-over branch on the
	/// next step.
	/// </summary>
	static void End(UIManager ui, int condition)
	{
		PlayerPrefs.SetInt("GameOver_Condition", condition);
		ui._goBlock = false;
		Scenes.Step();
	}

	[Fact]
	public void UIManager_unlocks_only_for_the_highest_level_shows_a_fail_on_panel_1_and_wraps_ACU()
	{
		// Level 2 is below UnlockedLevel 3, so a win leaves it at 3, and ACU at 3 wraps to 0.
		var ui = Level(2);
		PlayerPrefs.SetInt("UnlockedLevel", 3);
		PlayerPrefs.SetInt("ACU", 3);
		End(ui, 1);
		Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("ACU"));
		ui = Level(2);
		// Condition 2 shows the second panel instead of the first, and ACU counts from 0 to 1.
		End(ui, 2);
		Assert.True(Shown(ui._GO.transform.GetChild(1)) && !Shown(ui._GO.transform.GetChild(0)));
		Assert.Equal(1, PlayerPrefs.GetInt("ACU"));
	}

	[Fact]
	public void UIManager_restarts_at_once_or_after_three_seconds_stops_next_at_15_and_goes_to_the_menu()
	{
		var ui = Level(4);
		// Restart reloads on the next step, while GameOver_Restart waits three seconds.
		ui.Restart();
		Scenes.Step();
		Assert.NotSame(ui, ui = Find<UIManager>());
		ui.GameOver_Restart();
		Seconds(2.9f);
		Assert.Same(ui, Find<UIManager>());
		Seconds(0.2f);
		Assert.NotSame(ui, ui = Find<UIManager>());
		// From 14, Next goes to 15; at 15 it does nothing, leaving the same UIManager.
		PlayerPrefs.SetInt("UnlockedLevel", 15);
		PlayerPrefs.SetInt("CurentLevels", 14);
		ui.GameOver_Next();
		Scenes.Step();
		Assert.NotSame(ui, ui = Find<UIManager>());
		Assert.Equal(15, PlayerPrefs.GetInt("CurentLevels"));
		ui.GameOver_Next();
		Scenes.Step();
		Assert.Same(ui, Find<UIManager>());
		Assert.Equal(15, PlayerPrefs.GetInt("CurentLevels"));
		ui.Menu();
		Scenes.Step();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelection_opens_the_saved_levels_keeps_the_level_for_an_unknown_name_and_escape_goes_back()
	{
		PlayerPrefs.SetInt("UnlockedLevel", 3);
		PlayerPrefs.SetInt("CurentLevels", 3);
		Load("Level Selection");
		var selection = Find<LevelSelection>();
		Assert.Equal(3, selection.levels.Cast<Transform>().Count(b => b.GetComponent<Button>().interactable));
		// An unknown name such as Level21 leaves CurentLevels at 3.
		selection.LevelClick("Level21");
		Assert.Equal(3, PlayerPrefs.GetInt("CurentLevels"));
		Load("Level Selection");
		// Escape is held for exactly one step, then released.
		Player.keys.Add(KeyCode.Escape);
		Scenes.Step();
		Player.keys.Clear();
		Assert.True(Shown(Find<LevelSelection>().loading));
		LoadsAfter(2, "Menu");
	}

	[Fact]
	public void PeopleControl_fails_the_level_for_a_passenger_left_behind_even_at_the_last_station()
	{
		var ui = Level(1);
		NoHurdles();
		// Without braking, the train passes the first station with passengers left, so the level
		// fails and the fail panel shows a step later.
		Place(Scenes.Stations[0] - 70);
		PlayerPrefs.SetFloat("speed", 20);
		Until(() => PlayerPrefs.GetInt("StationsPassed") == 1, 2000);
		Assert.Equal(2, PlayerPrefs.GetInt("GameOver_Condition"));
		Assert.True(Camera.main.GetComponent<Grayscale>().enabled);
		Scenes.Step();
		Assert.True(Shown(ui._GO.transform.GetChild(1)));
	}

	[Fact]
	public void PathFollower_moves_on_to_the_next_path_near_its_end_and_back_to_the_first()
	{
		Level();
		var car = Named("Trainer (1)").GetComponent<PathFollower>();
		// Twenty units before a path's end, the target jumps to 16 units into the next path; after
		// the second path it returns to 16.
		Place(Scenes.PathLength - 20);
		Scenes.Step();
		Assert.Equal(Scenes.PathLength + 16, car.target.z);
		Place(2 * Scenes.PathLength - 20);
		Scenes.Step();
		Assert.Equal(16, car.target.z);
	}

	[Fact]
	public void PathFollower_skips_rows_that_would_run_past_the_path_and_goes_on_laying()
	{
		Level();
		// GameObject.Find does not find inactive objects, so the hurdles are fetched before
		// NoHurdles hides them.
		var hurdles = Named("Hurdles");
		NoHurdles();
		Place(2250);
		Seconds(11);
		Place(2600);
		Seconds(11);
		Place(100);
		Seconds(11);
		// After stops near 2250 and 2600, rows are still laid once back at 100.
		Assert.InRange(Named("coins").GetChild(0).position.z, 400, 600);
		Assert.InRange(hurdles.GetChild(0).position.z, 400, 500);
	}
}
