/*
 * Waits timeout seconds, then loads the named scene. Start runs as a coroutine, so the wait does
 * not block the frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadScene : MonoBehaviour {

	public string scene;
	public float timeout;
	
	public virtual IEnumerator Start ()
	{
		yield return new WaitForSeconds(timeout);
		Application.LoadLevel(scene);
	}
}
