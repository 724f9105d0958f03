/*
 * Shows the seconds since level load as minutes and padded seconds each frame, and keeps a goal
 * time that IncreaseTime pushes later. Timeup waits three seconds in a coroutine, then hides the
 * map camera and advances a game-over counter kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

	int goalTime;
	int guiTime;
	public int totalTime;
	private string textTime;
	public Text timetext;
	int seconds = 90000;
	int minutes = 90000;
	
	void Start ()
	{
		goalTime = (int)Time.time + totalTime;
		
	}
	
	void Update ()
	{
		guiTime = (int)Time.timeSinceLevelLoad;
		
		// Counts up from level load, so 125 s shows as 2:05.
		minutes = guiTime / 60;
		seconds = guiTime % 60;
		if (minutes == 0 && seconds == 0) {
			
		}

		timetext.text = minutes.ToString() + ":" +seconds.ToString("00");
	}
	void Timeup(){
		
		GameObject uiController = GameObject.Find("UIController");
		GameObject mainCamera = GameObject.Find("Main Camera");
		StartCoroutine(Timeup_wait());		
	}
	IEnumerator Timeup_wait(){
		yield return new WaitForSeconds(3.0f);
		GameObject.Find("MapCamera").SetActive(false);
		// The counter goes 1, then 2, then resets to 0 on the third increment.
		PlayerPrefs.SetInt("CBGameOver",PlayerPrefs.GetInt("CBGameOver")+1);
		if(PlayerPrefs.GetInt("CBGameOver")==3){
			PlayerPrefs.SetInt("CBGameOver",0);
		}
		else if(PlayerPrefs.GetInt("AdColony")==1){
		}
	}
	public void IncreaseTime(){
		goalTime+=30;
	}
}
