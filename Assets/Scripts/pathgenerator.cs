/*
 * Keeps scenery ahead of the train with three slots, _1, _11 and _111, each holding a sea, hill,
 * snow and desert variant. Start shows one theme in every slot, picked by the sea, hill and snow
 * prefs in that order, or at random when the random pref is 1. Each time a Train-tagged collider
 * hits this trigger, the trigger moves ahead and one slot that has fallen behind the train is
 * carried forward. In random mode the themes of slots behind the train are changed first. The
 * chosen theme is saved in currentActivePath as 1 sea, 2 hill, 3 snow or 4 desert.
 */
using UnityEngine;

public class pathgenerator : MonoBehaviour {
	
	private int count;
	private int rndm;
	
	public GameObject desert_1;
	public GameObject desert_11;
	public GameObject desert_111;

	public GameObject snow_1;
	public GameObject snow_11;
	public GameObject snow_111;

	public GameObject hill_1;
	public GameObject hill_11;
	public GameObject hill_111;

	public GameObject sea_1;
	public GameObject sea_11;
	public GameObject sea_111;

	// Use this for initialization
	void Start (){
		// Because desert is set to 1 before the checks below, desert is the fallback theme when
		// sea, hill, snow and random are not 1.
		PlayerPrefs.SetInt("desert",1);
		// trigcounter counts train passes in this run. random_path_activate uses it to decide when
		// to draw a new theme.
		PlayerPrefs.SetInt("trigcounter",0);

		// Every variant is hidden first, so exactly one theme is visible in each slot after the
		// checks below.
		sea_1.SetActive(false);
		sea_11.SetActive(false);
		sea_111.SetActive(false);
		
		hill_1.SetActive(false);
		hill_11.SetActive(false);
		hill_111.SetActive(false);

		snow_1.SetActive(false);
		snow_11.SetActive(false);
		snow_111.SetActive(false);

		desert_1.SetActive(false);
		desert_11.SetActive(false);
		desert_111.SetActive(false);

		if(PlayerPrefs.GetInt("sea") == 1){
			sea_1.SetActive(true);
			sea_11.SetActive(true);
			sea_111.SetActive(true);
		}
		else if(PlayerPrefs.GetInt("hill") == 1){
			hill_1.SetActive(true);
			hill_11.SetActive(true);
			hill_111.SetActive(true);
		}
		else if(PlayerPrefs.GetInt("snow") == 1){
			snow_1.SetActive(true);
			snow_11.SetActive(true);
			snow_111.SetActive(true);
		}
		else if(PlayerPrefs.GetInt("desert") == 1 && PlayerPrefs.GetInt("random") != 1){
			desert_1.SetActive(true);
			desert_11.SetActive(true);
			desert_111.SetActive(true);
		}
		else if(PlayerPrefs.GetInt("random") == 1)
		{
			// The integer overload of Random.Range excludes the upper bound, so temprndm is 1 to 4
			// and one of the four branches always runs.
			int temprndm = Random.Range(1,5);
			
			if(temprndm == 1){

				PlayerPrefs.SetInt("currentActivePath", 1);

				sea_1.SetActive(true);
				sea_11.SetActive(true);
				sea_111.SetActive(true);
				// rndm keeps the starting theme, and random_path_activate reuses it until
				// trigcounter reaches a multiple of 6.
				rndm = 1;

			}
			else if(temprndm == 2){
				PlayerPrefs.SetInt("currentActivePath", 2);

				hill_1.SetActive(true);
				hill_11.SetActive(true);
				hill_111.SetActive(true);

				rndm = 2;
			}
			else if(temprndm == 3){
				PlayerPrefs.SetInt("currentActivePath", 3);

				snow_1.SetActive(true);
				snow_11.SetActive(true);
				snow_111.SetActive(true);

				rndm = 3;
			}
			else if(temprndm == 4){
				PlayerPrefs.SetInt("currentActivePath", 4);

				desert_1.SetActive(true);
				desert_11.SetActive(true);
				desert_111.SetActive(true);

				rndm = 4;
			}
		}	
	}

