/*
 * Plays the assigned MovieTexture from Start, waits its length plus a quarter second, stops it,
 * then flags Update to destroy the game object.
 */
using UnityEngine;
using System.Collections;

public class MovieControl : MonoBehaviour {

	public MovieTexture movie;
	public float duration;

	bool isDestroy = false;
	Coroutine col;

	// Use this for initialization
	void Start () {
		col = StartCoroutine (moviePlay ());
	}

	IEnumerator moviePlay(){
		movie.Play (); 
		float waittime = movie.duration;
		Debug.Log ("waittime=" + waittime);
		// A non-positive length falls back to the inspector duration.
		if (waittime <= 0) {
			waittime = duration;
		}
		yield return new WaitForSeconds (waittime + 0.25f);
		movie.Stop ();
		isDestroy = true;
		yield return null;
	}

	// Update is called once per frame
	void Update () {
		if (isDestroy) {
			isDestroy = false;
			StopCoroutine (col);
			Destroy (gameObject);
		}
	}
}
