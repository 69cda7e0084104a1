/*
 * Drives a loading indicator on this object's Image. Show, run as a coroutine, spins the object
 * and fills then empties the image each cycle until Hide changes the state and cancels its tweens;
 * each call returns at once if already in its state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour {

	Image image;
	public float speed = 1.0f;

	enum STATE{
		SHOW, 
		HIDE
	}

	STATE state = STATE.HIDE;

	void Awake(){
		image = GetComponent<Image> ();
	}

	public IEnumerator Show(){

		if (state == STATE.SHOW) {
			yield break;
		}
		state = STATE.SHOW;

		// Clears tweens left from earlier runs so rotations don't stack.
		LeanTween.cancel (gameObject);


		transform.Rotate(Vector3.zero);

		// Each pass takes about speed seconds; speed 1 gives a 0.5s fill, then a 0.5s unfill.
		while (state == STATE.SHOW) {
			
			LeanTween.rotateAround(gameObject, Vector3.forward, -360, speed).setEase(LeanTweenType.easeOutQuad);

			image.fillClockwise = true;
			LeanTween.value (gameObject, 0.0f, 1.0f, speed*0.5f).setOnUpdate ((float value) => {
				image.fillAmount = value;	
			}).setIgnoreTimeScale(true);


			yield return new WaitForSeconds(speed*0.5f);

			image.fillClockwise = false;
			LeanTween.value (gameObject, 1.0f, 0.0f, speed*0.5f).setOnUpdate ((float value) => {
				image.fillAmount = value;	
			}).setIgnoreTimeScale(true);


			yield return new WaitForSeconds(speed*0.5f);
			yield return null;
		}
	
		yield return null;

	}


	public IEnumerator Hide(){

		if (state == STATE.HIDE) {
			yield break;
		}
		state = STATE.HIDE;

		// The Show loop sees HIDE at its next check and exits.
		LeanTween.cancel (gameObject);
		yield return null;

	}

}
