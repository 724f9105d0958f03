using UnityEngine;

/// <summary>
/// One path of the track: the waypoints of its left and right lanes, set on the component in the
/// scene. PathFollower reads them.
/// </summary>
public class FollowVertMid : MonoBehaviour
{
	public Vector3[] _WpointsLeft;
	public Vector3[] _WpointsRight;
}
