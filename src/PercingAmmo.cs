/*
 * Piercing shot: damage is 5 plus 5 per tower level, so level 2 deals 15.
 */
using UnityEngine;

public class PercingAmmo : Ammo {

	public override void InitAmmo (float a_TowerLevel, Transform a_ShooterTower, Transform a_Target)
	{
		base.InitAmmo (a_TowerLevel, a_ShooterTower, a_Target);	
		m_Damage = 5 + 5 * a_TowerLevel;
	}

	public override string GetAmmoType ()
	{
		return "Percing";
	}
}
