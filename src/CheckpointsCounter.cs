/*
 * Moves one trigger checkpoint along a fixed route for the current level and ends the level when
 * the route is done. The level comes from the PlayerPrefs key "LevelNumber", which
 * LevelsButtonClick in MAinButtonControl writes before loading the play scene. Start places the
 * checkpoint at its first spot. Each time the player car enters the trigger, OnTriggerEnter raises
 * Counter and calls CheckPointsCounter again, which resets the countdown in
 * PlaySceneController.TimeLeft and moves the checkpoint to the next spot. On the last pass it sets
 * the shared static IsLevelComplete and disables its own BoxCollider so no further entries are
 * counted.
 */
using UnityEngine;


public class CheckpointsCounter : MonoBehaviour
{
  
	/// <summary>
	/// Counts checkpoints passed this run. It starts at 0 and goes up by one on each player entry.
	/// Nothing here resets it, since the component is rebuilt when the scene loads.
	/// </summary>
	int Counter;
	/// <summary>
	/// Static, so it is shared with other classes and outlives this component. It is set to true
	/// here on the final checkpoint, and nothing in this class sets it back to false.
	/// </summary>
	public static bool IsLevelComplete;
    bool IsTime;
    /// <summary>
    /// Activated only on levels 3 and 9. Every other level leaves it in whatever state the scene
    /// gave it, and a missing reference throws only on those two levels.
    /// </summary>
    public GameObject RoadNetwork; 
    /// <summary>
    /// Receives this checkpoint object once, in Start. Later steps move this same object rather
    /// than replacing it, so the reference it was handed still names the current checkpoint.
    /// </summary>
    public LookAtCheckPoint lookatcp;
   
