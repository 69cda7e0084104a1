/*
 * A single leaderboard row that writes its name, score and rank into text fields and can be
 * highlighted.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UILeaderboardItem : MonoBehaviour
{
	public TextMeshProUGUI textfieldPlayerName;
	public TextMeshProUGUI textfieldPlayerScore;
	public TextMeshProUGUI textfieldPlayerRank;

	public string playerName;
	public int playerScore;
	public int playerRank;

	public Color highlight;

	public virtual void Invalidate()
	{
		textfieldPlayerName.text = ""+playerName;
		// N0 adds group separators with no decimals, such as 1234567 shown as 1,234,567 in an
		// English culture.
		textfieldPlayerScore.text = playerScore.ToString("N0");
		textfieldPlayerRank.text = "# " + playerRank.ToString();
	}

	public void HighlightPlayer()
	{
		GetComponent<Button>().targetGraphic.color = highlight;
		// Tints the button's target graphic and enlarges the row by 5 percent.
		transform.localScale = Vector2.one * 1.05f;
	}
}
