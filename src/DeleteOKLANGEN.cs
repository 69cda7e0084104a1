/*
 * Switches the localization language to English each time this object is enabled.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DeleteOKLANGEN : MonoBehaviour
{
    private void OnEnable()
    {
        LanguageManager.Instance.ChangeLanguage("en");
    }
}
