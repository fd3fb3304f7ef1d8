/*
 * Weak shot of 2 damage per level that halves the mob's agent speed and starts a slow lasting 3
 * seconds plus the tower level.
 */
using UnityEngine;

public class SlowingAmmo : Ammo {

	public override void InitAmmo (float a_TowerLevel, Transform a_ShooterTower, Transform a_Target)
	{
		base.InitAmmo (a_TowerLevel, a_ShooterTower, a_Target);
		m_Damage = 2 * a_TowerLevel;
	}

	public override void SetStatut (Transform a_Transform, Transform a_ShooterTower)
	{
		a_Transform.GetComponent<NavMeshAgent>().speed /= 2;
		a_Transform.GetComponent<MobIA>().SetSlowing(3 + 1 * a_ShooterTower.GetComponent<TowerIA>().GetLevel());
	}
}
