/*
 * Fades the canvas group alpha over 0.2 seconds instead of setting it. It leaves raycast blocking,
 * interactivity and the showing flag untouched.
 */
using System.Collections;

public class UIAnnounceHeroAttack : UIAnnouncement {

    public override IEnumerator Show() {
        LeanTween.value(gameObject, canvasGroup.alpha, 1f, 0.2f)
         .setOnUpdate(value => canvasGroup.alpha = value);

        yield return null;
    }

    public override IEnumerator Hide() {

        LeanTween.value(gameObject, canvasGroup.alpha, 0f, 0.2f)
           .setOnUpdate(value => canvasGroup.alpha = value);

        yield return null;
    }
}
