/*
 * Handles a click on a child two levels below an obstacle object. It disables that object's
 * BoxCollider, adds one to the hurdles pref, hides child 0 and shows child 2 at once, then hides
 * child 1 at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class OnClick : MonoBehaviour 
{	
	private Transform _Trainer;
	// Use this for initialization
	void Start () 
	{
				_Trainer =  GameObject.Find("Trainer (1)").transform;
	}
	
	public void _ifClicked () 
	{
		this.transform.parent.parent.GetComponent<BoxCollider>().enabled = false;

		PlayerPrefs.SetInt("hurdles",PlayerPrefs.GetInt("hurdles")+1);

		this.transform.parent.parent.GetChild(0).gameObject.SetActive(false);//story
		this.transform.parent.parent.GetChild(2).gameObject.SetActive(true);//headlight

		StartCoroutine("Kill");
	}

	IEnumerator Kill()
	{
		yield return new WaitForEndOfFrame();
		this.transform.parent.parent.GetChild(1).gameObject.SetActive(false);//safe
	}

	public void Next_Pos()
	{
	}

}
