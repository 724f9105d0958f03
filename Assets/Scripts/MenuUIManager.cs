/*
 * Runs the main menu: it keeps the screen awake and restores the saved Vol setting into the global
 * AudioListener volume and into the two icons under the sound object. Its public methods quit,
 * open a web link, toggle sound, or show the loading object and load the Level Selection scene
 * after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuUIManager : MonoBehaviour {

	public GameObject _Loading;

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () 
	{
		// Vol 0, which is also the default for an unsaved key, means audible: child 0 shows and
		// child 1 hides. Vol 1 mutes the sound and swaps the two icons.
		if(PlayerPrefs.GetInt("Vol") == 0)
		{
			GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(true);

			AudioListener.volume = 1.0f;
		}
		else
		{
			GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(true);
			GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(false);

			AudioListener.volume = 0.0f;
		}
	}
	public void Quit()
	{
		Application.Quit ();
	}	
	
	public void Play()
	{
		AdMediator.showInterstitial();
		_Loading.SetActive(true);
		StartCoroutine("Play_wait");
	}

	IEnumerator Play_wait()
	{
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel ("Level Selection");
	}
	
	public void SoundOn()
	{
		PlayerPrefs.SetInt("Vol", 1);
		AudioListener.volume = 0.0f;
		GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(false);
	}
	
	public void SoundOff()
	{
		PlayerPrefs.SetInt("Vol", 0);
		AudioListener.volume = 1.0f;
		GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(true);
	}
	
	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.BulletTrain");
	}
}
