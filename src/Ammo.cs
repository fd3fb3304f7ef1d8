/*
 * Base projectile: each frame it homes on the target set by InitAmmo and destroys itself once that
 * target is gone. Subclasses change the damage in InitAmmo and add effects in SetStatut, which
 * MobIA calls on impact.
 */
using UnityEngine;

public class Ammo : MonoBehaviour {

	protected MeshRenderer m_AmmoMesh;
	protected float m_Damage;

	Transform m_Transform;
	float m_Speed;
	Transform m_ShooterTowerTransform;
	Transform m_TargetTransform;

	// Use this for initialization
	void Start () {
		m_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_TargetTransform != null)
		{
            Vector3 lv_Target = m_TargetTransform.position;
			// Velocity is reset every frame, so the shot follows a moving target; normalizing then
			// scaling by 50 keeps speed at 50 units per second at any distance.
			Vector3 lv_Direction = (lv_Target - m_Transform.position).normalized * 50f;
            rigidbody.velocity = lv_Direction;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public virtual void InitAmmo(float a_TowerLevel, Transform a_ShooterTower, Transform a_Target)
	{
		m_Damage = 10 * a_TowerLevel;
		m_ShooterTowerTransform = a_ShooterTower;
		m_TargetTransform = a_Target;
	}

	public float GetDamage()
	{
		return m_Damage;
	}

	public virtual string GetAmmoType()
	{
		return null;
	}

	public virtual void SetStatut(Transform a_Transform, Transform a_ShooterTower)
	{

	}

	public Transform GetShooterTower()
	{
		return m_ShooterTowerTransform;
	}
}
