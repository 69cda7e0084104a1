/*
 * Result screen shown after an action. Show starts a presentation coroutine, then waits until the
 * close button is released, so the player can close at any point of the presentation. The
 * presentation resets the rows and shows the stage bonus and the score from before the action. It
 * then counts up the kill, card and rank bonuses when they are positive, and finally counts the
 * total and the stats score up to the new score. Closing stops the pulsing button, hides the
 * screen and stops the presentation if it is still running.
 */
using SimpleFramework;
using SimpleFramework.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIAnnounceResult : UIAnnouncement, IPointerDownHandler, IPointerUpHandler {
    public GUIButton closeButton;
    public GameObject imageText;
    public ParticleSystem psGlitter;
    public UIAnnounceResultItem[] items;
    public UIAnnounceResultItem stageBonusItem;
    public UIAnnounceResultItem enemyBonusItem;
    public UIAnnounceResultItem cardsBonusItem;
    public UIAnnounceResultItem rankBonusItem;
    public UIAnnounceResultItem totalItem;
    private Coroutine showPresentation = null;
    private bool close = false;

    /// <summary>
    /// Reset first, so a release from an earlier showing cannot end this one immediately.
    /// </summary>
    public IEnumerator Show(APIAction.APIActionData response) {
        close = false;

        LeanTween.cancel(closeButton.GetComponent<RectTransform>());
        // The close button pulses between normal scale and 1.05 scale until it is closed.
        LeanTween.scale(closeButton.GetComponent<RectTransform>(), Vector2.one * 1.05f, 0.5f).setLoopPingPong();

        showPresentation = StartCoroutine(ShowPresentation(response));

        // Polls once per frame. Only a pointer release on the close button sets the flag.
        while (!close) {
            yield return null;
        }

        LeanTween.cancel(closeButton.GetComponent<RectTransform>());

        yield return Hide();
        // Stopped even if the count-ups have not yet reached the final total.
        if (showPresentation != null) StopCoroutine(showPresentation);
    }

    private IEnumerator ShowPresentation(APIAction.APIActionData response) {
        /* Delay init of all the values to zero */
        foreach (var item in items) {
            // Each row in items is zeroed, wrapped in the plus and EXP tags, hidden and
            // deactivated. The rows used below are then activated one by one.
            item.SetValue(0);
            item.prefix = "<size=50>+</size>";
            item.suffix = "<size=50>EXP</size>";
            item.Hide();
            item.gameObject.SetActive(false);
        }

        var playerInfo = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0];

        /* Stage bonus */
        stageBonusItem.gameObject.SetActive(true);
        stageBonusItem.Show();
        // The stage bonus is set directly, with no count-up.
        stageBonusItem.SetValue(response.stageBonusEXP);

        // Cleared so the total shows no plus sign.
        totalItem.prefix = string.Empty;
        totalItem.gameObject.SetActive(true);
        totalItem.Show();
        // Starts at the score from before this action. With a score of 1200 and 300 gained, the
        // total shows 900 and later counts up to 1200.
        totalItem.SetValue(playerInfo.score - playerInfo.scoreGained);

        imageText.SetActive(false);

        yield return base.Show();

        /* Kills bonus */
        if (response.enemyBonusEXP > 0) {
            enemyBonusItem.gameObject.SetActive(true);
            enemyBonusItem.Show();
            yield return enemyBonusItem.GotoValue(response.enemyBonusEXP);
        }

        /* Missions bonus */
        if (response.cardsBonusEXP > 0) {
            cardsBonusItem.gameObject.SetActive(true);
            // The localized template is filled with the card count and the multiplier.
            string bonusText = string.Format(
                SmartLocalization.LanguageManager.Instance.GetTextValue("Announce.Result.CardsBonus"),
                response.cardsBonusTotalCards,
                response.cardsBonusMultiplier);

            cardsBonusItem.label.text = bonusText;
            cardsBonusItem.Show();
            yield return cardsBonusItem.GotoValue(response.cardsBonusEXP);
        }

        /* Rank up */
        if (response.ranksUp > 0) {
            // Awaited, so the total count-up begins only after the rank bonus has finished
            // counting.
            yield return AnnounceRanksUp(response);
        }

        yield return new WaitForSeconds(0.2f);

        yield return totalItem.GotoValue(playerInfo.score, false, 1f);

        // Clears the prefix of the stats score before counting it up to the new score.
        UIGamePlayerStats.UIPlayerStats.Instance.score.prefix = string.Empty;
        yield return UIGamePlayerStats.UIPlayerStats.Instance.score.GotoValue(playerInfo.score);

        yield return null;
    }

    /// <summary>
    /// Plays the rank-up effects and floating text, waits half a second, then shows the rank bonus
    /// row and counts it up.
    /// </summary>
    private IEnumerator AnnounceRanksUp(APIAction.APIActionData response) {
        imageText.SetActive(true);

        SoundEngine.Instance.Play(Sounds.Instance.swordConfirm);
        Camera.main.GetComponent<Shake>().Activate();

        psGlitter.Play();

        imageText.transform.localScale = Vector3.one * 1.1f;
        LeanTween.scale(imageText, Vector3.one, 2f).setEase(LeanTweenType.easeOutElastic);


        GameObject actionText = ObjectPool.Spawn(ObjectPool.instance.startupPools[0].prefab, new Vector3(0f, 3.9f, 0f));
        // The tags are joined into the format string before formatting, so the rank count fills
        // the template's placeholder.
        string message = string.Format("<#ffc000><size=5>" + SmartLocalization.LanguageManager.Instance.GetTextValue("Announce.Result.RanksUp") + "</color>", response.ranksUp);
        actionText.GetComponent<TMPro.TextMeshPro>().text = message;

        yield return new WaitForSeconds(.5f);
        rankBonusItem.gameObject.SetActive(true);
        rankBonusItem.Show();

        // Colour scrolling starts only when the rank bonus is exactly 200.
        if (response.ranksBonusEXP == 200) {
            rankBonusItem.GetComponent<TextMeshProColorScroll>().ColorScrollStart();
        }

        yield return rankBonusItem.GotoValue(response.ranksBonusEXP);
    }

    /// <summary>
    /// Pointer down and pointer exit do nothing beyond the null check. Only pointer up acts.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData eventData) {
        if (eventData.selectedObject == null)
            return;
    }

    public virtual void OnPointerUp(PointerEventData eventData) {
        if (eventData.selectedObject == null)
            return;

        // Compares the event's selected object, so the close button must be the current selection
        // when it is released. The colour scroll is stopped whether or not it was started.
        if (eventData.selectedObject == closeButton.gameObject) {
            rankBonusItem.GetComponent<TextMeshProColorScroll>().ColorScrollStop();
            close = true;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData) {
        if (eventData.selectedObject == null)
            return;
    }

}
