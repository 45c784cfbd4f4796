// Stand-in for the Ketchapp promo SDK, a promo service: records the calls and whether the square shows.
using System.Collections.Generic;
using UnityEngine;

public static class KetchappPromo
{
	public static readonly List<string> Calls = new List<string>();
	public static bool SquareShown { get; private set; }

	public static void RequestKetchappPromo() { Record("RequestKetchappPromo"); }
	public static void FetchKetchappSquare() { Record("FetchKetchappSquare"); }

	public static void ShowKetchappSquare(float xPos, float yPos)
	{
		SquareShown = true;
		Record("ShowKetchappSquare " + xPos + " " + yPos);
	}

	public static void RemoveKetchappSquare()
	{
		SquareShown = false;
		Record("RemoveKetchappSquare");
	}

	/// <summary>Host: the app starts with no square up.</summary>
	public static void Reset() { SquareShown = false; }

	private static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("[KetchappPromo] " + call);
	}
}