    /// <summary>
    /// Start runs once when the scene loads, so the first placement happens before any trigger
    /// entry can be counted.
    /// </summary>
    void Start()
    {
	   
        // Runs with Counter at 0, so no numbered branch matches and the checkpoint sits at the
        // level's start position with the timer set to the level's limit.
        CheckPointsCounter();
        print(PlayerPrefs.GetInt("LevelNumber"));
        lookatcp.SetCheckPoint(this.gameObject);
            

    }

  
    void Update()
    {
    }
    /// <summary>
    /// Only objects tagged PlayerCar count, and any other collider entering the trigger is ignored.
    /// Each qualifying entry raises Counter by one before the route is re-evaluated, so Counter
    /// equals the number of checkpoints passed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {      
        if (other.gameObject.tag == "PlayerCar")
        {
			print("ggggg");
			Counter++;
			CheckPointsCounter();
        }
    }
    /// <summary>
    /// Rebuilds the route state from Counter on each call rather than stepping from the last
    /// position. Every level block first writes its time limit and start position, then a matching
    /// Counter branch overrides the position or finishes the level. Only the block whose number
    /// equals LevelNumber runs; for any other value nothing changes, the timer is not set and the
    /// level never completes. Because the limit is rewritten on each call, passing a checkpoint
    /// refills the countdown rather than adding to it.
    /// </summary>
    public void CheckPointsCounter() 
    {
        //Level 1 *********************************************
        if (PlayerPrefs.GetInt("LevelNumber") == 1)
        {
            // Level 1 gives 30 seconds per leg. Trace: Counter 1 moves the checkpoint to (566,
            // 48.4, 1499), Counter 2 moves it to (684, 23.4, 1369.5), and Counter 3 ends the
            // level, so three passes are needed.
            PlaySceneController.TimeLeft = 30f;
            // Base position written before the Counter checks. On the completing pass no branch
            // overrides it, so the disabled checkpoint is left back at this start spot.
            transform.gameObject.transform.position = new Vector3(566.0f, 9.0f, 1293.0f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(566.0f, 48.4f, 1499.0f);
            }
            else
                if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(684.0f, 23.4f, 1369.5f);
            }
            else
                if (Counter == 3)
            {
                // Completion needs both steps. The flag is what other classes can read, and
                // disabling the collider stops OnTriggerEnter so Counter cannot climb past the
                // last branch.
                IsLevelComplete = true;
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        // Level 2 ***********************************
        if (PlayerPrefs.GetInt("LevelNumber") == 2)
        {
            PlaySceneController.TimeLeft = 50f;
            transform.gameObject.transform.position = new Vector3(396.2f, 43.0f,1642.9f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(507.0f, 40.0f, 1602.6f);
            }
            else if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(415.2f, 60f, 1484.1f);
            }
            else
                if (Counter == 3)
            {
                IsLevelComplete = true;
                GetComponent<BoxCollider>().enabled = false;
                // Level 2 alone also writes the PlayerPrefs string "Level" as "Level1" when it
                // completes.
                PlayerPrefs.SetString("Level", "Level1");
            }
        }
        //Level 3 *********************************
        if (PlayerPrefs.GetInt("LevelNumber") == 3)
        {
            PlaySceneController.TimeLeft = 40f;
			// Runs on every call for level 3, not only at start.
			RoadNetwork.SetActive(true);
            transform.gameObject.transform.position = new Vector3(1274.6f, 50.5f, 604.2f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(1334.92f, 45.7f, 598);
            }
            else if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(1377.2f, 36.1f, 633.34f);
            }
            else
                if (Counter == 3)
            {
                transform.gameObject.transform.position = new Vector3(1411, 10.4f, 706.3f);
            }
            else
                if (Counter == 4)
            {
                // Level 3 has four legs, so completion comes on the fourth pass instead of the
                // third.
                IsLevelComplete = true;
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        //Level 4 *********************************
        if (PlayerPrefs.GetInt("LevelNumber") == 4)
        {
            // Worked example for level 4: after the first pass Counter is 1, TimeLeft goes back to
            // 35 and the checkpoint jumps to (996, 1.8, 1245). The fourth pass completes the
            // level.
            PlaySceneController.TimeLeft = 35f;
            transform.gameObject.transform.position = new Vector3(883f, 3.1f, 1438f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(996f, 1.8f, 1245f);
            }
            else if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(1409f, 5.7f, 1149f);
            }
            else if (Counter == 3)
            {
                transform.gameObject.transform.position = new Vector3(1192f, 3.1f, 1637f);
            }
            else if (Counter == 4)
            {
                IsLevelComplete = true;
                GetComponent<BoxCollider>().enabled = false;

            }
        }
        //Level 5 *********************************
        if (PlayerPrefs.GetInt("LevelNumber") == 5)
        {
            PlaySceneController.TimeLeft = 40f;
            transform.gameObject.transform.position = new Vector3(1648f, 15f, 1242f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(1389f, 11f, 1541f);
            }
            if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(1106f, 2.6f, 1579f);
            }
            else if (Counter == 3)
            {
                transform.gameObject.transform.position = new Vector3(1145f, 11f, 1330f);
            }
            else if (Counter == 4)
            {
                transform.gameObject.transform.position = new Vector3(1412f, 8.2f, 1388f);
            }
            else if (Counter == 5)
            {
                transform.gameObject.transform.position = new Vector3(893f, 5f, 1357f);
            }
            else
                if (Counter == 6)
            {
                // Level 5 completes on the sixth pass, after five moves away from the start spot.
                IsLevelComplete = true;
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        //Level 6 *********************************
        if (PlayerPrefs.GetInt("LevelNumber") == 6)
        {
            PlaySceneController.TimeLeft = 40f;
            transform.gameObject.transform.position = new Vector3(422f, 38f, 1512f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(476f, 32f, 1596f);
            }
            if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(364f, 32f, 1578f);
            }
            if (Counter == 3)
            {
                transform.gameObject.transform.position = new Vector3(396f, 41.2f, 1659f);
            }
            else if (Counter == 4)
            {
                transform.gameObject.transform.position = new Vector3(506f, 41f, 1603f);
            }
            else
                if (Counter == 5)
            {
                IsLevelComplete = true;
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        //Level 7 *********************************
        if (PlayerPrefs.GetInt("LevelNumber") == 7)
        {
            PlaySceneController.TimeLeft = 30f;
            transform.gameObject.transform.position = new Vector3(201.7f, 52f, 730.9f);
            if (Counter == 1)
            {
                transform.gameObject.transform.position = new Vector3(203.92f, 46.8f, 693);
            }
            else if (Counter == 2)
            {
                transform.gameObject.transform.position = new Vector3(255.3f, 31.4f, 614.34f);
            }
            else if (Counter == 3)
            {
                transform.gameObject.transform.position = new Vector3(377f, 33.4f, 555.9f);
            }
			
			else if (Counter == 4)
			{
				transform.gameObject.transform.position = new Vector3(356, 9.4f, 409.4f);
			}
            else if (Counter == 5)
            {
                transform.gameObject.transform.position = new Vector3(230, 18.7f, 230.9f);
            }
			else
				if (Counter == 6)
			{
				IsLevelComplete = true;
				GetComponent<BoxCollider>().enabled = false;
			}
        }
		
        //Level 8 *********************************
			if (PlayerPrefs.GetInt("LevelNumber") == 8)
			{
				PlaySceneController.TimeLeft = 55f;
				// Level 8 starts from the same spot as level 4, (883, 3.1, 1438), but follows a
				// different route and allows 55 seconds.
				transform.gameObject.transform.position = new Vector3(883f, 3.1f, 1438f);
				if (Counter == 1)
				{
					transform.gameObject.transform.position = new Vector3(356f, 24.2f, 808);
				}
				else if (Counter == 2)
				{
					transform.gameObject.transform.position = new Vector3(994, 16.1f, 366);
				}
				else if (Counter == 3)
				{
					transform.gameObject.transform.position = new Vector3(1249, 3.1f, 1438);
				}
				else if (Counter == 4)
				{
					transform.gameObject.transform.position = new Vector3(1542, 8.3f, 1067);
				}

				else if (Counter == 5)
				{
					IsLevelComplete = true;
					GetComponent<BoxCollider>().enabled = false;

				}
			}
        //Level 9 *********************************
			if (PlayerPrefs.GetInt("LevelNumber") == 9)
			{
				// Like level 3, level 9 turns on RoadNetwork, and it starts almost at the same
				// spot, (1274.7, 50, 604.2).
				RoadNetwork.SetActive(true);
				PlaySceneController.TimeLeft = 45f;
				transform.gameObject.transform.position = new Vector3(1274.7f, 50f, 604.2f);
				if (Counter == 1)
				{
					transform.gameObject.transform.position = new Vector3(1418.2f, 11.5f, 696.7f);
				}
				else if (Counter == 2)
				{
					transform.gameObject.transform.position = new Vector3(1416.9f, 4.7f, 1009.14f);
				}
				else
					if (Counter == 3)
				{
					transform.gameObject.transform.position = new Vector3(1463, 3.4f, 1304);
				}
				else if (Counter == 4)
				{
					transform.gameObject.transform.position = new Vector3(1243, 4.6f, 1468.5f);
				}

				else
					if (Counter == 5)
				{
					IsLevelComplete = true;
					GetComponent<BoxCollider>().enabled = false;
				}
			}
			
        //Level 10 *********************************
				if (PlayerPrefs.GetInt("LevelNumber") == 10)
				{
					PlaySceneController.TimeLeft = 45f;
					transform.gameObject.transform.position = new Vector3(422.4f, 31.4f, 1573.2f);
					if (Counter == 1)
					{
						transform.gameObject.transform.position = new Vector3(522.8f, 11.3f, 1330.2f);
					}
					else if (Counter == 2)
					{
						transform.gameObject.transform.position = new Vector3(417.8f, 50.7f, 1491.2f);
					}
					else if (Counter == 3)
					{
						transform.gameObject.transform.position = new Vector3(407, 31.1f, 1155);
					}
					else if (Counter == 4)
					{
						transform.gameObject.transform.position = new Vector3(393, 42.6f, 1658.6f);
					}

					else
						if (Counter == 5)
					{
						IsLevelComplete = true;
						GetComponent<BoxCollider>().enabled = false;
					}
				}
				
				
	   //Level 11 *********************************
				if (PlayerPrefs.GetInt("LevelNumber") == 11)
				{
					// Level 11 has the longest limit, 60 seconds, and completes on the seventh
					// pass.
					PlaySceneController.TimeLeft = 60f;
					transform.gameObject.transform.position = new Vector3(1670, 19, 1063);
					if (Counter == 1)
					{
						transform.gameObject.transform.position = new Vector3(1670, 23.5f, 1678);
					}
					else if (Counter == 2)
					{
						transform.gameObject.transform.position = new Vector3(879, 2, 1678);
					}
					else if (Counter == 3)
					{
						transform.gameObject.transform.position = new Vector3(444, 27.4f, 994);
					}
					else if (Counter == 4)
					{
						transform.gameObject.transform.position = new Vector3(1376, 6.4f, 762);
					}
					else if (Counter == 5)
					{
						transform.gameObject.transform.position = new Vector3(446, 35.7f, 534);
					}
					else if (Counter == 6)
					{
						transform.gameObject.transform.position = new Vector3(1268, 20, 1257);
					}
					else
						if (Counter == 7)
					{
						IsLevelComplete = true;
						GetComponent<BoxCollider>().enabled = false;
					}
				}
				
	   //Level 12 *********************************
				if (PlayerPrefs.GetInt("LevelNumber") == 12)
				{
					PlaySceneController.TimeLeft = 45f;
					transform.gameObject.transform.position = new Vector3(986f, 7.6f, 1658.6f);
					if (Counter == 1)
					{
						transform.gameObject.transform.position = new Vector3(654, 41.2f, 1684);
					}
					else if (Counter == 2)
					{
						transform.gameObject.transform.position = new Vector3(407, 31, 1155);
					}
					else if (Counter == 3)
					{
						transform.gameObject.transform.position = new Vector3(393.3f, 42.6f, 1658.6f);
					}
					else if (Counter == 4)
					{
						transform.gameObject.transform.position = new Vector3(578, 11.3f, 1330);
					}
					else if (Counter == 5)
					{
						// The fifth position equals the start position, so the route ends where it
						// began.
						transform.gameObject.transform.position = new Vector3(986, 7.6f, 1658.6f);
					}
					else
					if (Counter == 6)
					{
						IsLevelComplete = true;
						GetComponent<BoxCollider>().enabled = false;
					}
				}
				
		   //Level 13 *********************************
				if (PlayerPrefs.GetInt("LevelNumber") == 13)
				{
					PlaySceneController.TimeLeft = 35f;
					// Level 13 reuses level 7's five checkpoint positions in the same order. Only
					// the start spot and the 35-second limit differ.
					transform.gameObject.transform.position = new Vector3(152.7f, 60f, 702.9f);
					if (Counter == 1)
					{
						transform.gameObject.transform.position = new Vector3(203.92f, 46.8f, 693);
					}
					else if (Counter == 2)
					{
						transform.gameObject.transform.position = new Vector3(255.3f, 31.4f, 614.34f);
					}
					else if (Counter == 3)
					{
						transform.gameObject.transform.position = new Vector3(377f, 33.4f, 555.9f);
					}
			
					else if (Counter == 4)
					{
						transform.gameObject.transform.position = new Vector3(356, 9.4f, 409.4f);
					}
					else if (Counter == 5)
					{
						transform.gameObject.transform.position = new Vector3(230, 18.7f, 230.9f);
					}
					else
						if (Counter == 6)
					{
						IsLevelComplete = true;
						GetComponent<BoxCollider>().enabled = false;
					}
				}
				
		 //Level 14 *********************************
				if (PlayerPrefs.GetInt("LevelNumber") == 14)
				{
					PlaySceneController.TimeLeft = 55f;
					transform.gameObject.transform.position = new Vector3(1035.8f, 65f, 685.4f);
					if (Counter == 1)
					{
						transform.gameObject.transform.position = new Vector3(1143.4f, 10.5f, 1335);
					}
					else if (Counter == 2)
					{
						transform.gameObject.transform.position = new Vector3(541.5f, 9.3f, 615.9f);
					}
					else if (Counter == 3)
					{
						// Level 14 revisits spots: the third and seventh positions equal the start
						// spot, and the sixth equals the first. This gives eight passes, the most
						// of any level.
						transform.gameObject.transform.position = new Vector3(1035.8f, 65, 685.4f);
					}
			
					else if (Counter == 4)
					{
						transform.gameObject.transform.position = new Vector3(329f, 33.6f, 227.8f);
					}
					else if (Counter == 5)
					{
						transform.gameObject.transform.position = new Vector3(447f, 23.7f, 964.2f);
					}
					else if (Counter == 6)
					{
						transform.gameObject.transform.position = new Vector3(1143.4f, 10.5f, 1335);
					}
					else if (Counter == 7)
					{
						transform.gameObject.transform.position = new Vector3(1035.8f, 65, 685.4f);
					}
					else
						if (Counter == 8)
					{
						IsLevelComplete = true;
						GetComponent<BoxCollider>().enabled = false;
					}
				}
				
		//Level 15 *********************************
				if (PlayerPrefs.GetInt("LevelNumber") == 15)
				{
					PlaySceneController.TimeLeft = 40f;
					transform.gameObject.transform.position = new Vector3(493.7f, 41f, 1606.8f);
					if (Counter == 1)
					{
						// Level 15's first move shifts the checkpoint only about 9 units along z
						// from its start spot.
						transform.gameObject.transform.position = new Vector3(493.8f, 41.1f, 1598);
					}
					else if (Counter == 2)
					{
						transform.gameObject.transform.position = new Vector3(417.3f, 52.9f, 1489.8f);
					}
					else if (Counter == 3)
					{
						transform.gameObject.transform.position = new Vector3(411, 52.9f, 1489.8f);
					}
					else if (Counter == 4)
					{
						transform.gameObject.transform.position = new Vector3(399, 45.7f, 1652.6f);
					}
					else
						if (Counter == 5)
					{
						// Level 15 completes on the fifth pass.
						IsLevelComplete = true;
						GetComponent<BoxCollider>().enabled = false;
					}
				}
    }
 
}
