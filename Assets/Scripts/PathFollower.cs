/*
 * Moves an object with a Rigidbody along waypoint lists held by FollowVertMid components under the
 * "Paths Info" object. It steers toward every sixteenth waypoint and chains from one path child to
 * the next in a loop. Speed comes from the "speed" PlayerPrefs entry and the lane from
 * UIManager._switcherValue, both re-read every fixed step, so UIManager drives the motion. For
 * "Trainer (1)", two self-restarting coroutines move pooled coins and hurdles ahead of it. A
 * collision with a "Boggy" object stops movement, tells UIManager to show game over and reloads
 * the scene three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class PathFollower : MonoBehaviour
{
    public float speed = 2;
    float inc = 0.3f;
    public bool move_T_F = true;
    private bool _Switcher = true;
    private int pathCounter;
    public int waypoint3;
    public Vector3 target;
    public Transform next0, next, next1;
    public float brake;
    public Quaternion rotation;
    public Vector3 temp;
    RaycastHit hit;
    public Vector3 fwd;
    Transform point_to_follow;
    Vector3 getVectorPos;
    /// <summary>
    /// Index of the waypoint being steered toward in the current path's arrays; it advances by 16,
    /// and the same index is used for both lanes.
    /// </summary>
    public int wps;
    public bool nextwp;
    GameObject _Paths_Info;
    /// <summary>
    /// Which child of the "Paths Info" object is being followed; it starts at 0 and wraps back to 0
    /// after the last child.
    /// </summary>
    int _Path_Number;
    GameObject _UICanvas;
    /// <summary>
    /// Set by the crash in OnCollisionEnter; it halts FixedUpdate and keeps the crash handling from
    /// running a second time.
    /// </summary>
    public bool _Bullet_Pause = false;
    public GameObject coin;
    public Transform coins;
    /// <summary>
    /// Static, so shared by every PathFollower: the number of coins placed in the last row, which
    /// is also the value wps must exceed before another row is placed.
    /// </summary>
    static int coin_count = 0;
    /// <summary>
    /// Shared the same way for hurdles: the hurdle count of the last row, which doubles as the wps
    /// threshold for the next one.
    /// </summary>
    static int hurdle_count = 0;
    public AudioClip coin_sound;

    static int boolCoin;
    static int boolHurdle;

    int _child_Hurdle_num;
    public Transform _Hurdles_Root;


    void Awake ()
    {
    }

    void Start ()
    {
        _UICanvas = GameObject.Find ("Canvas");
        _Paths_Info = GameObject.FindGameObjectWithTag ("Paths Info");
        // Resetting speed to 0 means the vehicle starts still until UIManager raises the stored
        // speed.
        PlayerPrefs.SetInt ("coins", 0);
        PlayerPrefs.SetFloat ("speed", 0);

        _Hurdles_Root = GameObject.Find ("Hurdles").transform;

        speed = PlayerPrefs.GetFloat ("speed");

        wps = 0;
        // The first path is child 0, since _Path_Number still holds its default of 0.
        point_to_follow = _Paths_Info.transform.GetChild (_Path_Number).transform;
        target = point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft [0];

        // Only this one object spawns coins and hurdles; other instances just follow paths.
        if (transform.name == ("Trainer (1)")) {
            StartCoroutine ("Generate_Coins");
            StartCoroutine ("Generate_Hurdles");
        }
    }

    void LoadAgain ()
    {
        Application.LoadLevel (Application.loadedLevel);
    }

    void OnCollisionEnter (Collision col)
    {
        if (col.collider.tag == ("Boggy") && transform.name == ("Trainer (1)") && !_Bullet_Pause) {
            // Clearing _goBlock makes UIManager.FixedUpdate show the game-over screen once; child
            // 1 and gravity are switched on alongside it, and the reload follows 3 seconds later.
            _UICanvas.GetComponent<UIManager> ()._goBlock = false;

            transform.GetChild (1).gameObject.SetActive (true);
            transform.GetComponent<Rigidbody> ().useGravity = true;
            Invoke ("LoadAgain", 3f);
            _Bullet_Pause = true;
        }
    }

    void FixedUpdate ()
    {
        if (!_Bullet_Pause) {
            speed = PlayerPrefs.GetFloat ("speed");
            _Switcher = _UICanvas.GetComponent<UIManager> ()._switcherValue;

            // Arrival is judged against the left-lane waypoint at wps, within 10 units, whichever
            // lane is active.
            if (Vector3.Distance (transform.position, point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft [wps]) < 10) {
                nextwp = true;
            }

            if (nextwp) {
                // Within 20 entries of a path's end, the index restarts and the next path child is
                // taken, wrapping to the first. Example: with 500 waypoints, wps 480 switches path
                // and becomes 16, while wps 464 just becomes 480.
                if (wps >= point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft.Length - 20) {
                    wps = 0;
                    if (_Path_Number < _Paths_Info.transform.childCount - 1) {
                        _Path_Number++;
                    } else {
                        _Path_Number = 0;
                    }
                    point_to_follow = _Paths_Info.transform.GetChild (_Path_Number).transform;
                }
                wps = wps + 16;
                nextwp = false;
            }

            fwd = transform.TransformDirection (transform.forward);

            // True selects the left list and false the right; a lane change moves the target at
            // once, not at the next waypoint.
            if (_Switcher) {
                target = point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft [wps];
            } else {
                target = point_to_follow.GetComponent<FollowVertMid> ()._WpointsRight [wps];
            }
            temp = target;
            move (move_T_F);
        }
    }

    /// <summary>
    /// Every 4 to 10 seconds, places a row of coins ahead of the vehicle by reusing the first
    /// children of coins by index. It then starts a fresh copy of itself, so the cycle keeps
    /// repeating.
    /// </summary>
    IEnumerator Generate_Coins ()
    {
        yield return new WaitForSeconds (UnityEngine.Random.Range (4f, 10f));
        if (this.transform.name == ("Trainer (1)")) {
            int temp_Coin_Pos = 0;
            // Range with int arguments excludes the upper bound, so this is 0 or 1, where 0 means
            // the left lane.
            boolCoin = UnityEngine.Random.Range (0, 2);
            // Skipped when fewer than 438 waypoints remain, because the row reaches index wps +
            // 437.
            if (wps < point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft.Length - 437) {
                temp_Coin_Pos = wps + 380;
                // Coins are taken from index 0 each time. The loop visits wps+350 to wps+437 in
                // steps of 3, which makes 30 coins, so coins needs at least 30 children. Example:
                // wps 100 gives waypoints 450, 453 … 537.
                if (wps > coin_count) {
                    coin_count = 0;
                    if (boolCoin == 0) {
                        for (int i = wps + 350; i < temp_Coin_Pos + 60; i += 3) {
                            coins.GetChild (coin_count).gameObject.SetActive (true);
                            coins.GetChild (coin_count).transform.position = point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft [i];
                            coin_count++;
                        }
                    } else {
                        for (int i = wps + 350; i < temp_Coin_Pos + 60; i += 3) {
                            coins.GetChild (coin_count).gameObject.SetActive (true);
                            coins.GetChild (coin_count).transform.position = point_to_follow.GetComponent<FollowVertMid> ()._WpointsRight [i];
                            coin_count++;
                        }
                    }
                }

            }
        }
        StartCoroutine ("Generate_Coins");
    }

    /// <summary>
    /// Uses the same timing and restart as Generate_Coins, but places two pooled hurdles in one
    /// randomly chosen lane, the first 300 waypoints ahead.
    /// </summary>
    IEnumerator Generate_Hurdles ()
    {
        yield return new WaitForSeconds (UnityEngine.Random.Range (4f, 10f));
        if (this.transform.name == ("Trainer (1)")) {
            int temp_Hurdle_Pos = 0;
            boolHurdle = UnityEngine.Random.Range (0, 2);
            // The second hurdle of the row stands at index wps + 900.
            if (wps < point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft.Length - 900) {
                temp_Hurdle_Pos = wps + 600;
                if (wps > hurdle_count) {
                    hurdle_count = 0;
                    if (boolHurdle == 0) {
                        for (int i = wps + 300; i < temp_Hurdle_Pos + 600; i += 600) {
                            // Each reused hurdle is re-armed: the object and its collider are
                            // enabled and all children are shown. Child 2 is hidden only after the
                            // foreach, which would otherwise have shown it again.
                            _Hurdles_Root.GetChild (hurdle_count).gameObject.SetActive (true);
                            _Hurdles_Root.GetChild (hurdle_count).GetComponent<BoxCollider> ().enabled = true;

                            foreach (Transform ch in _Hurdles_Root.GetChild(hurdle_count).transform)
                                ch.gameObject.SetActive (true);
                            _Hurdles_Root.GetChild (hurdle_count).GetChild (2).gameObject.SetActive (false);
                            
                            _Hurdles_Root.GetChild (hurdle_count).transform.position = point_to_follow.GetComponent<FollowVertMid> ()._WpointsLeft [i];
                            hurdle_count++;
                        }
                    } else {
                        for (int i = wps + 300; i < temp_Hurdle_Pos + 600; i += 600) {
                            _Hurdles_Root.GetChild (hurdle_count).gameObject.SetActive (true);
                            _Hurdles_Root.GetChild (hurdle_count).GetComponent<BoxCollider> ().enabled = true;

                            foreach (Transform ch in _Hurdles_Root.GetChild(hurdle_count).transform)
                                ch.gameObject.SetActive (true);
                            _Hurdles_Root.GetChild (hurdle_count).GetChild (2).gameObject.SetActive (false);
                            
                            _Hurdles_Root.GetChild (hurdle_count).transform.position = point_to_follow.GetComponent<FollowVertMid> ()._WpointsRight [i];
                            hurdle_count++;
                        }
                    }
                }

            }
        }
        StartCoroutine ("Generate_Hurdles");
    }

    /// <summary>
    /// A trigger whose tag contains "stat" switches the camera and helper animations only for
    /// "Trainer (1)", while coin pickup works for any follower. Collected coins are deactivated
    /// until Generate_Coins reuses them.
    /// </summary>
    void OnTriggerEnter (Collider col)
    {
        if (transform.name == "Trainer (1)" && col.tag.Contains ("stat")) {
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().Target.transform.
            GetComponent<Animation> ().CrossFade ("camanima2");
            FindObjectOfType<Ticker> ().transform.
            GetComponent<Animation> ().Play ("helpani");
        }
        if (col.tag == "Coin") {
            col.gameObject.SetActive (false);
            // The count is kept in PlayerPrefs so that UIManager.Update can display it.
            PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + 1);
            AudioSource.PlayClipAtPoint (coin_sound, col.transform.position);
            print (PlayerPrefs.GetInt ("coins"));
        } 
    }

    void OnTriggerExit (Collider col)
    {
        if (transform.name == "Trainer (6)" && col.tag.Contains ("stat")) {
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().Target.transform.
            GetComponent<Animation> ().CrossFade ("camanima2");
        }
    }

    /// <summary>
    /// Moves forward along the object's local z by speed times the step time, then faces the
    /// target. Quaternion.Slerp clamps its factor to 1, so 15 sets the rotation straight to the
    /// look direction on every step.
    /// </summary>
    void move (bool move)
    {
        if (move) {
            transform.Translate (0, 0, PlayerPrefs.GetFloat ("speed") * Time.deltaTime);
            rotation = Quaternion.LookRotation (temp - transform.position);
            transform.rotation = Quaternion.Slerp (transform.rotation, rotation, 15);
        }
    }
}
