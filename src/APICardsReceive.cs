/*
 * Fetches the card list. The typed parse fills data with cardsTotal, while the card entries are
 * read separately with SimpleJSON from the first element's "cards" array and rebuilt into the
 * cards list.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class APICardsReceive : APIBase {

	//1.Data
	[Serializable]
	public class Data : APIBaseData {

		public int cardsTotal;
	}

	//2.Card
	[Serializable]
	public class Card {

		public string sprite_id;
		public int attack;
		public int heal;
	}

	//3.Data
	public Data[] data;

	//4.Cards
	public List<Card> cards = new List<Card>();

	//5.Request
	public IEnumerator Request()
	{
		apiURL = "cards/cards_receive.php";

		yield return base.Request();
		data = JsonHelper.getJsonArray<Data> (jsonData);

		cards.Clear();

		JSONNode check = JSON.Parse(jsonData);
		// cards was cleared above, so the list holds only this response's cards.
		foreach(JSONNode c in check[0]["cards"].Children)
		{
			Card card = new Card ();
			card.sprite_id = c["sprite_id"];
			card.attack = c["attack"];
			card.heal = c["heal"];
			cards.Add(card);
		}

		yield return null;
	}
}
