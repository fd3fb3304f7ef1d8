/*
 * Controls one enemy: each frame it applies burn and slow effects, then removes itself at zero
 * health or keeps steering its NavMeshAgent to the goal. Ammo hits subtract damage and apply the
 * ammo's status, and death or reaching Goal calls TDGameInfo.RemoveMob.
 */
using UnityEngine;

public class MobIA : MonoBehaviour
{
	Texture2D m_FullMobHealthTexture;
	Texture2D m_EmptyMobHealthTexture;

	TDGameInfo TDGameInfo;

	private NavMeshAgent m_NVAgent;
	private Transform m_Transform;
	private Transform m_TargetTransform;

	public float mf_Health;
	private float mf_MaxHealth;
	public float mf_TeamID;
	private float m_BaseSpeed;

	private float mf_BurningTime;
	private float mf_LastBurnDamage;
	private float mf_SlowingTime;
	private bool mb_IsDead;
	public bool mb_IsBurning;
	public bool mb_IsSlowing;
	// Use this for initialization
	void Start ()
	{
		m_Transform = transform;
		TDGameInfo = GameObject.FindWithTag("GameInfo").GetComponent<TDGameInfo>();
		m_FullMobHealthTexture = Resources.Load("HealthTexture") as Texture2D;
		m_EmptyMobHealthTexture = new Texture2D(0, 0);
		m_NVAgent = m_Transform.GetComponent<NavMeshAgent>();
		m_BaseSpeed = m_NVAgent.speed;
		// Runs after the spawner's SetTarget call, so the target becomes the object tagged Goal
		// whichever transform was passed in.
		m_TargetTransform = GameObject.FindWithTag("Goal").transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckStatut();
		// Effects run before the health check so burn damage taken now can finish the mob this
		// frame.
		if (CheckHealth())
		{
			m_NVAgent.SetDestination(m_TargetTransform.position);
		}
	}

	void OnCollisionEnter(Collision other)
	{
		Transform lt_TrigerTransform = other.transform;

		if (lt_TrigerTransform.tag == "Ammo"){
			Ammo la_Ammo =  lt_TrigerTransform.GetComponent<Ammo>();
			TakeDamage(la_Ammo.GetDamage());
			// The shooter tower is passed so status ammo can scale effect time by that tower's
			// level.
			la_Ammo.SetStatut(m_Transform, lt_TrigerTransform.GetComponent<Ammo>().GetShooterTower());
			Destroy(other.gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.name == "Goal")
		{
			TDGameInfo.UpdateLife(-1);
			TDGameInfo.RemoveMob(transform);
			Destroy(gameObject);
		}
	}
	
	void OnGUI()
	{
		Vector2 lv2_MobPos = Camera.main.WorldToScreenPoint(m_Transform.position);
		Rect lr_MobInScreen = new Rect(0, 0, Screen.width, Screen.height);
		if (lr_MobInScreen.Contains(lv2_MobPos))
		{
			// GUI rects measure y from the top and screen points from the bottom, so y is flipped;
			// the 100-pixel bar sits centred above the mob.
			Rect lr_HealthBar = new Rect(lv2_MobPos.x - 50, Screen.height - lv2_MobPos.y - 20, 100, 10);
			GUI.DrawTexture(lr_HealthBar, m_EmptyMobHealthTexture);
			// Fill width follows the health ratio: 35 of 70 health draws 50 pixels.
			GUI.DrawTexture(new Rect(lr_HealthBar.xMin, lr_HealthBar.yMin, 100 * (GetHealth() / GetMaxHealth()), 10), m_FullMobHealthTexture);
			GUI.Label(new Rect(lr_HealthBar.xMin + lr_HealthBar.width * 0.5f - 5, lr_HealthBar.yMin - 5, 50, 50), GetHealth().ToString());
		}
	}

	//Private functions
	bool CheckHealth()
	{
		//Lifetime end destroy him
		if (mf_Health <= 0)
		{
			mf_Health = 0;
			mb_IsDead = true;
			TDGameInfo.RemoveMob(transform);
			Destroy(gameObject);
			return false;
		}
		return true;
	}
	
	//Public functions
	public float GetHealth()
	{
		return mf_Health;
	}

	public float GetMaxHealth()
	{
		return mf_MaxHealth;
	}
	
	public void CheckStatut()
	{
		if (mb_IsBurning)
		{
			if (mf_BurningTime < Time.time)
			{
				mb_IsBurning = false;
			}
			else
			{
				// Deals 10 damage once the next-tick time has passed, then schedules the next tick
				// one second later, so burning costs about 10 health per second until the end
				// time.
				if (mf_LastBurnDamage < Time.time)
				{
					TakeDamage(10);
					mf_LastBurnDamage = Time.time + 1;
				}
			}
		}

		if (mb_IsSlowing)
		{
			if (mf_SlowingTime < Time.time)
			{
				mb_IsSlowing = false;
				// m_BaseSpeed was read in Start, after the spawner set the wave speed, so this
				// undoes SlowingAmmo's halving.
				m_NVAgent.speed = m_BaseSpeed;
			}
		}
	}
	
	public void TakeDamage (float amount)
	{
		mf_Health -= amount;
	}
	
	public void SetHealth(float HealthAmount)
	{
		mf_Health = HealthAmount;
	}
	
	public void SetMaxHealth(float HealthAmount)
	{
		mf_MaxHealth = HealthAmount;
	}
	
	public bool IsDead()
	{
		return mb_IsDead;
	}

	public void SetTarget(Transform at_Target)
	{
		m_TargetTransform = at_Target;
	}

	public void SetBurning(float a_BurningTime)
	{
		// A running burn is not extended by further hits.
		if (!mb_IsBurning)
		{
			mb_IsBurning = true;
			mf_BurningTime = Time.time + a_BurningTime;
		}
	}

	public void SetSlowing(float a_SlowingTime)
	{
		if (!mb_IsSlowing)
		{
			mb_IsSlowing = true;
			mf_SlowingTime = Time.time + a_SlowingTime;
		}
	}

	public bool CheckStatut(string a_Statut)
	{
		if (a_Statut == "Burning")
		{
			return mb_IsBurning;
		}
		else if (a_Statut == "Slowing")
		{
			return mb_IsSlowing;
		}
		return false;
	}
}
