/*
 * Destroys its GameObject after `time` seconds, optionally first stopping every child
 * ParticleSystem and waiting `stopTimePE` more so live particles can fade.
 */
using UnityEngine;
using System.Collections;

public class KillScript : MonoBehaviour {
	public bool stopAnyPEBefore;
	public float time = 2f;
	public float stopTimePE = 2f;
	public bool timeScaleBased = true;

	void Start () {
		StartCoroutine(Run());
	}
	
	IEnumerator Run() {
		// Scaled waits stall while Time.timeScale is 0, so pick real time for paused menus.
		if (timeScaleBased) {
			yield return new WaitForSeconds(time);
		} else {
			yield return new WaitForSecondsRealtime (time);
		}
		if (stopAnyPEBefore) {
			ParticleSystem[] childs = gameObject.GetComponentsInChildren<ParticleSystem>();
			
			foreach (ParticleSystem PE in childs) {
				// Stop only halts emission; already emitted particles keep playing during the
				// second wait.
				PE.Stop();
			}
			if (timeScaleBased) {
				yield return new WaitForSeconds(stopTimePE);
			} else {
				yield return new WaitForSecondsRealtime (stopTimePE);
			}
		}
		Destroy (gameObject);
	}
}
