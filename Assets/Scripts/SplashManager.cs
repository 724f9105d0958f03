/*
 * Keeps the screen awake and loads the scene named Menu on request.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour
{
	void Start(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	public void Load_Menu(){
		Application.LoadLevel ("Menu");
	}
}
