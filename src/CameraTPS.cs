/*
 * Pans the camera one unit per frame along z while the mouse is within 20 pixels of the bottom or
 * top screen edge, clamped to -22..22.
 */
using UnityEngine;

public class CameraTPS : MonoBehaviour {

	Transform mt_Transform;

	void Start () {
		mt_Transform = transform;
	}

	void Update () {
		ProcessMove();
	}

	void ProcessMove()
	{
		Vector3 lv_Pos = mt_Transform.position;
		if (Input.mousePosition.y < 20)
		{
			lv_Pos.z--;
		}
		else if (Input.mousePosition.y > Screen.height - 20)
		{
			lv_Pos.z++;
		}
		mt_Transform.position = new Vector3(0, 30, Mathf.Clamp(lv_Pos.z, -22, 22));
	}

	void ProcessZoom()
	{

	}
}
