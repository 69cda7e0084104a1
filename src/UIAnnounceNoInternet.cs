/*
 * Shows and hides exactly like the base announcement, but keeps a hidden error log panel. After
 * enough presses of a hidden button, the panel opens. It then appends connection details from the
 * API controller, the device identifier, the saved username and, when present, the login result
 * flags to a text field.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using SimpleFramework;

public class UIAnnounceNoInternet : UIAnnouncement {
    public GameObject errorLogPanel;
    public TextMeshProUGUI errorLogTextfield;
    /// <summary>
    /// Never reset, so once it reaches 9 every further press opens the panel.
    /// </summary>
    private int secretClicks = 0;

    protected override void Awake() {
        // Hidden before the base setup so the panel always starts closed.
        errorLogPanel.SetActive(false);
        base.Awake();
    }

    public override IEnumerator Show() {
        return base.Show();
    }

    public override IEnumerator Hide() {
        return base.Hide();
    }

    public void SecretButtonClick() {
        // The first nine presses only count. The tenth press and every later one show the panel.
        if (secretClicks < 9) {
            secretClicks++;
        }
        else {
            ShowErrorLogPanel();
        }
    }

    private void ShowErrorLogPanel() {
        errorLogPanel.SetActive(true);
        // Appends with += and never clears the field, so each opening adds another copy of this
        // block below the earlier ones.
        errorLogTextfield.text += "timeout after: " + APIController.Instance.timeout;
        errorLogTextfield.text += "\n\n";
        errorLogTextfield.text += "sessionID: " + APIController.Instance.sessionID;
        errorLogTextfield.text += "\n\n";
        errorLogTextfield.text += "baseURL: " + APIController.Instance.baseURL;
        errorLogTextfield.text += "\n\n";
        errorLogTextfield.text += "deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier;
        errorLogTextfield.text += "\n\n";
        errorLogTextfield.text += "deviceUniqueIdentifier savedata: " + GameDataController.Instance.gameData.api.username;
        errorLogTextfield.text += "\n\n";
        // Login details are added only when the login API holds data, and only its first entry is
        // read.
        if (APIController.Instance.GetAPI<APILogin>().data != null) {
            errorLogTextfield.text += "success?: " + APIController.Instance.GetAPI<APILogin>().data[0].success;
            errorLogTextfield.text += "\n\n";
            errorLogTextfield.text += "userIsBanned?: " + APIController.Instance.GetAPI<APILogin>().data[0].userIsBanned;
            errorLogTextfield.text += "\n\n";
            errorLogTextfield.text += "usernameDoesNotMeetRequirements?: " + APIController.Instance.GetAPI<APILogin>().data[0].usernameDoesNotMeetRequirements;
            errorLogTextfield.text += "\n\n";
            errorLogTextfield.text += "usernameNotFound?: " + APIController.Instance.GetAPI<APILogin>().data[0].usernameNotFound;
            errorLogTextfield.text += "\n\n";
        }
    }
}
