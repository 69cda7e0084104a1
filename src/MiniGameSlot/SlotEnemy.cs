/*
 * Runs one enemy's life on screen in the slot game through coroutines that play sounds, LeanTween
 * colour and scale tweens, shakes and pooled effects. The card that holds the enemy sprite is
 * hidden on Awake, bobs idly from Start, and is then revealed, hit, pulsed on attack and killed.
 * The sprite renderer used by the colour tweens is fetched only in AnimateReveal, so the reveal
 * has to run before AnimateDamage or AnimateDeath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MiniGameSlot
{
    public class SlotEnemy : MonoBehaviour
    {
        SpriteRenderer spriteRenderer;
        public Card prefabCard;
        public bool spawnsCard;
        string _spriteID = string.Empty;
        public string spriteID { get { return _spriteID; } set { _spriteID = value; } }
        List<GameObject> sprites = new List<GameObject>();


        //HP
        public int enemyHP;
        public int enemyHPMax;

        void Awake()
        {
            Reset();
        }

        void Start()
        {
            StartCoroutine(AnimateIdle());
        }

        //Should be called before this enemy is used in the SlotGame
        public void Reset()
        {
            // Hides the card so the enemy stays invisible until AnimateReveal turns it on again;
            // Awake calls this, so the card starts hidden.
            prefabCard.gameObject.SetActive(false);
        }

        public IEnumerator AnimateReveal()
        {
            SimpleFramework.SoundEngine.Instance.Play(Sounds.Instance.enemyReveal, 1f, 1f);

            spriteRenderer = CurrentSpriteRenderer();
            // Alpha starts at 0 so the tween below fades the sprite in from transparent to white
            // over 0.2s.
            spriteRenderer.color = new Color(1, 1, 1, 0);
            transform.localPosition = Vector3.zero;

            prefabCard.sprite_id = spriteID;
            // The card is rebuilt with the new sprite id before it is activated, so it is shown
            // only after rebuilding.
            yield return prefabCard.Rebuild();
            prefabCard.gameObject.SetActive(true);

            LeanTween.value(this.gameObject, new Color(1, 1, 1, 0), Color.white, 0.2f).setOnUpdate((Color c) =>
            {
                spriteRenderer.color = new Color(c.r, c.g, c.b, c.a);
            });
            yield return null;
        }

        public IEnumerator Attacked(int value)
        {
            // Hit points are not clamped and can drop below zero; AnimateDamage treats zero or
            // less as a killing hit.
            enemyHP -= value;


            yield return StartCoroutine(AnimateDamage());
        }

        public IEnumerator AnimateDamage()
        {
            SimpleFramework.SoundEngine.Instance.Play(Sounds.Instance.enemyDamage, 1f, 1f);

            if (enemyHP > 0)
            {
                // The shake and the pooled effect play only while the enemy survives; a killing
                // hit gets just the red flash.
                GetComponent<Shake>().Activate(0.2f, 0.008f, true);

                GameObject go = ObjectPool.Spawn(ObjectPool.instance.startupPools[5].prefab, new Vector3(0, -1, -1));//spawn fire
            }

            // Flashes red and returns to the colour the sprite had when the hit landed.
            LeanTween.value(gameObject, Color.red, spriteRenderer.color, 0.2f).setOnUpdate((Color c) =>
            {
                spriteRenderer.color = new Color(c.r, c.g, c.b, c.a);
            });

            yield return null;
        }

        public IEnumerator AnimateAttack()
        {
            SimpleFramework.SoundEngine.Instance.Play(Sounds.Instance.whipAir2, 1f, 1f);

            //Push
            LeanTween.scale(gameObject, gameObject.transform.localScale * 1.25f, 0.2f).setLoopPingPong(1).setEase(LeanTweenType.easeInQuad);

            // Resumes after 0.2s, the length of one leg of the scale tween, while the tween keeps
            // running on its own.
            yield return new WaitForSeconds(0.2f);

            yield return null;

        }

        public IEnumerator AnimateDeath()
        {
            GameObject go = ObjectPool.Spawn(ObjectPool.instance.startupPools[6].prefab, new Vector3(0, -1, -1)); //spawn cloud


            GetComponent<Shake>().Activate(0.2f, 0.002f, true);

            LeanTween.value(gameObject, Color.red, new Color(1, 1, 1, 0), 1f).setOnUpdate((Color c) =>
                            {
                                spriteRenderer.color = new Color(c.r, c.g, c.b, c.a);
                            });

            yield return new WaitForSeconds(1f);

            if (spawnsCard)
            {
                SimpleFramework.SoundEngine.Instance.Play(Sounds.Instance.enemyDieCardGet, 1f, 1f);
                ObjectPool.Spawn(ObjectPool.instance.startupPools[1].prefab, new Vector3(0, -1, -1));
            }
            else
            {
                SimpleFramework.SoundEngine.Instance.Play(Sounds.Instance.enemyDieNoCard, 1f, 1f);

                ObjectPool.Spawn(ObjectPool.instance.startupPools[4].prefab, new Vector3(0, -1, -1));
            }

            prefabCard.gameObject.SetActive(false);


            // Restores opaque white after the fade to transparent, leaving the renderer in a known
            // state.
            spriteRenderer.color = Color.white;


            yield return null;

        }

        public IEnumerator AnimateIdle()
        {
            // The ping-pong loop never ends, so the card keeps bobbing 0.1 units up and down in 3s
            // legs while this coroutine finishes at once.
            LeanTween.moveLocalY(prefabCard.gameObject, prefabCard.transform.localPosition.y + 0.1f, 3).setLoopPingPong();

            yield return null;
        }




        SpriteRenderer CurrentSpriteRenderer()
        {
            return prefabCard.enemyContainer.GetComponent<SpriteRenderer>();
        }
    }

}
