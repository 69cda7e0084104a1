/*
 * Win-amount display that adds nothing to UIValue except an empty constructor.
 */
using UnityEngine;
using TMPro;

public class UIWinAmount : UIValue
{
    public UIWinAmount()
    {


    }
}
