/*
 * Returns to the Menu scene when any of controllers 1 to 4 presses B, or when the on-screen button
 * is clicked.
 */
using UnityEngine;

[System.Serializable]
public class Credits : MonoBehaviour {

	public virtual void Start () {
	}

	public virtual void Update () {
		for (int i = 1; i < 5; i++) {
			if(Input.GetButtonDown ("ButtonB" + i))Application.LoadLevel("Menu");
		}
	}
	
	public virtual void OnGUI () {
		if (GUI.Button (new Rect (Screen.width/2 - 50, 800, 100, 50), "menu"))Application.LoadLevel("Menu");
	}
}
