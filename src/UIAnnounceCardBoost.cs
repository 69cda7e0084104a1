/*
 * Shakes the camera and plays glitter particles, then shows the panel through the base class.
 * After that, the title image eases elastically from 1.1 scale back to 1 over two seconds. Hide
 * only defers to the base.
 */
using SimpleFramework;
using System.Collections;
using UnityEngine;

public class UIAnnounceCardBoost : UIAnnouncement {
    public GameObject imageText;
    public ParticleSystem psGlitter;

    public override IEnumerator Show() {
        Camera.main.GetComponent<Shake>().Activate();

        psGlitter.Play();

        yield return base.Show();

        imageText.transform.localScale = Vector3.one * 1.1f;
        LeanTween.scale(imageText, Vector3.one, 2f).setEase(LeanTweenType.easeOutElastic);

        yield return null;
    }

    public override IEnumerator Hide() {
        yield return base.Hide();
    }
}
