/*
 * Drives the level-selection screen. On start it unlocks as many level buttons as the saved
 * UnlockedLevel count. A button click or the Escape key shows the loading object and starts a
 * two-second coroutine that then loads a scene. A level click first saves the level number in
 * CurentLevels and its name in loadLevel.
 */
using UnityEngine;
using System.Collections;

public class LevelSelection : MonoBehaviour 
{
	public Transform loading;
	public Transform levels;
	private int unlockLevelNum;
	private string lvlName;

	private int selectedLevel = 1;

	// Use this for initialization
	void Start ()
	{
		// GetInt returns 0 for a key that was never saved, so on a first run the code stores 1 and
		// the first level is always playable.
		if(PlayerPrefs.GetInt("UnlockedLevel") == 0)
		{
			PlayerPrefs.SetInt("UnlockedLevel",1);
			unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
		}
		else
		{
			unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
		}

		// Buttons are enabled by child order under levels. With UnlockedLevel 3, children 0, 1 and
		// 2 become interactable and the rest keep their scene state.
		for(int i = 0; i < PlayerPrefs.GetInt("UnlockedLevel"); i++)
		{

			levels.GetChild(i).GetComponent<UnityEngine.UI.Button>().interactable = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			BackButton();
		}	
	}

	//LEVEL FUNCTION
	public void BackButton()
	{
		loading.gameObject.SetActive(true);
		StartCoroutine(LoadMain());
	}

	IEnumerator LoadMain()
	{
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel("Menu");
	}
	
	public void LevelClick(string lvl)
	{
		// Only the names Level1 to Level20 set CurentLevels. Any other name leaves its previous
		// value, but that name is still saved and loaded.
		if(lvl == "Level1")
		{
			PlayerPrefs.SetInt("CurentLevels", 1);
		}
		else if(lvl == "Level2")
		{
			PlayerPrefs.SetInt("CurentLevels", 2);
		}
		else if(lvl == "Level3")
		{
			PlayerPrefs.SetInt("CurentLevels", 3);
		}
		else if(lvl == "Level4")
		{
			PlayerPrefs.SetInt("CurentLevels", 4);
		}
		else if(lvl == "Level5")
		{
			PlayerPrefs.SetInt("CurentLevels", 5);
		}
		else if(lvl == "Level6")
		{
			PlayerPrefs.SetInt("CurentLevels", 6);
		}
		else if(lvl == "Level7")
		{
			PlayerPrefs.SetInt("CurentLevels", 7);
		}
		else if(lvl == "Level8")
		{
			PlayerPrefs.SetInt("CurentLevels", 8);
		}
		else if(lvl == "Level9")
		{
			PlayerPrefs.SetInt("CurentLevels", 9);
		}
		else if(lvl == "Level10")
		{
			PlayerPrefs.SetInt("CurentLevels", 10);
		}
		else if(lvl == "Level11")
		{
			PlayerPrefs.SetInt("CurentLevels", 11);
		}
		else if(lvl == "Level12")
		{
			PlayerPrefs.SetInt("CurentLevels", 12);
		}
		else if(lvl == "Level13")
		{
			PlayerPrefs.SetInt("CurentLevels", 13);
		}
		else if(lvl == "Level14")
		{
			PlayerPrefs.SetInt("CurentLevels", 14);
		}
		else if(lvl == "Level15")
		{
			PlayerPrefs.SetInt("CurentLevels", 15);
		}
		else if(lvl == "Level16")
		{
			PlayerPrefs.SetInt("CurentLevels", 16);
		}
		else if(lvl == "Level17")
		{
			PlayerPrefs.SetInt("CurentLevels", 17);
		}
		else if(lvl == "Level18")
		{
			PlayerPrefs.SetInt("CurentLevels", 18);
		}
		else if(lvl == "Level19")
		{
			PlayerPrefs.SetInt("CurentLevels", 19);
		}
		else if(lvl == "Level20")
		{
			PlayerPrefs.SetInt("CurentLevels", 20);
		}

		// The name is kept in a field because LoadLevel reads it two seconds later.
		lvlName = lvl;
		
		PlayerPrefs.SetString("loadLevel", lvl);
		loading.gameObject.SetActive(true);
		StartCoroutine(LoadLevel());
	}
	
	IEnumerator LoadLevel()
	{
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(lvlName);

	}
}
