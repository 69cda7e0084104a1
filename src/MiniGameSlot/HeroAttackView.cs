/*
 * Plays a hero-attack sequence: it shows the attack announcement, starts the cinematic whose
 * GameObject name matches the winning type, rolls the first dice, then hides the announcement.
 * Awake hides every cinematic beforehand. A handler subscribed to each dice's roll-finished event
 * unsubscribes itself and hides the active cinematic. Roll must run as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace MiniGameSlot
{
    public class HeroAttackView : MonoBehaviour
    {
        private HeroViewCinematic currentCinematic;
        public List<Dice> dices = new List<Dice>();
        public List<HeroViewCinematic> cinematics = new List<HeroViewCinematic>();
       

        public HeroAttackView()
        {
        }

        public void Awake()
        {
            foreach (var item in cinematics)
            {
                item.gameObject.SetActive(false);
            }

        }

        public IEnumerator Roll(int value, string winningType)
        {
            yield return FindObjectOfType<UIAnnounceHeroAttack>().Show();

            //Setup cinematic;
            currentCinematic = cinematics.Find((obj) => obj.name == winningType);
            if (currentCinematic != null)
            {
                // Started as a separate coroutine so the dice roll runs without waiting for
                // AnimateIn.
                StartCoroutine(currentCinematic.AnimateIn());
            }

            foreach (var item in dices)
            {
                // Listeners are added on each Roll call; the handler removes them again so
                // handlers don't pile up.
                item.rollFinishedEvent.AddListener(OnAnyDiceRollFinished);
            }

            // Only dices[0] is rolled here, so an empty list throws.
            yield return dices[0].Roll(value);

            yield return FindObjectOfType<UIAnnounceHeroAttack>().Hide();
        }

        public void OnAnyDiceRollFinished()
        {
            foreach (var item in dices)
            {
                item.rollFinishedEvent.RemoveListener(OnAnyDiceRollFinished);
            }

            if (currentCinematic != null)
            {
                currentCinematic.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
