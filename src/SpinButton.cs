/*
 * Drives a spin button's label and clickability. The spinType setter writes the label text,
 * interactable forwards to the underlying button unless locked, and the lock methods also stop any
 * scale tween and reset the scale.
 */
using UnityEngine;

public class SpinButton : GUIButton
{
	public TMPro.TextMeshProUGUI textfield;
	public int spins;

	private bool _interactableLocked;
	private bool _interactable = true;
	public bool interactable
	{
		get
		{
			return _interactable;
		}
		set
		{
			// While locked, writes are ignored, so state changes again only after Unlock or
			// EnableAndUnlock.
			if (_interactableLocked) return;

			_interactable = value;
			button.interactable = value;
		}
	}

    public SpinType spinType
    {
        set
        {
            string _spins = string.Empty;
            switch (value)
            {
                case SpinType.SPIN:
                    textfield.text = APIController.Instance.GetAPI<APIRequestSpin>().action == 0 ? "ATTACK" : "HEAL";
                    break;
                case SpinType.FREESPIN:
                    // A count of zero or less shows no number, only empty bold tags.
                    _spins = spins > 0 ? spins.ToString() : string.Empty;
                    textfield.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Slot.Bet.Spin.Freespin"), "<b>" + _spins + "</b>");
                    break;
                case SpinType.SUPERSPIN:
                    _spins = spins > 0 ? spins.ToString() : string.Empty;
                    textfield.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Slot.Bet.Spin.Superspin"), "<b>" + _spins + "</b>");
                    break;
            }
        }
    }

	public void Unlock()
	{
		_interactableLocked = false;
	}

	public void EnableAndUnlock()
	{
		_interactableLocked = false;
		interactable = true;
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one;
    }

	public void DisableAndLock()
	{
		_interactableLocked = true;
		// Sets the fields directly, because the setter would return early once locked.
		_interactable = button.interactable = false;
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one;
    }

    public void Idle()
    {
        // Ping-pongs the scale toward 1.05 over 0.3 seconds; EnableAndUnlock and DisableAndLock
        // cancel it.
        LeanTween.scale(gameObject, Vector3.one * 1.05f, 0.3f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(0);
    }
}
