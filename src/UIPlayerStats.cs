using System.Collections;
using UnityEngine;

namespace UIGamePlayerStats
{
	/// <summary>
	/// The player's credits and score in the top bar.
	/// </summary>
	public class UIPlayerStats : MonoBehaviour
	{
		static UIPlayerStats instance;
		public static UIPlayerStats Instance
		{
			get
			{
				if(instance == null) instance = FindObjectOfType<UIPlayerStats>();
				if(instance == null) instance = new GameObject("UIPlayerStats").AddComponent<UIPlayerStats>();
				return instance;
			}
		}

		public UIValue credits;
		public UIValue score;

		/// <summary>
		/// Both count up together when animated, else they are set at once.
		/// </summary>
		public IEnumerator InvalidateAfterPurchase(bool animate = true)
		{
			APIPlayerInfoReceive.Data player = APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0];

			if(animate)
			{
				Coroutine creditsCount = StartCoroutine(credits.GotoValue(player.credits));
				yield return score.GotoValue(player.score);
				yield return creditsCount;
			}
			else
			{
				credits.SetValue(player.credits);
				score.SetValue(player.score);
			}
		}
	}
}
