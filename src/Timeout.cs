/*
 * Destroys its own game object timeout seconds after Start runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Timeout : MonoBehaviour
{
	public float timeout;

	public virtual IEnumerator Start ()
	{
		yield return new WaitForSeconds (timeout);
		Destroy (this.gameObject);
	}

	public virtual void Update ()
	{
	}
}
