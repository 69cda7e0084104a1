/*
 * Runs a looping ticker that alternately shows a list of supporting players and a list of winners,
 * each line animated by a TickerItem. Setup stores the lists, with winners sorted by win amount
 * from highest down, and restarts the one display coroutine. UIDefaultControls reads hasInfo to
 * decide whether to show the ticker, and Show and Hide only change the CanvasGroup alpha, so the
 * loop keeps running while hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/////////////////////////////////////////////////////////////////////////////////////////
//header

/////////////////////////////////////////////////////////////////////////////////////////
//functions
public class Ticker : MonoBehaviour
{
	[Serializable]
	public class GlobalWinNotify
	{
		public string playername;
		public int win;
	}

	[Serializable]
	public class GlobalThanksNotify
	{
		public string playername;
	}

	private bool _hasInfo = false;
	public bool hasInfo { get { return _hasInfo; } }

	public TickerItem winItem;
	public TickerItem thanksItem;

	private Coroutine showCoroutine;

	private List<GlobalWinNotify> _winEntries = new List<GlobalWinNotify>();
	private List<GlobalThanksNotify> _thanksEntries = new List<GlobalThanksNotify>();

	public void Setup(List<GlobalWinNotify> winEntries = null, List<GlobalThanksNotify> thanksEntries = null)
	{
		// Empty but non-null lists still count as info; only two nulls clear it.
		if(winEntries == null && thanksEntries == null)
		{
			_hasInfo = false;
		}
		else
		{
			_hasInfo = true;
		}

		if(!_hasInfo)
		{
			// An early return leaves any running display coroutine in place.
			return;
		}

		// Wins of 10, 50 and 20 are shown as 50, 20, 10.
		_winEntries = winEntries != null ? winEntries.OrderByDescending((GlobalWinNotify item) => item.win).ToList() : null;
		_thanksEntries = thanksEntries;

		// Stopping the old loop first keeps two coroutines from writing to the same text fields.
		if(showCoroutine != null)
		{
			StopCoroutine(showCoroutine);
		}
		showCoroutine = StartCoroutine(ShowCoroutine());
	}

	private void Reset()
	{
	}

	public void Show()
	{
		GetComponent<CanvasGroup>().alpha = 1f;
	}

	public void Hide()
	{
		GetComponent<CanvasGroup>().alpha = 0f;
	}

	IEnumerator ShowCoroutine()
	{
		thanksItem.textfield.text = string.Empty;
		winItem.textfield.text = string.Empty;

		if(_winEntries == null && _thanksEntries == null)
		{
			yield return null;
		}

		while(true)
		{
			if(_thanksEntries != null)
			{
				thanksItem.textfield.text = "Supporting players:";
				// The header uses the no-pause pass, so it rises straight through.
				yield return thanksItem.Show(false);
				foreach(var ent in _thanksEntries)
				{
					thanksItem.textfield.text = string.Format("{0}", ent.playername);
					yield return thanksItem.Show();
				}
			}

			if(_winEntries != null)
			{
				winItem.textfield.text = "Congratulations:";
				yield return winItem.Show(false);
				foreach(var ent in _winEntries)
				{
					winItem.textfield.text = string.Format("{0}: <color=#ffc555><b>{1}</b></color>", ent.playername, ent.win);
					yield return winItem.Show();
				}
			}
			// This yield stops the loop from spinning within one frame when both lists are empty.
			yield return null;
		}
	}
}
