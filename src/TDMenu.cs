/*
 * Draws a single 100×50 Play button centred on screen that loads the TD scene.
 */
using UnityEngine;

public class TDMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		float lf_ButtonWidth = 100;
		float lf_ButtonHeight = 50;
		// Subtracting half the button size centres it: on a 1920-wide screen x is 910.
		float lf_ButtonPositionX = Screen.width * 0.5f - lf_ButtonWidth * 0.5f;
		float lf_ButtonPositionY = Screen.height * 0.5f - lf_ButtonHeight * 0.5f;

		Rect lr_ButtonPosition = new Rect(lf_ButtonPositionX, lf_ButtonPositionY, lf_ButtonWidth, lf_ButtonHeight);

		if (GUI.Button(lr_ButtonPosition, "Play"))
		{
			Application.LoadLevel("TD");
		}
	}
}
