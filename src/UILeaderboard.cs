/*
 * Leaderboard panel that builds one category of rows from the leaderboard and player info data,
 * highlights the player's own row and scrolls to it, and fades in with a CanvasGroup. The first
 * Show or Reset creates the category and rebuilds it; later calls only rebuild. Visibility is
 * driven by the CanvasGroup's alpha and raycast blocking, with isShowing recording the last state
 * set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleFramework.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILeaderboard : MonoBehaviour, IPointerDownHandler
{
	public SimpleScrollRect scrollView;
	public GameObject scrollContent;
	public GameObject backButton;
	public UILeaderboardItem prefabItem;
	public UILeaderboardCategory prefabCategory;

	private UILeaderboardCategory uiCategoryTop;
	private UILeaderboardCategory uiCategoryReq;
	private bool initialized;
	private bool _isShowing = false;
	public bool isShowing
	{
		get
		{
			return _isShowing;
		}
	}
	
	private void Awake()
	{
		// Starts hidden and non-interactive until Show is called.
		Hide();
	}
	
	public void SimpleScrollRectEvent (PointerEventData data)
	{
	}

	void Invalidate()
	{
		StartCoroutine(Rebuild());
	}
	

	IEnumerator Rebuild()
	{
		// Expects the player info data to hold at least one entry; the first one is the current
		// player.
		APIPlayerInfoReceive.Data playerInfoData = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0];

		int playerRank = playerInfoData.rank;
		// The player's 1-based position in the received list, matched by name and score.
		int playerEntry = APIController.Instance.GetAPI<APILeaderboardReceive>().data.FindIndex(item => (item.playername == playerInfoData.playerName && item.score == playerInfoData.score))+1;
		int entriesBeforePlayer = playerEntry-1;
		int entriesAfterPlayer = APIController.Instance.GetAPI<APILeaderboardReceive>().data.Count - playerEntry;

		// Rank of the row just before the list starts, so the category's numbering lines up with
		// the player's server rank. Example: player rank 57 found as the 5th entry gives 57 - 4 -
		// 1 = 52, so rows are numbered from 53 and the player's row shows 57.
		int startRank = playerRank - entriesBeforePlayer-1;
		// Clamped so numbering never starts below 1.
		if(startRank < 0){
			startRank = 0;
		}

		int entries = APIController.Instance.GetAPI<APILeaderboardReceive>().data.Count;

		yield return uiCategoryReq.Rebuild("leaderboard_all_time", startRank, entries);
		
		// The row is matched by name and then by score, so another entry with the same name but a
		// different score is not highlighted.
		var target = uiCategoryReq.items.FindAll(item=>item.playerName == playerInfoData.playerName).Find(item=>item.playerScore == playerInfoData.score);
		if(target != null){

			target.HighlightPlayer();

			// The first entry is already at the top, so no scrolling is needed for it; for the
			// others the view jumps straight to the row with a 100 unit offset.
			if(playerEntry > 1){
				Vector2 offset = new Vector2(0, -100);
				scrollView.SnapTo(scrollContent.GetComponent<RectTransform>(), target.GetComponent<RectTransform>(), offset, snap:true, animate:false);
			}
		}

		// Only show if we are fully loaded for real
		ShowContent();

		// Requests a layout pass so the scroll area picks up the new rows and the highlighted
		// row's scale.
		LayoutRebuilder.MarkLayoutForRebuild(scrollView.transform.GetComponent<RectTransform>());
		yield return null;
	}

	public void UpdatePlayerName(string newName){
		APIPlayerInfoReceive.Data playerInfoData = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0];

		// The row is found by the old name, so the stored name is updated only afterwards.
		var target = uiCategoryReq.items.FindAll(item=>item.playerName == playerInfoData.playerName).Find(item=>item.playerScore == playerInfoData.score);
		if(target != null){
			target.playerName = newName;
			target.Invalidate();
		}

		playerInfoData.playerName = newName;
	}

	public IEnumerator Initialize()
	{
		// Only one category is created, and it is placed inside the scroll content so its rows
		// scroll.
		uiCategoryReq = Instantiate(prefabCategory) as UILeaderboardCategory;
		uiCategoryReq.gameObject.transform.SetParent(scrollContent.transform);
		uiCategoryReq.transform.localScale = Vector3.one;
		
		yield return Rebuild();
		// Set after the first rebuild has finished, so Show before that point relies on Rebuild to
		// reveal the panel.
		initialized = true;
	}

	public void OnBeginDragSF (PointerEventData eventData)
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}
	public void OnPointerUp(PointerEventData eventData)
	{
	}
	
	public void Reset()
	{
		if(!initialized){
			StartCoroutine(Initialize());
		} else {
			Invalidate();
		}

		// Scrolls back to the top; Rebuild can later snap the view to the player's row.
		scrollView.verticalNormalizedPosition = 1;
	}
	
	public void Show()
	{
		Reset();
		
		// On the first call Initialize is still running, so the fade-in is left to Rebuild.
		if(initialized){
			ShowContent();
		}
	}
	
	void ShowContent()
	{
		// Cancels a running fade, so a hide or show in progress does not override this one.
		LeanTween.cancel(gameObject);
		// Fades from the current alpha to 1 over 0.2 seconds, so showing an already visible panel
		// causes no flicker.
		LeanTween.value(gameObject, GetComponent<CanvasGroup>().alpha, 1, 0.2f)
			.setOnUpdate((float value)=>{
			GetComponent<CanvasGroup>().alpha = value;
		});

		GetComponent<CanvasGroup>().blocksRaycasts = true;

		_isShowing = true;
	}
	
	public void Hide()
	{
		LeanTween.cancel(gameObject);
		// Hides at once, with no fade.
		GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<CanvasGroup>().blocksRaycasts = false;

		_isShowing = false;
	}
}
