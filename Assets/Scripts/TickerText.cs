using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/TickerText")]
public class TickerText : MonoBehaviour 
{
	
	public Transform target;
	public GameObject[] fighter;
	
	public GameObject hudcam;
	public GameObject[] fighterCamera;
	public GameObject[] targetsArray;

	
	public float distance; 					// The distance from the target
	public float height; 					// The height we want the camera to be above the target
	public float heightDamping = 2f; 		// How much we want to dampen the height
	public float rotationDamping = 3f;		// How much we want to dampen the rotation
	
	public int index;						// Camera index
	private int temp;						
	public String brief;
	public TextMesh breff;
	public AudioClip adio;
	private int count = -1;
	public char[] allBrief;
	public float side;

	public virtual void Start () {			// firsts the game is started this intilises the target

		PlayerPrefs.SetInt("TargetsRemaining",targetsArray.Length);
		// targetsArray must not be empty.
		target = targetsArray[0].transform;
		PlayerPrefs.SetInt("cam",0);
		brief = "Destory your enemy named  :  " + target.name;
		allBrief = brief.ToCharArray();
		// The first character appears after 1 second, then one every 0.02 s, so 40 characters take
		// about 0.8 s more.
		InvokeRepeating("printBrief",1,0.02F);
	}

	public virtual void printBrief () {
		// count starts at -1, so the first call appends character 0.
		count++;
		// This also plays on the final call, where the Stop below cuts it off.
		GetComponent<AudioSource>().PlayOneShot(adio);
		if(count < brief.Length)
		breff.text += brief[count];
		else
		{
			CancelInvoke();
			GetComponent<AudioSource>().Stop();
		}
	}

	public virtual void skipme () {
		
	}

	public virtual void Update () {

	}

	public virtual void Main () {
	}
}
