/*
 * Base class for announcement panels. Awake caches the canvas group and makes the panel invisible
 * and non-interactive. Show and Hide switch alpha, raycasting, interactivity and the showing flag
 * all at once. Subclasses yield on them to add effects around that switch.
 */
using System.Collections;
using UnityEngine;

public class UIAnnouncement : MonoBehaviour {
    protected CanvasGroup canvasGroup;
    protected bool _isShowing;
    public bool isShowing {
        get {
            return _isShowing;
        }
    }

    protected virtual void Awake() {
        //general setup
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        canvasGroup.alpha = 0f;
        _isShowing = false;
    }

    public virtual IEnumerator Show() {
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        canvasGroup.alpha = 1f;
        _isShowing = true;

        // Finishes one frame after the switch.
        yield return null;
    }

    public virtual IEnumerator Hide() {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        canvasGroup.alpha = 0f;
        _isShowing = false;

        yield return null;
    }
}
