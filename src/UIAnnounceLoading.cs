/*
 * Reference-counted loading overlay: each Show increments a request counter and each Hide
 * decrements it. The overlay appears on the first request and fades out only when no requests
 * remain.
 */
using SimpleFramework.UI;
using System.Collections;
using UnityEngine;

public class UIAnnounceLoading : UIAnnouncement {
    public Loader loader;
    private int currentRequests;
    private Coroutine loaderCorutine;

    /// <summary>
    /// Not marked override, so a call through a UIAnnouncement reference runs the base Show and
    /// skips the counting.
    /// </summary>
    public IEnumerator Show() {
        currentRequests++;
        // Later requests only raise the count, because the overlay is already up.
        if (currentRequests > 1) yield break;
        // Cancels a fade-out that an earlier Hide may still be running.
        LeanTween.cancel(gameObject);
        if (loaderCorutine != null) StopCoroutine(loaderCorutine);

        loaderCorutine = StartCoroutine(loader.Show());

        yield return base.Show();
    }

    public override IEnumerator Hide() {
        currentRequests--;
        // Both this wait and the one after the fade recheck the counter, so a Show that arrives in
        // between keeps the overlay. Example: Show, Show, Hide leaves the count at 1, and the
        // overlay stays up.
        yield return new WaitForSeconds(0.1f);
        if (currentRequests > 0) yield break;
        // User input is re-enabled only once the last request has ended.
        SimpleFramework.GameModel.Instance.userInputEnabled = true;

        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, canvasGroup.alpha, 0f, .7f)
            .setOnUpdate(value => canvasGroup.alpha = value)
            .setIgnoreTimeScale(true);

        yield return new WaitForSeconds(0.7f);
        if (currentRequests > 0) yield break;

        if (loaderCorutine != null) StopCoroutine(loaderCorutine);

        loaderCorutine = StartCoroutine(loader.Hide());

        yield return base.Hide();
    }
}
