/*
 * Shakes the camera and starts glitter, shows the panel through the base class, then eases the
 * title image elastically from 1.1 scale to 1 over two seconds. Hide defers to the base.
 */
using System.Collections;
using UnityEngine;

public class UIAnnounceNewCard : UIAnnouncement {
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
