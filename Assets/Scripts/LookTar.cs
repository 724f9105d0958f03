/*
 * Turns this object every physics step so it faces the target.
 */
using UnityEngine;

public class LookTar : MonoBehaviour
{

	public Transform _target;

	void Start()
	{

	}

	void FixedUpdate()
	{
		transform.LookAt (_target);
	}
}
