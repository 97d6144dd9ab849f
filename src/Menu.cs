/*
 * Loads Game or Credits from any of controllers 1 to 4 or from two on-screen buttons.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour {

	public GUIStyle mystyle;

	public virtual void Start () {
	}

	public virtual void Update () {
		
		for (int i = 1; i < 5; i++) {
			// Holding A loads Game on any frame, but B only acts on the frame it is first pressed.
			if(Input.GetButton ("ButtonA" + i))Application.LoadLevel("Game");
			if(Input.GetButtonDown ("ButtonB" + i))Application.LoadLevel("Credits");
		}
		
	}
	
	public virtual void OnGUI () {
		// Both buttons are 400 pixels wide and centred horizontally, and they use mystyle with no
		// text.
		if (GUI.Button (new Rect (Screen.width/2 - 200, 570, 400, 100), "", mystyle))Application.LoadLevel("Game");
		if (GUI.Button (new Rect (Screen.width/2 - 200, 685, 400, 100), "", mystyle))Application.LoadLevel("Credits");
	}
}
