/*
 * A single reel symbol. Reels compares its integer sym against the winning combinations, and its
 * tweens fade a stop overlay and pop the image on a win.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MiniGameSlot
{
    public class Sym : MonoBehaviour
    {

        public int sym;
        public Image image;
        public GameObject imageGO;
        public CanvasGroup stopCanvas;

        /// <summary>
        /// THis method will animate the stopping of the symbol
        /// </summary>
        public void AnimateStop()
        {
            // Cancelling first keeps a fade still running on this object from fighting the new
            // one.
            LeanTween.cancel(this.gameObject);

            LeanTween.value(this.gameObject, 1f, 0f, 0.25f).setOnUpdate((float value) =>
            {
                stopCanvas.alpha = value;
            });
        }

        /// <summary>
        /// This method starts a win animation
        /// </summary>
        public void AnimateWin()
        {
            // Restarting instead of stacking means a second call begins the animation afresh.
            if (animateWinCoroutine != null) StopCoroutine(animateWinCoroutine);
            animateWinCoroutine = StartCoroutine(AnimateWinCoroutine());
        }
        Coroutine animateWinCoroutine;
        public IEnumerator AnimateWinCoroutine()
        {
            LeanTween.cancel(this.gameObject);
            LeanTween.cancel(imageGO);

            LeanTween.value(this.gameObject, 1f, 0f, 0.25f).setOnUpdate((float value) =>
            {
                stopCanvas.alpha = value;
            });

            //Enable Rectmask
            GetComponent<RectMask2D>().enabled = true;

            // The image starts at 1.5x and shrinks to normal size over 0.5s; the mask clips the
            // oversized image until the wait below ends and the mask is switched off.
            imageGO.transform.localScale = Vector3.one * 1.5f;
            LeanTween.scale(imageGO, Vector3.one, 0.5f);

            yield return new WaitForSeconds(0.5f);

            GetComponent<RectMask2D>().enabled = false;
        }
    }
}
