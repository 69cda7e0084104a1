/*
 * Announces a free-spin win with a camera shake, a sound and glitter, then runs the base show. It
 * then pops the title image elastically and spawns a pooled floating text with the localized win
 * message. After one second it hides itself, so a caller that yields on Show waits through both
 * showing and hiding.
 */
using SimpleFramework;
using System.Collections;
using UnityEngine;

public class UIAnnounceFreeSpin : UIAnnouncement {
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

        // Spawns the prefab of the first startup pool at height 3.9. That prefab must carry a
        // TextMeshPro component for the next lines.
        GameObject actionText = ObjectPool.Spawn(ObjectPool.instance.startupPools[0].prefab, new Vector3(0f, 3.9f, 0f));
        string message = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Slot.Announce.Freespin.Win"), amount);

        actionText.GetComponent<TMPro.TextMeshPro>().text = "<#f1f1f1><size=5>" + message + "</color>";
        yield return null;

        yield return new WaitForSeconds(1);
        yield return Hide();

        yield return null;
    }
}
