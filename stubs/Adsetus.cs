// Stand-in for the Adsetus ad SDK: there is no ad network here, so each call only logs a line.
using UnityEngine;

public static class Adsetus
{
	public static void Init(string appId) => Debug.Log("Adsetus.Init " + appId);
	public static void ShowAd() => Debug.Log("Adsetus.ShowAd");
}
