/*
 * A player panel that, on Start, finds the level and attack-power gauges in the scene, shows them
 * and then hides itself. Show fills in the player name and fades the panel in over 0.2s.
 */
using UnityEngine;
using TMPro;

public class PlayerView : MonoBehaviour
{

    public TextMeshProUGUI playerName;
    [HideInInspector]
    public UIPlayerLevel uiPlayerLevel;
    [HideInInspector]
    public UIPlayerAttackPower uiPlayerAttackPower;

    CanvasGroup canvasGroup;

    bool _isShowing;
    public bool isShowing { get { return _isShowing; } }

    void Start()
    {
        uiPlayerAttackPower = FindObjectOfType(typeof(UIPlayerAttackPower)) as UIPlayerAttackPower;
        uiPlayerLevel = FindObjectOfType(typeof(UIPlayerLevel)) as UIPlayerLevel;
        canvasGroup = GetComponent<CanvasGroup>();

        uiPlayerLevel.Show();
        uiPlayerAttackPower.Show();

        Hide();
    }

    public void Show()
    {
        // Reads the first entry of the player info data, so that data has to be loaded before Show
        // is called.
        playerName.text = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0].playerName;
        _isShowing = true;
        LeanTween.value(this.gameObject, 0, 1, 0.2f).setOnUpdate((float value) =>
        {
            canvasGroup.alpha = value;
        });
    }

    public void Hide()
    {
        _isShowing = false;
        GetComponent<CanvasGroup>().alpha = 0;
    }
}
