/*
 * Switches the localization language to Japanese each time this object is enabled.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DeleteOKLangJap : MonoBehaviour
{
    private void OnEnable()
    {
        LanguageManager.Instance.ChangeLanguage("ja");
    }
}
