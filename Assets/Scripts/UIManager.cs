/*
 * Handles the in-game HUD and the pause, restart, level and camera buttons. It turns the race and
 * brake button states into changes of the "speed" PlayerPrefs value, which PathFollower reads each
 * fixed step. Button methods only set flags or fields; FixedUpdate applies the speed ramp and,
 * when PathFollower clears _goBlock, shows the game-over screen once. PlayerPrefs is the shared
 * store for score, coins, hurdles, speed and level progress, and several keys are reset at scene
 * start. Camera buttons cycle _cam_Mode and hand the main camera's grandparent between AutoCam and
 * LookTar control.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.Cameras;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by Brake_Down or Brake_Value_ON; FixedUpdate reads it and lowers speed by 1 per step
    /// while it is set.
    /// </summary>
    public bool _Brake_Value;
    /// <summary>
    /// Held while the race button is down; FixedUpdate adds 1 to speed per step while it is set.
    /// </summary>
    public bool _Race_Value;
    Transform _Bullet_Head;

    public GameObject _GO;
    public GameObject _Paused;
    public GameObject _Loading;
    public GameObject _TSI;

    public Text _score;
    public Text _best;
    public Text _coins;
    public Text _hurdles;
    /// <summary>
    /// Camera mode cycled by Cam_Change from 0 to 1 to 2 and back to 0, with 3 also leading back to
    /// 0; _Cam_Switcher acts only in modes 1 and 3.
    /// </summary>
    public int _cam_Mode;
    /// <summary>
    /// Read by PathFollower each fixed step: true follows the left waypoint list and false the
    /// right.
    /// </summary>
    public bool _switcherValue = true;
    /// <summary>
    /// Cleared by PathFollower on a crash; FixedUpdate then shows the game-over screen and sets the
    /// flag again, so the screen appears once per clear.
    /// </summary>
    public bool _goBlock = true;

    void Awake ()
    {
        PlayerPrefs.SetInt ("GameOver_Condition", 0);
        PlayerPrefs.SetInt ("StationsPassed", 0);
        PlayerPrefs.SetInt ("TotalStationsInLevel", PlayerPrefs.GetInt ("CurentLevels"));
    }

    // Use this for initialization
    void Start ()
    {
        _goBlock = true;
        // The camera switcher positions the camera around this object, so a "Trainer (1)" must
        // exist when the scene starts.
        _Bullet_Head = GameObject.Find ("Trainer (1)").transform;
        
        PlayerPrefs.SetInt ("currentScore", 0);
        PlayerPrefs.SetInt ("coins", 0);
        PlayerPrefs.SetInt ("hurdles", 0);
    }

    void Update ()
    {
        // Refreshed every frame from PlayerPrefs, because other scripts write these counts there.
        _score.text = PlayerPrefs.GetInt ("score").ToString ();
        _coins.text = PlayerPrefs.GetInt ("coins").ToString ();
        _hurdles.text = PlayerPrefs.GetInt ("hurdles").ToString ();
    }

    public void Switch_Lane_To_Right ()
    {
        _switcherValue = false;
    }

    public void Switch_Lane_To_Left ()
    {
        _switcherValue = true;
    }

    public void Restart ()
    {
        // Time scale is restored because Paused sets it to 0, and the global scale would otherwise
        // carry into the reloaded level.
        Time.timeScale = 1f;
        _Loading.SetActive (true);
        Application.LoadLevel (Application.loadedLevel); // load the current level
    }

    public void GameOver_Restart ()
    {
        // The scale must be 1 before waiting, since WaitForSeconds uses scaled time and would
        // never finish at scale 0.
        Time.timeScale = 1f;
        print ("wow");
        _Loading.SetActive (true);
        StartCoroutine ("Restart_wait");
    }

    public void GameOver_Next ()
    {
        // Level 15 is the last one, so Next does nothing once the current level reaches it.
        if (PlayerPrefs.GetInt ("CurentLevels") < 15) {
            _Loading.SetActive (true);
            PlayerPrefs.SetInt ("CurentLevels", PlayerPrefs.GetInt ("CurentLevels") + 1);
            Application.LoadLevel ("Level1");
        }
    }

    IEnumerator Restart_wait ()
    {
        yield return new WaitForSeconds (3);
        print ("hellwow");
        Application.LoadLevel (Application.loadedLevel);
    }

    public void Paused ()
    {
        AdMediator.showInterstitial();
        Camera.main.GetComponent<AudioSource>().volume = 0.2f;
        _Paused.SetActive (true);
        // Scale 0 stops FixedUpdate here and in PathFollower, freezing movement and the speed ramp
        // until another button restores the scale.
        Time.timeScale = 0;
    }

    public void Resume ()
    {
        Time.timeScale = 1f;
        Camera.main.GetComponent<AudioSource>().volume = 1f;
        _Paused.SetActive (false);
    }

    public void Menu ()
    {
        Time.timeScale = 1f;
        Camera.main.GetComponent<AudioSource>().volume = 1f;
        _GO.SetActive (false);
        _Paused.SetActive (false);
        _Loading.SetActive (true);
        Application.LoadLevel ("Menu");
    }

    public void Brake_Value_ON ()
    {
        _Brake_Value = true;
    }

    public void Brake_Value_OFF ()
    {
        // Stops any scheduled loopBack calls, so speed stops falling once the brake is released.
        CancelInvoke ("loopBack");
        _Brake_Value = false;
    }

    public void loopBack ()
    {
        // Lowers speed by 1 only when it lies strictly between 1 and 130; at 1 or below, it is
        // left as it is.
        if ((PlayerPrefs.GetFloat ("speed") < 130) && (PlayerPrefs.GetFloat ("speed") > 1)) {
            PlayerPrefs.SetFloat ("speed", PlayerPrefs.GetFloat ("speed") - 1);
            
        }
    }

    /// <summary>
    /// Mode 1 places the camera rig at a wide random offset around Trainer (1) (x −40..40, y
    /// 20..40, z −60..80), and mode 3 at a close one. Both hand control from AutoCam to LookTar,
    /// aimed at child 4 of the trainer's parent. Any other mode changes nothing.
    /// </summary>
    public void _Cam_Switcher ()
    {
        if (_cam_Mode == 1) {
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().enabled = false;
            Camera.main.transform.parent.transform.parent.GetComponent<LookTar> ().enabled = true;
            Camera.main.transform.parent.transform.parent.transform.position = new Vector3 (_Bullet_Head.position.x + Random.Range (-40f, 40f), _Bullet_Head.position.y + Random.Range (20f, 40f), _Bullet_Head.position.z + Random.Range (-60f, 80f));
            Camera.main.transform.parent.transform.parent.transform.
            GetComponent<LookTar> ()._target = _Bullet_Head.transform.parent.transform.
                                               GetChild (4).transform;
        } else if (_cam_Mode == 3) {
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().enabled = false;
            Camera.main.transform.parent.transform.parent.GetComponent<LookTar> ().enabled = true;
            Camera.main.transform.parent.transform.parent.transform.
            GetComponent<LookTar> ()._target = _Bullet_Head.transform.parent.transform.
                                               GetChild (4).transform;
            // Range(1f, 1f) always returns 1, so the close view sits exactly 1 unit above the
            // trainer.
            Camera.main.transform.parent.transform.parent.transform.position = new Vector3 (_Bullet_Head.position.x + Random.Range (-2f, 5f), _Bullet_Head.position.y + Random.Range (1f, 1f), _Bullet_Head.position.z + Random.Range (-2f, 5f));
        }
    }

    public void Race_Down ()
    {
        _Race_Value = true;
    }

    public void Race_Up ()
    {
        _Race_Value = false;
    }

    public void Brake_Down ()
    {
        _Brake_Value = true;
    }

    public void Brake_Up ()
    {
        _Brake_Value = false;
    }

    public void Cam_Change ()
    {

        // From 0 to 1: starts the wide random view now and re-randomizes it every second after 6
        // seconds. Any earlier repeat is cancelled first, so repeats never stack.
        if (_cam_Mode == 0) {
            _cam_Mode = 1;
            CancelInvoke ("_Cam_Switcher");
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().Target.transform.
            GetComponent<Animation> ().Stop ("camanima");

            _Cam_Switcher ();
            InvokeRepeating ("_Cam_Switcher", Random.Range (6f, 6f), 1f);
        } else if (_cam_Mode == 1) {
            // From 1 to 2: stops the repeats and gives control back to AutoCam with the camanima
            // animation.
            _cam_Mode = 2;
            CancelInvoke ("_Cam_Switcher");
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().enabled = true;
            Camera.main.transform.parent.transform.parent.GetComponent<LookTar> ().enabled = false;

            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().Target.transform.
            GetComponent<Animation> ().CrossFade ("camanima");


        } else if (_cam_Mode == 2) {
            // From 2 (or 3) back to 0: _Cam_Switcher does nothing in mode 0, so whichever camera
            // component was enabled stays in charge.
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().Target.transform.
            GetComponent<Animation> ().Stop ("camanima");
            _cam_Mode = 0;
            _Cam_Switcher ();
        } else if (_cam_Mode == 3) {
            _cam_Mode = 0;
            Camera.main.transform.parent.transform.parent.GetComponent<AutoCam> ().Target.transform.
            GetComponent<Animation> ().Stop ("camanima");
            _Cam_Switcher ();
        }
    }

    void FixedUpdate ()
    {
        if (!_goBlock) {
            // Runs once per crash: the game-over root is shown, and GameOver_Condition picks the
            // panel inside it (1 shows child 0, 2 shows child 1, any other value shows neither).
            _GO.SetActive (true);
            // Elapsed time is split for display; 125 seconds shows as "2:05".
            int elapsed = (int)Time.timeSinceLevelLoad;
            int min = (elapsed / 60);
            int sec = elapsed % 60;
            
            if (PlayerPrefs.GetInt ("GameOver_Condition") == 1) {
                AdMediator.showInterstitial();
                _GO.transform.GetChild (0).gameObject.SetActive (true);
                // The next level is unlocked only when the current level is the highest one
                // unlocked, so replaying an earlier level unlocks nothing.
                if (PlayerPrefs.GetInt ("UnlockedLevel") == PlayerPrefs.GetInt ("CurentLevels")) {
                    PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
                }
                _GO.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = min.ToString () + ":" + sec.ToString ("00");
                _GO.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("score").ToString ();
                _TSI.SetActive (false);
                // ACU counts game overs modulo 4, going 0, 1, 2, 3 and back to 0; any other value
                // is left unchanged.
                if (PlayerPrefs.GetInt ("ACU") == 0) {
                    PlayerPrefs.SetInt ("ACU", 1);
                } else if (PlayerPrefs.GetInt ("ACU") == 1) {
                    PlayerPrefs.SetInt ("ACU", 2);
                } else if (PlayerPrefs.GetInt ("ACU") == 2) {
                    PlayerPrefs.SetInt ("ACU", 3);
                } else if (PlayerPrefs.GetInt ("ACU") == 3) {
                    PlayerPrefs.SetInt ("ACU", 0);
                }
            } else if (PlayerPrefs.GetInt ("GameOver_Condition") == 2) {
                AdMediator.showInterstitial();
                _GO.transform.GetChild (1).gameObject.SetActive (true);
                _GO.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = min.ToString () + ":" + sec.ToString ("00");
                _GO.transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("score").ToString ();
                _TSI.SetActive (false);
                if (PlayerPrefs.GetInt ("ACU") == 0) {
                    PlayerPrefs.SetInt ("ACU", 1);
                } else if (PlayerPrefs.GetInt ("ACU") == 1) {
                    PlayerPrefs.SetInt ("ACU", 2);
                } else if (PlayerPrefs.GetInt ("ACU") == 2) {
                    PlayerPrefs.SetInt ("ACU", 3);
                } else if (PlayerPrefs.GetInt ("ACU") == 3) {
                    PlayerPrefs.SetInt ("ACU", 0);
                }
            }

            // Reset so the block above runs only once, until PathFollower clears the flag again.
            _goBlock = true;
        }

        if (_Race_Value) {
            // Speed rises in whole steps from 0, so this cap stops it at 129. Example: holding
            // race from 0 reaches 50 after 50 fixed steps.
            if (PlayerPrefs.GetFloat ("speed") < 129) {
                PlayerPrefs.SetFloat ("speed", PlayerPrefs.GetFloat ("speed") + 1);
            }
        }

        if (_Brake_Value) {
            // Brake lowers speed by 1 per step down to 0; if both buttons are held, the two
            // changes largely cancel out.
            if ((PlayerPrefs.GetFloat ("speed") < 130) && (PlayerPrefs.GetFloat ("speed") >= 1)) {
                PlayerPrefs.SetFloat ("speed", PlayerPrefs.GetFloat ("speed") - 1);

            }

        }
    }
}
