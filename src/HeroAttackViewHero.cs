/*
 * Plays the hero's attack entrance. On the first call it records the resting local position. Each
 * run then starts transparent, 10% larger and one unit lower, and tweens scale and position back
 * over two seconds while the colour goes black, then white, then fades out.
 */
using UnityEngine;
using System.Collections;

public class HeroAttackViewHero : MonoBehaviour {

	//1.Canvas
	public Vector2 startPos;
	public Vector3 startScale;

	//2.Init
	private bool initialized;

	//3.Initialize
	private void Initialize()
	{
		// Captured only once, so the resting position is what the transform held before the first
		// animation; startScale is always one.
		startPos = transform.localPosition;
		startScale = Vector3.one;
		initialized = true;
	}

	//4.Animate in
	public IEnumerator AnimateAttackIn()
	{
		//Set all the starting positions needed when opening
		if(!initialized)
		{
			Initialize();
		}

		GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		transform.localScale = startScale * 1.1f;		
		transform.localPosition = new Vector2(startPos.x, startPos.y - 1);
		gameObject.SetActive(true);

		LeanTween.scale(gameObject, startScale, 2f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.move(gameObject, startPos, 2f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.color(gameObject, Color.black, 0.2f);
		// The waits total 2 seconds (0.2 + 1.6 + 0.2), matching the scale and move tweens, so the
		// coroutine ends as the hero reaches its start pose.
		yield return new WaitForSeconds(0.2f);
		LeanTween.color(gameObject, Color.white, 0.2f);
		yield return new WaitForSeconds(1.6f);
		LeanTween.color(gameObject, new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.2f);
		yield return new WaitForSeconds(0.2f);
		yield return null;
	}
}
