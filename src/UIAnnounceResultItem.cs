/*
 * A UIValue counter with an extra text label for the row's caption.
 */
using TMPro;
using UnityEngine;

public class UIAnnounceResultItem : UIValue {
    public TextMeshProUGUI label;
}
