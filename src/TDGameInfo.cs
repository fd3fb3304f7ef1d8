/*
 * Holds life, gold and wave number and runs the waves. When the mob list empties, CheckWave starts
 * a countdown; after it, Update spawns one mob every mf_SpawnSpeed seconds until wave×5 have
 * spawned, then advances the wave. MobIA calls RemoveMob and UpdateLife, and the player controller
 * spends and earns gold through CheckGold and UpdateGold. At zero life time freezes and OnGUI
 * offers a reload.
 */
using System.Collections.Generic;
using UnityEngine;

public class TDGameInfo : MonoBehaviour
{
	#region Variables

	#region Public variables

	//Mob Object
	public Transform mt_MobPrefab;
	public Transform mt_Spawner;
	public Transform mt_GoalTransform;

	#endregion
		
	#region Private Variables

	GUIStyle m_LargeFont;
	GUIStyle m_SmallFont;
	GUIStyle m_BigFont;

	float mf_WaveNumber;
	float mf_NextWaveSpeed;
	float mf_SpawnTimer;
	float mf_SpawnSpeed;
	float mf_SpawnCount;
	float mf_Life;
	float mf_Gold;
	bool mb_PlayerIsDead;
	#endregion

	#region Public Variables
	
	public List<Transform> mt_MobList = new List<Transform>();
	public float mf_WaveTimer;
	public bool mb_NeedSpawn;
	#endregion

	#endregion

	// Use this for initialization
	void Start ()
	{
		InitFont();
		mf_WaveNumber = 1;
		mf_NextWaveSpeed = 5;
		mf_SpawnSpeed = 2.0f;
		mf_Life = 10.0f;
		mf_Gold = 500.0f;
	}

	void InitFont()
	{
		m_BigFont = new GUIStyle();
		m_LargeFont = new GUIStyle();
		m_SmallFont = new GUIStyle();

		m_BigFont.fontSize = 80;
		m_LargeFont.fontSize = 40;
		m_SmallFont.fontSize = 20;

		m_BigFont.normal.textColor = Color.red;
		m_LargeFont.normal.textColor = Color.white;
		m_SmallFont.normal.textColor = Color.white;
	}

	// Update is called once per frame
	void Update ()
	{
		CheckPlayerLife();
		CheckWave();
		// The loop below spawns at most one mob per frame: the first spawn pushes mf_SpawnTimer
		// into the future, so later iterations skip.
		if (mb_NeedSpawn && mf_WaveTimer < Time.time)
		{
			for (int i = 0; i < mf_WaveNumber * 5; i++)
			{
				if (mf_SpawnTimer < Time.time)
				{
					var la_Mob = Instantiate(mt_MobPrefab, mt_Spawner.position, Quaternion.identity) as Transform;
					// Stats scale with the wave: wave 3 mobs start with 80 health and move at
					// speed 6.
					la_Mob.GetComponent<MobIA>().SetHealth(50 + mf_WaveNumber * 10);
					la_Mob.GetComponent<MobIA>().SetMaxHealth(50 + mf_WaveNumber * 10);
					la_Mob.GetComponent<MobIA>().SetTarget(mt_GoalTransform);
					la_Mob.GetComponent<NavMeshAgent>().speed = mf_WaveNumber * 2;
					mf_SpawnCount++;
					mt_MobList.Add(la_Mob);					
					mf_SpawnTimer = Time.time + mf_SpawnSpeed;
				}
			}

			// Once wave×5 mobs have spawned, 10 in wave 2, spawning stops and the wave advances;
			// the next countdown starts only after every mob is removed.
			if (mf_SpawnCount == mf_WaveNumber * 5)
			{
				mf_SpawnCount = 0;
				mb_NeedSpawn = false;
				mf_WaveNumber++;
			}
			
		}
	}

	void OnGUI()
	{
		GUILayout.Label(string.Empty);
		GUILayout.Label("     Life : " + mf_Life);
		GUILayout.Label("     Gold : " + mf_Gold);
		GUILayout.Label("     Current wave : " + mf_WaveNumber);
		// The countdown is hidden once it reaches zero or the game is over.
		if (mf_WaveTimer - Time.time > 0 && mb_PlayerIsDead == false)
		{
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Wave " + mf_WaveNumber + "...", m_LargeFont);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The cast truncates, so 4.7 seconds left shows 4.
			GUILayout.Label((int)(mf_WaveTimer - Time.time) + "...", m_SmallFont);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}

		if (mb_PlayerIsDead)
		{
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Game Over", m_BigFont);
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Try again ?"))
			{
				Time.timeScale = 1.0f;
				Application.LoadLevel("TD");
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
	
	//Get function
	public List<Transform> GetAllMob()
	{
		return mt_MobList;
	}
	
	//Action function
	public void CheckWave()
	{
		// Checked every frame but arms the next wave only when the list is empty and no wave is
		// pending, with a 5-second countdown.
		if (mt_MobList.Count == 0 && mb_NeedSpawn == false)
		{
			mb_NeedSpawn = true;
			mf_WaveTimer = Time.time + mf_NextWaveSpeed;
		}
	}
	
	public void RemoveMob(Transform mob)
	{
		// Every removal pays 50 gold, whether the mob died or reached the goal.
		mf_Gold += 50;
		mt_MobList.Remove(mob);
	}
	
	public void UpdateLife(float number)
	{
		mf_Life += number;
	}

	public void UpdateGold(float value)
	{
		mf_Gold += value;
	}

	public float CheckGold()
	{
		return mf_Gold;
	}

	public void CheckPlayerLife()
	{
		if (mf_Life <= 0)
		{
			mb_PlayerIsDead = true;
			// Freezing time stops timers and movement; "Try again ?" sets the time scale back.
			Time.timeScale = 0.0f;
		}
	}
}
