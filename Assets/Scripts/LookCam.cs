using UnityEngine;

public class LookCam : MonoBehaviour 
{

	private Transform _trainer1;
	// Use this for initialization
	void Start () 
	{
		_trainer1 = GameObject.Find ("Trainer (1)").transform;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	 {
		for(int i=0;i<transform.childCount;i++)
		{
			// LateUpdate runs after all Update calls, so child 1 of each item faces the camera's
			// first child where it is in this frame.
			transform.GetChild(i).GetChild(1).LookAt(Camera.main.transform.GetChild(0));
		}
	}
}