	void OnTriggerEnter(Collider col) 
	{
		if(col.GetComponent<Collider>().tag == "Train"){

			PlayerPrefs.SetInt("trigcounter", PlayerPrefs.GetInt("trigcounter")+1);

			// The trigger moves one slot length, 54.651, along its local z axis, so the next pass
			// fires one slot further on.
			transform.Translate(0f,0f,54.651f);

			// Themes are changed before the recycling below, so a slot already behind the train
			// gets its new variant and is then moved ahead in the same pass.
			if(PlayerPrefs.GetInt("random") == 1)
			{
				random_path_activate();
			}
			
			// A slot more than 50 units behind the train has all four of its theme objects moved
			// 163.953 (3 × 54.651) forward. The else-if chain moves at most one slot per trigger.
			if(sea_1.transform.position.z < GameObject.FindGameObjectWithTag("Train").transform.position.z - 50)
			{
				sea_1.transform.Translate(0f,0f,163.953f);
				hill_1.transform.Translate(0f,0f,163.953f);
				snow_1.transform.Translate(0f,0f,163.953f);
				desert_1.transform.Translate(0f,0f,163.953f);
			}

			else if(sea_11.transform.position.z < GameObject.FindGameObjectWithTag("Train").transform.position.z - 50)
			{
				sea_11.transform.Translate(0f,0f,163.953f);
				hill_11.transform.Translate(0f,0f,163.953f);
				snow_11.transform.Translate(0f,0f,163.953f);
				desert_11.transform.Translate(0f,0f,163.953f);
			}

			else if(sea_111.transform.position.z < GameObject.FindGameObjectWithTag("Train").transform.position.z - 50)
			{
				sea_111.transform.Translate(0f,0f,163.953f);
				hill_111.transform.Translate(0f,0f,163.953f);
				snow_111.transform.Translate(0f,0f,163.953f);
				desert_111.transform.Translate(0f,0f,163.953f);
			}

		}
	}

	void random_path_activate()
	{

		// A new theme is drawn only on every sixth pass. At trigcounter 6 or 12 a new value from 1
		// to 4 is drawn, and passes 7 to 11 keep the previous one.
		if(PlayerPrefs.GetInt("trigcounter")%6 == 0){
			rndm = Random.Range(1,5);
		}

		// Each slot is tested on its own, so every slot more than 50 units behind the train gets
		// the same rndm theme.
		if(sea_1.transform.position.z < GameObject.FindGameObjectWithTag("Train").transform.position.z - 50)
		{
			// All four variants are hidden before the matching one is shown, so only one theme
			// stays visible in the slot.
			sea_1.SetActive(false);
			hill_1.SetActive(false);
			snow_1.SetActive(false);
			desert_1.SetActive(false);

			if(rndm == 1)
			{
				sea_1.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 1);
			}
			else if(rndm == 2)
			{
				hill_1.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 2);
			}
			else if(rndm == 3)
			{
				snow_1.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 3);
			}
			else if(rndm == 4)
			{
				desert_1.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 4);
			}
		}

		if(sea_11.transform.position.z < GameObject.FindGameObjectWithTag("Train").transform.position.z - 50)
		{
			sea_11.SetActive(false);
			hill_11.SetActive(false);
			snow_11.SetActive(false);
			desert_11.SetActive(false);
			
			if(rndm == 1)
			{
				sea_11.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 1);
			}
			else if(rndm == 2)
			{
				hill_11.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 2);
			}
			else if(rndm == 3)
			{
				snow_11.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 3);
			}
			else if(rndm == 4)
			{
				desert_11.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 4);
			}
		}

		if(sea_111.transform.position.z < GameObject.FindGameObjectWithTag("Train").transform.position.z - 50)
		{
			sea_111.SetActive(false);
			hill_111.SetActive(false);
			snow_111.SetActive(false);
			desert_111.SetActive(false);
			
			if(rndm == 1)
			{
				sea_111.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 1);
			}
			else if(rndm == 2)
			{
				hill_111.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 2);
			}
			else if(rndm == 3)
			{
				snow_111.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 3);
			}
			else if(rndm == 4)
			{
				desert_111.SetActive(true);
				PlayerPrefs.SetInt("currentActivePath", 4);
			}
		}
	}
}
