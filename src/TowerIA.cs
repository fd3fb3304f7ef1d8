/*
 * Drives a tower that picks the nearest eligible mob from the game info's list and fires ammo
 * prefabs at it. Each frame Update searches for a target when none is held, then DoAction checks
 * range and either aims and fires or searches again. Splash towers go through DoSplashAction and
 * use a ring from 5 to 15 units instead of a 10 unit radius. Firing is throttled by mf_LastHit,
 * the game time before which no new shot starts. Burning and Slowing towers pass over mobs that
 * already carry their status, both when searching and when deciding whether to fire.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerIA : MonoBehaviour {

    private TDGameInfo mt_GameInfo;

    public ETowerType m_TowerType;

    public Transform mt_Ammo;
    private Transform mt_Transform;
    private Transform mt_SocleTransform;
    private Transform mt_ShootingSlotTransform;
    private Transform mt_TargetTransform;
    private Transform mt_AmmoContenair;

    public float mf_ReloadingSpeed;

    /// <summary>
    /// Game time after which the next shot may start; 0 lets the first shot fire at once.
    /// </summary>
    private float mf_LastHit;

    private float mf_MaxRange;

    private float mf_CurrentDamage;
    public float mf_TowerLevel;

    // Use this for initialization
    void Start () {
        // Start must run before Update, because every later method relies on the GameInfo
        // component and the child transforms set up here.
        this.mt_GameInfo = GameObject.Find ("GameInfo").GetComponent<TDGameInfo>();
        this.mf_LastHit = 0;
        this.mf_MaxRange = 100;

        // A level left at 0 is treated as level 1 before it is passed on to the ammo.
        if (this.mf_TowerLevel == 0) {
            this.mf_TowerLevel = 1;
        }

        this.mt_Transform = transform;
        this.mt_SocleTransform = this.mt_Transform.FindChild("Socle");
        // The path Socle/Cannon/ShootingSlot must exist under the tower, or this chain throws on a
        // null child.
        this.mt_ShootingSlotTransform = this.mt_SocleTransform.FindChild("Cannon").FindChild("ShootingSlot");
    }
    
    // Update is called once per frame
    void Update () {
        if (this.mt_TargetTransform == null) {
            SearchTarget();
        }
        if (this.mt_TargetTransform != null) {
            DoAction();
        }
    }

    void OnDrawGizmos () {
        if (this.m_TowerType != ETowerType.Splash) {
            Gizmos.DrawWireSphere (transform.position, 10f);
        } else {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere (transform.position, 5f);
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere (transform.position, 15f);

        }
    }
    

    private void DoAction () {
        float targetDist = Vector3.Distance(this.mt_TargetTransform.position, this.mt_Transform.position);

        if (GetTowerType() == ETowerType.Splash) {
            DoSplashAction(targetDist);
            return;
        }

        // A target beyond 10 units, or one that already has this tower's status, is not fired at;
        // the tower looks for another target instead.
        if (targetDist < 10 && !CheckTowerEffect()) {
            this.mt_SocleTransform.LookAt(this.mt_TargetTransform);
            if (this.mf_LastHit < Time.time) { 

                Transform _ammo = Instantiate (mt_Ammo, mt_ShootingSlotTransform.position, Quaternion.identity) as Transform;
                // Reuses the existing AmmoContenair object found by name, or creates one the first
                // time, so spawned shots are grouped under a single parent.
                this.mt_AmmoContenair = (mt_AmmoContenair == null && GameObject.Find("AmmoContenair") == null) ? new GameObject ("AmmoContenair").transform : GameObject.Find("AmmoContenair").transform;
                _ammo.parent = this.mt_AmmoContenair;

                _ammo.GetComponent<Ammo>().InitAmmo(mf_TowerLevel, mt_Transform, mt_TargetTransform);
                // The force is the raw vector from tower to target, so a target 8 units away gets
                // a push of length 8.
                _ammo.rigidbody.AddForce(mt_TargetTransform.position - mt_Transform.position);
                Destroy (_ammo.gameObject, 10f);
                // With mf_ReloadingSpeed 2 and a shot at time 5, this method fires again only once
                // Time.time is past 7.
                this.mf_LastHit = Time.time + this.mf_ReloadingSpeed;
            } 
        } else {
            SearchTarget();
        }
    }

    private void DoSplashAction (float a_TargetDist) {
        if (a_TargetDist < 15 && a_TargetDist > 5) {
            this.mt_SocleTransform.LookAt(this.mt_TargetTransform);
            // Keeps the yaw from LookAt but fixes the pitch at -60 degrees, so the cannon aims
            // steeply for a splash shot.
            mt_SocleTransform.eulerAngles = new Vector3(-60, mt_SocleTransform.eulerAngles.y, mt_SocleTransform.eulerAngles.z);
            if (this.mf_LastHit < Time.time) {

                Transform _ammo = Instantiate (mt_Ammo, mt_ShootingSlotTransform.position, Quaternion.identity) as Transform;
                this.mt_AmmoContenair = (mt_AmmoContenair == null && GameObject.Find("AmmoContenair") == null) ? new GameObject ("AmmoContenair").transform : GameObject.Find("AmmoContenair").transform;
                _ammo.parent = this.mt_AmmoContenair;

                _ammo.GetComponent<Ammo>().InitAmmo(mf_TowerLevel, mt_Transform, mt_TargetTransform);
                // Ten times the tower-to-target vector, so splash shots are launched much harder
                // than normal shots.
                _ammo.rigidbody.AddForce((mt_TargetTransform.position - mt_Transform.position)*10);
                Destroy (_ammo.gameObject, 10f);
                this.mf_LastHit = Time.time + this.mf_ReloadingSpeed;
            }
        } else {
            SearchTarget();
        }
    }

    /// <summary>
    /// Returns true only when this is a Burning or Slowing tower and the target already has that
    /// status; Normal and Splash towers always get false.
    /// </summary>
    private bool CheckTowerEffect () {
        if (GetTowerType() == ETowerType.Burning
            && this.mt_TargetTransform.GetComponent<MobIA>().CheckStatut("Burning")) {
            return true;
        } else if (GetTowerType() == ETowerType.Slowing
            && this.mt_TargetTransform.GetComponent<MobIA>().CheckStatut("Slowing")) {
            return true;
        } else {
            return false;
        }
    }

    private void SearchTarget () {
        List<Transform> _mobList = this.mt_GameInfo.GetAllMob();
        float _targetDist = GetTowerType() == ETowerType.Splash ? 15 : 10;

        foreach (Transform _current in _mobList) {
            float _currentDist = Vector3.Distance(this.mt_Transform.position, _current.position);
            // _targetDist starts at the tower's range, 15 for a splash tower and else 10, and since
            // mf_MaxRange is 100 that range is the real limit. Each closer hit lowers the bar,
            // leaving the nearest eligible mob; a splash tower skips mobs within 5 units.
            if (_currentDist < _targetDist && _currentDist < this.mf_MaxRange) {
                if (GetTowerType() == ETowerType.Burning
                    && _current.GetComponent<MobIA>().CheckStatut("Burning")) {
                    continue;
                } else if (GetTowerType() == ETowerType.Slowing
                    && _current.GetComponent<MobIA>().CheckStatut("Slowing")) {
                    continue;
                } else if (GetTowerType() == ETowerType.Splash && _currentDist <= 5) {
                    continue;
                }
                _targetDist = _currentDist;
                this.mt_TargetTransform = _current;
            }
        }
    }

    public float GetLevel () {
        return this.mf_TowerLevel;
    }

    public void LevelUp (float a_CurrentLevel) {
        // The new level is the argument plus one, whatever mf_TowerLevel held before, so passing 3
        // sets level 4.
        mf_TowerLevel = a_CurrentLevel + 1;
    }

    public void SetTowerType (ETowerType a_TowerType) {
        this.m_TowerType = a_TowerType;
    }

    public ETowerType GetTowerType () {
        return this.m_TowerType;
    }

}

/// <summary>
/// Splash changes both the range rules and the launch; Burning and Slowing only change which mobs
/// are taken as targets.
/// </summary>
public enum ETowerType  {Normal, Burning, Slowing, Splash}
