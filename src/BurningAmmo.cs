/*
 * Deals no direct damage; on impact it sets the mob burning for 3 seconds plus the shooter tower's
 * level.
 */
using UnityEngine;

public class BurningAmmo : Ammo {

	public override void InitAmmo (float a_TowerLevel, Transform a_ShooterTower, Transform a_Target)
	{
		base.InitAmmo(a_TowerLevel, a_ShooterTower, a_Target);
		m_Damage = 0;
	}

	public override void SetStatut (Transform a_Transform, Transform a_ShooterTower)
	{
		a_Transform.GetComponent<MobIA>().SetBurning(3 + 1 * a_ShooterTower.GetComponent<TowerIA>().GetLevel());
	}
}
