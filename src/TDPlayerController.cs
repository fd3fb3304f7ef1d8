/*
 * Handles building: a left click on a free even-coordinate slot atop a Wall places a normal tower
 * for 100 gold, and a click on a tower opens a menu to convert a normal tower, level up or sell.
 * Update handles placement while OnGUI draws hover hints and the menu; mb_WantUpdate switches
 * between them and blocks placement while the menu is open. Towers are tracked by slot position,
 * and all costs go through TDGameInfo's gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TDPlayerController : MonoBehaviour
{
	#region Variables
	//Tower Object
	public Transform mt_NormalTowerTransform;
	public Transform mt_BurningTowerTransform;
	public Transform mt_SlowingTowerTransform;
	public Transform mt_SplashTowerTransform;

	public Transform mt_TowerSlotTransform;
	Transform mt_UpdatingTransform;

	TDGameInfo GameInfo;
	GUIStyle m_CustomFont;
	Vector3 mv_UpdateClickPos;
	Vector3 mv_UpdatingTowerPos;
	float mf_LastInterfaceClick;
	float mf_ClickTimeReset;

	/// <summary>
	/// Keyed by slot position with y fixed at 3.5, the same key built from a rounded hit point when
	/// placing, hovering and upgrading.
	/// </summary>
	Dictionary<Vector3, Transform> mv_TowerDictionary = new Dictionary<Vector3, Transform>();
	bool mb_WantUpdate;
	#endregion

	// Use this for initialization
	void Start ()
	{
		GameInfo = GameObject.Find("GameInfo").GetComponent<TDGameInfo>();
		m_CustomFont = new GUIStyle();
		m_CustomFont.fontSize = 20;

		mf_ClickTimeReset = 0.1f;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Gold is checked first and charged only after CanSpawn has placed the tower, so a
			// click on an invalid or taken slot costs nothing.
			if (GameInfo.CheckGold() >= 100 && CanSpawn())
			{
				GameInfo.UpdateGold(-100);
			}
		}
	}

	//Gizmos draw
	void OnDrawGizmos()
	{
		RaycastHit lr_Hit;
		var lr_Ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(lr_Ray, out lr_Hit))
		{
			Gizmos.DrawLine (transform.position, lr_Hit.point);
			if (lr_Hit.transform.name == "Wall")
			{
				// Only cells whose rounded x and z are both even qualify; at (4, 6) a slot is drawn,
				// at (3, 6) none.
				if (Mathf.Round(lr_Hit.point.x) % 2 == 0 && Mathf.Round(lr_Hit.point.z) % 2 == 0)
				{
					Gizmos.DrawCube(new Vector3(Mathf.Round(lr_Hit.point.x), 3.5f, Mathf.Round(lr_Hit.point.z)), Vector3.one);
				}
			}
		}
	}

	/// <summary>
	/// init tower
	/// </summary>
	bool CanSpawn()
	{
		// While the upgrade menu is open, clicks belong to its buttons, so no tower is placed.
		if (mb_WantUpdate)
		{
			return false;
		}
		RaycastHit lr_Hit;
		var lr_Ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		if (Physics.Raycast(lr_Ray, out lr_Hit))
		{
			// Requires an upward-facing surface so clicks on a wall's sides place nothing.
			if (lr_Hit.transform.name == "Wall" && lr_Hit.normal == Vector3.up)
			{
				if (Mathf.Round(lr_Hit.point.x) % 2 == 0 && Mathf.Round(lr_Hit.point.z) % 2 == 0)
				{
					// A hit at x 3.6, z 6.2 rounds to slot (4, 6); the tower is placed there at
					// height 3.5.
					Vector3 lv_Pos = new Vector3(Mathf.Round(lr_Hit.point.x), 3.5f, Mathf.Round(lr_Hit.point.z));

					if (mv_TowerDictionary.ContainsKey(lv_Pos))
					{
						return false;
					}
					else
					{
						Transform la_Tower = Instantiate(mt_NormalTowerTransform, lv_Pos, Quaternion.identity) as Transform;
						mv_TowerDictionary.Add(lv_Pos, la_Tower);
						return true;
					}
				}
			}
		}
		return false;
	}

	bool CanUpgrade(float a_TowerLevel)
	{
		// Upgrading costs 100 times the current level: a level-2 tower needs 200 gold.
		if (GameInfo.CheckGold() < 100 * a_TowerLevel)
		{
			return false;
		}
		return true;
	}

	void OnGUI()
	{
		if (mb_WantUpdate == false)
		{
			//slot indicator
			RaycastHit lr_Hit;
			var lr_Ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Moves the slot marker to the origin each GUI pass; it returns under the cursor only
			// while a free wall slot is hovered.
			mt_TowerSlotTransform.transform.position = Vector3.zero;
			if (Physics.Raycast(lr_Ray, out lr_Hit))
			{
				Vector3 lv_Pos = new Vector3(Mathf.Round(lr_Hit.point.x), 3.5f, Mathf.Round(lr_Hit.point.z));
				if (lr_Hit.transform.name == "Wall" && !mv_TowerDictionary.ContainsKey(lv_Pos))
				{
					if (Mathf.Round(lr_Hit.point.x) % 2 == 0 && Mathf.Round(lr_Hit.point.z) % 2 == 0)
					{
						GUI.Label(new Rect(Input.mousePosition.x - 10, Screen.height - Input.mousePosition.y - 50, 100, 45), "Create tower", GUI.skin.box);
						GUI.Label(new Rect(Input.mousePosition.x + 15, Screen.height - Input.mousePosition.y - 30, 100, 25), "Cost 100");
						mt_TowerSlotTransform.transform.position = new Vector3(Mathf.Round(lr_Hit.point.x), 2.6f, Mathf.Round(lr_Hit.point.z));
					}
				}
				
				if (lr_Hit.transform.tag == "Tower" && !mb_WantUpdate)
				{
					GUI.Label(new Rect(Input.mousePosition.x - 10, Screen.height - Input.mousePosition.y - 30, 100, 25), "Upgrade tower", GUI.skin.box);
					if (Input.GetMouseButtonDown(0))
					{
						mv_UpdatingTowerPos = lv_Pos;
						// The tower is found by the rounded hit point, so a click only matches
						// when it rounds to the tower's slot; otherwise the menu does not open.
						mv_TowerDictionary.TryGetValue(mv_UpdatingTowerPos, out mt_UpdatingTransform);
						if (mt_UpdatingTransform == null)
						{
							return;
						}
						mv_UpdateClickPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
						// Pushes the close check 0.1 seconds ahead so the click that opens the
						// menu does not also schedule its closing.
						mf_LastInterfaceClick = Time.time + mf_ClickTimeReset;
						mb_WantUpdate = true;
					}
				}
			}
		}
		else
		{
			var la_Tower = mt_UpdatingTransform.GetComponent<TowerIA>();
			float lf_TowerLevel = la_Tower.GetLevel();

			//Upgrade must be executed
			GUI.enabled = CanUpgrade(lf_TowerLevel);

			if (la_Tower.GetTowerType() == ETowerType.Normal)
			{
				//Up - left
				if (GUI.Button(new Rect(mv_UpdateClickPos.x - 140, Screen.height - mv_UpdateClickPos.y + 20, 120, 35), "Burning tower " + "\n(" + 100 * lf_TowerLevel + ")"))
				{
					// Conversion replaces the object: the old tower is destroyed and its entry
					// swapped for the new one at the same slot, which then gets LevelUp with the
					// old level and its new type.
					Destroy(mt_UpdatingTransform.gameObject);
					mv_TowerDictionary.Remove(mv_UpdatingTowerPos);
					Transform la_NewTower = Instantiate(mt_BurningTowerTransform, mv_UpdatingTowerPos, Quaternion.identity) as Transform;
					mv_TowerDictionary.Add(mv_UpdatingTowerPos, la_NewTower);
					la_NewTower.GetComponent<TowerIA>().LevelUp(lf_TowerLevel);
					la_NewTower.GetComponent<TowerIA>().SetTowerType(ETowerType.Burning);
					GameInfo.UpdateGold(-100 * lf_TowerLevel);
					mb_WantUpdate = false;
				}
				//Up - right
				if (GUI.Button(new Rect(mv_UpdateClickPos.x + 20, Screen.height - mv_UpdateClickPos.y + 20, 120, 35), "Slowing Tower " + "\n(" + 100 * lf_TowerLevel + ")"))
				{
					Destroy(mt_UpdatingTransform.gameObject);
					mv_TowerDictionary.Remove(mv_UpdatingTowerPos);
					Transform la_NewTower = Instantiate(mt_SlowingTowerTransform, mv_UpdatingTowerPos, Quaternion.identity) as Transform;
					mv_TowerDictionary.Add(mv_UpdatingTowerPos, la_NewTower);
					la_NewTower.GetComponent<TowerIA>().LevelUp(lf_TowerLevel);
					la_NewTower.GetComponent<TowerIA>().SetTowerType(ETowerType.Slowing);
					GameInfo.UpdateGold(-100 * lf_TowerLevel);
					mb_WantUpdate = false;
				}
				//Down - left
				if (GUI.Button(new Rect(mv_UpdateClickPos.x - 140, Screen.height - mv_UpdateClickPos.y - 60, 120, 35), "Level up " + "\n(" + 100 * lf_TowerLevel + ")"))
				{
					mt_UpdatingTransform.GetComponent<TowerIA>().LevelUp(lf_TowerLevel);
					GameInfo.UpdateGold(-100 * lf_TowerLevel);
					mb_WantUpdate = false;
				}
				GUI.enabled = true;
				//Down - right
				if (GUI.Button(new Rect(mv_UpdateClickPos.x + 20, Screen.height - mv_UpdateClickPos.y - 60, 120, 35), "Sell " + "\n(+" + 25 * lf_TowerLevel + ")"))
				{
					Destroy(mt_UpdatingTransform.gameObject);
					mv_TowerDictionary.Remove(mv_UpdatingTowerPos);
					GameInfo.UpdateGold(25 * lf_TowerLevel);
					mb_WantUpdate = false;
				}
			}
			else
			{
				// Converted towers offer only Level up and Sell, stacked around the click point.
				if (GUI.Button(new Rect(mv_UpdateClickPos.x - 60, Screen.height - mv_UpdateClickPos.y - 70, 120, 35), "Level up " + "\n(" + 100 * lf_TowerLevel + ")"))
				{
					mt_UpdatingTransform.GetComponent<TowerIA>().LevelUp(lf_TowerLevel);
					GameInfo.UpdateGold(-100 * lf_TowerLevel);
					mb_WantUpdate = false;
				}
				GUI.enabled = true;
				if (GUI.Button(new Rect(mv_UpdateClickPos.x - 60, Screen.height - mv_UpdateClickPos.y + 40, 120, 35), "Sell " + "\n(" + 25 * lf_TowerLevel + ")"))
				{
					Destroy(mt_UpdatingTransform.gameObject);
					mv_TowerDictionary.Remove(mv_UpdatingTowerPos);
					GameInfo.UpdateGold(25 * lf_TowerLevel);
					mb_WantUpdate = false;
				}
			}
		}
		// Any later click closes the menu 0.1 seconds after the mouse button is released, giving a
		// menu button, which acts on release, time to act first.
		if (Input.GetMouseButtonDown(0) && mf_LastInterfaceClick < Time.time)
		{
			StartCoroutine(WaitAndExit(0.1f));
		}
	}

	IEnumerator WaitAndExit(float a_WaitingTime)
	{
		while (Input.GetMouseButton(0))
		{
			yield return null;
		}
		yield return new WaitForSeconds(a_WaitingTime);
		if (mb_WantUpdate == true)
		{
			mb_WantUpdate = false;
		}
	}
}
