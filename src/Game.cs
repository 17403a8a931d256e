/*
 * Runs one endless-runner session by moving pooled objects in and out of play. Awake fills pools
 * of inactive stages, characters and stars. The StartGame coroutine then repeatedly picks an
 * inactive stage that is not one of the last three used, waits until the player has run far
 * enough, and places that stage at the spawn point. Stages hand spawn points to SpawnObjFromPool,
 * which reuses inactive characters or stars. Update tracks the player's z as distance and raises
 * the level. EndGame sets GameOver to end the spawn loop, saves and reports the score, and
 * schedules an ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Game : MonoBehaviour
{
	/// <summary>
	/// When set, Update logs the level and distance every frame.
	/// </summary>
	public bool m_debug = true;
	public bool m_debugCrashOff = true;

	/// <summary>
	/// The level starts at 1 and rises each time the player passes m_levelCurrentDist; the spacing
	/// between thresholds grows with the level.
	/// </summary>
	public int m_level = 1;
	public int m_levelDistInc = 300;
	public float m_speed = 1;
	public float m_levelCurrentDist = 0;

	public Stage m_stageTest;
	public Stage[] m_stagePrefabs;
	/// <summary>
	/// Ring buffer of the most recently placed stages; StartGame rejects any candidate found here
	/// so the same stage does not repeat too soon.
	/// </summary>
	Stage[] m_stagePrefabsPrevSpawned = new Stage[3]; // should match m_stagePrefabsViewDist in 'Stage.cs'
	int m_stagePrefabsPrevSpawnedIndex = 0;
	/// <summary>
	/// Every instantiated stage; a stage counts as free while IsObjActive is false.
	/// </summary>
	List<Stage> m_stagePrefabsSpawnPool = new List<Stage>();
	Stage m_lastUsedGameStage;
	/// <summary>
	/// The player's raw z position, copied each frame in Update and read by the StartGame waits.
	/// </summary>
	float m_distanceRan = 0;
	/// <summary>
	/// Value of m_distanceRan when the last stage was placed; 0 means nothing has been placed yet,
	/// so the first waits are skipped.
	/// </summary>
	float m_distanceRanPrevSpawn = 0;
	float m_startPosZ = 0;
	public Transform m_spawnPos;

	public ObjBase[] m_character1Prefabs;
	public int m_character1SpawnAmount = 25;
	List<ObjBase> m_character1SpawnPool = new List<ObjBase>();
	/// <summary>
	/// Round-robin cursor that persists across calls, so each search starts just after the last
	/// object examined.
	/// </summary>
	int m_character1SpawnPoolIndex = 0;

	public ObjBase[] m_starPrefabs;
	public int m_starSpawnAmount = 25;
	List<ObjBase> m_starSpawnPool = new List<ObjBase>();
	int m_starSpawnPoolIndex = 0;
	
	/// <summary>
	/// Records that Pause muted sound which was on, so UnPause and OnDestroy turn sound back on
	/// only in that case.
	/// </summary>
	bool m_soundEnabledButPaused = false;

	public static Game Instance { get; set; }
	public bool GameOver { get; set; }
	public int StarScore { get; set; }
	public int StageCount { get; set; }


	void Awake()
	{
		//  Checks if another Game exists and this isn't it
		if (Game.Instance != null)
		{
			// Destroys only this component on the duplicate, not its GameObject.
			Destroy(this);
			return;
		}
		Game.Instance = this;
		
		this.GameOver = false;
		this.StarScore = 0;
		this.StageCount = 0;

		// if we have a test stage, spawn it to use for spawnning
		if (m_stageTest)
		{
			// Six copies of the single test stage give the spawn loop enough inactive stages to
			// pick from while others are still on screen.
			for (int i=0; i<6; i++)
			{
				Stage newStage = Instantiate(m_stageTest, m_stageTest.transform.position, m_stageTest.transform.rotation) as Stage;
				newStage.DisableObj();
				m_stagePrefabsSpawnPool.Add(newStage);
			}
		}
		else
		{	
			// create some inactive game objects
			for (int i=0; i<m_stagePrefabs.Length; i++)
			{
				Stage newStage = Instantiate(m_stagePrefabs[i], m_stagePrefabs[i].transform.position, m_stagePrefabs[i].transform.rotation) as Stage;
				newStage.DisableObj();
				m_stagePrefabsSpawnPool.Add(newStage);
			}
		}

		// object spawning - entities
		for (int i=0; i<m_character1SpawnAmount; i++)
		{
			// Each pool slot takes a random prefab, so the pool's mix of variants changes from run
			// to run.
			int objIndex = Random.Range(0, m_character1Prefabs.Length);
			
			ObjBase objBase = Instantiate(m_character1Prefabs[objIndex], m_character1Prefabs[objIndex].transform.position, m_character1Prefabs[objIndex].transform.rotation) as ObjBase;
			objBase.DisableObj();

			m_character1SpawnPool.Add(objBase);
		}
		
		// object spawning - stars
		for (int i=0; i<m_starSpawnAmount; i++)
		{
			int objIndex = Random.Range(0, m_starPrefabs.Length);
			
			ObjBase objBase = Instantiate(m_starPrefabs[objIndex], m_starPrefabs[objIndex].transform.position, m_starPrefabs[objIndex].transform.rotation) as ObjBase;
			objBase.DisableObj();
			
			m_starSpawnPool.Add(objBase);
		}

		// First level threshold; later thresholds are set in Update.
		m_levelCurrentDist = m_levelDistInc;
	}

	void Start()
	{
		if (SoundManager.Instance)
		{
			if (!SoundManager.Instance.IsSoundEnabled())
			{
				SoundManager.Instance.DisableAllSound();
			}

			if (SoundManager.Instance.m_music.Length > 0)
			{
				SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_music[0], true, false, 1);
			}

			// Needs a scene object named GamePlay with an AudioSource.
			if (SoundManager.Instance.IsSoundEnabled() && !GameObject.Find("GamePlay").GetComponent<AudioSource>().isPlaying)
			{
				GameObject.Find("GamePlay").GetComponent<AudioSource>().Play();
			}
		}

		this.StarScore = 0;

		if(Player.Instance)
		{
			// Saved for GetDistanceRan, which offsets the distance when the player starts at a
			// negative z.
			m_startPosZ = Player.Instance.transform.position.z;
		}

		if (UIInGameMenu.Instance)
		{
			UIInGameMenu.Instance.UpdateScore(this.StarScore);
		}
		
		// Passing false leaves StageCount unchanged.
		UpdateStageCount(false);
		StartCoroutine(StartGame());
	}


	void Update()
	{
		if(!Player.Instance)
			return;

		m_distanceRan = Player.Instance.transform.position.z;
		if (m_distanceRan > m_levelCurrentDist)
		{
			m_level++;
			// Example with m_levelDistInc 300: passing z 300 at z 301 makes the level 2, and the
			// next threshold becomes 301 + 2*300 = 901.
			m_levelCurrentDist = m_distanceRan + m_level * m_levelDistInc;
		}

		if (UIInGameMenu.Instance)
		{
			UIInGameMenu.Instance.UpdateDistance(GetDistanceRan());
		}

		if (m_debug)
		{
			Debug.Log("m_level: " + m_level + " | m_distanceRan ( " + m_distanceRan + " ) > m_levelCurrentDist ( " + m_levelCurrentDist + " )");
		}
	}

	public int GetDistanceRan()
	{
		if (m_startPosZ < 0)
		{
			// Example: start z -10 and current z 25.7 gives floor(35.7) = 35. With a start z of
			// zero or more, the raw z is floored, and the start position is not subtracted.
			return Mathf.FloorToInt(m_distanceRan + Mathf.Abs(m_startPosZ));
		}

		return Mathf.FloorToInt(m_distanceRan);
	}

	/// <summary>
	/// Checks at most one full lap of the matching pool from the saved cursor and takes the first
	/// inactive object. If every object is active, or the type has no case here, nothing is spawned
	/// and the container is left unchanged.
	/// </summary>
	public void SpawnObjFromPool(StageSpawnContainer a_spawnContainer)
	{
		ObjBase obj = null;
		switch (a_spawnContainer.m_objType)
		{
		case Stage.ObjBaseTypes.CHARACTER_1:
			int char1ObjBaseCount = 0;
			while (!obj && char1ObjBaseCount < m_character1SpawnPool.Count)
			{
				ObjBase objBase = m_character1SpawnPool[m_character1SpawnPoolIndex];
				if (!objBase.IsObjActive)
				{
					obj = objBase;
				}
				
				char1ObjBaseCount++;
				m_character1SpawnPoolIndex++;
				
				// Wraps the cursor. Example: in a pool of 25, after checking index 24 the next
				// check is index 0.
				if (m_character1SpawnPoolIndex >= m_character1SpawnPool.Count)
				{
					m_character1SpawnPoolIndex = 0;
				}
			}

			break;
		case Stage.ObjBaseTypes.STAR:
			int starObjBaseCount = 0;
			while (!obj && starObjBaseCount < m_starSpawnPool.Count)
			{
				ObjBase objBase = m_starSpawnPool[m_starSpawnPoolIndex];
				if (!objBase.IsObjActive)
				{
					obj = objBase;
				}
				
				starObjBaseCount++;
				m_starSpawnPoolIndex++;
				
				if (m_starSpawnPoolIndex >= m_starSpawnPool.Count)
				{
					m_starSpawnPoolIndex = 0;
				}
			}

			break;
		}

		if (obj)
		{
			obj.SetPosition(a_spawnContainer.transform.position);
			obj.EnableObj();
			// Lets the container keep a reference to the object placed at its spawn point.
			a_spawnContainer.SetSpawnedObj(obj);
		}
	}
	
	/// <summary>
	/// Spawn loop. It ends only after GameOver is set and the current iteration reaches its next
	/// check.
	/// </summary>
	IEnumerator StartGame()
	{
		// fixed environment spawning
		while (!GameOver)
		{
			float distIn = 0;
			float distOut = 0;
			// A stage's m_minWaitDistOut of -1 means the stage sets no exit gap.
			if(m_lastUsedGameStage && m_lastUsedGameStage.m_minWaitDistOut > -1)
			{
				distOut = m_lastUsedGameStage.m_minWaitDistOut;
			}

			// wait for last object to clear for distance out
			if(m_distanceRanPrevSpawn != 0) // don't wait on first spawn
			{
				// Holds until the player is distOut units past the last placement.
				while (m_distanceRan < m_distanceRanPrevSpawn + distOut)
				{
					yield return null;	// wait
				}
			}

			// grab list of objects that are not active
			List<Stage> stagePrefabsTmp = new List<Stage>();
			
			int index = 0;
			while (index < m_stagePrefabsSpawnPool.Count)
			{
				stagePrefabsTmp.Add(m_stagePrefabsSpawnPool[index]);
				index++;
			}
			
			// Iterates backward so that RemoveAt does not shift entries that have not been visited
			// yet.
			int sIndex = stagePrefabsTmp.Count-1;
			while (sIndex >= 0)
			{
				if (stagePrefabsTmp[sIndex].IsObjActive)
				{
					stagePrefabsTmp.RemoveAt(sIndex);
				}
				
				sIndex--;
			}
			
			// now we have a list of inactive objects we can spawn without getting repeated objects
			int objIndex = Random.Range(0, stagePrefabsTmp.Count);
			
			bool foundIndex = false;
			int failSafeCount = 0;
			
			// Rejects candidates that are in the recent ring and draws again from those left. Once
			// failSafeCount reaches the remaining count, the current pick is accepted even if it
			// is recent. Example: with 4 free stages, rejecting one leaves 3 and a count of 1;
			// rejecting another leaves 2 and a count of 2, so the next random pick is taken. Each
			// attempt waits one frame.
			while (!foundIndex && stagePrefabsTmp.Count > 0)
			{
				foundIndex = true;
				
				// check if this random object stage was the same as one of the previous stages, if so find another
				for (int oIndex=0; oIndex<m_stagePrefabsPrevSpawned.Length; oIndex++)
				{
					if(stagePrefabsTmp[objIndex] == m_stagePrefabsPrevSpawned[oIndex])
					{
						foundIndex = false;
						break;
					}
				}
				
				// if its a repeated environment then remove it from the pool and find another for now
				if (!foundIndex)
				{
					stagePrefabsTmp.Remove(stagePrefabsTmp[objIndex]);
					objIndex = Random.Range(0, stagePrefabsTmp.Count);
				}

				failSafeCount++;
				if (failSafeCount >= stagePrefabsTmp.Count)
				{
					foundIndex = true;
				}
				
				yield return null;	// wait
			}
			
			// spawn a used object stage
			if (stagePrefabsTmp.Count > 0)
			{
				// store recently spawned obj stages
				m_stagePrefabsPrevSpawned[m_stagePrefabsPrevSpawnedIndex] = stagePrefabsTmp[objIndex];
				// Advances the ring index, wrapping after the last slot.
				m_stagePrefabsPrevSpawnedIndex++;
				if (m_stagePrefabsPrevSpawnedIndex >= m_stagePrefabsPrevSpawned.Length)
				{
					m_stagePrefabsPrevSpawnedIndex = 0;
				}
				
				// distIn is measured from the previous placement, like distOut.
				if (stagePrefabsTmp[objIndex].m_minWaitDistIn > -1)
				{
					distIn = stagePrefabsTmp[objIndex].m_minWaitDistIn;
				}
				
				// wait before spawning
				if(m_distanceRanPrevSpawn != 0) // don't wait on first spawn
				{
					while (m_distanceRan < m_distanceRanPrevSpawn + distIn)
					{						
						yield return null;	// wait
					}
				}
				
				// spawn the stage
				m_lastUsedGameStage = stagePrefabsTmp[objIndex];
				// Moves the pooled stage to the spawn point and activates it, which marks it as in
				// use.
				m_lastUsedGameStage.SetPosition(m_spawnPos.position);
				m_lastUsedGameStage.EnableObj();
				
				// Starts the distance gap for the next iteration's waits.
				m_distanceRanPrevSpawn = m_distanceRan;
			}
			
			// clear and wait before starting over
			stagePrefabsTmp.Clear();
			// Yields even when no stage was free, so the loop never spins within a single frame.
			yield return null;	// wait
		}
		
		Debug.Log("Game.cs -> StartGame = exit object spawning loop");
	}

	/// <summary>
	/// Score is stars * 5 + distance. Example: 12 stars and distance 340 give 400. The same formula
	/// is used for the best-score check, the stored value and the leaderboard report.
	/// </summary>
	public void EndGame()
	{
		GameOver = true;

		Debug.Log("Best Score IS: " + GetBestScore());
		if (Instance.GetStars() * 5 + Instance.GetDistanceRan() > GetBestScore())
		{
			StartCoroutine(PlayBestScoreEffect());

			SetBestScore(Instance.GetStars() * 5 + Instance.GetDistanceRan());
		}
		
		if (SoundManager.Instance)
		{
			SoundManager.Instance.StopBackgroundMusic(false, 1);
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_sFXCollision, Vector3.zero, 1, 1, 1, 1);
		}
		
		if (UIInGameMenu.Instance)
		{
			UIInGameMenu.Instance.ShowResults();
		}

		if(GameObject.Find("GamePlay").GetComponent<AudioSource>().isPlaying)
		{
			GameObject.Find("GamePlay").GetComponent<AudioSource>().Stop();
		}

		Debug.Log("UPLOAD SCORE:  "+this.GetDistanceRan());

		// The result of the report is ignored.
		Social.ReportScore(
			Instance.GetStars() * 5 + Instance.GetDistanceRan(), 
			"LEADERBOARD_ID", 
			(bool success) => {return;}
			);

		StartCoroutine(ShowAds());
	}

	IEnumerator ShowAds()
	{
		// WaitForSeconds uses scaled time, so this delay does not finish while timeScale is 0.
		yield return new WaitForSeconds(1.4f);
		AdsController.ShowAdmobInterstitialConditionaly();
	}

	IEnumerator PlayBestScoreEffect()
	{
		// Delays the high-score sound and punch effect.
		yield return new WaitForSeconds(2.0f);
		if (SoundManager.Instance)
		{
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_sFXHighScore, Vector3.zero, 1, 1, 1, 1);
		}

		if (UIInGameMenu.Instance && UIInGameMenu.Instance.m_scoreContainer.GetComponent<ObjGUIPunchScale>())
		{
			UIInGameMenu.Instance.m_scoreContainer.GetComponent<ObjGUIPunchScale>().EnablePunch();
		}

		yield return null;
	}
	
	public int GetStars()
	{
		return this.StarScore;
	}
	
	public void IncStars(int a_incVal)
	{
		// Changes only the in-memory score, unlike DecStars, which also writes STAR_COUNT.
		this.StarScore = GetStars() + a_incVal;
	}
	
	public void DecStars(int a_decVal)
	{
		// Clamps at zero. Example: 3 stars minus 5 stores 0.
		int starCount = GetStars() - a_decVal;
		
		if (starCount < 0)
		{
			starCount = 0;
		}
		
		EncryptedPlayerPrefs.SetInt("STAR_COUNT", starCount);
		this.StarScore = starCount;
	}

	public void CollectStar()
	{
		IncStars(1);

		if (SoundManager.Instance)
		{
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_sFXStarCollected, Vector3.zero, 1, 1, 1, 1);
		}
		
		if (UIInGameMenu.Instance)
		{
			UIInGameMenu.Instance.UpdateScore(this.StarScore);
		}
	}
	
	public Player.PlayerStat GetPlayerStat()
	{
		// Defaults to stat value 1 when nothing has been stored.
		return (Player.PlayerStat)EncryptedPlayerPrefs.GetInt("CUBE_TYPE", 1);
	}
	
	public void SetPlayerStat(Player.PlayerStat a_cubeType)
	{
		EncryptedPlayerPrefs.SetInt("CUBE_TYPE", (int)a_cubeType);
	}
	
	/// <summary>
	/// Each stat has its own stored level, defaulting to 1; a stat with no case here returns 0.
	/// </summary>
	public int GetCubeLevel(Player.PlayerStat a_stat)
	{
		switch (a_stat)
		{
		case Player.PlayerStat.BLUE:
			return EncryptedPlayerPrefs.GetInt("BLUE_LEVEL_NUM", 1);
		case Player.PlayerStat.MAGI:
			return EncryptedPlayerPrefs.GetInt("GREEN_LEVEL_NUM", 1);
		case Player.PlayerStat.FAST:
			return EncryptedPlayerPrefs.GetInt("RED_LEVEL_NUM", 1);
		case Player.PlayerStat.ROTA:
			return EncryptedPlayerPrefs.GetInt("PURPLE_LEVEL_NUM", 1);
		case Player.PlayerStat.BLAK:
			return EncryptedPlayerPrefs.GetInt("BLACK_LEVEL_NUM", 1);
		}
		
		return 0;
	}
	
	public void UpdateStageCount(bool a_incStageCount = true)
	{
		if (a_incStageCount)
		{
			this.StageCount++;
		}
	}
	
	public int GetBestScore()
	{
		return EncryptedPlayerPrefs.GetInt("BEST_SCORE", 0);
	}
	
	public void SetBestScore(int a_score)
	{
		// Writes only when the new score beats the stored one.
		if (a_score > GetBestScore())
		{
			EncryptedPlayerPrefs.SetInt("BEST_SCORE", a_score);
		}
	}
	
	public void Pause()
	{
		// A timeScale of 0 stops scaled time, including the WaitForSeconds delays above.
		Time.timeScale = 0;

		if (SoundManager.Instance)
		{
			// The flag is set only if sound was enabled, so muting during pause does not later
			// turn on sound the player had switched off.
			if (SoundManager.Instance.IsSoundEnabled())
			{
				m_soundEnabledButPaused = true;
			}

			SoundManager.Instance.DisableAllSound();
		}
	}

	public void UnPause()
	{
		Time.timeScale = 1;

		if (SoundManager.Instance && m_soundEnabledButPaused)
		{
			SoundManager.Instance.EnableAllSound();
		}

		m_soundEnabledButPaused = false;
	}

	void OnDestroy()
	{
		if (SoundManager.Instance && m_soundEnabledButPaused)
		{
			SoundManager.Instance.EnableAllSound();
		}

		// Restores timeScale so that a scene loaded after a paused game does not start frozen.
		Time.timeScale = 1;
	}
}
