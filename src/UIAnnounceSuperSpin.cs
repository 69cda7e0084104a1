/*
 * Announces a super-spin win with a camera shake, a sound and glitter, then runs the base show. It
 * then pops the title image elastically and spawns a pooled floating text with the localized win
 * message. One second later it hides itself, so a caller yielding on Show waits through both
 * phases.
 */
using SimpleFramework;
using System.Collections;
using UnityEngine;

public class UIAnnounceSuperSpin : UIAnnouncement {
    public GameObject imageText;
    public ParticleSystem psGlitter;

    [HideInInspector]
    private int amount = 5;

    public override IEnumerator Show() {

        Camera.main.GetComponent<Shake>().Activate();

        SoundEngine.Instance.Play(Sounds.Instance.announceGeneralEvent);

        psGlitter.Play();

        yield return base.Show();

        imageText.transform.localScale = Vector3.one * .9f;
        LeanTween.scale(imageText, Vector3.one, 2f).setEase(LeanTweenType.easeOutElastic);

        GameObject actionText = ObjectPool.Spawn(ObjectPool.instance.startupPools[0].prefab, new Vector3(0f, 3.9f, 0f));
        string message = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Slot.Announce.Superspin.Win"), amount);

        // Colour and size tags wrap the message. The spawned pool object must carry a TextMeshPro
        // component.
        actionText.GetComponent<TMPro.TextMeshPro>().text = "<#f8b657><size=5>" + message + "</color>";
        yield return null;

        yield return new WaitForSeconds(1);
        yield return Hide();

        yield return null;
    }
}
