/*
 * Shows the daily coin payout inside a shared dialog window. The counter is placed in the dialog
 * and counted up from zero to the payout, and the coroutine then waits until the player closes the
 * dialog. Afterwards it releases the content and zeroes the payout. It then writes the post-payout
 * credit total into the cached player info and refreshes the stats display before showing the base
 * announcement.
 */
using SimpleFramework;
using SimpleFramework.UI;
using System.Collections;
using SmartLocalization;
using UnityEngine;

public class UIAnnounceDailyCoinsPayout : UIAnnouncement {
    public UIValue dailyCoinsPayout;

    public override IEnumerator Show() {
        // Reads the first entry of the init response. The dialog message uses the next payout
        // amount, while the counter animates the current one.
        APISlotRequestInit.Data playerInfo = APIController.Instance.GetAPI<APISlotRequestInit>().data[0];

        string msg = string.Format(LanguageManager.Instance.GetTextValue("Dialog.DailyPayout.Coins.Msg"), playerInfo.nextDailyPayoutCoins);
        // Reset so the count-up below starts from zero each time.
        dailyCoinsPayout.value = 0;

        DialogWindow.Instance.contentContainer.SetContent(dailyCoinsPayout.GetComponent<RectTransform>(), 200f);
        DialogWindow.Instance.Show(
            LanguageManager.Instance.GetTextValue("Dialog.DailyPayout.Coins.Title"),
            msg,
            new DialogWindowButton(LanguageManager.Instance.GetTextValue("Dialog.Button.Collect"), DialogWindowChoice.CONFIRM, string.Empty));

        dailyCoinsPayout.Show();

        SoundEngine.Instance.Play(Sounds.Instance.unlocked, 1f, 1f);

        yield return new WaitForSeconds(0.1f);

        yield return dailyCoinsPayout.GotoValue(playerInfo.dailyPayoutCoins, false, 0.75f);

        // Blocks here until the dialog is dismissed, so the clean-up below runs only after the
        // player has collected.
        while (DialogWindow.Instance.isShowing) {
            yield return null;
        }

        DialogWindow.Instance.contentContainer.ReleaseContent();
        dailyCoinsPayout.Hide();

        /* Temp hack to update credits individually */
        playerInfo.dailyPayoutCoins = 0;

        // Credits are set to the value the init response already carries rather than added to, so
        // running this twice does not double them.
        APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0].credits = playerInfo.creditsAfterDailyPayoutCoins;
        yield return UIGamePlayerStats.UIPlayerStats.Instance.InvalidateAfterPurchase();

        yield return base.Show();
    }
}
