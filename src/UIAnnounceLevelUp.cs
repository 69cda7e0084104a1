/*
 * Announces a level up: ducks the background music, plays the level-up sound, shakes the camera
 * and starts glitter, then shows the panel and pops the title image. A pooled floating text
 * reports the attack increase. After two seconds the announcement hides itself before Show
 * finishes.
 */
using SimpleFramework;
using System.Collections;
using UnityEngine;

public class UIAnnounceLevelUp : UIAnnouncement {
    public GameObject imageText;
    public ParticleSystem psGlitter;

    public override IEnumerator Show() {
        // Started rather than yielded, so the ducking runs alongside the announcement.
        StartCoroutine(SoundEngine.Instance.DuckBGM());
        SoundEngine.Instance.Play(Sounds.Instance.announceLevelUp);

        Camera.main.GetComponent<Shake>().Activate();

        psGlitter.Play();

        yield return base.Show();

        imageText.transform.localScale = Vector3.one * 1.1f;
        LeanTween.scale(imageText, Vector3.one, 2f).setEase(LeanTweenType.easeOutElastic);


        GameObject actionText = ObjectPool.Spawn(ObjectPool.instance.startupPools[0].prefab, new Vector3(0f, 3.9f, 0f));
        actionText.GetComponent<TMPro.TextMeshPro>().text = ("<#ffc000><size=5>" + SmartLocalization.LanguageManager.Instance.GetTextValue("Text.LevelUp.AttackIncreased") + "</color>");

        yield return null;

        yield return new WaitForSeconds(2);
        yield return Hide();

        yield return null;
    }
}
