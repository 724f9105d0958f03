/*
 * Stores a mute setting in the PlayerPrefs key "Vol" and applies it to the global listener volume
 * and to two children of the object named "sound". Child 0 is shown while audible and child 1
 * while muted. Start restores the saved state, and SoundOn and SoundOff change it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	void Start(){
		
		
		// An unset key reads as 0, so sound starts audible.
		if (PlayerPrefs.GetInt ("Vol") == 0) {
			GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(true);
			AudioListener.volume = 1;
		}
		else
		{
			GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(true);
			GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(false);
			AudioListener.volume = 0;
		}
	}

	public void SoundOn(){
		PlayerPrefs.SetInt ("Vol", 1);
		AudioListener.volume = 0;
		GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(true);
		GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(false);
	}
	public void SoundOff(){
		PlayerPrefs.SetInt ("Vol", 0);
		AudioListener.volume = 1;
		GameObject.Find("sound").transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("sound").transform.GetChild(0).gameObject.SetActive(true);
	}

}
