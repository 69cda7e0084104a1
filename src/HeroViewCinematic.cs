/*
 * Shows the attack cinematic by playing whichever voice and ambient clips are assigned and
 * activating this object. It waits for the hero's attack animation to finish, then hides the
 * object again.
 */
using UnityEngine;
using System.Collections;

public class HeroViewCinematic : MonoBehaviour {

	//1.Hero
	public HeroAttackViewHero hero;
	public AudioClip heroVoiceAttackSfx;
	public AudioClip ambientSfx;

	//2.Animate view
	public IEnumerator AnimateIn()
	{
		if (heroVoiceAttackSfx != null)
		{
			SimpleFramework.SoundEngine.Instance.Play(heroVoiceAttackSfx, 1f, 1f);
		}
		if (ambientSfx != null)
		{
			SimpleFramework.SoundEngine.Instance.Play(ambientSfx, 1f, 1f);
		}

		gameObject.SetActive(true);
		yield return hero.AnimateAttackIn();
		gameObject.SetActive(false);
		yield return null;
	}
}
