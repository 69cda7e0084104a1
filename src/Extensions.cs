using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


// we use this a lot so lets put it here.
public static class Extensions
{
	/// <summary>
	/// Returns the items of the specified list in random order, emptying the original list.
	/// </summary>
	/// <typeparam name="T">The list type</typeparam>
	/// <param name="list">The list to shuffle</param>
	/// <returns>A new list holding the shuffled items</returns>
	
	public static IList<T> Shuffle<T>(this IList<T> list)
	{
		// To hold the shuffled list
		List<T> shuffled = new List<T>();
		// Loop while we haven't retrieved all items from the original list
		while (list.Count > 0)
		{
			// Get a random index
			int r = UnityEngine.Random.Range(0, list.Count);
			// Retrieve the item at that index
			shuffled.Add(list[r]);
			// Remove the item at the index from the original list
			list.RemoveAt(r);
		}
		return shuffled;		
	}
}
