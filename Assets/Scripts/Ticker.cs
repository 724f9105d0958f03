/*
 * Types out the first child's Text one character every 0.02 seconds, starting after one second,
 * then cancels the repeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ticker : MonoBehaviour
{

	string brief;
	char[] allBrief;
	/// <summary>
	/// Starting at -1 makes the first call show character 0.
	/// </summary>
	int count=-1;

	void Start ()
	{
		brief = transform.GetChild (0).GetComponent<Text> ().text;
		allBrief = brief.ToCharArray ();
		transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		InvokeRepeating ("printBrief", 1, 0.02f);
	}

	void printBrief(){
		count++;
		if (count < brief.Length) {
			transform.GetChild (0).GetComponent<Text> ().text += allBrief [count];
		} else {
			CancelInvoke ();
		}
	}
}
