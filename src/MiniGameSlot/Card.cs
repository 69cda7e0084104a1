/*
 * Controls a slot card that stores a sprite ID, attack and hp. Awake saves the card's starting
 * position, and the Rebuild coroutine moves the card back there and reloads its sprite. The
 * AnimateBoost coroutine plays sound, shake and particles, then shows pooled floating text for
 * each positive amount.
 */
using UnityEngine;
using System.Collections;
using SimpleFramework;
using SmartLocalization;

namespace MiniGameSlot
{
	public class Card: MonoBehaviour
	{
		public string sprite_id;

		public int attack;

		public int hp;

		public SpriteRenderer enemyContainer;

		public ParticleSystem psfxBoost;

		private Vector3 _startPos;

		public Vector3 startPos {
			get{ return _startPos; }
		}

		private Vector3 _startScale;

		public Vector3 startScale {
			get{ return _startScale; }
		}

		/// <summary>
		/// The position is saved before anything moves the card, so Rebuild has a fixed point to
		/// return to.
		/// </summary>
		void Awake ()
		{
			_startPos = transform.localPosition;
			_startScale = transform.localScale;
		}

		public IEnumerator Rebuild ()
		{
			transform.localPosition = _startPos;
			enemyContainer.sprite = Sprites.Instance.GetSprite (sprite_id).sprite;
			yield return null;
		}

		public IEnumerator AnimateBoost (int attack, int heal)
		{
			// Negative amounts get past this check and still play the sound, shake and particles,
			// but no text is shown.
			if (attack == 0 && heal == 0)
				yield break;

			SoundEngine.Instance.Play (Sounds.Instance.cardBoost, 1f, 1f);

			GetComponent<Shake> ().Activate(0.1f, 0.001f, true);

			psfxBoost.Play ();

			yield return new WaitForSeconds (0.2f);

			// The text appears 2.5 units above the card. With both amounts positive, the coroutine
			// takes about 0.2 + 1.2 + 1.2 = 2.6 seconds.
			Vector3 textSpawnPoint = new Vector3 (transform.localPosition.x, transform.localPosition.y + 2.5f, 0f);

			if (attack > 0) {
				SoundEngine.Instance.Play (Sounds.Instance.cardBoostUpgrade, 1f, 1f);

				// This uses the prefab of the first startup pool, which must have a TextMeshPro
				// component.
				var actionText = ObjectPool.Spawn (ObjectPool.instance
					.startupPools [0].prefab, textSpawnPoint);

				actionText.GetComponent <TMPro.TextMeshPro> ().text = "<#60CAFFFF><size=6>" + LanguageManager.Instance.GetTextValue("Label.Attack") + " +" + attack + "</color>";

				yield return new WaitForSeconds (1.2f);
			}

			if (heal > 0) {
				SoundEngine.Instance.Play (Sounds.Instance.cardBoostUpgrade, 1f, 1f);

				var actionText = ObjectPool.Spawn (ObjectPool.instance
					.startupPools [0].prefab, textSpawnPoint);

				actionText.GetComponent <TMPro.TextMeshPro> ().text = "<#8BFF7CFF><size=6>" + LanguageManager.Instance.GetTextValue("Label.Heal") + " +" + heal + "</color>";

				yield return new WaitForSeconds (1.2f);
			}
			yield return null;
		}
	}
}
