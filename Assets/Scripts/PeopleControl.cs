/*
 * Controls a group of people at a station trigger, where each child's first child is one person.
 * When Trainer (6) enters, the camera switches to mode 3 and the people start walking. When
 * Trainer (1) leaves, the station count rises and the game-over state may be set. After two
 * seconds every person is reset.
 */
using UnityEngine;
using System.Collections;

public class PeopleControl : MonoBehaviour
{
	bool _movePeopleForward;
	UIManager uim;
	
	// Use this for initialization
	void Start () 
	{
		PlayerPrefs.SetInt("score", 0);
	}
	
	// Update is called once per frame
	void Update ()
	{	

		if(_movePeopleForward)
		{

			// People walk only while the speed pref is exactly 0. Translate works in local space,
			// so each person moves one unit per second along its own forward axis.
			if(PlayerPrefs.GetFloat("speed") == 0)
			{
				for(int i = 0 ; i < transform.childCount; i++)
				{
					transform.GetChild(i).GetChild(0).GetComponent<Animation>().CrossFade("walk");
					transform.GetChild(i).GetChild(0).Translate(	Vector3.forward * Time.smoothDeltaTime);
				}
			}
			else
			{
				for(int i = 0 ; i < transform.childCount; i++)
				{
					transform.GetChild(i).GetChild(0).GetComponent<Animation>().CrossFade("idle2");
				}	
			}
		}
	}
	
	void OnTriggerEnter(Collider col) 
	{
		if(col.name == "Trainer (6)")
		{
			FindObjectOfType<UIManager>()._cam_Mode = 3;
			FindObjectOfType<UIManager>()._Cam_Switcher();
			_movePeopleForward = true;
		}
		if(col.GetComponent<Collider>().tag  == "Man")
		{
			// Each collider tagged Man adds 11 to the score and is then deactivated, so it stops
			// triggering until it is reactivated.
			PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score")+11);
			col.gameObject.SetActive(false);
		}
		
	}
	
	void OnTriggerExit(Collider col) 
	{
		bool goSet = false;
		if(col.name == "Trainer (1)")
		{
			PlayerPrefs.SetInt("StationsPassed",PlayerPrefs.GetInt("StationsPassed")+1);
			_movePeopleForward = false;

			if(!goSet)
			{
				for(int i = 0 ; i < transform.childCount; i++)
				{
					// Any person still active when the train leaves sets GameOver_Condition 2 and
					// turns on the grayscale camera effect.
					if(transform.GetChild(i).GetChild(0).gameObject.activeInHierarchy)
					{
						PlayerPrefs.SetInt("GameOver_Condition",2);
						goSet = true;
						FindObjectOfType<UIManager>()._goBlock = false;
						Camera.main.transform.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = true;
					}
				}
			}


			// This check runs only when no person is left. With TotalStationsInLevel 5 and
			// StationsPassed just raised to 5, the difference is 0 and condition 1 is set.
			if(!goSet && (PlayerPrefs.GetInt("TotalStationsInLevel") - PlayerPrefs.GetInt("StationsPassed")) == 0)
			{
				PlayerPrefs.SetInt("GameOver_Condition",1);
				goSet = true;
				FindObjectOfType<UIManager>()._goBlock = false;
				Camera.main.transform.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = true;
			}


			StartCoroutine("SetPeople");

			FindObjectOfType<UIManager>()._cam_Mode = 0;
			FindObjectOfType<UIManager>().Cam_Change();
			
		}
	}

	/// <summary>
	/// Reactivates every person, returns each one to local position zero and sets its idle
	/// animation for the next stop.
	/// </summary>
	IEnumerator SetPeople()
	{
		yield return new WaitForSeconds(2.0f);

		for(int i = 0 ; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetChild(0).GetComponent<Animation>().CrossFade("idle2");
			transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(i).transform.GetChild(0).transform.localPosition =  new Vector3(0.0f,0.0f,0.0f);
		}

		StopCoroutine("SetPeople");
	}
}
