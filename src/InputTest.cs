/*
 * Logs each control of one controller every frame that it is active, for checking the input setup.
 */
using UnityEngine;

[System.Serializable]
public class InputTest : MonoBehaviour {

	/// <summary>
	/// This number is appended to every axis and button name, so a value of 2 reads names such as
	/// "ButtonA2".
	/// </summary>
	public int player;
	
	public virtual void Update () {
		// The axis is compared with exactly -1 or 1, so only a stick pushed fully to one side is
		// logged.
		if (Input.GetAxis("LHorizontal" + player) == -1)
		Debug.Log("left left P" + player);
		if (Input.GetAxis("LHorizontal" + player) == 1)
		Debug.Log("left right P" + player);
		// On the sticks, -1 is logged as up, but on the d-pad below, 1 is up.
		if (Input.GetAxis("LVertical" + player) == -1)
		Debug.Log("left up P" + player);
		if (Input.GetAxis("LVertical" + player) == 1)
		Debug.Log("left down P" + player);
		
		// GetButton is true on every frame the button is held, so holding a button repeats its log
		// line each frame.
		if (Input.GetButton("LThumb" + player))
		Debug.Log("left thumbstick P" + player);
		
		if (Input.GetAxis("RHorizontal" + player) == -1)
		Debug.Log("right left P" + player);
		if (Input.GetAxis("RHorizontal" + player) == 1)
		Debug.Log("right right P" + player);
		if (Input.GetAxis("RVertical" + player) == -1)
		Debug.Log("right up P" + player);
		if (Input.GetAxis("RVertical" + player) == 1)
		Debug.Log("right down P" + player);
		
		if (Input.GetButton("RThumb" + player))
		Debug.Log("right thumbstick P" + player);
		
		if (Input.GetButton("ButtonA" + player))
		Debug.Log("a button P" + player);
		if (Input.GetButton("ButtonB" + player))
		Debug.Log("b button P" + player);
		if (Input.GetButton("ButtonX" + player))
		Debug.Log("x button P" + player);
		if (Input.GetButton("ButtonY" + player))
		Debug.Log("y button P" + player);
		
		if (Input.GetButton("Back" + player))
		Debug.Log("back P" + player);
		if (Input.GetButton("Start" + player))
		Debug.Log("start P" + player);
		
		if (Input.GetButton("LBumb" + player))
		Debug.Log("left bumper P" + player);
		if (Input.GetButton("RBumb" + player))
		Debug.Log("right bumper P" + player);
		
		// A trigger is logged at any nonzero value, even a slight press.
		if (Input.GetAxis("LTrigger" + player) != 0)
		Debug.Log("left trigger P" + player);
		if (Input.GetAxis("RTrigger" + player) != 0)
		Debug.Log("right trigger P" + player);
		
		if (Input.GetAxis("DHPad" + player) == -1)
		Debug.Log("d-pad left P" + player);
		if (Input.GetAxis("DHPad" + player) == 1)
		Debug.Log("d-pad right P" + player);
		if (Input.GetAxis("DVPad" + player) == 1)
		Debug.Log("d-pad up P" + player);
		if (Input.GetAxis("DVPad" + player) == -1)
		Debug.Log("d-pad down P" + player);
	}
}
